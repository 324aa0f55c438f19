using UnityEngine;

/// <summary>
/// Where the player goes next: a map, a position on it, and a conversation to start on arrival.
/// </summary>
public class Doorway
{
	public Map targetMap;
	public Vector2 targetXY;
	public string futureNPCChat = string.Empty;

	public Doorway(string aMapName)
	{
		targetMap = Map.getMap(aMapName);
		targetXY = targetMap.defaultStart;
	}
}
