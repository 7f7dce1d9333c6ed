/*
 * Runs the main menu. Each button handler acts only while currMenuState is MainMenu: it plays the
 * button sound and requests a transition to the game, shop, cat select or settings. OnEnter shows
 * the menu, hides the in-game UI, updates the feather count and caches ads, and two of its steps
 * depend on whether the menu is entered from the loading screen. Initialise hooks the sign-in
 * events, whose handlers only log, and the shared back button event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : BaseScreen 
{
    public CatController catController;
    public GameObject mainMenuAssets;
    public Text totalFeathers;

    public override void Initialise()
    {
        GameCommunityManager.instance.OnSignedInSuccess+= OnGameCommunitySignInSuccess;
        GameCommunityManager.instance.OnSignedInFailed+= OnGameCommunitySignInFailed;
        GameCommunityManager.instance.OnSignedOut+= OnGameCommunitySignOut;

        GameScene.instance.touchHandler.OnBackButtonPressed+= BackButtonPressed;
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);

        if(GameScene.instance.currMenuState==MenuState.LoadingScreen_ToMainMenu)
        {
            // The cat pose is set only on the entry that comes from loading.
            catController.SetCatPose();
        }
        GameScene.instance.gameUI.OnExit();
        mainMenuAssets.SetActive(true);
        

        if(GameScene.instance.currMenuState!=MenuState.LoadingScreen_ToMainMenu)
        {
            // On the loading path the banner is refreshed later by LoadingScreen.FadeOutComplete,
            // so it is skipped here.
            GameScene.instance.banner.RefreshBanner();
        }

        RefreshTotalFeathers();

        // Interstitial and banner ads are cached only when the player has no in-app purchase;
        // video and more-games ads are cached regardless.
        if(!UserProfileManager.instance.HasPurchasedIAP())
        {
            AdManager.instance.CacheAd(AdType.Ad_Interstitial);
            AdManager.instance.CacheAd(AdType.Ad_Banner);
        }

        AdManager.instance.CacheAd(AdType.Ad_Video);
        AdManager.instance.CacheAd(AdType.Ad_MoreGames);
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    public void Play()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            PlayButtonSound();

            GameScene.instance.SetMenuState(MenuState.MainMenu_ToInGame);
        }
    }

    public void Shop()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            DebugLog.Log("MainMenu Shop");
            PlayButtonSound();

            GameScene.instance.SetMenuState(MenuState.MainMenu_ToShop);
        }
    }

    public void CatSelect()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            PlayButtonSound();

            GameScene.instance.SetMenuState(MenuState.MainMenu_ToCatSelect);
        }
    }

    public void PressedPausedButton()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            PlayButtonSound();

            GameScene.instance.SetMenuState(MenuState.MainMenu_ToSettings);
        }
    }

    public void HideMainMenuImages()
    {
        // Only mainMenuAssets is hidden; the screen object itself stays active.
        mainMenuAssets.SetActive(false);
    }

    public void Leaderboard()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            PlayButtonSound();

            if(GameCommunityManager.instance.IsPlayerAuthenticated())
            {
                GameCommunityManager.instance.ShowLeaderboardDashboard();
            }
            else
            {
                // Without authentication, a localized message box with an OK button appears
                // instead of the leaderboard.
                DeviceUtils.instance.ShowMessageBox(null, 
                                                    LanguageManager.GetText("NO_GAME_CENTER"),
                                                    LanguageManager.GetText("OK"));   
            }
        }
    }

    private void OnGameCommunitySignInSuccess()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            DebugLog.Log("OnGameCommunitySignInSuccess");
        }   
    }

    private void OnGameCommunitySignInFailed()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            DebugLog.Log("OnGameCommunitySignInFailed");
        }
    }

    private void OnGameCommunitySignOut()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            DebugLog.Log("OnGameCommunitySignOut");
        }
    }

    public override void BackButtonPressed()
    {
        if(GameScene.instance.currMenuState==MenuState.MainMenu)
        {
            // The prompt receives GameScene and QuitApplication as plain strings, along with four
            // localized texts.
            DeviceUtils.instance.ShowExitGamePrompt("GameScene", 
                                                    "QuitApplication", 
                                                    LanguageManager.GetText("EXIT_GAME_TITLE"),
                                                    LanguageManager.GetText("EXIT_GAME_MESSAGE"), 
                                                    LanguageManager.GetText("YES"), 
                                                    LanguageManager.GetText("NO"));
        
        }
    }

    private void RefreshTotalFeathers()
    {
        totalFeathers.text = UserProfileManager.instance.TotalFeathers.ToString();
    }
}
