using UnityEngine;

/// <summary>
/// Native key-value storage for Android, through the Java class SharedStorage; the same functions
/// as StorageIOS calls natively.
/// </summary>
public class StorageAndroid : IStorage
{
    private AndroidJavaClass _plugin;

    public StorageAndroid()
    {
        _plugin = new AndroidJavaClass("com.prilatra.game.SharedStorage");
        // Loads the stored copy; when it holds data, CloudSave.CloudSaveLoaded is told.
        _plugin.CallStatic("init");
    }

    public int count
    {
        get { return _plugin.CallStatic<int>("getKeyCount"); }
    }

    public bool HasKey(string key)
    {
        return _plugin.CallStatic<bool>("hasKey", key);
    }

    public string GetKeyAtIndex(int index)
    {
        return _plugin.CallStatic<string>("getKeyAtIndex", index);
    }

    public void SetInt(string key, int value)
    {
        _plugin.CallStatic("setInt", key, value);
    }

    public int GetInt(string key)
    {
        return _plugin.CallStatic<int>("getInt", key);
    }

    public void SetString(string key, string value)
    {
        _plugin.CallStatic("setString", key, value);
    }

    public string GetString(string key)
    {
        return _plugin.CallStatic<string>("getString", key);
    }

    public void Synchronise()
    {
        _plugin.CallStatic("synchronise");
    }

    public void Reset()
    {
        _plugin.CallStatic("reset");
    }
}
