// Part of the Sfs2X client replacement, written from the game's callers: a typed list of values.
namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Size();
        int GetInt(int index);
        float GetFloat(int index);
        ISFSObject GetSFSObject(int index);
        void AddInt(int value);
        void AddFloat(float value);
        void AddSFSObject(ISFSObject value);
        void RemoveElementAt(int index);
    }
}
