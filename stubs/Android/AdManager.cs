// Stand-in for the Java side of com.prilatra.game.AdManager: the ad networks the game reaches through its base AdProvider.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.prilatra.game
{
    public static class AdManager
    {
        /// <summary>
        /// Feathers a watched video gives.
        /// </summary>
        public const int videoReward = 5;

        static HashSet<int> _providers = new HashSet<int>();
        static HashSet<string> _cached = new HashSet<string>();
        static HashSet<string> _shownBanners = new HashSet<string>();

        public static void addProvider(int provider, string param1, string param2, string param3)
        {
            _providers.Add(provider);
        }

        /// <summary>
        /// The ad is fetched at once; the game hears "Name,AdType" on AdDidCached.
        /// </summary>
        public static void cacheAd(int provider, int adType)
        {
            if (_providers.Contains(provider) && _cached.Add(Param(provider, adType)))
            {
                PlayerLoop.SendMessage("Services", "AdDidCached", Param(provider, adType));
            }
        }

        /// <summary>
        /// A cached ad is ready; an offer wall opens on demand, with no caching.
        /// </summary>
        public static bool canShowAd(int provider, int adType)
        {
            return _cached.Contains(Param(provider, adType)) || ((AdType)adType == AdType.Ad_OfferWall && _providers.Contains(provider));
        }

        /// <summary>
        /// Shows a ready ad. A banner stays up until hidden; any other ad is watched and closed, which
        /// uses it up, and a video then rewards the player.
        /// </summary>
        public static void showAd(int provider, int adType)
        {
            string param = Param(provider, adType);
            if (!canShowAd(provider, adType))
            {
                return;
            }

            Console.WriteLine("[ad] " + param.Replace(',', ' '));
            PlayerLoop.SendMessage("Services", "AdWillShow", param);
            if ((AdType)adType == AdType.Ad_Banner)
            {
                _shownBanners.Add(param);
                return;
            }

            _cached.Remove(param);
            PlayerLoop.SendMessage("Services", "AdDidClose", param);
            if ((AdType)adType == AdType.Ad_Video)
            {
                PlayerLoop.SendMessage("Services", "AdRewardPlayerSuccess", param + "," + videoReward);
            }
        }

        public static void hideAd(int provider, int adType)
        {
            if (_shownBanners.Remove(Param(provider, adType)))
            {
                Console.WriteLine("[ad] " + Param(provider, adType).Replace(',', ' ') + " hidden");
            }
        }

        public static void destroyAd(int provider, int adType)
        {
            hideAd(provider, adType);
            _cached.Remove(Param(provider, adType));
        }

        public static int getRewardAmount(int provider, int adType)
        {
            return (AdType)adType == AdType.Ad_Video ? videoReward : 0;
        }

        static string Param(int provider, int adType)
        {
            return (AdProviderName)provider + "," + (AdType)adType;
        }
    }
}
