// Part of the NGUI replacement (nothing is drawn; widgets hold their values): buttons, inputs, toggles, bars, text lists.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A click is the "OnClick" message (gameObject.SendMessage("OnClick")) or a direct OnClick() call.</summary>
public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Runs onClick when the button is enabled.</summary>
	public void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	/// <summary>What the field shows while empty.</summary>
	public string defaultText = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }
	public string text { get { return value; } set { this.value = value; } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 0f;

	/// <summary>0 to 1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public void ForceUpdate() { }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

/// <summary>A chat or log box: keeps the lines added.</summary>
public class UITextList : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();

	public void Add(string text) { lines.Add(text); }
	public void Clear() { lines.Clear(); }
}
