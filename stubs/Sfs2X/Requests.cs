// Part of the Sfs2X client replacement, written from the game's callers: what the client can ask of the
// server. Each request writes itself as one JSON line {"op": ..., ...} (wire format: see SmartFox.cs).
using System.Collections.Generic;
using System.Text.Json;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    internal interface IWireRequest
    {
        void Write(Utf8JsonWriter w, SmartFox sfs);
    }

    // Zone login. An empty name logs in as a guest. The password goes as given (the game sends an MD5 hex).
    public class LoginRequest : IRequest, IWireRequest
    {
        private readonly string user, pass, zone;

        public LoginRequest(string userName) : this(userName, "", null) { }
        public LoginRequest(string userName, string password, string zoneName)
        {
            user = userName ?? "";
            pass = password ?? "";
            zone = zoneName;
        }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "login");
            w.WriteString("user", user);
            w.WriteString("pass", pass);
            w.WriteString("zone", zone ?? sfs.ConfigZone ?? "");
            w.WriteEndObject();
        }
    }

    // Joins a room by id or name. roomIdToLeave: left once the join is granted; when not given, the room
    // joined last is left; -1 leaves none.
    public class JoinRoomRequest : IRequest, IWireRequest
    {
        private readonly int id = -1;
        private readonly string name, pass;
        private readonly int? leave;

        public JoinRoomRequest(int id, string pass) { this.id = id; this.pass = pass ?? ""; }
        public JoinRoomRequest(int id, string pass, int roomIdToLeave) : this(id, pass) { leave = roomIdToLeave; }
        public JoinRoomRequest(string name) : this(name, "") { }
        public JoinRoomRequest(string name, string pass) { this.name = name ?? ""; this.pass = pass ?? ""; }
        public JoinRoomRequest(string name, string pass, int roomIdToLeave) : this(name, pass) { leave = roomIdToLeave; }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "join");
            if (name != null) w.WriteString("name", name);
            else w.WriteNumber("id", id);
            w.WriteString("pass", pass);
            if (leave.HasValue) w.WriteNumber("leave", leave.Value);
            else w.WriteNull("leave");
            w.WriteEndObject();
        }
    }

    public class RoomExtension
    {
        public RoomExtension(string id, string className) { Id = id; ClassName = className; }

        public string Id { get; }
        public string ClassName { get; }
    }

    public class RoomSettings
    {
        public RoomSettings(string name) { Name = name; }

        public string Name { get; set; }
        public string Password { get; set; } = "";
        public int MaxUsers { get; set; } = 10;
        public RoomExtension Extension { get; set; }
    }

    // Creates a room; with autoJoin the creator joins it and leaves roomToLeave (if given).
    public class CreateRoomRequest : IRequest, IWireRequest
    {
        private readonly RoomSettings settings;
        private readonly bool autoJoin;
        private readonly Room roomToLeave;

        public CreateRoomRequest(RoomSettings settings, bool autoJoin, Room roomToLeave)
        {
            this.settings = settings ?? throw new System.ArgumentNullException(nameof(settings));
            this.autoJoin = autoJoin;
            this.roomToLeave = roomToLeave;
        }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "create");
            w.WriteString("name", settings.Name ?? "");
            w.WriteString("pass", settings.Password ?? "");
            w.WriteNumber("maxUsers", settings.MaxUsers);
            if (settings.Extension != null)
            {
                w.WriteStartObject("extension");
                w.WriteString("id", settings.Extension.Id);
                w.WriteString("className", settings.Extension.ClassName);
                w.WriteEndObject();
            }
            w.WriteBoolean("autoJoin", autoJoin);
            w.WriteNumber("leave", roomToLeave != null ? roomToLeave.Id : -1);
            w.WriteEndObject();
        }
    }

    // A command for the server's extension, at zone level (no room) or for a room the user is in.
    public class ExtensionRequest : IRequest, IWireRequest
    {
        private readonly string cmd;
        private readonly ISFSObject parameters;
        private readonly Room room;

        public ExtensionRequest(string cmd, ISFSObject parameters) : this(cmd, parameters, null) { }
        public ExtensionRequest(string cmd, ISFSObject parameters, Room room)
        {
            this.cmd = cmd;
            this.parameters = parameters ?? new SFSObject();
            this.room = room;
        }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "extension");
            w.WriteString("cmd", cmd);
            w.WriteNumber("room", room != null ? room.Id : -1);
            w.WritePropertyName("params");
            w.WriteRawValue(parameters.ToJson());
            w.WriteEndObject();
        }
    }

    // Sets (a null value removes) variables of a room the user is in; without a room, the one joined last.
    public class SetRoomVariablesRequest : IRequest, IWireRequest
    {
        private readonly List<RoomVariable> vars;
        private readonly Room room;

        public SetRoomVariablesRequest(ICollection<RoomVariable> roomVariables, Room room)
        {
            vars = new List<RoomVariable>(roomVariables);
            this.room = room;
        }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "setRoomVariables");
            if (room != null) w.WriteNumber("room", room.Id);
            else w.WriteNull("room");
            w.WriteStartArray("vars");
            foreach (RoomVariable v in vars) SmartFox.WriteVariable(w, v.Name, v.Value, v.IsPersistent);
            w.WriteEndArray();
            w.WriteEndObject();
        }
    }

    // A chat line to everyone in the room joined last.
    public class PublicMessageRequest : IRequest, IWireRequest
    {
        private readonly string message;

        public PublicMessageRequest(string message) { this.message = message ?? ""; }

        void IWireRequest.Write(Utf8JsonWriter w, SmartFox sfs)
        {
            w.WriteStartObject();
            w.WriteString("op", "publicMessage");
            w.WriteNull("room");
            w.WriteString("message", message);
            w.WriteEndObject();
        }
    }
}
