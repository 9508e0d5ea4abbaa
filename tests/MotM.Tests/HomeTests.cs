/*
 * Each test drives the running game with GameTest's Run commands, then checks the label text that
 * "show" prints and the player record the server saved. The constructor logs in, so every test
 * begins with a stored player. ChangeStoredAndLogIn edits that record on the server and reloads
 * the login level so the client picks up the edited data. Energy tests set lastEnergyTime from the
 * real clock in multiples of GameServer.EnergyInterval, so the expected point counts follow from
 * whole intervals elapsed. The story and tutorial tests set Player fields directly and reload
 * HomeMenu instead of going through the server.
 */
using System;
using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The home menu as the start runs it: the header and its energy countdown on the server's clock, the material alert and its
// expansion, the options, a story dialogue and a tutorial step.
[Collection("PlayerLoop")]
public class HomeTests : GameTest
{
	public HomeTests()
		: base("motm-home-")
	{
		// xUnit builds a new instance for each test, so this login runs before every test.
		Login();
	}

	// Changes the stored player, then logs in again (the login level logs the stored ids in) to reach home on that data.
	void ChangeStoredAndLogIn(Action<CPlayer> change)
	{
		ServerPlayer stored = Stored();
		change(stored.cPlayer);
		// Saving alone leaves the running client on the data it already loaded; only the next
		// login brings the edit to the client.
		Server().Save(stored);
		// Three seconds give the login round trip time to land in HomeMenu, which the next
		// assertion requires.
		Run("level PlayerLogin", "wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
	}

	static long Now()
	{
		// Unix seconds in UTC, the unit lastEnergyTime is stored in.
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	static Player ThePlayer()
	{
		return GameObject.Find("Player").GetComponent<Player>();
	}

	[Fact]
	public void EnergySpentLongAgoComesBackInTheHeaderWithTheNextPointsCountdown()
	{
		// Worked case: spent is 3 intervals plus 30 s ago, so with energy 5 the login's
		// regeneration adds 3 points to make 8.
		long spent = Now() - 3 * GameServer.EnergyInterval - 30;
		ChangeStoredAndLogIn(p => { p.energy = 5; p.lastEnergyTime = spent; });

		string output = Run("show HomeMenu_Manager");

		CPlayer stored = Stored().cPlayer;
		Assert.Equal(8, stored.energy);
		// The clock moves forward by exactly the 3 intervals used, not to the present, so the
		// extra 30 s already count toward the next point.
		Assert.Equal(spent + 3 * GameServer.EnergyInterval, stored.lastEnergyTime);
		Assert.Contains("/Label_PlayerName: " + stored.userName + "\n", output);
		Assert.Contains("/Label_Energy: 8 / 20\n", output);
		// Only the minutes are matched, because the seconds move with the real clock while the
		// test runs.
		Assert.Contains("/Label_EnergyRecoverTime: 02:", output);
		Assert.Contains("/Label_HardCurrency: " + stored.hardCurrency + "\n", output);
	}

	[Fact]
	public void CountdownReachingZeroGivesAPointAndCountsTheNextInterval()
	{
		// The timestamp is 10 s short of a full interval, so the next point falls due about 10 s
		// after login and "wait 11" crosses it.
		ChangeStoredAndLogIn(p => { p.energy = 15; p.lastEnergyTime = Now() - GameServer.EnergyInterval + 10; });
		Assert.Contains("/Label_Energy: 15 / 20\n", Run("show Sprite_EnergyBarBack"));

		string output = Run("wait 11", "show Sprite_EnergyBarBack");

		// The client's countdown raises the energy itself; nothing is stored or reloaded between
		// the two checks.
		Assert.Equal(16, ThePlayer().GetEnergy());
		Assert.Contains("/Label_Energy: 16 / 20\n", output);
		// A new countdown is expected, so the test matches its leading minutes and tens of seconds
		// rather than the exact second.
		Assert.Contains("/Label_EnergyRecoverTime: 02:5", output);
	}

	[Fact]
	public void ServerEnergyStopsAtMaxAndRestartsItsClock()
	{
		ServerPlayer player = Stored();
		player.cPlayer.energy = 18;
		player.cPlayer.lastEnergyTime = Now() - 10 * GameServer.EnergyInterval;

		// Called on the server object directly, without the client: 10 intervals would add 10
		// points to 18, far past the maximum.
		Server().RegenerateEnergy(player);

		// The energy is capped at maxEnergy instead of rising to 28.
		Assert.Equal(player.cPlayer.maxEnergy, player.cPlayer.energy);
		// At the cap the clock is reset to about now rather than advanced by whole intervals; the
		// five-second window allows for time passing before the check.
		Assert.InRange(player.cPlayer.lastEnergyTime, Now() - 5, Now());
	}

	[Fact]
	public void FullMaterialInventoryIsExpandedForGoldCoins()
	{
		// The two counts sum to 100, and the alert is expected to show them against a limit of
		// 100, so the inventory counts as full.
		ChangeStoredAndLogIn(p => p.ingredients = "1,60|11,40");
		CPlayer before = Stored().cPlayer;
		Assert.Contains("/Label_NofCurrentMaterial: 100 / 100\n", Run("show Container_MaterialAlert"));

		// The first OK confirms the purchase box; the wait lets the server's answer arrive before
		// the record is read.
		string output = Run("press Sprite_Button_ExpandMaterialSlots", "show PurchaseBox", "press ButtonOK", "wait 2");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Caption: PURCHASE CONFIRMATION\n", output);
		Assert.Equal(before.maxIngredientLimit + 25, after.maxIngredientLimit);
		// The coins taken must equal the server's own price table entry for the expansion product.
		Assert.Equal(before.hardCurrency - GameServer.ProductPrices[ProductType.PT_ExpandIngredientInventory], after.hardCurrency);
		Assert.Null(Game.FindActive("Container_MaterialAlert"));
		// Once the alert closes, the quest building's collider is enabled again, so home taps
		// reach it.
		Assert.True(GameObject.Find("geo_Quest").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void MaterialInventoryAtItsMaxLimitIsNotOfferedForSale()
	{
		// 250 held against a limit of 250 keeps the alert open while the expansion is refused, as
		// the caption shows.
		ChangeStoredAndLogIn(p => { p.ingredients = "1,250"; p.maxIngredientLimit = 250; });
		CPlayer before = Stored().cPlayer;

		// The same press sequence as a purchase; here OK only closes the message, so no box stays
		// open and no coins are spent.
		string output = Run("press Sprite_Button_ExpandMaterialSlots", "show PurchaseBox", "press ButtonOK", "wait 2");

		Assert.Contains("/Caption: MAX LIMIT REACHED\n", output);
		Assert.Null(Game.FindActive("PurchaseBox"));
		Assert.Equal(before.hardCurrency, Stored().cPlayer.hardCurrency);
		Assert.Equal(250, Stored().cPlayer.maxIngredientLimit);
	}

	[Fact]
	public void OptionsSetTheVolumesShowTheNewsAndGenerateATransferCode()
	{
		// Each drag moves a slider from its full end to the fraction checked below; the transfer
		// key is generated before the panel is left with BackButton.
		string output = Run("press Button_Options", "wait 1", "drag Slider_Sound@1 Slider_Sound@0.25", "drag Slider_BGM@1 Slider_BGM@0.5",
			"press Button_Notifications", "show Container_Notifications",
			"press Button_DeviceChange", "press Button_GenerateKey", "press Button_Generate", "wait 2",
			"show Container_DeviceChangeGenerateKey", "press BackButton", "wait 1");

		Assert.Equal(0.25f, ThePlayer().GetSoundManager().GetVolume(SoundType.Sfx));
		Assert.Equal(0.5f, ThePlayer().GetSoundManager().GetVolume(SoundType.Music));
		// The volumes are read back from the Settings file on disk, so this checks what was saved,
		// not only what the sound manager holds.
		Hashto settings = new Hashto(Tools.General.ReadFile("Settings"));
		Assert.Equal(0.25f, settings["soundVolume"].f);
		Assert.Equal(0.5f, settings["backGroundVolume"].f);
		Assert.Contains("/Sprite_Notification_News(Clone)/Label_Title: WELCOME TO MASTERS OF THE MASKS\n", output);
		Assert.Contains("/Sprite_Notification_Event(Clone)/Label_Title: FIRE FESTIVAL\n", output);
		// The key shown must equal the transfer code the server stored for this player.
		Assert.Contains("/Label_GeneratedKey: " + Stored().transferCode + "\n", output);
		Assert.Null(Game.FindActive("Panel_Options"));

		// A new start on this device logs in and sets the slider from the settings.
		game.Stop();
		// The same device name reuses the Settings file written above.
		StartOn("device");
		Run("wait 3");
		Assert.Equal(0.25f, GameObject.Find("OptionsMenu_Manager").GetComponent<OptionsMenu_Manager>().sliderSound.GetComponent<UISlider>().value);
	}

	[Fact]
	public void EpisodeEndingDialogueRunsToItsEndAtHome()
	{
		Player player = ThePlayer();
		player.bWorld3Quests_Finished = true;
		// The current map is pointed at base map 3,4,5,6 so that HomeMenu, once reloaded, starts
		// the ending dialogue.
		player.getCurrentMap().cBaseMap = player.GetBaseMap("3,4,5,6");
		Run("level HomeMenu", "wait 2");

		string output = Run("show Container_Dialogue(Clone)", "press \"Next Dialogue Button\"", "wait 2",
			"show Container_Dialogue(Clone)", "press \"Dialogue Background\"", "wait 1", "press \"Next Dialogue Button\"");

		Assert.Contains("/Label: The masks are safe and the borders hold.\n", output);
		Assert.Contains("/Label: This is the end of the first episode.\n", output);
		Assert.Null(Game.FindActive("Container_Dialogue(Clone)"));
		// The flag is cleared when the dialogue reaches its end.
		Assert.False(player.bWorld3Quests_Finished);
		// The quest building's collider is enabled again after the dialogue closes.
		Assert.True(GameObject.Find("geo_Quest").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void OptionsOrientationTutorialFinishesWhenTheOptionsClose()
	{
		// Set on the client only; reloading HomeMenu makes its start see the flag.
		ThePlayer().tutorialManager.bTutorial7_CampfireOrientation = true;
		Run("level HomeMenu", "wait 2");
		// While this tutorial step is pending, the quest building's collider is off, so it cannot
		// be tapped.
		Assert.False(GameObject.Find("geo_Quest").GetComponent<BoxCollider>().enabled);

		string output = Run("press Button_Options", "wait 2", "show Container_DialogueTutorial(Clone)",
			"press \"Next Dialogue Button\"", "press \"Next Dialogue Button\"", "press BackButton", "wait 2");

		Assert.Contains("/Label: The options hold the help pages.\n", output);
		Assert.False(ThePlayer().tutorialManager.bTutorial7_CampfireOrientation);
		// The finished state goes into a file named after the flag, where the tutorial's progress
		// is read at the next start.
		Assert.Equal("Finished", Tools.General.ReadFile("bTutorial7_CampfireOrientation"));
		Assert.True(GameObject.Find("geo_Quest").GetComponent<BoxCollider>().enabled);
	}
}
