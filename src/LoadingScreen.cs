/*
 * Spreads start-up work over frames with a stage counter in Update, one stage per frame. The
 * stages load the language and profile, initialise and hide the menu screens, start the purchase,
 * ad, analytics, rating and texture services, then wait one second. After the wait the music
 * starts, sign-in begins and the main menu transition is requested. Stage 6 starts the FadeOut
 * animation; FadeOutComplete destroys this object, switches to MainMenu and refreshes the banner
 * that MainMenuScreen skips on this path.
 */
using UnityEngine;

public class LoadingScreen : BaseScreen 
{
    public SeaTextures seaTextures;
    public GPlusSignInPrompt gPlusPrompt;
    private float _delayTime;
    private int _stage;

    // Use this for initialization
    void Start () 
    {
        _stage = 0;
    }

    void Update()
    {
        // No case matches after stage 6, so Update does nothing until the object is destroyed.
        switch(_stage)
        {
            case 0:

                LanguageManager.LoadLanguageFile(Language.English);
                UserProfileManager.instance.LoadUserProfile();
                // The cat sync reads the profile, so it must follow LoadUserProfile.
                GameScene.instance.gameController.SyncCatWithUserProfile();

                _stage++;

            break;

            case 1:

                GameScene.instance.mainMenuScreen.Initialise();
                GameScene.instance.catSelectScreen.Initialise();
                GameScene.instance.itemsScreen.Initialise();
                GameScene.instance.pauseScreen.Initialise();
                GameScene.instance.settingsScreen.Initialise();
                GameScene.instance.shopScreen.Initialise();
                GameScene.instance.gameOverScreen.Initialise();

                // PauseScreen hides itself inside its own Initialise, and mainMenuScreen is not
                // exited here.
                GameScene.instance.reviveScreen.OnExit();
                GameScene.instance.catSelectScreen.OnExit();
                GameScene.instance.gameOverScreen.OnExit();
                GameScene.instance.itemsScreen.OnExit();
                GameScene.instance.shopScreen.OnExit();
                GameScene.instance.settingsScreen.OnExit();

                InAppPurchaseManager.instance.Init();
                InAppPurchaseManager.instance.RequestPrices();
                
                _stage++;

            break;

            case 2:

                AdManager.instance.Init();
                AdManager.instance.CacheAd(AdType.Ad_Banner);

                _stage++;

            break;

            case 3:
                            
                Analytics.instance.Start();
                RateApp.instance.Init();
                seaTextures.CreateTextures();
                FacebookManager.instance.Init();

                _stage++;

            break;

            case 4:

                AdManager.instance.InitAdsPack2();
                _stage++;

                _delayTime = 1.0f;
            break;

            case 5:
            
                // This counts down the 1.0 s set in stage 4 by frame time; at 60 fps, for example,
                // about 60 frames pass before the main menu is requested.
                _delayTime -= Time.deltaTime;
                if(_delayTime<=0f)
                {
                    AudioManager.instance.PlayBgTrack(AudioTrack.Main);
                    GameCommunityManager.instance.AutoSignIn();

                    if(Application.platform == RuntimePlatform.Android)
                    {
                        gPlusPrompt.ShowPrompt();
                    }

                    GameScene.instance.SetMenuState(MenuState.LoadingScreen_ToMainMenu);
                    _stage++;
                }

            break;

            case 6:

                _stage++;
                GetComponent<Animator>().Play("FadeOut", -1, 0f);


            break;
        }
    }

    private void FadeOutComplete()
    {
        Destroy(this.gameObject);
        GameScene.instance.SetMenuState(MenuState.MainMenu);
        GameScene.instance.banner.RefreshBanner();
    }
}
