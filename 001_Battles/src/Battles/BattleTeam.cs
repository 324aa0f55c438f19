using System;

namespace Battles
{
	/// <summary>
	/// One side of a battle: its monsters on the field (at most three: Front, Bottom, Top) and who
	/// controls it.
	/// </summary>
	public class BattleTeam
	{
		public static readonly EMonsterPos[] POSITIONS = { EMonsterPos.Front, EMonsterPos.Bottom, EMonsterPos.Top };
		public static readonly EMonsterPos[] MIRRORED_POSITIONS = { EMonsterPos.Front, EMonsterPos.Top, EMonsterPos.Bottom };

		public ETeamPosition position;
		public BattleInitTeam initTeam;
		public BetterList<BattleMonster> monstersAsBattleMonster = new BetterList<BattleMonster>();

		public BattleTeam(BattleInitTeam aInitTeam, ETeamPosition aPosition)
		{
			initTeam = aInitTeam;
			position = aPosition;
		}

		// Nobody on this side can fight on.
		public bool defeated
		{
			get
			{
				for (int i = 0; i < monstersAsBattleMonster.size; i++)
				{
					if (monstersAsBattleMonster[i].isAwake)
						return false;
				}
				return true;
			}
		}

		public BattleMonster monsterAt(EMonsterPos aPosition)
		{
			for (int i = 0; i < monstersAsBattleMonster.size; i++)
			{
				if (monstersAsBattleMonster[i].myPosition == aPosition)
					return monstersAsBattleMonster[i];
			}
			return null;
		}

		// An awake monster, the one asked for when it can still fight.
		public BattleMonster awakeTarget(BattleMonster aWanted)
		{
			if (aWanted != null && aWanted.isAwake)
				return aWanted;
			for (int i = 0; i < monstersAsBattleMonster.size; i++)
			{
				if (monstersAsBattleMonster[i].isAwake)
					return monstersAsBattleMonster[i];
			}
			return null;
		}

		/// <summary>
		/// XP a winning monster earns for this team: each of its monsters' breed yield times its
		/// level over 7 (the XP card applies the XP multiplier).
		/// </summary>
		public float monstersXPForDefeatingTeam(MonsterDataMain aWinner)
		{
			float xp = 0;
			for (int i = 0; i < monstersAsBattleMonster.size; i++)
			{
				MonsterDataMain beaten = monstersAsBattleMonster[i].monster;
				xp += beaten.monsterBreedRef.baseExperienceYield * beaten.level / 7f;
			}
			return xp;
		}

		private int best(Func<BattleMonster, int> aStat)
		{
			int best = 0;
			for (int i = 0; i < monstersAsBattleMonster.size; i++)
			{
				best = Math.Max(best, aStat(monstersAsBattleMonster[i]));
			}
			return best;
		}

		public int bestMeleeAtck { get { return best(m => m.meleeAttack); } }
		public int bestMeleeDef { get { return best(m => m.meleeDefense); } }
		public int bestRangeAtck { get { return best(m => m.rangeAttack); } }
		public int bestRangeDef { get { return best(m => m.rangeDefense); } }
		public int bestSpeed { get { return best(m => (int)m.speed); } }
		public int bestAccuracy { get { return best(m => m.accuracy); } }
		public int bestAgility { get { return best(m => m.agility); } }
	}
}
