// Stand-in for the AdBuddiz Unity plugin: an interstitial that caches at once and reports through AdBuddizManager's events.
using System;
using UnityEngine;

public static class AdBuddizBinding
{
    public enum ABLogLevel
    {
        Info,
        Error,
        Silent
    }

    static ABLogLevel _logLevel = ABLogLevel.Info;
    static string _publisherKey;
    static bool _cached;

    public static void SetLogLevel(ABLogLevel level)
    {
        _logLevel = level;
    }

    /// <summary>
    /// Ignored: this is an Android device.
    /// </summary>
    public static void SetIOSPublisherKey(string publisherKey)
    {
    }

    public static void SetAndroidPublisherKey(string publisherKey)
    {
        _publisherKey = publisherKey;
    }

    public static void CacheAds()
    {
        if (!string.IsNullOrEmpty(_publisherKey) && !_cached)
        {
            _cached = true;
            Log("ad cached");
            AdBuddizManager.CachedAd();
        }
    }

    public static bool IsReadyToShowAd()
    {
        return _cached;
    }

    /// <summary>
    /// Shows the cached ad, which the player closes; without one, didFailToShowAd.
    /// </summary>
    public static void ShowAd()
    {
        if (!_cached)
        {
            string error = string.IsNullOrEmpty(_publisherKey) ? "MISSING_PUBLISHER_KEY" : "NO_MORE_AVAILABLE_CACHED_ADS";
            Log("failed to show ad: " + error);
            AdBuddizManager.FailedToShowAd(error);
            return;
        }

        _cached = false;
        Console.WriteLine("[ad] AdBuddiz interstitial");
        AdBuddizManager.ShowedAd();
        AdBuddizManager.HidAd();
    }

    static void Log(string message)
    {
        if (_logLevel == ABLogLevel.Info)
        {
            Debug.Log("AdBuddiz: " + message);
        }
    }
}

/// <summary>
/// The plug-in's callbacks as static events; the player never clicks an ad here.
/// </summary>
public static class AdBuddizManager
{
    public static event Action<string> didFailToShowAd;
    public static event Action didCacheAd;
    public static event Action didShowAd;
#pragma warning disable 0067 // the player never clicks an ad here
    public static event Action didClick;
#pragma warning restore 0067
    public static event Action didHideAd;

    internal static void FailedToShowAd(string error)
    {
        if (didFailToShowAd != null)
        {
            didFailToShowAd(error);
        }
    }

    internal static void CachedAd()
    {
        Raise(didCacheAd);
    }

    internal static void ShowedAd()
    {
        Raise(didShowAd);
    }

    internal static void HidAd()
    {
        Raise(didHideAd);
    }

    static void Raise(Action handlers)
    {
        if (handlers != null)
        {
            handlers();
        }
    }
}
