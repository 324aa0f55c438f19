// Part of the Sfs2X client replacement, written from the game's callers: named values set on a room.
// A room variable is also a user variable: it inherits Name and Value from SFSUserVariable.
using System;

namespace Sfs2X.Entities.Variables
{
    public interface RoomVariable
    {
        string Name { get; }
        object Value { get; }
        bool IsPersistent { get; set; }
        bool GetBoolValue();
        int GetIntValue();
    }

    public class SFSUserVariable
    {
        // Value: null (removes the variable when set), bool, int, double, string, SFSObject or SFSArray.
        public SFSUserVariable(string name, object value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("a variable needs a name");
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }

        public bool GetBoolValue() { return Value != null && Convert.ToBoolean(Value); }
        public int GetIntValue() { return Value == null ? 0 : Convert.ToInt32(Value); }

        public override string ToString() { return Name + "=" + (Value ?? "null"); }
    }

    public class SFSRoomVariable : SFSUserVariable, RoomVariable
    {
        public SFSRoomVariable(string name, object value) : base(name, value) { }

        // A variable that is not persistent goes when the user who set it leaves the room.
        public bool IsPersistent { get; set; }
    }
}
