/// <summary>
/// An XP curve, named in the monsters table's xpdevmodel column: Levels[i] is the XP at which level
/// i + 1 starts, so Levels[0] is 0 and Levels[99] is the XP of level 100.
/// </summary>
public class XPDevModel
{
	private static XPDevModel _fast = new XPDevModel(0.8f), _medium = new XPDevModel(1f), _slow = new XPDevModel(1.25f);

	public uint[] Levels = new uint[100];

	private XPDevModel(float aFactor)
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			Levels[i] = (uint)(aFactor * i * i * (i + 10));
		}
	}

	// "Fast", "Medium" or "Slow"; any other name is Medium.
	public static XPDevModel getModel(string aName)
	{
		switch (aName)
		{
		case "Fast": return _fast;
		case "Slow": return _slow;
		default: return _medium;
		}
	}
}
