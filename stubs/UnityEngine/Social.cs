// Stand-in for the Unity engine: Social and the social platform interfaces (UnityEngine.SocialPlatforms, .GameCenter).
using System;

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    // Every call hands on to Active, the platform set by PlayGamesPlatform.Activate.
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // There is no Game Center on Android: the banner setting is ignored and a reset fails.
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
        public static void ResetAllAchievements(Action<bool> callback) { if (callback != null) callback(false); }
    }
}
