/*
 * Interstitial-only provider that drives the AdBuddiz binding directly rather than the shared Java
 * plugin. Init sets the publisher key for the current platform, starts caching and subscribes to
 * the binding's static events. Showing and hiding are reported to AdManager as
 * "AdBuddiz,Ad_Interstitial", and the hide report resumes the game.
 */
using UnityEngine;

public class AdProviderAdBuddiz : AdProvider
{
    /// <summary>
    /// Does not call base Init, so this provider is never registered with the shared Java plugin.
    /// </summary>
    public override void Init(AdProviderName name, string _param1, string _param2, string _param3)
    {
        _name = name;

        AdBuddizBinding.SetLogLevel(AdBuddizBinding.ABLogLevel.Silent);

        // Any platform other than iPhone, including the editor, gets the Android key.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            AdBuddizBinding.SetIOSPublisherKey(_param1);
        else
            AdBuddizBinding.SetAndroidPublisherKey(_param1);

        AdBuddizBinding.CacheAds();

        // Handlers are added to static events each time Init runs, so calling Init twice makes
        // every callback run twice.
        AdBuddizManager.didFailToShowAd += DidFailToShowAd;
        AdBuddizManager.didCacheAd += DidCacheAd;
        AdBuddizManager.didShowAd += DidShowAd;
        AdBuddizManager.didClick += DidClick;
        AdBuddizManager.didHideAd += DidHideAd;
    }

    public override bool IsAdTypeSupported(AdType _type)
    {
        bool _isSupported = false;

        switch (_type)
        {
            case AdType.Ad_Interstitial:
                _isSupported = true;
                break;
            default:
                break;
        }

        return _isSupported;
    }

    public override void CacheAd(AdType _type)
    {
        DebugLog.Log("AdProviderAdBuddiz: CacheAd: " + _type);
        switch (_type)
        {
            case AdType.Ad_Interstitial:
                AdBuddizBinding.CacheAds();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Any type other than interstitial reports not ready without asking the binding.
    /// </summary>
    public override bool CanShowAd(AdType _type)
    {
        bool _isAvailable = false;

        switch (_type)
        {
            case AdType.Ad_Interstitial:
                _isAvailable = AdBuddizBinding.IsReadyToShowAd();
                break;
            default:
                break;
        }

        return _isAvailable;
    }

    public override void ShowAd(AdType _type)
    {
        switch (_type)
        {
            case AdType.Ad_Interstitial:
                AdBuddizBinding.ShowAd();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Failures, caching and clicks are only logged and never reach AdManager.
    /// </summary>
    private void DidFailToShowAd(string adBuddizError)
    {
        DebugLog.Log("AdProviderAdBuddiz: DidFailToShowAd: " + adBuddizError);
    }
    private void DidCacheAd()
    {
        DebugLog.Log("AdProviderAdBuddiz: DidCacheAd");
    }
    private void DidShowAd()
    {
        DebugLog.Log("AdProviderAdBuddiz: DidShowAd");
        string _param = "AdBuddiz" + "," + AdType.Ad_Interstitial;
        AdManager.instance.AdDidShow(_param);
    }
    private void DidClick()
    {
        DebugLog.Log("AdProviderAdBuddiz: DidClick");
    }
    private void DidHideAd()
    {
        DebugLog.Log("AdProviderAdBuddiz: DidHideAd");
        string _param = "AdBuddiz" + "," + AdType.Ad_Interstitial;
        AdManager.instance.AdDidClose(_param);
    }
}
