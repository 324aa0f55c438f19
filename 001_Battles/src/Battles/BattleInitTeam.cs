/*
 * Builds the list of monsters one side brings into a battle, from one of several sources: the
 * local player's battle party, an NPC battle row with its monster rows, a wild spawn area with
 * optional companions, or a multiplayer server object. Each path fills monstersToUse, which the
 * monsters property exposes, and marks each added breed as seen on PlayerMain. Setting controlType
 * to SinglePlayerUser makes monstersToUse point at the player's own party list, so monsters added
 * earlier are no longer in this team.
 */
using UnityEngine;
using System;
using Sfs2X.Entities.Data;
using GoogleFu;
using Multiplayer;

namespace Battles
{
	public class BattleInitTeam
	{
		public BetterList<MonsterDataMain> monsters {
			get {
				return monstersToUse;
			}
		}
		
		/// <summary>
		/// May hold null slots from the server constructor, which the owner-only addFightingMonster
		/// overload fills first.
		/// </summary>
		BetterList<MonsterDataMain> monstersToUse = new BetterList<MonsterDataMain>();
		
		public string battlesConversation;
		
		public string name;

		ETeamControllerType _controlType;
		/// <summary>
		/// The setter acts only for SinglePlayerUser: it clears post-battle status effects on each
		/// non-null party entry, then shares that party list and takes the player's name. Other
		/// values are just stored.
		/// </summary>
		public ETeamControllerType controlType{
			set{
				_controlType = value;
				
				if(_controlType == ETeamControllerType.SinglePlayerUser)
				{
					BetterList<MonsterDataMain> aMonsters = PlayerMain.REF.battleMonsters;
					for(int i = 0; i < aMonsters.size; i++)
					{
						if(aMonsters[i] != null)
						{
							aMonsters[i].lingeringEffects.removePostBattleStatusEffects();
						}
					}
					
					monstersToUse = aMonsters;
					name = PlayerMain.REF.name;
				}
			}
			get
			{
				return _controlType;
			}
		}
		
		public void initTeamFromBattlesRow(NPCBattlesRow aData, BetterList<NPCBattleMonstersRow> aMonsters)
		{
			for(int i = 0; i < aMonsters.size; i++)
			{
				MonsterLibraryRecord aMonster = MonsterLibrary.REF.getMonster(aMonsters[i]._monster);
				
				if(aMonster != null)
				{
					// An empty in-battle name falls back to _npcname, written back into the row
					// itself so later reads see it.
					if(aData._npcinbattlename.Length == 0)
					{
						aData._npcinbattlename = aData._npcname;
					}
					
					// Convert.ToByte throws OverflowException for levels outside 0 to 255.
					MonsterDataMain aMonsterData = addNPCMonster(aMonster.ID, Convert.ToByte(aMonsters[i]._level),EMoveBranch.NoMove, aData._npcinbattlename, aMonsters[i]._overridemove1, aMonsters[i]._overridemove2, aMonsters[i]._overridemove3, aMonsters[i]._overridemove4);
					if(aMonsters[i]._overridename != null && aMonsters[i]._overridename.Length > 0)
					{
						aMonsterData.name = aMonsters[i]._overridename;
					}
					
					PlayerMain.REF.addMonsterToSeen(aMonsterData.monsterBreedRef.ID);
				}
				else
				{
					Debug.LogError("Monster that I wanted to add is: "+aMonsters[i]._monster);
				}
			}
			
			// The team name comes from _npcname, while its monsters carry the in-battle name as
			// owner.
			name = aData._npcname;
			battlesConversation = aData._forcedconversation;
		}
		
		public void loadFromSQL(int aBattleID)
		{
		}
		
		public void initTeamFromSpawnAreaMonster(SpawnAreaMonster aSpawnAreaMonster)
		{
			name = "Wild";
			
			// The integer Random.Range excludes its maximum, so level 5 gives 4 or 5; the result
			// is then clamped to 1 to 100.
			int aMonsterLevel = UnityEngine.Random.Range(aSpawnAreaMonster.level-1,aSpawnAreaMonster.level+1);
			
			if(aMonsterLevel < 1)
				aMonsterLevel = 1;
			
			if(aMonsterLevel > 100)
				aMonsterLevel = 100;
			
			if(aSpawnAreaMonster.monster != null)
			{
				addNPCMonster(aSpawnAreaMonster.monster.ID,Convert.ToByte(aMonsterLevel),EMoveBranch.NoMove, "Wild","","","","");
				
				// Each companion has its own roll. Its level is the main level plus its offset,
				// clamped; for example, main level 3 with offset -5 gives -2, raised to 1.
				if(aSpawnAreaMonster.monster.companionA > 0 && BattleRandomizer.random > 0.5f)
				{
					int aCompanionMonsterLevel = aMonsterLevel +aSpawnAreaMonster.monster.companionALevelDiff;
					
					if(aCompanionMonsterLevel < 1)
						aCompanionMonsterLevel = 1;
					
					if(aCompanionMonsterLevel > 100)
						aCompanionMonsterLevel = 100;
					
					addNPCMonster(aSpawnAreaMonster.monster.companionA,Convert.ToByte(aCompanionMonsterLevel),EMoveBranch.NoMove, "Wild","","","","");
				}
				
				if(aSpawnAreaMonster.monster.companionB > 0 && BattleRandomizer.random > 0.5f)
				{
					int aCompanionMonsterLevel = aMonsterLevel +aSpawnAreaMonster.monster.companionBLevelDiff;
					
					if(aCompanionMonsterLevel < 1)
						aCompanionMonsterLevel = 1;
					
					if(aCompanionMonsterLevel > 100)
						aCompanionMonsterLevel = 100;
					
					addNPCMonster(aSpawnAreaMonster.monster.companionB,Convert.ToByte(aCompanionMonsterLevel),EMoveBranch.NoMove, "Wild","","","","");
				}
			}
			else
			{
				Debug.Log("No Monster here for spawn");
			}
		}
		
