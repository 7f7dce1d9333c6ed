// Stand-in for the Unity engine: application, logging, gizmos, PlayerPrefs, Resources, WWW and the Java bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    // The game runs as on an Android phone.
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(PlayerLoop.dataPath); return PlayerLoop.dataPath; }
        }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(PlayerLoop.dataPath, "cache")).FullName; }
        }

        // Ends the player loop: PlayerLoop.quit becomes true.
        public static void Quit() { PlayerLoop.quit = true; }

        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
    }

    public static class Debug
    {
        // False as in a release build; the driver may set it (DebugLog prints only in a debug build).
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    // Editor-only drawing: never called here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    // Values kept as text in PlayerLoop.dataPath/PlayerPrefs.txt, one "key=value" a line (both URI-escaped);
    // the file is written on every change, so a killed game keeps what it set.
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(PlayerLoop.dataPath, "PlayerPrefs.txt"); } }

        internal static void Unload() { lock (gate) values = null; }

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                }
            return values;
        }

        static void Write()
        {
            Directory.CreateDirectory(PlayerLoop.dataPath);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in values)
                sb.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        static void Set(string key, string value) { lock (gate) { Values()[key] = value; Write(); } }

        static string Get(string key) { lock (gate) { string v; return Values().TryGetValue(key, out v) ? v : null; } }

        public static bool HasKey(string key) { return Get(key) != null; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int i;
            return int.TryParse(Get(key), out i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static void DeleteAll() { lock (gate) { Values().Clear(); Write(); } }
        public static void Save() { lock (gate) { Values(); Write(); } }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Resources/<path>.txt beside this assembly as a TextAsset; null when there is none.
        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(typeof(Resources).Assembly.Location);
            if (string.IsNullOrEmpty(dir)) dir = AppContext.BaseDirectory;
            string file = Path.Combine(dir, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }

        public static void UnloadUnusedAssets() { }
    }

    // Fetches file:// and http(s):// URLs for real in the background; a coroutine yielding it waits until isDone.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        volatile bool done;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        // The fetched PNG as a texture, or null when it is not one.
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                return bytes != null && t.LoadImage(bytes) ? t : null;
            }
        }

        public WWW(string url)
        {
            this.url = url;
            // A local file is read at once, so a run's frames don't outpace it; the network is waited for.
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) Fetch();
            else Task.Run(() => Fetch());
        }

        void Fetch()
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
                else if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    using (HttpResponseMessage response = client.GetAsync(uri).Result)
                    {
                        bytes = response.Content.ReadAsByteArrayAsync().Result;
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else error = "Unsupported URL: " + url;
            }
            catch (Exception e)
            {
                while (e.InnerException != null) e = e.InnerException;
                error = e.Message;
            }
            done = true;
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public void Dispose() { }
    }

    // The Java class is the C# class of the same full name, looked up in the assemblies of this
    // assembly's load context; CallStatic calls its public static method of that name and argument count.
    public class AndroidJavaClass : IDisposable
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(AndroidJavaClass).Assembly).Assemblies)
            {
                type = a.GetType(className, false);
                if (type != null) return;
            }
            throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            object result = Call(methodName, args);
            if (result == null) return default(T);
            return result is T ? (T)result : (T)Convert.ChangeType(result, typeof(T));
        }

        object Call(string methodName, object[] args)
        {
            if (args == null) args = new object[] { null };
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name != methodName || ps.Length != args.Length) continue;
                object[] converted = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                    converted[i] = args[i] == null || ps[i].ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], ps[i].ParameterType);
                try { return m.Invoke(null, converted); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName + " with " + args.Length + " arguments");
        }

        public void Dispose() { }
    }
}
