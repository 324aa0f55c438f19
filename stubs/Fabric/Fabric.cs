// Part of the audio library stand-in (Fabric), written from the game's callers: the game only imports its namespace;
// nothing plays.
namespace Fabric
{
    public class FabricStandIn
    {
    }
}
