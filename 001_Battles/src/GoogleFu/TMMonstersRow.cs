/*
 * Holds one row of monster data as 48 typed public fields and converts the row back to strings on
 * demand. The constructor takes every column as a string, in field declaration order: text columns
 * are stored as given, and numeric columns are parsed with int.TryParse or float.TryParse. A parse
 * failure is logged and leaves that field at its default of zero, and construction carries on.
 * Afterwards the same values can be read back as strings by position (Length, the indexer,
 * GetStringDataByIndex), by case-insensitive column name (GetStringData), or all at once
 * (ToString). Nothing changes the fields after construction except direct writes to the public
 * fields.
 */
using System;
using UnityEngine;

namespace GoogleFu
{
	/// <summary>
	/// Marks the class serializable, so Unity can save these public fields when a row is held by a
	/// serialized object and show them in the inspector.
	/// </summary>
	[System.Serializable]
	public class TMMonstersRow: IGoogleFuRow
	{
		/// <summary>
		/// Parsed from the first constructor argument and returned at index 0 or under the key
		/// "id"; an unparsable value leaves it at 0.
		/// </summary>
		public int 						 _id;
		public string 						 _name;
		public string 						 _description;
		/// <summary>
		/// String columns such as this one are copied from the constructor arguments with no
		/// trimming or checks, so an empty or null argument is stored unchanged.
		/// </summary>
		public string 						 _evolvesto;
		public string 						 _primaryelement;
		public string 						 _secondaryelement;
		/// <summary>
		/// Stored as an int, so the source text must be a whole number: "16" gives 16, while "16.0"
		/// fails to parse and leaves 0.
		/// </summary>
		public int 						 _evolvesat;
		/// <summary>
		/// This field and the float fields after it are parsed with float.TryParse, so fractional
		/// source values such as "45.5" are kept.
		/// </summary>
		public float 						 _hp;
		public float 						 _hpperlevel;
		public float 						 _hpat50;
		public float 						 _hpat100;
		public float 						 _energy;
		public float 						 _energyperlevel;
		public float 						 _energyat50;
		public float 						 _energyat100;
		public float 						 _meleeattack;
		public float 						 _meleedefense;
		public float 						 _rangeattack;
		public float 						 _rangedefense;
		public float 						 _speed;
		public float 						 _resistance;
		public float 						 _accuracy;
		public float 						 _agility;
		public float 						 _meleeattackperlevel;
		public float 						 _meleeattackat50;
		public float 						 _meleedefenseperlevel;
		public float 						 _meleedefenseat50;
		public float 						 _rangeattackperlevel;
		public float 						 _rangeattackat50;
		public float 						 _rangedefenseperlevel;
		/// <summary>
		/// Declared between the range-defense fields; this declaration order is the order used by
		/// the constructor parameters and by index 30 in GetStringDataByIndex.
		/// </summary>
		public float 						 _accuracyperlevel;
		public float 						 _rangedefenseat50;
		public float 						 _speedperlevel;
		public float 						 _speedat50;
		/// <summary>
		/// The four move-tree columns are plain strings copied from the constructor arguments
		/// without interpretation.
		/// </summary>
		public string 						 _movetree1;
		public string 						 _movetree2;
		public string 						 _movetree3;
		public string 						 _movetree4;
		public string 						 _xpdevmodel;
		/// <summary>
		/// This field and the int fields that follow are parsed with int.TryParse, so decimal text
		/// such as "12.5" fails and leaves 0.
		/// </summary>
		public int 						 _catchrate;
		public int 						 _passiveeffectclasses;
		public int 						 _currentlyworking;
		public int 						 _baseexperienceyield;
		/// <summary>
		/// Kept as an int, not a bool: "1" or "0" parse, but text like "true" fails the int parse
		/// and leaves 0.
		/// </summary>
		public int 						 _isstartermonster;
		/// <summary>
		/// Each companion name string is followed by an int level-difference field; the two are
		/// parsed independently, so a name can be stored even when its level difference failed to
		/// parse.
		/// </summary>
		public string 						 _companiona;
		public int 						 _companionaleveldiff;
		public string 						 _companionb;
		public int 						 _companionbleveldiff;


