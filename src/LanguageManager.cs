using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the current language, read from Resources/Languages/&lt;Language&gt;.txt: one
/// KEY=value a line, where \n in a value stands for a new line.
/// </summary>
public class LanguageManager
{
    private static Dictionary<string, string> _texts = new Dictionary<string, string>();

    public static void LoadLanguageFile(Language _language)
    {
        _texts.Clear();

        TextAsset file = Resources.Load("Languages/" + EnumHelper.GetLiteral<Language>(_language)) as TextAsset;
        if(file == null)
        {
            DebugLog.LogError("LanguageManager no file for " + _language);
            return;
        }

        foreach(string line in file.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            if(split > 0)
            {
                _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
            }
        }
    }

    /// <summary>
    /// A key with no text comes back as itself, so a missing text shows on screen.
    /// </summary>
    public static string GetText(string _key)
    {
        string text;
        if(_texts.TryGetValue(_key, out text))
        {
            return text;
        }
        return _key;
    }
}
