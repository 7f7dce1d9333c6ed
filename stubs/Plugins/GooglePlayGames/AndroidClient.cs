// Stand-in for the Google Play games plugin (0.9.x): the Android client, a local player whose scores and achievements stay in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.Android
{
    public class AndroidClient : IPlayGamesClient
    {
        const string playerId = "101";
        const string playerName = "Local Player";

        bool _authenticated;
        Dictionary<string, long> _bestScores = new Dictionary<string, long>();
        HashSet<string> _unlocked = new HashSet<string>();
        HashSet<string> _revealed = new HashSet<string>();

        /// <summary>
        /// Signs in at once, with no account picker and no network, as the fixed player 101 named
        /// Local Player; the real client signs in through Google Play services.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            if (!_authenticated)
            {
                _authenticated = true;
                Console.WriteLine("[play games] signed in as " + playerName);
            }
            Answer(callback, true);
        }

        public bool IsAuthenticated()
        {
            return _authenticated;
        }

        public void SignOut()
        {
            if (_authenticated)
            {
                _authenticated = false;
                Console.WriteLine("[play games] signed out");
            }
        }

        public string GetUserId()
        {
            return _authenticated ? playerId : null;
        }

        public string GetUserDisplayName()
        {
            return _authenticated ? playerName : null;
        }

        /// <summary>
        /// The leaderboard keeps the player's best score.
        /// </summary>
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (!_authenticated || string.IsNullOrEmpty(leaderboardId))
            {
                Answer(callback, false);
                return;
            }

            long best;
            if (!_bestScores.TryGetValue(leaderboardId, out best) || score > best)
            {
                _bestScores[leaderboardId] = best = score;
            }
            Console.WriteLine("[play games] score " + score + " submitted to " + leaderboardId + " (best " + best + ")");
            Answer(callback, true);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (!_authenticated)
            {
                Answer(callback, false);
                return;
            }

            if (_unlocked.Add(achievementId))
            {
                Console.WriteLine("[play games] achievement unlocked " + achievementId);
            }
            Answer(callback, true);
        }

        public void RevealAchievement(string achievementId, Action<bool> callback)
        {
            if (!_authenticated)
            {
                Answer(callback, false);
                return;
            }

            if (!_unlocked.Contains(achievementId) && _revealed.Add(achievementId))
            {
                Console.WriteLine("[play games] achievement revealed " + achievementId);
            }
            Answer(callback, true);
        }

        /// <summary>
        /// Prints one line per leaderboard: its id and its entries, best first.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!_authenticated)
            {
                return;
            }

            List<string> boards = new List<string>();
            if (leaderboardId != null)
            {
                boards.Add(leaderboardId);
            }
            else
            {
                boards.AddRange(_bestScores.Keys);
            }

            if (boards.Count == 0)
            {
                Console.WriteLine("[play games] leaderboards: none");
            }
            foreach (string board in boards)
            {
                long best;
                string entries = _bestScores.TryGetValue(board, out best) ? "1. " + playerName + " " + best : "no scores";
                Console.WriteLine("[play games] leaderboard " + board + ": " + entries);
            }
        }

        /// <summary>
        /// Answers at once on the caller's thread, before the calling method returns; the real
        /// client answers later, when Google Play services reply.
        /// </summary>
        static void Answer(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                callback(success);
            }
        }
    }
}
