// Stand-in for the game server's friend and arena requests: friendships between stored players, random opponents, the PvP enemy.
using System;
using System.Collections;
using System.Collections.Generic;

// The player IDs of this player's friends and of the friend requests it sent and received.
public partial class ServerPlayer
{
	public List<string> friends = new List<string>();
	public List<string> friendRequestsSent = new List<string>();
	public List<string> friendRequestsReceived = new List<string>();
}

public partial class GameServer
{
	// How many opponents the arena lists.
	private const int ArenaOpponentCount = 10;

	// The open battle (ServerPlayer.battleMapID) of an arena battle, which has no map.
	private const string ArenaBattle = "arena";

	// Friends and sent requests together may not pass (level - 1) * 2 + 10, as the friend screen counts them.
	private static bool HasFriendRoom(ServerPlayer player)
	{
		return player.friends.Count + player.friendRequestsSent.Count < (player.cPlayer.level - 1) * 2 + 10;
	}

	// {"friends": [FriendDesc], "received": [FriendDesc], "sent": [FriendDesc]}.
	private Hashtable RequestFriendsList(ServerPlayer player, Hashtable prms)
	{
		Hashtable answer = new Hashtable();
		answer["friends"] = FriendDescs(player, player.friends, FriendStatus.FS_Friend);
		answer["received"] = FriendDescs(player, player.friendRequestsReceived, FriendStatus.FS_RequestReceived);
		answer["sent"] = FriendDescs(player, player.friendRequestsSent, FriendStatus.FS_RequestSent);
		return answer;
	}

	// {"player": PlayerShortDesc} of the other player with that ID; no "player" when there is none.
	private Hashtable RequestSearchFriend(ServerPlayer player, Hashtable prms)
	{
		Hashtable answer = new Hashtable();
		ServerPlayer other = OtherPlayer(player, prms["friend_id"] as string);
		if (other != null)
			answer["player"] = Record(ShortDesc(other, player));
		return answer;
	}

	// The request goes to the other player's received list; the answer holds the lists and "name", the other player's name.
	private Hashtable RequestSendFriendRequest(ServerPlayer player, Hashtable prms)
	{
		ServerPlayer other = OtherPlayer(player, prms["friend_id"] as string);
		if (other == null)
			throw new ServerError("player_not_found");
		if (player.friends.Contains(other.playerID) || player.friendRequestsSent.Contains(other.playerID) || player.friendRequestsReceived.Contains(other.playerID))
			throw new ServerError("already_in_list");
		if (!HasFriendRoom(player))
			throw new ServerError("reached_max_friend");
		player.friendRequestsSent.Add(other.playerID);
		other.friendRequestsReceived.Add(player.playerID);
		Save(other);
		Hashtable answer = RequestFriendsList(player, prms);
		answer["name"] = other.userName;
		return answer;
	}

	// A received request becomes a friendship on both sides; the answer holds the lists.
	private Hashtable RequestAcceptFriend(ServerPlayer player, Hashtable prms)
	{
		string id = prms["friend_id"] as string;
		ServerPlayer other = OtherPlayer(player, id);
		if (other == null || !player.friendRequestsReceived.Contains(id))
			throw new ServerError("request_not_found");
		if (!HasFriendRoom(player))
			throw new ServerError("reached_max_friend");
		player.friendRequestsReceived.Remove(id);
		player.friends.Add(id);
		other.friendRequestsSent.Remove(player.playerID);
		other.friends.Add(player.playerID);
		Save(other);
		return RequestFriendsList(player, prms);
	}

	// Removes a friend, denies a received request or cancels a sent one, on both sides; the answer holds the lists.
	private Hashtable RequestDeleteFriend(ServerPlayer player, Hashtable prms)
	{
		string id = prms["friend_id"] as string;
		player.friends.Remove(id);
		player.friendRequestsSent.Remove(id);
		player.friendRequestsReceived.Remove(id);
		ServerPlayer other = OtherPlayer(player, id);
		if (other != null)
		{
			other.friends.Remove(player.playerID);
			other.friendRequestsSent.Remove(player.playerID);
			other.friendRequestsReceived.Remove(player.playerID);
			Save(other);
		}
		return RequestFriendsList(player, prms);
	}

	// {"players": [PlayerShortDesc]}: up to ArenaOpponentCount other players, in random order.
	private Hashtable RequestGetRandomPlayers(ServerPlayer player, Hashtable prms)
	{
		List<ServerPlayer> others = new List<ServerPlayer>();
		foreach (ServerPlayer stored in AllPlayers())
		{
			if (stored.playerID != player.playerID)
				others.Add(stored);
		}
		ServerPlayer[] shuffled = others.ToArray();
		Random.Shared.Shuffle(shuffled);
		ArrayList players = new ArrayList();
		for (int i = 0; i < shuffled.Length && i < ArenaOpponentCount; i++)
			players.Add(Record(ShortDesc(shuffled[i], player)));
		Hashtable answer = new Hashtable();
		answer["players"] = players;
		return answer;
	}

