// Stand-in for the game server's equip party, fuse mask and list and sell requests: equipping, the leader, fusing masks, selling.
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GameServer
{
	// FuseMaskMenu_Manager.fuseSuccessPercentages: the chance (%) of one skill level up, by [rarity - 1, skill level - 1].
	private static readonly int[,] fuseSuccessPercentages = new int[,]
	{
		{100, 100, 100, 100, 100, 100, 100, 100, 100},
		{100, 100, 100, 100, 85, 70, 55, 40, 25},
		{90, 80, 70, 60, 50, 40, 30, 20, 10}
	};

	private static readonly Random fuseRandom = new Random();

	// slot 1 mask, 2 weapon, 3 shield: an item of that kind made for the unit's race ({"unit": CUnit}).
	private Hashtable SetUnitEquipment(ServerPlayer player, Hashtable prms)
	{
		CUnit unit = player.units.Find(u => u.unitID == prms["unit_id"] as string);
		CEquipment equipment = AvailableEquipment(player, prms["equipment_id"] as string);
		int slot = int.Parse(prms["slot"] as string);
		if (unit == null || equipment.equipmentType != slot || BaseEquipment(equipment.baseEquipmentID).category != RaceCategory((RaceType)unit.race, slot))
			throw new ServerError("invalid_equipment");
		if (slot == (int)EquipmentType.ET_MASK)
			unit.maskID = equipment.equipmentID;
		else if (slot == (int)EquipmentType.ET_WEAPON)
			unit.weaponID = equipment.equipmentID;
		else
			unit.shieldID = equipment.equipmentID;
		Hashtable answer = new Hashtable();
		answer["unit"] = Record(unit);
		return answer;
	}

	private Hashtable RequestSetLeader(ServerPlayer player, Hashtable prms)
	{
		CUnit unit = player.units.Find(u => u.unitID == prms["unit_id"] as string);
		if (unit == null)
			throw new ServerError("invalid_unit");
		player.cPlayer.leader = unit.unitID;
		Hashtable answer = new Hashtable();
		answer["leader"] = unit.unitID;
		return answer;
	}

	// The ingredient mask (same skill, not worn) goes; the cost is taken; one try per level the ingredient gives, up to level 10.
	// {"results": ["success"|"fail", ...], "equipment": the source's CEquipment, "resource": soft currency left}
	private Hashtable RequestComposeMask(ServerPlayer player, Hashtable prms)
	{
		CEquipment source = AvailableEquipment(player, prms["source_id"] as string);
		CEquipment ingredient = AvailableEquipment(player, prms["ingredient_id"] as string);
		if (source == ingredient || source.equipmentType != (int)EquipmentType.ET_MASK || ingredient.equipmentType != (int)EquipmentType.ET_MASK
			|| source.baseSkillID == 0 || source.baseSkillID != ingredient.baseSkillID || source.skillLevel >= 10)
			throw new ServerError("invalid_fuse");
		if (IsEquipped(player, ingredient.equipmentID))
			throw new ServerError("equipped_item");
		int cost = ingredient.skillLevel * (120 + 100 * (source.skillLevel - 1));
		if (player.cPlayer.resource < cost)
			throw new ServerError("not_enough_resource");

		player.cPlayer.resource -= cost;
		player.equipments.Remove(ingredient);
		int rarity = BaseEquipment(source.baseEquipmentID).rarity;
		int tries = Math.Min(ingredient.skillLevel, 10 - source.skillLevel);
		ArrayList results = new ArrayList();
		for (int i = 0; i < tries; i++)
		{
			if (fuseRandom.Next(100) < fuseSuccessPercentages[rarity - 1, source.skillLevel - 1])
			{
				source.skillLevel++;
				results.Add("success");
			}
			else
			{
				results.Add("fail");
			}
		}
		Hashtable answer = new Hashtable();
		answer["results"] = results;
		answer["equipment"] = Record(source);
		answer["resource"] = player.cPlayer.resource;
		return answer;
	}

	// equipment_ids "id,id": all are sold at their base equipment's sellPrice, or none when one is worn ({"resource": n}).
	private Hashtable SellEquipments(ServerPlayer player, Hashtable prms)
	{
		List<CEquipment> sold = new List<CEquipment>();
		foreach (string id in (prms["equipment_ids"] as string ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			CEquipment equipment = AvailableEquipment(player, id);
			if (IsEquipped(player, id))
				throw new ServerError("equipped_item");
			if (!sold.Contains(equipment))
				sold.Add(equipment);
		}
		if (sold.Count == 0)
			throw new ServerError("invalid_equipment");
		foreach (CEquipment equipment in sold)
		{
			player.cPlayer.resource += BaseEquipment(equipment.baseEquipmentID).sellPrice;
			player.equipments.Remove(equipment);
		}
		Hashtable answer = new Hashtable();
		answer["resource"] = player.cPlayer.resource;
		return answer;
	}

	// count materials of type at RecipeSozaiSprite_Names.GetSellPrice each ({"resource", "ingredients", "type", "count": left}).
	private Hashtable RequestSellIngredients(ServerPlayer player, Hashtable prms)
	{
		SozaiType type = (SozaiType)int.Parse(prms["type"] as string);
		int count = int.Parse(prms["count"] as string);
		ArrayList ingredients = Ingredients.ParseIngredientsData(player.cPlayer.ingredients);
		Ingredient owned = null;
		foreach (Ingredient ingredient in ingredients)
		{
			if (ingredient.type == type)
				owned = ingredient;
		}
		if (owned == null || count < 1 || count > owned.count)
			throw new ServerError("invalid_count");
		owned.count -= count;
		player.cPlayer.resource += count * RecipeSozaiSprite_Names.GetSellPrice(type);
		List<string> entries = new List<string>();
		foreach (Ingredient ingredient in ingredients)
		{
			if (ingredient.count > 0)
				entries.Add((int)ingredient.type + "," + ingredient.count);
		}
		player.cPlayer.ingredients = string.Join("|", entries);
		Hashtable answer = new Hashtable();
		answer["resource"] = player.cPlayer.resource;
		answer["ingredients"] = player.cPlayer.ingredients;
		answer["type"] = (int)type;
		answer["count"] = owned.count;
		return answer;
	}

	// The player's equipment of that id that is not being crafted.
	private static CEquipment AvailableEquipment(ServerPlayer player, string equipmentID)
	{
		CEquipment equipment = player.equipments.Find(e => e.equipmentID == equipmentID);
		if (equipment == null || equipment.isAvailable == 0)
			throw new ServerError("invalid_equipment");
		return equipment;
	}

	// Whether a unit wears it.
	private static bool IsEquipped(ServerPlayer player, string equipmentID)
	{
		return player.units.Exists(u => u.maskID == equipmentID || u.weaponID == equipmentID || u.shieldID == equipmentID);
	}

	// The category of the masks, weapons or shields (slot 1, 2, 3) that a race wears: elf bow and gauntlet, dwarf axe and big shield,
	// human sword and round shield.
	private static EquipmentCategory RaceCategory(RaceType race, int slot)
	{
		EquipmentCategory[,] categories =
		{
			{ EquipmentCategory.EC_ELF, EquipmentCategory.EC_BOW, EquipmentCategory.EC_GAUNTLET },
			{ EquipmentCategory.EC_DWARF, EquipmentCategory.EC_AXE, EquipmentCategory.EC_BIGSHIELD },
			{ EquipmentCategory.EC_HUMAN, EquipmentCategory.EC_SWORD, EquipmentCategory.EC_ROUNDSHIELD },
		};
		return categories[(int)race - 1, slot - 1];
	}
}
