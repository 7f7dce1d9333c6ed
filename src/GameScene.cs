/*
 * Holds the scene-wide singleton that references every screen plus the controller, touch, fade,
 * canvas and banner objects, and drives the menu state machine. SetMenuState records the previous
 * state and then runs the work for the new one. Most transition states exit one screen and enter
 * another, and some immediately recurse into a settled state such as InGame or MainMenu. The move
 * from the main menu into play waits instead on the fade overlay, whose completion callbacks check
 * the current state before acting. Pause and resume control Time.timeScale and the background
 * track.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    //Singleton
    private static GameScene _instance;

    public GameController gameController;
    public GameOverScreen gameOverScreen;
    public MainMenuScreen mainMenuScreen;
    public PauseScreen pauseScreen;
    public ShopScreen shopScreen;
    public CatSelectScreen catSelectScreen;
    public ReviveScreen reviveScreen;
    public ItemsScreen itemsScreen;
    public SettingsScreen settingsScreen;
    public TouchHandler touchHandler;
    public FadeOverlay fadeOverlay;
    public Canvas uiCanvas;
    public GameUI gameUI;
    public AdBanner banner;

    //start game in this state
    private MenuState _currMenuState = MenuState.LoadingScreen;
    public MenuState currMenuState
    {
        get { return _currMenuState; }
    }
    /// <summary>
    /// Updated on every state change, so after a nested transition it holds the transition state.
    /// For example, it holds GameOver_ToInGame once the scene reaches InGame.
    /// </summary>
    private MenuState _preMenuState = MenuState.LoadingScreen;
    public MenuState preMenuState
    {
        get { return _preMenuState; }
    }

    void Awake()
    {
        // GameScene.instance returns null until this Awake has run.
        _instance = this;
        bool HighPerformance = false;
        if( HighPerformance )
        {
            Application.targetFrameRate = 30;
        } else {
            Application.targetFrameRate = 60;
        }
    }

    public static GameScene instance
    {
        get { return _instance; }
    }

    private void Start()
    {
        // The fade callbacks subscribed here complete the MainMenu_ToInGame transition, which
        // SetMenuState only starts.
        fadeOverlay.OnFadeInComplete += FadeInComplete;
        fadeOverlay.OnFadeOutComplete += FadeOutComplete;
    }

    public void SetMenuState(MenuState newMenuState)
    {
        // Requesting the current state again does nothing, so a repeated request does not re-enter
        // any screens.
        if (_currMenuState != newMenuState)
        {
            _preMenuState = _currMenuState;
            _currMenuState = newMenuState;
            DebugLog.Log("SetMenuState " + _currMenuState);
            switch (_currMenuState)
            {
                // The scene stays in InGame_ToGameOver until GameOverScreen finishes its slide and
                // sets GameOver.
                case MenuState.InGame_ToGameOver:
                    gameOverScreen.OnEnter();
                    break;

                case MenuState.GameOver:
                    break;

                // The nested call below means that when this case returns, the state is InGame and
                // _preMenuState is GameOver_ToInGame.
                case MenuState.GameOver_ToInGame:
                    gameOverScreen.OnExit();
                    instance.banner.HideBanner();
                    gameController.StartNewGame();
                    SetMenuState(MenuState.InGame);
                    break;

                    //main menu
                case MenuState.LoadingScreen_ToMainMenu:
                    mainMenuScreen.OnEnter();
                    gameController.UpdateCameraBackGroundColour();
                    RateApp.instance.ShowQuestion();
                    break;

                // Only starts the fade. FadeInComplete builds the new game under the overlay, and
                // FadeOutComplete then sets InGame.
                case MenuState.MainMenu_ToInGame:
                    fadeOverlay.DoFadeIn();
                    break;

                case MenuState.MainMenu_ToShop:
                    mainMenuScreen.OnExit();
                    shopScreen.OnEnter();
                    break;

                case MenuState.MainMenu_ToCatSelect:
                    mainMenuScreen.OnExit();
                    catSelectScreen.OnEnter();
                    break;
                case MenuState.MainMenu_ToSettings:
                    mainMenuScreen.OnExit();
                    settingsScreen.OnEnter();
                    break;

                case MenuState.CatSelect_ToMainMenu:
                    mainMenuScreen.OnEnter();
                    catSelectScreen.OnExit();
                    SetMenuState(MenuState.MainMenu);
                    break;

                case MenuState.InGame_ToRevive:
                    gameController.DisableInGameUI();
                    reviveScreen.OnEnter();
                    break;

                case MenuState.Revive_ToGameOver:
                    reviveScreen.OnExit();
                    gameOverScreen.OnEnter();
                    break;

                // Touches are turned back on before the cat is revived and play resumes in InGame.
                case MenuState.Revive_ToGame:
                    reviveScreen.OnExit();
                    touchHandler.SetTouchDisable(false);
                    gameController.ReviveCat();
                    SetMenuState(MenuState.InGame);
                    break;

                case MenuState.CatSelect_ToShop:
                    catSelectScreen.OnExit();
                    shopScreen.OnEnter();
                    break;

                case MenuState.Shop_ToCatSelect:
                    shopScreen.OnExit();
                    catSelectScreen.OnEnter();
                    break;

                // Resets the game, runs the main menu's enter and exit back to back and shows cat
                // selection. No nested call follows, so the state stays GameOver_ToCatSelect
                // afterwards.
                case MenuState.GameOver_ToCatSelect:
                    instance.banner.RefreshBanner();
                    gameOverScreen.OnExit();
                    gameController.ResetGame();
                    mainMenuScreen.OnEnter();
                    mainMenuScreen.OnExit();
                    catSelectScreen.OnEnter();
                    break;

                case MenuState.CatSelect_ToItems:
                    catSelectScreen.OnExit();
                    itemsScreen.OnEnter();
                    break;

                case MenuState.Items_ToCatSelect:
                    catSelectScreen.OnEnter();
                    itemsScreen.OnExit();
                    break;

                case MenuState.Items_ToShop:
                    itemsScreen.OnExit();
                    shopScreen.OnEnter();
                    break;

                case MenuState.Shop_ToItems:
                    itemsScreen.OnEnter();
                    shopScreen.OnExit();
                    break;

                case MenuState.Settings_ToMainMenu:
                    settingsScreen.OnExit();
                    mainMenuScreen.OnEnter();
                    SetMenuState(MenuState.MainMenu);
                    break;

                case MenuState.Shop_ToMainMenu:
                    shopScreen.OnExit();
                    mainMenuScreen.OnEnter();
                    SetMenuState(MenuState.MainMenu);
                    break;

                default:
                    break;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void FadeInComplete()
    {
        // Acts only in MainMenu_ToInGame, so a fade that finishes in any other state is ignored.
        // The new game is built while the screen is covered, and then the overlay fades out.
        switch (_currMenuState)
        {
            case MenuState.MainMenu_ToInGame:
                instance.banner.HideBanner();
                gameController.StartNewGame();
                mainMenuScreen.HideMainMenuImages();
                mainMenuScreen.OnExit();
                fadeOverlay.DoFadeOut();
                break;
        }
    }

    private void FadeOutComplete()
    {
        switch (_currMenuState)
        {
            case MenuState.MainMenu_ToInGame:
                SetMenuState(MenuState.InGame);
                break;

            default:
                break;
        }
    }

    public void ShowNoNetworkAlert()
    {
        DeviceUtils.instance.ShowMessageBox(null, LanguageManager.GetText("NO_NETWORK_CONNECTION"), LanguageManager.GetText("OK"));
    }

    public void PauseGame()
    {
        // A time scale of zero stops motion driven by Time.deltaTime, such as the game-over slide.
        Time.timeScale = 0.0f;
        AudioManager.instance.PauseBgTrack();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1.0f;
        // GameOverScreen stops the background track on entry, so the track is not resumed while in
        // GameOver.
        if( currMenuState != MenuState.GameOver )
        {
            AudioManager.instance.ResumeBgTrack();
        }
    }
    
    public void QuitApplication(string _params)
    {
        // Saves the profile first so its changes are written before the process ends.
        UserProfileManager.instance.SaveUserProfile();
        Application.Quit();
    }
}
