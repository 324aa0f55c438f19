/*
 * Settings panel that binds the sound and music toggles to the save utility, relays the unlock and
 * purchase-restore actions, and returns to the menu scene after saving. Leaving for the menu is
 * split across a coroutine and Update: the coroutine waits, resets the save slot index and raises
 * a flag, and Update acts on that flag.
 */
using UnityEngine;
using System.Collections;

namespace Settings
{
	public class SettingsScreen : MonoBehaviour
	{
		public UIToggle soundsToggle;
		public UIToggle musicToggle;
		public GameObject mainMenuBtn;
		private bool _waitToContinue = false;

		public void Awake () 
		{
			// Both toggles are loaded from the save.
			if(null != utils.SaveGameUtils.REF)
			{
				soundsToggle.value = utils.SaveGameUtils.REF.soundsOn;
				musicToggle.value = utils.SaveGameUtils.REF.musicOn;
			}
			
		
			if(Application.loadedLevelName == "MenuScene")
			{
				// In the menu scene, the main menu button is hidden.
				mainMenuBtn.gameObject.SetActive (false);
			}
			
		}
		
		public void onToggleSounds()
		{
			// Toggles write straight through to the save utility; no save is made here.
			utils.SaveGameUtils.REF.soundsOn = soundsToggle.value;
		}
		
		public void onToggleMusic()
		{
			utils.SaveGameUtils.REF.musicOn = musicToggle.value;
		}
		
		public void onUnlockFullGame()
		{
			Utils.AlertGUI.REF.LaunchUnlockFullGame();
		}
		
		public void onRestorePurchases()
		{
			Utils.AlertGUI.REF.DoGeneralAlert("Restoring Transactions", "If any transactions are found, they will be restored shortly.");
			Unibiller.restoreTransactions();
		}
		
		public void onExitSettings()
		{
			Destroy(gameObject);
		}
		
		public void onMainMenu()
		{
			PlayerMain.REF.saveMonsters();
			utils.SaveGameUtils.REF.SavePlayerData();
			// Stops coroutines running on the save utility once both saves have been requested.
			utils.SaveGameUtils.REF.StopAllCoroutines();
			StartCoroutine(waitToExit());
		}
		
		
		public void Update()
		{
			if(_waitToContinue)
			{
				Application.LoadLevel("MenuScene");
				// Loads the menu and removes this panel in the first Update after the flag is set.
				Destroy(gameObject);
			}
		}
		
		private IEnumerator waitToExit()
		{
			yield return new WaitForSeconds(0.2f);
			utils.SaveGameUtils.REF.USING_SAVE_GAME_INDEX = 0;
			_waitToContinue = true;
		}
	}
}
