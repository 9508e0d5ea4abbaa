using System;
using System.Collections.Generic;
using System.IO;
using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// Friends and the arena as the start runs them: players registered on their own devices against one server find each
// other by ID on the friend screen, send, accept and deny requests; the arena lists the other players, and the opponent
// chosen there is fought in the battle level.
[Collection("PlayerLoop")]
public class FriendsTests : GameTest
{
	// Each test starts the game itself, on the device of the player it plays.
	public FriendsTests()
		: base("motm-friends-", false)
	{
	}

	string ServerDir
	{
		get { return Path.Combine(dir, "server"); }
	}

	// Starts the game on that device's folder; a device without a player registers one of that name, one with a player logs in.
	Player Device(string name)
	{
		// The running game is stopped before StartOn points it at another device folder.
		game.Stop();
		// A device folder holding PlayerPrefs.json already has a player. That player logs in on
		// start, so it only waits.
		bool registered = File.Exists(Path.Combine(dir, name, "PlayerPrefs.json"));
		StartOn(name);
		if (registered)
		{
			Run("wait 3");
		}
		else
		{
			Run("type Input_LoginName " + name, "press Button_Login Login_Buttons_Pressed", "wait 3");
		}
		// Both paths must end at home, or the Player found below is not this device's.
		Assert.Equal("HomeMenu", Application.loadedLevelName);
		return GameObject.Find("Player").GetComponent<Player>();
	}

	ServerPlayer Stored(string id)
	{
		// A new GameServer over the same folder reads what the running game has saved.
		return new GameServer(ServerDir).Load(id);
	}

	// The friend screen opened (its lists as the server has them): the search tab, the ID typed, the player found, then the request sent.
	string SendRequest(string id)
	{
		Run("tap geo_Friend", "wait 1");
		return Search(id);
	}

	string Search(string id)
	{
		return Run("press Sprite_FriendSearchTabButton", "type InputFiendID " + id, "press FriendSearchButton", "wait 1",
			"show Panel_FoundPlayer", "press FriendRequestButton", "wait 1", "show MsgBox");
	}

	[Fact]
	public void RequestFoundByIdAndAcceptedShowsInBothFriendLists()
	{
		string aliceID = Device("alice").GetPlayerFriendID();
		Player bob = Device("bob");
		string bobID = bob.GetPlayerFriendID();

		string output = SendRequest(aliceID);
		Assert.Contains("/Panel_FoundPlayer/FriendButtonItem/PlayerName: alice\n", output);
		Assert.Contains("/MsgBox/PurchaseBox/Caption: FRIEND REQUEST SENT\n", output);
		// The sent request is already kept on bob's client before alice ever sees it.
		Assert.Equal(aliceID, bob.GetFriendsRequestSentList().GetFriend(0).playerID);

		// Switching to alice restarts the game, so her received list comes from the server.
		Player alice = Device("alice");
		output = Run("tap geo_Friend", "wait 1", "press Sprite_RequestReceivedTabButton", "show Tab2");
		Assert.Contains("/Tab2/Scroll View/Grid/FriendInfoButtonItem(Clone)/PlayerName: bob\n", output);
		output = Run("press SpriteApprove", "wait 1", "press Sprite_FriendListTabButton", "show Tab1");
		Assert.Contains("/Tab1/Scroll View/Grid/FriendInfoButtonItem(Clone)/PlayerName: bob\n", output);
		// Capacity at level 1 is (1 - 1) * 2 + 10 = 10.
		Assert.Contains("/Tab1/Label_FriendCount: 1/10\n", output);
		Assert.Equal(0, alice.GetFriendsRequestRecievedList().GetNumOfFriends());

		bob = Device("bob");
		output = Run("tap geo_Friend", "wait 1", "show Tab1");
		Assert.Contains("/Tab1/Scroll View/Grid/FriendInfoButtonItem(Clone)/PlayerName: alice\n", output);
		Assert.Equal(FriendStatus.FS_Friend, bob.GetFriendsList().GetFriend(aliceID).status);
		Assert.Equal(0, bob.GetFriendsRequestSentList().GetNumOfFriends());

		// Accepting writes the friendship to both stored players and clears bob's sent request.
		Assert.Equal(new List<string> { bobID }, Stored(aliceID).friends);
		Assert.Equal(new List<string> { aliceID }, Stored(bobID).friends);
		Assert.Empty(Stored(bobID).friendRequestsSent);
	}

