/*
 * The constructor logs in a new player, and each test drives the shop, the present box or the
 * achievement panel through GameTest commands, then compares the server's saved player before and
 * after. AssertHeader checks that the home header shows the saved currencies. Tests needing other
 * starting data save them on the server and reload PlayerLogin so the client logs in on them.
 */
using System;
using System.Collections.Generic;
using UnityPlayer;
using Xunit;

// The shop, the present box and the achievements as the start runs them: a new player at home buys, claims and is rewarded,
// and the server's figures follow in the home header.
[Collection("PlayerLoop")]
public class ShopTests : GameTest
{
	public ShopTests()
		: base("motm-shop-")
	{
		Login();
	}

	// The header's currency labels, once back home.
	void AssertHeader(CPlayer stored)
	{
		// Read after returning home, so the labels must match the saved record.
		string output = Run("show TopUIIcons_Currencies");
		Assert.Contains("/Label_HardCurrency: " + stored.hardCurrency + "\n", output);
		Assert.Contains("/Label_SoftCurrency: " + stored.resource + "\n", output);
	}

	[Fact]
	public void BuyingSilverCoinsTakesGoldCoinsOnTheServer()
	{
		CPlayer before = Stored().cPlayer;

		// The first OK confirms the purchase; after the wait a second box reports the result, and
		// its OK closes it before going home.
		string output = Run("tap geo_Shop", "wait 1", "press TabButton_Soft_Currency", "press Soft_Currency/ButtonItem1",
			"show PurchaseBox", "press ButtonOK", "wait 2", "show PurchaseBox", "press ButtonOK", "press HomeMenuButton", "wait 1");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Message: WOULD YOU LIKE TO PURCHASE 5000 SILVER COINS WITH 5 GOLD COINS ?\n", output);
		Assert.Contains("/Caption: PURCHASE COMPLETED!\n", output);
		// Item 1 of the silver tab trades 5 gold for 5000 silver, as the confirmation message
		// states.
		Assert.Equal(before.hardCurrency - 5, after.hardCurrency);
		Assert.Equal(before.resource + 5000, after.resource);
		AssertHeader(after);
	}

	[Fact]
	public void RealMoneyPurchaseStaysUnpaidAndGivesNothing()
	{
		CPlayer before = Stored().cPlayer;

		// Without a store payment on record, the server refuses the real-money item, and the
		// second box reports that the purchase was not completed.
		string output = Run("press Button_HardCurrency", "wait 1", "press Hard_Currency/ButtonItem1", "show PurchaseBox",
			"press ButtonOK", "wait 2", "show PurchaseBox", "press ButtonOK", "press HomeMenuButton", "wait 1");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Message: WOULD YOU LIKE TO PURCHASE 10 GOLD COINS WITH $0.99 ?\n", output);
		Assert.Contains("/Message: THE PURCHASE WAS NOT COMPLETED.\n", output);
		Assert.Equal(before.hardCurrency, after.hardCurrency);
		// The paid-coin counter stays at zero, so nothing counted as bought.
		Assert.Equal(0, after.hardCurrencyPaid);
		AssertHeader(after);
	}

	[Fact]
	public void RealMoneyPurchasePaidAtTheStoreGivesItsGoldCoinsOnce()
	{
		ServerPlayer before = Stored();
		// A store payment for this player and the 30-coin product is recorded before any button is
		// pressed.
		StoreBilling.Pay(before.playerID, (int)ProductType.PT_HC30);

		// Item 2 is bought twice, but only one payment exists, so the coins must arrive once.
		Run("press Button_HardCurrency", "wait 1", "press Hard_Currency/ButtonItem2", "press ButtonOK", "wait 2", "press ButtonOK",
			"press Hard_Currency/ButtonItem2", "press ButtonOK", "wait 2", "press ButtonOK", "press HomeMenuButton", "wait 1");

		CPlayer after = Stored().cPlayer;
		Assert.Equal(before.cPlayer.hardCurrency + 30, after.hardCurrency);
		// Coins bought with money are also counted as paid coins.
		Assert.Equal(30, after.hardCurrencyPaid);
		AssertHeader(after);
	}

	[Fact]
	public void PurchaseWithoutEnoughGoldCoinsChangesNothing()
	{
		CPlayer before = Stored().cPlayer;

		// Item 6 costs more gold than the new player holds, so the server refuses it and the
		// record is unchanged.
		string output = Run("tap geo_Shop", "wait 1", "press TabButton_Soft_Currency", "press Soft_Currency/ButtonItem6",
			"press ButtonOK", "wait 2", "show PurchaseBox");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Message: YOU DON'T HAVE ENOUGH GOLD COINS\n", output);
		Assert.Equal(before.hardCurrency, after.hardCurrency);
		Assert.Equal(before.resource, after.resource);
	}

	[Fact]
	public void ExpansionRaisesTheLimitAndSpendsFreeGoldCoinsFirst()
	{
		CPlayer before = Stored().cPlayer;

		Run("tap geo_Shop", "wait 1", "press TabButton_Expansion", "press Expansion/ButtonItem4", "press ButtonOK", "wait 2");

		CPlayer after = Stored().cPlayer;
		Assert.Equal(before.maxIngredientLimit + 25, after.maxIngredientLimit);
		// The 5 coins come out of the free coins; the paid coins are untouched.
		Assert.Equal(before.hardCurrencyFree - 5, after.hardCurrencyFree);
		Assert.Equal(before.hardCurrencyPaid, after.hardCurrencyPaid);
	}

