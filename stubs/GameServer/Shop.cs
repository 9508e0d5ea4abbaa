// Stand-in for the game server's shop, present box and achievement rewards: purchases paid in gold coins (hard currency), gold coins
// bought for real money (checked with the store's billing), the EP boost, presents and the rewards of the achievements reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// The player's present box, and the achievements whose reward was given.
public partial class ServerPlayer
{
	public List<ServerPresent> presents = new List<ServerPresent>();
	public int lastPresentID;
	public List<int> rewardedAchievements = new List<int>();
}

// A present as the server keeps it: the sender (PresentSenderType), when it came (unix seconds), what it holds.
public class ServerPresent
{
	public string presentID;
	public int senderType;
	public long createTime;
	public List<ServerPresentItem> items = new List<ServerPresentItem>();
}

// One thing in a present: a RewardType and its count; sozaiType names the material of an RT_Sozai.
public class ServerPresentItem
{
	public int type;
	public int count;
	public int sozaiType;
}

public partial class GameServer
{
	// Gold coin prices of the shop's products (RequestPurchaseProduct). The shop's confirmations show the stamina restore for x5 gold;
	// expansions and the EP boost cost the same; silver coins come at 1000 a gold coin.
	public static readonly Dictionary<ProductType, int> ProductPrices = new Dictionary<ProductType, int>
	{
		{ ProductType.PT_SC5000, 5 },
		{ ProductType.PT_SC10000, 10 },
		{ ProductType.PT_SC25000, 25 },
		{ ProductType.PT_SC50000, 50 },
		{ ProductType.PT_SC150000, 150 },
		{ ProductType.PT_SC200000, 200 },
		{ ProductType.PT_ExpandMaskInventory, 5 },
		{ ProductType.PT_ExpandWeaponInventory, 5 },
		{ ProductType.PT_ExpandShieldInventory, 5 },
		{ ProductType.PT_ExpandIngredientInventory, 5 },
		{ ProductType.PT_RestoreStamina, 5 },
	};

	// Silver coins of each silver coin pack.
	public static readonly Dictionary<ProductType, int> SoftCurrencyPacks = new Dictionary<ProductType, int>
	{
		{ ProductType.PT_SC5000, 5000 },
		{ ProductType.PT_SC10000, 10000 },
		{ ProductType.PT_SC25000, 25000 },
		{ ProductType.PT_SC50000, 50000 },
		{ ProductType.PT_SC150000, 150000 },
		{ ProductType.PT_SC200000, 200000 },
	};

	// Gold coins of each pack sold for real money (purchaseProduct_Android).
	public static readonly Dictionary<ProductType, int> HardCurrencyPacks = new Dictionary<ProductType, int>
	{
		{ ProductType.PT_HC10, 10 },
		{ ProductType.PT_HC30, 30 },
		{ ProductType.PT_HC50, 50 },
		{ ProductType.PT_HC100, 100 },
		{ ProductType.PT_HC330, 330 },
		{ ProductType.PT_HC600, 600 },
		{ ProductType.PT_HC1300, 1300 },
	};

	// The EP boost: its price in gold coins and its time (ShopManager: 5 gold, 3600 seconds).
	public const int EPBoostPrice = 5;
	public const int EPBoostTime = 3600;

	// Inventory expansions (ShopButtonsPressed): +5 mask, weapon or shield slots, +25 material slots, none from 250 on.
	public const int MaxInventoryLimit = 250;

	// The achievements data the game ships: {"AT_x": {Name, Goal, Desc, Reward, RewardType}}.
	private static Hashtable achievementTable;

	// {"product_id", "player": CPlayer}: the product is paid in gold coins and given.
	private Hashtable RequestPurchaseProduct(ServerPlayer player, Hashtable prms)
	{
		ProductType product = (ProductType)int.Parse(prms["product_id"] as string);
		CPlayer data = player.cPlayer;
		int price;
		if (!ProductPrices.TryGetValue(product, out price))
			throw new ServerError("unknown_product");
		RegenerateEnergy(player);
		if (product == ProductType.PT_RestoreStamina && data.energy >= data.maxEnergy)
			throw new ServerError("energy_full");
		if ((product == ProductType.PT_ExpandMaskInventory && data.maxMaskLimit >= MaxInventoryLimit)
			|| (product == ProductType.PT_ExpandWeaponInventory && data.maxWeaponLimit >= MaxInventoryLimit)
			|| (product == ProductType.PT_ExpandShieldInventory && data.maxShieldLimit >= MaxInventoryLimit)
			|| (product == ProductType.PT_ExpandIngredientInventory && data.maxIngredientLimit >= MaxInventoryLimit))
			throw new ServerError("max_limit");
		PayHardCurrency(player, price);

		switch (product)
		{
		case ProductType.PT_ExpandMaskInventory:
			data.maxMaskLimit += 5;
			break;
		case ProductType.PT_ExpandWeaponInventory:
			data.maxWeaponLimit += 5;
			break;
		case ProductType.PT_ExpandShieldInventory:
			data.maxShieldLimit += 5;
			break;
		case ProductType.PT_ExpandIngredientInventory:
			data.maxIngredientLimit += 25;
			break;
		case ProductType.PT_RestoreStamina:
			data.energy = data.maxEnergy;
			data.lastEnergyTime = new DateTimeOffset(Now).ToUnixTimeSeconds();
			break;
		default:
			data.resource += SoftCurrencyPacks[product];
			break;
		}
		return PurchaseAnswer(player, product);
	}

