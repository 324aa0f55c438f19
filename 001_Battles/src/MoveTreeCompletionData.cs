/*
 * Holds a monster's unlock progress for one MoveTree, with one row per tree move. Each row is
 * linked to its prerequisite row once all rows exist. Branch queries read the rows, ToString and
 * FromString save and restore the unlock levels as a Base64 string, and the assign methods pick a
 * row and raise its level through unlockTreeItem, which checks the row's canUnlock first.
 */
using System;
using utils;
using ManageMonster;
using Items;

public class MoveTreeCompletionData
{
    public MoveTree tree;
    private BetterList<MoveTreeCompletionDataRow> _items = new BetterList<MoveTreeCompletionDataRow>();

    public MoveTreeCompletionData(MoveTree aInitData)
    {
        this.tree = aInitData;
        BetterList<MoveTreeItem> moves = aInitData.Moves;
        for (int iLoop = 0; iLoop < moves.size; iLoop++)
        {
            _items.Add(new MoveTreeCompletionDataRow(moves[iLoop]));
        }
        // A second pass is needed because setPreceedingMove searches the whole list. Linking
        // during the first loop would miss prerequisites that appear later in the tree.
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            _items[iLoop].setPreceedingMove(_items);
        }
    }

    /// <summary>
    /// Compares by reference and returns the first matching row, or null.
    /// </summary>
    public MoveTreeCompletionDataRow contains(MoveLibItem aItem)
    {
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (_items[iLoop].moveData == aItem)
            {
                return _items[iLoop];
            }
        }
        return null;
    }

    /// <summary>
    /// Unlock levels joined with '|' in row order before encoding. For levels 0, 2 and 5 the text
    /// encoded is "0|2|5".
    /// </summary>
    public override String ToString()
    {
        String retVal = String.Empty;
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            retVal +=  _items[iLoop].currentUnlockLevel ;
            if (iLoop < _items.size - 1)
            {
                retVal += "|";
            }
        }
        return Base64Compressor.Base64Encode(retVal);
    }
    /// <summary>
    /// Levels are assigned by index. Extra entries are ignored, and rows without an entry keep
    /// their level. Convert.ToByte throws on non-numeric text or values above 255.
    /// </summary>
    public void FromString(String aString)
    {
        String decodedData = Base64Compressor.Base64Decode(aString);
        char[] splitter = { '|' };
        String[] splitArray = decodedData.Split(splitter);
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (iLoop < splitArray.Length)
            {
                _items[iLoop].currentUnlockLevel = System.Convert.ToByte(splitArray[iLoop]);
            }
        }
    }

    public BetterList<MoveTreeCompletionDataRow> items
    {
        get { return _items; }
    }
    /// <summary>
    /// Walks from the last row backward and stops once aMaxMoves rows are collected, keeping only
    /// rows with a level above zero. If rows 1, 3 and 4 qualify and aMaxMoves is 2, it returns rows
    /// 4 and 3.
    /// </summary>
    private BetterList<MoveTreeCompletionDataRow> getBranchByPower(EMoveBranch aMoveBranch, byte aMaxMoves)
    {
        BetterList<MoveTreeCompletionDataRow> retVal = new BetterList<MoveTreeCompletionDataRow>();
        int iCount = _items.size;
        while (iCount > 0 && retVal.size < aMaxMoves)
        {
            iCount--;
            if (_items[iCount].moveBranch == aMoveBranch  && _items[iCount].canBeSelected)
            {
                retVal.Add(_items[iCount]);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Includes locked rows. Because the walk runs backward, the result is in reverse tree order.
    /// </summary>
    public BetterList<MoveTreeCompletionDataRow> getBranch(EMoveBranch aBranch)
    {
        BetterList<MoveTreeCompletionDataRow> retVal = new BetterList<MoveTreeCompletionDataRow>();
        int iCount = _items.size;
        while (iCount > 0)
        {
            iCount--;
            if (_items[iCount].moveBranch == aBranch)
            {
                retVal.Add(_items[iCount]);
            }

        }
        return retVal;
    }

    /// <summary>
    /// Appends unlocked rows in tree order and does not clear aList first.
    /// </summary>
    public void addUnlockedToList(BetterList<MoveTreeCompletionDataRow> aList)
    {
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (_items[iLoop].currentUnlockLevel > 0)
            {
                aList.Add(_items[iLoop]);
            }
        }
    }

    private bool hasMoveInBranch(EMoveBranch aBranch)
    {
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (_items[iLoop].moveBranch == aBranch && _items[iLoop].currentUnlockLevel > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlocks at most one move per call. If no AttackingBranch1 row is unlocked yet, the first
    /// unlockable one there is raised. Otherwise the StatusEffectBranch gets the same treatment.
    /// Returns false when neither branch needs or allows a move.
    /// </summary>
    public bool assignBasicMove(int aEvolutionLevel, int aLevel, int aMaxEvolution)
    {

        if (!hasMoveInBranch(EMoveBranch.AttackingBranch1))
        {
            for (int iLoop = 0; iLoop < _items.size; iLoop++)
            {
                if (_items[iLoop].currentUnlockLevel == 0 && _items[iLoop].moveBranch == EMoveBranch.AttackingBranch1 && _items[iLoop].canUnlock(aEvolutionLevel, aLevel,aMaxEvolution) == EMoveTreeUnlockFailureReason.Success)
                {
                    unlockTreeItem(_items[iLoop].itemRef.ID, aEvolutionLevel, aLevel,aMaxEvolution);
                    return true;
                }
            }
        }
        if (!hasMoveInBranch(EMoveBranch.StatusEffectBranch))
        {
            for (int iLoop = 0; iLoop < _items.size; iLoop++)
            {
                if (_items[iLoop].currentUnlockLevel == 0 && _items[iLoop].moveBranch == EMoveBranch.StatusEffectBranch && _items[iLoop].canUnlock(aEvolutionLevel, aLevel, aMaxEvolution) == EMoveTreeUnlockFailureReason.Success)
                {
                    unlockTreeItem(_items[iLoop].itemRef.ID, aEvolutionLevel, aLevel, aMaxEvolution);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The choice is not random. It takes the eligible row with the highest levelToUnlock. Rows
    /// that are already unlocked but below the cap stay eligible, so a call can raise an existing
    /// level instead of opening a new move.
    /// </summary>
    public bool assignHighestLevelMove(int aEvolutionLevel, int aLevel, int aMaxEvolution)
    {
        // Collects every row whose canUnlock gives Success, including rows that already have a
        // level below the cap.
        BetterList<MoveTreeCompletionDataRow> availableUngrouped = new BetterList<MoveTreeCompletionDataRow>();
        
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            
            EMoveTreeUnlockFailureReason reason = _items[iLoop].canUnlock(aEvolutionLevel,aLevel,aMaxEvolution);
            if (reason == EMoveTreeUnlockFailureReason.Success)
            {
                availableUngrouped.Add(_items[iLoop]);
            }
        }
        if (availableUngrouped.size > 0)
        {
            // The comparer never returns 0, so the order of rows with equal levelToUnlock depends
            // on the sort.
            availableUngrouped.Sort(SortByLevelToUnlock);
            if (unlockTreeItem(availableUngrouped[0].itemRef.ID, aEvolutionLevel, aLevel,aMaxEvolution))
            {
                UnityEngine.Debug.Log("Unlocked move: " + availableUngrouped[0].moveData.Name + " - On Branch: " + availableUngrouped[0].moveBranch);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;

        }
    }

    /// <summary>
    /// Sorts in descending order: returning 1 when the first row's level is lower puts it after.
    /// For levels 10 and 20, the 20 row comes first.
    /// </summary>
    private static int SortByLevelToUnlock(MoveTreeCompletionDataRow aFirst, MoveTreeCompletionDataRow aSecond)
    {
        if (aFirst.levelToUnlock < aSecond.levelToUnlock)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Matches the first row by plain move name. It raises the level without consulting canUnlock
    /// and returns a Manual SelectedMoveData for that row, or null when no name matches.
    /// </summary>
    public SelectedMoveData unlockTreeItemOverride(String aMove)
    {
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (_items[iLoop].itemRef.moveData.plainName == aMove)
            {
                _items[iLoop].currentUnlockLevel++;
                SelectedMoveData data = new SelectedMoveData();
                data.setMove(EMoveUnlockType.Manual, _items[iLoop]);
                return data;
            }
        }
        return null;
    }
    /// <summary>
    /// Raises only the first row with this ID whose canUnlock gives Success, by exactly one level.
    /// </summary>
    public bool unlockTreeItem(int aItemToUnlock, int aEvolutionLevel, int aLevel, int aMaxEvolution)
    {
        for (int iLoop = 0; iLoop < _items.size; iLoop++)
        {
            if (_items[iLoop].itemRef.ID == aItemToUnlock && _items[iLoop].canUnlock(aEvolutionLevel, aLevel, aMaxEvolution) == EMoveTreeUnlockFailureReason.Success)
            {
                _items[iLoop].currentUnlockLevel++;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sum of all unlock levels, held in a byte, so it is only meaningful while the total stays at
    /// or below 255.
    /// </summary>
    public byte pointsUsed
    {
        get
        {
            byte rv = 0;
            for (int iLoop = 0; iLoop < _items.size; iLoop++)
            {
                rv += _items[iLoop].currentUnlockLevel;
            }
            return rv;
        }
    }

    
}
