// Part of the cloud service stand-in (Parse), written from the game's callers: the store, one JSON file per class in PARSE_DATA_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace Parse
{
    // <class>.json holds a list of {objectId, fields}. It is read on each query and written on each save while
    // <class>.lock is held open exclusively, so that processes sharing the folder take turns.
    // Folder: PARSE_DATA_DIR, default parse/ under GAME_DATA_DIR (default <LocalApplicationData>/MonsterGame).
    internal static class ParseStore
    {
        internal sealed class Record
        {
            public string objectId { get; set; }
            public Dictionary<string, object> fields { get; set; }
        }

        static readonly object gate = new object();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };

        static string Folder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PARSE_DATA_DIR");
                if (!string.IsNullOrEmpty(dir)) return dir;
                string game = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(game)) game = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MonsterGame");
                return Path.Combine(game, "parse");
            }
        }

        static string FileOf(string className)
        {
            if (string.IsNullOrEmpty(className) || className.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || className.Contains(".."))
                throw new ArgumentException("Invalid class name: " + className);
            string dir = Folder;
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, className + ".json");
        }

        // The class's records as they are now in the file.
        internal static List<Record> Read(string className) => Use(className, records => records, false);

        // Changes the class's records and writes them back; an exception thrown by change leaves the file as it was.
        internal static T Update<T>(string className, Func<List<Record>, T> change) => Use(className, change, true);

        static T Use<T>(string className, Func<List<Record>, T> body, bool write)
        {
            string file = FileOf(className);
            lock (gate)
                using (Lock(file + ".lock"))
                {
                    var records = Load(file);
                    T result = body(records);
                    if (write)
                    {
                        string tmp = file + "." + Environment.ProcessId + ".tmp";
                        File.WriteAllText(tmp, JsonSerializer.Serialize(records, options));
                        File.Move(tmp, file, true);
                    }
                    return result;
                }
        }

        static FileStream Lock(string path)
        {
            for (int attempt = 0; ; attempt++)
            {
                try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) when (attempt < 400) { Thread.Sleep(25); }
            }
        }

        static List<Record> Load(string file)
        {
            if (!File.Exists(file)) return new List<Record>();
            string text = File.ReadAllText(file);
            if (text.Trim().Length == 0) return new List<Record>();
            var records = JsonSerializer.Deserialize<List<Record>>(text) ?? new List<Record>();
            foreach (var r in records)
            {
                var fields = new Dictionary<string, object>();
                if (r.fields != null) foreach (var kv in r.fields) fields[kv.Key] = FromJson(kv.Value);
                r.fields = fields;
            }
            return records;
        }

        // Read back as .NET values: string, int (long if it does not fit), double, bool, null; lists and dictionaries of these.
        static object FromJson(object value)
        {
            if (!(value is JsonElement e)) return value;
            switch (e.ValueKind)
            {
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    if (e.TryGetInt32(out int i)) return i;
                    if (e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var x in e.EnumerateArray()) list.Add(FromJson(x));
                    return list;
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = FromJson(p.Value);
                    return dict;
                default: return null;
            }
        }

        // Ids count up in the class's file, so a run gives the same ids every time.
        internal static string NewId(List<Record> records)
        {
            for (int n = records.Count + 1; ; n++)
            {
                string id = n.ToString("D10");
                if (!records.Exists(r => r.objectId == id)) return id;
            }
        }

        internal static bool IsNumber(object v) =>
            v is int || v is long || v is double || v is float || v is short || v is byte || v is sbyte || v is ushort || v is uint || v is ulong || v is decimal;
    }
}