	// Gold coins for real money: given only when the store's billing reports this player's purchase of the pack paid.
	private Hashtable purchaseProduct_Android(ServerPlayer player, Hashtable prms)
	{
		ProductType product = (ProductType)int.Parse(prms["product_id"] as string);
		int coins;
		if (!HardCurrencyPacks.TryGetValue(product, out coins))
			throw new ServerError("unknown_product");
		if (!StoreBilling.TakePayment(player.playerID, (int)product))
			throw new ServerError("not_paid");
		player.cPlayer.hardCurrency += coins;
		player.cPlayer.hardCurrencyPaid += coins;
		return PurchaseAnswer(player, product);
	}

	// Starts the EP boost, paid in gold coins; one at a time.
	private Hashtable SetEPBoostRemainingTime(ServerPlayer player, Hashtable prms)
	{
		CPlayer data = player.cPlayer;
		long now = new DateTimeOffset(Now).ToUnixTimeSeconds();
		if (data.lastBoostTime + data.boostTime > now)
			throw new ServerError("boost_active");
		PayHardCurrency(player, EPBoostPrice);
		data.boostPrice = EPBoostPrice;
		data.boostTime = EPBoostTime;
		data.lastBoostTime = now;
		Hashtable answer = new Hashtable();
		answer["player"] = PlayerRecord(player);
		return answer;
	}

	// The player record of an answer, its energy brought up to the server's clock (the client takes every field of it).
	private Hashtable PlayerRecord(ServerPlayer player)
	{
		RegenerateEnergy(player);
		return Record(player.cPlayer);
	}

	// Gold coins spent: the free ones (given) first, then the paid ones.
	private static void PayHardCurrency(ServerPlayer player, int price)
	{
		CPlayer data = player.cPlayer;
		if (data.hardCurrency < price)
			throw new ServerError("not_enough_hard_currency");
		int free = Math.Min(price, data.hardCurrencyFree);
		data.hardCurrencyFree -= free;
		data.hardCurrencyPaid -= price - free;
		data.hardCurrency -= price;
	}

	private Hashtable PurchaseAnswer(ServerPlayer player, ProductType product)
	{
		Hashtable answer = new Hashtable();
		answer["product_id"] = (int)product;
		answer["player"] = PlayerRecord(player);
		return answer;
	}

