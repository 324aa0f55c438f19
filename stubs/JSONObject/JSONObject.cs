// Part of the JSONObject replacement, written from the game's callers: a parsed JSON tree, handed on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Text.Json;

// Empty or invalid text gives a NULL object. An OBJECT has keys[i] naming list[i]; an ARRAY has list.
// A non-strict parse also accepts trailing commas and comments.
public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public float n;
    public bool b;

    public float f => n;

    public JSONObject(string json, bool strict)
    {
        if (string.IsNullOrWhiteSpace(json)) return;
        var options = strict ? default : new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        try
        {
            using (var doc = JsonDocument.Parse(json, options)) Fill(doc.RootElement);
        }
        catch (JsonException) { }
    }

    JSONObject(JsonElement e) { Fill(e); }

    void Fill(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = (float)e.GetDouble(); break;
            case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
            case JsonValueKind.Object:
                type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
                foreach (var p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY; list = new List<JSONObject>();
                foreach (var x in e.EnumerateArray()) list.Add(new JSONObject(x));
                break;
        }
    }
}
