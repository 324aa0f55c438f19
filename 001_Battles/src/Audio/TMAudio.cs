using UnityEngine;

namespace Audio
{
	/// <summary>
	/// Plays one sound file by name, while the sounds setting is on. There is no audio here: a play
	/// is only logged.
	/// </summary>
	public class TMAudio : MonoBehaviour
	{
		public string audioFilename { set; get; }

		public void Play()
		{
			if (utils.SaveGameUtils.REF != null && utils.SaveGameUtils.REF.soundsOn)
			{
				Debug.Log("Playing " + audioFilename);
			}
		}
	}
}
