using UnityEngine;

namespace Utils
{
	/// <summary>
	/// A question with two answers; each button tells its event, then the window closes.
	/// </summary>
	public class AlertQuestionWindow : MonoBehaviour
	{
		public delegate void OnAnswer();
		public event OnAnswer onAnswered;
		public event OnAnswer onLeftAnswer;

		public UILabel title;
		public UILabel body;
		public UILabel answerButton;
		public UILabel leftButton;

		public void answer()
		{
			if (onAnswered != null)
				onAnswered();
			Destroy(gameObject);
		}

		public void answerLeft()
		{
			if (onLeftAnswer != null)
				onLeftAnswer();
			Destroy(gameObject);
		}
	}
}
