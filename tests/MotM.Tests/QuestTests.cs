using System;
using System.Collections.Generic;
using System.IO;
using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The quest as the start runs it: from home the quest map, an element, a map, its battle button and a helper start the map's
// battle (InitiliaseMap loads its battle level); after the win, the result screen, the reward roulette and its collection
// end the battle on the server and bring the player home.
[Collection("PlayerLoop")]
public class QuestTests : GameTest
{
	public QuestTests()
		: base("motm-quest-")
	{
	}

	ServerPlayer Stored(string name)
	{
		foreach (ServerPlayer stored in Server().AllPlayers())
		{
			// Names are stored lower-cased, so "Alice" must match "alice".
			if (string.Equals(stored.userName, name, StringComparison.OrdinalIgnoreCase))
			{
				return stored;
			}
		}
		return null;
	}

	static Player Player()
	{
		return GameObject.Find("Player").GetComponent<Player>();
	}

	// From home: the quest map, the first element (fire of world 1, area 1), its first map and the battle button; the ally list.
	string OpenAllyList()
	{
		return Run("tap geo_Quest", "wait 1", "press Element1", "wait 1", "press 0", "wait 1", "press SpriteBattle", "wait 1",
			"show Panel_Friends");
	}

	// The first map of an element opens with the boss dialogue, which stops the battle until it is read to its end.
	void ReadDialogue()
	{
		// At most 10 presses. A time scale of 1 afterwards shows the dialogue no longer holds the
		// battle.
		for (int i = 0; i < 10 && Game.FindActive("Container_Dialogue(Clone)") != null; i++)
		{
			Run("press Next Dialogue Button");
		}
		Assert.Equal(1f, Time.timeScale);
	}

	// The quest path to the battle of map 1,1,1,1, won at once by the debug tool: the score screen, then "Button Victory".
	void WinFirstMap()
	{
		OpenAllyList();
		Run("press FriendInfoButtonItem(Clone)", "wait 3");
		ReadDialogue();
		// The 30 s give the battle time to reach the score screen before "Button Victory" is
		// pressed.
		Run("press Button_Win", "wait 30", "press Button Victory", "wait 1");
	}

	// The three slices the wheel shows in its loot slots, as material types.
	static List<int> Loot()
	{
		Rulet_Pressed wheel = Game.FindActive("Rulet/Rulet").GetComponent<Rulet_Pressed>();
		List<int> loot = new List<int>();
		foreach (int item in new int[] { wheel.collectedItem1, wheel.collectedItem2, wheel.collectedItem3 })
		{
			// The slot's sprite name, looked up in RecipeSozaiSprite_Names.Names, gives the
			// material type. An unknown name gives -1.
			loot.Add(Array.IndexOf(RecipeSozaiSprite_Names.Names, wheel.sprites[item].GetComponent<UISprite>().spriteName));
		}
		return loot;
	}

	[Fact]
	public void QuestPathLoadsTheMapsBattleLevelWithItsFirstWaveAndTakesTheEnergy()
	{
		Login("Alice");
		string allies = OpenAllyList();
		Assert.Contains("/FriendInfoButtonItem(Clone)/PlayerName: ", allies);

		Run("press FriendInfoButtonItem(Clone)", "wait 3");

		CBaseMap map = Player().GetBaseMap("1,1,1,1");
		Assert.Equal("Battle_1_1", Application.loadedLevelName);
		Assert.Equal(6, Application.loadedLevel);
		// The player starts with full energy, 20.
		Assert.Equal(20 - map.energyCost, Stored("Alice").cPlayer.energy);
		// Energy was full: its refill timer starts.
		Assert.True(Player().GetAPRemainingTime() > 0);
		Assert.Equal("1,1,1,1", Stored("Alice").battleMapID);
		Assert.Equal(map.waveCount, Player().getCurrentBattle().GetNumOfWaves());
		// The first wave is the first '|' part of waves; its enemies are separated by ';'.
		Assert.Equal(map.waves.Split('|')[0].Split(';').Length, GameObject.FindGameObjectsWithTag("Enemy").Length);
	}

	[Fact]
	public void AWorldThreeMapIsListedAndItsBossDialogueStartsTheBattle()
	{
		Login("Alice");
		Player().RequestUnlock(1);
		string maps = Run("wait 1", "tap geo_Quest", "wait 1", "press Element60", "wait 2", "show Panel_Map");
		Assert.Contains("/0/LabelTitle: World 3 Area 4 - 21\n", maps);
		Assert.Contains("/0/LabelCost: STAMINA COST 8\n", maps);

		Run("press 0", "wait 1", "press SpriteBattle", "wait 1", "press FriendInfoButtonItem(Clone)", "wait 3");

		Assert.Equal("Battle_3_4", Application.loadedLevelName);
		ReadDialogue();
	}

