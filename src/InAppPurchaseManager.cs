/*
 * Keeps the product table and a single store provider, and relays purchase results as events. Init
 * creates the Android provider and initialises it, then fills IAP_KEYS with each product's store
 * id and its coin amount from GameConfig. Purchases go out through the provider. Results return
 * when the provider calls PurchaseProductSuccess, PurchaseProductFailed or
 * PurchaseProductCancelled, which raise the matching events for any subscribers.
 */
using System.Collections.Generic;

public class IAP_Product
{
    public string id;
    /// <summary>
    /// Empty until the Android provider receives a price list that contains this product's id.
    /// </summary>
    public string price;
    public uint coinValue;

    public IAP_Product(string _id, uint _value)
    {
        id = _id;
        price = string.Empty;
        coinValue = _value;
    }
}

public class InAppPurchaseManager
{

    public delegate void PurchaseSuccess(StoreItem _type);
    public event PurchaseSuccess OnPurchaseSuccess;

    public delegate void PurchaseFailed(StoreItem _type);
    public event PurchaseFailed OnPurchaseFailed;

    public delegate void PurchaseCancelled(StoreItem _type);
    public event PurchaseCancelled OnPurchaseCancelled;

    private InAppPurchaseProvider _iapPlatform;

    private static InAppPurchaseManager _instance = null;
    public static InAppPurchaseManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new InAppPurchaseManager();
            }
            return _instance;
        }
    }

    private Dictionary<StoreItem, IAP_Product> _IAP_KEYS = new Dictionary<StoreItem, IAP_Product>();
    public Dictionary<StoreItem, IAP_Product> IAP_KEYS
    {
        get
        {
            return _IAP_KEYS;
        }
    }

    /// <summary>
    /// Run Init only once: a second call adds the same StoreItem keys again, and Dictionary.Add
    /// throws ArgumentException.
    /// </summary>
    public void Init()
    {
        DebugLog.Log("InAppPurchaseManager Init");
        _iapPlatform = new InAppPurchaseAndroid();
        if (_iapPlatform != null)
        {
            _iapPlatform.Init();
        }

        _IAP_KEYS.Add(StoreItem.IAP1, new IAP_Product("feathers_pack_1", GameConfig.instance.storeItemAmount[StoreItem.IAP1]));
        _IAP_KEYS.Add(StoreItem.IAP2, new IAP_Product("feathers_pack_2", GameConfig.instance.storeItemAmount[StoreItem.IAP2]));
        _IAP_KEYS.Add(StoreItem.IAP3, new IAP_Product("feathers_pack_3", GameConfig.instance.storeItemAmount[StoreItem.IAP3]));
        _IAP_KEYS.Add(StoreItem.IAP4, new IAP_Product("feathers_pack_4", GameConfig.instance.storeItemAmount[StoreItem.IAP4]));
        _IAP_KEYS.Add(StoreItem.IAP5, new IAP_Product("feathers_pack_5", GameConfig.instance.storeItemAmount[StoreItem.IAP5]));
        _IAP_KEYS.Add(StoreItem.IAP6, new IAP_Product("feathers_pack_6", GameConfig.instance.storeItemAmount[StoreItem.IAP6]));
    }

    /// <summary>
    /// Throws KeyNotFoundException for any StoreItem that Init did not add.
    /// </summary>
    public string GetProductIdentifier(StoreItem _type)
    {
        return _IAP_KEYS[_type].id;
    }

    public void RequestPrices()
    {
        if (_iapPlatform != null)
        {
            _iapPlatform.RequestPrices();
        }
    }

    public void PurchaseProductSuccess(StoreItem _type)
    {
        if (OnPurchaseSuccess != null)
        {
            OnPurchaseSuccess(_type);
        }
    }

    public void PurchaseProductFailed(StoreItem _type)
    {
        if (OnPurchaseFailed != null)
        {
            OnPurchaseFailed(_type);
        }
    }

    public void PurchaseProductCancelled(StoreItem _type)
    {
        if (OnPurchaseCancelled != null)
        {
            OnPurchaseCancelled(_type);
        }
    }

    /// <summary>
    /// The result usually arrives later through the provider's callback. The dummy provider is the
    /// exception: it reports success before this call returns.
    /// </summary>
    public void PurchaseProduct(StoreItem _type)
    {
        if (_iapPlatform != null)
        {
            _iapPlatform.PurchaseProduct(_type);
        }
    }
}
