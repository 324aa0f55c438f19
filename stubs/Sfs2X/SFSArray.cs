// Part of the Sfs2X client replacement, written from the game's callers: a typed list of values.
using System.Collections.Generic;
using System.Text.Json;

namespace Sfs2X.Entities.Data
{
    public class SFSArray : ISFSArray
    {
        // Elements keep the type they were added with, as in SFSObject.
        private readonly List<object> data = new List<object>();

        public int Size() { return data.Count; }

        public int GetInt(int index) { return Get<int>(index); }
        public float GetFloat(int index) { return Get<float>(index); }
        public ISFSObject GetSFSObject(int index) { return Get<ISFSObject>(index); }

        public void AddInt(int value) { data.Add(value); }
        public void AddFloat(float value) { data.Add(value); }
        public void AddSFSObject(ISFSObject value) { data.Add(value); }

        public void RemoveElementAt(int index) { data.RemoveAt(index); }

        private T Get<T>(int index)
        {
            return SFSObject.Cast<T>(data[index], "index " + index);
        }

        // JSON wire form: [{"t":"int","v":5},...].
        internal void WriteTo(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (object v in data) SFSObject.WriteValue(w, v);
            w.WriteEndArray();
        }

        internal static SFSArray Read(JsonElement e)
        {
            SFSArray a = new SFSArray();
            foreach (JsonElement v in e.EnumerateArray()) a.data.Add(SFSObject.ReadValue(v));
            return a;
        }
    }
}
