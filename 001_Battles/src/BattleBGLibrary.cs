using UnityEngine;

/// <summary>
/// The battle backdrops, prefabs under Resources/Battles/Backgrounds named by the battle's
/// background.
/// </summary>
public static class BattleBGLibrary
{
	/// <summary>
	/// A new copy of the named backdrop in the scene; a blank object of that name when there is no
	/// such prefab.
	/// </summary>
	public static GameObject getBattleBG(string aName)
	{
		GameObject prefab = Resources.Load("Battles/Backgrounds/" + aName) as GameObject;
		if (prefab == null)
		{
			Debug.Log("No battle background " + aName);
			return new GameObject(aName);
		}
		GameObject background = (GameObject)Object.Instantiate(prefab);
		background.name = aName;
		return background;
	}

	// The backdrop of the element's land: "<Element>Land", e.g. "FireLand".
	public static GameObject getBGForMonsterType(ElementalType aElement)
	{
		return getBattleBG(aElement.Name + "Land");
	}
}
