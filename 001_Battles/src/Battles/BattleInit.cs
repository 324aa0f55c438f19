using GoogleFu;
using PixelCrushers.DialogueSystem;
using Sfs2X.Entities.Data;

namespace Battles
{
	/// <summary>
	/// A battle waiting to be fought, REF while one is pending: the player's team (teams[0]) against
	/// an NPC's or a wild one (teams[1]), the backdrop, and what a win pays.
	/// </summary>
	public class BattleInit
	{
		public static BattleInit REF;

		public BetterList<BattleInitTeam> teams = new BetterList<BattleInitTeam>();
		public string battleBackground = string.Empty;
		public string itemsToAward = string.Empty;
		public int money;
		public bool isWild;
		public bool isOnline;
		// The NPC battle's Lua variable: 500 until it is won.
		private string _battleName;

		private BattleInit(string aBackground)
		{
			REF = this;
			battleBackground = aBackground;
			BattleInitTeam player = new BattleInitTeam();
			player.controlType = ETeamControllerType.SinglePlayerUser;
			teams.Add(player);
			BattleInitTeam opponent = new BattleInitTeam();
			opponent.controlType = ETeamControllerType.AI;
			teams.Add(opponent);
		}

		public BattleInit(NPCBattlesRow aRow, BetterList<NPCBattleMonstersRow> aMonsters) : this(aRow._battlebackground)
		{
			teams[1].initTeamFromBattlesRow(aRow, aMonsters);
			itemsToAward = aRow._itemstoaward;
			money = aRow._money;
			_battleName = aRow._battlename;
		}

		public BattleInit(SpawnAreaMonster aWild, string aBackground) : this(aBackground)
		{
			teams[1].initTeamFromSpawnAreaMonster(aWild);
			isWild = true;
		}

		// An online battle: the two teams as the server sends them; the player's own is the one
		// with the player's server id.
		public BattleInit(SFSObject aBattleData)
		{
			REF = this;
			isOnline = true;
			battleBackground = "Grassland";
			SFSArray arr = (SFSArray)aBattleData.GetSFSArray("arr");
			for (int i = 0; i < arr.Size(); i++)
			{
				teams.Add(new BattleInitTeam((SFSObject)arr.GetSFSObject(i)));
			}
		}

		public void setNPCBattleStatus(int aStatus)
		{
			if (_battleName != null)
				DialogueLua.SetVariable(_battleName, aStatus);
		}
	}
}
