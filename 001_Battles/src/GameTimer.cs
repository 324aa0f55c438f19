using UnityEngine;

/// <summary>
/// The game clock, made once by the start and kept across scenes; while it exists the game is
/// initialised. While MONSTERS_LISTENING, the player's resting monsters heal with it.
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

	private float _sinceTick;

	// Resting monsters heal once a second.
	void Update()
	{
		_sinceTick += Time.deltaTime;
		if (_sinceTick < 1f)
			return;
		_sinceTick -= 1f;
		if (!MONSTERS_LISTENING || PlayerMain.REF == null)
			return;
		BetterList<MonsterDataMain> monsters = PlayerMain.REF.monsters;
		for (int i = 0; i < monsters.size; i++)
		{
			MonsterWithClock.rest(monsters[i], 1f);
		}
	}
}
