// Stand-in for the Java side of com.prilatra.game.AppRaterHelper: the rate-the-app prompts and the store page.
using UnityEngine;

namespace com.prilatra.game
{
    public static class AppRaterHelper
    {
        /// <summary>
        /// Launches the helper waits for before it prompts by itself; recorded, the game asks for its prompts.
        /// </summary>
        public static int launchesUntilPrompt;

        public static void initAppRater(int launches)
        {
            launchesUntilPrompt = launches;
        }

        /// <summary>
        /// The rate prompt; rating opens the store page.
        /// </summary>
        public static void show(string title, string message, string cancel, string yes, string later, string gameObject, string method)
        {
            Dialogs.Show(title, message, new string[] { yes, later, cancel },
                new string[] { "rateIt", "rateItLater", "rateItNever" }, gameObject, method,
                reply => { if (reply == "rateIt") rateAppNow(); });
        }

        public static void showQuestion(string title, string message, string cancel, string yes, string gameObject, string method)
        {
            Dialogs.Show(title, message, new string[] { yes, cancel },
                new string[] { "likeGame", "dislikeGame" }, gameObject, method);
        }

        /// <summary>
        /// Opens the game's store page.
        /// </summary>
        public static void rateAppNow()
        {
            Application.OpenURL(Constants.GAME_APPSTORE_URL);
        }
    }
}
