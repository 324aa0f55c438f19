// Part of the cloud service stand-in (Parse), written from the game's callers: ParseObject (a row of a class) and ParseException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseException : Exception
    {
        // The codes the game tells apart; any other failure is OtherCause.
        public enum ErrorCode { OtherCause = -1, UsernameTaken = 202, EmailTaken = 203 }

        public ParseException(string message) : this(ErrorCode.OtherCause, message) { }
        public ParseException(ErrorCode code, string message) : base(message) { Code = code; }

        public ErrorCode Code { get; }
    }

    // Values are kept as set; after a reload strings, ints/longs, doubles and bools come back as those .NET types.
    public class ParseObject
    {
        internal Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            if (string.IsNullOrEmpty(className)) throw new ArgumentException("A class name is needed.");
            ClassName = className;
        }

        public string ClassName { get; }
        public string ObjectId { get; set; }

        public object this[string key]
        {
            get => fields.TryGetValue(key, out var v) ? v : throw new KeyNotFoundException("Key not found: " + key);
            set => fields[key] = value;
        }

        public bool ContainsKey(string key) => fields.ContainsKey(key);

        public T Get<T>(string key)
        {
            object v = this[key];
            return v is T t ? t : (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
        }

        // Inserts the row (giving it an ObjectId) or replaces the stored row with the same ObjectId.
        public Task SaveAsync()
        {
            try
            {
                var snapshot = new Dictionary<string, object>(fields);
                ObjectId = ParseStore.Update(ClassName, records =>
                {
                    string id = ObjectId ?? ParseStore.NewId(records);
                    var r = records.Find(x => x.objectId == id);
                    if (r == null) records.Add(new ParseStore.Record { objectId = id, fields = snapshot });
                    else r.fields = snapshot;
                    return id;
                });
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);

        internal static ParseObject FromRecord(string className, ParseStore.Record r)
        {
            ParseObject o = className == ParseUser.UserClass ? new ParseUser() : new ParseObject(className);
            o.ObjectId = r.objectId;
            o.fields = new Dictionary<string, object>(r.fields);
            return o;
        }
    }
}
