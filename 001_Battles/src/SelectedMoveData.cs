/*
 * Describes one equipped move slot. The slot either points at a tree row, holds a forced
 * MoveLibItem loaded from server data, or carries an ITMItem. moveData prefers the forced move
 * over the row's move.
 */
using System;
using Sfs2X.Entities.Data;

using Items;
[Serializable]

public class SelectedMoveData
{
    private EMoveUnlockType _unlockType;
    public MoveTreeCompletionDataRow _moveSelected;

    public MoveLibItem _forcedMove;
    public int forcedMoveUnlockLevel;

    public ITMItem item;
    
    public SelectedMoveData()
    {
    }
    public SelectedMoveData(ITMItem aItemToUse)
    {
        item = aItemToUse;
    }
    /// <summary>
    /// Unlike validMove, this is true for a row whose move data is null.
    /// </summary>
    public bool hasMoveData
    {
        get 
        {
            if (_forcedMove == null && _moveSelected == null)
            { return false; }
            return true;
        }
    }
    public MoveLibItem moveData
    {
        get
        {
            if(_forcedMove != null)
            {
                return _forcedMove;
            }
            if (_moveSelected == null || _moveSelected.moveData == null)
            {
                return null;
            }
            return _moveSelected.moveData;
        }
    }

    public bool validMove
    {
        // && binds tighter than ||, so this is true for a row with move data, or for any forced
        // move.
        get { return _moveSelected != null && _moveSelected.moveData != null || _forcedMove != null; }
    }

    /// <summary>
    /// The unlock type's integer, a comma, then the move ID when the row has move data. For type 1
    /// and ID 42 the result is "1,42", and without a move it is "1,".
    /// </summary>
    public override String ToString()
    {
        int unlockType = (int)this._unlockType;
        if (_moveSelected != null && _moveSelected.moveData != null)
        {
            return unlockType + "," + _moveSelected.moveData.id.ToString();
        }
        return unlockType + ",";
    }
    /// <summary>
    /// The getter writes the row's move ID and level, or no keys when there is no row. The setter
    /// fills only the forced move and its level, so reading back an object turns the slot into a
    /// forced move and leaves the row untouched.
    /// </summary>
    public SFSObject asSFSObject
    {
        get
        {
            SFSObject data = new SFSObject();
            if (this._moveSelected != null)
            {
                data.PutInt("moveID", _moveSelected.moveData.id);
                data.PutInt("unlockLevel", _moveSelected.currentUnlockLevel);
            }
            return data;
        }
        set
        {
            this._forcedMove = MovesLib.REF.getMove(value.GetInt("moveID"));
            this.forcedMoveUnlockLevel = value.GetInt("unlockLevel");
        }
        
    }

    /// <summary>
    /// A null row is only logged and still stored, which clears the slot's row.
    /// </summary>
    public void setMove(EMoveUnlockType aUnlockType, MoveTreeCompletionDataRow aMove)
    {
        this._unlockType = aUnlockType;
        if (aMove == null)
        {
            UnityEngine.Debug.Log("setMove, aMove is null");
        }
        _moveSelected = aMove;
    }

    public MoveTreeCompletionDataRow move
    {
        get { return _moveSelected; }
    }

}