	// {"collected": "id,id", "player": CPlayer}: the contents of the presents (present_ids "id,id") are given and the presents removed.
	private Hashtable RequestCollectPresents(ServerPlayer player, Hashtable prms)
	{
		List<ServerPresent> taken = new List<ServerPresent>();
		foreach (string id in (prms["present_ids"] as string ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			ServerPresent present = player.presents.Find(p => p.presentID == id);
			if (present == null)
				throw new ServerError("present_not_found");
			if (!taken.Contains(present))
				taken.Add(present);
		}
		if (taken.Count == 0)
			throw new ServerError("present_not_found");
		List<string> collected = new List<string>();
		foreach (ServerPresent present in taken)
		{
			foreach (ServerPresentItem item in present.items)
				GiveReward(player, (RewardType)item.type, item.count, item.sozaiType);
			player.presents.Remove(present);
			collected.Add(present.presentID);
		}
		Hashtable answer = new Hashtable();
		answer["collected"] = string.Join(",", collected);
		answer["player"] = PlayerRecord(player);
		return answer;
	}

	// A present in the player's box.
	private static void AddPresent(ServerPlayer player, PresentSenderType sender, long createTime, params ServerPresentItem[] items)
	{
		ServerPresent present = new ServerPresent();
		player.lastPresentID++;
		present.presentID = player.lastPresentID.ToString();
		present.senderType = (int)sender;
		present.createTime = createTime;
		present.items.AddRange(items);
		player.presents.Add(present);
	}

	private static ServerPresentItem PresentItem(RewardType type, int count, int sozaiType = 0)
	{
		ServerPresentItem item = new ServerPresentItem();
		item.type = (int)type;
		item.count = count;
		item.sozaiType = sozaiType;
		return item;
	}

	// A new player finds a welcome present from the game in the box.
	private void SetUpNewPlayerPresents(ServerPlayer player)
	{
		AddPresent(player, PresentSenderType.PST_Sytem, new DateTimeOffset(Now).ToUnixTimeSeconds(),
			PresentItem(RewardType.RT_SoftCurrency, 1000), PresentItem(RewardType.RT_HardCurrency, 10),
			PresentItem(RewardType.RT_Sozai, 2, (int)SozaiType.ST_CRYSTAL1));
	}

	// GetPlayerData's shop part: "presents": [Present {presentID, senderPlayerID, createTime, inBoxPresents: [{type, count}]}].
	private void AddShopData(ServerPlayer player, Hashtable answer)
	{
		ArrayList presents = new ArrayList();
		foreach (ServerPresent present in player.presents)
		{
			Hashtable data = new Hashtable();
			data["presentID"] = present.presentID;
			data["senderPlayerID"] = present.senderType.ToString();
			data["createTime"] = present.createTime;
			ArrayList items = new ArrayList();
			foreach (ServerPresentItem item in present.items)
			{
				Hashtable entry = new Hashtable();
				entry["type"] = item.type;
				entry["count"] = item.count;
				items.Add(entry);
			}
			data["inBoxPresents"] = items;
			presents.Add(data);
		}
		answer["presents"] = presents;
	}

	// SendAchievement's answer: {"rewards": [{achievement, type, value}], "player": CPlayer}. Each stored counter that has reached its
	// goal in the achievements data gives that achievement's reward, once.
	private Hashtable RewardAchievements(ServerPlayer player)
	{
		if (achievementTable == null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", "jsonAchievements_Asset.json");
			achievementTable = (Hashtable)NGUIJson.jsonDecode(File.ReadAllText(file));
		}
		ArrayList rewards = new ArrayList();
		foreach (string entry in (player.cPlayer.achievements ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] values = entry.Split(',');
			int achievement = int.Parse(values[0]);
			Hashtable description = achievementTable[((AchievementType)achievement).ToString()] as Hashtable;
			if (description == null || player.rewardedAchievements.Contains(achievement) || int.Parse(values[1]) < int.Parse((string)description["Goal"]))
				continue;
			RewardType type = (RewardType)int.Parse((string)description["RewardType"]);
			int value = int.Parse((string)description["Reward"]);
			GiveReward(player, type, value, 0);
			player.rewardedAchievements.Add(achievement);
			Hashtable reward = new Hashtable();
			reward["achievement"] = achievement;
			reward["type"] = (int)type;
			reward["value"] = value;
			rewards.Add(reward);
		}
		Hashtable answer = new Hashtable();
		answer["rewards"] = rewards;
		answer["player"] = PlayerRecord(player);
		return answer;
	}

	// Gives a present's or an achievement's reward.
	private static void GiveReward(ServerPlayer player, RewardType type, int count, int sozaiType)
	{
		CPlayer data = player.cPlayer;
		switch (type)
		{
		case RewardType.RT_SoftCurrency:
			data.resource += count;
			break;
		case RewardType.RT_HardCurrency:
			data.hardCurrency += count;
			data.hardCurrencyFree += count;
			break;
		case RewardType.RT_Sozai:
			data.ingredients = AddToIngredients(data.ingredients, sozaiType, count);
			break;
		case RewardType.RT_ArenaTicket:
			data.arenaTicket += count;
			break;
		case RewardType.RT_FriendPoint:
			data.friendPoint += count;
			break;
		default:
			throw new ServerError("unknown_reward");
		}
	}

	// The materials text "type,count|type,count" with count more of that material.
	private static string AddToIngredients(string ingredients, int sozaiType, int count)
	{
		SortedDictionary<int, int> counts = new SortedDictionary<int, int>();
		foreach (string entry in (ingredients ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] values = entry.Split(',');
			counts[int.Parse(values[0])] = int.Parse(values[1]);
		}
		int current;
		counts.TryGetValue(sozaiType, out current);
		counts[sozaiType] = current + count;
		List<string> entries = new List<string>();
		foreach (KeyValuePair<int, int> pair in counts)
			entries.Add(pair.Key + "," + pair.Value);
		return string.Join("|", entries);
	}
}
