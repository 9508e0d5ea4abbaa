using UnityEngine;
using System.Collections.Generic;

// On the "Timers" object: counts the seconds of every TimedObject down, once per second of game time.
public class Timers : MonoBehaviour
{
	public List<TimedObject> timedObjects = new List<TimedObject>();

	private float elapsed = 0.0f;

	void Update()
	{
		elapsed += Time.deltaTime;
		while (elapsed >= 1.0f)
		{
			elapsed -= 1.0f;
			foreach (TimedObject timedObject in timedObjects)
			{
				if (timedObject.seconds > 0)
				{
					timedObject.seconds--;
				}
			}
		}

		// A handler may add or remove timed objects, so walk over a copy.
		List<TimedObject> current = new List<TimedObject>(timedObjects);
		foreach (TimedObject timedObject in current)
		{
			if (timedObject.seconds <= 0 && timedObjects.Contains(timedObject))
			{
				timedObjects.Remove(timedObject);
				if (timedObject.callback != null)
				{
					timedObject.callback(timedObject);
				}
			}
		}
	}

	public void AddTimedObjects(TimedObject timedObject)
	{
		timedObjects.Add(timedObject);
	}

	public List<TimedObject> GetTimedObjects()
	{
		return timedObjects;
	}

	public int nofTimedObjects()
	{
		return timedObjects.Count;
	}

	// "mm:ss", or "h:mm:ss" from one hour on.
	public string GetFormattedTime(TimedObject timedObject)
	{
		int total = Mathf.Max(0, timedObject.seconds);
		int hours = total / 3600;
		int minutes = (total % 3600) / 60;
		int secs = total % 60;
		if (hours > 0)
		{
			return string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs);
		}
		return string.Format("{0:00}:{1:00}", minutes, secs);
	}
}
