/*
 * Holds four labels, for info, primary, strength and evolution text; Start and Update are empty.
 */
using UnityEngine;

namespace ManageMonsters {
	public class ManageMonsterInfo : MonoBehaviour {
		
		public UILabel monsterInfo;
		public UILabel monsterPrimary;
		public UILabel monsterStrength;
		public UILabel monsterEvolution;
		
		void Start () {
			
		}
		
		void Update () {
			
		}
	}
}
