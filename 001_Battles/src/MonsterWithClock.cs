/// <summary>
/// A monster that heals while resting, as the game clock runs; HEAL_RATE scales how fast.
/// </summary>
public class MonsterWithClock
{
	public static float HEAL_RATE = 1f;
}
