// Stand-in for the game server's crafting: the player's recipes, crafts on the server's clock, buying materials, the skill roulette.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// The recipes the player owns (the game's own record).
public partial class ServerPlayer
{
	public List<CRecipe> recipes = new List<CRecipe>();
}

public partial class GameServer
{
	// The recipes a new player starts with: the common fire masks of the three races, their first weapons and shields.
	private static readonly int[] newPlayerRecipes = { 1, 13, 25, 37, 47, 57, 67, 77, 87 };

	// Hard currency for one more spin of a craft's roulette, by the arrows it has (CraftRolette_Manager shows the same table).
	private static readonly int[] respinPrices = { 0, 15, 30, 40, 60, 60, 35, 35 };

	private static readonly Random craftRandom = new Random();

	// The mask recipes' skills (src/Resources/jsonRecipeDefs_Asset.json, copied beside the server), by RecipeType name.
	private static Hashtable recipeSkillTable;

	private void SetUpNewPlayerRecipes(ServerPlayer player)
	{
		foreach (int baseEquipmentID in newPlayerRecipes)
		{
			CRecipe recipe = new CRecipe();
			recipe.playerID = player.playerID;
			recipe.baseEquipmentID = baseEquipmentID;
			player.recipes.Add(recipe);
		}
	}

	// GetPlayerData's craft part: the recipes; the crafts are the equipment that is not available yet.
	private void AddCraftData(ServerPlayer player, Hashtable answer)
	{
		ArrayList recipes = new ArrayList();
		foreach (CRecipe recipe in player.recipes)
			recipes.Add(Record(recipe));
		answer["recipes"] = recipes;
	}

	// base_equipment_id: takes the recipe's materials and craftPrice soft currency and starts the craft after the others of
	// its line (masks; weapons and shields), with its roulette of 8 skills, the landing spot (1..8) and one arrow.
	// {"player": {resource, ingredients}, "equipment": CEquipment}
	private Hashtable Send_CraftNewEquipment(ServerPlayer player, Hashtable prms)
	{
		int baseEquipmentID = int.Parse(prms["base_equipment_id"] as string);
		if (!player.recipes.Exists(r => r.baseEquipmentID == baseEquipmentID))
			throw new ServerError("invalid_recipe");
		CBaseEquipment target = BaseEquipment(baseEquipmentID);
		CPlayer data = player.cPlayer;
		int limit = target.equipmentType == (int)EquipmentType.ET_MASK ? data.maxMaskLimit
			: target.equipmentType == (int)EquipmentType.ET_WEAPON ? data.maxWeaponLimit : data.maxShieldLimit;
		if (player.equipments.FindAll(e => e.equipmentType == target.equipmentType).Count >= limit)
			throw new ServerError("inventory_full");
		if (data.resource < target.craftPrice)
			throw new ServerError("not_enough_soft_currency");

		ArrayList owned = Ingredients.ParseIngredientsData(data.ingredients);
		foreach (Ingredient needed in Ingredients.ParseIngredientsData(target.recipe))
		{
			Ingredient ingredient = OwnedIngredient(owned, needed.type);
			if (ingredient.count < needed.count)
				throw new ServerError("not_enough_ingredients");
			ingredient.count -= needed.count;
		}
		data.ingredients = IngredientsText(owned);
		data.resource -= target.craftPrice;

		long now = new DateTimeOffset(Now).ToUnixTimeSeconds();
		long lineEnd = now;
		foreach (CEquipment craft in CraftLine(player, target.equipmentType))
			lineEnd = Math.Max(lineEnd, craft.craftStartTime + BaseEquipment(craft.baseEquipmentID).productionTime);
		CEquipment equipment = NewEquipment(player, (Equipment_SubType)baseEquipmentID, 0);
		equipment.isAvailable = 0;
		equipment.craftStartTime = lineEnd;
		equipment.roulette = NewRoulette(target);
		equipment.indicator = craftRandom.Next(1, 9);
		equipment.indicatorCount = 1;

		Hashtable changed = new Hashtable();
		changed["resource"] = data.resource;
		changed["ingredients"] = data.ingredients;
		Hashtable answer = new Hashtable();
		answer["player"] = changed;
		answer["equipment"] = Record(equipment);
		return answer;
	}