		public BattleInitTeam ()
		{
		}
		
		public MonsterDataMain addNPCMonster(int aMonsterID, byte aMonsterLevel, EMoveBranch aMoveBranchBias, string aNPCName, string aOverrideMove1, string aOverrideMove2, string aOverrideMove3, string aOverrideMove4)
		{
			MonsterDataMain newMonster = new MonsterDataMain();
			newMonster.initMonster(aMonsterID,aMonsterLevel,true);
			newMonster.ownersName = aNPCName;
			newMonster.removePassiveEffects();
			
			// Only the first override is tested; if it is empty, the other three are ignored.
			if(aOverrideMove1.Length > 0)
			{
				newMonster.doOverrideMoves(aOverrideMove1, aOverrideMove2, aOverrideMove3, aOverrideMove4);
			}
			
			monstersToUse.Add(newMonster);
			PlayerMain.REF.addMonsterToSeen(newMonster.monsterBreedRef.ID);
			return newMonster;
		}
		
		public void addFightingMonster(MonsterDataMain aMonsterMain, int aIndex, string aOwner)
		{
            Debug.Log("Adding monster to use: " + aMonsterMain.name + " Owner is: " + aOwner);
			
			aMonsterMain.ownersName = aOwner;
			
			PlayerMain.REF.addMonsterToSeen(aMonsterMain.monsterBreedRef.ID);
			
			// The current occupant moves just one slot right, replacing whatever was at aIndex+1.
			if(monstersToUse[aIndex] != null)
				monstersToUse[aIndex+1] = monstersToUse[aIndex];
			
			monstersToUse[aIndex] = aMonsterMain;
		}
		
		public void addFightingMonster(MonsterDataMain aMonsterMain, string aOwner)
		{
			aMonsterMain.ownersName = aOwner;

            Debug.Log("Adding monster to use: "+aMonsterMain.name + " Owner is: "+aOwner);
			
			PlayerMain.REF.addMonsterToSeen(aMonsterMain.monsterBreedRef.ID);
			
			// Reuses the first null slot, and appends only when there is none.
			for(int i = 0; i < monstersToUse.size; i++)
			{
				if(monstersToUse[i] == null)
				{
					monstersToUse[i] = aMonsterMain;
					return;
				}
			}
			
			monstersToUse.Add(aMonsterMain);
		}
		
		public BattleInitTeam (SFSObject aBattleData)
		{
			if(aBattleData != null)
			{
				name = aBattleData.GetUtfString("name");
				
				// For the local user, the controlType setter supplies the party, and no monsters
				// are read from the data.
				if(aBattleData.GetInt("id") == SmartfoxHandler.REF.userID)
				{
					controlType = ETeamControllerType.SinglePlayerUser;
				}
				else
				{
					controlType = ETeamControllerType.MultiplayerUser;
					SFSArray aMonsters = (SFSArray)aBattleData.GetSFSArray("monsters");
					name = aBattleData.GetUtfString("name");
					
					BattleBase.DebugText("BattleInitTeam->Making Monsters");
	
					for(int i = 0; i < aMonsters.Size(); i++)
					{
						BattleBase.DebugText("BattleInitTeam->MakingMonster: "+i);
						MonsterDataMain newMonster = new MonsterDataMain();
						// Entries without an "id" become null placeholders, so slot positions keep
						// the server's order.
						if(aMonsters.GetSFSObject(i).ContainsKey("id"))
						{
							newMonster.initFromSFSObject((SFSObject)aMonsters.GetSFSObject(i));
							monstersToUse.Add(newMonster);
							
							newMonster.ownersName = name;
						}
						else
						{
							monstersToUse.Add(null);
						}
					}
				}
			}
		}
	}
}
