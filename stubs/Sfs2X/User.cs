// Part of the Sfs2X client replacement, written from the game's callers: a user as the client knows it.
namespace Sfs2X.Entities
{
    public interface User
    {
        int Id { get; }
        string Name { get; }
        bool IsGuest();
    }

    public class SFSUser : User
    {
        public SFSUser(int id, string name) { Id = id; Name = name; }

        public int Id { get; }
        public string Name { get; internal set; }

        // 0 = guest, 1 = a user with an account.
        internal int PrivilegeId { get; set; } = 1;

        public bool IsGuest() { return PrivilegeId == 0; }

        public override string ToString() { return "User " + Name + " (id " + Id + ")"; }
    }
}
