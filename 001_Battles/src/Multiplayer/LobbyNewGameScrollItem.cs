using UnityEngine;

namespace Multiplayer
{
	// The lobby list's "new game" row.
	public class LobbyNewGameScrollItem : MonoBehaviour
	{
	}
}
