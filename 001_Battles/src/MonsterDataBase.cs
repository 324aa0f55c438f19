/*
 * Holds one monster's saved state (identity, breed, XP, base stats, EV bonuses, move-tree progress
 * and passive effects) and converts it to and from two forms: a Base64 pipe-delimited string
 * through ToString and FromString, and an SFSObject through toSFSObject and initFromSFSObject.
 * Combat stats are read through getters that add a tenth of the matching EV to the stored base and
 * round the sum, filling the bases from the breed record while they are still zero. Level is never
 * stored; it is derived on each read by comparing _xp with the breed's XP threshold table. addXP
 * compares the level before and after a gain to raise LevelChanged and add per-level stat growth,
 * and the breed set through monsterBreedRef decides which move trees exist.
 */
using UnityEngine;
using Battles;
using System;
using Sfs2X.Entities.Data;
using Battles.EffectClasses;

public class MonsterDataBase {
    /// <summary>
    /// Raised only from addXP, and only when the derived level differs after the new XP is stored;
    /// Xp's setter and the level setter change XP without raising it.
    /// </summary>
    public event OnChangedEvent LevelChanged;

    public delegate void Eventhandler(object sender, EventArgs args);
    //Values On Monster
    public const float EV_DIVIDERVAL = 10;
    protected int _id;
    protected string _name;
    MonsterLibraryRecord _monsterBreed;
    protected ERestingStatus _resting = ERestingStatus.Awake;
    protected int _ownerID;
    uint _xp;
    float _hp;
    float _meleeAttack;
    float _meleeDefense;
    float _rangeAttack;
    float _rangeDefense;
    float _speed;
    float _energy;
    float _accuracy;
    float _agility;
    /// <summary>
    /// Progress for up to four move trees; B to D stay null when the breed has no such tree, and
    /// ToString stops appending at the first null.
    /// </summary>
    protected MoveTreeCompletionData _moveTreeA, _moveTreeB, _moveTreeC, _moveTreeD;
    int _resistance;
    /// <summary>
    /// Bonus points per stat, divided by EV_DIVIDERVAL in the stat getters.
    /// </summary>
    protected float _meleeAttackEV, _meleeDefenseEV, _rangeAttackEV, _rangeDefenseEV, _agilityEV, _speedEV, _accuracyEV, _supportEV;
    /// <summary>
    /// Per-level counters; addXP zeroes six of them whenever the level changes, and they are kept
    /// only by the string form.
    /// </summary>
    protected float _meleeAttackEVInLevel, _meleeDefenseEVInLevel, _rangeAttackEVInLevel, _rangeDefenseEVInLevel, _agilityEVInLevel, _speedEVInLevel, _accuracyEVInLevel, _supportEVInLevel;
    protected Battles.EMonsterPos _presetBattlePosition = Battles.EMonsterPos.Unset;
    /// <summary>
    /// Passive effects sent as id lists in the SFSObject form; initFromSFSObject fills this only
    /// while it is empty.
    /// </summary>
    protected BetterList<PassiveEffect> _effects = new BetterList<PassiveEffect>();
    /// <summary>
    /// Carried through the string form unchanged; nothing shown reads it.
    /// </summary>
    protected int _lastUpdate;
    protected bool _isWild;
    private EMoveFlag _moveFlag;
    string _ownersName = string.Empty;
    public float _support;
    EOwnershipStatus _ownershipStatus;

