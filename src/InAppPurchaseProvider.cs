/*
 * Abstract contract that each store backend implements: startup, price requests and purchases.
 */
using UnityEngine;

public abstract class InAppPurchaseProvider
{
    protected InAppPurchaseProvider()
    {
        
    }

    public abstract void Init();
    public abstract void RequestPrices();

    public abstract void PurchaseProduct(StoreItem _type);
}