	[Fact]
	public void SearchForAnIdThatDoesNotExistSaysSo()
	{
		Player alice = Device("alice");

		string output = Run("tap geo_Friend", "wait 1", "press Sprite_FriendSearchTabButton", "type InputFiendID 999",
			"press FriendSearchButton", "wait 1", "show MsgBox");

		Assert.Contains("/MsgBox/PurchaseBox/Message: PLAYER WITH ENTERED ID DOES NOT EXIST. PLEASE CONFIRM PLAYER ID AND TRY AGAIN.\n", output);
		Assert.Null(FindActive("Panel_FoundPlayer"));
	}

	[Fact]
	public void DeniedRequestLeavesBothPlayersWithoutIt()
	{
		string aliceID = Device("alice").GetPlayerFriendID();
		string bobID = Device("bob").GetPlayerFriendID();
		SendRequest(aliceID);

		Player alice = Device("alice");
		string output = Run("tap geo_Friend", "wait 1", "press Sprite_RequestReceivedTabButton", "press SpriteDeny", "show MsgBox",
			"press ButtonOK", "wait 1", "show Tab2");

		Assert.Contains("/MsgBox/PurchaseBox/Caption: DENY FRIEND REQUEST\n", output);
		// After the deny the count reads 0.
		Assert.Contains("/Tab2/Label_RequestCount: [FF9000]YOU HAVE [FFFF00]0[-] FRIEND REQUESTS!\n", output);
		Assert.Equal(0, alice.GetFriendsRequestRecievedList().GetNumOfFriends());
		Assert.Empty(Stored(aliceID).friendRequestsReceived);
		Assert.Empty(Stored(bobID).friendRequestsSent);
	}

	// The friend screen counts the lists it holds; the server counts its own: friends and sent requests up to (level - 1) * 2 + 10.
	// Here the server's fill up after the screen got its lists.
	[Fact]
	public void ServerRefusesARequestBeyondTheFriendCapacity()
	{
		string aliceID = Device("alice").GetPlayerFriendID();
		Player bob = Device("bob");
		// The friend screen loads its lists here, before the server's lists are filled below.
		Run("tap geo_Friend", "wait 1");
		GameServer server = new GameServer(ServerDir);
		ServerPlayer stored = server.Load(bob.GetPlayerFriendID());
		// Ten copies of alice's record are saved under ids 100..109 and added to bob's friends.
		// They are real stored players, and they bring bob to his level-1 capacity of 10.
		for (int i = 0; i < 10; i++)
		{
			ServerPlayer friend = server.Load(aliceID);
			friend.playerID = (100 + i).ToString();
			server.Save(friend);
			stored.friends.Add(friend.playerID);
		}
		server.Save(stored);

		string output = Search(aliceID);

		Assert.Contains("/MsgBox/PurchaseBox/Caption: CANNOT SEND FRIEND REQUEST\n", output);
		// The refused request never reaches alice's stored record.
		Assert.Empty(Stored(aliceID).friendRequestsReceived);
	}

