using UnityEngine;

/// <summary>
/// Picks the monster an item is used on: one tile a monster; a tile's click uses the item.
/// </summary>
public class AssignItemToMonster : MonoBehaviour
{
	public UIGrid grid;

	public void initFromList(BetterList<MonsterDataMain> aMonsters, Items.InventoryItem aItem)
	{
		gameObject.SetActive(true);
		foreach (Transform tile in grid.transform)
		{
			Destroy(tile.gameObject);
		}
		GameObject prefab = Resources.Load("GUI/MonsterTile") as GameObject;
		for (int i = 0; i < aMonsters.size; i++)
		{
			if (aMonsters[i] == null)
				continue;
			GameObject tile = NGUITools.AddChild(grid.gameObject, prefab);
			tile.name = "Tile" + (i + 1);
			tile.GetComponent<Ranchview.RanchviewMonsterItem>().init(aMonsters[i], aItem);
		}
		grid.Reposition();
	}
}