	// Starts the arena battle against that player, kept as the open battle.
	// {"name", "units": [CUnit] of the opponent's team, "equipments": [CEquipment] those units wear}.
	private Hashtable RequestPVPEnemy(ServerPlayer player, Hashtable prms)
	{
		ServerPlayer enemy = OtherPlayer(player, prms["enemy_id"] as string);
		if (enemy == null)
			throw new ServerError("player_not_found");
		player.battleMapID = ArenaBattle;
		ArrayList units = new ArrayList();
		ArrayList equipments = new ArrayList();
		foreach (CUnit unit in TeamUnits(enemy))
		{
			units.Add(Record(unit));
			foreach (CEquipment equipment in enemy.equipments)
			{
				if (equipment.equipmentID == unit.maskID || equipment.equipmentID == unit.weaponID || equipment.equipmentID == unit.shieldID)
					equipments.Add(Record(equipment));
			}
		}
		Hashtable answer = new Hashtable();
		answer["name"] = enemy.userName;
		answer["units"] = units;
		answer["equipments"] = equipments;
		return answer;
	}

	// The stored player of that ID when it is not the asking player, else null.
	private ServerPlayer OtherPlayer(ServerPlayer player, string id)
	{
		if (id == player.playerID)
			return null;
		return Load(id);
	}

	// The team units in the order of CPlayer.unit1..unit4.
	private static List<CUnit> TeamUnits(ServerPlayer player)
	{
		List<CUnit> team = new List<CUnit>();
		foreach (string unitID in new string[] { player.cPlayer.unit1, player.cPlayer.unit2, player.cPlayer.unit3, player.cPlayer.unit4 })
		{
			CUnit unit = player.units.Find(u => u.unitID == unitID);
			if (unit != null)
				team.Add(unit);
		}
		return team;
	}

	// The mask of the player's leader (the first team unit when no leader is set): what the friend lists show of a player.
	private static CEquipment LeaderMask(ServerPlayer player)
	{
		List<CUnit> team = TeamUnits(player);
		CUnit leader = team.Find(u => u.unitID == player.cPlayer.leader) ?? team[0];
		return player.equipments.Find(e => e.equipmentID == leader.maskID);
	}

	// Whole seconds since the player's last login: the friend screens show it as "LAST LOGIN: n Days/Hours/Mins/Secs".
	private string SecondsSinceLogin(ServerPlayer player)
	{
		return Math.Max(0, new DateTimeOffset(Now).ToUnixTimeSeconds() - player.cPlayer.loginTime).ToString();
	}

	// The players of those IDs that are still stored, as FriendDescs; the IDs of removed players are dropped from the list.
	private ArrayList FriendDescs(ServerPlayer player, List<string> ids, FriendStatus status)
	{
		ArrayList descs = new ArrayList();
		foreach (string id in ids.ToArray())
		{
			ServerPlayer other = Load(id);
			if (other == null)
			{
				ids.Remove(id);
				continue;
			}
			CEquipment mask = LeaderMask(other);
			FriendDesc desc = new FriendDesc();
			desc.playerID = other.playerID;
			desc.userName = other.userName;
			desc.level = other.cPlayer.level;
			desc.arenaPoint = other.cPlayer.arenaPoint;
			desc.loginTime = SecondsSinceLogin(other);
			desc.status = status;
			desc.maskLevel = mask.level;
			desc.maskSkill = (SkillMaskType)mask.baseSkillID;
			desc.equipmentSubType = (Equipment_SubType)mask.baseEquipmentID;
			descs.Add(Record(desc));
		}
		return descs;
	}

	// Another player as the search, the arena and the ally lists show it to the viewer.
	private PlayerShortDesc ShortDesc(ServerPlayer other, ServerPlayer viewer)
	{
		CEquipment mask = LeaderMask(other);
		PlayerShortDesc desc = new PlayerShortDesc();
		desc.PlayerID = other.playerID;
		desc.UserName = other.userName;
		desc.Level = other.cPlayer.level;
		desc.ArenaPoint = other.cPlayer.arenaPoint;
		desc.loginTime = SecondsSinceLogin(other);
		desc.MaskLevel = mask.level;
		desc.MaskSkill = mask.baseSkillID;
		desc.isFriend = viewer.friends.Contains(other.playerID) ? 1 : 0;
		desc.equipmentSubType = (Equipment_SubType)mask.baseEquipmentID;
		return desc;
	}
}
