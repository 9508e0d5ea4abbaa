/*
 * Drives the equip-party, skill-information, fuse and list-and-sell screens through the running
 * game, then checks each outcome twice: in the ServerPlayer the server saved and in the in-game
 * Player or UI. Test state is seeded by writing the stored player directly with AddMask and then
 * calling Restart, so the game loads that state through a normal login. List items are pressed by
 * matching the equipment id carried on each item's button component. Most tests read the stored
 * player before and after a sequence of Run commands and compare currency, skill levels and
 * inventory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// Equip party, the skill information, fuse mask and list and sell as the start runs them: a new player at home equips, makes a
// leader, sorts, fuses and sells, and the server keeps what the screens show.
[Collection("PlayerLoop")]
public class EquipTests : GameTest
{
	/// <summary>
	/// The base class starts the game on its device folder, so after Login every test begins at
	/// HomeMenu. Stored() depends on the server holding exactly one player.
	/// </summary>
	public EquipTests()
		: base("motm-equip-")
	{
		Login();
	}

	/// <summary>
	/// Looked up on each call rather than kept in a field, so a test that restarts the game reads
	/// the Player of the current start.
	/// </summary>
	Player ThePlayer()
	{
		return GameObject.Find("Player").GetComponent<Player>();
	}

	// A new start on this device: it logs in with the stored ids and gets the server's state.
	void Restart()
	{
		// Stop comes before Start on the same server folder, so the new start loads whatever
		// AddMask or earlier actions saved there.
		game.Stop();
		game.Start(Path.Combine(dir, "server"));
		Run("wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
	}

	// A mask put in the stored player's inventory, as a craft leaves it; the game sees it after a new start. Returns its id.
	string AddMask(Equipment_SubType subType, SkillMaskType skill, int skillLevel, int level)
	{
		// A second GameServer on the same folder writes straight to storage, so the running game
		// sees the mask only after Restart.
		GameServer server = new GameServer(Path.Combine(dir, "server"));
		ServerPlayer player = Stored();
		// The counter is raised first and its new value becomes the id, so the mask gets an id
		// past every earlier one: a counter of 4 yields "5".
		player.lastEquipmentID++;
		CEquipment mask = new CEquipment();
		mask.playerID = player.playerID;
		mask.equipmentID = player.lastEquipmentID.ToString();
		// The subtype's enum value is stored as the base id, and the equip test turns it back into
		// the model's name.
		mask.baseEquipmentID = (int)subType;
		mask.equipmentType = (int)EquipmentType.ET_MASK;
		mask.level = level;
		mask.baseSkillID = (int)skill;
		mask.skillLevel = skillLevel;
		mask.isAvailable = 1;
		mask.isInInventory = 1;
		mask.roulette = "";
		player.equipments.Add(mask);
		// Saving writes the whole player, including the raised lastEquipmentID, so a second
		// AddMask continues from it.
		server.Save(player);
		return mask.equipmentID;
	}

	// NGUI's touch, as `press` makes it, on the item of that equipment in a list (the items share their prefab's name).
	void PressItem<T>(string list, string equipmentID, Func<T, Equipment> equipmentOf) where T : Component
	{
		GameObject item = null;
		// Items whose component carries no equipment are skipped; if several match, the last one
		// wins.
		foreach (T button in Game.FindActive(list).GetComponentsInChildren<T>())
		{
			Equipment equipment = equipmentOf(button);
			if (equipment != null && equipment.cEquipment.equipmentID == equipmentID)
			{
				item = button.gameObject;
			}
		}
		// Fails here, rather than with a null reference below, when no item in the list carries
		// that id.
		Assert.NotNull(item);
		// Press, one frame, release and click, one frame: the press handlers run before the
		// release. These calls bypass Run, so the exception check is repeated.
		item.SendMessage("OnPress", true);
		PlayerLoop.Step();
		item.SendMessage("OnPress", false);
		item.SendMessage("OnClick");
		PlayerLoop.Step();
		Assert.Empty(PlayerLoop.Exceptions);
	}

	void PressEquipPartyItem(string list, string equipmentID)
	{
		// Each wrapper tells PressItem which button component to search and which of its fields
		// holds the equipment. The fuse list keeps its equipment in selectedEquipment.
		PressItem<EquipPartyMenu_Buttons_Pressed>(list, equipmentID, b => b.equipment);
	}

	void PressFuseItem(string equipmentID)
	{
		PressItem<FuseMaskMenu_Buttons_Pressed>("Grid_MaskList", equipmentID, b => b.selectedEquipment);
	}

	// The campfire's fuse panel, with the source and the ingredient picked in its list.
	void PickForFuse(string source, string ingredient)
	{
		Run("tap SELMETEC_CampfireScene_W1_01_campfire02 MainMenu_Home_Buttons_Pressed", "wait 2", "press Sprite_FuseMask", "wait 1");
		// The first pressed item becomes the source and the second the ingredient, so the argument
		// order matters.
		PressFuseItem(source);
		PressFuseItem(ingredient);
	}

	void PressSellItem(string list, string equipmentID)
	{
		PressItem<ListAndSell_Buttons_Pressed>(list, equipmentID, b => b.equipment);
	}

	// The names of a list's items, in the list's order.
	List<string> ItemNames(string list)
	{
		List<string> names = new List<string>();
		// Only direct children of the list are read. A child without Label_EquipmentName makes
		// FindChild return null and the test throws.
		foreach (Transform item in Game.FindActive(list).transform)
		{
			names.Add(item.FindChild("Label_EquipmentName").GetComponent<UILabel>().text);
		}
		return names;
	}

	// What hangs on the human model's mask bone in home.
	List<string> WornMasks()
	{
		List<string> names = new List<string>();
		// The children of HUMAN_MaskRef are the instantiated mask models, which carry Unity's
		// "(Clone)" suffix.
		foreach (Transform worn in GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().HUMAN_MaskRef.transform)
		{
			names.Add(worn.name);
		}
		return names;
	}

	CUnit StoredUnit(RaceType race)
	{
		// Returns the first unit of that race, or null if there is none; the race is stored as its
		// enum value.
		return Stored().units.Find(u => u.race == (int)race);
	}

	// ---- equip party ----

	[Fact]
	public void EquippingAMaskReachesTheServerAndShowsOnTheUnitInHome()
	{
		ServerPlayer before = Stored();
		// The first mask no unit wears, so equipping it changes the human's mask.
		CEquipment spare = before.equipments.Find(e => e.equipmentType == (int)EquipmentType.ET_MASK && !before.units.Exists(u => u.maskID == e.equipmentID));

		Run("tap geo_Unit_003 MainMenu_Home_Buttons_Pressed", "wait 2");
		PressEquipPartyItem("ScrollView_3/Grid_Mask", spare.equipmentID);
		Run("press Sprite_Apply", "wait 1", "press BackToHomeMenu_Button", "wait 2");

		Assert.Equal(spare.equipmentID, StoredUnit(RaceType.RT_HUMAN).maskID);
		Assert.Equal(spare.equipmentID, ThePlayer().GetTeamUnit(RaceType.RT_HUMAN).mask.cEquipment.equipmentID);
		// The human's 3D model wears the mask's model (Prefabs/Masks/<subtype>).
		string wornMask = ((Equipment_SubType)spare.baseEquipmentID).ToString().Replace("ES_", "") + "(Clone)";
		Assert.Equal(wornMask, Assert.Single(WornMasks()));

		// After a new start, both the Player's unit and the worn model must come back from the
		// server's state alone.
		Restart();
		Assert.Equal(spare.equipmentID, ThePlayer().GetTeamUnit(RaceType.RT_HUMAN).mask.cEquipment.equipmentID);
		Assert.Equal(wornMask, Assert.Single(WornMasks()));
	}

	[Fact]
	public void MakingALeaderIsKeptByTheServerAndMarksTheUnit()
	{
		CUnit dwarf = StoredUnit(RaceType.RT_DWARF);
		// Guards against a false pass: if the dwarf already led, the checks below would hold
		// without the button doing anything.
		Assert.NotEqual(dwarf.unitID, Stored().cPlayer.leader);

		Run("tap geo_Unit_001 MainMenu_Home_Buttons_Pressed", "wait 2", "press Sprite_MakeLeader", "wait 1");

		Assert.Equal(dwarf.unitID, Stored().cPlayer.leader);
		Assert.Equal(dwarf.unitID, ThePlayer().GetLeaderUnit());
		Assert.NotNull(Game.FindActive("Label_UnitName/SpriteLeader"));
	}

	[Fact]
	public void TheLevelFilterPutsTheHighestLevelMaskFirst()
	{
		// At level 5, the added stone mask is the one the level filter must bring to the top;
		// unfiltered it sits last.
		AddMask(Equipment_SubType.ES_HUMAN01_MaskStone001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC, 1, 5);
		Restart();
		Run("tap geo_Unit_003 MainMenu_Home_Buttons_Pressed", "wait 2");
		Assert.Equal(new List<string> { "Human Fire Mask (Common)", "Human Water Mask (Common)", "Human Stone Mask (Common)" },
			ItemNames("ScrollView_3/Grid_Mask"));

		Run("press Mask_Filter_3");

		Assert.Equal(new List<string> { "Human Stone Mask (Common)", "Human Water Mask (Common)", "Human Fire Mask (Common)" },
			ItemNames("ScrollView_3/Grid_Mask"));
		// The pressed filter also shows its checked mark.
		Assert.NotNull(Game.FindActive("Mask_Filter_3/Sprite_Filter_Checked"));
	}

	// ---- skill information ----

	[Fact]
	public void LongPressOnASkillShowsItsInformationUntilReleased()
	{
		Run("tap geo_campfire MainMenu_Home_Buttons_Pressed", "wait 2");
		GameObject skill = Game.FindActive("Container_Skills/Skill1");

		skill.SendMessage("OnPress", true);
		PlayerLoop.Step();
		Skill_Information popup = Assert.Single(GameObject.Find("UI Root").GetComponentsInChildren<Skill_Information>());
		string skillName = popup.label_SkillName.GetComponent<UILabel>().text;
		string icon = popup.Sprite_Skill.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName;
		string levels = popup.label_skillDefs.text;
		string level = popup.label_Level.GetComponent<UILabel>().text;
		skill.SendMessage("OnPress", false);
		PlayerLoop.Step();

		Assert.Empty(PlayerLoop.Exceptions);
		Assert.False(string.IsNullOrEmpty(skillName));
		Assert.Equal(skill.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName, icon);
		Assert.StartsWith("[FFFFFF]Lv2: ", levels);
		Assert.Contains("Lv10: ", levels);
		Assert.Equal("0/10", level);
		Assert.Empty(GameObject.Find("UI Root").GetComponentsInChildren<Skill_Information>());
	}

	// ---- fuse mask ----

	[Fact]
	public void FusingTakesTheCostOnTheServerAndPlaysTheResult()
	{
		CUnit human = StoredUnit(RaceType.RT_HUMAN);
		// The source is the mask the human wears, which may be fused into; only as the ingredient
		// is a worn mask refused.
		string ingredient = AddMask(Equipment_SubType.ES_HUMAN01_MaskStone001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC, 2, 1);
		// Read before Restart from the same stored player the new start loads.
		int resource = Stored().cPlayer.resource;
		Restart();

		PickForFuse(human.maskID, ingredient);
		string cost = Run("show Label_FuseCost");
		// Run concatenates each show's "path: text" lines, so the checks below match whole lines
		// with Contains.
		string confirm = Run("press Sprite_FuseButton", "wait 1", "show Container_FuseConfirm");
		// Twelve seconds lets the result play out before the summary and the currency bar are
		// read.
		string played = Run("press Sprite_ConfirmButton", "wait 12", "show FuseSummary", "show TopUIIcons_Currencies");

		// Two levels of the common mask's skill, each at 100%, for 2 * (120 + 100 * (1 - 1)).
		ServerPlayer after = Stored();
		Assert.Contains("/Label_FuseCost: 240\n", cost);
		Assert.Contains("/Label_Description: [Group Attack] WILL LEVEL UP \\n FROM LEVEL 1 to 3 WITH 100%\n", confirm);
		Assert.Contains("/Result1/Label_Result: Success\n", played);
		Assert.Contains("/Result2/Label_Result: Success\n", played);
		Assert.Contains("/Result2/Label_Chance: 100 % Chance\n", played);
		Assert.Contains("/Label_SoftCurrency: " + (resource - 240) + "\n", played);
		Assert.Equal(resource - 240, after.cPlayer.resource);
		Assert.Equal(3, after.equipments.Find(e => e.equipmentID == human.maskID).skillLevel);
		// The server deletes the ingredient, and after the reset the client drops it as well.
		Assert.DoesNotContain(after.equipments, e => e.equipmentID == ingredient);

		Run("press Button_ResetToBack", "wait 1");
		Assert.Null(ThePlayer().GetEquipment(ingredient));
		Assert.Equal(3, ThePlayer().GetEquipment(human.maskID).cEquipment.skillLevel);
		Assert.Equal(ThePlayer().GetEquipment(human.maskID).cBaseEquipment.health, ThePlayer().GetEquipment(human.maskID).cEquipment.health);
	}

	[Fact]
	public void AFusedAwayMaskLeavesListAndSellAndTheGridOfItsRace()
	{
		CUnit human = StoredUnit(RaceType.RT_HUMAN);
		// A dwarf mask is used as the ingredient for a human source.
		string dwarfMask = AddMask(Equipment_SubType.ES_DWARF01_MaskFire001_RR001, SkillMaskType.SMT_MASK_AMBUSH_CC, 1, 1);
		Restart();

		PickForFuse(human.maskID, dwarfMask);
		// Leaves the fuse panel and walks back through home to list and sell, so both lists are
		// rebuilt after the fuse.
		Run("press Sprite_FuseButton", "wait 1", "press Sprite_ConfirmButton", "wait 12", "press Button_ResetToBack", "wait 1",
			"press Button_BackToHomeFromFuseMask", "wait 1", "press ButtonBack", "wait 2", "press Button_ListAndSell", "wait 1");
		Assert.DoesNotContain("Dwarf Fire Mask (Rare)", ItemNames("Grid_Mask"));

		Run("press BackToHomeMenu", "wait 1", "tap geo_Unit_001 MainMenu_Home_Buttons_Pressed", "wait 2");
		// The dwarf's grid keeps only its starting mask.
		Assert.Equal(new List<string> { "Dwarf Stone Mask (Common)" }, ItemNames("ScrollView_2/Grid_Mask"));
	}

	[Fact]
	public void FuseStopsAtSkillLevelTen()
	{
		string source = AddMask(Equipment_SubType.ES_HUMAN01_MaskStone001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC, 9, 1);
		string ingredient = AddMask(Equipment_SubType.ES_HUMAN01_MaskStone001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC, 3, 1);
		int resource = Stored().cPlayer.resource;
		Restart();

		PickForFuse(source, ingredient);
		// The cost of all three levels of the ingredient: 3 * (120 + 100 * (9 - 1)).
		Assert.Contains("/Label_FuseCost: 2760\n", Run("show Label_FuseCost"));
		// Confirms the cost exceeds the resource, the condition under which the fuse button's
		// collider is expected to be disabled.
		Assert.True(resource < 2760);
		Assert.False(Game.FindActive("Sprite_FuseButton").GetComponent<BoxCollider>().enabled);

		ServerPlayer player = Stored();
		// Both the stored and the in-game currency are raised, and the request is sent directly
		// because the button cannot be pressed.
		player.cPlayer.resource = 3000;
		new GameServer(Path.Combine(dir, "server")).Save(player);
		ThePlayer().GetCPlayer().resource = 3000;
		ThePlayer().RequestComposeMask(source, ingredient);
		Run("wait 12");

		// Only one try is left below level 10.
		Assert.Equal(10, Stored().equipments.Find(e => e.equipmentID == source).skillLevel);
		Assert.Equal(3000 - 2760, Stored().cPlayer.resource);
		Assert.Single(Game.FindActive("FuseSummary/Labels").GetComponentsInChildren<UILabel>(), l => l.name == "Label_Result");
	}

	[Fact]
	public void AWornMaskCannotBeTheIngredient()
	{
		CUnit human = StoredUnit(RaceType.RT_HUMAN);
		string source = AddMask(Equipment_SubType.ES_HUMAN01_MaskStone001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC, 1, 1);
		Restart();

		PickForFuse(source, human.maskID);

		// An empty ingredient slot and a cost of 0 show the pick was refused.
		Assert.Equal(0, Game.FindActive("Container_IngrediantMask/Sprite_MaskSlotIngredient").transform.childCount);
		Assert.Contains("/Label_FuseCost: 0\n", Run("show Label_FuseCost"));

		// Nor does the server take it.
		int resource = Stored().cPlayer.resource;
		// Sent past the screen to check the server's own refusal.
		ThePlayer().RequestComposeMask(source, human.maskID);
		Run("wait 1");
		Assert.Equal(resource, Stored().cPlayer.resource);
		Assert.Contains(Stored().equipments, e => e.equipmentID == human.maskID);
	}

	// ---- list and sell ----

	[Fact]
	public void SellingTwoMasksPaysTheirPriceAndRemovesThem()
	{
		ServerPlayer before = Stored();
		CEquipment spare = before.equipments.Find(e => e.equipmentType == (int)EquipmentType.ET_MASK && !before.units.Exists(u => u.maskID == e.equipmentID));
		string added = AddMask(Equipment_SubType.ES_DWARF01_MaskFire001_RR001, SkillMaskType.SMT_MASK_TAUNT_CC, 1, 1);
		Restart();
		// Computed after Restart, from each mask's base sell price as the game holds it.
		int price = ThePlayer().GetEquipment(spare.equipmentID).cBaseEquipment.sellPrice + ThePlayer().GetEquipment(added).cBaseEquipment.sellPrice;

		Run("press Button_ListAndSell", "wait 1");
		PressSellItem("Grid_Mask", spare.equipmentID);
		PressSellItem("Grid_Mask", added);
		string total = Run("show Container_Status");
		Run("press Sprite_Sell_Button", "wait 1");

		ServerPlayer after = Stored();
		Assert.Contains("/Label_Total_Selected: 2\n", total);
		Assert.Contains("/Label_Total_Cost: " + price + "\n", total);
		Assert.Equal(before.cPlayer.resource + price, after.cPlayer.resource);
		Assert.Equal(before.cPlayer.resource + price, ThePlayer().GetSoftCurrency());
		Assert.DoesNotContain(after.equipments, e => e.equipmentID == spare.equipmentID || e.equipmentID == added);
		Assert.Null(ThePlayer().GetEquipment(spare.equipmentID));
		Assert.Null(ThePlayer().GetEquipment(added));
		// The four starting masks plus the added one make five; selling two leaves 3.
		Assert.Equal(3, Game.FindActive("Grid_Mask").transform.childCount);
	}

	[Fact]
	public void AnEquippedItemIsRefused()
	{
		CUnit human = StoredUnit(RaceType.RT_HUMAN);
		int resource = Stored().cPlayer.resource;

		Run("press Button_ListAndSell", "wait 1");
		PressSellItem("Grid_Mask", human.maskID);
		// Pressing a worn mask selects nothing.
		Assert.Contains("/Label_Total_Selected: 0\n", Run("show Container_Status"));

		// The server refuses a sale with a worn item, and the screen keeps its items.
		ThePlayer().SellEquipments(human.maskID);
		Run("wait 1");
		Assert.Equal(resource, Stored().cPlayer.resource);
		Assert.Contains(Stored().equipments, e => e.equipmentID == human.maskID);
		Assert.NotNull(ThePlayer().GetEquipment(human.maskID));
		// The count of 4 is the unchanged starting list.
		Assert.Equal(4, Game.FindActive("Grid_Mask").transform.childCount);
	}

	[Fact]
	public void SellingMaterialsPaysTheirPriceAndLeavesTheRest()
	{
		CPlayer before = Stored().cPlayer;
		Run("press Button_ListAndSell", "wait 1", "press Sprite_MaterialTab");
		Ingredient first = Game.FindActive("Sprite_Material_ListItem(Clone)").GetComponent<ListAndSell_Buttons_Pressed>().ingredient;
		SozaiType type = first.type;
		int count = first.count;

		// Selecting the item and pressing minus once sells all but one of the count.
		string output = Run("press Sprite_Material_ListItem(Clone)", "press Sprite_MinusBar", "press Sprite_Sell_Button", "wait 1",
			"show Container_Material");

		// All but one of the first material, at RecipeSozaiSprite_Names.GetSellPrice each.
		CPlayer after = Stored().cPlayer;
		// For a count of 5 at price p, the resource rises by 4p.
		Assert.Equal(before.resource + (count - 1) * RecipeSozaiSprite_Names.GetSellPrice(type), after.resource);
		// Stored ingredients are "type,count" entries separated by "|", and the sold type stays
		// with a count of 1.
		Assert.Contains((int)type + ",1", after.ingredients.Split('|'));
		Assert.Equal(1, ThePlayer().GetIngrediant(type).count);
		Assert.Contains("/Label_Count: 1\n", output);
	}
}
