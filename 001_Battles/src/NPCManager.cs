using UnityEngine;

/// <summary>
/// The world scene's NPC manager, on the object tagged "NPCManager". The scene puts it on the
/// dialogue system's "Dialogue Manager" object, which receives OnConversationEnd after every
/// conversation; the manager then tells the NPCs, which show, hide or move by the new state.
/// </summary>
public class NPCManager : MonoBehaviour
{
	public delegate void OnConversationEnded(bool aFirstTurn);
	public event OnConversationEnded onConversationEnded;

	void OnConversationEnd(Transform aActor)
	{
		if (onConversationEnded != null)
		{
			onConversationEnded(false);
		}
	}
}
