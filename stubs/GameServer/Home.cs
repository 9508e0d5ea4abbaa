// Stand-in for the game server's home requests: energy (action points) coming back on the server's clock, and the news.
using System;
using System.Collections;

public partial class GameServer
{
	// One energy point comes back per this many seconds: the client's AP timer (MainMenu_Controller.OnScheduleFinish,
	// Battle_Controller.LoadMap) counts the same 180.
	public const int EnergyInterval = 180;

	// The news the options screen lists: {date (unix seconds), title, desc, type (NewsType: 1 news, 2 event)}.
	private static readonly object[][] newsTable =
	{
		new object[] { 1404172800L, "WELCOME TO MASTERS OF THE MASKS", "Craft masks at the campfire, equip your party and set out on your first quest.", 1 },
		new object[] { 1404777600L, "FIRE FESTIVAL", "All week long the fire maps of world 1 drop more materials.", 2 },
	};

	// Gives back the energy points that came in since cPlayer.lastEnergyTime, up to maxEnergy. While the energy is full
	// the clock stands at now, so that the first point after spending comes one interval later.
	public void RegenerateEnergy(ServerPlayer player)
	{
		CPlayer data = player.cPlayer;
		long now = new DateTimeOffset(Now).ToUnixTimeSeconds();
		if (data.energy >= data.maxEnergy)
		{
			data.lastEnergyTime = now;
			return;
		}
		long points = (now - data.lastEnergyTime) / EnergyInterval;
		if (data.energy + points >= data.maxEnergy)
		{
			data.energy = data.maxEnergy;
			data.lastEnergyTime = now;
		}
		else
		{
			data.energy += (int)points;
			data.lastEnergyTime += points * EnergyInterval;
		}
	}

	// {energy, maxEnergy, lastEnergyTime, remaining_time}: remaining_time is the seconds to the next point, 0 when full.
	private Hashtable GetActionPointFromServer(ServerPlayer player, Hashtable prms)
	{
		RegenerateEnergy(player);
		CPlayer data = player.cPlayer;
		Hashtable answer = new Hashtable();
		answer["energy"] = data.energy;
		answer["maxEnergy"] = data.maxEnergy;
		answer["lastEnergyTime"] = data.lastEnergyTime;
		answer["remaining_time"] = data.energy < data.maxEnergy
			? EnergyInterval - (new DateTimeOffset(Now).ToUnixTimeSeconds() - data.lastEnergyTime) : 0;
		return answer;
	}

	// GetPlayerData's home part: the energy brought up to the server's clock before the player record is sent, and the news.
	private void AddHomeData(ServerPlayer player, Hashtable answer)
	{
		RegenerateEnergy(player);
		ArrayList news = new ArrayList();
		foreach (object[] entry in newsTable)
		{
			Hashtable item = new Hashtable();
			item["date"] = entry[0];
			item["title"] = entry[1];
			item["desc"] = entry[2];
			item["type"] = entry[3];
			news.Add(item);
		}
		answer["news"] = news;
	}
}
