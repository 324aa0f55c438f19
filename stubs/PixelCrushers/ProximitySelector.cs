// Part of the dialogue system replacement (PixelCrushers), written from the game's callers: the player's selector
// of the usable object in range (there is no physics here: currentUsable is set by whoever puts the player in range).
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class ProximitySelector : MonoBehaviour
    {
        // The object in range the player would use (talk to); null when none.
        public GameObject currentUsable;

        // The player leaves other's range: if it was the current usable, it no longer is.
        public void CheckTriggerExit(GameObject other)
        {
            if (other == currentUsable) currentUsable = null;
        }

        // Uses the current usable again: its conversation starts (and ends) once more.
        public void restartChat()
        {
            if (currentUsable == null) return;
            ConversationTrigger trigger = currentUsable.GetComponent<ConversationTrigger>();
            if (trigger != null) trigger.OnUse(transform);
        }
    }
}
