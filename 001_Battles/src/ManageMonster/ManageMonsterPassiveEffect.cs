/*
 * Copies the monster's passive effect name and description into two labels when initMonster is
 * called.
 */
using UnityEngine;

namespace ManageMonster {
	public class ManageMonsterPassiveEffect : MonoBehaviour {
		
		public UILabel effectName;
		public UILabel effectDescription;
		
		public void initMonster (MonsterDataMain aMonster) {
			effectName.text = aMonster.passiveEffect.name;
			effectDescription.text = aMonster.passiveEffect.description;
		}
	}
}
