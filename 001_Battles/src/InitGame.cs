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
		new ElementalLibrary();
		new MovesLib();
		new GameObject("PassiveEffectLibrary").AddComponent<PassiveEffectLibrary>();
		PassiveEffectLibrary.REF.init();
		new MonsterLibrary();
		new ItemLibrary();
		Application.LoadLevel("MenuScene");
	}
}
