/*
 * Adds a map screen to the Terrapedia; each handler turns on one of map or grid and hides the
 * rest, and returning to the grid resets it to page one of all monsters.
 */
using UnityEngine;

namespace terrapedia
{
	public class TerrapediaMain : TerrapediaBase
	{
		public GameObject mapScreen;
		public GameObject terrapediaScreen;

		public void onShowMap()
		{
			mapScreen.gameObject.SetActive(true);
			singleMonster.gameObject.SetActive(false);
			wholepedia.gameObject.SetActive(false);
		}

		public void onShowTerrapedia()
		{
			mapScreen.gameObject.SetActive(false);
			singleMonster.gameObject.SetActive(false);
			wholepedia.gameObject.SetActive(true);
			showAll();
		}
	}
}
