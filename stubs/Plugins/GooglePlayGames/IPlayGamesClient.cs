// Stand-in for the Google Play games plugin (0.9.x): the client interface behind PlayGamesPlatform.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void SignOut();
        string GetUserId();
        string GetUserDisplayName();
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);
        void UnlockAchievement(string achievementId, Action<bool> callback);
        void RevealAchievement(string achievementId, Action<bool> callback);

        /// <summary>
        /// A null id shows every leaderboard.
        /// </summary>
        void ShowLeaderboardUI(string leaderboardId);
    }
}
