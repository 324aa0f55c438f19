using UnityEngine;
using PixelCrushers.DialogueSystem;

namespace QuestInterface
{
	/// <summary>
	/// The quest log window: one line a quest the dialogue data holds, its name and its state.
	/// </summary>
	public class QuestLogByLocation : MonoBehaviour
	{
		public UILabel questList;

		public void Open()
		{
			gameObject.SetActive(true);
			string[] quests = QuestLog.GetAllQuests();
			string text = string.Empty;
			for (int i = 0; i < quests.Length; i++)
			{
				// Quest names are held with "_" for spaces.
				text += (i > 0 ? "\n" : string.Empty) + quests[i].Replace("_", " ") + ": " + DialogueLua.GetQuestField(quests[i], "State").AsString;
			}
			questList.text = text;
		}
	}
}
