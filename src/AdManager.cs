/*
 * Singleton that builds this platform's list of ad providers from inspector settings and passes
 * requests for an ad type on to them, with list order acting as priority. Awake publishes the
 * instance, and Init must run before ads work. Show, cache, hide and query calls then loop over
 * the providers that report supporting the type. Providers report back through the public callback
 * methods with a comma-separated string of provider name, ad type and an optional amount. These
 * methods parse the string, pause or resume the game and raise the matching C# events for
 * listeners such as the banner.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdProviderDetails
{
    public AdProviderName adProviderName;
    public bool enable;
    public string param1;
    public string param2;
    public string param3;
}

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Filled only by Init, which appends without clearing, so a second call registers each enabled
    /// provider again.
    /// </summary>
    private List<AdProvider> _providers = new List<AdProvider>();
    public List<AdProviderDetails> adProviderDetailsIOS = new List<AdProviderDetails>();
    public List<AdProviderDetails> adProviderDetailsAndroid = new List<AdProviderDetails>();

    public delegate void AdFailToLoad(AdType _type);
    public event AdFailToLoad OnAdFailToLoad;

    public delegate void AdRewardPlayer(AdType _type, uint _amount);
    public event AdRewardPlayer OnAdRewardPlayer;

    public delegate void AdWillDisplay(AdType _type);
    public event AdWillDisplay OnAdWillDisplay;

    public delegate void AdDidCloseEvent(AdType _type);
    public event AdDidCloseEvent OnAdDidClose;

    public delegate void AdDidCachedEvent(AdType _type);
    public event AdDidCachedEvent OnAdDidCached;

    /// <summary>
    /// Null until Awake runs; if several AdManagers wake, the last one wins.
    /// </summary>
    private static AdManager _instance = null;
    public static AdManager instance
    {
        get
        {
            return _instance;
        }
    }

    public List<AdProvider> providers
    {
        get
        {
            return _providers;
        }
    }

	private void Awake()
	{
        _instance = this;
    }


    public void Init()
    {
        // Platforms other than iPhone and Android, including the editor, leave this null. No
        // providers are then created, so CanShowAd and ShowAd return false and GetRewardAmount
        // returns 0.
        List<AdProviderDetails> _adProviders = null;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _adProviders = adProviderDetailsIOS;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            _adProviders = adProviderDetailsAndroid;
        }

        if (_adProviders == null)
            return;

        foreach(AdProviderDetails _details in _adProviders)
        {
            if (_details.enable)
            {
                // Disabled entries and provider names without a case here are skipped.
                switch (_details.adProviderName)
                {
                    case AdProviderName.PlayHaven:
                        AdProviderPlayHaven _playheaven = new AdProviderPlayHaven();
                        _playheaven.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_playheaven);
                        break;

                    case AdProviderName.TapJoy:
                        AdProviderTapjoy _tapJoy = new AdProviderTapjoy();
                        // For this provider, the third parameter from the settings is replaced by
                        // "true" or "false" depending on whether the profile has been loaded more
                        // than once.
                        string _showVideoAlways = "false";
                        if (UserProfileManager.instance.hasLoadedMoreThanOnce)
                        {
                            _showVideoAlways = "true";
                        }

                        _tapJoy.Init(_details.adProviderName, _details.param1, _details.param2, _showVideoAlways);
                        _providers.Add(_tapJoy);
                        break;

                    case AdProviderName.AppLovin:
                        AdProviderAppLovin _lovin = new AdProviderAppLovin();
                        _lovin.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_lovin);
                        break;

                    case AdProviderName.iAd:
                     
                        AdProvideriAd _iAd = new AdProvideriAd();
                        _iAd.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_iAd);
                        break;

                    case AdProviderName.RevMob:
                        AdProviderRevMob _revMob = new AdProviderRevMob();
                        _revMob.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_revMob);
                        break;

                    case AdProviderName.AdColony:
                        AdProviderAdColony _adcolony = new AdProviderAdColony();
                        _adcolony.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_adcolony);
                        break;
	case AdProviderName.AdBuddiz:
                        AdProviderAdBuddiz _adBuddiz = new AdProviderAdBuddiz();
                        _adBuddiz.Init(_details.adProviderName, _details.param1, _details.param2, _details.param3);
                        _providers.Add(_adBuddiz);
                        break;

                    default:
                        break;
                }
            }
        }
    }


    public void InitAdsPack2()
    {
    }


    /// <summary>
    /// Shows from the first provider, in Init order, that both supports the type and reports it
    /// ready, then stops. If two providers are both ready for interstitials, only the earlier one
    /// shows. Returns false if no provider qualifies.
    /// </summary>
    public bool ShowAd(AdType _type)
    {
        for(int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(_type) && _providers[i].CanShowAd(_type))
            {
                DebugLog.Log("AdManager ShowAd " + _type + " name " + providers[i].name);
                _providers[i].ShowAd(_type);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Unlike ShowAd, this asks every supporting provider to cache, not just the first.
    /// </summary>
    public void CacheAd(AdType _type)
    {

        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(_type))
            {
                _providers[i].CacheAd(_type);
            }
        }
    }

    public bool CanShowAd(AdType _type)
    {
        DebugLog.Log("AdManager CanShowAd " + _type);
        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(_type) && _providers[i].CanShowAd(_type))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Takes the amount from the first supporting provider even if that provider has nothing ready;
    /// returns 0 when none supports the type.
    /// </summary>
    public int GetRewardAmount(AdType _type)
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(_type))
            {
                return _providers[i].GetRewardAmount(_type);
            }
        }

        return 0;
    }


    public void HideAd(AdType _type)
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(_type))
            {
                _providers[i].HideAd(_type);
            }
        }
    }

    /// <summary>
    /// Like HideAd for banners, but calls DestroyAd on each supporting provider.
    /// </summary>
    public void DestroyBanner()
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].IsAdTypeSupported(AdType.Ad_Banner))
            {
                _providers[i].DestroyAd(AdType.Ad_Banner);
            }
        }
    }

    /// <summary>
    /// Called by a provider before an ad appears, with a string such as "AppLovin,Ad_Video", which
    /// yields Ad_Video; a string without a comma makes the index into _split throw. Banners only
    /// raise OnAdWillDisplay, while any other type pauses the game without raising an event.
    /// </summary>
    public void AdWillShow(string _param)
    {
        DebugLog.Log("AdWillShow " + _param);

        string[] _split = _param.Split(',');

        AdType _type = EnumHelper.ParseEnum<AdType>(_split[1]);
       
        if (_type == AdType.Ad_Banner)
        {
            if (OnAdWillDisplay != null)
            {
                OnAdWillDisplay(_type);
            }
        }
        else
        {
            GameScene.instance.PauseGame();
        }
        
    }

    public void AdDidShow(string _param)
    {
        DebugLog.Log("AdDidShow");
    }

    /// <summary>
    /// Needs at least two fields, so a bare provider name is ignored. Resumes the game for every
    /// closed type, banners included, before raising OnAdDidClose.
    /// </summary>
    public void AdDidClose(string _param)
    {
        string[] _split = _param.Split(',');

        if (_split.Length > 1)
        {
            DebugLog.Log("AdDidClose " + _param);
            GameScene.instance.ResumeGame();

            if(OnAdDidClose != null)
            {
                AdType _type = EnumHelper.ParseEnum<AdType>(_split[1]);              
                OnAdDidClose(_type);
            }
        }

    }

    /// <summary>
    /// Runs the close path first, so a failed ad also resumes the game; then it raises
    /// OnAdFailToLoad.
    /// </summary>
    public void AdDidFail(string _param)
    {
        string[] _split = _param.Split(',');

        if (_split.Length > 1)
        {
            DebugLog.Log("AdDidFail " + _param);
            AdDidClose(_param);
        
            if(OnAdFailToLoad != null)
            {
                AdType _type = EnumHelper.ParseEnum<AdType>(_split[1]);
                OnAdFailToLoad(_type);
            }
        }
    }

    /// <summary>
    /// Expects three fields: "AppLovin,Ad_Video,25" raises OnAdRewardPlayer with Ad_Video and 25,
    /// and the provider name is only logged. Fewer fields, or an amount that is negative or not a
    /// number, make the parsing throw.
    /// </summary>
    public void AdRewardPlayerSuccess(string _param)
    {
        DebugLog.Log("AdRewardPlayerSuccess " + _param);
        string[] _split = _param.Split(',');

        AdProviderName _adName = EnumHelper.ParseEnum<AdProviderName>(_split[0]);
        AdType _type = EnumHelper.ParseEnum<AdType>(_split[1]);
        uint _amount = uint.Parse(_split[2]);

        DebugLog.Log("AdRewardPlayerSuccess " + _adName + " " + _type);
        if (OnAdRewardPlayer != null)
        {
            OnAdRewardPlayer(_type, _amount);
        }
    }

    /// <summary>
    /// The string is parsed only when someone has subscribed, so without listeners a malformed
    /// string does not throw.
    /// </summary>
    public void AdDidCached(string _param)
    {
        DebugLog.Log("AdDidCached " + _param);
        if (OnAdDidCached != null)
        {
            string[] _split = _param.Split(',');
            AdType _type = EnumHelper.ParseEnum<AdType>(_split[1]);

            OnAdDidCached(_type);
        }
    }


    /// <summary>
    /// Forwards a raw event string only to the first provider registered as AppLovin, cast to its
    /// concrete class; if none is registered, it does nothing.
    /// </summary>
    void onAppLovinEventReceived(string _event)
    {
        for (int i = 0; i < _providers.Count; i++)
        {
            if (_providers[i].name == AdProviderName.AppLovin)
            {
                AdProviderAppLovin _lovin = (AdProviderAppLovin)_providers[i];
                _lovin.onAppLovinEventReceived(_event);
                break;
            }
        }
    }
}
