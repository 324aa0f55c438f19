// Part of the Sfs2X client replacement, written from the game's callers: a typed key-value message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    public class SFSObject : ISFSObject
    {
        // Values keep the type they were put with (boxed int, long, float, double, bool, string, ISFSObject, ISFSArray).
        private readonly Dictionary<string, object> data = new Dictionary<string, object>();

        public bool ContainsKey(string key) { return data.ContainsKey(key); }

        /// <summary>
        /// Only int, long, float, string and SFSArray getters and putters exist here, while Sfs2X's
        /// SFSObject also reads and writes bool, byte, short, double, nested SFSObject and array
        /// values through methods of their own.
        /// </summary>
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public float GetFloat(string key) { return Get<float>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

        public void PutInt(string key, int value) { Put(key, value); }
        public void PutLong(string key, long value) { Put(key, value); }
        public void PutFloat(string key, float value) { Put(key, value); }
        public void PutUtfString(string key, string value) { Put(key, value); }
        public void PutSFSArray(string key, ISFSArray value) { Put(key, value); }

        private void Put(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            data[key] = value;
        }

        private T Get<T>(string key)
        {
            // A missing key reads as null where the type allows it (strings, objects, arrays); a number is an error.
            if (!data.TryGetValue(key, out object value) && default(T) != null)
                throw new KeyNotFoundException("SFSObject has no key \"" + key + "\"");
            return Cast<T>(value, "key \"" + key + "\"");
        }

        internal static T Cast<T>(object value, string where)
        {
            if (value is T typed) return typed;
            if (value == null && default(T) == null) return default(T);
            throw new InvalidCastException("SFS " + where + " holds " + TypeTag(value) + ", read as " + typeof(T).Name);
        }

        // JSON wire form: {"key":{"t":"int","v":5},...}; nested objects and arrays nest in "v".
        public string ToJson() { return Write(w => WriteTo(w)); }

        /// <summary>
        /// Reads only the type-tagged form that ToJson writes here. Sfs2X builds an SFSObject from
        /// JSON with SFSObject.NewFromJsonData, which this class does not have.
        /// </summary>
        public static SFSObject FromJson(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
        }

        internal void WriteTo(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (KeyValuePair<string, object> kv in data)
            {
                w.WritePropertyName(kv.Key);
                WriteValue(w, kv.Value);
            }
            w.WriteEndObject();
        }

        internal static SFSObject Read(JsonElement e)
        {
            SFSObject o = new SFSObject();
            foreach (JsonProperty p in e.EnumerateObject()) o.data[p.Name] = ReadValue(p.Value);
            return o;
        }

        internal static string Write(Action<Utf8JsonWriter> body)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms)) body(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        internal static string TypeTag(object v)
        {
            switch (v)
            {
                case null: return "null";
                case bool _: return "bool";
                case int _: return "int";
                case long _: return "long";
                case float _: return "float";
                case double _: return "double";
                case string _: return "utf";
                case ISFSObject _: return "obj";
                case ISFSArray _: return "arr";
                default: throw new NotSupportedException("SFS value of type " + v.GetType().Name);
            }
        }

        internal static void WriteValue(Utf8JsonWriter w, object v)
        {
            w.WriteStartObject();
            w.WriteString("t", TypeTag(v));
            switch (v)
            {
                case null: break;
                case bool b: w.WriteBoolean("v", b); break;
                case int i: w.WriteNumber("v", i); break;
                case long l: w.WriteNumber("v", l); break;
                case float f:
                    if (float.IsFinite(f)) w.WriteNumber("v", f);
                    else w.WriteString("v", f.ToString(CultureInfo.InvariantCulture));
                    break;
                case double d:
                    if (double.IsFinite(d)) w.WriteNumber("v", d);
                    else w.WriteString("v", d.ToString(CultureInfo.InvariantCulture));
                    break;
                case string s: w.WriteString("v", s); break;
                case SFSObject o: w.WritePropertyName("v"); o.WriteTo(w); break;
                case SFSArray a: w.WritePropertyName("v"); a.WriteTo(w); break;
                default: throw new NotSupportedException("SFS value of type " + v.GetType().Name);
            }
            w.WriteEndObject();
        }

        internal static object ReadValue(JsonElement e)
        {
            string t = e.GetProperty("t").GetString();
            if (t == "null") return null;
            JsonElement v = e.GetProperty("v");
            if (v.ValueKind == JsonValueKind.Null) return null;
            switch (t)
            {
                case "bool": return v.GetBoolean();
                case "int": return v.GetInt32();
                case "long": return v.GetInt64();
                case "float":
                    return v.ValueKind == JsonValueKind.String ? float.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetSingle();
                case "double":
                    return v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                case "utf": return v.GetString();
                case "obj": return Read(v);
                case "arr": return SFSArray.Read(v);
                default: throw new FormatException("unknown SFS type tag \"" + t + "\"");
            }
        }
    }
}
