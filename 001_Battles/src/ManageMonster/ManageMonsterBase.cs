/*
 * Holds the monster being managed and forwards it to a ManageMonsterLeftSide on the same object,
 * when one is attached. The leftSide property looks that component up once and caches it.
 */
using UnityEngine;
using Battles;
using ManageMonsters;
using Utils;

namespace ManageMonster {
	public class ManageMonsterBase : MonoBehaviour {
		
		private ManageMonsterLeftSide _leftSide;
		
		public ManageMonsterLeftSide leftSide {
			get {
				// While no component is attached the cache stays null, so the lookup repeats on
				// each access.
				if (_leftSide == null) {
					_leftSide = GetComponent<ManageMonsterLeftSide>();
				}
				return _leftSide;
			}
		}
		
		public MonsterDataMain monster;
		
		public void initMonster(MonsterDataMain aMonster) {
			ManageMonsterLeftSide manager = GetComponent<ManageMonsterLeftSide>();
			if (manager) {
				manager.initMonster(aMonster);
			}
			monster = aMonster;
			
			GameObject monsterBG = BattleBGLibrary.getBGForMonsterType (aMonster.elementType);
		}
	}
}
