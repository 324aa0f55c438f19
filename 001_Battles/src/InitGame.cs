/*
 * Runs once in Start: the service objects are made first, then the data libraries, and only after
 * that is MenuScene loaded, so the menu starts with all of them in place.
 */
using UnityEngine;

/// <summary>
/// The root of InitGameScene: creates the game's persistent objects, fills the libraries, then
/// loads the main menu.
/// </summary>
public class InitGame : MonoBehaviour
{
	void Start()
	{
		new GameObject("GameTimer").AddComponent<GameTimer>();
		new GameObject("SaveGameUtils").AddComponent<utils.SaveGameUtils>();
		new GameObject("AlertGUI").AddComponent<Utils.AlertGUI>();
		new GameObject("InternetReachability").AddComponent<InternetReachability>();
		new GameObject("Jukebox").AddComponent<Jukebox>();
		new GameObject("MTXManager").AddComponent<MTX.MTXManager>();
		// ManageAds and ParseInit are kept across scenes here; Unity throws if the AdManager tag
		// is not defined in the project.
		GameObject ads = new GameObject("ManageAds");
		ads.tag = "AdManager";
		ads.AddComponent<ManageAds>();
		DontDestroyOnLoad(ads);
		GameObject parse = new GameObject("ParseInit");
		parse.AddComponent<Parse.ParseInitializeBehaviour>();
		DontDestroyOnLoad(parse);
		// The constructor sets ElementalLibrary.REF itself, so no variable holds the instance.
		new ElementalLibrary();
		new MovesLib();
		new GameObject("PassiveEffectLibrary").AddComponent<PassiveEffectLibrary>();
		PassiveEffectLibrary.REF.init();
		new MonsterLibrary();
		new ItemLibrary();
		Application.LoadLevel("MenuScene");
	}
}
