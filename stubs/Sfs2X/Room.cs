// Part of the Sfs2X client replacement, written from the game's callers: a room of the zone as the client
// knows it (kept up to date from what the server pushes), with its users and its variables by name.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public interface Room
    {
        int Id { get; }
        string Name { get; }
        int UserCount { get; }
        bool IsPasswordProtected { get; }
        List<RoomVariable> GetVariables();
        // Null when the room has no variable of that name.
        RoomVariable GetVariable(string name);
        // Null when no such user is in the room (users are known for joined rooms only).
        User GetUserById(int id);
    }

    public class SFSRoom : Room
    {
        private readonly Dictionary<string, RoomVariable> variables = new Dictionary<string, RoomVariable>();
        private readonly List<User> users = new List<User>();

        public SFSRoom(int id, string name) { Id = id; Name = name; }

        public int Id { get; }
        public string Name { get; internal set; }
        public int UserCount { get; internal set; }
        public bool IsPasswordProtected { get; internal set; }
        internal bool IsJoined { get; set; }

        public List<RoomVariable> GetVariables() { return new List<RoomVariable>(variables.Values); }

        public RoomVariable GetVariable(string name) { return variables.TryGetValue(name, out var v) ? v : null; }

        // Sets a variable on this copy of the room only; a null value removes it.
        public void SetVariable(RoomVariable variable)
        {
            if (variable.Value == null) variables.Remove(variable.Name);
            else variables[variable.Name] = variable;
        }

        public User GetUserById(int id) { return users.Find(u => u.Id == id); }

        internal void ClearVariables() { variables.Clear(); }

        internal void SetUsers(IEnumerable<User> list) { users.Clear(); users.AddRange(list); }

        internal void AddUser(User user) { if (GetUserById(user.Id) == null) users.Add(user); }

        internal void RemoveUser(User user) { users.RemoveAll(u => u.Id == user.Id); }

        public override string ToString() { return "Room " + Name + " (id " + Id + ", users " + UserCount + ")"; }
    }
}