	// equipment_id: a craft ends now for hard currency, one per minute of its time left (the price its slot shows);
	// the crafts waiting after it in its line move up. {"player": {hard currency}, "equipmentID"}
	private Hashtable RequestCompleteCraftImmediately(ServerPlayer player, Hashtable prms)
	{
		CEquipment equipment = Craft(player, prms["equipment_id"] as string);
		int productionTime = BaseEquipment(equipment.baseEquipmentID).productionTime;
		long now = new DateTimeOffset(Now).ToUnixTimeSeconds();
		long remaining = Math.Min(productionTime, equipment.craftStartTime + productionTime - now);
		PayHardCurrency(player, CraftingManager.GetCompleteImmediatelyPrice((int)Math.Max(0, remaining)));
		equipment.craftStartTime = now - productionTime;

		// The line's waiting crafts start one after the other from now on.
		long lineEnd = now;
		foreach (CEquipment craft in CraftLine(player, equipment.equipmentType))
		{
			int time = BaseEquipment(craft.baseEquipmentID).productionTime;
			if (craft.craftStartTime > now)
				craft.craftStartTime = lineEnd;
			if (craft.craftStartTime + time > now)
				lineEnd = craft.craftStartTime + time;
		}

		Hashtable answer = new Hashtable();
		answer["player"] = HardCurrencyRecord(player);
		answer["equipmentID"] = equipment.equipmentID;
		return answer;
	}

	// type, count: buys materials at RecipeSozaiSprite_Names.GetBuyPrice hard currency each.
	// {"player": {hard currency, ingredients}, "type"}
	private Hashtable RequestBuyIngredient(ServerPlayer player, Hashtable prms)
	{
		SozaiType type = (SozaiType)int.Parse(prms["type"] as string);
		int count = int.Parse(prms["count"] as string);
		int price = RecipeSozaiSprite_Names.GetBuyPrice(type);
		if (price == 0 || count < 1)
			throw new ServerError("invalid_ingredient");
		PayHardCurrency(player, price * count);
		ArrayList owned = Ingredients.ParseIngredientsData(player.cPlayer.ingredients);
		OwnedIngredient(owned, type).count += count;
		player.cPlayer.ingredients = IngredientsText(owned);

		Hashtable changed = HardCurrencyRecord(player);
		changed["ingredients"] = player.cPlayer.ingredients;
		Hashtable answer = new Hashtable();
		answer["player"] = changed;
		answer["type"] = (int)type;
		return answer;
	}

	// equipment_id: one more spin of a craft's roulette, for hard currency: 1 more arrow (2 from 4 arrows on, at most 8) and
	// a new landing spot. {"player": {hard currency}, "equipment": CEquipment}
	private Hashtable RequestSpinEquipmentRoulette(ServerPlayer player, Hashtable prms)
	{
		CEquipment equipment = Craft(player, prms["equipment_id"] as string);
		if (equipment.indicatorCount >= 8)
			throw new ServerError("max_arrows");
		PayHardCurrency(player, respinPrices[equipment.indicatorCount]);
		equipment.indicatorCount = Math.Min(8, equipment.indicatorCount + (equipment.indicatorCount >= 4 ? 2 : 1));
		equipment.indicator = craftRandom.Next(1, 9);

		Hashtable answer = new Hashtable();
		answer["player"] = HardCurrencyRecord(player);
		answer["equipment"] = Record(equipment);
		return answer;
	}

