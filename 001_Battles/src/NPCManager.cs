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

	// The NPC battles not yet fought read as such (500) once the map has NPCs.
	void Awake()
	{
		NPCBattlesLibrary.initNPCBattleVariables(null);
	}

	/// <summary>
	/// An NPC's conversation challenges the player: the battle of that name is set up and the
	/// map-change screen takes the player to it.
	/// </summary>
	public void startNPCBattle(string aBattleName)
	{
		if (NPCBattlesLibrary.getNPCBattleData(aBattleName) == null)
			return;
		SplashScreenManager.ADTIME = ManageAdsPackage.EAdTime.BattleStart;
		Application.LoadLevel("MapChangeSplashScreen");
	}

	void OnConversationEnd(Transform aActor)
	{
		if (onConversationEnded != null)
		{
			onConversationEnded(false);
		}
	}
}
