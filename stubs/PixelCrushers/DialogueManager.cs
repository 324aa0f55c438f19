// Part of the dialogue system replacement (PixelCrushers), written from the game's callers: the database (a type
// only), its reset, and ConversationTrigger, whose conversations have no content and end as soon as they start.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    // The game only passes it around; there is no content here.
    public class DialogueDatabase
    {
    }

    public enum DatabaseResetOptions { RevertToDefault, KeepAllLoaded }

    public static class DialogueManager
    {
        // Either option empties the Lua state (variables, actors, quests): there is no database to reload.
        public static void ResetDatabase(DatabaseResetOptions databaseResetOptions) => PersistentDataManager.ApplySaveData(null);

        public static void PreloadMasterDatabase() { }
    }

    // OnUse starts and ends the conversation at once, sending OnConversationStart then OnConversationEnd to this
    // object and, as the dialogue system's manager object receives them too, to the object named "Dialogue Manager"
    // when one is active (with the other participant's transform, or this one's); a missing receiver is no error.
    public class ConversationTrigger : MonoBehaviour
    {
        public string conversation;

        public void OnUse() => OnUse(null);

        public void OnUse(Transform actor)
        {
            Transform other = actor != null ? actor : transform;
            Debug.Log("Conversation '" + conversation + "' started and ended (no content)");
            GameObject manager = GameObject.Find("Dialogue Manager");
            GameObject[] receivers = manager != null && manager != gameObject ? new[] { gameObject, manager } : new[] { gameObject };
            foreach (string message in new[] { "OnConversationStart", "OnConversationEnd" })
                foreach (GameObject receiver in receivers)
                    receiver.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
