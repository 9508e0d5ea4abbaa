using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// Friends, friend requests, the arena's random opponents and the PvP enemy.
	public partial class Player
	{
		// False while a friends list request waits for its answer.
		public bool isAvailableToRequestFriend = true;

		private Friends friendsList = new Friends();
		private Friends friendsRequestRecievedList = new Friends();
		private Friends friendsRequestSentList = new Friends();
		private PVPEnemy pvpEnemy = new PVPEnemy();
		private int currentPvP_DeviceID;

		#region Friends
		public Friends GetFriendsList()
		{
			return friendsList;
		}

		public Friends GetFriendsRequestRecievedList()
		{
			return friendsRequestRecievedList;
		}

		public Friends GetFriendsRequestSentList()
		{
			return friendsRequestSentList;
		}

		// The ID other players search this player by.
		public string GetPlayerFriendID()
		{
			return cPlayer.playerID;
		}

		public void RequestFriendsList()
		{
			isAvailableToRequestFriend = false;
			wwwRequest.PushRequestToQueue(OnRequestFriendsList, Methods.RequestFriendsList, false);
		}

		public void RequestSearchFriend(string playerID)
		{
			wwwRequest.PushRequestToQueue(OnRequestSearchFriend, Methods.RequestSearchFriend, true, new CParam("friend_id", playerID));
		}

		public void RequestSendFriendRequest(string playerID)
		{
			wwwRequest.PushRequestToQueue(OnRequestSendFriendRequest, Methods.RequestSendFriendRequest, true, new CParam("friend_id", playerID));
		}

		public void RequestAcceptFriend(string playerID)
		{
			wwwRequest.PushRequestToQueue(OnRequestFriendsList, Methods.RequestAcceptFriend, true, new CParam("friend_id", playerID));
		}

		// Removes a friend, denies a received request or cancels a sent one.
		public void RequestDeleteFriend(string playerID)
		{
			wwwRequest.PushRequestToQueue(OnRequestFriendsList, Methods.RequestDeleteFriend, true, new CParam("friend_id", playerID));
		}

		// {"friends": [FriendDesc], "received": [FriendDesc], "sent": [FriendDesc]}: the lists, then the friend screen shows them.
		private void OnRequestFriendsList(string jsonData)
		{
			isAvailableToRequestFriend = true;
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFriends(friendsList, (ArrayList)json["friends"]);
			ReadFriends(friendsRequestRecievedList, (ArrayList)json["received"]);
			ReadFriends(friendsRequestSentList, (ArrayList)json["sent"]);

			if (Application.loadedLevelName == "HomeMenu")
			{
				FriendsPanelManager friendsManager = GameObject.Find("Friend_Manager").GetComponent<FriendsPanelManager>();
				friendsManager.UpdateFriendList();
				friendsManager.UpdateFriendReceivedList();
				friendsManager.UpdateFriendRequestList();
			}
		}

		private void ReadFriends(Friends friends, ArrayList data)
		{
			friends.ClearFriends();
			foreach (Hashtable friendData in data)
			{
				FriendDesc friend = new FriendDesc();
				ReadFields(friend, friendData);
				friends.AddFriend(friend);
			}
		}

		// {"player": PlayerShortDesc}, without "player" when no other player has that ID.
		private void OnRequestSearchFriend(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			FriendsPanelManager friendsManager = GameObject.Find("Friend_Manager").GetComponent<FriendsPanelManager>();
			if (json["player"] == null)
			{
				friendsManager.ShowPlayerNotFound();
				return;
			}
			PlayerShortDesc playerDesc = new PlayerShortDesc();
			ReadFields(playerDesc, (Hashtable)json["player"]);
			friendsManager.ShowPlayerFound(playerDesc);
		}

		// The lists as RequestFriendsList answers them, and "name": the player the request went to;
		// error "reached_max_friend" when this player's friends and sent requests fill the capacity.
		private void OnRequestSendFriendRequest(string jsonData)
		{
			OnRequestFriendsList(jsonData);
			Hashtable json = NGUIJson.jsonDecode(jsonData) as Hashtable;
			if (json == null || Application.loadedLevelName != "HomeMenu")
			{
				return;
			}
			FriendsPanelManager friendsManager = GameObject.Find("Friend_Manager").GetComponent<FriendsPanelManager>();
			if (json["error"].ToString() == "reached_max_friend")
			{
				friendsManager.ShowReachedMaxFriend();
			}
			else if (json["error"].ToString() == string.Empty)
			{
				friendsManager.ShowFriendRequestSent(json["name"].ToString());
			}
		}
		#endregion

		#region Arena
		// {"players": [PlayerShortDesc]}: the arena's opponents, shown in its list.
		public void RequestGetRandomPlayers()
		{
			wwwRequest.PushRequestToQueue(OnRequestGetRandomPlayers, Methods.RequestGetRandomPlayers, true);
		}

		private void OnRequestGetRandomPlayers(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ClearRandomPlayersArray();
			foreach (Hashtable data in (ArrayList)json["players"])
			{
				PlayerShortDesc playerDesc = new PlayerShortDesc();
				ReadFields(playerDesc, data);
				AddRandomPlayersArray(playerDesc);
			}
			if (Application.loadedLevelName == "HomeMenu")
			{
				ArenaMenu_Manager arenaMenuManager = GameObject.Find("ArenaMenu_Manager").GetComponent<ArenaMenu_Manager>();
				arenaMenuManager.InitializeFriendList();
				// The loading panel that EnableOpponentSelectionPanel added, on the list that may not be shown yet.
				NGUITools.Destroy(arenaMenuManager.panel_OpponentChoose.transform.FindChild("Anchor_Right/Scroll View/LoadingPanel(Clone)").gameObject);
			}
		}

		public void RequestPVPEnemy(string playerID)
		{
			wwwRequest.PushRequestToQueue(OnRequestPVPEnemy, Methods.RequestPVPEnemy, true, new CParam("enemy_id", playerID));
		}

		// {"name": the opponent's name, "units": [CUnit] of the opponent's team, "equipments": [CEquipment] they wear}.
		private void OnRequestPVPEnemy(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			Hashtable equipmentsByID = new Hashtable();
			foreach (Hashtable data in (ArrayList)json["equipments"])
			{
				CEquipment cEquipment = new CEquipment();
				ReadFields(cEquipment, data);
				equipmentsByID[cEquipment.equipmentID] = CreateEquipment(cEquipment);
			}
			pvpEnemy = new PVPEnemy();
			pvpEnemy.playerName = json["name"].ToString();
			foreach (Hashtable data in (ArrayList)json["units"])
			{
				Unit unit = new Unit();
				ReadFields(unit.cUnit, data);
				unit.mask = (Mask)equipmentsByID[unit.cUnit.maskID];
				unit.weapon = (Weapon)equipmentsByID[unit.cUnit.weaponID];
				unit.shield = (Shield)equipmentsByID[unit.cUnit.shieldID];
				pvpEnemy.AddUnit(unit);
			}
			// No monster waves in the arena: its one wave is empty, the opponents come from GetPvpEnemy().
			Battle battle = new Battle();
			battle.AddWave(new Wave());
			currentMap.SetBattle(battle);
			bPressedQUESTorPVP = BattleType.BT_Arena;
			LoadBattleLevel();
		}

		public PVPEnemy GetPvpEnemy()
		{
			return pvpEnemy;
		}

		// The PvP device (0..2) the old map screen's PvP maps stand for.
		public void SetCurrentPvP_DeviceID(int deviceID)
		{
			currentPvP_DeviceID = deviceID;
		}
		#endregion
	}
}
