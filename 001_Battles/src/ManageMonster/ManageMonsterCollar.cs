/*
 * Holds inspector references to the collar's labels, charge slider and charge and change buttons;
 * Start and Update do nothing.
 */
using UnityEngine;

namespace ManageMonster {
	public class ManageMonsterCollar : MonoBehaviour {
		
		public UILabel collarDescription;
		public UILabel collarTitle;
		public UISlider collarCharge;
		public UIButton collarChargeButton;
		public UIButton collarChangeButton;
		
		
		void Start () {
		
		}
		
		void Update () {
		
		}
	}
}
