using UnityEngine;

namespace Utils
{
	/// <summary>
	/// Opens the game's windows, each from its prefab under Resources/GUI. Made once by the start
	/// and kept across scenes; the windows hang under it.
	/// </summary>
	public class AlertGUI : MonoBehaviour
	{
		public static AlertGUI REF;

		void Awake()
		{
			REF = this;
			DontDestroyOnLoad(gameObject);
		}

		// Null, with an error, when the window has no prefab.
		public GameObject openWindow(string aPrefab)
		{
			GameObject prefab = Resources.Load("GUI/" + aPrefab) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("No window " + aPrefab + " in this build");
				return null;
			}
			GameObject window = (GameObject)Instantiate(prefab);
			window.name = aPrefab;
			window.transform.SetParent(transform);
			return window;
		}

		public void DoGeneralAlert(string aTitle, string aBody)
		{
			AlertWindowMain.NewAlertWindow(aTitle, aBody);
		}

		public AlertQuestionWindow DoQuestionAlert(string aTitle, string aBody, string aAnswer, string aLeftAnswer)
		{
			AlertQuestionWindow window = openWindow("AlertQuestionWindow").GetComponent<AlertQuestionWindow>();
			window.title.text = aTitle;
			window.body.text = aBody;
			window.answerButton.text = aAnswer;
			window.leftButton.text = aLeftAnswer;
			return window;
		}

		public void ShowSettingsScreen()
		{
			openWindow("SettingsScreen");
		}

		public MTX.UnlockFullGame LaunchUnlockFullGame()
		{
			return openWindow("UnlockFullGame").GetComponent<MTX.UnlockFullGame>();
		}

		public void switchOnMultiplayer()
		{
			WorldExplorerBase.DisableMultiplayer = false;
		}

		public void launchLinkToCloud()
		{
			openWindow("LinkToCloudAccount");
		}

		// The lobby comes with the online battles.
		public void launchMultiplayerLobby()
		{
			openWindow("MultiplayerLobby");
		}
	}
}