		/// <summary>
		/// Takes all 48 columns as strings, in the same order as the field declarations and the
		/// GetStringDataByIndex indices. Each numeric column is parsed on its own, so one bad value
		/// does not stop the rest from being filled. Example: __hp "45.5" sets _hp to 45.5, while
		/// __hp "abc" logs an error and leaves _hp at 0.
		/// </summary>
		public TMMonstersRow(  string __id, string __name, string __description, string __evolvesto, string __primaryelement, string __secondaryelement, string __evolvesat, string __hp, string __hpperlevel, string __hpat50, string __hpat100, string __energy, string __energyperlevel, string __energyat50, string __energyat100, string __meleeattack, string __meleedefense, string __rangeattack, string __rangedefense, string __speed, string __resistance, string __accuracy, string __agility, string __meleeattackperlevel, string __meleeattackat50, string __meleedefenseperlevel, string __meleedefenseat50, string __rangeattackperlevel, string __rangeattackat50, string __rangedefenseperlevel, string __accuracyperlevel, string __rangedefenseat50, string __speedperlevel, string __speedat50, string __movetree1, string __movetree2, string __movetree3, string __movetree4, string __xpdevmodel, string __catchrate, string __passiveeffectclasses, string __currentlyworking, string __baseexperienceyield, string __isstartermonster, string __companiona, string __companionaleveldiff, string __companionb, string __companionbleveldiff )
		{
			int _idTemp;
			// int.TryParse returns false for null, empty, non-numeric or out-of-range text such as
			// "3000000000", and all of these take the else branch.
			if (int.TryParse(__id, out _idTemp))
			{
				_id = _idTemp;
			}
			else
			{
				// On failure the field keeps its default value of 0 and construction goes on. The
				// log line shows the raw text, which is empty when the argument was null.
				Debug.LogError("Failed To Convert id string: " + __id + " to int");
			}
			// Text columns are assigned directly; a null argument stays null here and makes the
			// later ToString calls on this field throw.
			_name = __name;
			_description = __description;
			_evolvesto = __evolvesto;
			_primaryelement = __primaryelement;
			_secondaryelement = __secondaryelement;
			int _evolvesatTemp;
			if (int.TryParse(__evolvesat, out _evolvesatTemp))
			{
				_evolvesat = _evolvesatTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert evolvesat string: " + __evolvesat + " to int");
			}
			float _hpTemp;
			// float.TryParse with no culture argument reads the text using the current culture, so
			// the decimal separator it accepts depends on the machine's settings.
			if (float.TryParse(__hp, out _hpTemp))
			{
				_hp = _hpTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert hp string: " + __hp + " to float");
			}
			float _hpperlevelTemp;
			if (float.TryParse(__hpperlevel, out _hpperlevelTemp))
			{
				_hpperlevel = _hpperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert hpperlevel string: " + __hpperlevel + " to float");
			}
			float _hpat50Temp;
			if (float.TryParse(__hpat50, out _hpat50Temp))
			{
				_hpat50 = _hpat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert hpat50 string: " + __hpat50 + " to float");
			}
			// Each "at100" and "at50" column is read from its own argument, not derived from the
			// per-level or base values, so the stored numbers need not agree with one another.
			float _hpat100Temp;
			if (float.TryParse(__hpat100, out _hpat100Temp))
			{
				_hpat100 = _hpat100Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert hpat100 string: " + __hpat100 + " to float");
			}
			// The energy columns follow the same pattern as the hp columns: base, per-level, at-50
			// and at-100 values, each parsed separately as a float.
			float _energyTemp;
			if (float.TryParse(__energy, out _energyTemp))
			{
				_energy = _energyTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert energy string: " + __energy + " to float");
			}
			float _energyperlevelTemp;
			if (float.TryParse(__energyperlevel, out _energyperlevelTemp))
			{
				_energyperlevel = _energyperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert energyperlevel string: " + __energyperlevel + " to float");
			}
			float _energyat50Temp;
			if (float.TryParse(__energyat50, out _energyat50Temp))
			{
				_energyat50 = _energyat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert energyat50 string: " + __energyat50 + " to float");
			}
			float _energyat100Temp;
			if (float.TryParse(__energyat100, out _energyat100Temp))
			{
				_energyat100 = _energyat100Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert energyat100 string: " + __energyat100 + " to float");
			}
			float _meleeattackTemp;
			if (float.TryParse(__meleeattack, out _meleeattackTemp))
			{
				_meleeattack = _meleeattackTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleeattack string: " + __meleeattack + " to float");
			}
			float _meleedefenseTemp;
			if (float.TryParse(__meleedefense, out _meleedefenseTemp))
			{
				_meleedefense = _meleedefenseTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleedefense string: " + __meleedefense + " to float");
			}
			float _rangeattackTemp;
			if (float.TryParse(__rangeattack, out _rangeattackTemp))
			{
				_rangeattack = _rangeattackTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangeattack string: " + __rangeattack + " to float");
			}
			float _rangedefenseTemp;
			if (float.TryParse(__rangedefense, out _rangedefenseTemp))
			{
				_rangedefense = _rangedefenseTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangedefense string: " + __rangedefense + " to float");
			}
			float _speedTemp;
			if (float.TryParse(__speed, out _speedTemp))
			{
				_speed = _speedTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert speed string: " + __speed + " to float");
			}
			float _resistanceTemp;
			if (float.TryParse(__resistance, out _resistanceTemp))
			{
				_resistance = _resistanceTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert resistance string: " + __resistance + " to float");
			}
			float _accuracyTemp;
			if (float.TryParse(__accuracy, out _accuracyTemp))
			{
				_accuracy = _accuracyTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert accuracy string: " + __accuracy + " to float");
			}
			float _agilityTemp;
			if (float.TryParse(__agility, out _agilityTemp))
			{
				_agility = _agilityTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert agility string: " + __agility + " to float");
			}
			// Per-level and at-50 columns for the attack and defense stats are parsed in
			// declaration order, which interleaves accuracyperlevel between the range-defense
			// fields further down.
			float _meleeattackperlevelTemp;
			if (float.TryParse(__meleeattackperlevel, out _meleeattackperlevelTemp))
			{
				_meleeattackperlevel = _meleeattackperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleeattackperlevel string: " + __meleeattackperlevel + " to float");
			}
			float _meleeattackat50Temp;
			if (float.TryParse(__meleeattackat50, out _meleeattackat50Temp))
			{
				_meleeattackat50 = _meleeattackat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleeattackat50 string: " + __meleeattackat50 + " to float");
			}
			float _meleedefenseperlevelTemp;
			if (float.TryParse(__meleedefenseperlevel, out _meleedefenseperlevelTemp))
			{
				_meleedefenseperlevel = _meleedefenseperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleedefenseperlevel string: " + __meleedefenseperlevel + " to float");
			}
			float _meleedefenseat50Temp;
			if (float.TryParse(__meleedefenseat50, out _meleedefenseat50Temp))
			{
				_meleedefenseat50 = _meleedefenseat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert meleedefenseat50 string: " + __meleedefenseat50 + " to float");
			}
			float _rangeattackperlevelTemp;
			if (float.TryParse(__rangeattackperlevel, out _rangeattackperlevelTemp))
			{
				_rangeattackperlevel = _rangeattackperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangeattackperlevel string: " + __rangeattackperlevel + " to float");
			}
			float _rangeattackat50Temp;
			if (float.TryParse(__rangeattackat50, out _rangeattackat50Temp))
			{
				_rangeattackat50 = _rangeattackat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangeattackat50 string: " + __rangeattackat50 + " to float");
			}
			float _rangedefenseperlevelTemp;
			if (float.TryParse(__rangedefenseperlevel, out _rangedefenseperlevelTemp))
			{
				_rangedefenseperlevel = _rangedefenseperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangedefenseperlevel string: " + __rangedefenseperlevel + " to float");
			}
			float _accuracyperlevelTemp;
			if (float.TryParse(__accuracyperlevel, out _accuracyperlevelTemp))
			{
				_accuracyperlevel = _accuracyperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert accuracyperlevel string: " + __accuracyperlevel + " to float");
			}
			float _rangedefenseat50Temp;
			if (float.TryParse(__rangedefenseat50, out _rangedefenseat50Temp))
			{
				_rangedefenseat50 = _rangedefenseat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert rangedefenseat50 string: " + __rangedefenseat50 + " to float");
			}
			float _speedperlevelTemp;
			if (float.TryParse(__speedperlevel, out _speedperlevelTemp))
			{
				_speedperlevel = _speedperlevelTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert speedperlevel string: " + __speedperlevel + " to float");
			}
			float _speedat50Temp;
			if (float.TryParse(__speedat50, out _speedat50Temp))
			{
				_speedat50 = _speedat50Temp;
			}
			else
			{
				Debug.LogError("Failed To Convert speedat50 string: " + __speedat50 + " to float");
			}
			_movetree1 = __movetree1;
			_movetree2 = __movetree2;
			_movetree3 = __movetree3;
			_movetree4 = __movetree4;
			_xpdevmodel = __xpdevmodel;
			// From here the remaining numeric columns are ints, so any fractional text in these
			// columns is rejected and logged.
			int _catchrateTemp;
			if (int.TryParse(__catchrate, out _catchrateTemp))
			{
				_catchrate = _catchrateTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert catchrate string: " + __catchrate + " to int");
			}
			int _passiveeffectclassesTemp;
			if (int.TryParse(__passiveeffectclasses, out _passiveeffectclassesTemp))
			{
				_passiveeffectclasses = _passiveeffectclassesTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert passiveeffectclasses string: " + __passiveeffectclasses + " to int");
			}
			int _currentlyworkingTemp;
			if (int.TryParse(__currentlyworking, out _currentlyworkingTemp))
			{
				_currentlyworking = _currentlyworkingTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert currentlyworking string: " + __currentlyworking + " to int");
			}
			int _baseexperienceyieldTemp;
			if (int.TryParse(__baseexperienceyield, out _baseexperienceyieldTemp))
			{
				_baseexperienceyield = _baseexperienceyieldTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert baseexperienceyield string: " + __baseexperienceyield + " to int");
			}
			int _isstartermonsterTemp;
			if (int.TryParse(__isstartermonster, out _isstartermonsterTemp))
			{
				_isstartermonster = _isstartermonsterTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert isstartermonster string: " + __isstartermonster + " to int");
			}
			_companiona = __companiona;
			int _companionaleveldiffTemp;
			// int.TryParse's default style accepts a leading sign, so a level difference such as
			// "-3" parses to -3 and "+2" to 2.
			if (int.TryParse(__companionaleveldiff, out _companionaleveldiffTemp))
			{
				_companionaleveldiff = _companionaleveldiffTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert companionaleveldiff string: " + __companionaleveldiff + " to int");
			}
			_companionb = __companionb;
			int _companionbleveldiffTemp;
			if (int.TryParse(__companionbleveldiff, out _companionbleveldiffTemp))
			{
				_companionbleveldiff = _companionbleveldiffTemp;
			}
			else
			{
				Debug.LogError("Failed To Convert companionbleveldiff string: " + __companionbleveldiff + " to int");
			}
		}
		
