using UnityEngine;

/// <summary>
/// Picks the monster an item is used on: one tile a monster; a tile's click uses the item. It
/// closes when none of the item is left.
/// </summary>
public class AssignItemToMonster : MonoBehaviour
{
	public UIGrid grid;

	private Items.InventoryItem _item;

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
		_item = aItem;
		PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
		PlayerMain.REF.onInventoryChanged += onInventoryChanged;
	}

	private void onInventoryChanged(Items.InventoryItem aItem)
	{
		if (aItem == _item && aItem.count <= 0)
			gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (PlayerMain.REF != null)
			PlayerMain.REF.onInventoryChanged -= onInventoryChanged;
	}
}
