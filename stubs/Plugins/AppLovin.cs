// Stand-in for the AppLovin Unity plugin: banner, interstitial and rewarded video that load at once and report to the listener's onAppLovinEventReceived.
using System;
using UnityEngine;

public static class AppLovin
{
    /// <summary>
    /// What an approved rewarded video gives.
    /// </summary>
    public const int rewardAmount = 5;

    public const string AD_POSITION_CENTER = "center";
    public const string AD_POSITION_BOTTOM = "bottom";

    static bool _initialised;
    static string _listener;
    static string _bannerPosition = "0, 0";
    static bool _bannerLoaded;
    static bool _bannerVisible;
    static bool _interstitialReady;
    static bool _videoReady;

    public static void InitializeSdk()
    {
        _initialised = true;
    }

    /// <summary>
    /// The SDK's log goes to the device log, which nobody reads here.
    /// </summary>
    public static void SetVerboseLoggingOn(string verbose)
    {
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        _listener = gameObjectName;
    }

    public static void SetAdPosition(float x, float y)
    {
        SetAdPosition(x.ToString(), y.ToString());
    }

    /// <summary>
    /// Places the banner by pixels or by AD_POSITION names; a banner that is up moves there.
    /// </summary>
    public static void SetAdPosition(string horizontal, string vertical)
    {
        string position = horizontal + ", " + vertical;
        if (_bannerVisible && position != _bannerPosition)
        {
            Console.WriteLine("[ad] AppLovin banner at (" + position + ")");
        }
        _bannerPosition = position;
    }

    /// <summary>
    /// Shows the banner at the set position, loading it first (LOADEDBANNER) the first time; a banner already up stays as it is.
    /// </summary>
    public static void ShowAd()
    {
        if (!_initialised)
        {
            return;
        }
        if (!_bannerLoaded)
        {
            _bannerLoaded = true;
            Send("LOADEDBANNER");
        }
        if (!_bannerVisible)
        {
            _bannerVisible = true;
            Console.WriteLine("[ad] AppLovin banner at (" + _bannerPosition + ")");
            Send("DISPLAYEDBANNER");
        }
    }

    public static void HideAd()
    {
        if (_bannerVisible)
        {
            _bannerVisible = false;
            Console.WriteLine("[ad] AppLovin banner hidden");
            Send("HIDDENBANNER");
        }
    }

    public static void PreloadInterstitial()
    {
        _interstitialReady = _initialised;
    }

    public static bool HasPreloadedInterstitial()
    {
        return _interstitialReady;
    }

    public static void ShowInterstitial()
    {
        if (_interstitialReady)
        {
            _interstitialReady = false;
            Console.WriteLine("[ad] AppLovin interstitial");
            Send("DISPLAYEDINTER");
            Send("HIDDENINTER");
        }
    }

    public static void LoadRewardedInterstitial()
    {
        if (_initialised)
        {
            _videoReady = true;
            Send("LOADEDREWARDED");
        }
    }

    /// <summary>
    /// The player watches the video to the end, and the reward is approved.
    /// </summary>
    public static void ShowRewardedInterstitial()
    {
        if (_videoReady)
        {
            _videoReady = false;
            Console.WriteLine("[ad] AppLovin rewarded video");
            Send("VIDEOBEGAN");
            Send("REWARDAPPROVEDINFO|" + rewardAmount);
            Send("VIDEOSTOPPED");
        }
    }

    static void Send(string appLovinEvent)
    {
        if (_listener != null)
        {
            PlayerLoop.SendMessage(_listener, "onAppLovinEventReceived", appLovinEvent);
        }
    }
}
