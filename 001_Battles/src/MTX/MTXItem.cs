/*
 * Serializable purchase record whose apply passes its hard, then soft, currency amounts to the
 * current player's change methods, unless no player exists.
 */
using UnityEngine;

namespace MTX
{
	[System.Serializable]
	public class MTXItem
	{
		public string name;
		public int gameUnlock;
		public int monsterID;
		public int softCurrency;
		public int hardCurrency;

		public MTXItem()
		{
		}

		public void apply()
		{
			if (PlayerMain.REF != null) {
				PlayerMain.REF.changeHardCurrency (hardCurrency);
				PlayerMain.REF.changeSoftCurrency (softCurrency);
			}
		}
	}
}
