// Part of the engine stand-in (UnityEngine): assets, Resources (files under Resources/ beside the program) and PlayerPrefs (a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's asset loading and saved settings: Resources.Load reads files from a
    /// Resources folder beside the program and hands back one cached object per file, and
    /// PlayerPrefs keeps typed values in a tab-separated file.
    /// </summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly (string ext, Type type)[] kinds =
        {
            (".prefab", typeof(GameObject)), (".png", typeof(Texture2D)),
            (".txt", typeof(TextAsset)), (".tsv", typeof(TextAsset)), (".json", typeof(TextAsset)),
        };

        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        // Resources/<path>.prefab|.png|.txt|.tsv|.json; the same object is returned for the same file.
        // A prefab is a template GameObject (never in the scene) whose file lists component type names, one a line.
        public static Object Load(string path, Type type)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var (ext, made) in kinds)
            {
                if (!type.IsAssignableFrom(made)) continue;
                string file = Resolve(Path.Combine(root, path + ext));
                if (file == null) continue;
                if (cache.TryGetValue(file, out var o)) return o;
                string name = Path.GetFileNameWithoutExtension(file);
                if (made == typeof(TextAsset)) o = new TextAsset { name = name, text = File.ReadAllText(file) };
                else if (made == typeof(Texture2D))
                {
                    // Only the image size is read, from the PNG header, and no pixels are loaded,
                    // unlike Unity, whose loaded textures hold their image data.
                    byte[] b = File.ReadAllBytes(file);
                    var t = new Texture2D { name = name };
                    if (b.Length >= 24) { t.width = BigEndian(b, 16); t.height = BigEndian(b, 20); }
                    o = t;
                }
                else
                {
                    // A line is a component type name, or "Child/Path: Type" for a component on a child.
                    var g = new GameObject(name, false);
                    foreach (var line in File.ReadAllLines(file))
                    {
                        if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                        int colon = line.IndexOf(':');
                        var at = g;
                        if (colon >= 0)
                            foreach (var part in line.Substring(0, colon).Trim().Split('/'))
                            {
                                var child = at.transform.Find(part);
                                if (child == null) { child = new GameObject(part, false).transform; child.SetParent(at.transform); }
                                at = child.gameObject;
                            }
                        at.AddComponent(line.Substring(colon + 1).Trim());
                    }
                    foreach (var c in g.GetComponentsInChildren<Component>(true)) Inspector.Fill(c);
                    o = g;
                }
                cache[file] = o;
                return o;
            }
            return null;
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

        // The exact file, or one whose name differs only in case.
        static string Resolve(string file)
        {
            if (File.Exists(file)) return file;
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileName(f), Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        /// <summary>
        /// This frees nothing and is already done on return, unlike Unity, which unloads unused
        /// assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    // Kept in PlayerPrefs.tsv (key, tab, type letter and value) in GAME_DATA_DIR, default <LocalApplicationData>/MonsterGame.
    // Read on first use (and again if GAME_DATA_DIR changes), written on each change.
    public static class PlayerPrefs
    {
        static readonly object gate = new object();
        static Dictionary<string, string> data;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MonsterGame");
                return Path.Combine(dir, "PlayerPrefs.tsv");
            }
        }

        static Dictionary<string, string> Data
        {
            get
            {
                string file = FilePath;
                if (data != null && file == loadedFrom) return data;
                data = new Dictionary<string, string>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) data[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return data;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        static string Get(string key, char type)
        {
            lock (gate) return Data.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }
        /// <summary>
        /// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
        /// until PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string typedValue) { lock (gate) { Data[key] = typedValue; Write(); } }

        static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            var sb = new StringBuilder();
            foreach (var kv in data) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            File.WriteAllText(loadedFrom, sb.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;

        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);

        public static bool HasKey(string key) { lock (gate) return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (gate) { if (Data.Remove(key)) Write(); } }
    }
}
