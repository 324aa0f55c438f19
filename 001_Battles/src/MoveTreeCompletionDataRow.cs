/*
 * Pairs one MoveTreeItem with its current unlock level and a link to the row of its prerequisite
 * move. canUnlock checks, in order, the prerequisite, the monster level, the evolution requirement
 * and the cap of five levels, and returns the first failure it meets.
 */
using System;
using Sfs2X.Entities.Data;
[System.Serializable]
public class MoveTreeCompletionDataRow
{
    private const byte MAXUNLOCKLEVELS = 5;
    public MoveTreeItem _moveTreeItemRef ;
    private byte _currentUnlockedLevel;
    private MoveTreeCompletionDataRow _preceedingMove;

    public MoveTreeCompletionDataRow(MoveTreeItem aMoveTreeItem)
    {
        _moveTreeItemRef = aMoveTreeItem;
        _currentUnlockedLevel = 0;
        if (moveData == null)
        {
            UnityEngine.Debug.Log("Error with move: "  + aMoveTreeItem.ID);
        }
    }

    public MoveLibItem moveData
    {
        get { return _moveTreeItemRef.moveData; }
    }
    public byte levelToUnlock
    {
        get { return _moveTreeItemRef.LevelToUnlock; }
    }

    public EMoveBranch moveBranch
    {
        get { return _moveTreeItemRef.moveBranch; }
    }

    /// <summary>
    /// The loop does not break, so if several rows share the prerequisite ID, the last one wins.
    /// With no prerequisite, or no matching row, the link stays null and the row is treated as a
    /// root.
    /// </summary>
    public void setPreceedingMove(BetterList<MoveTreeCompletionDataRow> aAllMoves)
    {
        _preceedingMove = null;
        for (int iLoop = 0; iLoop < aAllMoves.size; iLoop++)
        {
            if(_moveTreeItemRef != null && _moveTreeItemRef.PreceedingMove != null)
            if (aAllMoves[iLoop] != null && aAllMoves[iLoop].itemRef.ID == _moveTreeItemRef.PreceedingMove.ID)
            {
                _preceedingMove = aAllMoves[iLoop];
            }
        }
    }

    public bool canBeSelected
    {
        get { return _currentUnlockedLevel > 0; }
    }
    public byte currentUnlockLevel
    {
        get { return _currentUnlockedLevel; }
        set { _currentUnlockedLevel = value; }
    }
 
    /// <summary>
    /// With the prerequisite still locked, the result is PreceedingMoveFailure even if the level is
    /// also too low. The evolution check also passes when the breed's maximum evolution is at or
    /// below the requirement. For example, a requirement of 2 with a breed maximum of 1 passes. A
    /// row at level 5 that passes everything returns FullyUnlockedFailure.
    /// </summary>
    public EMoveTreeUnlockFailureReason canUnlock(int aEvolutionLevel, int aLevel, int aMaxEvolution)
    {
        bool pass = false;
        if (_preceedingMove != null)
        {
            if (_preceedingMove._currentUnlockedLevel > 0)
            {
                pass = true;
            }
        }
        else
        {
            pass = true;
        }
        if (pass && aLevel >= _moveTreeItemRef.LevelToUnlock)
        {
            if (aEvolutionLevel >= _moveTreeItemRef.RequiresEvolutionLevel  || aMaxEvolution <= _moveTreeItemRef.RequiresEvolutionLevel)
            {
                if (_currentUnlockedLevel < MAXUNLOCKLEVELS)
                {
                    return EMoveTreeUnlockFailureReason.Success;
                }
                else
                {
                    return EMoveTreeUnlockFailureReason.FullyUnlockedFailure;
                }
            }
            else
            {
                return EMoveTreeUnlockFailureReason.EvolutionFailure;
            }
            
        }
        else
        {
            if (pass)
            {
                return EMoveTreeUnlockFailureReason.LevelFailure;
            }
            return EMoveTreeUnlockFailureReason.PreceedingMoveFailure;
        }
    }

    public MoveTreeItem itemRef
    {
        get
        {
            return _moveTreeItemRef;
        }
    }

}
