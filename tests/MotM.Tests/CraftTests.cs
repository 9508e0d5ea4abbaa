/*
 * Drives crafting through the game's text commands (tap, press, wait, show) and checks two things
 * after each step: the server's stored player, read with Stored(), and the scene, read with
 * Game.FindActive or the text that "show" returns. Each test starts from a newly logged-in player
 * at home. Crafts are picked out of the stored equipment by their availability flag, and material
 * amounts are read from the stored ingredient strings. Some tests first change the stored player
 * and save it, then press buttons, so the server's checks run against the edited record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

// Crafting as the start runs it: a new player at home opens the craft screens (geo_Craft, or the campfire's Sprite_CreateMask),
// buys the materials a recipe lacks, crafts, waits for the slot or completes it for gold, and gives the item its skill on the
// roulette; the server's records follow.
[Collection("PlayerLoop")]
public class CraftTests : GameTest
{
	// The first weapon recipe of a new player (elf bow 1): materials 41, 51, 61, 71 two each; it has three of 41 and 51.
	const string WeaponPanel = "Panel_CraftWeaponAndShield";
	/// <summary>
	/// Each slot under this container holds a Crafting, Waiting or Complete clone, and the tests
	/// assert on whichever one is active.
	/// </summary>
	const string WeaponSlots = "Panel_CraftWeaponAndShield/Container_Slots";

	public CraftTests()
		: base("motm-craft-")
	{
		// Every test begins here, at home with a fresh player and the server record that goes with
		// it.
		Login();
	}

	// The crafts the server keeps (equipment not available yet).
	List<CEquipment> Crafts(ServerPlayer player)
	{
		// The roulette test sees isAvailable become 1 once the skill is added, so a value of 0
		// marks a craft that is not yet equipment.
		return player.equipments.FindAll(e => e.isAvailable == 0);
	}

	/// <summary>
	/// Gives the count of the first ingredient of the type, or 0 when the string has none. For
	/// example, a material held 3 times before a craft that takes 2 compares as 3 - 2 = 1.
	/// </summary>
	static int Count(string ingredients, SozaiType type)
	{
		foreach (Ingredient ingredient in Ingredients.ParseIngredientsData(ingredients))
		{
			if (ingredient.type == type)
			{
				return ingredient.count;
			}
		}
		return 0;
	}

	// Opens the weapon and shield screen and buys the two missing materials of the first weapon recipe.
	void OpenWeaponsAndBuyMissing()
	{
		// Container_Sozai3 and Container_Sozai4 are the two materials the new player lacks. The
		// closing wait lets both purchases land before the caller presses craft.
		Run("tap geo_Craft", "wait 1", "press " + WeaponPanel + "/Container_Sozai3/Sprite_BuyButton",
			"press " + WeaponPanel + "/Container_Sozai4/Sprite_BuyButton", "wait 1");
	}

	[Fact]
	public void CraftTakesTheMaterialsAndSilverAndItsSlotCompletesWhenItsTimerEnds()
	{
		OpenWeaponsAndBuyMissing();
		CPlayer before = Stored().cPlayer;

		// "show" prints one "path: text" line per label. The trailing \n in the later Contains
		// checks makes them match the whole label text.
		string crafting = Run("press Sprite_CraftWeaponAndShieldButton", "wait 1", "show " + WeaponSlots);

		ServerPlayer after = Stored();
		CEquipment craft = Assert.Single(Crafts(after));
		Assert.Equal(37, craft.baseEquipmentID);
		// The craft costs 60 silver, and each of the four materials drops by two.
		Assert.Equal(before.resource - 60, after.cPlayer.resource);
		foreach (SozaiType type in new SozaiType[] { SozaiType.ST_ORE1, SozaiType.ST_WOOD1, SozaiType.ST_BONE1, SozaiType.ST_LEATHER1 })
		{
			Assert.Equal(Count(before.ingredients, type) - 2, Count(after.cPlayer.ingredients, type));
		}
		Assert.Equal(8, craft.roulette.Split(',').Length);
		Assert.Equal(1, craft.indicatorCount);
		// One second into the 30 s craft the timer reads 00:29, and after 15 s more it reads
		// 00:14.
		Assert.Contains("/Slot1/Sprite_CraftEquipmentWeaponShield_Crafting(Clone)/Label_RemainingTime: 00:29\n", crafting);

		string half = Run("wait 15", "show " + WeaponSlots);
		Assert.Contains("/Slot1/Sprite_CraftEquipmentWeaponShield_Crafting(Clone)/Label_RemainingTime: 00:14\n", half);

		// This brings the total to 31 s, past the 30 s timer, so the Complete clone with its skill
		// button replaces the Crafting one.
		Run("wait 15");
		Assert.NotNull(Game.FindActive(WeaponSlots + "/Slot1/Sprite_CraftEquipmentWeaponShield_Complete(Clone)/Sprite_SkillAddBack/Sprite_SkillWeaponAndShieldAddButton"));
		Assert.Null(Game.FindActive("Sprite_CraftEquipmentWeaponShield_Crafting(Clone)"));
	}

	[Fact]
	public void CompleteImmediatelyTakesGoldByTheTimeLeft()
	{
		OpenWeaponsAndBuyMissing();
		string crafting = Run("press Sprite_CraftWeaponAndShieldButton", "wait 1", "show " + WeaponSlots);
		int before = Stored().cPlayer.hardCurrency;

		Run("press Sprite_CompleteButton_WeaponShield", "wait 1");

		ServerPlayer after = Stored();
		CEquipment craft = Assert.Single(Crafts(after));
		// With about 29 s left the completion costs 1 gold, and exactly that much is taken.
		Assert.Contains("/Sprite_CompleteButton_WeaponShield/Label_Cost: 1\n", crafting);
		Assert.Equal(before - 1, after.cPlayer.hardCurrency);
		// Completing moves the stored start time back, so start + 30 is no later than the server's
		// clock.
		Assert.True(craft.craftStartTime + 30 <= new DateTimeOffset(Server().Now).ToUnixTimeSeconds());
		Assert.NotNull(Game.FindActive(WeaponSlots + "/Slot1/Sprite_CraftEquipmentWeaponShield_Complete(Clone)"));
		Assert.Contains("/Label_HardCurrency: " + after.cPlayer.hardCurrency + "\n", Run("show TopUIIcons_Currencies"));
	}

	[Fact]
	public void BuyingAMissingMaterialTakesGoldAndEnablesTheCraft()
	{
		CPlayer before = Stored().cPlayer;
		string shown = Run("tap geo_Craft", "wait 1", "show " + WeaponPanel + "/Container_Sozai3");
		Assert.Contains("/Container_Sozai3/Label_Amount: 0 / 2\n", shown);
		Assert.Contains("/Container_Sozai3/Sprite_BuyButton/Label_Cost: 6\n", shown);
		// The craft button's collider stays disabled while any material is short. It is still
		// disabled after the first purchase because Container_Sozai4 is still short.
		Assert.False(Game.FindActive("Sprite_CraftWeaponAndShieldButton").GetComponent<BoxCollider>().enabled);

		string bought = Run("press " + WeaponPanel + "/Container_Sozai3/Sprite_BuyButton", "wait 1", "show " + WeaponPanel + "/Container_Sozai3");

		CPlayer after = Stored().cPlayer;
		Assert.Equal(before.hardCurrency - 6, after.hardCurrency);
		Assert.Equal(2, Count(after.ingredients, SozaiType.ST_BONE1));
		Assert.Contains("/Container_Sozai3/Label_Amount: 2 / 2\n", bought);
		Assert.False(Game.FindActive("Sprite_CraftWeaponAndShieldButton").GetComponent<BoxCollider>().enabled);

		Run("press " + WeaponPanel + "/Container_Sozai4/Sprite_BuyButton", "wait 1");
		Assert.True(Game.FindActive("Sprite_CraftWeaponAndShieldButton").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void RouletteGivesTheMaskTheSkillItsArrowWonAndTheMaskIsInEquipParty()
	{
		// Mask crafts run 60 s here, so 61 s of waiting finishes the craft. The 5 s wait after
		// pressing Rulet lets the spin stop.
		Run("tap SELMETEC_CampfireScene_W1_01_campfire02", "wait 1", "press Sprite_CreateMask", "wait 1",
			"press Panel_CraftMask/Container_Sozai3/Sprite_BuyButton", "press Panel_CraftMask/Container_Sozai4/Sprite_BuyButton", "wait 1",
			"press Sprite_CraftButton", "wait 61", "press Sprite_SkillAddButton", "wait 1", "press Rulet", "wait 5");
		CEquipment craft = Assert.Single(Crafts(Stored()));
		// indicator is 1-based into the comma-separated roulette list. An indicator of 3 picks the
		// third entry, which is parsed as the won mask skill.
		SkillMaskType won = (SkillMaskType)int.Parse(craft.roulette.Split(',')[craft.indicator - 1]);

		// The roulette panel is read before leaving, because the later presses close it.
		string roulette = Run("show Panel_Roulette");
		Run("press SpriteSKILLDesc1_Back", "press Button_ADDSKILL", "wait 1", "press BackToHomeMenu_Button", "wait 1",
			"press ButtonBack", "wait 1", "tap geo_Unit_002", "wait 2");

		CEquipment mask = Stored().equipments.Find(e => e.equipmentID == craft.equipmentID);
		Assert.Contains("/SpriteSKILLDesc1_Back/Label_SkillName: " + GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>().localizationManager.GetSkillName(won.ToString()) + "\n", roulette);
		Assert.Equal(1, mask.isAvailable);
		Assert.Equal((int)won, mask.baseSkillID);
		Assert.Equal(1, mask.skillLevel);
		string grid = Run("show Grid_Mask");
		Assert.Contains("/Grid_Mask/Sprite_Equipment_Mask(Clone)/Label_EquipmentName: Elf Fire Mask (Common)\n", grid);
	}

	[Fact]
	public void SpinAgainTakesItsPriceAndAddsAnArrow()
	{
		OpenWeaponsAndBuyMissing();
		Run("press Sprite_CraftWeaponAndShieldButton", "wait 1", "press Sprite_CompleteButton_WeaponShield", "wait 1",
			"press Sprite_SkillWeaponAndShieldAddButton", "wait 1", "press Rulet", "wait 5");
		int before = Stored().cPlayer.hardCurrency;

		string shown = Run("press Button_SPINAGAIN", "wait 6", "show Panel_Roulette");

		ServerPlayer after = Stored();
		// A second spin costs 15 gold and adds a second arrow. The label then shows 30 as the
		// price of the next spin.
		Assert.Equal(before - 15, after.cPlayer.hardCurrency);
		Assert.Equal(2, Assert.Single(Crafts(after)).indicatorCount);
		Assert.Contains("/SpriteSKILLDesc2_Back/Label_SkillName: ", shown);
		Assert.Contains("/Button_SPINAGAIN/Sprite/Label_TextBelowLane: 30\n", shown);
	}

	[Fact]
	public void TheNextCraftOfALineWaitsForTheOneBeforeIt()
	{
		OpenWeaponsAndBuyMissing();
		Run("press Sprite_CraftWeaponAndShieldButton", "wait 1");
		for (int i = 1; i <= 4; i++)
		{
			// This buys all four materials again so the line can take a second craft.
			Run("press " + WeaponPanel + "/Container_Sozai" + i + "/Sprite_BuyButton");
		}
		Run("wait 1", "press Sprite_CraftWeaponAndShieldButton", "wait 1");

		List<CEquipment> crafts = Crafts(Stored());
		Assert.Equal(2, crafts.Count);
		// The second craft is queued to start when the first one ends, so its slot shows Waiting.
		Assert.Equal(crafts[0].craftStartTime + 30, crafts[1].craftStartTime);
		Assert.NotNull(Game.FindActive(WeaponSlots + "/Slot1/Sprite_CraftEquipmentWeaponShield_Crafting(Clone)"));
		Assert.NotNull(Game.FindActive(WeaponSlots + "/Slot2/Sprite_CraftEquipmentWeaponShield_Waiting(Clone)"));

		string next = Run("wait 29", "show " + WeaponSlots);
		Assert.NotNull(Game.FindActive(WeaponSlots + "/Slot1/Sprite_CraftEquipmentWeaponShield_Complete(Clone)"));
		// After 29 more seconds (30 in all) slot 1 is complete and slot 2 is crafting. Only the
		// "00:2" prefix is matched because the exact second left can vary.
		Assert.Contains("/Slot2/Sprite_CraftEquipmentWeaponShield_Crafting(Clone)/Label_RemainingTime: 00:2", next);
	}

	[Fact]
	public void ACraftInProgressIsInItsSlotAfterANewStart()
	{
		OpenWeaponsAndBuyMissing();
		Run("press Sprite_CraftWeaponAndShieldButton", "wait 1");
		game.Stop();

		game = new Game();
		// The new game uses the same server folder, so the stored craft must be rebuilt into its
		// slot. The 3 s wait lets the restart reach HomeMenu.
		game.Start(Path.Combine(dir, "server"));
		string shown = Run("wait 3", "tap geo_Craft", "wait 1", "show " + WeaponSlots);

		Assert.Equal("HomeMenu", Application.loadedLevelName);
		Assert.Contains("/Slot1/Sprite_CraftEquipmentWeaponShield_Crafting(Clone)/Label_RemainingTime: 00:2", shown);
	}

	[Fact]
	public void TheServerRefusesACraftWhenTheInventoryIsFull()
	{
		OpenWeaponsAndBuyMissing();
		ServerPlayer full = Stored();
		// Setting the weapon limit to the number of weapons already held fills the inventory
		// before the craft is pressed.
		full.cPlayer.maxWeaponLimit = full.equipments.FindAll(e => e.equipmentType == (int)EquipmentType.ET_WEAPON).Count;
		Server().Save(full);

		Run("press Sprite_CraftWeaponAndShieldButton", "wait 1");

		ServerPlayer after = Stored();
		Assert.Empty(Crafts(after));
		Assert.Equal(full.cPlayer.resource, after.cPlayer.resource);
		// A refused craft leaves the silver and the materials untouched.
		Assert.Equal(full.cPlayer.ingredients, after.cPlayer.ingredients);
		Assert.Null(Game.FindActive("Sprite_CraftEquipmentWeaponShield_Crafting(Clone)"));
	}

	// The two missing materials cost 6 gold: 4 is more than their count but less than their price.
	[Fact]
	public void BuyingWithFewerGoldThanThePriceSaysSoAndChangesNothing()
	{
		ServerPlayer poor = Stored();
		poor.cPlayer.hardCurrency = 4;
		poor.cPlayer.hardCurrencyFree = 4;
		Server().Save(poor);
		// The client's cached CPlayer is set to 4 as well, so that both the screen and the server
		// see too little gold.
		GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>().GetCPlayer().hardCurrency = 4;

		string output = Run("tap geo_Craft", "wait 1", "press " + WeaponPanel + "/Container_Sozai3/Sprite_BuyButton", "wait 1", "show MsgBox");

		CPlayer after = Stored().cPlayer;
		Assert.Contains("/MsgBox/PurchaseBox/Caption: NOT ENOUGH GOLD COINS!\n", output);
		Assert.Equal(4, after.hardCurrency);
		// After the failed purchase the stored ingredients and the displayed 0 / 2 are unchanged.
		Assert.Equal(poor.cPlayer.ingredients, after.ingredients);
		Assert.Contains("/Container_Sozai3/Label_Amount: 0 / 2\n", Run("show " + WeaponPanel + "/Container_Sozai3"));
	}
}
