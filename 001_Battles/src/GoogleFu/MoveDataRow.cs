/*
 * Holds one row of move data as typed public fields and hands it back as text through the
 * IGoogleFuRow members. The constructor takes one string per column in column order. Text columns
 * are copied as they are, and the rest are converted with int, float, bool or byte TryParse. A
 * cell that fails to convert is reported through Debug.LogError and leaves its field at the type's
 * default. Length, the int indexer, GetStringDataByIndex, GetStringData and ToString then read the
 * same 62 fields back, by position 0 to 61 or by lowercased column name. The constructor's
 * parameter order, the index cases, Length and the name cases must be kept in step whenever a
 * column is added or moved.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GoogleFu {

/// <summary>
/// Marks the row as serializable, which lets serializers such as Unity's include its public
/// instance fields.
/// </summary>
[System.Serializable]

public class MoveDataRow : IGoogleFuRow{
  

	/// <summary>
	/// Column 0, parsed with int.TryParse, so a blank or non-integer cell leaves it at 0; for
	/// example "7" gives 7, but "7.0" fails and logs an error.
	/// </summary>
	public int _id;

	/// <summary>
	/// Column 1, copied as given. Like every string column, it must not be null, because
	/// GetStringDataByIndex, GetStringData and ToString all call ToString on it.
	/// </summary>
	public string _movename;

	/// <summary>
	/// Column 2, a float read with float.TryParse under the current culture, so the separators in
	/// the cell must match that culture's.
	/// </summary>
	public float _movespeedmultiplier;

	/// <summary>
	/// Column 3. bool.TryParse accepts only true or false in any letter case, with surrounding
	/// spaces allowed, so a cell of 1, 0, yes or no logs an error and leaves the field false.
	/// </summary>
	public bool _ispassiveeffect;

	/// <summary>
	/// Columns 4 to 7 are strings stored without any check, so an empty cell becomes an empty
	/// string rather than an error.
	/// </summary>
	public string _powerapplicationtype;

	public string _description;

	public string _elementaltype;

	public string _meleerangedstatus;

	/// <summary>
	/// Column 8, an int. Columns 8 to 12 alternate between int and string storage, and each int
	/// stays 0 when its cell fails to parse.
	/// </summary>
	public int _ifmystatuseffect;

	public string _doalternativemove;

	public int _iftheirstatuseffect;

	public string _doalternativemove2;

	/// <summary>
	/// Column 12, an int like columns 8 and 10; a non-integer cell such as "none" logs an error and
	/// leaves 0.
	/// </summary>
	public int _onlyapplypoweriftheirstatuseffect;

	/// <summary>
	/// Column 13 is stored as a float while the next column is an int, so "12.5" is accepted here
	/// but rejected for _power.
	/// </summary>
	public float _effort;

	/// <summary>
	/// Column 14. int.TryParse allows a leading sign and surrounding spaces, so " -5 " becomes -5,
	/// while a value beyond the int range such as "3000000000" fails and leaves 0.
	/// </summary>
	public int _power;

	/// <summary>
	/// Column 15 is a float, column 16 (_splashrange) a string and column 17 a float.
	/// </summary>
	public float _splashpercent;

	public string _splashrange;

	public float _accuracy;

	/// <summary>
	/// Columns 18 to 20 are strings copied without any check.
	/// </summary>
	public string _attackanimation;

	public string _attackanimationhit;

	public string _camerashake;

	/// <summary>
	/// Columns 21 to 27 are floats, each parsed on its own, so a failure in one logs only that
	/// column and leaves the others untouched.
	/// </summary>
	public float _paralyzepercent;

	public float _sleeppercent;

	public float _poisonpercent;

	public float _freezepercent;

	public float _flinchpercent;

	public float _confusionpercent;

	public float _burnpercent;

	/// <summary>
	/// Columns 28 to 34 are seven float multipliers parsed the same way. A blank cell gives 0, not
	/// 1, because the field is simply left at its default.
	/// </summary>
	public float _speedstatmultiplier;

	public float _rangeattackmultiplier;

	public float _meleeattackmultiplier;

	public float _rangedefensemultiplier;

	public float _meleedefensemultiplier;

	public float _accuracymultiplier;

	public float _agilitymultiplier;

	/// <summary>
	/// Columns 35 to 38 are ints parsed one at a time, so any pair of values, such as a minimum of
	/// 3 with a maximum of 1, is stored as given.
	/// </summary>
	public int _minhitsperturn;

	public int _maxhitsperturn;

	public int _minturns;

	public int _maxturns;

	public int _effectsduration;

	public float _criticalhitchance;

	/// <summary>
	/// Columns 41 and 42 are strings; column 43, which follows them, is a float.
	/// </summary>
	public string _damagedistribution;

	public string _addvulnerabilitytype;

	public float _percentchangeofvulnerability;

	/// <summary>
	/// Columns 44 to 48 are five ints, all parsed through the shared integerParseResult.
	/// </summary>
	public int _removesweaknessto;

	public int _addinvulnerabilitytostatus;

	public int _addinvulnerabilitytostatchange;

	public int _addinvulnerabilitytostatlowering;

	public int _addinvulnerabilitytostatraising;

	/// <summary>
	/// Columns 49 to 53 are floats, so a cell holding true or false fails for them and leaves 0f.
	/// </summary>
	public float _hitmyselfwiththispercentageofmove;

	public float _addsonehitkoinvulnerability;

	public float _multihitmultiplier;

	public float _decisiveblowsimmunity;

	public float _decisiveblowschancemultiplier;

	/// <summary>
	/// Column 54 is the second of the two bool columns. As with _ispassiveeffect, "TRUE" parses but
	/// "1" does not.
	/// </summary>
	public bool _mirrorstatuseffects;

	/// <summary>
	/// Columns 55 and 56 are floats, column 57 is a string and column 58 is a float.
	/// </summary>
	public float _nondamagingmovemultiplier;

	public float _energyusagemultiplier;

	public string _alsoapplythismove;

	public float _percentchanceoffollowon;

	/// <summary>
	/// Column 59 is a byte, so only 0 to 255 parse; "300" or "-1" logs an error and leaves 0.
	/// </summary>
	public byte _maxunlocklevel;

	/// <summary>
	/// Column 60 is an int while column 61 is a byte again, so a value of 256 is accepted here but
	/// not for _struggle.
	/// </summary>
	public int _tested;

	public byte _struggle;

	static Dictionary<string,int> colIdToIndex;

/// <summary>
/// Builds the row from 62 strings given in the same order as the fields and indices 0 to 61. A bad
/// numeric cell does not throw: each failed TryParse logs an error naming the column and its raw
/// text, and the field keeps its default (0, 0f or false). Text columns are assigned directly, so a
/// null argument is kept as null.
/// </summary>
public MoveDataRow ( 		string __id,
		string __movename,
		string __movespeedmultiplier,
		string __ispassiveeffect,
		string __powerapplicationtype,
		string __description,
		string __elementaltype,
		string __meleerangedstatus,
		string __ifmystatuseffect,
		string __doalternativemove,
		string __iftheirstatuseffect,
		string __doalternativemove2,
		string __onlyapplypoweriftheirstatuseffect,
		string __effort,
		string __power,
		string __splashpercent,
		string __splashrange,
		string __accuracy,
		string __attackanimation,
		string __attackanimationhit,
		string __camerashake,
		string __paralyzepercent,
		string __sleeppercent,
		string __poisonpercent,
		string __freezepercent,
		string __flinchpercent,
		string __confusionpercent,
		string __burnpercent,
		string __speedstatmultiplier,
		string __rangeattackmultiplier,
		string __meleeattackmultiplier,
		string __rangedefensemultiplier,
		string __meleedefensemultiplier,
		string __accuracymultiplier,
		string __agilitymultiplier,
		string __minhitsperturn,
		string __maxhitsperturn,
		string __minturns,
		string __maxturns,
		string __effectsduration,
		string __criticalhitchance,
		string __damagedistribution,
		string __addvulnerabilitytype,
		string __percentchangeofvulnerability,
		string __removesweaknessto,
		string __addinvulnerabilitytostatus,
		string __addinvulnerabilitytostatchange,
		string __addinvulnerabilitytostatlowering,
		string __addinvulnerabilitytostatraising,
		string __hitmyselfwiththispercentageofmove,
		string __addsonehitkoinvulnerability,
		string __multihitmultiplier,
		string __decisiveblowsimmunity,
		string __decisiveblowschancemultiplier,
		string __mirrorstatuseffects,
		string __nondamagingmovemultiplier,
		string __energyusagemultiplier,
		string __alsoapplythismove,
		string __percentchanceoffollowon,
		string __maxunlocklevel,
		string __tested,
		string __struggle) {
	// Each result variable is declared at the first column of its type and reused by every later
	// column of that type. The field is only assigned when TryParse succeeds.
	int integerParseResult;
     // Worked case: "42" sets _id to 42, while "abc" logs "Failed To Convert id string: abc to
     // int" and _id stays 0.
     if (int.TryParse (__id,out integerParseResult)) {
       _id = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert id string: " + __id + " to int");
     }

			// Assigned as is with no trimming, so any spaces around the cell text stay in
			// _movename.
			_movename = __movename;
	// float.TryParse uses the current culture, so the same cell text can give a different value,
	// or fail, when the program runs under another culture.
	float floatParseResult;
     if (float.TryParse (__movespeedmultiplier,out floatParseResult)) {
       _movespeedmultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert movespeedmultiplier string: " + __movespeedmultiplier + " to float");
     }

	// Declared here and reused for column 54, the only other bool column.
	bool boolParseResult;
     if (bool.TryParse (__ispassiveeffect,out boolParseResult)) {
       _ispassiveeffect = boolParseResult;
     } else {
       Debug.LogError ("Failed To Convert ispassiveeffect string: " + __ispassiveeffect + " to bool");
     }

			// Each step here touches only its own field, and the shared result variable is read
			// right after it is set, so the assignments do not depend on one another's order.
			_powerapplicationtype = __powerapplicationtype;

			_description = __description;

			_elementaltype = __elementaltype;

			_meleerangedstatus = __meleerangedstatus;

     // Columns 8, 10 and 12 take the int path; an empty cell fails and logs an error with nothing
     // between "string:" and " to int".
     if (int.TryParse (__ifmystatuseffect,out integerParseResult)) {
       _ifmystatuseffect = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert ifmystatuseffect string: " + __ifmystatuseffect + " to int");
     }

			_doalternativemove = __doalternativemove;

     if (int.TryParse (__iftheirstatuseffect,out integerParseResult)) {
       _iftheirstatuseffect = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert iftheirstatuseffect string: " + __iftheirstatuseffect + " to int");
     }

			_doalternativemove2 = __doalternativemove2;

     if (int.TryParse (__onlyapplypoweriftheirstatuseffect,out integerParseResult)) {
       _onlyapplypoweriftheirstatuseffect = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert onlyapplypoweriftheirstatuseffect string: " + __onlyapplypoweriftheirstatuseffect + " to int");
     }

     // A failure leaves _effort at 0f; no column has any fallback value other than its type
     // default.
     if (float.TryParse (__effort,out floatParseResult)) {
       _effort = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert effort string: " + __effort + " to float");
     }

     if (int.TryParse (__power,out integerParseResult)) {
       _power = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert power string: " + __power + " to int");
     }

     if (float.TryParse (__splashpercent,out floatParseResult)) {
       _splashpercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert splashpercent string: " + __splashpercent + " to float");
     }

			// Column 16 sits between two float columns and is kept as text.
			_splashrange = __splashrange;

     if (float.TryParse (__accuracy,out floatParseResult)) {
       _accuracy = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert accuracy string: " + __accuracy + " to float");
     }

			_attackanimation = __attackanimation;

			_attackanimationhit = __attackanimationhit;

			_camerashake = __camerashake;

     // Each column below logs its own error, so a row with three bad cells produces three console
     // errors but still yields a complete object.
     if (float.TryParse (__paralyzepercent,out floatParseResult)) {
       _paralyzepercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert paralyzepercent string: " + __paralyzepercent + " to float");
     }

     if (float.TryParse (__sleeppercent,out floatParseResult)) {
       _sleeppercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert sleeppercent string: " + __sleeppercent + " to float");
     }

     if (float.TryParse (__poisonpercent,out floatParseResult)) {
       _poisonpercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert poisonpercent string: " + __poisonpercent + " to float");
     }

     if (float.TryParse (__freezepercent,out floatParseResult)) {
       _freezepercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert freezepercent string: " + __freezepercent + " to float");
     }

     if (float.TryParse (__flinchpercent,out floatParseResult)) {
       _flinchpercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert flinchpercent string: " + __flinchpercent + " to float");
     }

     if (float.TryParse (__confusionpercent,out floatParseResult)) {
       _confusionpercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert confusionpercent string: " + __confusionpercent + " to float");
     }

     if (float.TryParse (__burnpercent,out floatParseResult)) {
       _burnpercent = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert burnpercent string: " + __burnpercent + " to float");
     }

     if (float.TryParse (__speedstatmultiplier,out floatParseResult)) {
       _speedstatmultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert speedstatmultiplier string: " + __speedstatmultiplier + " to float");
     }

     if (float.TryParse (__rangeattackmultiplier,out floatParseResult)) {
       _rangeattackmultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert rangeattackmultiplier string: " + __rangeattackmultiplier + " to float");
     }

     if (float.TryParse (__meleeattackmultiplier,out floatParseResult)) {
       _meleeattackmultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert meleeattackmultiplier string: " + __meleeattackmultiplier + " to float");
     }

     if (float.TryParse (__rangedefensemultiplier,out floatParseResult)) {
       _rangedefensemultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert rangedefensemultiplier string: " + __rangedefensemultiplier + " to float");
     }

     if (float.TryParse (__meleedefensemultiplier,out floatParseResult)) {
       _meleedefensemultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert meleedefensemultiplier string: " + __meleedefensemultiplier + " to float");
     }

     if (float.TryParse (__accuracymultiplier,out floatParseResult)) {
       _accuracymultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert accuracymultiplier string: " + __accuracymultiplier + " to float");
     }

     if (float.TryParse (__agilitymultiplier,out floatParseResult)) {
       _agilitymultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert agilitymultiplier string: " + __agilitymultiplier + " to float");
     }

     // int.TryParse rejects group separators, so "1,000" fails here, even though float.TryParse in
     // the float columns accepts such separators under a culture that uses commas for them.
     if (int.TryParse (__minhitsperturn,out integerParseResult)) {
       _minhitsperturn = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert minhitsperturn string: " + __minhitsperturn + " to int");
     }

     if (int.TryParse (__maxhitsperturn,out integerParseResult)) {
       _maxhitsperturn = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert maxhitsperturn string: " + __maxhitsperturn + " to int");
     }

     if (int.TryParse (__minturns,out integerParseResult)) {
       _minturns = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert minturns string: " + __minturns + " to int");
     }

     if (int.TryParse (__maxturns,out integerParseResult)) {
       _maxturns = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert maxturns string: " + __maxturns + " to int");
     }

     if (int.TryParse (__effectsduration,out integerParseResult)) {
       _effectsduration = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert effectsduration string: " + __effectsduration + " to int");
     }

     // Column 40 is a float, so a chance written as "5%" fails because the percent sign is not
     // accepted, and the field stays 0.
     if (float.TryParse (__criticalhitchance,out floatParseResult)) {
       _criticalhitchance = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert criticalhitchance string: " + __criticalhitchance + " to float");
     }

			// Columns 41 and 42 are copied as text; this class does not interpret them.
			_damagedistribution = __damagedistribution;

			_addvulnerabilitytype = __addvulnerabilitytype;

     if (float.TryParse (__percentchangeofvulnerability,out floatParseResult)) {
       _percentchangeofvulnerability = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert percentchangeofvulnerability string: " + __percentchangeofvulnerability + " to float");
     }

     if (int.TryParse (__removesweaknessto,out integerParseResult)) {
       _removesweaknessto = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert removesweaknessto string: " + __removesweaknessto + " to int");
     }

     if (int.TryParse (__addinvulnerabilitytostatus,out integerParseResult)) {
       _addinvulnerabilitytostatus = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert addinvulnerabilitytostatus string: " + __addinvulnerabilitytostatus + " to int");
     }

     if (int.TryParse (__addinvulnerabilitytostatchange,out integerParseResult)) {
       _addinvulnerabilitytostatchange = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert addinvulnerabilitytostatchange string: " + __addinvulnerabilitytostatchange + " to int");
     }

     if (int.TryParse (__addinvulnerabilitytostatlowering,out integerParseResult)) {
       _addinvulnerabilitytostatlowering = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert addinvulnerabilitytostatlowering string: " + __addinvulnerabilitytostatlowering + " to int");
     }

     if (int.TryParse (__addinvulnerabilitytostatraising,out integerParseResult)) {
       _addinvulnerabilitytostatraising = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert addinvulnerabilitytostatraising string: " + __addinvulnerabilitytostatraising + " to int");
     }

     if (float.TryParse (__hitmyselfwiththispercentageofmove,out floatParseResult)) {
       _hitmyselfwiththispercentageofmove = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert hitmyselfwiththispercentageofmove string: " + __hitmyselfwiththispercentageofmove + " to float");
     }

     if (float.TryParse (__addsonehitkoinvulnerability,out floatParseResult)) {
       _addsonehitkoinvulnerability = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert addsonehitkoinvulnerability string: " + __addsonehitkoinvulnerability + " to float");
     }

     if (float.TryParse (__multihitmultiplier,out floatParseResult)) {
       _multihitmultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert multihitmultiplier string: " + __multihitmultiplier + " to float");
     }

     if (float.TryParse (__decisiveblowsimmunity,out floatParseResult)) {
       _decisiveblowsimmunity = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert decisiveblowsimmunity string: " + __decisiveblowsimmunity + " to float");
     }

     if (float.TryParse (__decisiveblowschancemultiplier,out floatParseResult)) {
       _decisiveblowschancemultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert decisiveblowschancemultiplier string: " + __decisiveblowschancemultiplier + " to float");
     }

     // Reuses boolParseResult from column 3. "False" parses to false with no error, while an empty
     // cell logs an error and also leaves false, so the field alone cannot tell the two cases
     // apart.
     if (bool.TryParse (__mirrorstatuseffects,out boolParseResult)) {
       _mirrorstatuseffects = boolParseResult;
     } else {
       Debug.LogError ("Failed To Convert mirrorstatuseffects string: " + __mirrorstatuseffects + " to bool");
     }

     if (float.TryParse (__nondamagingmovemultiplier,out floatParseResult)) {
       _nondamagingmovemultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert nondamagingmovemultiplier string: " + __nondamagingmovemultiplier + " to float");
     }

     if (float.TryParse (__energyusagemultiplier,out floatParseResult)) {
       _energyusagemultiplier = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert energyusagemultiplier string: " + __energyusagemultiplier + " to float");
     }

			// Column 57 is stored as text, and nothing here checks it against any other row.
			_alsoapplythismove = __alsoapplythismove;

     if (float.TryParse (__percentchanceoffollowon,out floatParseResult)) {
       _percentchanceoffollowon = floatParseResult;
     } else {
       Debug.LogError ("Failed To Convert percentchanceoffollowon string: " + __percentchanceoffollowon + " to float");
     }
	// The byte result variable is declared at the first byte column and reused for column 61.
	byte byteParseResult;
     // byte.TryParse fails outside 0 to 255, so "256" logs an error and leaves _maxunlocklevel at
     // 0 rather than clamping it to 255.
     if (byte.TryParse (__maxunlocklevel,out byteParseResult)) {
       _maxunlocklevel = byteParseResult;
     } else {
       Debug.LogError ("Failed To Convert maxunlocklevel string: " + __maxunlocklevel + " to byte");
     }

     if (int.TryParse (__tested,out integerParseResult)) {
       _tested = integerParseResult;
     } else {
       Debug.LogError ("Failed To Convert tested string: " + __tested + " to int");
     }

     // Last column: after it, every field holds either its parsed value or its default.
     if (byte.TryParse (__struggle,out byteParseResult)) {
       _struggle = byteParseResult;
     } else {
       Debug.LogError ("Failed To Convert struggle string: " + __struggle + " to byte");
     }

}

	#region IGoogleFuRow Members
    /// Returns the number of columns available for this row.  Can be used to iterate using the 'this[int i] 
    /// indexer instead of specifying the exact column name
    public int Length {
		// Fixed at 62 to match cases 0 to 61 in GetStringDataByIndex. It is not computed, so
		// adding a column means changing this number as well.
		get { return 62; }
	}
    
    /// Allows iteration by index instead of exact column name.  Use Length property to determine the number of columns available
	public string this[int i] {
		// Read-only. For example, this[14] returns the same text as GetStringDataByIndex(14), the
		// _power value.
		get { return this.GetStringDataByIndex(i); }
	}

    /// Gets data by the column's index as a string
    public string GetStringDataByIndex(int index) { 
		// Stays empty for any index without a case, so -1 or 62 returns "" instead of throwing.
		string retStr = string.Empty;

		// The cases follow the constructor's parameter order. Numbers are formatted with the
		// current culture, and bools as "True" or "False", which bool.TryParse reads back.
		switch(index){
		case 0:
			retStr = _id.ToString();			break;
		case 1:
			retStr = _movename.ToString();			break;
		case 2:
			retStr = _movespeedmultiplier.ToString();			break;
		case 3:
			retStr = _ispassiveeffect.ToString();			break;
		case 4:
			retStr = _powerapplicationtype.ToString();			break;
		case 5:
			retStr = _description.ToString();			break;
		case 6:
			retStr = _elementaltype.ToString();			break;
		case 7:
			retStr = _meleerangedstatus.ToString();			break;
		case 8:
			retStr = _ifmystatuseffect.ToString();			break;
		case 9:
			retStr = _doalternativemove.ToString();			break;
		case 10:
			retStr = _iftheirstatuseffect.ToString();			break;
		case 11:
			retStr = _doalternativemove2.ToString();			break;
		case 12:
			retStr = _onlyapplypoweriftheirstatuseffect.ToString();			break;
		case 13:
			retStr = _effort.ToString();			break;
		case 14:
			retStr = _power.ToString();			break;
		case 15:
			retStr = _splashpercent.ToString();			break;
		case 16:
			retStr = _splashrange.ToString();			break;
		case 17:
			retStr = _accuracy.ToString();			break;
		case 18:
			retStr = _attackanimation.ToString();			break;
		case 19:
			retStr = _attackanimationhit.ToString();			break;
		case 20:
			retStr = _camerashake.ToString();			break;
		case 21:
			retStr = _paralyzepercent.ToString();			break;
		case 22:
			retStr = _sleeppercent.ToString();			break;
		case 23:
			retStr = _poisonpercent.ToString();			break;
		case 24:
			retStr = _freezepercent.ToString();			break;
		case 25:
			retStr = _flinchpercent.ToString();			break;
		case 26:
			retStr = _confusionpercent.ToString();			break;
		case 27:
			retStr = _burnpercent.ToString();			break;
		case 28:
			retStr = _speedstatmultiplier.ToString();			break;
		case 29:
			retStr = _rangeattackmultiplier.ToString();			break;
		case 30:
			retStr = _meleeattackmultiplier.ToString();			break;
		case 31:
			retStr = _rangedefensemultiplier.ToString();			break;
		case 32:
			retStr = _meleedefensemultiplier.ToString();			break;
		case 33:
			retStr = _accuracymultiplier.ToString();			break;
		case 34:
			retStr = _agilitymultiplier.ToString();			break;
		case 35:
			retStr = _minhitsperturn.ToString();			break;
		case 36:
			retStr = _maxhitsperturn.ToString();			break;
		case 37:
			retStr = _minturns.ToString();			break;
		case 38:
			retStr = _maxturns.ToString();			break;
		case 39:
			retStr = _effectsduration.ToString();			break;
		case 40:
			retStr = _criticalhitchance.ToString();			break;
		case 41:
			retStr = _damagedistribution.ToString();			break;
		case 42:
			retStr = _addvulnerabilitytype.ToString();			break;
		case 43:
			retStr = _percentchangeofvulnerability.ToString();			break;
		case 44:
			retStr = _removesweaknessto.ToString();			break;
		case 45:
			retStr = _addinvulnerabilitytostatus.ToString();			break;
		case 46:
			retStr = _addinvulnerabilitytostatchange.ToString();			break;
		case 47:
			retStr = _addinvulnerabilitytostatlowering.ToString();			break;
		case 48:
			retStr = _addinvulnerabilitytostatraising.ToString();			break;
		case 49:
			retStr = _hitmyselfwiththispercentageofmove.ToString();			break;
		case 50:
			retStr = _addsonehitkoinvulnerability.ToString();			break;
		case 51:
			retStr = _multihitmultiplier.ToString();			break;
		case 52:
			retStr = _decisiveblowsimmunity.ToString();			break;
		case 53:
			retStr = _decisiveblowschancemultiplier.ToString();			break;
		case 54:
			retStr = _mirrorstatuseffects.ToString();			break;
		case 55:
			retStr = _nondamagingmovemultiplier.ToString();			break;
		case 56:
			retStr = _energyusagemultiplier.ToString();			break;
		case 57:
			retStr = _alsoapplythismove.ToString();			break;
		case 58:
			retStr = _percentchanceoffollowon.ToString();			break;
		case 59:
			retStr = _maxunlocklevel.ToString();			break;
		case 60:
			retStr = _tested.ToString();			break;
		case 61:
			retStr = _struggle.ToString();			break;
	}

	// The text is built from the fields at call time, so a public field changed after construction
	// shows up on the next call.
	return retStr;

 }

        /// Gets data by the column's name (determined by the schema) as a string
       public string GetStringData(string colID) {
		
		// Returned unchanged for any name not listed, so a typo such as "pwoer" gives "" rather
		// than an error.
		string retStr = string.Empty;

		// Lowercasing makes the match case-insensitive, so "Power" and "POWER" both reach the
		// "power" case. The names are the field names without the leading underscore, and colID
		// must not be null because ToLower is called on it.
		switch(colID.ToLower()){
		case "id" :
			retStr = _id.ToString();			break;
		case "movename" :
			retStr = _movename.ToString();			break;
		case "movespeedmultiplier" :
			retStr = _movespeedmultiplier.ToString();			break;
		case "ispassiveeffect" :
			retStr = _ispassiveeffect.ToString();			break;
		case "powerapplicationtype" :
			retStr = _powerapplicationtype.ToString();			break;
		case "description" :
			retStr = _description.ToString();			break;
		case "elementaltype" :
			retStr = _elementaltype.ToString();			break;
		case "meleerangedstatus" :
			retStr = _meleerangedstatus.ToString();			break;
		case "ifmystatuseffect" :
			retStr = _ifmystatuseffect.ToString();			break;
		case "doalternativemove" :
			retStr = _doalternativemove.ToString();			break;
		case "iftheirstatuseffect" :
			retStr = _iftheirstatuseffect.ToString();			break;
		case "doalternativemove2" :
			retStr = _doalternativemove2.ToString();			break;
		case "onlyapplypoweriftheirstatuseffect" :
			retStr = _onlyapplypoweriftheirstatuseffect.ToString();			break;
		case "effort" :
			retStr = _effort.ToString();			break;
		case "power" :
			retStr = _power.ToString();			break;
		case "splashpercent" :
			retStr = _splashpercent.ToString();			break;
		case "splashrange" :
			retStr = _splashrange.ToString();			break;
		case "accuracy" :
			retStr = _accuracy.ToString();			break;
		case "attackanimation" :
			retStr = _attackanimation.ToString();			break;
		case "attackanimationhit" :
			retStr = _attackanimationhit.ToString();			break;
		case "camerashake" :
			retStr = _camerashake.ToString();			break;
		case "paralyzepercent" :
			retStr = _paralyzepercent.ToString();			break;
		case "sleeppercent" :
			retStr = _sleeppercent.ToString();			break;
		case "poisonpercent" :
			retStr = _poisonpercent.ToString();			break;
		case "freezepercent" :
			retStr = _freezepercent.ToString();			break;
		case "flinchpercent" :
			retStr = _flinchpercent.ToString();			break;
		case "confusionpercent" :
			retStr = _confusionpercent.ToString();			break;
		case "burnpercent" :
			retStr = _burnpercent.ToString();			break;
		case "speedstatmultiplier" :
			retStr = _speedstatmultiplier.ToString();			break;
		case "rangeattackmultiplier" :
			retStr = _rangeattackmultiplier.ToString();			break;
		case "meleeattackmultiplier" :
			retStr = _meleeattackmultiplier.ToString();			break;
		case "rangedefensemultiplier" :
			retStr = _rangedefensemultiplier.ToString();			break;
		case "meleedefensemultiplier" :
			retStr = _meleedefensemultiplier.ToString();			break;
		case "accuracymultiplier" :
			retStr = _accuracymultiplier.ToString();			break;
		case "agilitymultiplier" :
			retStr = _agilitymultiplier.ToString();			break;
		case "minhitsperturn" :
			retStr = _minhitsperturn.ToString();			break;
		case "maxhitsperturn" :
			retStr = _maxhitsperturn.ToString();			break;
		case "minturns" :
			retStr = _minturns.ToString();			break;
		case "maxturns" :
			retStr = _maxturns.ToString();			break;
		case "effectsduration" :
			retStr = _effectsduration.ToString();			break;
		case "criticalhitchance" :
			retStr = _criticalhitchance.ToString();			break;
		case "damagedistribution" :
			retStr = _damagedistribution.ToString();			break;
		case "addvulnerabilitytype" :
			retStr = _addvulnerabilitytype.ToString();			break;
		case "percentchangeofvulnerability" :
			retStr = _percentchangeofvulnerability.ToString();			break;
		case "removesweaknessto" :
			retStr = _removesweaknessto.ToString();			break;
		case "addinvulnerabilitytostatus" :
			retStr = _addinvulnerabilitytostatus.ToString();			break;
		case "addinvulnerabilitytostatchange" :
			retStr = _addinvulnerabilitytostatchange.ToString();			break;
		case "addinvulnerabilitytostatlowering" :
			retStr = _addinvulnerabilitytostatlowering.ToString();			break;
		case "addinvulnerabilitytostatraising" :
			retStr = _addinvulnerabilitytostatraising.ToString();			break;
		case "hitmyselfwiththispercentageofmove" :
			retStr = _hitmyselfwiththispercentageofmove.ToString();			break;
		case "addsonehitkoinvulnerability" :
			retStr = _addsonehitkoinvulnerability.ToString();			break;
		case "multihitmultiplier" :
			retStr = _multihitmultiplier.ToString();			break;
		case "decisiveblowsimmunity" :
			retStr = _decisiveblowsimmunity.ToString();			break;
		case "decisiveblowschancemultiplier" :
			retStr = _decisiveblowschancemultiplier.ToString();			break;
		case "mirrorstatuseffects" :
			retStr = _mirrorstatuseffects.ToString();			break;
		case "nondamagingmovemultiplier" :
			retStr = _nondamagingmovemultiplier.ToString();			break;
		case "energyusagemultiplier" :
			retStr = _energyusagemultiplier.ToString();			break;
		case "alsoapplythismove" :
			retStr = _alsoapplythismove.ToString();			break;
		case "percentchanceoffollowon" :
			retStr = _percentchanceoffollowon.ToString();			break;
		case "maxunlocklevel" :
			retStr = _maxunlocklevel.ToString();			break;
		case "tested" :
			retStr = _tested.ToString();			break;
		case "struggle" :
			retStr = _struggle.ToString();			break; 

		} 
		return retStr;
	}
	#endregion

	#region Standard C# object overloads
	/// Returns all the data in this row as a single string
	public override string ToString() {
		// Builds the text by repeated concatenation in column order, writing each column as "{name
		// : value} ". A row with id 3 starts "{id : 3} {movename : ", and the result ends with a
		// space after the struggle entry.
		string retStr = string.Empty; 

		  retStr += "{id : " + _id.ToString () + "} "; 
		  retStr += "{movename : " + _movename.ToString () + "} "; 
		  retStr += "{movespeedmultiplier : " + _movespeedmultiplier.ToString () + "} "; 
		  retStr += "{ispassiveeffect : " + _ispassiveeffect.ToString () + "} "; 
		  retStr += "{powerapplicationtype : " + _powerapplicationtype.ToString () + "} "; 
		  retStr += "{description : " + _description.ToString () + "} "; 
		  retStr += "{elementaltype : " + _elementaltype.ToString () + "} "; 
		  retStr += "{meleerangedstatus : " + _meleerangedstatus.ToString () + "} "; 
		  retStr += "{ifmystatuseffect : " + _ifmystatuseffect.ToString () + "} "; 
		  retStr += "{doalternativemove : " + _doalternativemove.ToString () + "} "; 
		  retStr += "{iftheirstatuseffect : " + _iftheirstatuseffect.ToString () + "} "; 
		  retStr += "{doalternativemove2 : " + _doalternativemove2.ToString () + "} "; 
		  retStr += "{onlyapplypoweriftheirstatuseffect : " + _onlyapplypoweriftheirstatuseffect.ToString () + "} "; 
		  retStr += "{effort : " + _effort.ToString () + "} "; 
		  retStr += "{power : " + _power.ToString () + "} "; 
		  retStr += "{splashpercent : " + _splashpercent.ToString () + "} "; 
		  retStr += "{splashrange : " + _splashrange.ToString () + "} "; 
		  retStr += "{accuracy : " + _accuracy.ToString () + "} "; 
		  retStr += "{attackanimation : " + _attackanimation.ToString () + "} "; 
		  retStr += "{attackanimationhit : " + _attackanimationhit.ToString () + "} "; 
		  retStr += "{camerashake : " + _camerashake.ToString () + "} "; 
		  retStr += "{paralyzepercent : " + _paralyzepercent.ToString () + "} "; 
		  retStr += "{sleeppercent : " + _sleeppercent.ToString () + "} "; 
		  retStr += "{poisonpercent : " + _poisonpercent.ToString () + "} "; 
		  retStr += "{freezepercent : " + _freezepercent.ToString () + "} "; 
		  retStr += "{flinchpercent : " + _flinchpercent.ToString () + "} "; 
		  retStr += "{confusionpercent : " + _confusionpercent.ToString () + "} "; 
		  retStr += "{burnpercent : " + _burnpercent.ToString () + "} "; 
		  retStr += "{speedstatmultiplier : " + _speedstatmultiplier.ToString () + "} "; 
		  retStr += "{rangeattackmultiplier : " + _rangeattackmultiplier.ToString () + "} "; 
		  retStr += "{meleeattackmultiplier : " + _meleeattackmultiplier.ToString () + "} "; 
		  retStr += "{rangedefensemultiplier : " + _rangedefensemultiplier.ToString () + "} "; 
		  retStr += "{meleedefensemultiplier : " + _meleedefensemultiplier.ToString () + "} "; 
		  retStr += "{accuracymultiplier : " + _accuracymultiplier.ToString () + "} "; 
		  retStr += "{agilitymultiplier : " + _agilitymultiplier.ToString () + "} "; 
		  retStr += "{minhitsperturn : " + _minhitsperturn.ToString () + "} "; 
		  retStr += "{maxhitsperturn : " + _maxhitsperturn.ToString () + "} "; 
		  retStr += "{minturns : " + _minturns.ToString () + "} "; 
		  retStr += "{maxturns : " + _maxturns.ToString () + "} "; 
		  retStr += "{effectsduration : " + _effectsduration.ToString () + "} "; 
		  retStr += "{criticalhitchance : " + _criticalhitchance.ToString () + "} "; 
		  retStr += "{damagedistribution : " + _damagedistribution.ToString () + "} "; 
		  retStr += "{addvulnerabilitytype : " + _addvulnerabilitytype.ToString () + "} "; 
		  retStr += "{percentchangeofvulnerability : " + _percentchangeofvulnerability.ToString () + "} "; 
		  retStr += "{removesweaknessto : " + _removesweaknessto.ToString () + "} "; 
		  retStr += "{addinvulnerabilitytostatus : " + _addinvulnerabilitytostatus.ToString () + "} "; 
		  retStr += "{addinvulnerabilitytostatchange : " + _addinvulnerabilitytostatchange.ToString () + "} "; 
		  retStr += "{addinvulnerabilitytostatlowering : " + _addinvulnerabilitytostatlowering.ToString () + "} "; 
		  retStr += "{addinvulnerabilitytostatraising : " + _addinvulnerabilitytostatraising.ToString () + "} "; 
		  retStr += "{hitmyselfwiththispercentageofmove : " + _hitmyselfwiththispercentageofmove.ToString () + "} "; 
		  retStr += "{addsonehitkoinvulnerability : " + _addsonehitkoinvulnerability.ToString () + "} "; 
		  retStr += "{multihitmultiplier : " + _multihitmultiplier.ToString () + "} "; 
		  retStr += "{decisiveblowsimmunity : " + _decisiveblowsimmunity.ToString () + "} "; 
		  retStr += "{decisiveblowschancemultiplier : " + _decisiveblowschancemultiplier.ToString () + "} "; 
		  retStr += "{mirrorstatuseffects : " + _mirrorstatuseffects.ToString () + "} "; 
		  retStr += "{nondamagingmovemultiplier : " + _nondamagingmovemultiplier.ToString () + "} "; 
		  retStr += "{energyusagemultiplier : " + _energyusagemultiplier.ToString () + "} "; 
		  retStr += "{alsoapplythismove : " + _alsoapplythismove.ToString () + "} "; 
		  retStr += "{percentchanceoffollowon : " + _percentchanceoffollowon.ToString () + "} "; 
		  retStr += "{maxunlocklevel : " + _maxunlocklevel.ToString () + "} "; 
		  retStr += "{tested : " + _tested.ToString () + "} "; 
		  retStr += "{struggle : " + _struggle.ToString () + "} "; 

		return retStr;
	}
 


	#endregion
}
}
