using GooglePlayGames.BasicApi;
using Debug = UnityEngine.Debug;
using Application = UnityEngine.Application;

namespace GooglePlayGames
{
    /// <summary>
    /// Factory to create client instances.
    /// </summary>
    internal class PlayGamesClientFactory
    {
        #region IPlayGamesClient implementations factories
        /// <summary>
        /// Creates a Play Games client instance for the current platform.
        /// In the editor a dummy client is returned.
        /// </summary>
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // The editor gets a dummy client so no native Play Games code runs there; every other
            // platform, iOS included, gets the Android client.
            if (Application.isEditor)
            {
 				return new GooglePlayGames.BasicApi.DummyClient();           
            }
			else
			{
            	return new GooglePlayGames.Android.AndroidClient();
        	}
        }

        #endregion
    }

    /// <summary>
    /// Plugin version.
    /// </summary>
    public class PluginVersion
    {
        public const int VersionInt = 2306;
        public const string VersionString = "0.9.02";
        public const long MinGmsCoreVersionCode = 4452000L;
    }
}
