/*
 * Flips the profile's music, sound and revive flags, saves the profile after each change and shows
 * each flag as the on or off sprite; a second button signs in to or out of GameCommunityManager.
 * Every action first checks that the menu state is Settings, so taps and the back key do nothing
 * while another screen or a transition is current. Initialise subscribes the back key and the
 * three sign-in events, and calling it twice would subscribe them twice. OnEnter sets the state
 * and then redraws.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings reached from the main menu: music, sound and revive toggles saved with the profile,
/// and Google Play games sign-in or sign-out.
/// </summary>
public class SettingsScreen : BaseScreen 
{
    /// <summary>
    /// One pair serves all three toggles: RefreshScreen picks OnSprite for a true flag and
    /// OffSprite for a false one.
    /// </summary>
    public Sprite OnSprite;
    public Sprite OffSprite;
    public Image musicImage;
    public Image soundImage;
    public Image reviveImage;
    public Text signInText;

    public override void Initialise()
    {
        // These handlers are never removed, so the screen hears the back key even while hidden;
        // the state check in BackButtonPressed keeps it from acting then.
        GameScene.instance.touchHandler.OnBackButtonPressed+= BackButtonPressed;
        // All three sign-in outcomes only redraw the button text from the current authentication
        // state.
        GameCommunityManager.instance.OnSignedInSuccess+= RefreshSignIn;
        GameCommunityManager.instance.OnSignedInFailed+= RefreshSignIn;
        GameCommunityManager.instance.OnSignedOut+= RefreshSignIn;
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        GameScene.instance.SetMenuState(MenuState.Settings);
        RefreshScreen();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    public override void BackButtonPressed()
    {
        if(GameScene.instance.currMenuState==MenuState.Settings)
        {
            PlayBackButtonSound();
            // Once the state becomes Settings_ToMainMenu, the check above fails, so further back
            // presses during the transition are ignored.
            GameScene.instance.SetMenuState(MenuState.Settings_ToMainMenu);
        }
    }

    public void PressedBackButton()
    {
        BackButtonPressed();
    }

    public void ToggleMusic()
    {
        if(GameScene.instance.currMenuState==MenuState.Settings)
        {
            // The flag is flipped first, so the branch below reads the new value.
            UserProfileManager.instance.settings.musicOn = !UserProfileManager.instance.settings.musicOn;

            // Only the main menu leads here, so its track is the one to start.
            if(UserProfileManager.instance.settings.musicOn)
            {
                AudioManager.instance.PlayBgTrack(AudioTrack.Main);
            }
            else
            {
                AudioManager.instance.StopBgTrack();
            }

            SaveAndRefresh();
        }
    }

    public void ToggleSound()
    {
        if(GameScene.instance.currMenuState==MenuState.Settings)
        {
            UserProfileManager.instance.settings.soundOn = !UserProfileManager.instance.settings.soundOn;
            SaveAndRefresh();
        }
    }

    public void ToggleRevive()
    {
        if(GameScene.instance.currMenuState==MenuState.Settings)
        {
            UserProfileManager.instance.settings.reviveOn = !UserProfileManager.instance.settings.reviveOn;
            SaveAndRefresh();
        }
    }

    /// <summary>
    /// Signs out when signed in, otherwise signs in; the button's text follows the sign-in events.
    /// </summary>
    public void PressedSignInButton()
    {
        if(GameScene.instance.currMenuState==MenuState.Settings)
        {
            PlayButtonSound();

            // Only signing in needs a connection; signing out goes ahead offline.
            if(GameCommunityManager.instance.IsPlayerAuthenticated())
            {
                GameCommunityManager.instance.SignOut();
            }
            else if(DeviceUtils.instance.HasInternetConnection())
            {
                GameCommunityManager.instance.SignIn();
            }
            else
            {
                GameScene.instance.ShowNoNetworkAlert();
            }
        }
    }

    /// <summary>
    /// The click plays after the change, so turning the sound on is heard.
    /// </summary>
    private void SaveAndRefresh()
    {
        PlayButtonSound();
        UserProfileManager.instance.SaveUserProfile();
        RefreshScreen();
    }

    protected override void RefreshScreen()
    {
        // For example, musicOn false and soundOn true give musicImage OffSprite and soundImage
        // OnSprite.
        musicImage.sprite = UserProfileManager.instance.settings.musicOn?OnSprite:OffSprite;
        soundImage.sprite = UserProfileManager.instance.settings.soundOn?OnSprite:OffSprite;
        reviveImage.sprite = UserProfileManager.instance.settings.reviveOn?OnSprite:OffSprite;
        RefreshSignIn();
    }

    private void RefreshSignIn()
    {
        // If the language file lacks SIGN_OUT or SIGN_IN, the key itself is shown.
        signInText.text = LanguageManager.GetText(GameCommunityManager.instance.IsPlayerAuthenticated()?"SIGN_OUT":"SIGN_IN");
    }
}
