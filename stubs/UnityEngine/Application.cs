// Stand-in for the Unity engine: Application, PlayerPrefs, Resources, TextAsset, Debug, Input, Handheld.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        private static string s_persistentDataPath;
        internal static int s_loadedLevel;
        /// <summary>
        /// platform is always Android in this stub, unlike Unity, which reports the platform the
        /// player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;

        /// <summary>A setting; the folder exists once read. A new value makes PlayerPrefs read from there.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                    s_persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStandIn", "persistent");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            // Unity's persistentDataPath is read-only; this stub lets it be set. Setting it drops
            // the PlayerPrefs read so far, unsaved ones included, so the next read comes from the
            // new folder.
            set
            {
                s_persistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        public static int loadedLevel => s_loadedLevel;

        /// <summary>Completes on the next frame: roots not kept by DontDestroyOnLoad go away.</summary>
        public static void LoadLevel(int index) => Engine.QueueLoad(index, Engine.NextFrame, null);

        /// <summary>Like LoadLevel, done three frame steps later.</summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            var operation = new AsyncOperation();
            Engine.QueueLoad(index, Engine.NextFrame + 2, operation);
            return operation;
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.RequestQuit();
        }
    }

    /// <summary>Saved values in PlayerPrefs.txt under persistentDataPath: one "kind TAB key TAB value" a line.</summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";
        private static Dictionary<string, object> s_values;
        private static Dictionary<string, object> Values => s_values ?? (s_values = Read());
        internal static void Forget() => s_values = null;
        public static int GetInt(string key) => GetInt(key, 0);
        public static string GetString(string key) => GetString(key, "");
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetString(string key, string value) => Values[key] = value ?? "";
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                char kind = pair.Value is int ? 'i' : 's';
                string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), text.ToString(), new UTF8Encoding(false));
        }

        private static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            string file = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(file))
                return values;
            foreach (string line in File.ReadAllText(file, Encoding.UTF8).Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    default: values[key] = value; break;
                }
            }
            return values;
        }

        // Backslash, tab, newline and carriage return are written as \\ \t \n \r.
        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            var text = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char next = s[++i];
                    c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
                }
                text.Append(c);
            }
            return text.ToString();
        }
    }

    /// <summary>Assets under the program's Resources folder: prefabs and text files.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");
        internal static void Forget() => s_cache.Clear();

        /// <summary>path.prefab as a GameObject asset, a .wav file as an AudioClip, another file of that name as a TextAsset, else null.</summary>
        public static Object Load(string path)
        {
            if (s_cache.TryGetValue(path, out Object cached))
                return cached;
            Object asset = null;
            string prefab = Path.Combine(Root, path + ".prefab");
            if (File.Exists(prefab))
                asset = PrefabLoader.Load(prefab);
            else
            {
                string folder = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
                string wanted = Path.GetFileName(path);
                if (Directory.Exists(folder) && wanted.Length > 0)
                {
                    string[] files = Directory.GetFiles(folder);
                    Array.Sort(files, StringComparer.Ordinal);
                    string file = Array.Find(files, f => Path.GetFileNameWithoutExtension(f) == wanted);
                    if (file != null)
                    {
                        // Only a .wav file becomes an AudioClip in this stub, and any other file
                        // becomes a TextAsset, unlike Unity, which also loads imported .ogg and
                        // .mp3 files as AudioClips.
                        string ext = Path.GetExtension(file).ToLowerInvariant();
                        asset = ext == ".wav" ? new AudioClip { name = wanted } : new TextAsset(File.ReadAllText(file)) { name = wanted };
                    }
                }
            }
            if (asset != null)
                s_cache[path] = asset;
            return asset;
        }

        /// <summary>Loaded assets cannot be told in use or not here, so all stay; done at once.</summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_done = true };

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class TextAsset : Object
    {
        private readonly string m_text;

        internal TextAsset(string text)
        {
            m_text = text;
        }

        public string text => m_text;
        public override string ToString() => m_text;
    }

    /// <summary>Writes to standard output, one line a call (an exception as its message and throwing frame).</summary>
    public static class Debug
    {
        private static readonly object s_lock = new object();

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);

        private static void Write(string prefix, object message)
        {
            string text = message is Exception ex
                ? ex.GetType().FullName + ": " + ex.Message + " (" + (ex.StackTrace ?? "").TrimStart().Split('\n')[0].Trim() + ")"
                : message?.ToString() ?? "Null";
            lock (s_lock)
                Console.Out.WriteLine(prefix + text);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>No touch screen or keyboard here: nothing is ever pressed.</summary>
    public static class Input
    {
        public static int touchCount => 0;
        public static bool GetKeyDown(KeyCode key) => false;
    }

    public static class Handheld
    {
        /// <summary>
        /// Vibrate only logs a line in this stub, unlike Unity, which vibrates a handheld device.
        /// </summary>
        public static void Vibrate() => Debug.Log("Vibrate");
    }
}
