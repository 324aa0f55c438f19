// Part of the cloud service stand-in (Parse), written from the game's callers: the initialising component on "ParseInit".
using UnityEngine;

namespace Parse
{
    // No network: Awake (which the game also calls again to re-initialise) does nothing.
    public class ParseInitializeBehaviour : MonoBehaviour
    {
        public string applicationID;
        public string dotnetKey;

        public void Awake() { }
    }
}
