using UnityEngine;

/// <summary>
/// The game clock, made once by the start and kept across scenes; while it exists the game is
/// initialised. MONSTERS_LISTENING says whether the player's monsters follow it.
/// </summary>
public class GameTimer : MonoBehaviour
{
	public static GameTimer REF;
	public static bool MONSTERS_LISTENING;

	void Awake()
	{
		REF = this;
		DontDestroyOnLoad(gameObject);
	}
}
