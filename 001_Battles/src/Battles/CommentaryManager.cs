using UnityEngine;

namespace Battles
{
	/// <summary>
	/// The battle's commentary box: the last lines of what happened. passiveEffect and
	/// battleMonster name the effect and monster the current line is about, if any.
	/// </summary>
	public class CommentaryManager : MonoBehaviour
	{
		public const int LINES_SHOWN = 4;

		public static CommentaryManager REF;

		public UILabel commentary;
		public PassiveEffect passiveEffect;
		public BattleMonster battleMonster;
		private BetterList<string> _lines = new BetterList<string>();

		void Awake()
		{
			REF = this;
		}

		public void addMessage(string aMessage, ECommentaryMessageType aType)
		{
			if (passiveEffect != null)
				aMessage = "[" + passiveEffect.name + "] " + aMessage;
			_lines.Add(aMessage);
			while (_lines.size > LINES_SHOWN)
			{
				_lines.RemoveAt(0);
			}
			commentary.text = string.Join("\n", _lines.ToArray());
			Debug.Log("Commentary: " + aMessage);
		}
	}
}
