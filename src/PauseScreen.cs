/*
 * Pause menu with music, sound and revive toggles whose images mirror the profile settings; each
 * toggle flips its setting and redraws its image. Resume and the back button act only while
 * currMenuState is Pause and hand control back to the game controller. Initialise caches the
 * canvas, hooks the shared back button event and hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : BaseScreen 
{
    public Sprite OnSprite;
    public Sprite OffSprite;
    public Image musicImage;
    public Image soundImage;
    public Image reviveImage;

    public override void Initialise()
    {
        _canvas = GetComponent<Canvas>();
        GameScene.instance.touchHandler.OnBackButtonPressed+= BackButtonPressed;
        // The screen is hidden straight after set-up, so it starts off.
        OnExit();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);

        RefreshMusic();
        RefreshSound();
        RefreshRevive();
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    public void ToggleMusic()
    {
        // Flipping music also starts the in-game track or stops the background track at once.
        UserProfileManager.instance.settings.musicOn = !UserProfileManager.instance.settings.musicOn;
        
        if(UserProfileManager.instance.settings.musicOn)
        {
            AudioManager.instance.PlayBgTrack(AudioTrack.InGame);
        }
        else
        {
            AudioManager.instance.StopBgTrack();
        }

        RefreshMusic();
    }

    public void ToggleSound()
    {
        UserProfileManager.instance.settings.soundOn = !UserProfileManager.instance.settings.soundOn;
        RefreshSound();
    }

    public void ToggleRevive()
    {
        UserProfileManager.instance.settings.reviveOn = !UserProfileManager.instance.settings.reviveOn;
        RefreshRevive();
    }

    public override void BackButtonPressed()
    {
        if(GameScene.instance.currMenuState==MenuState.Pause)
        {
            ResumeGame();
        }
    }

    public void ResumeGame()
    {
        if(GameScene.instance.currMenuState==MenuState.Pause)
        {
            PlayButtonSound();
            GameScene.instance.gameController.ResumeGame();
        }
    }

    private void RefreshMusic()
    {
        // Each of the three refresh methods plays the button sound, which is how a toggle gets its
        // click.
        PlayButtonSound();

        if(UserProfileManager.instance.settings.musicOn)
        {
            musicImage.sprite = OnSprite;
        }
        else
        {
            musicImage.sprite = OffSprite;
        }
    }

    private void RefreshSound()
    {
        PlayButtonSound();

        if(UserProfileManager.instance.settings.soundOn)
        {
            soundImage.sprite = OnSprite;
        }
        else
        {
            soundImage.sprite = OffSprite;
        }
    }

    private void RefreshRevive()
    {
        PlayButtonSound();

        if(UserProfileManager.instance.settings.reviveOn)
        {
            reviveImage.sprite = OnSprite;
        }
        else
        {
            reviveImage.sprite = OffSprite;
        }
    }
}
