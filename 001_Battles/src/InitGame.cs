using UnityEngine;

/// <summary>
/// The root of InitGameScene: creates the game's persistent objects, fills the libraries, then
/// loads the main menu.
/// </summary>
public class InitGame : MonoBehaviour
{
	void Start()
	{
		new ElementalLibrary();
		new MovesLib();
		new GameObject("PassiveEffectLibrary").AddComponent<PassiveEffectLibrary>();
		PassiveEffectLibrary.REF.init();
		new MonsterLibrary();
		Application.LoadLevel("MenuScene");
	}
}
