/*
 * Wraps one GameCommunityProvider, here a GPGS instance created in the constructor, behind a
 * lazily created singleton that the game calls for sign-in, leaderboards and achievements.
 * Requests go out through the provider after a null check. Results come back when something calls
 * the public PlayerSigned... and SubmitedPlayerScore methods, which log and raise the matching
 * events. The constructor fills the achievement table and sets the default leaderboard before
 * calling Init, so the provider already holds its leaderboard id when it starts.
 */
using System;

public class GameCommunityManager
{
    public delegate void SignedInSuccess();
    public event SignedInSuccess OnSignedInSuccess;

    public delegate void SignedOut();
    public event SignedOut OnSignedOut;

    public delegate void SignedInFailed();
    public event SignedInFailed OnSignedInFailed;

    public delegate void SubmitScoreResult(bool _success);
    public event SubmitScoreResult OnSubmitScoreResult;

    private GameCommunityProvider _gc;

    /// <summary>
    /// Created on the first read of instance and then reused; the getter takes no lock.
    /// </summary>
    private static GameCommunityManager _instance = null;
    public static GameCommunityManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameCommunityManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Maps each game achievement to the string id passed to the provider.
    /// ReportAchievementProgress looks ids up here, so an enum value missing from this table throws
    /// KeyNotFoundException.
    /// </summary>
    private System.Collections.Generic.Dictionary<AchievementId, string> _achievements = new System.Collections.Generic.Dictionary<AchievementId, string>();

    public GameCommunityManager()
    {
        _gc = new GPGS();

        _achievements.Add(AchievementId.FeatherDuster, "ACHIEVEMENT_FEATHER_DUSTER_ID");
        _achievements.Add(AchievementId.WholeBird, "ACHIEVEMENT_WHOLE_BIRD_ID");
        _achievements.Add(AchievementId.PillowFight, "ACHIEVEMENT_PILLOW_FIGHT_ID");
        _achievements.Add(AchievementId.GoodClimber, "ACHIEVEMENT_GOOD_CLIMBER_ID");
        _achievements.Add(AchievementId.SuperCat, "ACHIEVEMENT_SUPER_CAT_ID");
        _achievements.Add(AchievementId.MarathonCat, "ACHIEVEMENT_MARATHON_CAT_ID");
        _achievements.Add(AchievementId.FirstBuy, "ACHIEVEMENT_FIRST_BUY_ID");
        _achievements.Add(AchievementId.Shopper, "ACHIEVEMENT_SHOPPER_ID");
        _achievements.Add(AchievementId.NewFriend, "ACHIEVEMENT_NEW_FRIEND_ID");
        _achievements.Add(AchievementId.CatLover, "ACHIEVEMENT_CAT_LOVER_ID");
        _achievements.Add(AchievementId.Revive100, "ACHIEVEMENT_REVIVE_100_ID");

        SetDefaultLeaderboardId("LEADERBOARD_DEFAULT_ID");

        if (_gc != null)
        {
            _gc.Init();
        }
    }

    public bool IsPlayerAuthenticated()
    {
        if (_gc != null)
        {
            return _gc.IsPlayerAuthenticated();
        }
        return false;
    }

    public void AutoSignIn()
    {
        if (_gc != null)
        {
            _gc.AutoSignIn();
        }
    }

    public void SignIn()
    {
        if (_gc != null)
        {
            _gc.SignIn();
        }
    }

    public void SignOut()
    {
        if (_gc != null)
        {
            _gc.SignOut();
        }
    }

    public void Log(string log)
    {
        DebugLog.Log("GC " + log);
    }

    /// <summary>
    /// Entry point for a finished sign-in; with no subscribers the call only logs. The failed and
    /// signed-out methods below follow the same pattern.
    /// </summary>
    public void PlayerSignedInSuccess()
    {
        Log("PlayerSignedInSuccess");
        if (OnSignedInSuccess != null)
        {
            OnSignedInSuccess();
        }
    }

    public void PlayerSignedInFailed()
    {
        Log("PlayerSignedInFailed");
        if (OnSignedInFailed != null)
        {
            OnSignedInFailed();
        }
    }

    public void PlayerSignedOut()
    {
        Log("PlayerSignedOut");
        if (OnSignedOut != null)
        {
            OnSignedOut();
        }
    }

    public void SetDefaultLeaderboardId(string _id)
    {
        if (_gc != null)
        {
            _gc.defaultLeaderboardId = _id;
        }
    }

    public void ShowLeaderboardDashboard()
    {
        Log("ShowLeaderboardDashboard");
        if (_gc != null)
        {
            _gc.ShowLeaderboardDashboard();
        }
    }

    /// <summary>
    /// Scores are dropped without error when the player is not signed in, and every accepted score
    /// goes to the provider's defaultLeaderboardId.
    /// </summary>
    public void SubmitScore(long _score, bool _useDefaultLeaderboard = true)
    {
        if (_gc != null && IsPlayerAuthenticated())
        {
            _gc.SubmitScore(_score, _gc.defaultLeaderboardId);
        }
    }

    public void SubmitedPlayerScore(bool _result)
    {
        Log("SubmitedPlayerScore " + _result);
        if (OnSubmitScoreResult != null)
        {
            OnSubmitScoreResult(_result);
        }
    }

    /// <summary>
    /// _percent defaults to 100, so a call with only an id reports the achievement as complete; the
    /// enum is translated through _achievements before it reaches the provider.
    /// </summary>
    public void ReportAchievementProgress(AchievementId _id, double _percent = 100.0f)
    {
        if (_gc != null)
        {
            Log("ReportAchievementProgress " + _id);
            _gc.ReportAchievementProgress(_achievements[_id], _percent);
        }
    }
}
