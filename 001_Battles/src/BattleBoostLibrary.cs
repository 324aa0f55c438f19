/*
 * Fills the library with one BattleBoostItem for each row of the ItemsBattleBoosts sheet, in row
 * order.
 */
using UnityEngine;
using GoogleFu;
using System.Collections.Generic;
using Items;

public class BattleBoostLibrary : GenericLibrary
{
	

	public BattleBoostLibrary()
	{
		List<ItemsBattleBoostsRow> boosts = ItemsBattleBoosts.Instance.Rows;

		for(int q = 0; q < boosts.Count; q ++)
		{
			_items.Add(new BattleBoostItem(boosts[q]));
		}

		_name = "Battle Boost Library";
	}
}
