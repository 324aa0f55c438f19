/*
 * Loads every move and move tree from the data tables and serves them by ID, by name or by tree
 * name through the static REF. REF is set before loading begins and moves load before trees,
 * because each tree item looks up its move through REF.
 */
using System.Collections.Generic;
using GoogleFu;

public class MovesLib
{
	public static MovesLib REF;

	public float energyMultiplier = 1f;
	public float powerMultiplier = 1f;
	public MoveLibItem struggleMove;
	private BetterList<MoveLibItem> _moves = new BetterList<MoveLibItem>();
	private Dictionary<string, MoveTree> _trees = new Dictionary<string, MoveTree>();

	public MovesLib()
	{
		REF = this;
		List<MoveDataRow> rows = MoveData.Instance.Rows;
		for (int i = 0; i < rows.Count; i++)
		{
			MoveLibItem item = new MoveLibItem(rows[i]);
			_moves.Add(item);
			// If several rows are flagged, the last one wins.
			if (rows[i]._struggle > 0)
				struggleMove = item;
		}
		// One row per tree item; a row names its preceding item by ID (0: none).
		List<MoveTreesRow> treeRows = MoveTrees.Instance.Rows;
		Dictionary<int, MoveTreeItem> items = new Dictionary<int, MoveTreeItem>();
		for (int i = 0; i < treeRows.Count; i++)
		{
			MoveTree tree;
			if (!_trees.TryGetValue(treeRows[i]._movetree, out tree))
			{
				tree = new MoveTree();
				tree.name = treeRows[i]._movetree;
				_trees.Add(treeRows[i]._movetree, tree);
			}
			MoveTreeItem item = new MoveTreeItem(treeRows[i]);
			tree.Moves.Add(item);
			// A later row with the same ID replaces the earlier one here, though both stay in
			// their tree's list.
			items[item.ID] = item;
		}
		MoveTreeItem preceeding;
		// This needs a second pass because a row may name a preceding item that appears later in
		// the table.
		for (int i = 0; i < treeRows.Count; i++)
		{
			// A preceding ID that matches no item leaves PreceedingMove null.
			if (items.TryGetValue(treeRows[i]._preceedingmove, out preceeding))
				items[treeRows[i]._id].PreceedingMove = preceeding;
		}
	}

	public float maxMoveEnergy
	{
		get
		{
			// The maximum starts at 0, so with no moves the result is 0.
			float max = 0f;
			for (int i = 0; i < _moves.size; i++)
			{
				if (_moves[i].energy > max)
					max = _moves[i].energy;
			}
			return max;
		}
	}

	public MoveLibItem getMove(int aID)
	{
		// Linear scan; the first match wins.
		for (int i = 0; i < _moves.size; i++)
		{
			if (_moves[i].id == aID)
				return _moves[i];
		}
		return null;
	}

	public MoveLibItem getMove(string aName)
	{
		for (int i = 0; i < _moves.size; i++)
		{
			if (_moves[i].Name == aName)
				return _moves[i];
		}
		return null;
	}

	// The tree a breed names in its movetree1..4 column; null for an empty or unknown name.
	public MoveTree getMoveTree(string aName)
	{
		MoveTree tree;
		if (aName != null && _trees.TryGetValue(aName, out tree))
			return tree;
		return null;
	}
}
