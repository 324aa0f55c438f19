using UnityEngine;

/// <summary>
/// An area of the map where wild monsters appear. Each breed named in monsterNames appears at the
/// level at the same index of levels (1 when missing). The remote config sets SPAWN_MULTIPLIER;
/// battles here start on the area's call, so nothing reads it.
/// </summary>
public class SpawnArea : MonoBehaviour
{
	public static float SPAWN_MULTIPLIER = 1f;

	public string[] monsterNames;
	public int[] levels;
	public string battleBackground = "Grassland";

	private BetterList<SpawnAreaMonster> spawnAreaMonsters
	{
		get
		{
			BetterList<SpawnAreaMonster> spawns = new BetterList<SpawnAreaMonster>();
			for (int i = 0; monsterNames != null && i < monsterNames.Length; i++)
			{
				int level = levels != null && i < levels.Length ? levels[i] : 1;
				spawns.Add(new SpawnAreaMonster(MonsterLibrary.REF.getMonster(monsterNames[i]), level));
			}
			return spawns;
		}
	}

	/// <summary>
	/// Sets up a battle against one of the area's monsters, picked at random, and goes to it through
	/// the map-change screen.
	/// </summary>
	public void startWildBattle()
	{
		BetterList<SpawnAreaMonster> spawns = spawnAreaMonsters;
		if (spawns.size == 0)
		{
			Debug.LogError("Spawn area " + name + " has no monsters");
			return;
		}
		SpawnAreaMonster spawn = spawns[Random.Range(0, spawns.size)];
		new Battles.BattleInit(spawn, battleBackground);
		SplashScreenManager.ADTIME = ManageAdsPackage.EAdTime.BattleStart;
		Application.LoadLevel("MapChangeSplashScreen");
	}
}
