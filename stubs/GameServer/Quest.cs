// Stand-in for the game server's quest requests: the maps (src/Resources/BaseMaps.json, the table the game reads too), the random
// allies, starting a map's battle, the respin of its reward roulette and the end of a won battle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

// The battle started last (InitiliaseMap; RequestPVPEnemy's is ArenaBattle) until it is ended: its map, the roulette slice it
// stops at, whether it was respun; and the best stars of each map cleared.
public partial class ServerPlayer
{
	public string battleMapID;
	public int battleIndicator;
	public bool battleRespun;
	public Dictionary<string, int> mapStars = new Dictionary<string, int>();
}

public partial class GameServer
{
	// How many helpers the ally list offers.
	private const int AllyCount = 5;

	// The helpers offered when no other player is stored: name, mask, mask skill.
	private static readonly object[][] helperTable =
	{
		new object[] { "Brann", Equipment_SubType.ES_DWARF01_MaskFire001_CC001, SkillMaskType.SMT_MASK_STUN_CC },
		new object[] { "Lyra", Equipment_SubType.ES_ELF01_MaskWater001_CC001, SkillMaskType.SMT_MASK_HEAL_CC },
		new object[] { "Aldric", Equipment_SubType.ES_HUMAN01_MaskLife001_CC001, SkillMaskType.SMT_MASK_AOE_ATK_CC },
		new object[] { "Thorga", Equipment_SubType.ES_DWARF01_MaskStone001_CC001, SkillMaskType.SMT_MASK_COUNTER_CC },
		new object[] { "Sylwen", Equipment_SubType.ES_ELF01_MaskFire001_CC001, SkillMaskType.SMT_MASK_CLEAVE_CC },
	};

	// The map table in the order the maps open (each map's nextMapID is the one after it).
	private static List<CBaseMap> baseMapTable;

