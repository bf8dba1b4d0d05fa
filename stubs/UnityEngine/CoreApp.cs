// Stand-in for UnityEngine.Application, PlayerPrefs, Resources and the enums they use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8 }
    public enum SystemLanguage { English = 10 }
    public enum LogType { Error = 0, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string data = Path.Combine(Directory.GetCurrentDirectory(), "Game");
        internal static bool quitRequested;
        public static string dataPath => data;
        /// <summary>
        /// Fixed at WindowsPlayer, and systemLanguage at English, on any machine; Unity reports the
        /// actual platform and the system's language.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Only sets a flag and the process goes on, whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        internal static void SetDataPath(string path) { data = path.Replace('\\', '/'); PlayerPrefs.Clear(); }
        internal static void Clear() { quitRequested = false; targetFrameRate = -1; logMessageReceived = null; }
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h == null) return;
            foreach (LogCallback d in h.GetInvocationList())
            {
                try { d(condition, stackTrace, type); }
                catch (Exception e) { Console.Error.WriteLine("Exception in log handler: " + e); }
            }
        }
    }

    // Kept in memory; Save writes them to PlayerPrefs.txt in the game folder, read back at the first use.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.txt");
        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return values;
            }
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.dataPath);
            var sb = new StringBuilder();
            foreach (var kv in Values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }
        internal static void Clear() { values = null; }
    }

    // The project's assets are missing: a load gives a blank placeholder, the same one for the same path and type.
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Never gives null: a path with no asset still gives a new placeholder, whereas Unity's
        /// Resources.Load gives null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue((path, systemTypeInstance), out Object o) && o) return o;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(Object) || typeof(GameObject).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract)
                o = new GameObject(last, true) { placeholder = true };
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                o = new GameObject(last, true) { placeholder = true }.GetComponent(systemTypeInstance);
            else { o = (Object)Activator.CreateInstance(systemTypeInstance, true); o.name = last; }
            loaded[(path, systemTypeInstance)] = o;
            return o;
        }
        internal static void Clear() { loaded.Clear(); }
    }
}
