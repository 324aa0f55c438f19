using UnityEngine;

namespace MonsterTrees
{
	/// <summary>
	/// One branch of a move tree on screen: an item a move, first move first, each after the first
	/// joined to the one before; choosing one tells onMoveSelected.
	/// </summary>
	public class MoveTreeLine
	{
		public delegate void OnMoveSelected(MoveTreeCompletionDataRow aMove);
		public event OnMoveSelected onMoveSelected;

		private BetterList<MonsterTreeItem> _items = new BetterList<MonsterTreeItem>();

		// The rows come last move first, as the tree's branch lists them.
		public MoveTreeLine(int aLine, BetterList<MoveTreeCompletionDataRow> aRows, UIPanel aPanel, MonsterDataMain aMonster, GameObject aItemPrefab)
		{
			for (int i = 0; i < aRows.size; i++)
			{
				MonsterTreeItem item = ((GameObject)Object.Instantiate(aItemPrefab)).GetComponent<MonsterTreeItem>();
				int position = aRows.size - 1 - i;
				item.name = aRows[i].moveData.Name.Replace(" ", string.Empty);
				item.initItem(aLine, position, aRows[i], aPanel, aMonster, position > 0);
				item.onMoveSelected += selected;
				_items.Add(item);
			}
		}

		private void selected(MoveTreeCompletionDataRow aMove)
		{
			if (onMoveSelected != null)
				onMoveSelected(aMove);
		}

		public void cleanUp()
		{
			for (int i = 0; i < _items.size; i++)
			{
				_items[i].cleanUp();
			}
			_items.Clear();
			onMoveSelected = null;
		}
	}
}