		/// <summary>
		/// Fixed at 48, the number of fields and of cases in GetStringDataByIndex; valid positions
		/// run from 0 to 47, and adding a column means updating this count and both switches.
		/// </summary>
		public int Length
		{
			get
			{
				return 48;
			}
		}
		
		/// <summary>
		/// Read-only positional access that simply forwards to GetStringDataByIndex, so row[7] and
		/// GetStringDataByIndex(7) return the same string.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}

		/// <summary>
		/// Maps a column position to that field's value converted to text. Index 0 gives _id and
		/// index 47 gives _companionbleveldiff. Any other index, including negative values and 48
		/// or above, matches no case and returns string.Empty instead of throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnString = string.Empty;
			// Case numbers follow field declaration order, not the grouping suggested by the
			// names, so index 30 is accuracyperlevel and 31 is rangedefenseat50.
			switch (index)
			{
				case 0:
					returnString = _id.ToString();
					break;
				case 1:
					// Calling ToString on a string field throws NullReferenceException if the
					// constructor received null for that column.
					returnString = _name.ToString();
					break;
				case 2:
					returnString = _description.ToString();
					break;
				case 3:
					returnString = _evolvesto.ToString();
					break;
				case 4:
					returnString = _primaryelement.ToString();
					break;
				case 5:
					returnString = _secondaryelement.ToString();
					break;
				case 6:
					returnString = _evolvesat.ToString();
					break;
				case 7:
					// float.ToString without a format uses the current culture, so 45.5 may come
					// back as "45.5" or "45,5" depending on the machine.
					returnString = _hp.ToString();
					break;
				case 8:
					returnString = _hpperlevel.ToString();
					break;
				case 9:
					returnString = _hpat50.ToString();
					break;
				case 10:
					returnString = _hpat100.ToString();
					break;
				case 11:
					returnString = _energy.ToString();
					break;
				case 12:
					returnString = _energyperlevel.ToString();
					break;
				case 13:
					returnString = _energyat50.ToString();
					break;
				case 14:
					returnString = _energyat100.ToString();
					break;
				case 15:
					returnString = _meleeattack.ToString();
					break;
				case 16:
					returnString = _meleedefense.ToString();
					break;
				case 17:
					returnString = _rangeattack.ToString();
					break;
				case 18:
					returnString = _rangedefense.ToString();
					break;
				case 19:
					returnString = _speed.ToString();
					break;
				case 20:
					returnString = _resistance.ToString();
					break;
				case 21:
					returnString = _accuracy.ToString();
					break;
				case 22:
					returnString = _agility.ToString();
					break;
				case 23:
					returnString = _meleeattackperlevel.ToString();
					break;
				case 24:
					returnString = _meleeattackat50.ToString();
					break;
				case 25:
					returnString = _meleedefenseperlevel.ToString();
					break;
				case 26:
					returnString = _meleedefenseat50.ToString();
					break;
				case 27:
					returnString = _rangeattackperlevel.ToString();
					break;
				case 28:
					returnString = _rangeattackat50.ToString();
					break;
				case 29:
					returnString = _rangedefenseperlevel.ToString();
					break;
				case 30:
					// Kept in step with the field order, which places accuracyperlevel before
					// rangedefenseat50.
					returnString = _accuracyperlevel.ToString();
					break;
				case 31:
					returnString = _rangedefenseat50.ToString();
					break;
				case 32:
					returnString = _speedperlevel.ToString();
					break;
				case 33:
					returnString = _speedat50.ToString();
					break;
				case 34:
					returnString = _movetree1.ToString();
					break;
				case 35:
					returnString = _movetree2.ToString();
					break;
				case 36:
					returnString = _movetree3.ToString();
					break;
				case 37:
					returnString = _movetree4.ToString();
					break;
				case 38:
					returnString = _xpdevmodel.ToString();
					break;
				case 39:
					returnString = _catchrate.ToString();
					break;
				case 40:
					returnString = _passiveeffectclasses.ToString();
					break;
				case 41:
					returnString = _currentlyworking.ToString();
					break;
				case 42:
					returnString = _baseexperienceyield.ToString();
					break;
				case 43:
					returnString = _isstartermonster.ToString();
					break;
				case 44:
					returnString = _companiona.ToString();
					break;
				case 45:
					returnString = _companionaleveldiff.ToString();
					break;
				case 46:
					returnString = _companionb.ToString();
					break;
				case 47:
					returnString = _companionbleveldiff.ToString();
					break;
			}
			// Reached with string.Empty when no case matched, so an empty result can mean either
			// an out-of-range index or a stored empty string.
			return returnString;
		}
		