	[Fact]
	public void TooLittleEnergyRefusesTheMap()
	{
		Login("Alice");
		GameServer server = Server();
		ServerPlayer stored = Stored("Alice");
		stored.cPlayer.energy = 2;
		// lastEnergyTime is the server's now, so no energy comes back at the login below and 2
		// stays 2.
		stored.cPlayer.lastEnergyTime = new DateTimeOffset(server.Now).ToUnixTimeSeconds();
		server.Save(stored);
		// Back to the login level: the stored account logs in again and brings the server's energy home.
		Run("level PlayerLogin", "wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);

		string output = Run("tap geo_Quest", "wait 1", "press Element1", "wait 1", "press 0", "wait 1", "show MsgBox");

		Assert.Contains("/Caption: OUT OF ENERGY!\n", output);
		Assert.Null(Game.FindActive("SpriteBattle"));
		Assert.Equal(2, Stored("Alice").cPlayer.energy);
		Assert.Null(Stored("Alice").battleMapID);
	}

	[Fact]
	public void ServerRefusesALockedMapAndTheEnergyStands()
	{
		Login("Alice");
		Player player = Player();
		// LoadMap starts the battle with the helper in lastSelectedFriend, set here by hand.
		player.lastSelectedFriend = new PlayerShortDesc();
		player.lastSelectedFriend.PlayerID = "helper1";

		// As the ally list starts a map: the client takes the energy, the server refuses the map after 1,1,1,1.
		GameObject.Find("Battle_Manager").GetComponent<Battle_Controller>().LoadMap("1,1,2,1", true);
		Run("wait 2");

		Assert.Equal("HomeMenu", Application.loadedLevelName);
		// The refused map's energy is back on both the server and the client.
		Assert.Equal(20, Stored("Alice").cPlayer.energy);
		Assert.Equal(20, player.GetEnergy());
		Assert.Null(Stored("Alice").battleMapID);
	}

	// Bob plays on one device, then Alice on another: each is a stored player the other can meet.
	void LoginBobThenAlice()
	{
		Login("Bob");
		game.Stop();
		// A second device leaves Bob's stored account in place while Alice registers.
		StartOn("device2");
		Login("Alice");
	}

	[Fact]
	public void AllyListOffersTheOtherStoredPlayers()
	{
		LoginBobThenAlice();

		string allies = OpenAllyList();

		Assert.Contains("/FriendInfoButtonItem(Clone)/PlayerName: " + Stored("Bob").userName + "\n", allies);
		// Bob is the only other stored player, so the list holds him alone.
		Assert.Single(Player().GetRandomPlayersArray());
	}

	[Fact]
	public void FriendRequestGoesToTheHelperWhoIsNoFriend()
	{
		LoginBobThenAlice();
		WinFirstMap();
		string card = Run("show FriendRequestPanel");
		Assert.Contains("/FriendButtonItem/PlayerName: " + Stored("Bob").userName + "\n", card);

		Run("press FriendRequestButton", "wait 1");

		// The request is stored on the receiver's side.
		Assert.Contains(Stored("Alice").playerID, Stored("Bob").friendRequestsReceived);
		Assert.Null(Game.FindActive("FriendRequestPanel"));
	}

	[Fact]
	public void CollectingTheRouletteEndsTheBattleOnTheServer()
	{
		Login("Alice");
		// Taken before the battle, for the differences asserted below.
		CPlayer before = Stored("Alice").cPlayer;
		Map map = Player().getCurrentMap();
		WinFirstMap();
		Run("press Rulet/Rulet", "wait 8");
		List<int> loot = Loot();

		string output = Run("press Button_Collect", "wait 3", "show Panel_LevelAndExperience", "show TopUIIcons_Currencies");

		ServerPlayer stored = Stored("Alice");
		Ingredients held = new Ingredients(stored.cPlayer.ingredients);
		Ingredients heldBefore = new Ingredients(before.ingredients);
		string[] slices = map.cBaseMap.roulette.Split('|');
		// The three loot slices are the indicator's slice and its two neighbours. The indicator is
		// 1-based and the wheel wraps over 8 slices: indicator 1 gives indices 7, 0, 1.
		for (int i = -1; i <= 1; i++)
		{
			string[] slice = slices[(map.indicator - 1 + i + 8) % 8].Split(',');
			SozaiType type = (SozaiType)int.Parse(slice[0]);
			Ingredient was = heldBefore.GetIngredient(type);
			// Each slice's count adds to what was held, or to 0 for a material not held before.
			Assert.Equal((was == null ? 0 : was.count) + int.Parse(slice[1]), held.GetIngredient(type).count);
			Assert.Contains((int)type, loot);
		}
		Assert.Equal(before.totalXp + map.GetReward(RewardType.RT_ExperiencePoint).value / 9, stored.cPlayer.totalXp);
		Assert.Equal(before.resource + map.GetReward(RewardType.RT_SoftCurrency).value, stored.cPlayer.resource);
		// The next map is unlocked as the last map.
		Assert.Equal("1,1,1,2", stored.cPlayer.lastMapID);
		// A cleared battleMapID shows the battle has ended on the server.
		Assert.Null(stored.battleMapID);
		Assert.Equal("HomeMenu", Application.loadedLevelName);
		Assert.Contains("/Label_SoftCurrency: " + stored.cPlayer.resource + "\n", output);
		Assert.Equal(stored.cPlayer.totalXp, Player().GetCPlayer().totalXp);
	}

	[Fact]
	public void RespinStopsTheWheelAtTheServersNewSliceOnce()
	{
		Login("Alice");
		WinFirstMap();
		Run("press Rulet/Rulet", "wait 8");

		Run("press SpriteSpin", "wait 8");

		ServerPlayer stored = Stored("Alice");
		Map map = Player().getCurrentMap();
		Assert.True(stored.battleRespun);
		Assert.Equal(stored.battleIndicator, map.indicator);
		string[] slices = map.cBaseMap.roulette.Split('|');
		// The indicator is 1-based, so its slice is slices[indicator - 1].
		Assert.Contains(int.Parse(slices[map.indicator - 1].Split(',')[0]), Loot());

		// One respin a battle: a second is refused and the slice stands.
		Player().RequestSpinBattleRoulette(map.cBaseMap.mapID);
		Run("wait 1");
		Assert.Equal(stored.battleIndicator, Stored("Alice").battleIndicator);
		Assert.Equal(stored.battleIndicator, map.indicator);
	}
}