    /// <summary>
    /// Reads the layout ToString writes: Base64 decode, split on '|', fields 0 to 33 at fixed
    /// positions, then up to four move-tree strings at 34 to 37. Number parsing uses the current
    /// culture, the same as ToString's writing, so both ends must agree on the decimal separator.
    /// If a field fails to parse, the exception is logged and reported, fields before it keep their
    /// new values and those after it keep their old ones.
    /// </summary>
    public virtual void FromString(string aString) {
        string readstring = utils.Base64Compressor.Base64Decode(aString);
        string[] monsterRecord = readstring.Split('|');
        try {

            _id = System.Convert.ToInt32(monsterRecord[0]);
            _name = utils.Base64Compressor.Base64Decode(monsterRecord[1]);
            // Goes through the monsterBreedRef setter, which builds fresh move-tree objects for
            // the breed; the FromString calls at 34 to 37 then fill those objects, so the breed
            // must be read first.
            monsterBreedRef = MonsterLibrary.REF.getMonster(System.Convert.ToInt32(monsterRecord[2]));
            _ownerID = System.Convert.ToInt32(monsterRecord[3]);
            _xp = System.Convert.ToUInt32(monsterRecord[4]);
            _hp = (float)System.Convert.ToDouble(monsterRecord[5]);
            _meleeAttack = (float)System.Convert.ToDouble(monsterRecord[6]);
            _meleeDefense = (float)System.Convert.ToDouble(monsterRecord[7]);
            _rangeAttack = (float)System.Convert.ToDouble(monsterRecord[8]);
            _rangeDefense = (float)System.Convert.ToDouble(monsterRecord[9]);
            _speed = (float)System.Convert.ToDouble(monsterRecord[10]);
            // Energy is parsed as an integer, so a stored value with a fractional part makes this
            // throw and ends the first block here.
            _energy = System.Convert.ToInt32(monsterRecord[11]);
            _accuracy = (float)System.Convert.ToDouble(monsterRecord[12]);
            _agility = (float)System.Convert.ToDouble(monsterRecord[13]);
            _support = (float)System.Convert.ToDouble(monsterRecord[14]);
            _resistance = System.Convert.ToInt32(monsterRecord[15]);
            _meleeAttackEV = (float)System.Convert.ToDouble(monsterRecord[16]);
            _meleeDefenseEV = (float)System.Convert.ToDouble(monsterRecord[17]);
            _rangeAttackEV = (float)System.Convert.ToDouble(monsterRecord[18]);
            _rangeDefenseEV = (float)System.Convert.ToDouble(monsterRecord[19]);
            _agilityEV = (float)System.Convert.ToDouble(monsterRecord[20]);
            _speedEV = (float)System.Convert.ToDouble(monsterRecord[21]);
            _accuracyEV = (float)System.Convert.ToDouble(monsterRecord[22]);
            _supportEV = (float)System.Convert.ToDouble(monsterRecord[23]);
            _meleeAttackEVInLevel = (float)System.Convert.ToDouble(monsterRecord[24]);
            _meleeDefenseEVInLevel = (float)System.Convert.ToDouble(monsterRecord[25]);
            _rangeAttackEVInLevel = (float)System.Convert.ToDouble(monsterRecord[26]);
            _rangeDefenseEVInLevel = (float)System.Convert.ToDouble(monsterRecord[27]);
            _agilityEVInLevel = (float)System.Convert.ToDouble(monsterRecord[28]);
            _accuracyEVInLevel = (float)System.Convert.ToDouble(monsterRecord[29]);
            _supportEVInLevel = (float)System.Convert.ToDouble(monsterRecord[30]);
            _resting = (ERestingStatus)System.Convert.ToInt32(monsterRecord[31]);
            _lastUpdate = System.Convert.ToInt32(monsterRecord[32]);
            _ownershipStatus = (EOwnershipStatus)System.Convert.ToInt32(monsterRecord[33]);
        }
        catch (Exception e) {
            Debug.LogWarning ("Warning: " + e.ToString ());
            reportBug (e.ToString ());
        }

        // A separate try keeps stats already loaded when only the move-tree data is short or
        // malformed.
        try
        {
            if (monsterRecord.Length > 34)
            {
                _moveTreeA.FromString(monsterRecord[34]);
                if (monsterRecord.Length > 35)
                {

                    _moveTreeB.FromString(monsterRecord[35]);
                    if (monsterRecord.Length > 36)
                    {
                        _moveTreeC.FromString(monsterRecord[36]);
                        if (monsterRecord.Length > 37) {
                            _moveTreeD.FromString(monsterRecord[37]);
                        }
                    }
                }
                else
                {
                    Debug.LogError("No Split 35!");
                }
            }
            else
            {
                Debug.LogError("No Split 34!");
            }
        }
        catch (Exception e) {
            Debug.LogWarning ("Warning: " + e.ToString ());
            reportBug (e.ToString ());
        }
    }

    // Where bugs are reported: a setting, this machine by default.
    public static string BUG_REPORT_ADDRESS = "http://127.0.0.1:8099/recordBug.php";

