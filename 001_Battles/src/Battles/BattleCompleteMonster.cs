using System.Collections;
using UnityEngine;

namespace Battles
{
	/// <summary>
	/// A monster's card on the end-of-battle screen: its name, level and the XP it gained, which it
	/// hands to the monster after a delay. XP_MULTIPLIER scales the experience it gets.
	/// </summary>
	public class BattleCompleteMonster : MonoBehaviour
	{
		public static float XP_MULTIPLIER = 1f;

		public UILabel nameLabel;
		public UILabel levelLabel;
		public UILabel xpLabel;

		private BattleMonster _monster;
		private int _xp;
		// The monster's XP once the card's XP is in.
		private uint _targetXP;

		/// <summary>
		/// The opponents' best stats are passed along; nothing on the card uses them.
		/// </summary>
		public void init(BattleMonster aMonster, int aXP, double aDelay, int bestMeleeAtck, int bestMeleeDef, int bestRangeAtck, int bestRangeDef, int bestSpeed, int bestAccuracy, int bestAgility)
		{
			_monster = aMonster;
			_xp = (int)(aXP * XP_MULTIPLIER);
			MonsterDataMain monster = aMonster.monster;
			_targetXP = (uint)System.Math.Min((long)monster.Xp + _xp, (long)monster.FullyMaxXP);
			nameLabel.text = aMonster.name;
			levelLabel.text = "LVL: " + monster.level;
			xpLabel.text = "+" + _xp + " XP";
			StartCoroutine(giveXP((float)aDelay));
		}

		private IEnumerator giveXP(float aDelay)
		{
			yield return new WaitForSeconds(aDelay);
			_monster.addXP(_xp);
			// Saving is held while the monster counts the last XP in by ones; once all of it is
			// in, saving is allowed again and keeps it.
			while (_monster.monster.Xp < _targetXP)
				yield return null;
			PlayerMain.REF.allowMonsterSave = true;
			PlayerMain.REF.saveMonsters();
		}

		// Leaving the screen before the count is over opens saving again too.
		void OnDestroy()
		{
			if (PlayerMain.REF != null)
				PlayerMain.REF.allowMonsterSave = true;
		}

		/// <summary>
		/// True when, with the card's XP, the monster is at its breed's evolution level and the breed
		/// evolves into another.
		/// </summary>
		public bool needsEvolve
		{
			get
			{
				if (_monster == null)
					return false;
				MonsterLibraryRecord breed = _monster.monster.monsterBreedRef;
				if (breed.evolvesTo == null || breed.evolvesTo.Name == MonsterLibrary.NO_CREATURE || breed.evolvesAt <= 0)
					return false;
				return levelAt(breed, _targetXP) >= breed.evolvesAt || _monster.monster.level >= breed.evolvesAt;
			}
		}

		// As MonsterDataBase.level: the first level whose threshold is above the XP.
		private static int levelAt(MonsterLibraryRecord aBreed, uint aXP)
		{
			uint[] levels = aBreed.xpDevModel.Levels;
			for (int i = 0; i < levels.Length; i++)
			{
				if (levels[i] > aXP)
					return i;
			}
			return 100;
		}

		public void prepareForEvolve()
		{
			nameLabel.gameObject.SetActive(false);
			levelLabel.gameObject.SetActive(false);
			xpLabel.gameObject.SetActive(false);
		}

		void Update()
		{
			if (_monster != null && _monster.monster != null)
				levelLabel.text = "LVL: " + _monster.monster.level;
		}
	}
}
