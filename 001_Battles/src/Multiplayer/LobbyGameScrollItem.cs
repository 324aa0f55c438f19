using System;
using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// One battle room in the lobby's list: its name, its monsters' levels, how full it is, and
	/// whether it has a password; a click asks to join it.
	/// </summary>
	public class LobbyGameScrollItem : MonoBehaviour
	{
		public delegate void OnClickRoomJoin(Sfs2X.Entities.Room aRoom);
		public event OnClickRoomJoin onClickRoomJoin;

		public UILabel gameName;
		public UILabel details;
		public bool isPrivate;
		// The highest level of the room's monsters ("L5, L7" gives 7).
		public int maxLevel;
		public Sfs2X.Entities.Room sfRoom;

		public void initFromVars(Sfs2X.Entities.Room aRoom, string aName, string aLevelString, int aNumberOfUsers)
		{
			sfRoom = aRoom;
			isPrivate = aRoom.IsPasswordProtected;
			maxLevel = 0;
			foreach (string level in aLevelString.Split(new char[] { ',', ' ', 'L' }, StringSplitOptions.RemoveEmptyEntries))
			{
				maxLevel = Math.Max(maxLevel, Convert.ToInt32(level));
			}
			gameName.text = aName.Substring(1);
			details.text = aLevelString + " (" + aNumberOfUsers + "/2)" + (isPrivate ? " Locked" : string.Empty);
		}

		public void onClick()
		{
			if (onClickRoomJoin != null)
				onClickRoomJoin(sfRoom);
		}
	}
}