    /// <summary>
    /// Sends the message, URL-escaped, as the bug query parameter of BUG_REPORT_ADDRESS through a
    /// Unity WWW request; the request object is not kept or checked.
    /// </summary>
    void reportBug(string aMessage) {
        WWW report = new WWW (BUG_REPORT_ADDRESS + "?bug=" + WWW.EscapeURL (aMessage));
    }

    /// <summary>
    /// The ownershipStatus setter sets _isWild to true for Wild, so the monster ends wild whatever
    /// the line before it wrote.
    /// </summary>
    public void convertToWild() {
        _isWild = false;
        ownershipStatus = EOwnershipStatus.Wild;
    }

    public virtual ERestingStatus restingStatus {
        get {
            return _resting;
        }
        set {
            _resting = value;
        }
    }

    /// <summary>
    /// Swaps in the evolved breed only when one exists and is not the library's NO_CREATURE entry.
    /// The field is set directly, so move trees are not rebuilt and stored stats are not
    /// recalculated.
    /// </summary>
    public void evolve() {
        if (_monsterBreed.evolvesTo!=null && _monsterBreed.evolvesTo.Name != MonsterLibrary.NO_CREATURE) {
            _monsterBreed = _monsterBreed.evolvesTo;
        }
    }

    /// <summary>
    /// Field order must match the indexes FromString reads; adding a field means adding it at the
    /// same position in both. A null name is stored as empty, so a later read falls back to the
    /// breed name.
    /// </summary>
    public override string ToString()
    {
        int restingIntVal = (int)_resting;
        int ownershipIntVal = (int)_ownershipStatus;
        if (_name == null) {
            _name = string.Empty;
        }
        string compileStr = _id.ToString() + "|" + utils.Base64Compressor.Base64Encode (_name) + "|" + _monsterBreed.ID.ToString () + "|" + _ownerID + "|" + _xp.ToString () + "|" + _hp.ToString () + "|" + _meleeAttack.ToString () + "|" + _meleeDefense.ToString () + "|" + _rangeAttack.ToString () + "|" + _rangeDefense.ToString () + "|" + _speed.ToString () + "|" + _energy.ToString () + "|" + _accuracy.ToString () + "|" + _agility.ToString () + "|" + _support.ToString () + "|" + _resistance.ToString () + "|" + _meleeAttackEV.ToString () + "|" + _meleeDefenseEV.ToString () + "|" + _rangeAttackEV.ToString () + "|" + _rangeDefenseEV.ToString () + "|" + _agilityEV.ToString () + "|" + _speedEV.ToString () + "|" + _accuracyEV.ToString () + "|" + _supportEV.ToString () + "|" + _meleeAttackEVInLevel.ToString () + "|" + _meleeDefenseEVInLevel.ToString () + "|" + _rangeAttackEVInLevel.ToString () + "|" + _rangeDefenseEVInLevel.ToString () + "|" + _agilityEVInLevel.ToString () + "|" + _accuracyEVInLevel.ToString () + "|" + _supportEVInLevel.ToString () + "|" + restingIntVal + "|" + _lastUpdate+"|"+ownershipIntVal;
        // Trees are appended in order and the chain stops at the first null, so the string never
        // has a gap that would shift FromString's indexes.
        if (_moveTreeA != null)
        {
                compileStr = compileStr + "|" + _moveTreeA.ToString();
                if (_moveTreeB != null) {
                    compileStr = compileStr + "|" + _moveTreeB.ToString ();
                    if (_moveTreeC != null) {
                    compileStr = compileStr + "|" + _moveTreeC.ToString ();
                        if (_moveTreeD != null) {
                            compileStr = compileStr + "|" + _moveTreeD.ToString ();
                        }
                    }
                } else {
                    Debug.LogError ("This monster has no move tree B");
                }
        }
        return utils.Base64Compressor.Base64Encode (compileStr);
    }

    #region MonsterStats

    /// <summary>
    /// Reads round down (37.8 reads as 37) while the stored value keeps its fraction. Writes above
    /// MaxHP are clamped (130 with MaxHP 120 stores 120); there is no lower clamp.
    /// </summary>
    public float hp {
        get {
            return (float)Math.Floor(_hp);
        }
        set {
            if (value > MaxHP) {
                value = MaxHP;
            }
            _hp = value;
        }
    }

    /// <summary>
    /// Stores the floored value, then caps it at MaxEnergy for the current level.
    /// </summary>
    public float energy {
        get {
            return _energy;
        }
        set {
            _energy = (float)Math.Floor(value);
            if (_energy > MaxEnergy) {
                _energy = MaxEnergy;
            }
        }
    }

