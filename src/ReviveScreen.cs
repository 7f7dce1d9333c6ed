/*
 * Offers a revive after a run ends. On entry the panel starts one screen height above its rest
 * position, and Update slides it down along transitionCurve. When the slide ends, the state
 * becomes Revive and a countdown drains timeBar over countDown seconds, choosing No when time runs
 * out. Yes spends the revive cost in feathers and returns to the game; No, or too few feathers,
 * leads to game over. Both buttons act only in the Revive state, so presses during the slide do
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveScreen : BaseScreen 
{
    private const uint ReviveCost = GameConfig.REVIVE_AMOUNT;

    private float _currentTime;
    private bool _isAnimating;
    private Vector3 _offsetPosition;
    public float offseyY;
    public AnimationCurve transitionCurve;

    public Text revivePrice;
    public Slider timeBar;
    public float countDown = 2.0f;
    private bool _beginCountDown;

    void Start()
    {
        _canvas = GetComponent<Canvas>();
        _startPosition = transform.position;

        revivePrice.text = ReviveCost.ToString();
    }

    public override void OnEnter()
    {
        gameObject.SetActive(true);
        _canvas.enabled = true;
        
        RefreshScreen();

        // Music is lowered while this screen is up and reset by both PressedYes and PressedNo.
        AudioManager.instance.SetBgTrackVolume(0.1f);
    }

    protected override void RefreshScreen()
    {
        Vector3 offset = _startPosition;
        offset.y+=Screen.height;
        _offsetPosition = offset;

        transform.position = _offsetPosition;
        _isAnimating = true;
        _currentTime = 0f;

        timeBar.value = 1.0f;
    }

    public override void OnExit()
    {
        _canvas.enabled = false;
        gameObject.SetActive(false);
    }

    public void PressedNo()
    {
        if(GameScene.instance.currMenuState==MenuState.Revive)
        {
            _beginCountDown = false;
            PlayButtonSound();

            AudioManager.instance.ResetBgTrackVolume();
            GameScene.instance.SetMenuState(MenuState.Revive_ToGameOver);
        }
    }

    public void PressedYes()
    {
         if(GameScene.instance.currMenuState==MenuState.Revive)
         {
            _beginCountDown = false;
            PlayButtonSound();
            AudioManager.instance.ResetBgTrackVolume();

            // With fewer feathers than the cost there is no revive: the run ends as with No.
            if(UserProfileManager.instance.TotalFeathers>=ReviveCost)
            {
                UserProfileManager.instance.DeductFeathersBalance(ReviveCost);
            }
            else
            {
                GameScene.instance.SetMenuState(MenuState.Revive_ToGameOver);
                return;
            }

            Analytics.instance.LogEvent("Revived");
            
            UserProfileManager.instance.playerStats.totalRevives++;

            // Once the count reaches 100, the achievement is reported at full progress on this
            // revive and on every later one.
            if(UserProfileManager.instance.playerStats.totalRevives>=100)
            {
                GameCommunityManager.instance.ReportAchievementProgress(AchievementId.Revive100, 100.0d);
            }

            GameScene.instance.SetMenuState(MenuState.Revive_ToGame);
         }
    }

	private void Update () 
    {
        if(_isAnimating)
        {
            //track slide
            _currentTime+=Time.deltaTime;

            // The curve's last key time is the slide length; clamping keeps Evaluate from running
            // past it.
            float tMax = transitionCurve[transitionCurve.length-1].time;
            _currentTime = Mathf.Min(_currentTime, tMax);

            float t = transitionCurve.Evaluate(_currentTime);

            transform.position = Vector3.Lerp(_offsetPosition, _startPosition, t);

            if(_currentTime>=tMax)
            {
                _isAnimating = false;
                GameScene.instance.SetMenuState(MenuState.Revive);

                //start countdown
                _beginCountDown = true;
                // _currentTime is reused for the countdown, so it restarts from zero here.
                _currentTime = 0f;
            }
        }

        if(_beginCountDown)
        {
            _currentTime+=Time.deltaTime;
            // Fraction of countDown used so far; with 2 s, for example, 0.5 s in gives t = 0.25
            // and a bar of 0.75.
            float t = _currentTime/countDown;

            if(t>=1)
            {
                t = 1;
                _beginCountDown =false;
                // A timeout takes the same path as pressing No, which works because the state was
                // set to Revive when the slide ended.
                PressedNo();
            }

            timeBar.value = 1.0f-t;
        }
    }
}
