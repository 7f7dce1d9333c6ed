using System.Collections.Generic;

/// <summary>
/// The player's saved profile: settings, totals, the chosen cat, hat and glasses, and what was
/// bought. It is kept through CloudPlayerPrefs under MD5 key names, and every change is written at
/// once, so it survives a restart.
/// </summary>
public class UserProfileManager
{
    /// <summary>
    /// The player's totals; each setter writes its value to the profile.
    /// </summary>
    public class PlayerStats
    {
        private UserProfileManager _profile;
        private uint _hiScore;
        private uint _totalfeathers;
        private uint _totalRevives;

        public PlayerStats(UserProfileManager _owner)
        {
            _profile = _owner;
            _totalfeathers = Constants.STARTING_FEATHERS;
        }

        public uint hiScore
        {
            get { return _hiScore; }
            set
            {
                _hiScore = value;
                _profile.SaveValue(HI_SCORE_KEY, _hiScore.ToString());
            }
        }

        public uint totalfeathers
        {
            get { return _totalfeathers; }
            set
            {
                _totalfeathers = value;
                _profile.SaveValue(FEATHERS_KEY, _totalfeathers.ToString());
            }
        }

        public uint totalRevives
        {
            get { return _totalRevives; }
            set
            {
                _totalRevives = value;
                _profile.SaveValue(REVIVES_KEY, _totalRevives.ToString());
            }
        }

        public void Load()
        {
            _hiScore = _profile.LoadUInt(HI_SCORE_KEY, 0);
            _totalfeathers = _profile.LoadUInt(FEATHERS_KEY, Constants.STARTING_FEATHERS);
            _totalRevives = _profile.LoadUInt(REVIVES_KEY, 0);
        }
    }

    // Plain key names; the stored names are their MD5 sums.
    public const string FEATHERS_KEY = "TotalFeathers";
    public const string HI_SCORE_KEY = "HiScore";
    public const string REVIVES_KEY = "TotalRevives";
    public const string CAT_KEY = "CatType";
    public const string HAT_KEY = "HatType";
    public const string GLASSES_KEY = "GlassesType";
    // Followed by the StoreItem literal, e.g. "StoreItem_Cat2"; the value is the purchase count.
    public const string STORE_ITEM_KEY = "StoreItem_";