    public EMonsterPos battlePosition {
        get {
            return _presetBattlePosition;
        }
        set {
            _presetBattlePosition = value;
        }
    }

    /// <summary>
    /// Counterpart of toSFSObject, with the same keys. The breed is assigned to the field directly,
    /// so move trees are not rebuilt here as they are by the monsterBreedRef setter.
    /// </summary>
    public virtual void initFromSFSObject(SFSObject aInitObject) {
        _name = aInitObject.GetUtfString ("name");
        Battles.BattleBase.MultiplayerDebugText("Loading Monster: "+_name);
        _id = aInitObject.GetInt ("id");
        _ownersName = aInitObject.GetUtfString ("ownersName");
        _ownerID = aInitObject.GetInt ("owner");
        _monsterBreed = MonsterLibrary.REF.getMonster (aInitObject.GetInt ("monsterRef"));
        _xp = (uint)aInitObject.GetLong ("xp");
        _hp = aInitObject.GetFloat ("hp");
        _meleeAttack = aInitObject.GetFloat ("meleeAttack");
        _meleeDefense = aInitObject.GetFloat ("meleeDefense");
        _rangeAttack = aInitObject.GetFloat ("rangeAttack");
        _rangeDefense = aInitObject.GetFloat ("rangeDefense");
        _speed = aInitObject.GetFloat ("speed");
        _energy = aInitObject.GetFloat ("energy");
        _accuracy = aInitObject.GetFloat ("accuracy");
        _agility = aInitObject.GetFloat ("agility");
        string status = aInitObject.GetUtfString ("statusEffects");
        _resistance = aInitObject.GetInt ("resistance");
        _meleeAttackEV = aInitObject.GetFloat ("meleeAttackEV");
        _meleeDefenseEV = aInitObject.GetFloat ("meleeDefenseEV");
        _rangeAttackEV = aInitObject.GetFloat ("rangeAttackEV");
        _rangeDefenseEV = aInitObject.GetFloat ("rangeDefenseEV");
        _agilityEV = aInitObject.GetFloat ("agilityEV");
        _speedEV = aInitObject.GetFloat ("speedEV");
        _accuracyEV = aInitObject.GetFloat ("accuracyEV");

        SFSArray effectIds = (SFSArray) aInitObject.GetSFSArray ("passiveEffects");
        // Effects are loaded only when the list is empty, so a second call on the same object
        // keeps the first set instead of adding duplicates.
        if (_effects.size == 0) {
            _effects = new BetterList<PassiveEffect>();
            for (int a=0; a<effectIds.Size(); a++) {
                int effectId = effectIds.GetInt (a);
                BattleBase.DebugText("Passive move for monster is: "+effectId+" ("+a+")");
                _effects.Add (PassiveEffectLibrary.REF.getPassiveEffect(effectId));
            }
        }
    }

    /// <summary>
    /// Writes into the given object, or a new one when none is given, so callers can merge monster
    /// data into a larger message. Passive effects go out as a list of their ids.
    /// </summary>
    public virtual SFSObject toSFSObject(SFSObject aAddToThis = null) {
        if (aAddToThis == null) {
            aAddToThis = new SFSObject();
        }

        //Add data to send here...
        aAddToThis.PutUtfString("name",_name);
        aAddToThis.PutInt("id",_id);
        aAddToThis.PutInt("owner",_ownerID);
        aAddToThis.PutInt("monsterRef",_monsterBreed.ID);
        aAddToThis.PutUtfString("ownersName",_ownersName);
        aAddToThis.PutLong("xp", _xp);
        aAddToThis.PutFloat("hp", _hp);
        aAddToThis.PutFloat("meleeAttack",_meleeAttack);
        aAddToThis.PutFloat("meleeDefense",_meleeDefense);
        aAddToThis.PutFloat("rangeAttack",_rangeAttack);
        aAddToThis.PutFloat("rangeDefense",_rangeDefense);
        aAddToThis.PutFloat("speed",_speed);
        aAddToThis.PutFloat("energy",_energy);
        aAddToThis.PutFloat("accuracy",_accuracy);
        aAddToThis.PutFloat("agility",_agility);
        aAddToThis.PutInt("resistance", _resistance);
        aAddToThis.PutFloat("meleeAttackEV", _meleeAttackEV);
        aAddToThis.PutFloat("meleeDefenseEV",_meleeDefenseEV);
        aAddToThis.PutFloat("rangeAttackEV",_rangeAttackEV);
        aAddToThis.PutFloat("rangeDefenseEV",_rangeDefenseEV);
        aAddToThis.PutFloat("accuracyEV",_accuracyEV);
        aAddToThis.PutFloat("agilityEV",_agilityEV);
        aAddToThis.PutFloat("speedEV",_speedEV);

        SFSArray effectIds = new SFSArray();

        for (int a=0; a<_effects.size; a++) {
            int effectId = _effects[a].id;
            Battles.BattleBase.DebugText("Sending passive effect: "+effectId);
            effectIds.AddInt(effectId);
        }
        aAddToThis.PutSFSArray("passiveEffects",effectIds);

        return aAddToThis;
    }

