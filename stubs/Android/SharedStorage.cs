// Stand-in for the Java side of com.prilatra.game.SharedStorage: the cloud copy of the saved game, a file that outlives the app's own data.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace com.prilatra.game
{
    /// <summary>
    /// Keeps string pairs in memory in the order they were first added and mirrors them to
    /// cloud.txt in PlayerLoop.dataPath, one escaped key-tab-value line each. init reloads the file
    /// and sends "Services" CloudSaveLoaded only when a pair was read. Every setString or setInt
    /// rewrites the whole file, and reset clears memory and deletes the file.
    /// </summary>
    public static class SharedStorage
    {
        static List<string> _keys = new List<string>();
        static Dictionary<string, string> _values = new Dictionary<string, string>();

        static string path
        {
            get { return Path.Combine(PlayerLoop.dataPath, "cloud.txt"); }
        }

        /// <summary>
        /// Loads the cloud copy; when it holds data, "Services" hears CloudSaveLoaded.
        /// </summary>
        public static void init()
        {
            _keys.Clear();
            _values.Clear();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        Put(Unescape(line.Substring(0, tab)), Unescape(line.Substring(tab + 1)));
                    }
                }
            }

            if (_keys.Count > 0)
            {
                PlayerLoop.SendMessage("Services", "CloudSaveLoaded", "");
            }
        }

        public static int getKeyCount()
        {
            return _keys.Count;
        }

        public static string getKeyAtIndex(int index)
        {
            return index >= 0 && index < _keys.Count ? _keys[index] : null;
        }

        public static bool hasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        public static void setInt(string key, int value)
        {
            setString(key, value.ToString());
        }

        public static int getInt(string key)
        {
            int value;
            return int.TryParse(getString(key), out value) ? value : 0;
        }

        public static void setString(string key, string value)
        {
            Put(key, value ?? string.Empty);
            synchronise();
        }

        public static string getString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        public static void synchronise()
        {
            StringBuilder text = new StringBuilder();
            foreach (string key in _keys)
            {
                text.Append(Escape(key)).Append('\t').Append(Escape(_values[key])).Append('\n');
            }
            File.WriteAllText(path, text.ToString());
        }

        public static void reset()
        {
            _keys.Clear();
            _values.Clear();
            File.Delete(path);
        }

        static void Put(string key, string value)
        {
            if (!_values.ContainsKey(key))
            {
                _keys.Add(key);
            }
            _values[key] = value;
        }

        static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
