// Stand-in for the Java side of com.prilatra.game.InAppPurchase: Google Play billing for a device that never pays.
using System;
using UnityEngine;

namespace com.prilatra.game
{
    public static class InAppPurchase
    {
        /// <summary>
        /// Set only by a test: purchases then come back as bought.
        /// </summary>
        public static bool answerPurchased = false;

        /// <summary>
        /// Connects to the billing service; nothing to set up here.
        /// </summary>
        public static void setUp(string licenseKey, bool debug)
        {
        }

        /// <summary>
        /// The price query gets no answer, so the game never receives a price list.
        /// </summary>
        public static void initSku(string skus)
        {
            Console.WriteLine("[store] prices asked for " + skus + ": no answer");
        }

        public static void purchaseProduct(string sku)
        {
            if (answerPurchased)
            {
                Console.WriteLine("[store] purchase " + sku + ": purchased");
                PlayerLoop.SendMessage("Services", "productPurchasedHandler", sku);
            }
            else
            {
                Console.WriteLine("[store] purchase " + sku + ": failed");
                PlayerLoop.SendMessage("Services", "productFailedHandler", sku);
            }
        }
    }
}
