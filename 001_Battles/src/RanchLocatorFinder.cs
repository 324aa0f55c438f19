using UnityEngine;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Start point and music used once a quest has succeeded. An empty quest name always applies.
/// </summary>
[System.Serializable]
public class PlayerStartLocation {
	public string whenQuestComplete;
	public string musicToPlay;
	public Vector2 locateHere;
	public float audioVolume = 1;
	public bool active() {
		if(whenQuestComplete.Length == 0) {
			return true;
		}
		if(DialogueLua.GetQuestField(whenQuestComplete.Replace(" ","_"),"State").AsString == "success") {
			return true;
		}
		return false;
	}
}
public class RanchLocatorFinder : MonoBehaviour {
	
	public PlayerStartLocation[] locations;
	public Vector2 correctionValue;
	/// <summary>
	/// Shifts every entry by correctionValue, so running it twice shifts them twice.
	/// </summary>
	[ContextMenu("correctPositions")]
	void correctPositions() {
		for(int i = 0; i < locations.Length; i++) {
			locations[i].locateHere += correctionValue;
		}	
	}
	/// <summary>
	/// Returns the first active entry whose next entry is inactive, or the last entry if it is
	/// active. Example: active flags T,T,F,T return entry 1. If none qualifies, the result is
	/// (0,0).
	/// </summary>
	public Vector2 findLocation() {
		for(int i = 0;i < locations.Length; i++) {
			if(i+1 == locations.Length && locations[i].active()) { // this is the last in the array and we are active
				if(locations[i].musicToPlay.Length > 0 && Jukebox.REF != null) {
					Jukebox.REF.playTrack(locations[i].musicToPlay,locations[i].audioVolume);
				}
				return locations[i].locateHere;
			}else if(i < locations.Length - 1 && locations[i].active() && !locations[i+1].active()) { // the next array item is not active otherwise we wait for its next iteration round
				if(locations[i].musicToPlay.Length > 0  && Jukebox.REF != null) {
					Jukebox.REF.playTrack(locations[i].musicToPlay,locations[i].audioVolume);
				}
				return locations[i].locateHere;
			}
		}
		return new Vector2(); //this should not be called
	}
}
