/*
 * Bridges store replies from a component to static events. Each public handler takes one string,
 * either a price list or a product id, and forwards it to its event, so providers can subscribe
 * without holding a reference to this component.
 */
using UnityEngine;

public class InAppPurchaseListener : MonoBehaviour
{
    public delegate void ProductListReceivedEventHandler(string _list);
    public static event ProductListReceivedEventHandler productListReceived;

    public delegate void ProductPurchasedReceivedEventHandler(string _list);
    public static event ProductPurchasedReceivedEventHandler productPurchasedReceived;

    public delegate void ProductCancelledReceivedEventHandler(string _list);
    public static event ProductCancelledReceivedEventHandler productCancelledReceived;

    public delegate void ProductFailedReceivedEventHandler(string _list);
    public static event ProductFailedReceivedEventHandler productFailedReceived;

    /// <summary>
    /// A reply with no subscribers is dropped; off Android the Android provider never subscribes.
    /// </summary>
    public void productListReceivedHandler(string _prices)
    {
        if (productListReceived != null)
        {
            productListReceived(_prices);
        }
    }

    public void productPurchasedHandler(string _sku)
    {
        if (productPurchasedReceived != null)
        {
            productPurchasedReceived(_sku);
        }
    }

    public void productFailedHandler(string _sku)
    {
        if (productFailedReceived != null)
        {
            productFailedReceived(_sku);
        }
    }

    public void productCancelledHandler(string _sku)
    {
        if (productCancelledReceived != null)
        {
            productCancelledReceived(_sku);
        }
    }
}
