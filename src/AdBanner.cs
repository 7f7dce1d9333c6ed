/*
 * Shows a banner in menus: a network banner from AdManager when one is ready, otherwise a randomly
 * chosen built-in banner button that opens a store link. Start subscribes to AdManager events and
 * hides both banners. Each cache notification for the banner type runs RefreshBanner again, so a
 * network banner that finishes loading later replaces the offline one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class BannerInfo
{
    public Sprite bannerSprite;
    public string iOSLink;
    public string googleLink;
}


public class AdBanner : MonoBehaviour
{
    public Button offlineBanner;
    public BannerInfo[] banners;

    BannerInfo _currentBannerInfo;
    bool _adBannerVisible;

    /// <summary>
    /// Relies on AdManager.instance already having been set by that component's Awake.
    /// </summary>
    void Start ()
    {
        AdManager.instance.OnAdWillDisplay += AdWillDisplay;
        AdManager.instance.OnAdDidCached += AdDidCache;
        HideBanner();
    }

    public void RefreshBanner()
    {
        // Banners are hidden during play and for any player who has bought an IAP.
        if (GameScene.instance.currMenuState != MenuState.InGame && !UserProfileManager.instance.HasPurchasedIAP())
        {
            if (AdManager.instance.CanShowAd(AdType.Ad_Banner))
            {
                offlineBanner.gameObject.SetActive(false);
                AdManager.instance.ShowAd(AdType.Ad_Banner);
                _adBannerVisible = true;
            }
            else
            {
                ShowOfflineBanner();
            }
        }
        else
        {
            _adBannerVisible = false;
            AdManager.instance.HideAd(AdType.Ad_Banner);
            offlineBanner.gameObject.SetActive(false);
        }
    }

    public void ShowOfflineBanner()
    {
        offlineBanner.gameObject.SetActive(true);
        _adBannerVisible = false;
        // Random.Range with ints excludes the upper bound, so with three entries the index is 0, 1
        // or 2.
        _currentBannerInfo = banners[Random.Range(0, banners.Length)];
        offlineBanner.image.sprite = _currentBannerInfo.bannerSprite;
    }

    public void HideBanner()
    {
        offlineBanner.gameObject.SetActive(false);
        AdManager.instance.HideAd(AdType.Ad_Banner);
    }

    void AdWillDisplay(AdType _type)
    {
        if (_type == AdType.Ad_Banner)
        {
           
        }
    }

    void AdDidCache(AdType _type)
    {
        if (_type == AdType.Ad_Banner)
        {
            RefreshBanner();
        }
    }

    public void BannerPressed()
    {
        // Any platform other than Android, including the editor, uses the iOS link.
        string _url = _currentBannerInfo.iOSLink;

        if(Application.platform == RuntimePlatform.Android)
            _url = _currentBannerInfo.googleLink;

        Application.OpenURL(_url);
    }
}
