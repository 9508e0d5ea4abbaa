using UnityEngine;

// One countdown kept by Timers: when seconds reaches 0 the callback is called and the object is dropped.
public class TimedObject
{
	public string name;
	public object obj;
	public int seconds;
	public int type;
	public ScheduleHandler callback;

	public TimedObject(string name, object obj, int seconds, ScheduleHandler callback, int type)
	{
		this.name = name;
		this.obj = obj;
		this.seconds = seconds;
		this.callback = callback;
		this.type = type;
	}
}
