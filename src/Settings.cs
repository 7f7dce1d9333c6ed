/*
 * Holds the player's sound, music, revive and language preferences and saves them through
 * CloudPlayerPrefs. Reset restores the defaults and fills encryptKeys with the MD5 hex digest of
 * each key name, and Save and Load use those digests as the stored key names. The constructor
 * calls Reset, so the map is filled before either of them runs. The flags are stored as booleans,
 * and the language is stored as the Base64 form of its enum literal.
 */
using UnityEngine;
using System.Collections.Generic;


public class Settings {

    public const string SOUND_KEY = "SoundOn";
    public const string MUSIC_KEY = "MusicOn";
    public const string REVIVE_KEY = "ReviveOn";
    public const string LANGUAGE_KEY = "Language";

    public Language currentLanguage;

    public bool soundOn = true;
    public bool musicOn = true;
    public bool reviveOn = true;
    #region Encrypted Key
    /// <summary>
    /// Maps each plain key constant to its hashed storage key, and is filled only by Reset.
    /// </summary>
    Dictionary<string, string> encryptKeys = new Dictionary<string, string>();
    #endregion

    public Settings()
    {
        Reset();
    }

    public void Reset()
    {
        soundOn = true;
        musicOn = true;
        reviveOn = true;
        currentLanguage = Language.English;
        encryptKeys[SOUND_KEY] = EncryptString.Md5Sum(SOUND_KEY);
        encryptKeys[MUSIC_KEY] = EncryptString.Md5Sum(MUSIC_KEY);
        encryptKeys[LANGUAGE_KEY] = EncryptString.Md5Sum(LANGUAGE_KEY);
        encryptKeys[REVIVE_KEY] = EncryptString.Md5Sum(REVIVE_KEY);
    }

    public void Save()
    {
        CloudPlayerPrefs.SetBool(encryptKeys[SOUND_KEY], soundOn);
        CloudPlayerPrefs.SetBool(encryptKeys[MUSIC_KEY], musicOn);
        CloudPlayerPrefs.SetString(encryptKeys[LANGUAGE_KEY],EncryptString.Encrypt(EnumHelper.GetLiteral<Language>(currentLanguage)));
        CloudPlayerPrefs.SetBool(encryptKeys[REVIVE_KEY], reviveOn);
    }

    public void Load()
    {
        // Each value is read only when its key exists, so a missing entry keeps the default set by
        // Reset.
        if(CloudPlayerPrefs.HasKey(encryptKeys[SOUND_KEY]))
        {
            soundOn = CloudPlayerPrefs.GetBool(encryptKeys[SOUND_KEY],true);
        }

        if(CloudPlayerPrefs.HasKey(encryptKeys[MUSIC_KEY]))
        {
            musicOn = CloudPlayerPrefs.GetBool(encryptKeys[MUSIC_KEY],true);
        }

        if(CloudPlayerPrefs.HasKey(encryptKeys[LANGUAGE_KEY]))
        {
            // Decrypt returns the raw string when it is not valid Base64, so a literal that was
            // stored without encoding still parses.
            string languageStr = EncryptString.Decrypt(CloudPlayerPrefs.GetString(encryptKeys[LANGUAGE_KEY]));
            DebugLog.Log("language " +languageStr);
            currentLanguage = EnumHelper.ParseEnum<Language>(languageStr);
        }

        if (CloudPlayerPrefs.HasKey(encryptKeys[REVIVE_KEY]))
        {
            reviveOn = CloudPlayerPrefs.GetBool(encryptKeys[REVIVE_KEY], true);
        }

    }
}
