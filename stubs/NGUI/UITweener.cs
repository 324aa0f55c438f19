// Part of the NGUI replacement (nothing is drawn; widgets hold their values): tweens, which reach their end value at once.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>0 = at the start value, 1 = at the end value.</summary>
	public float tweenFactor = 0f;

	bool mForward = true;

	protected abstract void OnUpdate(float factor);

	/// <summary>Back to the start of the current direction.</summary>
	public void ResetToBeginning()
	{
		tweenFactor = mForward ? 0f : 1f;
		OnUpdate(tweenFactor);
	}

	/// <summary>Plays toward the other end: to the end value unless already past the start.</summary>
	public void Toggle() { Play(tweenFactor <= 0f); }

	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
		tweenFactor = forward ? 1f : 0f;
		OnUpdate(tweenFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float mValue = 1f;

	UIRect rect
	{
		get
		{
			UIRect r = GetComponent<UIRect>();
			return r != null ? r : GetComponentInChildren<UIRect>();
		}
	}

	/// <summary>The alpha: the widget's (or panel's) on this object when there is one.</summary>
	public float value
	{
		get { UIRect r = rect; return r != null ? r.alpha : mValue; }
		set { mValue = value; UIRect r = rect; if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }

	/// <summary>Fades go from its current alpha to alpha (at once here) and returns the tween.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if (tw == null) tw = go.AddComponent<TweenAlpha>();
		tw.from = tw.value;
		tw.to = alpha;
		tw.Play(true);
		return tw;
	}
}
