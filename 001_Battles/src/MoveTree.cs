/// <summary>
/// A named move tree and its items, added in table row order.
/// </summary>
public class MoveTree
{
	public string name;
	public BetterList<MoveTreeItem> Moves = new BetterList<MoveTreeItem>();
}
