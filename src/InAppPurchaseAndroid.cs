/*
 * Implements the store provider for Android by calling static methods on a Java plugin class and
 * listening to InAppPurchaseListener's static events for replies. Init and RequestPrices act only
 * when running on Android. Replies carry product ids, which are matched against
 * InAppPurchaseManager's IAP_KEYS table. A price list fills each product's price, and purchase,
 * cancel and failure replies are turned back into StoreItem values and passed to the manager.
 */
using UnityEngine;

public class InAppPurchaseAndroid : InAppPurchaseProvider
{
    public InAppPurchaseAndroid()
    {
    }

    /// <summary>
    /// Static and assigned only by Init on Android; RequestPrices and PurchaseProduct call through
    /// it.
    /// </summary>
    private static AndroidJavaClass _plugin = null;

    public override void Init()
    {
        DebugLog.Log("InAppPurchaseAndroid Init");
        if (Application.platform == RuntimePlatform.Android)
        {
            InAppPurchaseListener.productListReceived += productListReceivedEvent;
            InAppPurchaseListener.productCancelledReceived += productCancelledReceived;
            InAppPurchaseListener.productPurchasedReceived += productPurchasedReceived;
            InAppPurchaseListener.productFailedReceived += productFailedReceived;
            _plugin = new AndroidJavaClass("com.prilatra.game.InAppPurchase");
            _plugin.CallStatic("setUp", "YOUR_GOOGLE_PLAY_LICENSE_KEY", false);
        }
    }

    /// <summary>
    /// Set only when a price list arrives, so each RequestPrices call made before the first reply
    /// sends the request again.
    /// </summary>
    private bool hasRequestedPrices;

    public override void RequestPrices()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!hasRequestedPrices)
            {
                // Builds a comma-separated list with no trailing comma, such as
                // feathers_pack_1,feathers_pack_2 for two products. IAP_KEYS is filled after the
                // provider's Init, so this needs InAppPurchaseManager.Init to have finished.
                string _sku = string.Empty;
                int count = 0;
                foreach (System.Collections.Generic.KeyValuePair<StoreItem, IAP_Product> entry in InAppPurchaseManager.instance.IAP_KEYS)
                {
                    _sku += entry.Value.id;
                    count++;
                    if (count < InAppPurchaseManager.instance.IAP_KEYS.Count)
                    {
                        _sku += ",";
                    }
                }
                DebugLog.Log("InAppPurchaseiOS RequestPrices " + _sku);
                _plugin.CallStatic("initSku", _sku);
            }
        }
    }

    private void productListReceivedEvent(string _prices)
    {
        DebugLog.Log("InAppPurchaseAndroid _prices " + _prices);

        //parse the string
        string[] values = _prices.Split(',');
        // The reply alternates id and price, so i steps by two. For example, feathers_pack_2,1.99
        // sets the price of the product whose id is feathers_pack_2, and ids with no match are
        // skipped.
        for (int i = 0; i < values.Length; i += 2)
        {
            foreach (System.Collections.Generic.KeyValuePair<StoreItem, IAP_Product> entry in InAppPurchaseManager.instance.IAP_KEYS)
            {
                string _id = entry.Value.id;
                if (values[i].Equals(_id))
                {
                    entry.Value.price = values[i + 1];
                    break;
                }
            }
        }
        hasRequestedPrices = true;
    }

    private StoreItem GetStoreItemFromStrings(string _sku)
    {
        foreach (System.Collections.Generic.KeyValuePair<StoreItem, IAP_Product> entry in InAppPurchaseManager.instance.IAP_KEYS)
        {
            string _id = entry.Value.id;
            if (_sku.Equals(_id))
            {
                return entry.Key;
            }
        }
        // StoreItem.Count marks an id that matches no product, and the three reply handlers below
        // drop such replies.
        return StoreItem.Count;
    }

    private void productPurchasedReceived(string _sku)
    {
        StoreItem _si = GetStoreItemFromStrings(_sku);
        if (_si != StoreItem.Count)
        {
            InAppPurchaseManager.instance.PurchaseProductSuccess(_si);
        }
    }

    private void productCancelledReceived(string _sku)
    {
        StoreItem _si = GetStoreItemFromStrings(_sku);
        if (_si != StoreItem.Count)
        {
            InAppPurchaseManager.instance.PurchaseProductCancelled(_si);
        }
    }

    private void productFailedReceived(string _sku)
    {
        StoreItem _si = GetStoreItemFromStrings(_sku);
        if (_si != StoreItem.Count)
        {
            InAppPurchaseManager.instance.PurchaseProductFailed(_si);
        }
    }

    public override void PurchaseProduct(StoreItem _type)
    {
        _plugin.CallStatic("purchaseProduct", InAppPurchaseManager.instance.IAP_KEYS[_type].id);
    }
}
