/*
 * Drives the items menu, where hats and glasses are bought with feathers and equipped. Each tab
 * has its own scroll content, and Initialise collects that content's ItemsScreenContent rows once.
 * RefreshScrollView then restyles the current tab's rows from the user profile: whether each item
 * is bought, affordable and equipped. A purchase deducts feathers and then calls the current tab's
 * equip handler. Each equip handler writes the choice to both the cat controller and the profile
 * before calling RefreshScreen. Every handler does nothing unless currMenuState is Items, so input
 * during a menu transition is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsScreen : BaseScreen 
{
    private ItemsScreenContent[] _hatItemButtons;
    private ItemsScreenContent[] _glassesItemButtons;
    public Sprite OnSprite;
    public Sprite OffSprite;
    public Text totalFeathers;
    public GameObject scrollContentPrefab;
    public GameObject scrollContentHat;
    public GameObject scrollContentGlasses;
    public Sprite hatOnSprite;
    public Sprite hatOffSprite;
    public Sprite glassesOnSprite;
    public Sprite glassesOffSprite;
    public Button hatButton;
    public Button glassesButton;
    public ScrollRect scrollRect;
    /// <summary>
    /// Tint for the question mark on unbought rows the player can afford; rows the player cannot
    /// afford get plain white instead.
    /// </summary>
    public Color questionMarkAlpha;
    public CatAppearance catAppearance;

    private enum Appearance {Hat, Glasses}
    /// <summary>
    /// The selected tab picks the row array, the equip handler used after a purchase, and which
    /// profile type counts as equipped.
    /// </summary>
    private Appearance _currAppearance = Appearance.Hat;

    public override void OnEnter() 
    {
        gameObject.SetActive(true);
        // This is called before RefreshScreen because RefreshScrollView does nothing unless
        // currMenuState is Items.
        GameScene.instance.SetMenuState(MenuState.Items);
        RefreshScreen();
    }

    public override void OnExit() 
    {
        gameObject.SetActive(false);
    }

    public override void Initialise()
    {
        // Rows are collected only here, so RefreshScrollView styles only the rows present in these
        // two arrays.
        _hatItemButtons = scrollContentHat.GetComponentsInChildren<ItemsScreenContent>();
        _glassesItemButtons = scrollContentGlasses.GetComponentsInChildren<ItemsScreenContent>();

        DebugLog.Log("ItemsScreen _itemButtons size " + _hatItemButtons.Length);

        // The back button event is shared with other screens' handlers; the state check in
        // BackButtonPressed keeps this one from acting while another screen is shown.
        GameScene.instance.touchHandler.OnBackButtonPressed+= BackButtonPressed;
        _currAppearance = Appearance.Hat;
    }

    public override void BackButtonPressed()
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            PlayBackButtonSound();
            GameScene.instance.SetMenuState(MenuState.Items_ToCatSelect);
        }
    }

    protected override void RefreshScreen()
    {
        RefreshTotalFeathers();
        RefreshScrollView();
    }

    public void PressedBuyButton(ItemsScreenContent _content)
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            DebugLog.Log("PressedBuyButton "+_content.item);
            //not purchase
            if(!UserProfileManager.instance.HasPurchasedStoreItem(_content.item))
            {
                // storeItemAmount maps each item to its feather price; for example, a price of 50
                // with 60 feathers buys the item and leaves 10.
                uint price = GameConfig.instance.storeItemAmount[_content.item];
                if(UserProfileManager.instance.TotalFeathers>=price)
                {

                    // The purchase and the deduction both happen before the equip handler runs, so
                    // its RefreshScreen draws the row as bought and shows the reduced balance.
                    UserProfileManager.instance.PurchaseStoreItem(_content.item, 1);
                    UserProfileManager.instance.DeductFeathersBalance(price);

                    //auto equip
                    if(_currAppearance==Appearance.Hat)
                    {
                        // The equip handlers toggle against the current profile type, so this
                        // equips the new item unless it already matches.
                        PressedEquipHatButton(_content);
                    }
                    else
                    {
                        PressedEquipGlassesButton(_content);
                    }
                     
                    AudioManager.instance.PlaySfx(SoundId.Purchase, 1f, 1f);

                    Analytics.instance.LogEventWithParam("Item_Purchased", "Item", EnumHelper.GetLiteral<StoreItem>(_content.item));
                }   
                else
                {
                    // With too few feathers the player is sent to the shop instead of buying.
                    PlayButtonSound();
                    GameScene.instance.SetMenuState(MenuState.Items_ToShop);
                }   
            }
        }
    }

    public void PressedEquipHatButton(ItemsScreenContent _content)
    {   
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            PlayButtonSound();

            //unequip sets to none
            bool isEquipped = !(UserProfileManager.instance.GetHatType()==_content.hatType);

            // RefreshScreen below sets this sprite again from the profile.
            _content.equipButtonImage.sprite = isEquipped?OnSprite:OffSprite;
            DebugLog.Log("PressedEquipButton "+isEquipped); 

            HatType selectedHatType;
            if(isEquipped)
            {
                selectedHatType = _content.hatType;
                Analytics.instance.LogEventWithParam("Item_Equipped", "Item", EnumHelper.GetLiteral<StoreItem>(_content.item));
            }
            else
            {
                selectedHatType = HatType.Hat_None;
            }

            // The cat and the profile get the same type, so the shown cat and the saved choice
            // stay in step.
            GameScene.instance.gameController.catController.SetHatType(selectedHatType);
            UserProfileManager.instance.SetHatType(selectedHatType);

            RefreshScreen();
        }
    }

    public void PressedEquipGlassesButton(ItemsScreenContent _content)
    {   
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            PlayButtonSound();

            //unequip sets to none
            bool isEquipped = !(UserProfileManager.instance.GetGlassesType()==_content.glassesType);
            
            _content.equipButtonImage.sprite = isEquipped?OnSprite:OffSprite;
            DebugLog.Log("PressedEquipButton "+isEquipped); 

            GlassesType selectedType;
            if(isEquipped)
            {
                selectedType = _content.glassesType;
                Analytics.instance.LogEventWithParam("Item_Equipped", "Item", EnumHelper.GetLiteral<StoreItem>(_content.item));
            }
            else
            {
                selectedType = GlassesType.Glasses_None;
            }
            
            GameScene.instance.gameController.catController.SetGlassesType(selectedType);
            UserProfileManager.instance.SetGlassesType(selectedType);

            RefreshScreen();
        }
    }

    private void RefreshTotalFeathers()
    {
        totalFeathers.text = UserProfileManager.instance.TotalFeathers.ToString();
    }

    public void PressedShopButton()
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            PlayButtonSound();
            GameScene.instance.SetMenuState(MenuState.Items_ToShop);
        }
    }

    public void PressedHatButton()
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            PlayButtonSound();
            _currAppearance = Appearance.Hat;
            RefreshScrollView();
        }
    }

    public void PressedGlassesButton()
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {
            _currAppearance = Appearance.Glasses;
            PlayButtonSound();
            RefreshScrollView();
        }
    }

    /// <summary>
    /// Restyles the tab buttons, activates only the current tab's content and points the ScrollRect
    /// at it, then sets each row of that tab from the profile.
    /// </summary>
    private void RefreshScrollView()
    {
        if(GameScene.instance.currMenuState==MenuState.Items)
        {   
            //tabs
            if(_currAppearance==Appearance.Hat)
            {
                hatButton.image.sprite = hatOnSprite;
                glassesButton.image.sprite = glassesOffSprite;

                scrollContentHat.SetActive(true);
                scrollContentGlasses.SetActive(false);

                // ScrollRect.content has to follow the active list, or dragging would move the
                // hidden one.
                scrollRect.content = scrollContentHat.GetComponent<RectTransform>();
            }
            else
            {
                hatButton.image.sprite = hatOffSprite;
                glassesButton.image.sprite = glassesOnSprite;

                scrollContentHat.SetActive(false);
                scrollContentGlasses.SetActive(true);

                scrollRect.content = scrollContentGlasses.GetComponent<RectTransform>();
            }

            //items
            ItemsScreenContent[] _itemButtons = _hatItemButtons;
            if(_currAppearance == Appearance.Glasses)
            {
                _itemButtons = _glassesItemButtons;   
            }
            
            foreach(ItemsScreenContent content in _itemButtons)
            {
                uint price = GameConfig.instance.storeItemAmount[content.item];
                bool hasPurchased = UserProfileManager.instance.HasPurchasedStoreItem(content.item);
                // The hat comparison is the default; on the glasses tab it is replaced by the
                // glasses comparison.
                bool isEquipped = UserProfileManager.instance.GetHatType()==content.hatType;

                if(_currAppearance == Appearance.Glasses)
                {
                    isEquipped = UserProfileManager.instance.GetGlassesType()==content.glassesType;
                }

                DebugLog.Log("Refresh "+content.item+" hasPurchased "+hasPurchased);

                // Unbought rows hide the equip button and show the question mark, the buy button
                // and the price. Affordable ones draw the image white through grayScaleMaterial
                // with the questionMarkAlpha tint; unaffordable ones draw it black with no
                // material and a white question mark.
                if(!hasPurchased)
                {
                    content.equipButton.gameObject.SetActive(false);
                    content.questionMark.gameObject.SetActive(true);

                    if(UserProfileManager.instance.TotalFeathers>=price)
                    {
                        content.hatImage.color = Color.white;
                        content.hatImage.material = content.grayScaleMaterial;
                        content.questionMark.color = questionMarkAlpha;
                    }
                    else
                    {
                        content.hatImage.color = Color.black;
                        content.hatImage.material = null;
                        content.questionMark.color = Color.white;
                    }

                    content.buyButton.gameObject.SetActive(true);
                    content.price.text = price.ToString();
                }
                else
                {
                    // Bought rows show the full-colour image and hide the buy button and question
                    // mark; the equip sprite is On only for the item matching the profile's type.
                    content.equipButton.gameObject.SetActive(true);
                    content.hatImage.color = Color.white;
                    content.questionMark.gameObject.SetActive(false);
                    content.hatImage.material = null;
                    content.buyButton.gameObject.SetActive(false);

                    content.equipButtonImage.sprite = (isEquipped)?OnSprite:OffSprite;
                }
            }
        }
    }
}
