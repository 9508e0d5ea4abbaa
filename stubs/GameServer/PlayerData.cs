// Stand-in for the game server's player data requests: the player's state, the device transfer, the achievement counters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

// The player's game state, kept in the game's own records.
public partial class ServerPlayer
{
	public CPlayer cPlayer = new CPlayer();
	public List<CUnit> units = new List<CUnit>();
	public List<CEquipment> equipments = new List<CEquipment>();
	public int lastEquipmentID;
	public string transferCode;
	public long transferCodeExpire;
}

public partial class GameServer
{
	// {"player": CPlayer, "units": [CUnit], "equipments": [CEquipment]}; the materials and achievements are CPlayer's texts.
	private Hashtable GetPlayerData(ServerPlayer player, Hashtable prms)
	{
		player.cPlayer.userName = player.userName;
		player.cPlayer.session_id = player.sessionID;
		player.cPlayer.loginTime = new DateTimeOffset(Now).ToUnixTimeSeconds();
		Hashtable answer = new Hashtable();
		AddHomeData(player, answer);
		AddShopData(player, answer);
		AddCraftData(player, answer);
		answer["player"] = Record(player.cPlayer);
		ArrayList units = new ArrayList();
		foreach (CUnit unit in player.units)
			units.Add(Record(unit));
		answer["units"] = units;
		ArrayList equipments = new ArrayList();
		foreach (CEquipment equipment in player.equipments)
			equipments.Add(Record(equipment));
		answer["equipments"] = equipments;
		return answer;
	}

	// A code, valid for a day, that another device enters (options, transfer) to take this game over.
	private Hashtable RequestTransferCode(ServerPlayer player, Hashtable prms)
	{
		player.transferCode = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
		player.transferCodeExpire = new DateTimeOffset(Now.AddDays(1)).ToUnixTimeSeconds();
		Hashtable answer = new Hashtable();
		answer["transfer_code"] = player.transferCode;
		answer["expire_time"] = player.transferCodeExpire;
		return answer;
	}

	// After a registration with a transfer code: take_over 1 moves the game of that code to this device (the player just
	// registered is removed, the game gets new ids), 0 keeps the new player. The answer holds the ids the device goes on with.
	private Hashtable ResolveAnotherGame(ServerPlayer player, Hashtable prms)
	{
		if (prms["take_over"] as string != "1")
			return AccountIds(player);
		string code = prms["transfer_code"] as string;
		ServerPlayer other = null;
		foreach (ServerPlayer stored in AllPlayers())
		{
			if (!string.IsNullOrEmpty(code) && stored.transferCode == code && stored.playerID != player.playerID)
				other = stored;
		}
		if (other == null || other.transferCodeExpire < new DateTimeOffset(Now).ToUnixTimeSeconds())
			throw new ServerError("invalid_transfer_code");
		other.transferCode = null;
		other.sessionID = NewToken();
		other.authToken = NewToken();
		Save(other);
		File.Delete(PlayerPath(player.playerID));
		return AccountIds(other);
	}

	// Stores the counters the game sends ("type,count|type,count"): each sent counter replaces the stored one.
	private Hashtable SendAchievement(ServerPlayer player, Hashtable prms)
	{
		SortedDictionary<int, int> counters = new SortedDictionary<int, int>();
		foreach (string text in new string[] { player.cPlayer.achievements, prms["achievements"] as string })
		{
			foreach (string entry in (text ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] values = entry.Split(',');
				counters[int.Parse(values[0])] = int.Parse(values[1]);
			}
		}
		List<string> entries = new List<string>();
		foreach (KeyValuePair<int, int> counter in counters)
			entries.Add(counter.Key + "," + counter.Value);
		player.cPlayer.achievements = string.Join("|", entries);
		return RewardAchievements(player);
	}

	// A record's public fields (strings, numbers, enums as numbers) as a JSON object.
	private static Hashtable Record(object record)
	{
		Hashtable data = new Hashtable();
		foreach (FieldInfo field in record.GetType().GetFields())
		{
			object value = field.GetValue(record);
			if (value is Enum)
				value = Convert.ToInt32(value);
			if (value == null || value is string || value.GetType().IsPrimitive)
				data[field.Name] = value;
		}
		return data;
	}
}
