using UnityEngine;

/// <summary>
/// A world map the player can travel to, and where a traveller arrives when no doorway says.
/// </summary>
public class Map
{
	public static readonly Map[] ALL = { new Map("Kalomi", new Vector2(3f, 2f)), new Map("Kyeroh", new Vector2(4f, -2f)) };

	public string name;
	public Vector2 defaultStart;

	public Map(string aName, Vector2 aDefaultStart)
	{
		name = aName;
		defaultStart = aDefaultStart;
	}

	public static Map getMap(string aName)
	{
		foreach (Map map in ALL)
		{
			if (map.name == aName)
				return map;
		}
		return null;
	}
}
