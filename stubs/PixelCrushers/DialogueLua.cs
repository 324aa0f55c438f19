// Part of the dialogue system replacement (PixelCrushers), written from the game's callers: the Lua
// variables, actor fields and quest fields the game reads and writes, held as text, and their save data.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        // A value read back; one never set reads as "nil" and 0.
        public class Result
        {
            readonly string value;
            public Result(string value) { this.value = value; }

            public string AsString => value ?? "nil";
            public int AsInt =>
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (int)d : 0;
        }
    }

    public static class DialogueLua
    {
        // Table name -> record name ("" for plain variables) -> field -> value.
        internal static Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = NewTables();

        internal static Dictionary<string, Dictionary<string, Dictionary<string, string>>> NewTables() =>
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>
            {
                ["Variable"] = new Dictionary<string, Dictionary<string, string>>(),
                ["Actor"] = new Dictionary<string, Dictionary<string, string>>(),
                ["Item"] = new Dictionary<string, Dictionary<string, string>>(),
            };

        static Lua.Result Get(string table, string record, string field) =>
            new Lua.Result(tables[table].TryGetValue(record, out var r) && r.TryGetValue(field, out var v) ? v : null);

        static void Set(string table, string record, string field, object value)
        {
            if (!tables[table].TryGetValue(record, out var r)) tables[table][record] = r = new Dictionary<string, string>();
            r[field] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static Lua.Result GetVariable(string name) => Get("Variable", "", name);
        public static void SetVariable(string name, object value) => Set("Variable", "", name, value);
        public static Lua.Result GetActorField(string actor, string field) => Get("Actor", actor, field);
        public static void SetActorField(string actor, string field, object value) => Set("Actor", actor, field, value);
        public static Lua.Result GetQuestField(string quest, string field) => Get("Item", quest, field);
        internal static void SetQuestField(string quest, string field, object value) => Set("Item", quest, field, value);
    }

    // The whole Lua state as one text, for the game's saves.
    public static class PersistentDataManager
    {
        public static string GetSaveData() => JsonSerializer.Serialize(DialogueLua.tables);

        public static void ApplySaveData(string data)
        {
            DialogueLua.tables = string.IsNullOrEmpty(data) ? DialogueLua.NewTables()
                : JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, Dictionary<string, string>>>>(data);
        }
    }
}
