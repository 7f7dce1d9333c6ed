/*
 * Drives the cat selection menu: browsing cats left and right, showing each cat's name, price and
 * locked state, buying cats with feathers, and restoring the entered cat when the player backs
 * out. _enteredCat holds the cat to fall back to and is updated whenever an unlocked cat is
 * selected or bought. Cat13 can also be unlocked by a successful Facebook post: PostToFacebook
 * logs in if needed, LoginToFBSuccess posts, and PublishFeedCallback calls UnlockCat, which skips
 * the feather check for that cat.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatSelectScreen : BaseScreen 
{
	public Button leftButton;
	public Button rightButton;
	
	private CatType _currentCat;	
	private HatType _currentHat;
	private GlassesType _currentGlasses;
	private CatController _catController;
	
	public Text catName;
	public Text catPrice;

	public GameObject questionMark;
	
	public Text totalFeathers;
	
	public Button buyButton;
	public Button itemsButton;
	
	public Button facebookButton;

	private CatType _enteredCat;
	
	public Text zombieCatText;
	
	/// <summary>
	/// Subscribes to the back button and Facebook events once. The handlers check the menu state
	/// themselves, so they ignore events raised while another screen is active.
	/// </summary>
	public override void Initialise()
	{
		_canvas = GetComponent<Canvas>();
		_catController = GameScene.instance.gameController.catController;	
		GameScene.instance.touchHandler.OnBackButtonPressed += BackButtonPressed;

		//register callbacks
		FacebookManager.instance.OnLoginSuccess += LoginToFBSuccess;
		FacebookManager.instance.OnLoginFailed += LoginToFBFailed;
		FacebookManager.instance.OnPublishFeedCallback += PublishFeedCallback;

		zombieCatText.text = LanguageManager.GetText("ZOMBIE_CAT_UNLOCK_MESSAGE");
		
	}
	
	public override void OnEnter()
	{
		this.gameObject.SetActive(true);

		_canvas.enabled = true;

		UserProfileManager.instance.CheckForCloudMerge();

		RefreshScreen();

		//set cat again to the ground 
		if(GameScene.instance.currMenuState == MenuState.GameOver_ToCatSelect)
		{
			_catController.SetCatPose();
		}
		
		// The state is set last because RefreshScreen reloads the profile's cat, hat and glasses
		// only while the state is still a transition into this screen.
		GameScene.instance.SetMenuState(MenuState.CatSelect);
	}
	
	protected override void RefreshScreen()
	{		
		DebugLog.Log("GameScene.instance.preMenuState " + GameScene.instance.preMenuState);
		switch(GameScene.instance.currMenuState)
		{
		case MenuState.GameOver_ToCatSelect:
		case MenuState.MainMenu_ToCatSelect:
		case MenuState.Items_ToCatSelect:
		{
			// _enteredCat starts as the profile's cat so that backing out can restore it.
			_currentCat = UserProfileManager.instance.GetCatType();
			_enteredCat = UserProfileManager.instance.GetCatType();

			_currentHat = UserProfileManager.instance.GetHatType();
			_currentGlasses = UserProfileManager.instance.GetGlassesType();
		}
		break;
		}
		
		questionMark.SetActive(true);
		questionMark.transform.position = _catController.transform.position;

		RefreshCat();
		RefreshTotalFeathers();
	}
	
	public override void OnExit()
	{
		questionMark.SetActive(false);
		this.gameObject.SetActive(false);
	}
	
	public override void BackButtonPressed()
	{
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
			DebugLog.Log("BackButtonPressed " + _currentCat + " " + _enteredCat);
			
			//when we back out, restore previously used cat
			if(_currentCat != _enteredCat)
			{
				DebugLog.Log("Restore cat");
				_catController.SetCatType(_enteredCat);
				// Hat and glasses come from the values loaded on entry or set by the last
				// purchase.
				_catController.SetHatType(_currentHat);
				_catController.SetGlassesType(_currentGlasses);
				UserProfileManager.instance.SetCatType(_enteredCat);
			}

			
			GameScene.instance.gameController.UpdateCameraBackGroundColour();
			Resources.UnloadUnusedAssets();
			_catController.SetCatNormalStatus();

			PlayBackButtonSound();
			GameScene.instance.SetMenuState(MenuState.CatSelect_ToMainMenu);
		}
	}
	
	public void LeftButtonPressed()
	{		
		// Stepping left from the first enum value goes below zero and wraps to Cat13.
		_currentCat--;
		if((int)_currentCat < 0)
		{
			_currentCat = CatType.Cat13;
		}
		PlayButtonSound();
		
		RefreshCat();
	}
	
	public void RightButtonPressed()
	{
		_currentCat++;
		// Moving right from Cat13 wraps to the first cat.
		if(_currentCat >= CatType.LastCat)
		{
			_currentCat = CatType.Cat1;
		}
		PlayButtonSound();
		RefreshCat();
	}
	
	private void RefreshCat()
	{
		DebugLog.Log("Current Cat " + _currentCat);
		_catController.SetCatType(_currentCat);	
		
		bool hasUnlockedCat = UserProfileManager.instance.HasUnlockedCat(_currentCat);
		uint price = GameConfig.instance.FeatherAmountForCat(_currentCat);

		// The unlock message and Facebook button appear only for Cat13, and only while it is still
		// locked.
		bool showZombieCatText = IsZombieCat() && !hasUnlockedCat;
		zombieCatText.enabled = showZombieCatText;
		facebookButton.gameObject.SetActive(showZombieCatText);

		if(hasUnlockedCat)
		{
			buyButton.gameObject.SetActive(false);
			itemsButton.gameObject.SetActive(true);
			_catController.SetCatNormalStatus();
			_catController.SetHatType(_currentHat);
			_catController.SetGlassesType(_currentGlasses);
		}
		else
		{
			// A locked cat shows the locked look when it is affordable, and always when it is
			// Cat13; otherwise it shows the black look. Its hat and glasses are hidden either way.
			if(UserProfileManager.instance.TotalFeathers >= price || IsZombieCat())
			{
				_catController.SetCatLockedStatus();
			}
			else
			{
				_catController.SetCatBlackStatus();
			}

			_catController.HideCatHat();
			_catController.HideCatGlasses();
			buyButton.gameObject.SetActive(true);
			itemsButton.gameObject.SetActive(false);
		}

		questionMark.SetActive(!hasUnlockedCat);
		
		catPrice.text = price.ToString();
		// The key is one-based: an enum value of 2 gives CAT_3_NAME.
		string catKey = "CAT_" + (((int)_currentCat + 1).ToString()) + "_NAME";
		catName.text = LanguageManager.GetText(catKey);
		
		// SelectCat commits the shown cat only if it is unlocked. Browsing onto an owned cat
		// therefore makes it the profile's cat and the new back-out target.
		SelectCat();
	}
	
	private void RefreshTotalFeathers()
	{
		totalFeathers.text = UserProfileManager.instance.TotalFeathers.ToString();
	}
	
	public void SelectCat()
	{
		if(UserProfileManager.instance.HasUnlockedCat(_currentCat))
		{
			DebugLog.Log("Selected Cat " + _currentCat);
			_enteredCat = _currentCat;
			UserProfileManager.instance.SetCatType(_currentCat);
		}
	}
	
	public void UnlockCat()
	{
		if(!UserProfileManager.instance.HasUnlockedCat(_currentCat))
		{
			StoreItem storeItem = UserProfileManager.instance.CatTypeToStoreItem(_currentCat);
			uint price = GameConfig.instance.FeatherAmountForCat(_currentCat);
			// Cat13 skips the balance check, yet its configured price is still deducted.
			if(UserProfileManager.instance.TotalFeathers >= price || IsZombieCat())
			{
				DebugLog.Log("Unlock Cat buy " + storeItem);
				UserProfileManager.instance.PurchaseStoreItem(storeItem, 1u);
				UserProfileManager.instance.DeductFeathersBalance(price);
				UserProfileManager.instance.SetCatType(_currentCat);
				
				// A newly bought cat starts with no hat or glasses, and this is saved to the
				// profile.
				_currentHat = HatType.Hat_None;
				_catController.SetHatType(_currentHat);
				
				_currentGlasses = GlassesType.Glasses_None;
				UserProfileManager.instance.SetHatType(_currentHat);
				UserProfileManager.instance.SetGlassesType(_currentGlasses);
				
				_enteredCat = _currentCat;
				
				RefreshTotalFeathers();
				RefreshCat();

				AudioManager.instance.PlaySfx(SoundId.BuyNewCat);

				//report cat progress
				int numCatsPurchased = 0;
				// Counts purchased store items from Cat2 up to, but not including, value 19.
				// NewFriend is reported once the count reaches one and CatLover once it reaches
				// ten, again for each further purchased item counted.
				for(StoreItem s = StoreItem.Cat2; (int)s < 19; s++)
				{
					if(UserProfileManager.instance.HasPurchasedStoreItem(s))
					{
						numCatsPurchased++;
						if(numCatsPurchased >= 1)
						{
							GameCommunityManager.instance.ReportAchievementProgress(AchievementId.NewFriend, 100.0);
						}
						
						if(numCatsPurchased >= 10)
						{
							GameCommunityManager.instance.ReportAchievementProgress(AchievementId.CatLover, 100.0);
						}
					}
				}
			}
			else
			{
				// When there are not enough feathers, the player is sent to the shop.
				PlayButtonSound();
				GotoShopScreen();
			}
		}
	}
	
	public void GotoShopScreen()
	{
		// Acts only from the settled CatSelect state, not during a transition.
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
			PlayButtonSound();

			DebugLog.Log("GotoShopScreen");
			GameScene.instance.SetMenuState(MenuState.CatSelect_ToShop);
		}
	}
	
	public void PressedItemsButton()
	{
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
			PlayButtonSound();
			GameScene.instance.SetMenuState(MenuState.CatSelect_ToItems);
		}
	}

	private bool IsZombieCat()
	{
		return (_currentCat == CatType.Cat13);
	}

	public void PostToFacebook()
	{
		if(GameScene.instance.currMenuState == MenuState.CatSelect && IsZombieCat())
		{
			if(DeviceUtils.instance.HasInternetConnection())
			{
				// Without a login, Login is called and posting continues in LoginToFBSuccess.
				if(FacebookManager.instance.IsLoggedIn())
				{
					PostFeedToFacebook();
				}
				else
				{
					//log in to FB
					FacebookManager.instance.Login();
				}
			}
			else
			{
				GameScene.instance.ShowNoNetworkAlert();
			}
		}
	}

	private void LoginToFBSuccess()
	{
		DebugLog.Log("LoginToFBSuccess");
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
			PostFeedToFacebook();
		}
	}

	private void PostFeedToFacebook()
	{
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
			DebugLog.Log("PostFeedToFacebook");
		
			string caption = LanguageManager.GetText("FACEBOOK_POST_TITLE");
		
			FacebookManager.instance.PublishFeed(caption, string.Empty, Constants.GAME_APPSTORE_URL, string.Empty);
		}
	}

	private void LoginToFBFailed()
	{
		DebugLog.Log("LoginToFBFailed");
		if(GameScene.instance.currMenuState == MenuState.CatSelect)
		{
		}
	}

	private void PublishFeedCallback(bool _success)
	{
		// Only a successful post made while still on this screen unlocks the cat.
		if(GameScene.instance.currMenuState == MenuState.CatSelect && _success)
		{
			UnlockCat();
		}
	}
}
