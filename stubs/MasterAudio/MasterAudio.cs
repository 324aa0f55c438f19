// Part of the audio library stand-in (MasterAudio), written from the game's callers: the game only
// imports its namespace; nothing plays.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio
    {
    }
}
