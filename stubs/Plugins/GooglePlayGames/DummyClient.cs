// Stand-in for the Google Play games plugin (0.9.x): the editor's client, which never signs in.
using System;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            Fail(callback);
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void SignOut()
        {
        }

        public string GetUserId()
        {
            return "DummyID";
        }

        public string GetUserDisplayName()
        {
            return "Player";
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            Fail(callback);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Fail(callback);
        }

        public void RevealAchievement(string achievementId, Action<bool> callback)
        {
            Fail(callback);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
        }

        static void Fail(Action<bool> callback)
        {
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