    /// <summary>
    /// Recomputes all seven combat stat bases from the breed at the current level, overwriting any
    /// growth added by addXP; called lazily by the stat getters.
    /// </summary>
    void initStatValues() {
        _meleeAttack = monsterBreedRef.MeleeAttackAtLevel(level);
        _meleeDefense = monsterBreedRef.MeleeDefenseAtLevel(level);
        _rangeAttack = monsterBreedRef.RangeAttackAtLevel(level);
        _rangeDefense = monsterBreedRef.RangeDefenseAtLevel(level);
        _speed = monsterBreedRef.SpeedAtLevel(level);
        _accuracy = monsterBreedRef.AccuracyAtLevel(level);
        _agility = monsterBreedRef.AgilityAtLevel(level);
    }

    /// <summary>
    /// An empty or null custom name falls back to the breed's name.
    /// </summary>
    public string name {
        get {

            if (_name == null || _name.Length == 0) {
                return _monsterBreed.Name;
            } else {
                return _name;
            }
        }
        set {
            _name = value;
        }
    }

    public ElementalType elementType {
        get {
            return monsterBreedRef.PrimaryElement;
        }
    }

    public ElementalType secondaryType {
        get {
            return monsterBreedRef.SecondaryElement;
        }
    }

    /// <summary>
    /// A base of exactly zero counts as not yet set and triggers initStatValues on every read.
    /// Example: base 50 with 25 EV gives 50 + 2.5 = 52.5, and Math.Round's default
    /// round-half-to-even returns 52.
    /// </summary>
    public float accuracy {
        get {
            if (_accuracy == 0) {
                initStatValues();
            }
            return (float)Math.Round(_accuracy+(_accuracyEV/EV_DIVIDERVAL));
        }
    }

    /// <summary>
    /// Same pattern as accuracy: lazy base fill, then base plus EV/10, rounded.
    /// </summary>
    public float rangeAttack {
        get {
            if (_rangeAttack == 0) {
                initStatValues();
            }
            return (float)Math.Round(_rangeAttack+(_rangeAttackEV/EV_DIVIDERVAL));
        }
    }

    public float meleeAttack {
        get {
            if (_meleeAttack == 0) {
                initStatValues();
            }
            return (float)Math.Round(_meleeAttack+(_meleeAttackEV/EV_DIVIDERVAL));
        }

    }

    public float rangeDefense {
        get {

            if (_rangeDefense == 0) {
                initStatValues();
            }
            return (float)Math.Round(_rangeDefense+(_rangeDefenseEV/EV_DIVIDERVAL));
        }
    }


    public float meleeDefense {
        get {
            if (_meleeDefense == 0) {
                initStatValues();
            }
            return (float)Math.Round(_meleeDefense+(_meleeDefenseEV/EV_DIVIDERVAL));
        }
    }

    public float speed {
        get {
            if (_speed == 0) {
                initStatValues();
            }
            return (float)Math.Round(_speed+(_speedEV/EV_DIVIDERVAL));
        }
    }

    public float agility {
        get {
            if (_agility == 0) {
                initStatValues();
            }
            return (float)Math.Round(_agility+(_agilityEV/EV_DIVIDERVAL));
        }
    }

    #endregion MonsterStats

