/// <summary>
/// A wild monster that can appear in a spawn area: its breed (null when the area names an
/// unknown one) and the level it appears around.
/// </summary>
public class SpawnAreaMonster
{
	public MonsterLibraryRecord monster;
	public int level;

	public SpawnAreaMonster(MonsterLibraryRecord aMonster, int aLevel)
	{
		monster = aMonster;
		level = aLevel;
	}
}
