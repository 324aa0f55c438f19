// Stand-in game server for the online battles: TCP on 127.0.0.1, one JSON object a line, as the client
// replacement in stubs/Sfs2X speaks it (the wire format is written out at the top of stubs/Sfs2X/SmartFox.cs).
// One zone: accounts (in memory, for one run), the room "Lobby", battle rooms, room variables, chat, and the
// extension commands the game sends, passed between the two players of a room. No game rules of its own.
// Usage: dotnet run --project stubs/SmartFoxServer [port]   (default 9933; 0 takes a free port)
// It prints one line per connection, login and room event, the first being "listening on 127.0.0.1:<port>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Sfs2X.Entities.Data;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 9933;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: SmartFoxServer [port]");
                return 2;
            }
            new Server().Run(port);
            return 0;
        }
    }

    internal sealed class Session
    {
        public Session(TcpClient client, int connection)
        {
            Client = client;
            Connection = connection;
            Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
        }

        public readonly TcpClient Client;
        public readonly int Connection;
        private readonly StreamWriter Writer;
        public int Id;          // 0 until logged in
        public string Name;
        public int Priv;        // 0 = guest
        public bool Dropped;
        public readonly List<RoomState> Joined = new List<RoomState>();  // in the order joined

        public bool LoggedIn { get { return Id != 0; } }

        public void Send(string line)
        {
            try { Writer.WriteLine(line); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Client.Dispose();   // the reading thread then drops the session
            }
        }
    }

    internal sealed class Variable
    {
        public string Name;
        public object Value;    // null: removed
        public bool Persistent;
        public int Owner;       // user id; 0 = set by the server
    }

    internal sealed class RoomState
    {
        public int Id;
        public string Name;
        public string Password = "";
        public int MaxUsers;
        public bool Static;
        public readonly List<Session> Users = new List<Session>();   // in the order joined
        public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>();
        // From the room's "i" command.
        public bool HasInit;
        public string Levels = "";
        public int Rank;
        public int MaxLevel;
        // The battle: each player's latest team until both are in, and each player's move queues by turn.
        public readonly Dictionary<int, SFSObject> Teams = new Dictionary<int, SFSObject>();
        public readonly Dictionary<int, Queue<ISFSArray>> Moves = new Dictionary<int, Queue<ISFSArray>>();
    }

    internal sealed class Server
    {
        private const int RandomsCount = 100;

        private readonly object gate = new object();   // every handler runs under it
        private readonly Dictionary<string, string> accounts = new Dictionary<string, string>(StringComparer.Ordinal); // name -> password hash
        private readonly List<Session> sessions = new List<Session>();
        private readonly List<RoomState> rooms = new List<RoomState>();
        private readonly RoomState lobby;
        private readonly Random random = new Random();
        private int nextUser = 1, nextRoom = 1, nextConnection = 1;

        public Server()
        {
            lobby = new RoomState { Id = nextRoom++, Name = "Lobby", MaxUsers = 1000, Static = true };
            rooms.Add(lobby);
        }

        public void Run(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Log("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                Session s;
                lock (gate)
                {
                    s = new Session(client, nextConnection++);
                    sessions.Add(s);
                    Log("connection #" + s.Connection + " opened");
                }
                new Thread(() => Serve(s)) { IsBackground = true, Name = "connection #" + s.Connection }.Start();
            }
        }

        private void Serve(Session s)
        {
            try
            {
                StreamReader reader = new StreamReader(s.Client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                    if (line.Length > 0) lock (gate) Handle(s, line);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is InvalidOperationException)
            {
            }
            lock (gate) Drop(s, "closed");
        }

        private void Handle(Session s, string line)
        {
            if (s.Dropped) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(line))
                {
                    JsonElement m = doc.RootElement;
                    string op = m.GetProperty("op").GetString();
                    if (op == "login")
                        Login(s, m);
                    else if (!s.LoggedIn)
                        Log("connection #" + s.Connection + " is not logged in; ignored: " + op);
                    else if (op == "join")
                        Join(s, m);
                    else if (op == "create")
                        Create(s, m);
                    else if (op == "extension")
                        Extension(s, m);
                    else if (op == "setRoomVariables")
                        SetVariables(s, m);
                    else if (op == "publicMessage")
                        PublicMessage(s, m);
                    else
                        Log("connection #" + s.Connection + ": unknown op " + op);
                }
            }
            catch (Exception e)
            {
                Log("connection #" + s.Connection + ": bad message (" + e.GetType().Name + ": " + e.Message + "): " + line);
            }
        }

        // ---- login and accounts ----

        private void Login(Session s, JsonElement m)
        {
            string name = m.GetProperty("user").GetString() ?? "";
            string pass = m.GetProperty("pass").GetString() ?? "";
            // The zone name is only echoed back in the login reply, so a login to any zone name
            // succeeds, whereas SmartFoxServer 2X refuses a login to a zone it has not configured.
            string zone = m.GetProperty("zone").GetString() ?? "";
            string error = null;
            int code = 0;
            if (s.LoggedIn) { error = "Already logged in"; code = 6; }
            else if (name.Length > 0 && !accounts.TryGetValue(name, out string hash)) { error = "Unknown user"; code = 2; }
            else if (name.Length > 0 && !string.Equals(accounts[name], pass, StringComparison.OrdinalIgnoreCase)) { error = "Wrong password"; code = 3; }
            if (error != null)
            {
                Log("login refused on connection #" + s.Connection + " for \"" + name + "\": " + error);
                s.Send(Msg("loginError", w => { w.WriteString("errorMessage", error); w.WriteNumber("errorCode", code); }));
                return;
            }
            // The same account logging in again (the game reconnects after making one) replaces the old session.
            Session old = name.Length > 0 ? sessions.Find(o => o.LoggedIn && o.Name == name) : null;
            if (old != null) Drop(old, "replaced by a new login");
            s.Id = nextUser++;
            s.Name = name.Length > 0 ? name : "Guest#" + s.Id;
            s.Priv = name.Length > 0 ? 1 : 0;
            Log("login on connection #" + s.Connection + ": " + s.Name + " (user " + s.Id + (s.Priv == 0 ? ", guest" : "") + ", zone \"" + zone + "\")");
            s.Send(Msg("login", w =>
            {
                w.WritePropertyName("user");
                WriteUser(w, s);
                w.WriteString("zone", zone);
                w.WriteStartArray("rooms");
                foreach (RoomState r in rooms) WriteRoom(w, r, false);
                w.WriteEndArray();
            }));
        }

        // acc_new {username, password (hash)[, email]} -> newacc_res {error: 0 ok, 1 name in use, 2 missing, errorMsg}
        private void NewAccount(Session s, SFSObject p)
        {
            string name = p.GetUtfString("username") ?? "";
            string pass = p.GetUtfString("password") ?? "";
            int error = 0;
            string message = "";
            if (name.Length == 0 || pass.Length == 0) { error = 2; message = "Name and password needed"; }
            else if (accounts.TryGetValue(name, out string hash) && !string.Equals(hash, pass, StringComparison.OrdinalIgnoreCase)) { error = 1; message = "Name in use"; }
            else accounts[name] = pass;
            Log("account \"" + name + "\" asked by " + s.Name + ": " + (error == 0 ? "made" : message));
            SFSObject reply = new SFSObject();
            reply.PutInt("error", error);
            reply.PutUtfString("errorMsg", message);
            Reply(s, "newacc_res", null, reply);
        }

        private void Drop(Session s, string why)
        {
            if (s.Dropped) return;
            s.Dropped = true;
            sessions.Remove(s);
            if (s.LoggedIn)
            {
                foreach (RoomState r in s.Joined.ToArray()) Leave(s, r, false);
                PushLobby();
            }
            Log("connection #" + s.Connection + " " + why + (s.LoggedIn ? " (" + s.Name + " gone)" : ""));
            s.Client.Dispose();
        }

        // ---- rooms ----

        private RoomState FindRoom(int id) { return rooms.Find(r => r.Id == id); }

        private void Join(Session s, JsonElement m)
        {
            RoomState target = m.TryGetProperty("name", out JsonElement n)
                ? rooms.Find(r => r.Name == n.GetString())
                : FindRoom(m.GetProperty("id").GetInt32());
            string pass = m.GetProperty("pass").GetString() ?? "";
            JsonElement leave = m.GetProperty("leave");
            string error = null;
            int code = 0;
            if (target == null) { error = "Room not found"; code = 19; }
            else if (target.Users.Contains(s)) { error = "Already joined"; code = 21; }
            else if (target.Password.Length > 0 && pass != target.Password) { error = "Incorrect Password"; code = 22; }
            else if (target.Users.Count >= target.MaxUsers) { error = "Room full"; code = 20; }
            if (error != null)
            {
                Log(s.Name + " could not join room " + (target != null ? target.Name : n.ValueKind == JsonValueKind.String ? n.GetString() : "?") + ": " + error);
                s.Send(Msg("roomJoinError", w =>
                {
                    w.WriteNumber("room", target != null ? target.Id : -1);
                    w.WriteString("errorMessage", error);
                    w.WriteNumber("errorCode", code);
                }));
                return;
            }
            MoveTo(s, target, leave.ValueKind == JsonValueKind.Null ? s.Joined.LastOrDefault() : FindRoom(leave.GetInt32()));
        }

        private void Create(Session s, JsonElement m)
        {
            string name = m.GetProperty("name").GetString() ?? "";
            if (name.Length == 0 || rooms.Exists(r => r.Name == name))
            {
                string error = name.Length == 0 ? "Room name missing" : "Room name in use";
                Log(s.Name + " could not create room \"" + name + "\": " + error);
                s.Send(Msg("roomCreationError", w => { w.WriteString("errorMessage", error); w.WriteNumber("errorCode", 12); }));
                return;
            }
            // The extension id and class name go only into the log line. SmartFoxServer 2X would
            // load that extension for the room, but here every command is handled by this server's
            // own switch in Extension.
            string extension = m.TryGetProperty("extension", out JsonElement e)
                ? ", extension " + e.GetProperty("id").GetString() + "/" + e.GetProperty("className").GetString() : "";
            RoomState room = NewRoom(name, m.GetProperty("pass").GetString() ?? "", m.GetProperty("maxUsers").GetInt32(), s, extension);
            if (m.GetProperty("autoJoin").GetBoolean()) MoveTo(s, room, FindRoom(m.GetProperty("leave").GetInt32()));
            else PushLobby();
        }

        private RoomState NewRoom(string name, string password, int maxUsers, Session by, string extension)
        {
            RoomState room = new RoomState { Id = nextRoom++, Name = name, Password = password, MaxUsers = Math.Max(1, maxUsers) };
            rooms.Add(room);
            Log("room " + name + " (id " + room.Id + ") created by " + by.Name + " (max users " + room.MaxUsers + (password.Length > 0 ? ", password" : "") + extension + ")");
            Broadcast(Msg("roomAdd", w => { w.WritePropertyName("room"); WriteRoom(w, room, false); }));
            return room;
        }

        // Leaves `leave` (if the user is in it) and joins `target`, then refreshes the lobby's list.
        private void MoveTo(Session s, RoomState target, RoomState leave)
        {
            if (leave != null && leave != target && s.Joined.Contains(leave)) Leave(s, leave, true);
            target.Users.Add(s);
            s.Joined.Add(target);
            Log(s.Name + " joined room " + target.Name + " (" + target.Users.Count + "/" + target.MaxUsers + ")");
            s.Send(Msg("roomJoin", w => { w.WritePropertyName("room"); WriteRoom(w, target, true); }));
            string enter = Msg("userEnterRoom", w => { w.WriteNumber("room", target.Id); w.WritePropertyName("user"); WriteUser(w, s); });
            foreach (Session o in target.Users) if (o != s) o.Send(enter);
            Broadcast(UserCount(target));
            PushLobby();
        }

        private void Leave(Session s, RoomState room, bool tellUser)
        {
            room.Users.Remove(s);
            s.Joined.Remove(room);
            room.Teams.Remove(s.Id);
            room.Moves.Remove(s.Id);
            Log(s.Name + " left room " + room.Name);
            string exit = Msg("userExitRoom", w => { w.WriteNumber("room", room.Id); w.WritePropertyName("user"); WriteUser(w, s); });
            if (tellUser) s.Send(exit);
            foreach (Session o in room.Users) o.Send(exit);
            if (!room.Static && room.Users.Count == 0)
            {
                rooms.Remove(room);
                Log("room " + room.Name + " (id " + room.Id + ") removed");
                Broadcast(Msg("roomRemove", w => w.WriteNumber("room", room.Id)));
                return;
            }
            // The user's Accept<id> variable, and any non-persistent one the user set, go with the user.
            List<Variable> gone = room.Vars.Values.Where(v => v.Name == "Accept" + s.Id || (v.Owner == s.Id && !v.Persistent)).ToList();
            foreach (Variable v in gone) v.Value = null;
            UpdateVariables(room, gone);
            Broadcast(UserCount(room));
        }

        private string UserCount(RoomState room)
        {
            // Only players are counted, since rooms here have no spectator slots. SmartFoxServer
            // 2X rooms can also hold spectators, and it sends their count along with the user
            // count.
            return Msg("userCountChange", w => { w.WriteNumber("room", room.Id); w.WriteNumber("uCount", room.Users.Count); });
        }

        // The lobby's list of battle rooms: r {r: [{id, l: levels, r: user count}]}, to everyone in the Lobby.
        private void PushLobby()
        {
            if (lobby.Users.Count == 0) return;
            SFSArray list = new SFSArray();
            foreach (RoomState r in rooms)
            {
                if (r.Static) continue;
                SFSObject row = new SFSObject();
                row.PutInt("id", r.Id);
                row.PutUtfString("l", r.Levels);
                row.PutInt("r", r.Users.Count);
                list.AddSFSObject(row);
            }
            SFSObject p = new SFSObject();
            p.PutSFSArray("r", list);
            foreach (Session u in lobby.Users) Reply(u, "r", lobby, p);
        }

        // ---- room variables and chat ----

        private RoomState RoomOf(Session s, JsonElement m)
        {
            JsonElement id = m.GetProperty("room");
            RoomState room = id.ValueKind == JsonValueKind.Null ? s.Joined.LastOrDefault() : FindRoom(id.GetInt32());
            return room != null && room.Users.Contains(s) ? room : null;
        }

        private void SetVariables(Session s, JsonElement m)
        {
            RoomState room = RoomOf(s, m);
            if (room == null)
            {
                Log(s.Name + " set variables outside a room it is in; ignored");
                return;
            }
            List<Variable> changes = new List<Variable>();
            foreach (JsonElement v in m.GetProperty("vars").EnumerateArray())
                changes.Add(new Variable
                {
                    Name = v.GetProperty("name").GetString(),
                    Value = SFSObject.ReadValue(v.GetProperty("value")),
                    Persistent = v.GetProperty("persistent").GetBoolean(),
                    Owner = s.Id,
                });
            Log(s.Name + " set in room " + room.Name + ": " + string.Join(", ", changes.Select(c => c.Name + "=" + (c.Value ?? "null"))));
            UpdateVariables(room, changes);
        }

        // Applies the changes (a null value removes) and sends them to every logged user; the client raises
        // ROOM_VARIABLES_UPDATE for the rooms it is in.
        private void UpdateVariables(RoomState room, List<Variable> changes)
        {
            if (changes.Count == 0) return;
            foreach (Variable v in changes)
            {
                if (v.Value == null) room.Vars.Remove(v.Name);
                else room.Vars[v.Name] = v;
            }
            Broadcast(Msg("roomVariablesUpdate", w =>
            {
                w.WriteNumber("room", room.Id);
                w.WriteStartArray("vars");
                foreach (Variable v in changes) WriteVariable(w, v);
                w.WriteEndArray();
            }));
        }

        private void PublicMessage(Session s, JsonElement m)
        {
            RoomState room = RoomOf(s, m);
            string text = m.GetProperty("message").GetString() ?? "";
            if (room == null)
            {
                Log(s.Name + " sent a message outside a room; ignored");
                return;
            }
            Log("chat in room " + room.Name + ": " + s.Name + ": " + text);
            string line = Msg("publicMessage", w =>
            {
                w.WriteNumber("room", room.Id);
                w.WritePropertyName("sender");
                WriteUser(w, s);
                w.WriteString("message", text);
            });
            foreach (Session u in room.Users) u.Send(line);
        }

        // ---- extension commands ----

        private void Extension(Session s, JsonElement m)
        {
            string cmd = m.GetProperty("cmd").GetString();
            int roomId = m.GetProperty("room").GetInt32();
            SFSObject p = SFSObject.Read(m.GetProperty("params"));
            RoomState room = roomId >= 0 ? FindRoom(roomId) : null;
            if (roomId >= 0 && (room == null || !room.Users.Contains(s)))
            {
                Log(s.Name + " sent " + cmd + " to room " + roomId + ", which it is not in; ignored");
                return;
            }
            switch (cmd)
            {
                case "acc_new": NewAccount(s, p); break;
                case "find_battle": FindBattle(s, p); break;
                case "i": RoomInit(s, room, p); break;
                case "a_team": Team(s, room ?? s.Joined.LastOrDefault(r => !r.Static), p); break;
                case "mq": MoveQueue(s, room ?? s.Joined.LastOrDefault(r => !r.Static), p); break;
                default: Log(s.Name + " sent an unknown command " + cmd + "; ignored"); break;
            }
        }

        // i {l: levels, r: rank (0 = unranked), max: highest level}: kept on the room and set as its variables
        // rank (int), max (int) and l (string). At zone level (the game sends it so when in no battle room) it is ignored,
        // and so it is unless the sender is the room's only user (the game also sends it when some other room drops to one).
        private void RoomInit(Session s, RoomState room, SFSObject p)
        {
            if (room == null || room.Static)
            {
                Log(s.Name + " sent i outside a battle room; ignored");
                return;
            }
            if (room.Users.Count != 1 || !room.Users.Contains(s))
            {
                Log(s.Name + " sent i in room " + room.Name + ", where it is not the only user; ignored");
                return;
            }
            room.HasInit = true;
            room.Levels = p.GetUtfString("l") ?? "";
            room.Rank = p.ContainsKey("r") ? p.GetInt("r") : 0;
            room.MaxLevel = p.ContainsKey("max") ? p.GetInt("max") : 0;
            Log(s.Name + " set up room " + room.Name + ": levels \"" + room.Levels + "\", rank " + room.Rank + ", max " + room.MaxLevel);
            List<Variable> changes = new List<Variable>();
            foreach (Variable v in new[]
            {
                new Variable { Name = "rank", Value = room.Rank, Persistent = true },
                new Variable { Name = "max", Value = room.MaxLevel, Persistent = true },
                new Variable { Name = "l", Value = room.Levels, Persistent = true },
            })
                if (!room.Vars.TryGetValue(v.Name, out Variable old) || !Equals(old.Value, v.Value)) changes.Add(v);
            UpdateVariables(room, changes);
            PushLobby();
        }

        // find_battle {maxLevel}: joins the open public room (one player waiting) whose max level is within 4,
        // or one not set up yet; otherwise makes one for two. The user leaves the Lobby.
        private void FindBattle(Session s, SFSObject p)
        {
            int level = p.ContainsKey("maxLevel") ? p.GetInt("maxLevel") : 0;
            RoomState best = null;
            int bestDiff = int.MaxValue;
            foreach (RoomState r in rooms)
            {
                if (r.Static || r.Password.Length > 0 || r.Users.Count != 1 || r.Users.Count >= r.MaxUsers || r.Users.Contains(s)) continue;
                int diff = r.HasInit ? Math.Abs(r.MaxLevel - level) : 0;
                if (diff < 5 && diff < bestDiff) { best = r; bestDiff = diff; }
            }
            Log(s.Name + " looks for a battle (max level " + level + "): " + (best != null ? "room " + best.Name : "none open"));
            if (best == null)
            {
                string name = "B" + (s.Name + " Battle");
                if (name.Length > 19) name = name.Substring(0, 19);
                string unique = name;
                for (int i = 2; rooms.Exists(r => r.Name == unique); i++) unique = name + " " + i;
                best = NewRoom(unique, "", 2, s, "");
            }
            MoveTo(s, best, s.Joined.Contains(lobby) ? lobby : null);
        }

        // a_team {id, name, monsters}: the latest per player; once every player of the room (two or more) has
        // sent one, both get bat_randoms {r: 100 floats in [0,1)} and then battle_data {arr: [teams]}.
        private void Team(Session s, RoomState room, SFSObject team)
        {
            if (room == null || room.Static)
            {
                Log(s.Name + " sent a_team outside a battle room; ignored");
                return;
            }
            if (!team.ContainsKey("id")) team.PutInt("id", s.Id);
            room.Teams[s.Id] = team;
            bool ready = room.Users.Count >= 2 && room.Users.All(u => room.Teams.ContainsKey(u.Id));
            Log(s.Name + " sent a team in room " + room.Name + (ready ? "; the battle starts" : "; waiting for the other"));
            if (!ready) return;
            SFSArray randoms = new SFSArray();
            for (int i = 0; i < RandomsCount; i++) randoms.AddFloat(random.Next(1 << 24) / (float)(1 << 24));
            SFSObject r = new SFSObject();
            r.PutSFSArray("r", randoms);
            SFSArray teams = new SFSArray();
            foreach (Session u in room.Users) teams.AddSFSObject(room.Teams[u.Id]);
            SFSObject data = new SFSObject();
            data.PutSFSArray("arr", teams);
            room.Teams.Clear();
            room.Moves.Clear();
            foreach (Session u in room.Users) Reply(u, "bat_randoms", room, r);
            foreach (Session u in room.Users) Reply(u, "battle_data", room, data);
        }

        // mq {id, arr}: one queue per player per turn; once every player of the room has one for the turn, all
        // get {id: sender, arr: [{id: user, arr: moves}, ...]}.
        private void MoveQueue(Session s, RoomState room, SFSObject p)
        {
            if (room == null || room.Static)
            {
                Log(s.Name + " sent mq outside a battle room; ignored");
                return;
            }
            if (!room.Moves.TryGetValue(s.Id, out Queue<ISFSArray> queue)) room.Moves[s.Id] = queue = new Queue<ISFSArray>();
            queue.Enqueue(p.GetSFSArray("arr") ?? new SFSArray());
            bool ready = room.Users.Count >= 2 && room.Users.All(u => room.Moves.TryGetValue(u.Id, out Queue<ISFSArray> q) && q.Count > 0);
            Log(s.Name + " sent moves in room " + room.Name + (ready ? "; the turn goes to both" : "; waiting for the other"));
            if (!ready) return;
            SFSArray all = new SFSArray();
            foreach (Session u in room.Users)
            {
                SFSObject entry = new SFSObject();
                entry.PutInt("id", u.Id);
                entry.PutSFSArray("arr", room.Moves[u.Id].Dequeue());
                all.AddSFSObject(entry);
            }
            SFSObject turn = new SFSObject();
            turn.PutInt("id", s.Id);
            turn.PutSFSArray("arr", all);
            foreach (Session u in room.Users) Reply(u, "mq", room, turn);
        }

        // ---- writing ----

        private void Reply(Session u, string cmd, RoomState room, SFSObject p)
        {
            u.Send(Msg("extensionResponse", w =>
            {
                w.WriteString("cmd", cmd);
                w.WriteNumber("room", room != null ? room.Id : -1);
                w.WritePropertyName("params");
                w.WriteRawValue(p.ToJson());
            }));
        }

        private void Broadcast(string line)
        {
            foreach (Session s in sessions.ToArray()) if (s.LoggedIn) s.Send(line);
        }

        /// <summary>
        /// Each server message is one JSON text line naming its event under "ev", whereas
        /// SmartFoxServer 2X sends its messages to clients in its own binary packet format.
        /// </summary>
        private static string Msg(string ev, Action<Utf8JsonWriter> body)
        {
            return SFSObject.Write(w =>
            {
                w.WriteStartObject();
                w.WriteString("ev", ev);
                body(w);
                w.WriteEndObject();
            });
        }

        private static void WriteUser(Utf8JsonWriter w, Session s)
        {
            w.WriteStartObject();
            w.WriteNumber("id", s.Id);
            w.WriteString("name", s.Name);
            w.WriteNumber("priv", s.Priv);
            w.WriteEndObject();
        }

        private static void WriteRoom(Utf8JsonWriter w, RoomState r, bool withUsers)
        {
            w.WriteStartObject();
            w.WriteNumber("id", r.Id);
            w.WriteString("name", r.Name);
            w.WriteNumber("maxUsers", r.MaxUsers);
            w.WriteBoolean("password", r.Password.Length > 0);
            w.WriteNumber("uCount", r.Users.Count);
            w.WriteStartArray("vars");
            foreach (Variable v in r.Vars.Values) WriteVariable(w, v);
            w.WriteEndArray();
            if (withUsers)
            {
                w.WriteStartArray("users");
                foreach (Session u in r.Users) WriteUser(w, u);
                w.WriteEndArray();
            }
            w.WriteEndObject();
        }

        private static void WriteVariable(Utf8JsonWriter w, Variable v)
        {
            w.WriteStartObject();
            w.WriteString("name", v.Name);
            w.WriteBoolean("persistent", v.Persistent);
            w.WritePropertyName("value");
            SFSObject.WriteValue(w, v.Value);
            w.WriteEndObject();
        }

        private static void Log(string line)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + line);
        }
    }
}
