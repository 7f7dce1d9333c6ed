// Stand-in for the Google Play games plugin (0.9.x): PlayGamesPlatform, Social's platform on Android, and its local user.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform _instance;

        IPlayGamesClient _client;
        PlayGamesLocalUser _localUser;

        public static bool DebugLogEnabled { get; set; }

        PlayGamesPlatform(IPlayGamesClient client)
        {
            _client = client;
            _localUser = new PlayGamesLocalUser(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
                }
                return _instance;
            }
        }

        /// <summary>
        /// Makes this platform Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games Plugin " + PluginVersion.VersionString + "] Activating PlayGamesPlatform.");
            }
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        public void Authenticate(Action<bool> callback)
        {
            _client.Authenticate(callback);
        }

        public void Authenticate(ILocalUser user, Action<bool> callback)
        {
            Authenticate(callback);
        }

        public bool IsAuthenticated()
        {
            return _client.IsAuthenticated();
        }

        public void SignOut()
        {
            _client.SignOut();
        }

        public string GetUserId()
        {
            return _client.GetUserId();
        }

        public string GetUserDisplayName()
        {
            return _client.GetUserDisplayName();
        }

        /// <summary>
        /// 100% unlocks the achievement; less reveals it.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            // Every progress under 100 reveals the achievement here; the real platform reveals
            // only at 0 and turns values between 0 and 100 into steps of an incremental
            // achievement.
            if (progress >= 100.0)
            {
                _client.UnlockAchievement(achievementId, callback);
            }
            else
            {
                _client.RevealAchievement(achievementId, callback);
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            _client.SubmitScore(board, score, callback);
        }

        public void ShowLeaderboardUI()
        {
            _client.ShowLeaderboardUI(null);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            _client.ShowLeaderboardUI(leaderboardId);
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        PlayGamesPlatform _platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform)
        {
            _platform = platform;
        }

        public void Authenticate(Action<bool> callback)
        {
            _platform.Authenticate(callback);
        }

        public bool authenticated
        {
            get { return _platform.IsAuthenticated(); }
        }

        public bool underage
        {
            get { return false; }
        }

        public string userName
        {
            get { return _platform.GetUserDisplayName(); }
        }

        public string id
        {
            get { return _platform.GetUserId(); }
        }
    }
}