		/// <summary>
		/// Looks up a value by column name without regard to case and returns it as text.
		/// "MeleeAttack" is lowercased to "meleeattack" and returns _meleeattack. Any name with no
		/// matching case returns string.Empty.
		/// </summary>
		public string GetStringData( string colID )
		{
			string returnString = string.Empty;
			// colID must not be null, because ToLower is called on it directly. ToLower uses the
			// current culture's casing rules before the comparison.
			switch (colID.ToLower())
			{
				// Keys are the field names without the leading underscore, all lowercase, so a
				// caller's name must match these exactly apart from case.
				case "id" : 
					returnString = _id.ToString();
					break;
				case "name" : 
					returnString = _name.ToString();
					break;
				case "description" : 
					returnString = _description.ToString();
					break;
				case "evolvesto" : 
					returnString = _evolvesto.ToString();
					break;
				case "primaryelement" : 
					returnString = _primaryelement.ToString();
					break;
				case "secondaryelement" : 
					returnString = _secondaryelement.ToString();
					break;
				case "evolvesat" : 
					returnString = _evolvesat.ToString();
					break;
				case "hp" : 
					returnString = _hp.ToString();
					break;
				case "hpperlevel" : 
					returnString = _hpperlevel.ToString();
					break;
				case "hpat50" : 
					returnString = _hpat50.ToString();
					break;
				case "hpat100" : 
					returnString = _hpat100.ToString();
					break;
				case "energy" : 
					returnString = _energy.ToString();
					break;
				case "energyperlevel" : 
					returnString = _energyperlevel.ToString();
					break;
				case "energyat50" : 
					returnString = _energyat50.ToString();
					break;
				// Each key maps to the same field as the matching position in
				// GetStringDataByIndex, so "energyat100" and index 14 both return _energyat100.
				case "energyat100" : 
					returnString = _energyat100.ToString();
					break;
				case "meleeattack" : 
					returnString = _meleeattack.ToString();
					break;
				case "meleedefense" : 
					returnString = _meleedefense.ToString();
					break;
				case "rangeattack" : 
					returnString = _rangeattack.ToString();
					break;
				case "rangedefense" : 
					returnString = _rangedefense.ToString();
					break;
				case "speed" : 
					returnString = _speed.ToString();
					break;
				case "resistance" : 
					returnString = _resistance.ToString();
					break;
				case "accuracy" : 
					returnString = _accuracy.ToString();
					break;
				case "agility" : 
					returnString = _agility.ToString();
					break;
				case "meleeattackperlevel" : 
					returnString = _meleeattackperlevel.ToString();
					break;
				case "meleeattackat50" : 
					returnString = _meleeattackat50.ToString();
					break;
				case "meleedefenseperlevel" : 
					returnString = _meleedefenseperlevel.ToString();
					break;
				case "meleedefenseat50" : 
					returnString = _meleedefenseat50.ToString();
					break;
				case "rangeattackperlevel" : 
					returnString = _rangeattackperlevel.ToString();
					break;
				case "rangeattackat50" : 
					returnString = _rangeattackat50.ToString();
					break;
				case "rangedefenseperlevel" : 
					returnString = _rangedefenseperlevel.ToString();
					break;
				case "accuracyperlevel" : 
					returnString = _accuracyperlevel.ToString();
					break;
				case "rangedefenseat50" : 
					returnString = _rangedefenseat50.ToString();
					break;
				case "speedperlevel" : 
					returnString = _speedperlevel.ToString();
					break;
				case "speedat50" : 
					returnString = _speedat50.ToString();
					break;
				case "movetree1" : 
					returnString = _movetree1.ToString();
					break;
				case "movetree2" : 
					returnString = _movetree2.ToString();
					break;
				case "movetree3" : 
					returnString = _movetree3.ToString();
					break;
				case "movetree4" : 
					returnString = _movetree4.ToString();
					break;
				case "xpdevmodel" : 
					returnString = _xpdevmodel.ToString();
					break;
				case "catchrate" : 
					returnString = _catchrate.ToString();
					break;
				case "passiveeffectclasses" : 
					returnString = _passiveeffectclasses.ToString();
					break;
				case "currentlyworking" : 
					returnString = _currentlyworking.ToString();
					break;
				case "baseexperienceyield" : 
					returnString = _baseexperienceyield.ToString();
					break;
				case "isstartermonster" : 
					returnString = _isstartermonster.ToString();
					break;
				case "companiona" : 
					returnString = _companiona.ToString();
					break;
				case "companionaleveldiff" : 
					returnString = _companionaleveldiff.ToString();
					break;
				case "companionb" : 
					returnString = _companionb.ToString();
					break;
				case "companionbleveldiff" : 
					returnString = _companionbleveldiff.ToString();
					break;
			}
			// Unknown names fall through the switch and return string.Empty, the same result a
			// field holding an empty string gives.
			return returnString;
		}
		
