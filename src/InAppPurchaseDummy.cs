/*
 * A store provider that needs no platform: requesting prices does nothing, and every purchase is
 * reported to the manager as a success before PurchaseProduct returns.
 */
using UnityEngine;

public class InAppPurchaseDummy : InAppPurchaseProvider
{
    public InAppPurchaseDummy()
    {

    }
    public override void Init()
    {
        DebugLog.Log("InAppPurchaseDummy Init");
    }

    public override void RequestPrices()
    {
        
    }

    public override void PurchaseProduct(StoreItem _type)
    {
        InAppPurchaseManager.instance.PurchaseProductSuccess(_type);
    }
}
