/*
 * Holds the game's fixed numbers: the revive price and limit, and a table of amounts per store
 * item that Awake fills and other code reads through the instance singleton. FeatherAmountForCat
 * maps a cat type to its store entry by enum offset. Start then fetches a JSON document from
 * configUrl in a coroutine, parses it into _gameConfigJSON and logs its display field. The fetch
 * does not change the table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

public class GameConfig : MonoBehaviour
{
    /// <summary>
    /// GameController.HandleGameOver uses these: a revive needs at least this many total feathers,
    /// and MAX_REVIVE allows one revive per game.
    /// </summary>
    public const uint REVIVE_AMOUNT = 10;
    public const uint MAX_REVIVE = 1;

    JSONClass _gameConfigJSON;
    /// <summary>
    /// Set in Awake, so instance is null until this component has woken; if several exist, the last
    /// one to wake wins.
    /// </summary>
    static GameConfig _instance = null;

    Dictionary<StoreItem,uint> _storeItemAmount = new Dictionary<StoreItem,uint>();
	public string configUrl = "http://www.w3schools.com/json/myTutorials.txt";

    public Dictionary<StoreItem,uint> storeItemAmount
    {
        get { return _storeItemAmount; }
    }

    public static GameConfig instance
    {
        get{return _instance;}
    }

    void Awake()
    {
        _instance = this;
        // Entries are added with Add, so listing a key twice throws during Awake. Reading a key
        // that is not listed here throws KeyNotFoundException.
        _storeItemAmount.Add(StoreItem.Cat1, 0);
        _storeItemAmount.Add(StoreItem.Cat2, 30);
        _storeItemAmount.Add(StoreItem.Cat3, 50);
        _storeItemAmount.Add(StoreItem.Cat4, 80);
        _storeItemAmount.Add(StoreItem.Cat5, 100);
        _storeItemAmount.Add(StoreItem.Cat6, 120);
        _storeItemAmount.Add(StoreItem.Cat7, 150);
        _storeItemAmount.Add(StoreItem.Cat8, 200);
        _storeItemAmount.Add(StoreItem.Cat9, 250);
        _storeItemAmount.Add(StoreItem.Cat10, 300);
        _storeItemAmount.Add(StoreItem.Cat11, 400);
        _storeItemAmount.Add(StoreItem.Cat12, 500);
        _storeItemAmount.Add(StoreItem.Cat13, 0);

        _storeItemAmount.Add(StoreItem.Free_VideoAds, 0);
        _storeItemAmount.Add(StoreItem.Free_Offer, 0);

        _storeItemAmount.Add(StoreItem.IAP1, 30);
        _storeItemAmount.Add(StoreItem.IAP2, 72);
        _storeItemAmount.Add(StoreItem.IAP3, 168);
        _storeItemAmount.Add(StoreItem.IAP4, 284);
        _storeItemAmount.Add(StoreItem.IAP5, 854);
        _storeItemAmount.Add(StoreItem.IAP6, 1920);
        
        _storeItemAmount.Add(StoreItem.Hat1, 25);
        _storeItemAmount.Add(StoreItem.Hat2, 30);
        _storeItemAmount.Add(StoreItem.Hat3, 35);
        _storeItemAmount.Add(StoreItem.Hat4, 50);
        _storeItemAmount.Add(StoreItem.Hat5, 60);
        _storeItemAmount.Add(StoreItem.Hat6, 80);
        _storeItemAmount.Add(StoreItem.Hat7, 100);
        _storeItemAmount.Add(StoreItem.Hat8, 120);
        _storeItemAmount.Add(StoreItem.Hat9, 150);
        _storeItemAmount.Add(StoreItem.Hat10, 180);
        _storeItemAmount.Add(StoreItem.Hat11, 200);
        _storeItemAmount.Add(StoreItem.Hat12, 220);
        _storeItemAmount.Add(StoreItem.Hat13, 250);
        _storeItemAmount.Add(StoreItem.Hat14, 280);
        _storeItemAmount.Add(StoreItem.Hat15, 300);

        _storeItemAmount.Add(StoreItem.Hat16, 40);
        _storeItemAmount.Add(StoreItem.Hat17, 45);
        _storeItemAmount.Add(StoreItem.Hat18, 55);

        _storeItemAmount.Add(StoreItem.Glasses1, 25);
        _storeItemAmount.Add(StoreItem.Glasses2, 30);
        _storeItemAmount.Add(StoreItem.Glasses3, 35);
        _storeItemAmount.Add(StoreItem.Glasses4, 50);
        _storeItemAmount.Add(StoreItem.Glasses5, 60);
        _storeItemAmount.Add(StoreItem.Glasses6, 80);
        _storeItemAmount.Add(StoreItem.Glasses7, 100);
        _storeItemAmount.Add(StoreItem.Glasses8, 120);
        _storeItemAmount.Add(StoreItem.Glasses9, 150);
        _storeItemAmount.Add(StoreItem.Glasses10, 200);
    }

    public uint FeatherAmountForCat(CatType _type)
    {
        // Assumes Cat1 to Cat13 are consecutive in StoreItem and that CatType value 0 means Cat1.
        // For example, a type whose value is 2 gives Cat1 + 2, which is Cat3, and returns 50.
        StoreItem item = StoreItem.Cat1 + (int)_type;
        return _storeItemAmount[item];
    }

    void Start()
    {
        DebugLog.Log("START");
         StartCoroutine(FetchConfig());
    }


	/// <summary>
	/// On error only the message is logged and _gameConfigJSON stays null. On success the response
	/// body is parsed.
	/// </summary>
	IEnumerator FetchConfig()
	{
        DebugLog.Log("FetchConfig "+configUrl);
		WWW request = new WWW(configUrl);
		yield return request;
		if (!string.IsNullOrEmpty(request.error))
		{
            DebugLog.Log(request.error);
		}
		else
		{
            // If the root does not parse to a JSONClass, this line or the next throws and the
            // coroutine ends without a config.
            _gameConfigJSON = (JSONClass)JSONNode.Parse(request.text);
            DebugLog.Log("WWW " +_gameConfigJSON.ToString());
            string title = _gameConfigJSON["display"];
            DebugLog.Log("g " + title);
		}
	}



}
