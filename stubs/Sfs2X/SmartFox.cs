// Part of the Sfs2X client replacement, written from the game's callers: the client. It speaks to
// stubs/SmartFoxServer over TCP, one JSON object a line (UTF-8). A background thread reads the lines and
// queues them; ProcessEvents (the game calls it from FixedUpdate) applies them to the client's view of the
// zone (rooms, joined rooms, users, room variables) and raises the events on the caller's thread.
//
// Wire format. Values of SFSObjects and variables use SFSObject's JSON form ({"t":"int","v":5} ...).
//   user  U = {"id":int,"name":str,"priv":int (0 = guest)}
//   room  R = {"id":int,"name":str,"maxUsers":int,"password":bool,"uCount":int,"vars":[V...],"users":[U...] (joins only)}
//   var   V = {"name":str,"persistent":bool,"value":{"t":..,"v":..}}  (t "null": the variable is removed)
// client -> server ("op"):
//   login {user, pass, zone} | join {id | name, pass, leave: int | null (= the room joined last), -1 = none}
//   create {name, pass, maxUsers, extension?: {id, className}, autoJoin, leave: int (-1 = none)}
//   extension {cmd, room: int (-1 = zone), params: SFSObject} | setRoomVariables {room: int | null, vars: [V]}
//   publicMessage {room: null, message}
// server -> client ("ev", named as the SFSEvent constants):
//   login {user: U, zone, rooms: [R]} | loginError {errorMessage, errorCode} | roomAdd {room: R}
//   roomRemove {room: id} | roomJoin {room: R} | roomJoinError {room: id or -1, errorMessage, errorCode}
//   roomCreationError {errorMessage, errorCode} | userEnterRoom {room: id, user: U} | userExitRoom {room: id, user: U}
//   userCountChange {room: id, uCount} | roomVariablesUpdate {room: id, vars: [V]}
//   publicMessage {room: id, sender: U, message} | extensionResponse {cmd, room: id or -1, params: SFSObject}
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public class SmartFox
    {
        private const int ConnectTimeoutMs = 5000;

        private readonly bool debug;
        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        // Server lines (string) and events made here (BaseEvent), in arrival order.
        private readonly ConcurrentQueue<object> queue = new ConcurrentQueue<object>();
        private readonly object socketLock = new object();
        private TcpClient socket;
        private StreamWriter writer;
        private volatile bool connected;
        private ConfigData config;

        // The client's view of the zone, changed only inside ProcessEvents.
        private readonly SortedDictionary<int, SFSRoom> rooms = new SortedDictionary<int, SFSRoom>();
        private readonly List<SFSRoom> joined = new List<SFSRoom>();
        private readonly Dictionary<int, SFSUser> users = new Dictionary<int, SFSUser>();

        public SmartFox(bool debug) { this.debug = debug; }

        public bool IsConnected { get { return connected; } }

        // Null until LOGIN has been processed.
        public User MySelf { get; private set; }

        // Every room of the zone ("Lobby" and the battle rooms), by id.
        public List<Room> RoomList { get { return new List<Room>(rooms.Values); } }

        // The rooms the user is in, in the order joined.
        public List<Room> JoinedRooms { get { return new List<Room>(joined); } }

        internal string ConfigZone { get { return config?.Zone; } }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out List<EventListenerDelegate> list))
                listeners[eventType] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }

        public void RemoveAllEventListeners() { listeners.Clear(); }

        // Connects at once; CONNECTION (success true or false) is raised by the next ProcessEvents.
        public void Connect(ConfigData cfg)
        {
            if (cfg == null) throw new ArgumentNullException(nameof(cfg));
            if (connected) Lost(socket, null);
            config = cfg;
            TcpClient client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(cfg.Host, cfg.Port).Wait(ConnectTimeoutMs))
                    throw new TimeoutException("no answer in " + ConnectTimeoutMs + " ms");
            }
            catch (Exception e)
            {
                client.Dispose();
                string why = (e is AggregateException a ? a.GetBaseException() : e).Message;
                Log("connection to " + cfg.Host + ":" + cfg.Port + " failed: " + why);
                Enqueue(SFSEvent.CONNECTION, "success", false, "errorMessage", why);
                return;
            }
            client.NoDelay = true;
            lock (socketLock)
            {
                socket = client;
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                connected = true;
            }
            Enqueue(SFSEvent.CONNECTION, "success", true);
            new Thread(() => ReadLoop(client)) { IsBackground = true, Name = "SmartFox reader" }.Start();
        }

        // Closes the connection; CONNECTION_LOST (reason "manual") follows in ProcessEvents.
        public void Disconnect() { Lost(socket, "manual"); }

        // Drops the connection at once, as if the network had gone.
        public void KillConnection() { Lost(socket, "unknown"); }

        public void Send(IRequest request)
        {
            if (!(request is IWireRequest wire)) throw new ArgumentException("not a request of this client: " + request);
            string line = SFSObject.Write(w => wire.Write(w, this));
            TcpClient current;
            lock (socketLock)
            {
                current = socket;
                if (writer == null)
                {
                    Log("not connected, dropped: " + line);
                    return;
                }
                Log(">> " + line);
                try
                {
                    writer.WriteLine(line);
                    return;
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
                {
                    Enqueue(SFSEvent.SOCKET_ERROR, "errorMessage", e.Message);
                }
            }
            Lost(current, "unknown");
        }

        // Raises, on the caller's thread, the events that were queued when the call began.
        public void ProcessEvents()
        {
            int count = queue.Count;
            for (int i = 0; i < count && queue.TryDequeue(out object item); i++)
            {
                BaseEvent evt = item as BaseEvent;
                if (evt == null)
                {
                    Log("<< " + item);
                    try { evt = Apply((string)item); }
                    catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
                    {
                        Log("bad message from the server: " + e.Message);
                    }
                }
                else if (evt.Type == SFSEvent.CONNECTION_LOST)
                {
                    MySelf = null;
                    rooms.Clear();
                    joined.Clear();
                    users.Clear();
                }
                if (evt != null && listeners.TryGetValue(evt.Type, out List<EventListenerDelegate> list))
                    foreach (EventListenerDelegate listener in list.ToArray()) listener(evt);
            }
        }

        private void ReadLoop(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                string line;
                while ((line = reader.ReadLine()) != null)
                    if (line.Length > 0) queue.Enqueue(line);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException || e is InvalidOperationException)
            {
            }
            Lost(client, "unknown");
        }

        // Ends one connection once; reason null: no event (a new Connect replaces the connection).
        private void Lost(TcpClient client, string reason)
        {
            lock (socketLock)
            {
                if (client == null || client != socket) return;
                socket = null;
                writer = null;
                connected = false;
                client.Dispose();
            }
            if (reason != null)
            {
                Log("connection lost (" + reason + ")");
                Enqueue(SFSEvent.CONNECTION_LOST, "reason", reason);
            }
        }

        private void Enqueue(string type, params object[] keysAndValues)
        {
            queue.Enqueue(Event(type, keysAndValues));
        }

        private static SFSEvent Event(string type, params object[] keysAndValues)
        {
            Dictionary<string, object> args = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2) args[(string)keysAndValues[i]] = keysAndValues[i + 1];
            return new SFSEvent(type, args);
        }

        // Applies one server line to the view; returns the event to raise, or null.
        private BaseEvent Apply(string line)
        {
            using (JsonDocument doc = JsonDocument.Parse(line))
            {
                JsonElement m = doc.RootElement;
                string ev = m.GetProperty("ev").GetString();
                SFSRoom room;
                switch (ev)
                {
                    case SFSEvent.LOGIN:
                        rooms.Clear();
                        joined.Clear();
                        users.Clear();
                        MySelf = ReadUser(m.GetProperty("user"));
                        foreach (JsonElement r in m.GetProperty("rooms").EnumerateArray()) ReadRoom(r);
                        return Event(ev, "user", MySelf, "zone", m.GetProperty("zone").GetString(), "data", new SFSObject());
                    case SFSEvent.LOGIN_ERROR:
                    case SFSEvent.ROOM_CREATION_ERROR:
                        return Event(ev, "errorMessage", m.GetProperty("errorMessage").GetString(), "errorCode", (short)m.GetProperty("errorCode").GetInt32());
                    case SFSEvent.ROOM_ADD:
                        return Event(ev, "room", ReadRoom(m.GetProperty("room")));
                    case SFSEvent.ROOM_REMOVE:
                        if ((room = FindRoom(m)) == null) return null;
                        rooms.Remove(room.Id);
                        joined.Remove(room);
                        room.IsJoined = false;
                        return Event(ev, "room", room);
                    case SFSEvent.ROOM_JOIN:
                        room = ReadRoom(m.GetProperty("room"));
                        joined.Remove(room);
                        joined.Add(room);
                        room.IsJoined = true;
                        return Event(ev, "room", room);
                    case SFSEvent.ROOM_JOIN_ERROR:
                        return Event(ev, "errorMessage", m.GetProperty("errorMessage").GetString(), "errorCode", (short)m.GetProperty("errorCode").GetInt32(), "room", FindRoom(m));
                    case SFSEvent.USER_ENTER_ROOM:
                    case SFSEvent.USER_EXIT_ROOM:
                        if ((room = FindRoom(m)) == null) return null;
                        SFSUser user = ReadUser(m.GetProperty("user"));
                        if (ev == SFSEvent.USER_ENTER_ROOM) room.AddUser(user);
                        else if (user == MySelf)
                        {
                            joined.Remove(room);
                            room.IsJoined = false;
                            room.SetUsers(new User[0]);
                        }
                        else room.RemoveUser(user);
                        return Event(ev, "user", user, "room", room);
                    case SFSEvent.USER_COUNT_CHANGE:
                        if ((room = FindRoom(m)) == null) return null;
                        room.UserCount = m.GetProperty("uCount").GetInt32();
                        return Event(ev, "room", room, "uCount", room.UserCount, "sCount", 0);
                    case SFSEvent.ROOM_VARIABLES_UPDATE:
                        if ((room = FindRoom(m)) == null) return null;
                        List<string> changed = new List<string>();
                        foreach (JsonElement v in m.GetProperty("vars").EnumerateArray()) changed.Add(ReadVariable(room, v));
                        return room.IsJoined ? Event(ev, "room", room, "changedVars", changed) : null;
                    case SFSEvent.PUBLIC_MESSAGE:
                        return Event(ev, "room", FindRoom(m), "sender", ReadUser(m.GetProperty("sender")), "message", m.GetProperty("message").GetString());
                    case SFSEvent.EXTENSION_RESPONSE:
                        return Event(ev, "cmd", m.GetProperty("cmd").GetString(), "params", SFSObject.Read(m.GetProperty("params")), "sourceRoom", m.GetProperty("room").GetInt32());
                    default:
                        Log("unknown message from the server: " + ev);
                        return null;
                }
            }
        }

        private SFSRoom FindRoom(JsonElement m)
        {
            return rooms.TryGetValue(m.GetProperty("room").GetInt32(), out SFSRoom room) ? room : null;
        }

        // The same object for a user everywhere in the view; MySelf's name and privilege come from LOGIN.
        private SFSUser ReadUser(JsonElement u)
        {
            int id = u.GetProperty("id").GetInt32();
            if (!users.TryGetValue(id, out SFSUser user)) users[id] = user = new SFSUser(id, u.GetProperty("name").GetString());
            user.Name = u.GetProperty("name").GetString();
            user.PrivilegeId = u.GetProperty("priv").GetInt32();
            return user;
        }

        // Updates the room in place (the game keeps references to rooms) or adds it.
        private SFSRoom ReadRoom(JsonElement r)
        {
            int id = r.GetProperty("id").GetInt32();
            if (!rooms.TryGetValue(id, out SFSRoom room)) rooms[id] = room = new SFSRoom(id, r.GetProperty("name").GetString());
            room.Name = r.GetProperty("name").GetString();
            room.IsPasswordProtected = r.GetProperty("password").GetBoolean();
            room.UserCount = r.GetProperty("uCount").GetInt32();
            room.ClearVariables();
            foreach (JsonElement v in r.GetProperty("vars").EnumerateArray()) ReadVariable(room, v);
            if (r.TryGetProperty("users", out JsonElement list))
            {
                List<User> inRoom = new List<User>();
                foreach (JsonElement u in list.EnumerateArray()) inRoom.Add(ReadUser(u));
                room.SetUsers(inRoom);
            }
            return room;
        }

        private static string ReadVariable(SFSRoom room, JsonElement v)
        {
            string name = v.GetProperty("name").GetString();
            room.SetVariable(new SFSRoomVariable(name, SFSObject.ReadValue(v.GetProperty("value"))) { IsPersistent = v.GetProperty("persistent").GetBoolean() });
            return name;
        }

        internal static void WriteVariable(Utf8JsonWriter w, string name, object value, bool persistent)
        {
            w.WriteStartObject();
            w.WriteString("name", name);
            w.WriteBoolean("persistent", persistent);
            w.WritePropertyName("value");
            SFSObject.WriteValue(w, value);
            w.WriteEndObject();
        }

        private void Log(string message)
        {
            if (debug) UnityEngine.Debug.Log("[SFS] " + message);
        }
    }
}
