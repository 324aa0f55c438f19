/*
 * An empty behaviour: Start and Update do nothing.
 */
using UnityEngine;

namespace ManageMonster {
	public class ManageMonsterRight : MonoBehaviour {
		
		void Start () {
		}
		
		void Update () {
		}
	}
}
