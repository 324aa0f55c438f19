/*
 * Builds one MoveAnimationLibItem per MoveAnimationNames row when the static REF instance is
 * created, and finds entries by exact name with a linear scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

public class MovesAnimationLib
{
	private BetterList<MoveAnimationLibItem> animations = new BetterList<MoveAnimationLibItem>();
	public MovesAnimationLib() 
	{
		List<MoveAnimationNamesRow> rows = MoveAnimationNames.Instance.Rows;
		for (int i =0; i < rows.Count; i++)
		{
			animations.Add(new MoveAnimationLibItem(rows[i]));
		}
	}

	public static MovesAnimationLib REF = new MovesAnimationLib();

	public BetterList<MoveAnimationLibItem> items
	{
		get
		{
			return animations;
		}
	}
	
	public MoveAnimationLibItem  getAnimation(String aName)
	{
		for (int i =0; i < animations.size; i++)
		{
			if (animations[i].name == aName)
				return animations[i];
		}
		// No item has that name, so callers must handle null.
		return null;
	}
}
