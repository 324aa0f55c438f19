// Part of the Sfs2X client replacement, written from the game's callers: the logging namespace is
// imported but nothing in it is used.
namespace Sfs2X.Logging
{
    public enum LogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR
    }
}
