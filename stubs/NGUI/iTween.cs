// Stand-in for iTween (Bob Berkebile / Pixelplacement): MoveBy and RotateBy, each run by an iTween component on the object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum TweenType
	{
		Move,
		Rotate,
	}

	enum LoopType
	{
		None,
		Loop,
		PingPong,
	}

	TweenType mType;
	Vector3 mStart;
	Vector3 mAmount;
	float mTime = 1f;
	float mDelay;
	string mEaseType = "easeoutexpo";
	LoopType mLoopType = LoopType.None;
	float mWaited;
	float mRunningTime;
	bool mReverse;

	// A Hashtable of the name/value pairs.
	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable hashTable = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	// Moves the object by "x"/"y"/"z" (or "amount") over "time" seconds (default 1) after "delay", eased by "easetype",
	// repeated by "looptype" ("none", "loop", "pingPong").
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, TweenType.Move);
	}

	// Rotates the object by "x"/"y"/"z" (or "amount") turns (1 = 360 degrees), with the same options as MoveBy.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, TweenType.Rotate);
	}

	static void Launch(GameObject target, Hashtable args, TweenType type)
	{
		args = CleanArgs(args);
		iTween tween = target.AddComponent<iTween>();
		tween.mType = type;
		Vector3 amount = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
		if (args.Contains("x"))
		{
			amount.x = (float)args["x"];
		}
		if (args.Contains("y"))
		{
			amount.y = (float)args["y"];
		}
		if (args.Contains("z"))
		{
			amount.z = (float)args["z"];
		}
		tween.mAmount = (type == TweenType.Rotate) ? amount * 360f : amount;
		if (args.Contains("time"))
		{
			tween.mTime = (float)args["time"];
		}
		if (args.Contains("delay"))
		{
			tween.mDelay = (float)args["delay"];
		}
		if (args.Contains("easetype"))
		{
			tween.mEaseType = args["easetype"].ToString().ToLowerInvariant();
		}
		if (args.Contains("looptype"))
		{
			string loop = args["looptype"].ToString().ToLowerInvariant();
			tween.mLoopType = loop == "loop" ? LoopType.Loop : (loop == "pingpong" ? LoopType.PingPong : LoopType.None);
		}
		tween.mStart = (type == TweenType.Rotate) ? target.transform.localEulerAngles : target.transform.localPosition;
	}

	// As iTween does: keys in lower case, int and double values as float.
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable clean = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			object value = item.Value;
			if (value is int)
			{
				value = (float)(int)value;
			}
			else if (value is double)
			{
				value = (float)(double)value;
			}
			clean[item.Key.ToString().ToLowerInvariant()] = value;
		}
		return clean;
	}

	// Waits out the delay (again before each repeat), then moves along the eased path; pingPong runs back and forth,
	// loop starts again from the start, none removes the component at the end.
	void Update()
	{
		if (mWaited < mDelay)
		{
			mWaited += Time.deltaTime;
			return;
		}
		mRunningTime += Time.deltaTime;
		float percentage = (mTime > 0f) ? Mathf.Clamp(mRunningTime / mTime, 0f, 1f) : 1f;
		Apply(mReverse ? 1f - percentage : percentage);
		if (percentage < 1f)
		{
			return;
		}
		if (mLoopType == LoopType.None)
		{
			Destroy(this);
			return;
		}
		if (mLoopType == LoopType.PingPong)
		{
			mReverse = !mReverse;
		}
		mRunningTime = 0f;
		mWaited = 0f;
	}

	void Apply(float percentage)
	{
		Vector3 value = mStart + mAmount * Ease(percentage);
		if (mType == TweenType.Rotate)
		{
			transform.localEulerAngles = value;
		}
		else
		{
			transform.localPosition = value;
		}
	}

	// iTween's easing equations for the ease types the game uses (easeOutExpo is iTween's default); others are linear.
	float Ease(float t)
	{
		switch (mEaseType)
		{
			case "easeoutexpo":
				return (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case "easeinoutexpo":
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				t *= 2f;
				return (t < 1f) ? 0.5f * Mathf.Pow(2f, 10f * (t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (t - 1f)));
			case "easeinoutback":
				const float s = 1.70158f * 1.525f;
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (t * t * ((s + 1f) * t - s));
				}
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			default:
				return t;
		}
	}
}
