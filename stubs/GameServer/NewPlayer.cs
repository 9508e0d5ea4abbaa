// Stand-in for the game server's new-player setup: the starting units with their equipment, currencies, energy and materials.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public partial class GameServer
{
	// The base equipment table the game ships (src/Resources/BaseEquipments.json, copied beside the server).
	private static List<CBaseEquipment> baseEquipmentTable;

	private static CBaseEquipment BaseEquipment(int equipmentID)
	{
		if (baseEquipmentTable == null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "BaseEquipments.json");
			baseEquipmentTable = JsonSerializer.Deserialize<List<CBaseEquipment>>(File.ReadAllText(file), jsonOptions);
		}
		return baseEquipmentTable.Find(b => b.equipmentID == equipmentID);
	}

	partial void SetUpNewPlayer(ServerPlayer player)
	{
		long now = new DateTimeOffset(Now).ToUnixTimeSeconds();
		CPlayer data = player.cPlayer;
		data.playerID = player.playerID;
		data.userName = player.userName;
		data.level = 1;
		data.maxLevel = 100;
		data.totalXp = 0;
		data.resource = 1000;
		data.hardCurrency = 50;
		data.hardCurrencyFree = 50;
		data.hardCurrencyPaid = 0;
		data.energy = 20;
		data.maxEnergy = 20;
		data.lastEnergyTime = now;
		data.recordDate = now;
		data.loginTime = now;
		data.arenaTicket = 5;
		data.ingredients = "1,3|11,3|41,3|51,3";
		data.achievements = "";
		data.lastMapID = "1,1,1,1";
		data.maxMaskLimit = 50;
		data.maxWeaponLimit = 50;
		data.maxShieldLimit = 50;
		data.maxIngredientLimit = 100;
		data.nativeTag = "";

		// Team order as the home screen shows it: dwarf, elf, human.
		data.unit1 = NewUnit(player, RaceType.RT_DWARF, Equipment_SubType.ES_DWARF01_MaskStone001_CC001, SkillMaskType.SMT_MASK_TAUNT_CC,
			Equipment_SubType.ES_DWARF01_Weapon01_Axe001, Equipment_SubType.ES_DWARF01_Shield01_BigShield001);
		data.unit2 = NewUnit(player, RaceType.RT_ELF, Equipment_SubType.ES_ELF01_MaskLife001_CC001, SkillMaskType.SMT_MASK_HEAL_CC,
			Equipment_SubType.ES_ELF01_Weapon01_Bow001, Equipment_SubType.ES_ELF01_Shield01_Gauntlet001);
		data.unit3 = NewUnit(player, RaceType.RT_HUMAN, Equipment_SubType.ES_HUMAN01_MaskFire001_CC001, SkillMaskType.SMT_MASK_AMBUSH_CC,
			Equipment_SubType.ES_HUMAN01_Weapon01_Sword001, Equipment_SubType.ES_HUMAN01_Shield01_RoundShield001);
		data.leader = data.unit3;

		// A spare mask in the inventory.
		NewEquipment(player, Equipment_SubType.ES_HUMAN01_MaskWater001_CC001, (int)SkillMaskType.SMT_MASK_INC_ATK_CC);
		SetUpNewPlayerPresents(player);
		SetUpNewPlayerRecipes(player);
	}

	private string NewUnit(ServerPlayer player, RaceType race, Equipment_SubType mask, SkillMaskType maskSkill, Equipment_SubType weapon, Equipment_SubType shield)
	{
		CUnit unit = new CUnit();
		unit.playerID = player.playerID;
		unit.unitID = (player.units.Count + 1).ToString();
		unit.race = (int)race;
		unit.maskID = NewEquipment(player, mask, (int)maskSkill).equipmentID;
		unit.weaponID = NewEquipment(player, weapon, 0).equipmentID;
		unit.shieldID = NewEquipment(player, shield, 0).equipmentID;
		unit.isInTeam = 1;
		player.units.Add(unit);
		return unit.unitID;
	}

	// A new level 1 equipment of that base in the player's inventory (skill 0: none).
	private CEquipment NewEquipment(ServerPlayer player, Equipment_SubType subType, int skillID)
	{
		CBaseEquipment baseEquipment = BaseEquipment((int)subType);
		CEquipment equipment = new CEquipment();
		equipment.playerID = player.playerID;
		player.lastEquipmentID++;
		equipment.equipmentID = player.lastEquipmentID.ToString();
		equipment.baseEquipmentID = baseEquipment.equipmentID;
		equipment.equipmentType = baseEquipment.equipmentType;
		equipment.level = 1;
		equipment.baseSkillID = skillID;
		equipment.skillLevel = skillID > 0 ? 1 : 0;
		equipment.isAvailable = 1;
		equipment.isInInventory = 1;
		equipment.roulette = "";
		player.equipments.Add(equipment);
		return equipment;
	}
}
