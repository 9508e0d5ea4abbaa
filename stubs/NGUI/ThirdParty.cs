// Stand-in for the GameAnalytics Unity SDK (GA.API.Design) and the AdX Tracking plug-in: events are recorded, nothing is sent.
using System.Collections.Generic;

public static class GA
{
	static readonly GA_API s_API = new GA_API();

	public static GA_API API
	{
		get { return s_API; }
	}
}

public class GA_API
{
	readonly GA_Design m_Design = new GA_Design();

	public GA_Design Design
	{
		get { return m_Design; }
	}
}

public class GA_Design
{
	// The design events in the order they were sent: event name and value.
	public readonly List<KeyValuePair<string, float>> events = new List<KeyValuePair<string, float>>();

	public void NewEvent(string eventName, float eventValue)
	{
		lock (events)
		{
			events.Add(new KeyValuePair<string, float>(eventName, eventValue));
		}
	}
}

public static class AdXTracking
{
	// The events in the order they were sent: { signatureKey, clientId, eventName, data, currency }.
	public static readonly List<string[]> events = new List<string[]>();

	public static void SendAdXEvent(string signatureKey, string clientId, string eventName, string data, string currency)
	{
		lock (events)
		{
			events.Add(new string[] { signatureKey, clientId, eventName, data, currency });
		}
	}
}
