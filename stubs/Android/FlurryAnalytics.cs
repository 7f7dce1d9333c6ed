// Stand-in for the Java side of com.prilatra.game.FlurryAnalytics: the Flurry session and its events, printed.
using System;

namespace com.prilatra.game
{
    public static class FlurryAnalytics
    {
        static string _apiKey;

        public static void initSession(string apiKey)
        {
            _apiKey = apiKey;
            Console.WriteLine("[analytics] session " + apiKey);
        }

        public static void logEvent(string name)
        {
            if (_apiKey != null)
            {
                Console.WriteLine("[analytics] " + name);
            }
        }

        /// <summary>
        /// Takes "name,v1,v2…" and prints the name, then the values.
        /// </summary>
        public static void logEventWithParams(string nameAndValues)
        {
            if (_apiKey != null)
            {
                int comma = nameAndValues.IndexOf(',');
                if (comma < 0)
                {
                    logEvent(nameAndValues);
                }
                else
                {
                    Console.WriteLine("[analytics] " + nameAndValues.Substring(0, comma) + " " + nameAndValues.Substring(comma + 1));
                }
            }
        }
    }
}
