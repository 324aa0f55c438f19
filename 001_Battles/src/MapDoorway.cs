using UnityEngine;

/// <summary>
/// A map transition: walking into it leads to the doorway named targetDoorway.
/// </summary>
public class MapDoorway : MonoBehaviour
{
	public string targetDoorway;

	// One line of the doorway list: name, target and position.
	public string dataString()
	{
		return name + " to " + targetDoorway + " at " + transform.position.x + "," + transform.position.y;
	}
}
