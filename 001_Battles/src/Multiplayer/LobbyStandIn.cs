using UnityEngine;

namespace Multiplayer
{
	// TEMPORARY: stands for the members of Multiplayer/MultiplayerLobby.cs, Multiplayer/SmartfoxHandler.cs
	// and MultiplayerPregame.cs that the world screen's arena button and the end-of-battle screen call,
	// while those files are out of the build (they need the online-battle classes). No lobby, pre-battle
	// room or server connection exists yet, so nothing finds these. This file goes when the online battles
	// come in.
	public class MultiplayerLobby : MonoBehaviour
	{
		public bool active
		{
			set { gameObject.SetActive(value); }
		}
	}

	public class SmartfoxHandler : MonoBehaviour
	{
		public static SmartfoxHandler REF;

		// No server: no user ID matches a team's.
		public int userID = -1;

		public Sfs2X.Entities.SFSRoom battleRoom
		{
			get { return null; }
		}

		public void fullDisconnect()
		{
		}
	}
}

public class MultiplayerPregame : MonoBehaviour
{
	public bool isPostGame;

	public bool active
	{
		set { gameObject.SetActive(value); }
	}
}
