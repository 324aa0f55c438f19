/*
 * Reads one move-tree row and finds the move by name in MovesLib.REF, so the moves must load
 * first; MovesLib sets PreceedingMove afterwards.
 */
using System;
using GoogleFu;

public class MoveTreeItem
{
	public int ID;
	public MoveLibItem moveData;
	public byte LevelToUnlock;
	public EMoveBranch moveBranch;
	public MoveTreeItem PreceedingMove;
	public int RequiresEvolutionLevel;

	public MoveTreeItem(MoveTreesRow aRow)
	{
		ID = aRow._id;
		moveData = MovesLib.REF.getMove(aRow._movename);
		LevelToUnlock = aRow._leveltounlock;
		Enum.TryParse<EMoveBranch>(aRow._movebranch, out moveBranch);
		RequiresEvolutionLevel = aRow._requiresevolutionlevel;
	}
}
