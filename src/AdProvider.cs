/*
 * Base for ad providers that, on Android, route every request to a static Java class through
 * Unity's AndroidJavaClass, passing the provider and ad type as ints. On other platforms the
 * default methods do nothing and report no ad ready and a zero reward. Subclasses override what
 * their own SDK handles and must supply IsAdTypeSupported.
 */
using UnityEngine;

public abstract class AdProvider
{
    /// <summary>
    /// Shared by all providers. Each base Init on Android replaces it, and it stays null until some
    /// provider's base Init has run on Android.
    /// </summary>
    private static AndroidJavaClass _plugin = null;

    protected AdProviderName _name;
    public AdProviderName name
    {
        get { return _name; }
    }

    public virtual void Init(AdProviderName name, string _param1, string _param2, string _param3 = "")
    {
        _name = name;

        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin = new AndroidJavaClass("com.prilatra.game.AdManager");
            // Registers this provider with the Java side; when no third parameter is given, an
            // empty string is sent.
            _plugin.CallStatic("addProvider", (int)name, _param1, _param2, _param3);
        }
    }

    public virtual void ShowAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            DebugLog.Log("AdProvider show ads");
            _plugin.CallStatic("showAd", (int)_name, (int)_type);
        }
    }

    public virtual void CacheAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.CallStatic("cacheAd", (int)_name, (int)_type);
        }
    }

    public virtual bool CanShowAd(AdType _type)
    {
        bool bIsReady = false;

        if (Application.platform == RuntimePlatform.Android)
        {
            bIsReady = _plugin.CallStatic<bool>("canShowAd", (int)_name, (int)_type);
        }

        return bIsReady;
    }

    public virtual int GetRewardAmount(AdType _type)
    {
        int _amount = 0;

        if (Application.platform == RuntimePlatform.Android)
        {
            _amount = _plugin.CallStatic<int>("getRewardAmount", (int)_name, (int)_type);
        }

        return _amount;
    }

    public virtual void HideAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.CallStatic("hideAd", (int)_name, (int)_type);
        }
    }

    public virtual void DestroyAd(AdType _type)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _plugin.CallStatic("destroyAd", (int)_name, (int)_type);
        }
    }

    public abstract bool IsAdTypeSupported(AdType _type);
}
