/*
 * Shows a loading screen while SaveGameUtils loads the save slot in GAME_TO_LOAD, and copies its
 * loadingDetails into a label every frame.
 */
using UnityEngine;
using utils;

public class LoadingGameScreen : MonoBehaviour {

    public UILabel loadingText;
	public LoadingTextureToUse[] loadingTextures;
	public SpriteRenderer bgSprite;

	public static int GAME_TO_LOAD = 0;

	// Use this for initialization
	void Start () 
    {
		// With two or more options, one is picked at random and its label and sprite are used, and
		// the others are destroyed. Otherwise the inspector-assigned loadingText stays.
		if (loadingTextures.Length > 1)
		{
			int selection = UnityEngine.Random.Range(0, loadingTextures.Length);
			LoadingTextureToUse chosen = loadingTextures[selection];
			loadingText = chosen.GetComponent<UILabel>();
			loadingText.enabled = true;
			loadingText.gameObject.SetActive(true);
			
			//set the sprite bg
			bgSprite.sprite = chosen.associatedSprite;

			for (int i =0; i < loadingTextures.Length; i++)
			{
				if (loadingTextures[i] != chosen)
				{
					GameObject.Destroy(loadingTextures[i].gameObject);
				}
			}
		}

        StartCoroutine(SaveGameUtils.REF.LoadGameASync(GAME_TO_LOAD));
    }

    void Update()
    {
        loadingText.text = SaveGameUtils.REF.loadingDetails;
    }
}
