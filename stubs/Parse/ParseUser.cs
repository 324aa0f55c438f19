// Part of the cloud service stand-in (Parse), written from the game's callers: ParseUser (sign up, log in, CurrentUser, password reset).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Parse
{
    // A row of the class "_User" with the fields "username", "email" and "passwordHash" (SHA-256 hex of the
    // password; the password itself is never kept). Tasks complete at once; failures are faulted with a ParseException.
    public class ParseUser : ParseObject
    {
        internal const string UserClass = "_User";
        static volatile ParseUser current;

        public ParseUser() : base(UserClass) { }

        public string Username { get => Text("username"); set => this["username"] = value; }
        public string Email { get => Text("email"); set => this["email"] = value; }
        public string Password
        {
            set { if (string.IsNullOrEmpty(value)) fields.Remove("passwordHash"); else this["passwordHash"] = Hash(value); }
        }

        // The user last signed up or logged in by this process.
        public static ParseUser CurrentUser => current;

        string Text(string key) => ContainsKey(key) ? this[key] as string : null;

        static string Hash(string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password))).ToLowerInvariant();

        static bool SameEmail(object a, string b) => a is string s && string.Equals(s, b, StringComparison.OrdinalIgnoreCase);

        // Fails when the username is empty or taken, the password empty, or the e-mail (if any) taken.
        public Task SignUpAsync()
        {
            try
            {
                string name = Username, email = Email;
                if (string.IsNullOrEmpty(name)) throw new ParseException("Cannot sign up a user with an empty name.");
                if (!ContainsKey("passwordHash")) throw new ParseException("Cannot sign up a user with an empty password.");
                var snapshot = new System.Collections.Generic.Dictionary<string, object>(fields);
                ObjectId = ParseStore.Update(UserClass, records =>
                {
                    foreach (var r in records)
                    {
                        if (Equals(r.fields.TryGetValue("username", out var n) ? n : null, name))
                            throw new ParseException(ParseException.ErrorCode.UsernameTaken, "Username " + name + " is already taken.");
                        if (!string.IsNullOrEmpty(email) && SameEmail(r.fields.TryGetValue("email", out var e) ? e : null, email))
                            throw new ParseException(ParseException.ErrorCode.EmailTaken, "Email " + email + " is already taken.");
                    }
                    string id = ParseStore.NewId(records);
                    records.Add(new ParseStore.Record { objectId = id, fields = snapshot });
                    return id;
                });
                current = this;
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }

        // Fails on an unknown user or a wrong password; otherwise the stored user becomes CurrentUser.
        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            try
            {
                if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) throw new ParseException("Invalid username/password.");
                string hash = Hash(password);
                var r = ParseStore.Read(UserClass).Find(x =>
                    Equals(x.fields.TryGetValue("username", out var n) ? n : null, username) &&
                    Equals(x.fields.TryGetValue("passwordHash", out var h) ? h : null, hash));
                if (r == null) throw new ParseException("Invalid username/password.");
                var user = (ParseUser)FromRecord(UserClass, r);
                current = user;
                return Task.FromResult(user);
            }
            catch (Exception e) { return Task.FromException<ParseUser>(e); }
        }

        // Nothing is sent: a known e-mail succeeds and the request is logged; an unknown one fails.
        public static Task RequestPasswordResetAsync(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email) || !ParseStore.Read(UserClass).Exists(x => SameEmail(x.fields.TryGetValue("email", out var e) ? e : null, email)))
                    throw new ParseException("No user found with email " + email + ".");
                UnityEngine.Debug.Log("Parse: password reset requested for " + email + " (nothing is sent)");
                return Task.CompletedTask;
            }
            catch (Exception e) { return Task.FromException(e); }
        }
    }
}
