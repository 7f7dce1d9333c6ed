// Stand-in for the Java side of com.prilatra.game.DeviceUtils: the device's state and its system dialogs.
namespace com.prilatra.game
{
    public static class DeviceUtils
    {
        public static bool networkConnected = true;
        public static bool deviceMusicPlaying = false;
        public static bool googlePlayServiceAvailable = true;
        public static bool runningART = false;

        public static bool isNetworkConnected()
        {
            return networkConnected;
        }

        public static bool isDeviceMusicPlaying()
        {
            return deviceMusicPlaying;
        }

        public static bool isGooglePlayServiceAvailable()
        {
            return googlePlayServiceAvailable;
        }

        public static bool isRunningART()
        {
            return runningART;
        }

        /// <summary>
        /// An OK box; with an object and method the OK button sends "OK" to it, otherwise it just closes.
        /// </summary>
        public static void showPopup(string title, string message, string ok, string gameObject, string method)
        {
            string reply = string.IsNullOrEmpty(gameObject) ? null : "OK";
            Dialogs.Show(title, message, new string[] { ok }, new string[] { reply }, gameObject, method);
        }

        /// <summary>
        /// Only the yes button answers the game; no just closes the alert.
        /// </summary>
        public static void showExitGameAlert(string gameObject, string method, string title, string message, string yes, string no)
        {
            Dialogs.Show(title, message, new string[] { yes, string.IsNullOrEmpty(no) ? "NO" : no }, new string[] { "YES", null }, gameObject, method);
        }

        public static void showConfirmationDialog(string title, string message, string ok, string cancel, string gameObject, string method)
        {
            Dialogs.Show(title, message, new string[] { ok, cancel }, new string[] { "YES", "NO" }, gameObject, method);
        }
    }
}
