// Part of the Sfs2X client replacement, written from the game's callers: a typed key-value message.
namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        int GetInt(string key);
        long GetLong(string key);
        float GetFloat(string key);
        string GetUtfString(string key);
        ISFSArray GetSFSArray(string key);
        void PutInt(string key, int value);
        void PutLong(string key, long value);
        void PutFloat(string key, float value);
        void PutUtfString(string key, string value);
        void PutSFSArray(string key, ISFSArray value);
        string ToJson();
    }
}
