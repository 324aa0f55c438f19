// Part of the NGUI replacement (nothing is drawn; widgets hold their values): rects, widgets, labels, sprites, textures, panels.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>One edge's anchor: a target, a fraction of the target's size and an offset in pixels.</summary>
	public class AnchorPoint
	{
		public Transform target;
		public float relative = 0f;
		public int absolute = 0;

		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = (int)Math.Floor(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	float mAlpha = 1f;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>Nothing is laid out here; the anchors keep what was set.</summary>
	public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	AspectRatioSource mKeep = AspectRatioSource.Free;

	public int depth = 0;
	/// <summary>Width / height; kept when keepAspectRatio is not Free.</summary>
	public float aspectRatio = 1f;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set { mKeep = value; ApplyAspect(); }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			if (mKeep == AspectRatioSource.BasedOnWidth) ApplyAspect();
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (mKeep == AspectRatioSource.BasedOnHeight) ApplyAspect();
		}
	}

	void ApplyAspect()
	{
		if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = (int)Math.Round(mHeight * aspectRatio);
		else if (mKeep == AspectRatioSource.BasedOnWidth && aspectRatio != 0f) mHeight = (int)Math.Round(mWidth / aspectRatio);
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
}
