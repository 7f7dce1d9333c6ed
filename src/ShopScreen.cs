using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feather shop: the six feather packs sold through the store, free feathers for a video and the
/// offer wall. Back returns to the screen the shop was opened from.
/// </summary>
public class ShopScreen : BaseScreen 
{
    public Text totalFeathers;
    /// <summary>
    /// One row per item (IAP1 to IAP6, Free_VideoAds, Free_Offer); each row's price text shows what
    /// it gives.
    /// </summary>
    public ItemsScreenContent[] rows;

    private MenuState _backMenuState = MenuState.Shop_ToMainMenu;

    public override void Initialise()
    {
        GameScene.instance.touchHandler.OnBackButtonPressed+= BackButtonPressed;
        // Only a purchase the store reports as made gives feathers; failed or cancelled ones give
        // nothing.
        InAppPurchaseManager.instance.OnPurchaseSuccess+= PurchaseSuccess;
        AdManager.instance.OnAdRewardPlayer+= AdRewardPlayer;
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        GameScene.instance.SetMenuState(MenuState.Shop);

        // The state that led here says where back goes.
        switch(GameScene.instance.preMenuState)
        {
            case MenuState.CatSelect_ToShop:
                _backMenuState = MenuState.Shop_ToCatSelect;
                break;

            case MenuState.Items_ToShop:
                _backMenuState = MenuState.Shop_ToItems;
                break;

            default:
                _backMenuState = MenuState.Shop_ToMainMenu;
                break;
        }

        RefreshScreen();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    public override void BackButtonPressed()
    {
        if(GameScene.instance.currMenuState==MenuState.Shop)
        {
            PlayBackButtonSound();
            GameScene.instance.SetMenuState(_backMenuState);
        }
    }

    public void PressedBackButton()
    {
        BackButtonPressed();
    }

    public void PressedBuyButton(ItemsScreenContent _content)
    {
        if(GameScene.instance.currMenuState==MenuState.Shop)
        {
            DebugLog.Log("Shop PressedBuyButton "+_content.item);
            PlayButtonSound();

            if(!DeviceUtils.instance.HasInternetConnection())
            {
                GameScene.instance.ShowNoNetworkAlert();
            }
            else if(_content.item==StoreItem.Free_VideoAds)
            {
                AdManager.instance.ShowAd(AdType.Ad_Video);
            }
            else if(_content.item==StoreItem.Free_Offer)
            {
                AdManager.instance.ShowAd(AdType.Ad_OfferWall);
            }
            else
            {
                InAppPurchaseManager.instance.PurchaseProduct(_content.item);
            }
        }
    }

    private void PurchaseSuccess(StoreItem _item)
    {
        DebugLog.Log("Shop PurchaseSuccess "+_item);
        UserProfileManager.instance.PurchaseStoreItem(_item, 1);
        UserProfileManager.instance.IncreaseFeathersBalance(InAppPurchaseManager.instance.IAP_KEYS[_item].coinValue);
        AudioManager.instance.PlaySfx(SoundId.Purchase);

        // A bought pack turns the banner ads off.
        GameScene.instance.banner.RefreshBanner();
        RefreshTotalFeathers();
    }

    private void AdRewardPlayer(AdType _type, uint _amount)
    {
        DebugLog.Log("Shop AdRewardPlayer "+_type+" "+_amount);
        UserProfileManager.instance.IncreaseFeathersBalance(_amount);
        RefreshTotalFeathers();

        // Showing a video uses it up, so the next one is cached.
        if(_type==AdType.Ad_Video)
        {
            AdManager.instance.CacheAd(AdType.Ad_Video);
        }
    }

    protected override void RefreshScreen()
    {
        RefreshTotalFeathers();

        foreach(ItemsScreenContent content in rows)
        {
            IAP_Product product;
            if(InAppPurchaseManager.instance.IAP_KEYS.TryGetValue(content.item, out product))
            {
                // The store price stays empty until the store has sent its price list.
                string format = string.IsNullOrEmpty(product.price) ? "SHOP_PACK_NO_PRICE" : "SHOP_PACK";
                content.price.text = string.Format(LanguageManager.GetText(format), product.coinValue, product.price);
            }
            else if(content.item==StoreItem.Free_VideoAds)
            {
                content.price.text = LanguageManager.GetText("SHOP_FREE_VIDEO");
            }
            else
            {
                content.price.text = LanguageManager.GetText("SHOP_FREE_OFFER");
            }
        }
    }

    private void RefreshTotalFeathers()
    {
        totalFeathers.text = UserProfileManager.instance.TotalFeathers.ToString();
    }
}