    /// <summary>
    /// Looks for BattleMonsters/&lt;breed name&gt;, then the same name with "A" appended, then a
    /// fixed fallback prefab, logging an error when both breed lookups fail. Each read also calls
    /// Resources.UnloadUnusedAssets.
    /// </summary>
    public GameObject prefab {
        get {
            GameObject prefab = Resources.Load("BattleMonsters/"+_monsterBreed.Name+"") as GameObject;
            
            if (prefab == null) {
				prefab = Resources.Load ("BattleMonsters/"+_monsterBreed.Name+"A") as GameObject;
				if (prefab == null) {
					Debug.LogError ("Prefab for " + _monsterBreed.Name + " is null");
					prefab = Resources.Load ("BattleMonsters/DandlionA") as GameObject;
				}
            }

            Resources.UnloadUnusedAssets();

            return prefab;
        }
    }

    /// <summary>
    /// With no stored owner name, the local player's name is returned.
    /// </summary>
    public string ownersName {
        get{
            if (_ownersName != null && _ownersName.Length>0) {
                return _ownersName;
            }else{
                return PlayerMain.REF.name;
            }
        }
        set{
            _ownersName = value;
        }
    }

    public EOwnershipStatus ownershipStatus{
        get{
            return _ownershipStatus;
        }
        set{
            // Only the Wild value changes _isWild; setting any other status leaves it as it was.
            if (value == EOwnershipStatus.Wild) {
                _isWild = true;
            }
            _ownershipStatus = value;
        }
    }

    public EMonsterPos monsterBattlePosition {
        get {
            return _presetBattlePosition;
        }
    }

    public event OnChangedEvent Changed;
    public event OnChangedEvent StatusChanged;
    public delegate void OnChangedEvent(MonsterDataMain aMonster);
    
    public event OnChangedEvent onHPChanged;
    
    /// <summary>
    /// "as" yields null when this object is not a MonsterDataMain, so listeners get a reference
    /// only from that subclass.
    /// </summary>
    protected virtual void OnChanged() {
        if (Changed != null)
            Changed(this as MonsterDataMain);
    }
    
    protected virtual void OnStatusChanged() {
        if (StatusChanged != null)
            StatusChanged(this as MonsterDataMain);
    }
    #region MonsterLevels

    /// <summary>
    /// Thresholds come from the breed's XP model on each read, so changing the breed changes the
    /// derived level at once. A missing breed is logged but still dereferenced.
    /// </summary>
    uint[] xpLevels {
        get { 
            MonsterLibraryRecord breed = monsterBreedRef;
            if (breed == null) {
                Debug.LogWarning("xpLevels->get could not get monsterBreedRef");
            }
            return breed.xpDevModel.Levels;
        }
    }

    public byte evolutionLevel {
        get {
            return monsterBreedRef.evolutionLevel;
        }
    }

    /// <summary>
    /// Returns the first index whose threshold exceeds _xp. Example: thresholds 0, 100, 250 and _xp
    /// 120 give level 2, so level n covers levels[n-1] up to but not including levels[n]. XP at or
    /// past every threshold gives 100.
    /// </summary>
    public virtual byte level {
        get {
            uint[] levels = xpLevels;
            for (byte i = 0; i < levels.Length; i++) {
                if (levels [i] > _xp) {
                    return i;
                }
            }
            return 100;
        }
        set {
            uint[] levels = xpLevels;
            // Level v starts at the threshold at index v - 1, so the value must be 1 to the
            // table's length, or an IndexOutOfRangeException is thrown.
            _xp = levels [value - 1];
        }
    }

    /// <summary>
    /// Progress within the current level: with thresholds 100 and 250 around _xp 120, (120 - 100) /
    /// (250 - 100) is about 0.13. Level 100 reports 0.
    /// </summary>
    public float XPAsPercentage {
        get {
            if (level < 100) {
                uint xp = _xp - xpLevels [level - 1];
                uint max = xpLevels [level] - xpLevels [level - 1];
                return (float)xp / (float)max;
            } else {
                return 0;
            }
        }
    }

