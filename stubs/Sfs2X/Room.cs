// Part of the Sfs2X client replacement, written from the game's callers: a room, with a name and its variables by name.
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        string Name { get; }
        // Null when the room has no variable of that name.
        RoomVariable GetVariable(string name);
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();

        public SFSRoom(string name) { Name = name; }

        public string Name { get; }

        public RoomVariable GetVariable(string name) { return variables.TryGetValue(name, out var v) ? v : null; }

        public void SetVariable(RoomVariable variable) { variables[variable.Name] = variable; }
    }
}

namespace Sfs2X.Entities.Variables
{
    public interface RoomVariable
    {
        string Name { get; }
        int GetIntValue();
    }

    public class SFSRoomVariable : RoomVariable
    {
        public SFSRoomVariable(string name, object value) { Name = name; Value = value; }

        public string Name { get; }
        public object Value { get; }

        public int GetIntValue() { return Convert.ToInt32(Value); }
    }
}
