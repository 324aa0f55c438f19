using System;
using System.Collections.Generic;
using UnityEngine;
using GoogleFu;

public class PassiveEffectLibrary : MonoBehaviour
{	
	
	public static PassiveEffectLibrary REF;
	
	private BetterList<PassiveEffect>effects = new BetterList<PassiveEffect>();

	public PassiveEffectLibrary()
	{
	}

	/// <summary>
	/// Fills the list only while it is empty, so repeated calls do not add duplicates.
	/// </summary>
	public void init()
	{
		List<PassiveEffectsRow> rows = PassiveEffects.Instance.Rows;
		if (effects.size == 0)
		{
			for (int i =0; i < rows.Count; i++)
			{
				effects.Add(new PassiveEffect(rows[i]));
			}
		}
	}
	
	public void Awake()
	{
		// The first instance survives scene loads; later ones remove only this component.
		if (REF == null)
		{
			DontDestroyOnLoad(this);
			REF = this;
		}
		else
		{
			GameObject.Destroy(this);
		}
	}
	
	public PassiveEffect getPassiveEffect(int aID)
	{
		for (int i =0; i < effects.size; i++)
		{
			if (effects[i].id == aID)
				return effects[i];
		}
		return null;
	}
	
	/// <summary>
	/// Weighted pick: each matching effect is added weighting times, so weightings 3 and 1 give a
	/// four-entry list and a 3-in-4 chance for the first. A weighting of 0 or less excludes the
	/// effect, and null comes back when nothing is left.
	/// </summary>
	public PassiveEffect getPassiveEffect(int aClass, ElementalType aType1, ElementalType aType2)
	{
		BetterList<PassiveEffect> rList = new BetterList<PassiveEffect>();
		for (int i =0; i < effects.size; i++)
		{
			if (effects[i].elementType == aType1 || effects[i].elementType == aType2)
			{
				if ((effects[i].effectClass & aClass) == effects[i].effectClass)
				{
					for (int j = 0; j < effects[i].weighting; j++)
					{
						rList.Add(effects[i]);
					}
				}
			}
		}

		// No match, or only weightings of 0, gives null, as the lookups by ID and name do.
		if (rList.size == 0)
			return null;
		int selectionIndex = UnityEngine.Random.Range(0, rList.size);
		return rList[selectionIndex];
	}

	public PassiveEffect getPassiveEffect(String aName)
	{
		for (int i =0; i < effects.size; i++)
		{
			if (effects[i].name == aName)
				return effects[i];
		}
		return null;
	}
}
