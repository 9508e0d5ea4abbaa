/*
 * Counters live in a Hashtable keyed by AchievementType, beside a list of the types changed since
 * the last send. SetAchievement adds to a counter and marks its type. SendAchievement queues one
 * request holding only the marked counters and clears the marks. A failed answer marks every
 * counter, so all are resent with the next send.
 */
using UnityEngine;
using System.Collections;
using ServerCom;

// Counts the player's achievement progress and sends the changed counters to the server.
// Text form of the counters, as CPlayer.achievements holds them: "type,count|type,count".
public class AchievementManager : MonoBehaviour
{
	public bool bGaugeSkill_Used;
	public ArrayList playedDifferentLeaderIDs = new ArrayList();

	private Hashtable counters = new Hashtable();
	private ArrayList changed = new ArrayList();

	public void LoadAchievements(string data)
	{
		counters.Clear();
		changed.Clear();
		if (data == null)
		{
			return;
		}
		string[] entries = data.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; i++)
		{
			string[] values = entries[i].Split(',');
			// A type listed twice keeps its last count; an entry without a comma throws.
			counters[(AchievementType)int.Parse(values[0])] = int.Parse(values[1]);
		}
	}

	public void SetAchievement(AchievementType type, int value)
	{
		// The value is added, not stored: 3 and then 2 leave a count of 5.
		counters[type] = GetAchievement(type) + value;
		if (!changed.Contains(type))
		{
			changed.Add(type);
		}
	}

	public int GetAchievement(AchievementType type)
	{
		if (!counters.ContainsKey(type))
		{
			return 0;
		}
		return (int)counters[type];
	}

	public void SendAchievement()
	{
		if (changed.Count == 0)
		{
			return;
		}
		string data = string.Empty;
		foreach (AchievementType type in changed)
		{
			// Each entry ends with '|': type 2 at 3 and type 5 at 1 give "2,3|5,1|".
			data += (int)type + "," + GetAchievement(type) + "|";
		}
		changed.Clear();

		WWWRequest wwwRequest = GameObject.Find("Player").GetComponent<WWWRequest>();
		wwwRequest.PushRequestToQueue(OnAchievementSent, Methods.SendAchievement, false, new CParam("achievements", data));
	}

	private void OnAchievementSent(string jsonData)
	{
		Hashtable json = NGUIJson.jsonDecode(jsonData) as Hashtable;
		if (json != null && json["error"].ToString() == string.Empty)
		{
			GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>().ReadAchievementRewards(json);
			return;
		}
		// Not stored: send every counter again with the next change.
		foreach (AchievementType type in counters.Keys)
		{
			if (!changed.Contains(type))
			{
				changed.Add(type);
			}
		}
	}
}
