// Stand-in for NGUI 3.x UITweener and its tweens (TweenPosition, TweenScale, TweenAlpha, TweenWidth, TweenRotation, TweenColor).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	// The tween whose onFinished delegates are running.
	static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = DefaultCurve();
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWaited;
	float mDuration;
	float mAmountPerDelta = 1000f;
	float mFactor;
	List<EventDelegate> mTemp;

	// NGUI's default curve: from (0,0) to (1,1) with tangents that keep it a straight line.
	static AnimationCurve DefaultCurve()
	{
		AnimationCurve curve = new AnimationCurve();
		curve.AddKey(new Keyframe(0f, 0f, 0f, 1f));
		curve.AddKey(new Keyframe(1f, 1f, 1f, 0f));
		return curve;
	}

	// The factor's change per second: its sign is the direction, its size 1/duration.
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	// A tween that nobody has set up yet (from equal to to) starts from and ends at the current value,
	// as NGUI sets a tween when it is added to an object in the editor.
	protected virtual void Awake()
	{
		TakeCurrentValue();
	}

	protected virtual void Start()
	{
		Update();
	}

	void OnDisable()
	{
		mStarted = false;
	}

	// Waits out the delay, then moves the factor by the frame's time (unscaled when ignoreTimeScale) and applies it.
	// A Once tween that reaches its end applies the end value, disables itself and runs onFinished.
	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWaited = 0f;
		}
		else if (mWaited < delay)
		{
			mWaited += delta;
		}
		if (mWaited < delay)
		{
			return;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= (float)System.Math.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp(mFactor, 0f, 1f);
			Sample(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;

				// The delegates may set or remove delegates while they run; the ones that were there stay afterwards.
				mTemp = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(mTemp);
				for (int i = 0; i < mTemp.Count; ++i)
				{
					EventDelegate ed = mTemp[i];
					if (ed != null)
					{
						EventDelegate.Add(onFinished, ed);
					}
				}
				mTemp = null;

				current = before;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp(factor, 0f, 1f);
		if (method == Method.EaseOut)
		{
			val = Mathf.Sin(0.5f * (float)System.Math.PI * val);
		}
		else if (method == Method.EaseInOut)
		{
			const float pi2 = (float)System.Math.PI * 2f;
			val = val - Mathf.Sin(val * pi2) / pi2;
		}
		OnUpdate((animationCurve != null) ? animationCurve.Evaluate(val) : val, isFinished);
	}

	void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	// Back to the start of the current direction (the end value when playing in reverse), applied at once; the delay runs again.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = (amountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void SetOnFinished(EventDelegate del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		if (onFinished != null)
		{
			onFinished.Remove(del);
		}
		if (mTemp != null)
		{
			mTemp.Remove(del);
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	protected abstract void TakeCurrentValue();

	protected static bool Same(Vector3 a, Vector3 b)
	{
		return a.x == b.x && a.y == b.y && a.z == b.z;
	}

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor)
	{
		return from * (1f - factor) + to * factor;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = Lerp(from, to, factor);
	}

	protected override void TakeCurrentValue()
	{
		if (Same(from, to))
		{
			from = transform.localPosition;
			to = from;
		}
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = Lerp(from, to, factor);
	}

	protected override void TakeCurrentValue()
	{
		if (Same(from, to))
		{
			from = transform.localScale;
			to = from;
		}
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localEulerAngles = Lerp(from, to, factor);
	}

	protected override void TakeCurrentValue()
	{
		if (Same(from, to))
		{
			from = transform.localEulerAngles;
			to = from;
		}
	}
}

// Fades the UIRect (widget or panel) on the object; else the renderer's material; else the first UIRect below the object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;
	Material mMat;
	float mAlpha = 1f;

	void Cache()
	{
		if (mRect != null || mMat != null)
		{
			return;
		}
		mRect = NGUITools.FindOn<UIRect>(gameObject);
		if (mRect == null)
		{
			Renderer ren = NGUITools.FindOn<Renderer>(gameObject);
			if (ren != null)
			{
				mMat = ren.material;
			}
			else
			{
				mRect = NGUITools.FindInChildren<UIRect>(gameObject);
			}
		}
	}

	float value
	{
		get
		{
			Cache();
			if (mRect != null)
			{
				return mRect.alpha;
			}
			return (mMat != null) ? mMat.color.a : mAlpha;
		}
		set
		{
			Cache();
			mAlpha = value;
			if (mRect != null)
			{
				mRect.alpha = value;
			}
			else if (mMat != null)
			{
				Color c = mMat.color;
				c.a = value;
				mMat.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from * (1f - factor) + to * factor;
	}

	protected override void TakeCurrentValue()
	{
		if (from == to)
		{
			from = value;
			to = from;
		}
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<UIWidget>().width = Mathf.RoundToInt(from * (1f - factor) + to * factor);
	}

	protected override void TakeCurrentValue()
	{
		UIWidget widget = NGUITools.FindOn<UIWidget>(gameObject);
		if (from == to && widget != null)
		{
			from = widget.width;
			to = from;
		}
	}
}

// Tints the widget on the object; else the renderer's material.
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	Color mColor = Color.white;

	Color value
	{
		get
		{
			UIWidget widget = NGUITools.FindOn<UIWidget>(gameObject);
			if (widget != null)
			{
				return widget.color;
			}
			Renderer ren = NGUITools.FindOn<Renderer>(gameObject);
			return (ren != null) ? ren.material.color : mColor;
		}
		set
		{
			mColor = value;
			UIWidget widget = NGUITools.FindOn<UIWidget>(gameObject);
			if (widget != null)
			{
				widget.color = value;
				return;
			}
			Renderer ren = NGUITools.FindOn<Renderer>(gameObject);
			if (ren != null)
			{
				ren.material.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	protected override void TakeCurrentValue()
	{
		if (from.r == to.r && from.g == to.g && from.b == to.b && from.a == to.a)
		{
			from = value;
			to = from;
		}
	}
}
