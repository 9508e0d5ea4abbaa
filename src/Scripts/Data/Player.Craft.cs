using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The craft requests: the player's recipes, crafting masks, weapons and shields, completing or buying for them, the skill roulette.
	public partial class Player
	{
		#region Craft
		// The masks, weapons or shields of that type that the player holds, crafts in progress too.
		public int GetEquipmentCount(EquipmentType type)
		{
			int count = 0;
			foreach (Equipment equipment in equipments)
			{
				if (equipment.cEquipment.equipmentType == (int)type)
				{
					count++;
				}
			}
			return count;
		}

		// Crafts the equipment of that base from its recipe: the server takes the ingredients and the craft price.
		public void Send_CraftNewEquipment(int baseEquipmentID)
		{
			wwwRequest.PushRequestToQueue(OnCraftNewEquipment, Methods.Send_CraftNewEquipment, true, new CParam("base_equipment_id", baseEquipmentID));
		}

		// Completes a craft now for hard currency.
		public void RequestCompleteCraftImmediately(string equipmentID)
		{
			wwwRequest.PushRequestToQueue(OnCompleteCraftImmediately, Methods.RequestCompleteCraftImmediately, true, new CParam("equipment_id", equipmentID));
		}

		// Buys count materials of that type for hard currency.
		public void RequestBuyIngredient(SozaiType type, int count)
		{
			wwwRequest.PushRequestToQueue(OnBuyIngredient, Methods.RequestBuyIngredient, true, new CParam("type", (int)type), new CParam("count", count));
		}

		// Spins a crafted equipment's skill roulette again for hard currency: more arrows, a new landing spot.
		public void RequestSpinEquipmentRoulette(string equipmentID)
		{
			wwwRequest.PushRequestToQueue(OnSpinEquipmentRoulette, Methods.RequestSpinEquipmentRoulette, true, new CParam("equipment_id", equipmentID));
		}

		// Gives a crafted equipment the skill won on its roulette (0: none); the equipment is then the player's to use
		// (at once, for the craft screen that goes on with it; the server's answer confirms it).
		public void RequestSetEquipmentSkill(string equipmentID, int skillSubType)
		{
			Equipment equipment = GetEquipment(equipmentID);
			equipment.cEquipment.baseSkillID = skillSubType;
			equipment.cEquipment.skillLevel = skillSubType > 0 ? 1 : 0;
			equipment.cEquipment.isAvailable = 1;
			equipment.skill = CreateEquipment(equipment.cEquipment).skill;
			wwwRequest.PushRequestToQueue(OnSetEquipmentSkill, Methods.RequestSetEquipmentSkill, true,
				new CParam("equipment_id", equipmentID), new CParam("skill_sub_type", skillSubType));
		}

		// From the player data: the recipes join the equipment list (as the craft screen reads them), the crafts in progress their lines.
		private void ReadCraftData(Hashtable json)
		{
			foreach (Hashtable data in (ArrayList)json["recipes"])
			{
				Recipe recipe = new Recipe();
				ReadFields(recipe.cRecipe, data);
				recipe.targetEquipment = GetBaseEquipment(recipe.cRecipe.baseEquipmentID);
				recipe.cBaseEquipment = recipe.targetEquipment;
				recipe.cEquipment.playerID = recipe.cRecipe.playerID;
				recipe.cEquipment.equipmentID = "recipe" + recipe.cRecipe.baseEquipmentID;
				recipe.cEquipment.baseEquipmentID = recipe.cRecipe.baseEquipmentID;
				recipe.cEquipment.equipmentType = (int)EquipmentType.ET_RECIPE;
				recipe.bFilled = true;
				recipe.SetRecipe(recipe.targetEquipment.recipe);
				equipments.Add(recipe);
			}
			craftingManager.GetComponent<CraftingManager>().LoadCraftingItems(equipments, cPlayer.loginTime);
		}

		private void OnCraftNewEquipment(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			ingredients = new Ingredients(cPlayer.ingredients);
			CEquipment cEquipment = new CEquipment();
			ReadFields(cEquipment, (Hashtable)json["equipment"]);
			Equipment equipment = CreateEquipment(cEquipment);
			equipments.Add(equipment);
			craftingManager.GetComponent<CraftingManager>().AddCraftingItem(equipment);

			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			CraftEquipmentMenu_Manager craftMenu = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>();
			if (cEquipment.equipmentType == (int)EquipmentType.ET_MASK)
			{
				craftMenu.InitCraftMaskItems();
			}
			else
			{
				craftMenu.InitCraftWeaponAndShieldItems();
			}
		}

		private void OnCompleteCraftImmediately(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>().On_ServerCallback_CompleteImmediately(json["equipmentID"].ToString());
		}

		private void OnBuyIngredient(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			ingredients = new Ingredients(cPlayer.ingredients);
			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			CraftEquipmentMenu_Manager craftMenu = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>();
			if (System.Convert.ToInt32(json["type"]) <= 40)
			{
				craftMenu.UpdateSelectedMaskRecipe();
			}
			else
			{
				craftMenu.UpdateSelectedWeaponAndShieldRecipe();
			}
		}

		private void OnSpinEquipmentRoulette(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			Hashtable data = (Hashtable)json["equipment"];
			CEquipment cEquipment = GetEquipment(data["equipmentID"].ToString()).cEquipment;
			ReadFields(cEquipment, data);
			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftRolette_Manager>().On_ServerCallback_Respin(
				int.Parse(cEquipment.equipmentID), cEquipment.indicator, cEquipment.indicatorCount);
		}

		// The server's record of the equipment; it joins the equip party's lists.
		private void OnSetEquipmentSkill(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			Hashtable data = (Hashtable)json["equipment"];
			Equipment equipment = GetEquipment(data["equipmentID"].ToString());
			ReadFields(equipment.cEquipment, data);
			equipment.skill = CreateEquipment(equipment.cEquipment).skill;
			equipment.UpdateParams();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().UpdateEquipmentScrollView(equipment);
		}
		#endregion
	}
}