	// equipment_id, skill_sub_type: a craft gets one of the skills its arrows point at (the indicatorCount slots of its
	// roulette from slot indicator on), or none (0), and becomes available. {"equipment": CEquipment}
	private Hashtable RequestSetEquipmentSkill(ServerPlayer player, Hashtable prms)
	{
		CEquipment equipment = Craft(player, prms["equipment_id"] as string);
		int skill = int.Parse(prms["skill_sub_type"] as string);
		string[] roulette = equipment.roulette.Split(',');
		bool won = skill == 0;
		for (int i = 0; i < equipment.indicatorCount; i++)
		{
			if (int.Parse(roulette[(equipment.indicator - 1 + i) % 8]) == skill)
				won = true;
		}
		if (!won)
			throw new ServerError("invalid_skill");
		equipment.baseSkillID = skill;
		equipment.skillLevel = skill > 0 ? 1 : 0;
		equipment.isAvailable = 1;

		Hashtable answer = new Hashtable();
		answer["equipment"] = Record(equipment);
		return answer;
	}

	// The player's craft of that id (equipment not available yet).
	private static CEquipment Craft(ServerPlayer player, string equipmentID)
	{
		CEquipment equipment = player.equipments.Find(e => e.equipmentID == equipmentID);
		if (equipment == null || equipment.isAvailable == 1)
			throw new ServerError("invalid_equipment");
		return equipment;
	}

	// The crafts of a line (masks; weapons and shields) in the order they were started.
	private static List<CEquipment> CraftLine(ServerPlayer player, int equipmentType)
	{
		bool masks = equipmentType == (int)EquipmentType.ET_MASK;
		List<CEquipment> line = player.equipments.FindAll(e => e.isAvailable == 0 && (e.equipmentType == (int)EquipmentType.ET_MASK) == masks);
		line.Sort((a, b) => int.Parse(a.equipmentID).CompareTo(int.Parse(b.equipmentID)));
		return line;
	}

	// 8 skill subtypes drawn from the recipe's: a mask recipe's skills (jsonRecipeDefs), every weapon or shield skill.
	private static string NewRoulette(CBaseEquipment target)
	{
		List<int> skills = new List<int>();
		if (target.equipmentType == (int)EquipmentType.ET_MASK)
		{
			if (recipeSkillTable == null)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", "jsonRecipeDefs_Asset.json");
				recipeSkillTable = (Hashtable)NGUIJson.jsonDecode(File.ReadAllText(file));
			}
			Hashtable recipe = (Hashtable)recipeSkillTable[((RecipeType)target.equipmentID).ToString()];
			foreach (object name in (ArrayList)recipe["Skills"])
				skills.Add((int)Enum.Parse(typeof(SkillMaskType), name.ToString()));
		}
		else
		{
			foreach (object value in Enum.GetValues(target.equipmentType == (int)EquipmentType.ET_WEAPON ? typeof(SkillWeaponType) : typeof(SkillShieldType)))
			{
				if ((int)value != 0)
					skills.Add((int)value);
			}
		}
		string[] roulette = new string[8];
		for (int i = 0; i < roulette.Length; i++)
			roulette[i] = skills[craftRandom.Next(skills.Count)].ToString();
		return string.Join(",", roulette);
	}

	private static Hashtable HardCurrencyRecord(ServerPlayer player)
	{
		Hashtable changed = new Hashtable();
		changed["hardCurrency"] = player.cPlayer.hardCurrency;
		changed["hardCurrencyFree"] = player.cPlayer.hardCurrencyFree;
		changed["hardCurrencyPaid"] = player.cPlayer.hardCurrencyPaid;
		return changed;
	}

	// The entry of that material in a parsed list, added with count 0 when the player has none.
	private static Ingredient OwnedIngredient(ArrayList owned, SozaiType type)
	{
		foreach (Ingredient ingredient in owned)
		{
			if (ingredient.type == type)
				return ingredient;
		}
		Ingredient added = new Ingredient(type, 0);
		owned.Add(added);
		return added;
	}

	private static string IngredientsText(ArrayList owned)
	{
		List<string> entries = new List<string>();
		foreach (Ingredient ingredient in owned)
		{
			if (ingredient.count > 0)
				entries.Add((int)ingredient.type + "," + ingredient.count);
		}
		return string.Join("|", entries);
	}
}
