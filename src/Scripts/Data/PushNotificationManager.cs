/*
 * Pending notifications sit in one list that each frame checks against the game clock. Schedule
 * adds one due Time.time plus the given seconds, but only while notifications are switched on.
 * Update drops every entry whose time has come and writes its message to the log. The on/off
 * setting is kept in PlayerPrefs, so it lasts between runs. A new energy notification replaces any
 * earlier energy one, while crafting notifications pile up.
 */
using UnityEngine;
using System.Collections;

// Local notifications the device would show: each one is kept with its due time (game seconds) until it is due.
public class PushNotificationManager : MonoBehaviour
{
	public class Notification
	{
		public string kind;
		public string message;
		public float dueTime;
	}

	public ArrayList notifications = new ArrayList();

	private bool bAvailable;

	void Awake()
	{
		// A missing key reads as 1, so notifications start switched on.
		bAvailable = PlayerPrefs.GetInt("PushNotificationAvailable", 1) == 1;
	}

	void Update()
	{
		// Walking backwards lets RemoveAt drop an entry without skipping the one that moves into
		// its place.
		for (int i = notifications.Count - 1; i >= 0; i--)
		{
			Notification notification = (Notification)notifications[i];
			if (notification.dueTime <= Time.time)
			{
				notifications.RemoveAt(i);
				Tools.General.DebugLog("Notification: " + notification.message);
			}
		}
	}

	public void SetCraftingPushNotification(Equipment equipment, int seconds)
	{
		Schedule("Crafting", equipment.cBaseEquipment.equipmentSubType + " is ready.", seconds);
	}

	public void SetEnergyPushNotification(int seconds)
	{
		// Backwards for the same reason; any earlier energy entry is dropped before the new one is
		// scheduled.
		for (int i = notifications.Count - 1; i >= 0; i--)
		{
			if (((Notification)notifications[i]).kind == "Energy")
			{
				notifications.RemoveAt(i);
			}
		}
		Schedule("Energy", "Your energy is full.", seconds);
	}

	public void SetPushNotificationAvailibility(bool available)
	{
		bAvailable = available;
		PlayerPrefs.SetInt("PushNotificationAvailable", available ? 1 : 0);
		PlayerPrefs.Save();
		// Switching off throws away what is pending; switching back on does not bring it back.
		if (!available)
		{
			notifications.Clear();
		}
	}

	private void Schedule(string kind, string message, int seconds)
	{
		if (!bAvailable)
		{
			return;
		}
		Notification notification = new Notification();
		notification.kind = kind;
		notification.message = message;
		// Due time is in game seconds: scheduled at Time.time 100.0 with 30 seconds, it comes due
		// at 130.0.
		notification.dueTime = Time.time + seconds;
		notifications.Add(notification);
	}
}
