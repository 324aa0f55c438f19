using UnityEngine;

namespace Multiplayer
{
	// TEMPORARY: stands for the members of Multiplayer/MultiplayerLobby.cs and Multiplayer/SmartfoxHandler.cs
	// that the world screen's arena button calls, while those files are out of the build (they need the
	// online-battle classes). No lobby or server connection exists yet, so nothing finds these. This file
	// goes when the online battles come in.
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

		public void fullDisconnect()
		{
		}
	}
}
