// Stand-in for NGUI 3.x EventDelegate: a callback kept in the onClick / onFinished / onChange lists of NGUI components.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// A callback on a script that has been destroyed is no longer called (Unity's null rule), as in NGUI.
	bool isValid
	{
		get
		{
			if (mCallback == null)
			{
				return false;
			}
			Object target = mCallback.Target as Object;
			return (object)target == null || target != null;
		}
	}

	public bool Execute()
	{
		if (!isValid)
		{
			return false;
		}
		mCallback();
		return true;
	}

	// Runs every delegate of the list; a delegate may change the list while it runs.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count)
				{
					break;
				}
				if (list[i] != del)
				{
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			return null;
		}
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null)
		{
			return;
		}
		list.Clear();
		list.Add(del);
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
		{
			Debug.LogWarning("Attempting to add a callback to a list that's null");
			return null;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(callback))
			{
				return del;
			}
		}
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null)
		{
			Debug.LogWarning("Attempting to add a callback to a list that's null");
			return;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(ev))
			{
				return;
			}
		}
		list.Add(ev);
	}

	// Two delegates are equal when they call the same method on the same object, so that
	// RemoveOnFinished(new EventDelegate(X)) removes the delegate that SetOnFinished(X) put in.
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return !isValid;
		}
		Callback callback = obj as Callback;
		if (callback != null)
		{
			return callback.Equals(mCallback);
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null)
		{
			return mCallback == null ? del.mCallback == null : mCallback.Equals(del.mCallback);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return mCallback == null ? 0 : mCallback.GetHashCode();
	}
}