		/// <summary>
		/// Builds a single-line dump of every column, in declaration order, by repeated string
		/// concatenation. Like the getters, it throws if any string field is null, and numbers are
		/// formatted with the current culture.
		/// </summary>
		public override string ToString ()
		{
			string returnString = string.Empty;
			// Each column is written as "{name : value} ", for example "{id : 5} {name : Example}
			// ", so the result always ends with a trailing space.
			returnString += "{id : " + _id.ToString() + "} ";
			returnString += "{name : " + _name.ToString() + "} ";
			returnString += "{description : " + _description.ToString() + "} ";
			returnString += "{evolvesto : " + _evolvesto.ToString() + "} ";
			returnString += "{primaryelement : " + _primaryelement.ToString() + "} ";
			returnString += "{secondaryelement : " + _secondaryelement.ToString() + "} ";
			returnString += "{evolvesat : " + _evolvesat.ToString() + "} ";
			returnString += "{hp : " + _hp.ToString() + "} ";
			returnString += "{hpperlevel : " + _hpperlevel.ToString() + "} ";
			returnString += "{hpat50 : " + _hpat50.ToString() + "} ";
			returnString += "{hpat100 : " + _hpat100.ToString() + "} ";
			returnString += "{energy : " + _energy.ToString() + "} ";
			returnString += "{energyperlevel : " + _energyperlevel.ToString() + "} ";
			returnString += "{energyat50 : " + _energyat50.ToString() + "} ";
			returnString += "{energyat100 : " + _energyat100.ToString() + "} ";
			returnString += "{meleeattack : " + _meleeattack.ToString() + "} ";
			returnString += "{meleedefense : " + _meleedefense.ToString() + "} ";
			returnString += "{rangeattack : " + _rangeattack.ToString() + "} ";
			returnString += "{rangedefense : " + _rangedefense.ToString() + "} ";
			returnString += "{speed : " + _speed.ToString() + "} ";
			returnString += "{resistance : " + _resistance.ToString() + "} ";
			returnString += "{accuracy : " + _accuracy.ToString() + "} ";
			returnString += "{agility : " + _agility.ToString() + "} ";
			returnString += "{meleeattackperlevel : " + _meleeattackperlevel.ToString() + "} ";
			returnString += "{meleeattackat50 : " + _meleeattackat50.ToString() + "} ";
			returnString += "{meleedefenseperlevel : " + _meleedefenseperlevel.ToString() + "} ";
			returnString += "{meleedefenseat50 : " + _meleedefenseat50.ToString() + "} ";
			returnString += "{rangeattackperlevel : " + _rangeattackperlevel.ToString() + "} ";
			returnString += "{rangeattackat50 : " + _rangeattackat50.ToString() + "} ";
			returnString += "{rangedefenseperlevel : " + _rangedefenseperlevel.ToString() + "} ";
			returnString += "{accuracyperlevel : " + _accuracyperlevel.ToString() + "} ";
			returnString += "{rangedefenseat50 : " + _rangedefenseat50.ToString() + "} ";
			returnString += "{speedperlevel : " + _speedperlevel.ToString() + "} ";
			returnString += "{speedat50 : " + _speedat50.ToString() + "} ";
			returnString += "{movetree1 : " + _movetree1.ToString() + "} ";
			returnString += "{movetree2 : " + _movetree2.ToString() + "} ";
			returnString += "{movetree3 : " + _movetree3.ToString() + "} ";
			returnString += "{movetree4 : " + _movetree4.ToString() + "} ";
			returnString += "{xpdevmodel : " + _xpdevmodel.ToString() + "} ";
			returnString += "{catchrate : " + _catchrate.ToString() + "} ";
			returnString += "{passiveeffectclasses : " + _passiveeffectclasses.ToString() + "} ";
			returnString += "{currentlyworking : " + _currentlyworking.ToString() + "} ";
			returnString += "{baseexperienceyield : " + _baseexperienceyield.ToString() + "} ";
			returnString += "{isstartermonster : " + _isstartermonster.ToString() + "} ";
			returnString += "{companiona : " + _companiona.ToString() + "} ";
			returnString += "{companionaleveldiff : " + _companionaleveldiff.ToString() + "} ";
			returnString += "{companionb : " + _companionb.ToString() + "} ";
			returnString += "{companionbleveldiff : " + _companionbleveldiff.ToString() + "} ";
			// Returns the concatenation of all 48 segments, one per field, in the same order as
			// the index numbers.
			return returnString;
		}
	}
}
