/*
 * On iPhone every call falls back to the base class, whose plugin calls run only on Android, so
 * there it just records the name and reports nothing ready. On other platforms it drives the
 * AppLovin binding directly. It learns about loads, displays and rewards from event strings passed
 * to onAppLovinEventReceived, which update its flags and report to AdManager. Banners are
 * preloaded by showing them off-screen, a new rewarded video is loaded after each one stops, and
 * interstitial readiness is asked of the SDK each time.
 */
using UnityEngine;

public class AdProviderAppLovin : AdProvider
{
    /// <summary>
    /// Set only by the LOADEDBANNER and LOADEDREWARDED events. The video flag is cleared when a
    /// video stops; the banner flag is never cleared here.
    /// </summary>
    bool _hasCachedBanner = false;
    bool _hasCachedVideo = false;

    /// <summary>
    /// Set by an approved reward and cleared when the video stops, so the reward is paid at most
    /// once per video.
    /// </summary>
    bool _rewardPlayer = false;
    /// <summary>
    /// The last approved amount, returned by GetRewardAmount outside iPhone; it stays 0 until a
    /// reward has been approved.
    /// </summary>
    int _rewardAmount = 0;
    bool _adBannerVisible = false;

    public override void Init(AdProviderName name, string _param1, string _param2, string _param3)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            base.Init(name, _param1, _param2);
            return;
        }

        _name = name;
        AppLovin.InitializeSdk();
        AppLovin.SetVerboseLoggingOn("true");
        AppLovin.SetUnityAdListener("Services");
    }

    public override bool CanShowAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return base.CanShowAd(_type);
        }

        bool _isReady = false;
        switch (_type)
        {
            case AdType.Ad_Banner:
                _isReady = _hasCachedBanner;
                break;
            case AdType.Ad_Video:
                _isReady = _hasCachedVideo;
                break;
            case AdType.Ad_Interstitial:
                _isReady = AppLovin.HasPreloadedInterstitial();
                break;
            default:
                break;
        }

        return _isReady;
    }

    public override int GetRewardAmount(AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return base.GetRewardAmount(_type);
        }

        return _rewardAmount;
    }
    /// <summary>
    /// Outside iPhone, destroying means hiding the banner, whatever type was passed.
    /// </summary>
    public override void DestroyAd (AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            base.DestroyAd(_type);
            return;
        }

        HideAd(AdType.Ad_Banner);
    }

    public override void HideAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            base.HideAd(_type);
            return;
        }

        switch (_type)
        {
            case AdType.Ad_Banner:
                AppLovin.HideAd();
                break;

            default:
                break;
        }
    }

    public override void CacheAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            base.CacheAd(_type);
            return;
        }

        switch (_type)
        {
            case AdType.Ad_Banner:
                // Once a banner has loaded, further cache requests do nothing, so the off-screen
                // preload repeats only until the first LOADEDBANNER.
                if (!_hasCachedBanner)
                {
                    AppLovin.SetAdPosition(-10000f, -50000f);
                    AppLovin.ShowAd();
                }
                break;
            case AdType.Ad_Video:
                AppLovin.LoadRewardedInterstitial();
                break;
            case AdType.Ad_Interstitial:
                AppLovin.PreloadInterstitial();
                break;
            default:
                break;
        }
    }

    public override void ShowAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            base.ShowAd(_type);
            return;
        }

        switch (_type)
        {
            case AdType.Ad_Banner:
                if (_hasCachedBanner)
                {
                    DebugLog.Log("applovin ShowAd banner " + _type);

                    // Caching left the banner far off-screen; it is shown at the bottom centre.
                    AppLovin.SetAdPosition(AppLovin.AD_POSITION_CENTER, AppLovin.AD_POSITION_BOTTOM);
                    AppLovin.ShowAd();
                }
                break;
            case AdType.Ad_Video:
                {
                    if (_hasCachedVideo)
                    {
                        // Cleared so that an approval left over from an earlier video cannot pay
                        // out for this one.
                        _rewardPlayer = false;
                        AppLovin.ShowRewardedInterstitial();
                    }
                }
                break;
            case AdType.Ad_Interstitial:
                if (AppLovin.HasPreloadedInterstitial())
                {
                    AppLovin.ShowInterstitial();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Video is not listed, so AdManager's loops, which check support first, never route video
    /// requests here, even though the other methods handle that type.
    /// </summary>
    public override bool IsAdTypeSupported(AdType _type)
    {
        bool _isSupported = false;

        switch (_type)
        {
            case AdType.Ad_Banner:
            case AdType.Ad_Interstitial:
                _isSupported = true;
                break;
            default:
                break;
        }

        return _isSupported;
    }

    public void onAppLovinEventReceived(string _event)
    {
        DebugLog.Log("onAppLovinEventReceived " + _event);

        // A banner display reported before LOADEDBANNER has set the cached flag is not forwarded.
        if (string.Equals(_event, "DISPLAYEDBANNER"))
        {
            if (_hasCachedBanner)
            {
                DebugLog.Log("onAppLovinEventReceived DISPLAYED BANNER");
                _adBannerVisible = true;
                string _param = "AppLovin" + "," + AdType.Ad_Banner;
                AdManager.instance.AdDidShow(_param);
            }
        }

        if (string.Equals(_event, "DISPLAYEDINTER"))
        {
            DebugLog.Log("onAppLovinEventReceived DISPLAYED INTER");

            string _param = "AppLovin" + "," + AdType.Ad_Interstitial;
            AdManager.instance.AdDidShow(_param);
        }

        // Raising AdDidCached lets listeners such as the banner component refresh and show this
        // banner in place.
        if (string.Equals(_event, "LOADEDBANNER"))
        {
            DebugLog.Log("onAppLovinEventReceived SHOW BANNER");
            _hasCachedBanner = true;
            string _param = "AppLovin" + "," + AdType.Ad_Banner;
            AdManager.instance.AdDidCached(_param);

            _adBannerVisible = true;
        }

        if (string.Equals(_event, "HIDDENBANNER"))
        {
            _adBannerVisible = false;
        }

        if (string.Equals(_event, "HIDDENINTER"))
        {
            string _param = "AppLovin" + "," + AdType.Ad_Interstitial;
            AdManager.instance.AdDidClose(_param);
        }

        // From here on the checks form one else-if chain; the checks above are independent ifs.
        if (string.Equals(_event, "LOADEDREWARDED"))
        {
            _hasCachedVideo = true;
            string _param = "AppLovin" + "," + AdType.Ad_Video;
            AdManager.instance.AdDidCached(_param);
        }
        else if (string.Equals(_event, "VIDEOBEGAN"))
        {
            string _param = "AppLovin" + "," + AdType.Ad_Video;
            AdManager.instance.AdWillShow(_param);
        }
        else if (string.Equals(_event, "VIDEOSTOPPED"))
        {
            // The close is reported before any reward, so the game resumes first; then the flag is
            // cleared and a new video starts loading.
            string _param = "AppLovin" + "," + AdType.Ad_Video;
            AdManager.instance.AdDidClose(_param);
            if(_rewardPlayer)
            {
                _rewardPlayer = false;
                _param = "AppLovin" + "," + AdType.Ad_Video + "," + _rewardAmount;
                AdManager.instance.AdRewardPlayerSuccess(_param);
            }
            _hasCachedVideo = false;
            CacheAd(AdType.Ad_Video);
        }
        else if (_event.Contains("REWARDAPPROVEDINFO"))
        {
            // Expects the amount after a pipe: "REWARDAPPROVEDINFO|12.5" is parsed with the
            // invariant culture and truncated to 12.
            char[] delimiter = new char[] { '|' };
            string[] splittedRewardString;
            splittedRewardString = _event.Split(delimiter);
            double amount = double.Parse(splittedRewardString[1], System.Globalization.CultureInfo.InvariantCulture);
            _rewardAmount = (int)amount;
            _rewardPlayer = true;
        }
        else if (string.Equals(_event, "REWARDOVERQUOTA") || string.Equals(_event, "REWARDREJECTED") || string.Equals(_event, "REWARDTIMEOUT"))
        {
            // Each of these three outcomes goes through AdManager.AdDidFail, which also closes the
            // ad and resumes the game.
            string _param = "AppLovin" + "," + AdType.Ad_Video;
            AdManager.instance.AdDidFail(_param);
        }
    }
}
