// Stand-in for NGUI 3.x controls: UIButtonColor, UIButton, UIImageButton, UIProgressBar, UISlider, UIInput, UIGrid and UIScrollView.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

// Tints the button's widget (on the object, else the first one below it) with the colour of its state.
public class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Pressed,
	}

	const float Duration = 0.2f;
	static readonly Color PressedColor = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);

	State mState = State.Normal;
	UIWidget mWidget;
	Color mDefaultColor = Color.white;
	bool mInitDone;

	void Init()
	{
		mInitDone = true;
		mWidget = NGUITools.FindInChildren<UIWidget>(gameObject);
		if (mWidget != null)
		{
			mDefaultColor = mWidget.color;
		}
	}

	// Instant sets the colour at once; otherwise a TweenColor on the widget fades to it.
	public void SetState(State state, bool instant)
	{
		if (!mInitDone)
		{
			Init();
		}
		if (mState == state)
		{
			return;
		}
		mState = state;
		if (mWidget == null)
		{
			return;
		}
		Color target = (state == State.Pressed) ? PressedColor : mDefaultColor;
		if (instant)
		{
			mWidget.color = target;
			return;
		}
		TweenColor tween = mWidget.GetComponent<TweenColor>();
		tween.from = mWidget.color;
		tween.to = target;
		tween.duration = Duration;
		tween.ResetToBeginning();
		tween.enabled = true;
	}
}

public class UIButton : UIButtonColor
{
	static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	// NGUI's click: runs the onClick delegates while the button is enabled (a button whose collider is off is disabled).
	void OnClick()
	{
		Collider col = NGUITools.FindOn<Collider>(gameObject);
		if (current == null && enabled && (col == null || col.enabled))
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}

// Shows its normal sprite on the sprite of the button (on the object, else the first one below it) when enabled and when released.
public class UIImageButton : MonoBehaviour
{
	public string normalSprite;

	void OnEnable()
	{
		SetSprite(normalSprite);
	}

	void OnPress(bool pressed)
	{
		if (!pressed)
		{
			SetSprite(normalSprite);
		}
	}

	void SetSprite(string sprite)
	{
		if (string.IsNullOrEmpty(sprite))
		{
			return;
		}
		UISprite target = NGUITools.FindInChildren<UISprite>(gameObject);
		if (target != null)
		{
			target.spriteName = sprite;
		}
	}
}

public class UIProgressBar : UIWidgetContainer
{
	static UIProgressBar current;

	float mValue = 1f;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	// 0..1; a change runs onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp(value, 0f, 1f);
			if (mValue == val)
			{
				return;
			}
			mValue = val;
			if (current == null)
			{
				current = this;
				try
				{
					EventDelegate.Execute(onChange);
				}
				finally
				{
					current = null;
				}
			}
		}
	}
}

// NGUI's slider takes a touch on itself: pressed or dragged, its value is where the pointer is along its bar (the widget on it,
// or the first one below it), from the bar's left edge (0) to its right edge (1).
public class UISlider : UIProgressBar
{
	void OnPress(bool pressed)
	{
		value = ScreenToValue(Input.mousePosition);
	}

	void OnDrag(Vector2 delta)
	{
		value = ScreenToValue(Input.mousePosition);
	}

	// The widget's pivot is its centre.
	float ScreenToValue(Vector3 screenPos)
	{
		UIWidget bar = NGUITools.FindInChildren<UIWidget>(gameObject);
		Vector3 local = NGUITools.WorldToLocal(bar.transform, screenPos * (1f / Input.PixelsPerUnit));
		return local.x / bar.width + 0.5f;
	}
}

// A text field: the value is filtered by the validation and cut to characterLimit; the label shows it
// (or the label's own starting text, the default text, while the value is empty).
public class UIInput : MonoBehaviour
{
	public enum Validation
	{
		None,
		Username,
	}

	public UILabel label;
	public Validation validation = Validation.None;
	public int characterLimit;

	string mValue = "";
	string mDefaultText = "";
	bool mDoInit = true;

	public string value
	{
		get
		{
			if (mDoInit)
			{
				Init();
			}
			return mValue;
		}
		set
		{
			if (mDoInit)
			{
				Init();
			}
			value = Validate(value);
			if (mValue != value)
			{
				mValue = value;
				UpdateLabel();
			}
		}
	}

	void Start()
	{
		if (mDoInit)
		{
			Init();
		}
	}

	void Init()
	{
		if (label == null)
		{
			return;
		}
		mDoInit = false;
		mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		if (label != null)
		{
			label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
		}
	}

	string Validate(string val)
	{
		if (string.IsNullOrEmpty(val))
		{
			return "";
		}
		StringBuilder sb = new StringBuilder(val.Length);
		for (int i = 0; i < val.Length; ++i)
		{
			char c = val[i];
			if (validation != Validation.None)
			{
				c = Validate(c);
			}
			if (c != 0)
			{
				sb.Append(c);
			}
		}
		if (characterLimit > 0 && sb.Length > characterLimit)
		{
			return sb.ToString(0, characterLimit);
		}
		return sb.ToString();
	}

	// Username: letters (made lower case) and digits only.
	char Validate(char ch)
	{
		if (validation == Validation.Username)
		{
			if (ch >= 'A' && ch <= 'Z')
			{
				return (char)(ch - 'A' + 'a');
			}
			if ((ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9'))
			{
				return ch;
			}
		}
		return (char)0;
	}
}

// Lays out the active children in rows of maxPerLine (0: one row), cellWidth apart to the right and cellHeight apart downwards,
// in name order when sorted.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t && (!hideInactive || t.gameObject.activeInHierarchy))
			{
				list.Add(t);
			}
		}
		if (sorted)
		{
			list.Sort(delegate(Transform a, Transform b) { return string.Compare(a.name, b.name); });
		}
		int x = 0;
		int y = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

// Without drawing there is nothing to drag past; ResetPosition puts the scrolled content back where the view started.
public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		if (gameObject.activeInHierarchy)
		{
			transform.localPosition = mStartPosition;
		}
	}
}