	// The opponents' masks are at level 20, bob's at 1: they have the first turns and win. On auto the battle runs until
	// bob's team has fallen; its paid continue is charged on the server and revives the team.
	[Fact]
	public void ArenaOpponentChosenIsFoughtInTheBattleLevelOnAutoAndItsContinueIsPaid()
	{
		string[] others = { Device("alice").GetPlayerFriendID(), Device("carol").GetPlayerFriendID() };
		Player bob = Device("bob");
		GameServer server = new GameServer(ServerDir);
		foreach (string id in others)
		{
			ServerPlayer other = server.Load(id);
			other.equipments.ForEach(e => e.level = 20);
			server.Save(other);
		}

		string output = Run("tap geo_Arena", "wait 1", "press ArenaEnterButton_Easy", "wait 1", "press Sprite_Popup_Button_OK", "wait 1",
			"show Panel_OpponentChoose");
		// Only the two others are offered; bob never lists himself.
		Assert.Equal(2, bob.GetRandomPlayersArray().Count);
		Assert.DoesNotContain("Label_PlayerName: bob\n", output);
		// The loading panel is gone, so the list has finished loading.
		Assert.Null(FindActive("LoadingPanel(Clone)"));

		// The second row's battle button, then the confirmation.
		PlayerShortDesc chosen = (PlayerShortDesc)bob.GetRandomPlayersArray()[1];
		GameObject grid = FindActive("Panel_OpponentChoose/Anchor_Right/Scroll View/Grid");
		// The grid's second row is taken to stand for the second entry of GetRandomPlayersArray.
		GameObject battle = grid.transform.GetChild(1).FindChild("Sprite_Battle").gameObject;
		// Pressing down only highlights the row, one frame later. Releasing it opens the
		// confirmation.
		battle.SendMessage("OnPress", true);
		PlayerLoop.Step();
		Assert.True(grid.transform.GetChild(1).FindChild("Sprite_BackLight").gameObject.activeSelf);
		Assert.False(grid.transform.GetChild(0).FindChild("Sprite_BackLight").gameObject.activeSelf);
		battle.SendMessage("OnPress", false);
		output = Run("wait 1", "show Panel_ArenaBattleConfirmation");
		Assert.Contains("/Opponent_Information/Label_PlayerName: " + chosen.UserName + "\n", output);

		Run("press Sprite_BattleConfirm", "wait 3");

		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal(BattleType.BT_Arena, bob.GetBattleType());
		PVPEnemy enemy = bob.GetPvpEnemy();
		Assert.Equal(chosen.UserName, enemy.playerName);
		Assert.Equal(3, enemy.GetUnitsSize());
		List<Unit> opponents = new List<Unit>();
		// Every Enemy-tagged object must be an opponent Char whose unit belongs to the chosen
		// player's PVPEnemy.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			Char opponent = go.GetComponent<Char>();
			Assert.Equal(Char_Types.CT_OPPONENT, opponent.CharType);
			opponents.Add(opponent.GetUnit());
		}
		Assert.Equal(3, opponents.Count);
		for (int i = 0; i < enemy.GetUnitsSize(); i++)
		{
			Assert.Contains(enemy.GetUnit(i), opponents);
			Assert.Equal(chosen.PlayerID, enemy.GetUnit(i).cUnit.playerID);
		}

		// By hand: the opponents' first turns are played, bob's team is hit.
		Assert.Contains(GameObject.FindGameObjectsWithTag("Ally"), a => a.GetComponent<Char>().GetUnit().mask.cEquipment.health < a.GetComponent<Char>().HP_Capacity);
		Run("press Button_AutoAttack Battle_ButtonMenu_Pressed");
		Manager_Battle manager = GameObject.Find("Manager").GetComponent<Manager_Battle>();
		// At most 60 waits of 2 s, so a battle that never ends fails the test instead of looping.
		for (int i = 0; i < 60 && !manager.panel_paidContinue.activeSelf; i++)
		{
			Run("wait 2");
		}
		Assert.Empty(GameObject.FindGameObjectsWithTag("Ally"));
		// The stored balance is read just before the revive, so the difference is the continue's
		// price alone.
		int hardCurrency = Stored(bob.GetPlayerFriendID()).cPlayer.hardCurrency;
		Run("press ReviveButton", "wait 0.5");
		Assert.Equal(hardCurrency - GameServer.PaidContinuePrice, Stored(bob.GetPlayerFriendID()).cPlayer.hardCurrency);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Ally").Length);
	}

	static GameObject FindActive(string name)
	{
		return Game.FindActive(name);
	}
}
