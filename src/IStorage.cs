/// <summary>
/// Native key-value storage holding the cloud copy of the player prefs.
/// </summary>
public interface IStorage
{
    int count { get; }

    bool HasKey(string key);

    string GetKeyAtIndex(int index);

    void SetInt(string key, int value);

    int GetInt(string key);

    void SetString(string key, string value);

    /// <summary>
    /// Null when the key is missing.
    /// </summary>
    string GetString(string key);

    void Synchronise();

    void Reset();
}
