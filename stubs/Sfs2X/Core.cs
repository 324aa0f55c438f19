// Part of the Sfs2X client replacement, written from the game's callers: the events the client raises
// inside SmartFox.ProcessEvents, their names and their listener type.
using System.Collections.Generic;
using System.Text;

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> args)
        {
            Type = type;
            Params = args ?? new Dictionary<string, object>();
        }

        public string Type { get; }

        // What the event carries, by key (see SFSEvent for the keys of each event).
        public Dictionary<string, object> Params { get; }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(Type).Append(" {");
            bool first = true;
            foreach (KeyValuePair<string, object> kv in Params)
            {
                sb.Append(first ? "" : ", ").Append(kv.Key).Append('=').Append(kv.Value);
                first = false;
            }
            return sb.Append('}').ToString();
        }
    }

    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, Dictionary<string, object> args) : base(type, args) { }

        public const string CONNECTION = "connection";                     // success (bool), errorMessage when it failed
        public const string CONNECTION_LOST = "connectionLost";            // reason: "manual" after Disconnect, else "unknown"
        public const string SOCKET_ERROR = "socketError";                  // errorMessage: a send failed
        public const string LOGIN = "login";                               // user, zone, data (SFSObject)
        public const string LOGIN_ERROR = "loginError";                    // errorMessage, errorCode
        public const string ROOM_JOIN = "roomJoin";                        // room
        public const string ROOM_JOIN_ERROR = "roomJoinError";             // errorMessage, errorCode, room (null when unknown)
        public const string ROOM_CREATION_ERROR = "roomCreationError";     // errorMessage, errorCode
        public const string ROOM_ADD = "roomAdd";                          // room
        public const string ROOM_REMOVE = "roomRemove";                    // room
        public const string USER_COUNT_CHANGE = "userCountChange";         // room, uCount, sCount
        public const string USER_ENTER_ROOM = "userEnterRoom";             // user, room
        public const string USER_EXIT_ROOM = "userExitRoom";               // user, room
        public const string ROOM_VARIABLES_UPDATE = "roomVariablesUpdate"; // room, changedVars (List<string>); joined rooms only
        public const string PUBLIC_MESSAGE = "publicMessage";              // room, sender (User), message
        public const string EXTENSION_RESPONSE = "extensionResponse";      // cmd, params (SFSObject), sourceRoom (int, -1 = zone)
    }
}
