using UnityEngine;

/// <summary>
/// The music player, made once by the start and kept across scenes. A track plays only while the
/// music setting is on.
/// </summary>
public class Jukebox : MonoBehaviour
{
	public static Jukebox REF;

	public bool isPlaying;
	public float volume = 1f;
	public string track;

	void Awake()
	{
		REF = this;
		DontDestroyOnLoad(gameObject);
	}

	public void playTrack(string aTrack, float aVolume)
	{
		track = aTrack;
		volume = aVolume;
		isPlaying = utils.SaveGameUtils.REF.musicOn;
	}
}