	private static List<CBaseMap> BaseMaps()
	{
		if (baseMapTable == null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "BaseMaps.json");
			baseMapTable = JsonSerializer.Deserialize<List<CBaseMap>>(File.ReadAllText(file), jsonOptions);
		}
		return baseMapTable;
	}

	private static int MapIndex(string mapID)
	{
		return BaseMaps().FindIndex(m => m.mapID == mapID);
	}

	// {"allies": [PlayerShortDesc]}: up to AllyCount other players, friends first, in random order; made-up helpers when
	// no other player is stored.
	private Hashtable RequestGetRandomAllies(ServerPlayer player, Hashtable prms)
	{
		List<PlayerShortDesc> others = new List<PlayerShortDesc>();
		foreach (ServerPlayer stored in AllPlayers())
		{
			if (stored.playerID != player.playerID)
				others.Add(ShortDesc(stored, player));
		}
		PlayerShortDesc[] shuffled = others.ToArray();
		Random.Shared.Shuffle(shuffled);
		others = new List<PlayerShortDesc>(shuffled);
		others.Sort((a, b) => b.isFriend.CompareTo(a.isFriend));
		if (others.Count == 0)
		{
			for (int i = 0; i < helperTable.Length; i++)
			{
				PlayerShortDesc helper = new PlayerShortDesc();
				helper.PlayerID = "helper" + (i + 1);
				helper.UserName = (string)helperTable[i][0];
				helper.Level = player.cPlayer.level;
				helper.loginTime = "0";
				helper.MaskLevel = player.cPlayer.level;
				helper.MaskSkill = (int)(SkillMaskType)helperTable[i][2];
				helper.equipmentSubType = (Equipment_SubType)helperTable[i][1];
				others.Add(helper);
			}
		}
		ArrayList allies = new ArrayList();
		for (int i = 0; i < others.Count && i < AllyCount; i++)
			allies.Add(Record(others[i]));
		Hashtable answer = new Hashtable();
		answer["allies"] = allies;
		return answer;
	}

	// Starts the battle of a map opened to the player: takes its energy, rolls the roulette slice it stops at.
	// {"waves": [[{enemyType, level, rarity}]], "roulette", "indicator" 1..8, "energy", "lastEnergyTime"}.
	private Hashtable InitiliaseMap(ServerPlayer player, Hashtable prms)
	{
		int index = MapIndex(prms["map_id"] as string);
		if (index < 0)
			throw new ServerError("map_not_found");
		if (index > MapIndex(player.cPlayer.lastMapID))
			throw new ServerError("map_locked");
		CBaseMap map = BaseMaps()[index];
		RegenerateEnergy(player);
		if (player.cPlayer.energy < map.energyCost)
			throw new ServerError("not_enough_energy");
		player.cPlayer.energy -= map.energyCost;
		player.battleMapID = map.mapID;
		player.battleIndicator = Random.Shared.Next(1, 9);
		player.battleRespun = false;

		// waves "enemy;enemy|enemy;enemy", an enemy "enemyType,level,rarity".
		ArrayList waves = new ArrayList();
		foreach (string waveData in map.waves.Split('|'))
		{
			ArrayList wave = new ArrayList();
			foreach (string enemyData in waveData.Split(';'))
			{
				string[] values = enemyData.Split(',');
				Hashtable enemy = new Hashtable();
				enemy["enemyType"] = int.Parse(values[0]);
				enemy["level"] = int.Parse(values[1]);
				enemy["rarity"] = int.Parse(values[2]);
				wave.Add(enemy);
			}
			waves.Add(wave);
		}
		Hashtable answer = new Hashtable();
		answer["waves"] = waves;
		answer["roulette"] = map.roulette;
		answer["indicator"] = player.battleIndicator;
		answer["energy"] = player.cPlayer.energy;
		answer["lastEnergyTime"] = player.cPlayer.lastEnergyTime;
		return answer;
	}

	// The one respin of the battle's roulette: {"indicator": the new slice}.
	private Hashtable RequestSpinBattleRoulette(ServerPlayer player, Hashtable prms)
	{
		if (player.battleMapID == null || player.battleMapID != prms["map_id"] as string)
			throw new ServerError("no_battle");
		if (player.battleRespun)
			throw new ServerError("already_respun");
		player.battleRespun = true;
		player.battleIndicator = Random.Shared.Next(1, 9);
		Hashtable answer = new Hashtable();
		answer["indicator"] = player.battleIndicator;
		return answer;
	}

	// Ends the won battle: the three roulette slices the wheel shows around its indicator (ingredients), the map's rewards
	// (currencies, the player's and the team masks' experience as the result screen counts them), its recipe, the next map
	// opened. The answer is the player's data, as GetPlayerData gives it.
	private Hashtable Send_EndBattle(ServerPlayer player, Hashtable prms)
	{
		string mapID = prms["map_id"] as string;
		if (player.battleMapID == null || player.battleMapID != mapID)
			throw new ServerError("no_battle");
		CBaseMap map = BaseMaps()[MapIndex(mapID)];
		CPlayer data = player.cPlayer;

		string[] slices = map.roulette.Split('|');
		for (int i = -1; i <= 1; i++)
		{
			string[] slice = slices[(player.battleIndicator - 1 + i + slices.Length) % slices.Length].Split(',');
			AddIngredients(player, int.Parse(slice[0]), int.Parse(slice[1]));
		}

		foreach (string rewardData in map.rewards.Split('|'))
		{
			string[] values = rewardData.Split(',');
			int value = int.Parse(values[1]);
			switch ((RewardType)int.Parse(values[0]))
			{
			case RewardType.RT_SoftCurrency:
				data.resource += value;
				break;
			case RewardType.RT_HardCurrency:
				data.hardCurrency += value;
				data.hardCurrencyFree += value;
				break;
			case RewardType.RT_ArenaTicket:
				data.arenaTicket += value;
				break;
			case RewardType.RT_FriendPoint:
				data.friendPoint += value;
				break;
			case RewardType.RT_ExperiencePoint:
				GiveExperience(player, map, value);
				break;
			}
		}

		// The map's recipe, once: recipes are kept, not used up.
		if (map.recipes != string.Empty && !player.recipes.Exists(r => r.baseEquipmentID == int.Parse(map.recipes)))
		{
			CRecipe recipe = new CRecipe();
			recipe.playerID = player.playerID;
			recipe.baseEquipmentID = int.Parse(map.recipes);
			player.recipes.Add(recipe);
		}

		if (mapID == data.lastMapID && map.nextMapID != string.Empty)
			data.lastMapID = map.nextMapID;
		data.wonBattleCount++;
		int stars = int.Parse(prms["stars"] as string);
		int best;
		if (!player.mapStars.TryGetValue(mapID, out best) || stars > best)
			player.mapStars[mapID] = stars;
		player.battleMapID = null;
		return GetPlayerData(player, prms);
	}

	// The player gets a ninth of the map's experience, each team mask a third, less when the mask's level is above the
	// waves' average enemy level and more when below (Manager_Battle.CalculateXpPerUnit); a mask does not level up past
	// its rarity's cap (20, 40, 60).
	private void GiveExperience(ServerPlayer player, CBaseMap map, int experience)
	{
		CPlayer data = player.cPlayer;
		data.totalXp += experience / 9;
		while (data.level < data.maxLevel && data.totalXp >= CumulativeXP(data.level + 1))
			data.level++;

		int totalLevel = 0;
		int enemies = 0;
		foreach (string enemyData in map.waves.Replace('|', ';').Split(';'))
		{
			totalLevel += int.Parse(enemyData.Split(',')[1]);
			enemies++;
		}
		float averageWaveLevel = (float)totalLevel / enemies;
		float[] modifiers = { 0.5f, 0.4f, 0.3f, 0.2f, 0.1f, 0f, -0.1f, -0.3f, -0.5f, -0.7f, -0.9f };
		int[] levelCaps = { 0, 20, 40, 60 };
		foreach (CUnit unit in TeamUnits(player))
		{
			CEquipment mask = player.equipments.Find(e => e.equipmentID == unit.maskID);
			float xp = experience / 3;
			int difference = (int)Math.Round(mask.level - averageWaveLevel);
			xp += xp * modifiers[Math.Clamp(difference, -5, 5) + 5];
			int levels = 0;
			while (mask.totalXp + xp >= CumulativeXP(mask.level + levels + 1))
				levels++;
			int rarity = BaseEquipment(mask.baseEquipmentID).rarity;
			if (mask.level + levels > levelCaps[rarity])
				levels = 0;
			mask.level += levels;
			mask.totalXp += (int)Math.Round(xp);
		}
	}

	// Experience from level 1 to the start of that level (Player.GetCumulativeXP).
	private static int CumulativeXP(int level)
	{
		return 50 * level * (level - 1);
	}

	// count more materials of that type in CPlayer.ingredients ("type,count|type,count").
	private static void AddIngredients(ServerPlayer player, int type, int count)
	{
		SortedDictionary<int, int> counts = new SortedDictionary<int, int>();
		foreach (Ingredient ingredient in Ingredients.ParseIngredientsData(player.cPlayer.ingredients))
			counts[(int)ingredient.type] = ingredient.count;
		int held;
		counts.TryGetValue(type, out held);
		counts[type] = held + count;
		List<string> entries = new List<string>();
		foreach (KeyValuePair<int, int> entry in counts)
			entries.Add(entry.Key + "," + entry.Value);
		player.cPlayer.ingredients = string.Join("|", entries);
	}
}
