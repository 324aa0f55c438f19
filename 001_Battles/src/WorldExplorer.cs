using System.Collections;
using UnityEngine;

/// <summary>
/// The world scene's explorer, on the object tagged "MainCamera": the HUD, the tile map that keeps
/// walkers on the map, and the quest arrows over the NPCs.
/// </summary>
public class WorldExplorer : WorldExplorerWithButtons
{
	public tk2dTileMap tileMap;
	public GameObject[] questArrowTargets = new GameObject[0];

	/// <summary>
	/// Arriving: the doorway's map becomes the map in play (the last map of the save), the player
	/// is placed and the monsters follow the clock; the HUD shows once the arrival has settled.
	/// </summary>
	IEnumerator Start()
	{
		// Without a player the game has not been started; it goes through the start first.
		if (PlayerMain.REF == null)
		{
			Application.LoadLevel("InitGameScene");
			yield break;
		}
		MAP_NAME = PlayerMain.REF.futureDoorway.targetMap.name;
		// The player stands at the doorway's position or, where the way to the ranch cleared it, at
		// the scene's start point for the story so far.
		Vector2 arrival = PlayerMain.REF.futureDoorway.targetXY;
		RanchLocatorFinder startPoints = FindObjectOfType<RanchLocatorFinder>();
		if (arrival == new Vector2() && startPoints != null)
			arrival = startPoints.findLocation();
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			player.transform.position = arrival;
		utils.SaveGameUtils.REF.UpdateLastMap(MAP_NAME);
		// Arriving saves the game, so a new one is in its slot from the start.
		PlayerMain.REF.saveMonsters();
		GameTimer.MONSTERS_LISTENING = true;
		yield return new WaitForSeconds(1f);
		showInterface(true);
	}

	/// <summary>
	/// Points the quest arrows at the NPCs now on the map, every active object tagged "NPC"; run
	/// when an NPC's walk ends, as NPCs may have come or gone. Nothing is drawn here.
	/// </summary>
	public void createQuestArrows()
	{
		questArrowTargets = GameObject.FindGameObjectsWithTag("NPC");
		string names = string.Empty;
		for (int i = 0; i < questArrowTargets.Length; i++)
		{
			names += (i > 0 ? ", " : string.Empty) + questArrowTargets[i].name;
		}
		Debug.Log("Quest arrows over: " + names);
	}
}
