/*
 * Runs the game-over screen. On entry it records the finished run into the player profile, fills
 * the score labels, submits the best score and reports score achievements, then slides the panel
 * down from one screen height above its rest position. Update drives the slide with
 * transitionCurve; when the curve ends, it moves GameScene into MenuState.GameOver and may show an
 * interstitial ad. Button handlers act only in MenuState.GameOver, so presses during the slide are
 * ignored.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : BaseScreen
{
    public float offseyY;
    public AnimationCurve transitionCurve;

    private float _currentTime;
    private bool _isAnimating;
    private Vector3 _offsetPosition;
    public Text currentScore;
    public Text bestScore;
    public Text totalFeathers;
    /// <summary>
    /// Time of the last interstitial, or of Initialise before any ad has shown; Update measures the
    /// ad interval from it.
    /// </summary>
    private DateTime _lastDateTime;
    public LeaderboardButton leaderBoardButton;
    
    public double adDisplayTime = 50.0f;

    /// <summary>
    /// Subscribes to the back button and ad-closed events and starts the ad timer, so the first
    /// interstitial can appear no sooner than adDisplayTime seconds after this runs.
    /// </summary>
    public override void Initialise()
    {
        _startPosition = transform.position;
        _lastDateTime = System.DateTime.Now;
        GameScene.instance.touchHandler.OnBackButtonPressed += BackButtonPressed;
        AdManager.instance.OnAdDidClose += AdDidCloseEvent;
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        RefreshScreen();
        DebugLog.Log("GameOverScreen OnEnter " + _isAnimating);
        AudioManager.instance.StopBgTrack();
        GameScene.instance.banner.RefreshBanner();
        AudioManager.instance.PlaySfx(SoundId.GameOver, 1.0f, 1.0f);
        // The thresholds are checked independently, so a score of 1200 reports GoodClimber and
        // SuperCat but not MarathonCat; each report uses the default 100 percent.
        if (UserProfileManager.instance.currentPlay.score >= 500)
        {
            GameCommunityManager.instance.ReportAchievementProgress(AchievementId.GoodClimber);
        }
        if (UserProfileManager.instance.currentPlay.score >= 1000)
        {
            GameCommunityManager.instance.ReportAchievementProgress(AchievementId.SuperCat);
        }
        if (UserProfileManager.instance.currentPlay.score >= 10000)
        {
            GameCommunityManager.instance.ReportAchievementProgress(AchievementId.MarathonCat);
        }
    }

    public override void OnExit()
    {
        gameObject.SetActive(false);
    }

    protected override void RefreshScreen()
    {
        // Places the panel one screen height above its rest position and restarts the slide;
        // Update moves it back down, using _offsetPosition as the start point.
        Vector3 tempPos = _startPosition;
        tempPos.y += Screen.height;
        _offsetPosition = tempPos;
        transform.position = _offsetPosition;
        _isAnimating = true;
        _currentTime = 0.0f;
        
        //update high score
        if( UserProfileManager.instance.currentPlay.score > UserProfileManager.instance.playerStats.hiScore )
        {
            // The best score is raised before the labels are written and before SubmitScore. With
            // a best of 800 and a run of 950, the screen shows 950 as best and 950 is submitted.
            UserProfileManager.instance.playerStats.hiScore = UserProfileManager.instance.currentPlay.score;
        }
        //update feathers from previou game into the overall balance
        if (UserProfileManager.instance.currentPlay.feathers > 0)
        {
            // Adds the run's feathers to the stored balance before totalFeathers is read below, so
            // the label already includes them.
            UserProfileManager.instance.IncreaseFeathersBalance(UserProfileManager.instance.currentPlay.feathers);
        }

        currentScore.text = string.Empty + UserProfileManager.instance.currentPlay.score;
        bestScore.text = string.Empty + UserProfileManager.instance.playerStats.hiScore;
        totalFeathers.text = string.Empty + UserProfileManager.instance.playerStats.totalfeathers;

        leaderBoardButton.Refresh();
        GameCommunityManager.instance.SubmitScore(UserProfileManager.instance.playerStats.hiScore);
    }

    void Update()
    {
        if (_isAnimating)
        {
            _currentTime += Time.deltaTime;
            // The last key's time is the length of the curve. Clamping to it keeps Evaluate and
            // the lerp from running past the end position.
            float maxTime = transitionCurve.keys[transitionCurve.length - 1].time;
            _currentTime = Mathf.Min(_currentTime, maxTime);

            float tempCurve = transitionCurve.Evaluate(_currentTime);
            transform.position = Vector3.Lerp(_offsetPosition, _startPosition, tempCurve);

            // Reaching the end moves the scene out of its transition state into GameOver, which
            // unlocks the buttons below.
            if (_currentTime >= maxTime)
            {
                _isAnimating = false;
                GameScene.instance.SetMenuState(MenuState.GameOver);
                if (!UserProfileManager.instance.HasPurchasedIAP())
                {
                    // Ads are shown only to players with no purchase. With adDisplayTime at 50, a
                    // gap of 42 seconds since the last ad shows nothing, while 63 seconds shows
                    // one and resets the timer.
                    DateTime now = System.DateTime.Now;
                    System.TimeSpan difference = now - _lastDateTime;
                
                    DebugLog.Log("diff " + difference.TotalSeconds);
                    if (difference.TotalSeconds >= adDisplayTime && AdManager.instance.CanShowAd(AdType.Ad_Interstitial))
                    {
                        // Touches stay off until AdDidCloseEvent turns them back on.
                        GameScene.instance.touchHandler.DisableAllTouches();
                        _lastDateTime = now;
                        AdManager.instance.ShowAd(AdType.Ad_Interstitial);
                    }
                }
            }
        }
    }

    public void Play()
    {
        if (GameScene.instance.currMenuState == MenuState.GameOver)
        {
            DebugLog.Log("playagain");
            PlayButtonSound();
            AudioManager.instance.ResetBgTrackVolume();
            GameScene.instance.SetMenuState(MenuState.GameOver_ToInGame);
        }
    }

    public override void BackButtonPressed()
    {
        ChangeCat();
    }

    /// <summary>
    /// Caches the next interstitial and switches back to the main track before handing the
    /// transition to GameScene.
    /// </summary>
    public void ChangeCat()
    {
        if (GameScene.instance.currMenuState == MenuState.GameOver)
        {
            PlayButtonSound();
            AdManager.instance.CacheAd(AdType.Ad_Interstitial);
            AudioManager.instance.ResetBgTrackVolume();
            AudioManager.instance.PlayBgTrack(AudioTrack.Main);
            GameScene.instance.gameController.DisableInGameUI();
            GameScene.instance.SetMenuState(MenuState.GameOver_ToCatSelect);
        }
    }

    public void ShareButton()
    {
        if (GameScene.instance.currMenuState == MenuState.GameOver)
        {
            PlayButtonSound();
            string shareMessage = System.String.Format(LanguageManager.GetText("SHARE_MESSAGE"), UserProfileManager.instance.playerStats.hiScore);
            ShareManager.Instance.ShowShareOptions(null, shareMessage, "http://share.example/game", LanguageManager.GetText("SHARE_EMAIL_MESSAGE"));
        }
    }

    public void Leaderboard()
    {
        if (GameScene.instance.currMenuState == MenuState.GameOver)
        {
            PlayButtonSound();
            if (GameCommunityManager.instance.IsPlayerAuthenticated())
            {
                GameCommunityManager.instance.ShowLeaderboardDashboard();
            }
            else
            {
                GameCommunityManager.instance.SignIn();
            }
        }
    }

    /// <summary>
    /// Touches are restored only while the scene is still in GameOver, and a closed interstitial is
    /// replaced by caching a fresh one.
    /// </summary>
    private void AdDidCloseEvent(AdType _type)
    {
        if (GameScene.instance.currMenuState == MenuState.GameOver)
        {
            GameScene.instance.touchHandler.EnableAllTouches();
            if (_type == AdType.Ad_Interstitial)
            {
                AdManager.instance.CacheAd(AdType.Ad_Interstitial);
            }
        }
    }
}
