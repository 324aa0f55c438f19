using UnityEngine;

/// <summary>
/// The world map's explorer: the map in play and whether online battles are open.
/// </summary>
public class WorldExplorerBase : MonoBehaviour
{
	public static bool CHECKED_MULTIPLAYER_ACCOUNT;
	public static bool DisableMultiplayer;
	public static string MAP_NAME;

	// Each frame's work; the explorers that derive from this one add theirs.
	public virtual void Update()
	{
	}
}
