// Stand-in for the game server's battle requests: the paid continue of a lost battle and the debug tool's unlocks.
using System.Collections;
using System.Collections.Generic;

public partial class GameServer
{
	// Hard currency for bringing the fallen team back into a lost battle.
	public const int PaidContinuePrice = 5;

	// Soft and hard currency that the debug tool's "unlimited resource" sets.
	private const int UnlimitedCurrency = 9999999;

	// Continues the lost battle: takes PaidContinuePrice hard currency. {hardCurrency, hardCurrencyFree, hardCurrencyPaid}
	private Hashtable RequestPaidContinueQuest(ServerPlayer player, Hashtable prms)
	{
		if (player.battleMapID == null)
			throw new ServerError("no_battle");
		PayHardCurrency(player, PaidContinuePrice);
		return HardCurrencyRecord(player);
	}

	// The debug tool (DebugTool_Pressed): type 1 opens every map, 2 gives every recipe, 3 raises every mask skill to its
	// top level, 4 sets both currencies to UnlimitedCurrency.
	// {"player": CPlayer, "recipes": [the CRecipe given], "equipments": [the CEquipment changed]}
	private Hashtable RequestUnlock(ServerPlayer player, Hashtable prms)
	{
		ArrayList recipes = new ArrayList();
		ArrayList equipments = new ArrayList();
		switch (prms["type"] as string)
		{
		case "1":
			List<CBaseMap> maps = BaseMaps();
			player.cPlayer.lastMapID = maps[maps.Count - 1].mapID;
			break;
		case "2":
			for (int id = 1; BaseEquipment(id) != null; id++)
			{
				if (player.recipes.Exists(r => r.baseEquipmentID == id))
					continue;
				CRecipe recipe = new CRecipe();
				recipe.playerID = player.playerID;
				recipe.baseEquipmentID = id;
				player.recipes.Add(recipe);
				recipes.Add(Record(recipe));
			}
			break;
		case "3":
			foreach (CEquipment equipment in player.equipments)
			{
				if (equipment.equipmentType == (int)EquipmentType.ET_MASK && equipment.baseSkillID > 0 && equipment.skillLevel < 10)
				{
					equipment.skillLevel = 10;
					equipments.Add(Record(equipment));
				}
			}
			break;
		case "4":
			player.cPlayer.resource = UnlimitedCurrency;
			player.cPlayer.hardCurrencyFree += UnlimitedCurrency - player.cPlayer.hardCurrency;
			player.cPlayer.hardCurrency = UnlimitedCurrency;
			break;
		default:
			throw new ServerError("invalid_unlock");
		}
		Hashtable answer = new Hashtable();
		answer["player"] = Record(player.cPlayer);
		answer["recipes"] = recipes;
		answer["equipments"] = equipments;
		return answer;
	}
}
