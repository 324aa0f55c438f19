public class MoveTree
{
	public BetterList<MoveTreeItem> Moves = new BetterList<MoveTreeItem>();
}