	[Fact]
	public void StaminaRestoreFillsTheEnergyOnTheServerAndInTheHeader()
	{
		ServerPlayer stored = Stored();
		stored.cPlayer.energy = 5;
		// A clock of now stops the login's regeneration from adding points, so the header starts
		// at 5.
		stored.cPlayer.lastEnergyTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Server().Save(stored);
		Run("level PlayerLogin", "wait 3");

		string output = Run("show Panel_LevelAndExperience", "tap geo_Shop", "wait 1", "press TabButton_Power_Up",
			"press Power_Up/ButtonItem1", "press ButtonOK", "wait 2", "press ButtonOK", "press HomeMenuButton", "wait 1",
			"show Panel_LevelAndExperience");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Label_Energy: 5 / 20\n", output);
		Assert.Equal(after.maxEnergy, after.energy);
		Assert.Equal(stored.cPlayer.hardCurrency - 5, after.hardCurrency);
		// Only the output after the last "show" is searched, since the earlier one still reads 5 /
		// 20.
		Assert.Contains("/Label_Energy: 20 / 20\n", output.Substring(output.LastIndexOf("> show Panel_LevelAndExperience")));
	}

	[Fact]
	public void EPBoostRunsOnceAtATime()
	{
		CPlayer before = Stored().cPlayer;

		// The first boost starts; pressing again while it runs is refused, so only 5 coins are
		// spent.
		string output = Run("tap geo_Shop", "wait 1", "press TabButton_Power_Up", "press Button_Yes_Boost", "wait 2",
			"show PurchaseBox", "press ButtonOK", "press Button_Yes_Boost", "wait 2", "show PurchaseBox");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/Message: YOUR EP BOOST IS STARTED!\n", output);
		Assert.Contains("/Message: YOUR EP BOOST IS STILL ACTIVE\n", output);
		Assert.Equal(before.hardCurrency - 5, after.hardCurrency);
		// The boost lasts 3600 seconds, and its start time is recorded.
		Assert.Equal(3600, after.boostTime);
		Assert.True(after.lastBoostTime > 0);
	}

	[Fact]
	public void ClaimingThePresentGivesItsContentsAndEmptiesTheBox()
	{
		CPlayer before = Stored().cPlayer;

		string output = Run("show Button_Gift", "press Button_Gift", "wait 1", "show Sprite_PresentItem(Clone)", "press Sprite_PresentItem(Clone)",
			"press Sprite_Claim", "wait 2", "press Sprite_OK", "press Button_Present_Close", "show Button_Gift");

		ServerPlayer after = Stored();
		// The notifier on the gift button shows one waiting present.
		Assert.Contains("/PresentNotifier/Label: 1\n", output);
		Assert.Contains("/Label_Present_Title: Present from MotM\n", output);
		Assert.Empty(after.presents);
		Assert.Equal(before.resource + 1000, after.cPlayer.resource);
		Assert.Equal(before.hardCurrency + 10, after.cPlayer.hardCurrency);
		// Matched as text in the stored ingredient string, of type 1 and count 5.
		Assert.Contains("1,5", after.cPlayer.ingredients);
		// Only the last "show" is searched, where the notifier must be gone.
		Assert.DoesNotContain("/PresentNotifier/", output.Substring(output.LastIndexOf("> show Button_Gift")));
		AssertHeader(after.cPlayer);
	}

	[Fact]
	public void ClaimAllCollectsEveryPresent()
	{
		ServerPlayer stored = Stored();
		ServerPresent second = new ServerPresent();
		second.presentID = "2";
		second.senderType = (int)PresentSenderType.PST_Quest;
		// A second present of 300 silver; with the starting present's 1000, claim all must add
		// 1300.
		second.items.Add(new ServerPresentItem { type = (int)RewardType.RT_SoftCurrency, count = 300 });
		stored.presents.Add(second);
		Server().Save(stored);
		Run("level PlayerLogin", "wait 3");

		Run("press Button_Gift", "wait 1", "press Sprite_ClaimAll", "press ButtonOK", "wait 2", "press Button_Present_Close");

		ServerPlayer after = Stored();
		Assert.Empty(after.presents);
		Assert.Equal(stored.cPlayer.resource + 1300, after.cPlayer.resource);
		AssertHeader(after.cPlayer);
	}

	[Fact]
	public void AchievementReachedIsRewardedOnceAndShownInThePanel()
	{
		CPlayer before = Stored().cPlayer;

		Run("tap SELMETEC_CampfireScene_W1_01_campfire02", "wait 2", "press ButtonBack", "wait 1",
			"tap SELMETEC_CampfireScene_W1_01_campfire02", "wait 2", "press ButtonBack", "wait 1");
		string output = Run("press Button_Achievement", "show AT_AsadrasPatient", "show AT_Slayer_I");

		ServerPlayer after = Stored();
		Assert.Equal(before.hardCurrency + 5, after.cPlayer.hardCurrency);
		// Only this one achievement is listed as rewarded, paid once with 5 gold.
		Assert.Equal(new List<int> { (int)AchievementType.AT_AsadrasPatient }, after.rewardedAchievements);
		Assert.Contains("/AT_AsadrasPatient/Label_Progress: 1 / 1\n", output);
		Assert.Contains("/AT_Slayer_I/Label_Progress: 0 / 10\n", output);
		Assert.NotNull(Game.FindActive("AT_AsadrasPatient/Sprite_Rewarded"));
		Assert.Null(Game.FindActive("AT_Slayer_I/Sprite_Rewarded"));
		// The panel is closed first so the header can be read at home.
		Run("press Button_Achievement_Close");
		AssertHeader(after.cPlayer);
	}
}
