// Part of the cloud service stand-in (Parse), written from the game's callers: ParseQuery, an immutable query on one class.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    // Each Where*/OrderBy* gives a new query. FindAsync reads the class's file and completes at once;
    // its result is a ReadOnlyCollection<T>.
    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        readonly (string key, int op, object value)[] conditions; // op: 0 equal, 1 greater than, -1 less than
        readonly string orderKey;
        readonly bool descending;

        internal ParseQuery(string className) : this(className, new (string, int, object)[0], null, false) { }

        ParseQuery(string className, (string, int, object)[] conditions, string orderKey, bool descending)
        {
            this.className = className;
            this.conditions = conditions;
            this.orderKey = orderKey;
            this.descending = descending;
        }

        ParseQuery<T> Where(string key, int op, object value) =>
            new ParseQuery<T>(className, conditions.Append((key, op, value)).ToArray(), orderKey, descending);

        public ParseQuery<T> WhereEqualTo(string key, object value) => Where(key, 0, value);
        public ParseQuery<T> WhereGreaterThan(string key, object value) => Where(key, 1, value);
        public ParseQuery<T> WhereLessThan(string key, object value) => Where(key, -1, value);
        public ParseQuery<T> OrderBy(string key) => new ParseQuery<T>(className, conditions, key, false);
        public ParseQuery<T> OrderByDescending(string key) => new ParseQuery<T>(className, conditions, key, true);

        public Task<IEnumerable<T>> FindAsync()
        {
            try
            {
                IEnumerable<ParseStore.Record> found = ParseStore.Read(className).Where(r => conditions.All(c => Matches(r, c)));
                if (orderKey != null)
                    found = descending ? found.OrderByDescending(r => Field(r, orderKey), ValueOrder.Instance)
                        : found.OrderBy(r => Field(r, orderKey), ValueOrder.Instance);
                var list = found.Select(r => (T)ParseObject.FromRecord(className, r)).ToList();
                return Task.FromResult<IEnumerable<T>>(new ReadOnlyCollection<T>(list));
            }
            catch (Exception e) { return Task.FromException<IEnumerable<T>>(e); }
        }

        static object Field(ParseStore.Record r, string key) => r.fields.TryGetValue(key, out var v) ? v : null;

        // Equality compares numbers by value; greater/less compare numbers only (a row without a number never matches).
        static bool Matches(ParseStore.Record r, (string key, int op, object value) c)
        {
            object v = Field(r, c.key);
            bool numbers = ParseStore.IsNumber(v) && ParseStore.IsNumber(c.value);
            if (c.op == 0) return numbers ? Convert.ToDouble(v) == Convert.ToDouble(c.value) : Equals(v, c.value);
            return numbers && Math.Sign(Convert.ToDouble(v).CompareTo(Convert.ToDouble(c.value))) == c.op;
        }

        // Missing values first, then numbers by value, then strings (ordinal), then anything else by its text.
        sealed class ValueOrder : IComparer<object>
        {
            internal static readonly ValueOrder Instance = new ValueOrder();

            static int Rank(object v) => v == null ? 0 : ParseStore.IsNumber(v) ? 1 : v is string ? 2 : 3;

            public int Compare(object a, object b)
            {
                int ra = Rank(a), rb = Rank(b);
                if (ra != rb) return ra.CompareTo(rb);
                switch (ra)
                {
                    case 0: return 0;
                    case 1: return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                    default: return string.CompareOrdinal(Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture),
                        Convert.ToString(b, System.Globalization.CultureInfo.InvariantCulture));
                }
            }
        }
    }
}
