/// <summary>
/// Abstract contract for a game community backend: sign-in state and actions, leaderboard display,
/// score submission to a named leaderboard and achievement progress, plus a public
/// defaultLeaderboardId that the manager sets and reads.
/// </summary>
public abstract class GameCommunityProvider
{
    public string defaultLeaderboardId;

    protected GameCommunityProvider()
    {
    }

    public abstract void Init();

    public abstract bool IsPlayerAuthenticated();
    public abstract void AutoSignIn();
    public abstract void SignIn();
    public abstract void SignOut();

    public abstract void ShowLeaderboardDashboard();
    public abstract void SubmitScore(long _score, string _leaderboardId);

    public abstract void ReportAchievementProgress(string _id, double _percent = 100.0f);
    public abstract void ResetAllAchievements();
}