	/// <summary>
	/// XP still needed for the next threshold: 250 - 120 = 130 in the example above; 0 at level
	/// 100.
	/// </summary>
	public uint XpToNext() {
		if (level < 100) {
			return xpLevels [level] - _xp;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Same fraction as XPAsPercentage, computed in float.
	/// </summary>
	public float PercentageToNext {
		get {
			if (level < 100) {
				float max = xpLevels [level] - xpLevels [level - 1];
				float xp = _xp - xpLevels [level - 1];
				return xp / max;
			} 
			return 0;
		}
	}

    public float energyAsPercentage {
        get {
            return _energy/MaxEnergy;
        }
    }

    public float HpAsPercentage {
        get {
            return _hp/MaxHP;
        }
    }

    /// <summary>
    /// Depends on the derived level, so it changes as soon as _xp crosses a threshold.
    /// </summary>
    public int MaxEnergy {
        get {
            return _monsterBreed.EnergyAtLevel (level);
        }
    }
    /// <summary>
    /// The 100th threshold, used by addXP as the XP ceiling.
    /// </summary>
    public int FullyMaxXP {
        get {
            return (int)_monsterBreed.xpDevModel.Levels [99];
        }
    }

    public int MaxHP {
        get {
            return _monsterBreed.HpAtLevel (level);
        }
    }

    /// <summary>
    /// Setting a breed replaces all move-tree progress with fresh data for that breed's trees; tree
    /// A is always built, and B to D only when the breed defines them. Only code using this setter
    /// gets the rebuild.
    /// </summary>
    public virtual MonsterLibraryRecord monsterBreedRef {
        get {
            return _monsterBreed;
        }
        set {
            _monsterBreed = value;
            _moveTreeA = new MoveTreeCompletionData(_monsterBreed.moveTreeA);
			if (_monsterBreed.moveTreeB != null) {
				_moveTreeB = new MoveTreeCompletionData (_monsterBreed.moveTreeB);
			}
			if (_monsterBreed.moveTreeC != null) {
				_moveTreeC = new MoveTreeCompletionData (_monsterBreed.moveTreeC);
			}
			if (_monsterBreed.moveTreeD != null) {
				_moveTreeD = new MoveTreeCompletionData (_monsterBreed.moveTreeD);
			}
        }
    }

    /// <summary>
    /// The float gain is cut to a whole number, and the total is capped at FullyMaxXP. origLvl is
    /// read before _xp changes so the level after can be compared. Example: going from level 3 to 5
    /// adds twice each per-level gain to the stored bases.
    /// </summary>
    public void addXP(float aXpToAdd) {
        uint origXP = _xp;
        uint addXP = (uint)aXpToAdd;
        
        uint newXP = _xp + addXP;
        byte origLvl = level;
        if (newXP > FullyMaxXP) {
            newXP = (uint)FullyMaxXP;
        }

        if (newXP != origXP) {
            _xp = newXP;
            if (level != origLvl) {
                if (LevelChanged != null) {
                    LevelChanged(this as MonsterDataMain);
                }

                 _meleeDefenseEVInLevel = 0f;
                 _meleeAttackEVInLevel = 0f;
                 _rangeAttackEVInLevel = 0f;
                 _rangeDefenseEVInLevel = 0f;
                 _accuracyEVInLevel = 0f;
                _agilityEVInLevel = 0f;
                // One step of per-level gains is added for each level crossed.
                int levelsGained = level - origLvl;
                _meleeDefense += _monsterBreed.meleeDefensePerLevel * levelsGained;
                _meleeAttack += _monsterBreed.meleeAttackPerLevel * levelsGained;
                _rangeDefense += _monsterBreed.rangeDefensePerLevel * levelsGained;
                _rangeAttack += _monsterBreed.rangeAttackPerLevel * levelsGained;
                _agility += _monsterBreed.agilityPerLevel * levelsGained;
                _accuracy += _monsterBreed.accuracyPerLevel * levelsGained;
                _speed += _monsterBreed.speedPerLevel * levelsGained;
               
                
            }
        }
    }

    /// <summary>
    /// Threshold at the last index of the breed's table; FullyMaxXP instead reads the fixed index
    /// 99.
    /// </summary>
    public uint MaxXP {
        get {
            return xpLevels [xpLevels.Length - 1];
        }
    }

    /// <summary>
    /// Writing sets _xp directly: no cap, no LevelChanged event and no stat growth, unlike addXP.
    /// </summary>
    public uint Xp {
        get {
            return _xp;
        }
        set {
            uint origXP = _xp;
            float origPercentage = PercentageToNext;
            byte origLevel = level;
            uint addXP = value;
            _xp = value;
            byte newLevel = level;
        }
    }

    #endregion
}
