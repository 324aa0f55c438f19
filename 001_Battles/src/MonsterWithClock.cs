using UnityEngine;

/// <summary>
/// A monster resting at the ranch (a forced rest, once its battle is over) heals as the game clock
/// runs: HEAL_RATE HP a second (a whole HP at least), and wakes once healed.
/// </summary>
public class MonsterWithClock
{
	public static float HEAL_RATE = 1f;

	public static void rest(MonsterDataMain aMonster, float aSeconds)
	{
		if (aMonster.restingStatus != ERestingStatus.ForcedRest)
			return;
		aMonster.hp = aMonster.hp + Mathf.Max(1f, HEAL_RATE * aSeconds);
		if (aMonster.hp >= aMonster.MaxHP)
			aMonster.restingStatus = ERestingStatus.Awake;
	}
}
