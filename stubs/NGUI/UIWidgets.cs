// Stand-in for NGUI 3.x widgets (UIRect with its anchors, UIWidget, UILabel, UISprite, UITexture, UIPanel) and NGUIText: they keep their state, nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	// One side of the rectangle tied to a target: a point between the target's sides (relative 0..1) plus a pixel offset.
	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		UIWidget mTargetWidget;
		Transform mCachedTarget;

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = (int)System.Math.Floor(absolute + 0.5f);
		}

		internal void Reset()
		{
			mCachedTarget = target;
			mTargetWidget = (target != null) ? NGUITools.FindOn<UIWidget>(target.gameObject) : null;
		}

		// The side's position in the space of relativeTo: on a widget target, between its edges; on any other target, its position.
		internal float GetSide(Transform relativeTo, bool horizontal)
		{
			if (mCachedTarget != target)
			{
				Reset();
			}
			Vector3 center = NGUITools.WorldToLocal(relativeTo, target.position);
			float c = horizontal ? center.x : center.y;
			if (mTargetWidget == null)
			{
				return c + absolute;
			}
			Vector3 scale = NGUITools.WorldScale(target);
			Vector3 parentScale = NGUITools.WorldScale(relativeTo);
			float half = horizontal
				? mTargetWidget.width * 0.5f * (parentScale.x != 0f ? scale.x / parentScale.x : 1f)
				: mTargetWidget.height * 0.5f * (parentScale.y != 0f ? scale.y / parentScale.y : 1f);
			return (c - half) + (2f * half) * relative + absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	bool isAnchored
	{
		get { return leftAnchor.target || rightAnchor.target || bottomAnchor.target || topAnchor.target; }
	}

	// Ties all four sides to the object (null frees the rectangle from its anchors).
	public void SetAnchor(GameObject go)
	{
		Transform t = (go != null) ? go.transform : null;
		leftAnchor.target = t;
		rightAnchor.target = t;
		bottomAnchor.target = t;
		topAnchor.target = t;
		ResetAndUpdateAnchors();
	}

	public void ResetAndUpdateAnchors()
	{
		leftAnchor.Reset();
		rightAnchor.Reset();
		bottomAnchor.Reset();
		topAnchor.Reset();
		if (isAnchored)
		{
			OnAnchor();
		}
	}

	// Anchored rectangles follow their targets every frame.
	protected virtual void Update()
	{
		if (isAnchored)
		{
			OnAnchor();
		}
	}

	// A rectangle without a size of its own: its position follows the middle of its anchored sides.
	protected virtual void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		pos.x = AnchoredCenter(leftAnchor, rightAnchor, parent, true, pos.x);
		pos.y = AnchoredCenter(bottomAnchor, topAnchor, parent, false, pos.y);
		transform.localPosition = pos;
	}

	static float AnchoredCenter(AnchorPoint low, AnchorPoint high, Transform parent, bool horizontal, float current)
	{
		if (low.target && high.target)
		{
			return (low.GetSide(parent, horizontal) + high.GetSide(parent, horizontal)) * 0.5f;
		}
		if (low.target)
		{
			return low.GetSide(parent, horizontal);
		}
		if (high.target)
		{
			return high.GetSide(parent, horizontal);
		}
		return current;
	}
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth;

	// The smallest size NGUI lets a widget have.
	const int MinSize = 2;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value < MinSize ? MinSize : value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value < MinSize ? MinSize : value; }
	}

	// The widget's pivot is its centre: each anchored side moves to its anchor, the others stay, and the size follows.
	protected override void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		float lt = pos.x - mWidth * 0.5f;
		float rt = pos.x + mWidth * 0.5f;
		float bt = pos.y - mHeight * 0.5f;
		float tt = pos.y + mHeight * 0.5f;
		if (leftAnchor.target)
		{
			lt = leftAnchor.GetSide(parent, true);
		}
		if (rightAnchor.target)
		{
			rt = rightAnchor.GetSide(parent, true);
		}
		if (bottomAnchor.target)
		{
			bt = bottomAnchor.GetSide(parent, false);
		}
		if (topAnchor.target)
		{
			tt = topAnchor.GetSide(parent, false);
		}
		transform.localPosition = new Vector3((lt + rt) * 0.5f, (bt + tt) * 0.5f, pos.z);
		width = (int)System.Math.Floor(rt - lt + 0.5f);
		height = (int)System.Math.Floor(tt - bt + 0.5f);
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	Color mGradientTop = Color.white;
	Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color gradientTop
	{
		get { return mGradientTop; }
		set { mGradientTop = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	// Hands this label's font settings to NGUIText, whose measuring functions then measure text as this label prints it.
	public void UpdateNGUIText()
	{
		NGUIText.fontSize = mFontSize;
	}
}

public class UISprite : UIWidget
{
	string mSpriteName = "";
	float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp(value, 0f, 1f); }
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

// A panel's alpha fades every widget under it; it is kept here, as nothing is drawn.
public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}
}

// Text measuring with the font size of the label last prepared by UpdateNGUIText: a glyph advances half the font size,
// a line is the font size high.
public static class NGUIText
{
	internal static int fontSize = 16;

	public static Vector2 CalculatePrintedSize(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return new Vector2(0f, 0f);
		}
		float advance = fontSize * 0.5f;
		float lineHeight = fontSize;
		float x = 0f;
		float maxX = 0f;
		float y = 0f;
		for (int i = 0; i < text.Length; ++i)
		{
			char ch = text[i];
			if (ch == '\n')
			{
				if (x > maxX)
				{
					maxX = x;
				}
				x = 0f;
				y += lineHeight;
				continue;
			}
			if (ch < ' ')
			{
				continue;
			}
			x += advance;
		}
		if (x > maxX)
		{
			maxX = x;
		}
		return new Vector2(maxX, y + lineHeight);
	}
}