    private static UserProfileManager _instance = null;
    public static UserProfileManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UserProfileManager();
            }
            return _instance;
        }
    }

    private Settings _settings = new Settings();
    public Settings settings
    {
        get { return _settings; }
    }

    private CurrentPlay _currentPlay = new CurrentPlay();
    public CurrentPlay currentPlay
    {
        get { return _currentPlay; }
    }

    private PlayerStats _playerStats;
    public PlayerStats playerStats
    {
        get { return _playerStats; }
    }

    private bool _hasLoadedMoreThanOnce;
    /// <summary>
    /// True when a profile saved on an earlier launch was found on the device.
    /// </summary>
    public bool hasLoadedMoreThanOnce
    {
        get { return _hasLoadedMoreThanOnce; }
    }

    private CatType _catType = CatType.Cat1;
    private HatType _hatType = HatType.Hat_None;
    private GlassesType _glassesType = GlassesType.Glasses_None;
    private Dictionary<StoreItem, uint> _purchases = new Dictionary<StoreItem, uint>();

    public UserProfileManager()
    {
        _playerStats = new PlayerStats(this);
        CloudPlayerPrefs.StringConflictDetected += OnStringConflictDetected;
    }

    public uint TotalFeathers
    {
        get { return _playerStats.totalfeathers; }
    }

    public void IncreaseFeathersBalance(uint _amount)
    {
        _playerStats.totalfeathers += _amount;
    }

    /// <summary>
    /// The balance stops at zero rather than wrapping round.
    /// </summary>
    public void DeductFeathersBalance(uint _amount)
    {
        _playerStats.totalfeathers = (_amount >= TotalFeathers) ? 0 : TotalFeathers - _amount;
    }

    public void PurchaseStoreItem(StoreItem _item, uint _amount)
    {
        uint count = GetPurchaseCount(_item) + _amount;
        _purchases[_item] = count;
        SaveValue(STORE_ITEM_KEY + EnumHelper.GetLiteral<StoreItem>(_item), count.ToString());
    }

    public bool HasPurchasedStoreItem(StoreItem _item)
    {
        return GetPurchaseCount(_item) > 0;
    }

    /// <summary>
    /// True once any feather pack (IAP1 to IAP6) was bought.
    /// </summary>
    public bool HasPurchasedIAP()
    {
        for (StoreItem item = StoreItem.IAP1; item <= StoreItem.IAP6; item++)
        {
            if (HasPurchasedStoreItem(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first cat is owned from the start.
    /// </summary>
    public bool HasUnlockedCat(CatType _type)
    {
        return _type == CatType.Cat1 || HasPurchasedStoreItem(CatTypeToStoreItem(_type));
    }

    public StoreItem CatTypeToStoreItem(CatType _type)
    {
        return StoreItem.Cat1 + (int)_type;
    }

    public CatType GetCatType()
    {
        return _catType;
    }

    public void SetCatType(CatType _type)
    {
        _catType = _type;
        SaveValue(CAT_KEY, EnumHelper.GetLiteral<CatType>(_catType));
    }

    public HatType GetHatType()
    {
        return _hatType;
    }

    public void SetHatType(HatType _type)
    {
        _hatType = _type;
        SaveValue(HAT_KEY, EnumHelper.GetLiteral<HatType>(_hatType));
    }

    public GlassesType GetGlassesType()
    {
        return _glassesType;
    }

    public void SetGlassesType(GlassesType _type)
    {
        _glassesType = _type;
        SaveValue(GLASSES_KEY, EnumHelper.GetLiteral<GlassesType>(_glassesType));
    }

    /// <summary>
    /// Reads the profile from the device. Saving sets up the cloud copy, which reports what it holds
    /// to CloudSave; that is merged when cat select opens.
    /// </summary>
    public void LoadUserProfile()
    {
        _hasLoadedMoreThanOnce = CloudPlayerPrefs.HasKey(EncryptString.Md5Sum(FEATHERS_KEY));
        UpdateUserProfileAfterMerge();
        CloudPlayerPrefs.Save();
    }

    public void SaveUserProfile()
    {
        WriteValue(HI_SCORE_KEY, _playerStats.hiScore.ToString());
        WriteValue(FEATHERS_KEY, _playerStats.totalfeathers.ToString());
        WriteValue(REVIVES_KEY, _playerStats.totalRevives.ToString());
        WriteValue(CAT_KEY, EnumHelper.GetLiteral<CatType>(_catType));
        WriteValue(HAT_KEY, EnumHelper.GetLiteral<HatType>(_hatType));
        WriteValue(GLASSES_KEY, EnumHelper.GetLiteral<GlassesType>(_glassesType));
        foreach (KeyValuePair<StoreItem, uint> entry in _purchases)
        {
            WriteValue(STORE_ITEM_KEY + EnumHelper.GetLiteral<StoreItem>(entry.Key), entry.Value.ToString());
        }
        _settings.Save();
        CloudPlayerPrefs.Save();
    }

    /// <summary>
    /// Cloud data that has arrived is merged by CloudSave, which then calls
    /// UpdateUserProfileAfterMerge.
    /// </summary>
    public void CheckForCloudMerge()
    {
        if (CloudSave.instance != null)
        {
            CloudSave.instance.HandleIncomingData();
        }
    }

    /// <summary>
    /// Reads every value back from storage; missing values keep their defaults.
    /// </summary>
    public void UpdateUserProfileAfterMerge()
    {
        _settings.Load();
        _playerStats.Load();

        string value = LoadValue(CAT_KEY);
        if (value != null)
        {
            _catType = EnumHelper.ParseEnum<CatType>(value);
        }
        value = LoadValue(HAT_KEY);
        if (value != null)
        {
            _hatType = EnumHelper.ParseEnum<HatType>(value);
        }
        value = LoadValue(GLASSES_KEY);
        if (value != null)
        {
            _glassesType = EnumHelper.ParseEnum<GlassesType>(value);
        }

        _purchases.Clear();
        for (StoreItem item = StoreItem.IAP1; item < StoreItem.Count; item++)
        {
            uint count = LoadUInt(STORE_ITEM_KEY + EnumHelper.GetLiteral<StoreItem>(item), 0);
            if (count > 0)
            {
                _purchases[item] = count;
            }
        }
    }

    private uint GetPurchaseCount(StoreItem _item)
    {
        uint count;
        return _purchases.TryGetValue(_item, out count) ? count : 0;
    }

    /// <summary>
    /// Writes one value, and the settings with it, since the pause menu changes them without
    /// saving.
    /// </summary>
    private void SaveValue(string _name, string _value)
    {
        WriteValue(_name, _value);
        _settings.Save();
        CloudPlayerPrefs.Save();
    }

    private void WriteValue(string _name, string _value)
    {
        if (Constants.USE_ENCRYPT)
        {
            _value = EncryptString.Encrypt(_value);
        }
        CloudPlayerPrefs.SetString(EncryptString.Md5Sum(_name), _value);
    }

    /// <summary>
    /// Null when the key is missing.
    /// </summary>
    private string LoadValue(string _name)
    {
        string key = EncryptString.Md5Sum(_name);
        if (!CloudPlayerPrefs.HasKey(key))
        {
            return null;
        }

        string value = CloudPlayerPrefs.GetString(key);
        if (Constants.USE_ENCRYPT)
        {
            value = EncryptString.Decrypt(value);
        }
        return value;
    }

    private uint LoadUInt(string _name, uint _default)
    {
        uint value;
        return uint.TryParse(LoadValue(_name), out value) ? value : _default;
    }

    /// <summary>
    /// Keeps the better copy: a value missing on the device takes the cloud one, and of two
    /// numbers the larger stays; anything else keeps the device's value. The stored strings are
    /// compared decoded, and one of them is returned as stored.
    /// </summary>
    private void OnStringConflictDetected(string _name, string _mine, string _theirs, out string _resolved)
    {
        _resolved = _mine;
        if (string.IsNullOrEmpty(_mine))
        {
            _resolved = _theirs;
            return;
        }

        long mine;
        long theirs;
        if (long.TryParse(Decode(_mine), out mine) && long.TryParse(Decode(_theirs), out theirs) && theirs > mine)
        {
            _resolved = _theirs;
        }
    }

    /// <summary>
    /// Ints are stored as plain text and the rest as Base64, so only Base64 text is decrypted.
    /// </summary>
    private string Decode(string _value)
    {
        if (string.IsNullOrEmpty(_value) || !EncryptString.IsBase64String(_value))
        {
            return _value;
        }
        return EncryptString.Decrypt(_value);
    }
}
