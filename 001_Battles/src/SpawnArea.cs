using UnityEngine;

/// <summary>
/// An area of the map where wild monsters appear; SPAWN_MULTIPLIER scales how often.
/// </summary>
public class SpawnArea : MonoBehaviour
{
	public static float SPAWN_MULTIPLIER = 1f;
}
