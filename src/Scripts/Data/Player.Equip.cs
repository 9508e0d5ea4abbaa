using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The equip party, fuse mask and list and sell requests, and the team's leader.
	public partial class Player
	{
		#region Equip party
		// The unitID of the team's leader.
		public string GetLeaderUnit()
		{
			return cPlayer.leader;
		}

		public void SetLeaderUnit(string unitID)
		{
			cPlayer.leader = unitID;
		}

		public void RequestSetLeader(string unitID)
		{
			wwwRequest.PushRequestToQueue(OnSetLeader, Methods.RequestSetLeader, true, new CParam("unit_id", unitID));
		}

		// slot: 1 mask, 2 weapon, 3 shield. The equip party screen applies the item when the server has kept it.
		public void SetUnitEquipment(string unitID, string equipmentID, int slot)
		{
			wwwRequest.PushRequestToQueue(OnSetUnitEquipment, Methods.SetUnitEquipment, true,
				new CParam("unit_id", unitID), new CParam("equipment_id", equipmentID), new CParam("slot", slot));
		}

		// A mask used up by a fuse leaves the inventory (the server removed it with the fuse).
		public void RemoveEquipment(string equipmentID)
		{
			equipments.Remove(GetEquipment(equipmentID));
		}

		private void OnSetLeader(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			SetLeaderUnit(json["leader"].ToString());
		}

		private void OnSetUnitEquipment(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			Hashtable data = (Hashtable)json["unit"];
			foreach (Unit unit in teamUnits)
			{
				if (unit.cUnit.unitID == data["unitID"].ToString())
				{
					ReadFields(unit.cUnit, data);
				}
			}
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetUnitEquipments();
		}
		#endregion

		#region Fuse mask
		// The ingredient mask gives its skill levels to the source mask: one try per level, each by the odds of the source's rarity.
		public void RequestComposeMask(string sourceID, string ingredientID)
		{
			wwwRequest.PushRequestToQueue(OnComposeMask, Methods.RequestComposeMask, true,
				new CParam("source_id", sourceID), new CParam("ingredient_id", ingredientID));
		}

		private void OnComposeMask(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			cPlayer.resource = System.Convert.ToInt32(json["resource"]);
			Hashtable data = (Hashtable)json["equipment"];
			Equipment source = GetEquipment(data["equipmentID"].ToString());
			ReadFields(source.cEquipment, data);
			source.UpdateParams();

			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			FuseMaskMenu_Manager fuseMaskMenu = GameObject.Find("FuseMaskMenu_Manager").GetComponent<FuseMaskMenu_Manager>();
			fuseMaskMenu.ProceedTFuseMaskProcess((ArrayList)json["results"]);
			fuseMaskMenu.UpdateSkillLevelAfterFuseProccess(source.cEquipment.equipmentID, source.cEquipment.skillLevel);
		}
		#endregion

		#region List and sell
		// equipmentIDs: "id,id,..."; the list and sell screen removes the items when the server has paid them.
		public void SellEquipments(string equipmentIDs)
		{
			wwwRequest.PushRequestToQueue(OnSellEquipments, Methods.SellEquipments, true, new CParam("equipment_ids", equipmentIDs));
		}

		public void RequestSellIngredients(SozaiType type, int count)
		{
			wwwRequest.PushRequestToQueue(OnSellIngredients, Methods.RequestSellIngredients, true,
				new CParam("type", (int)type), new CParam("count", count));
		}

		private void OnSellEquipments(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			cPlayer.resource = System.Convert.ToInt32(json["resource"]);
			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>().RemoveSoldItems();
		}

		private void OnSellIngredients(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			cPlayer.resource = System.Convert.ToInt32(json["resource"]);
			cPlayer.ingredients = json["ingredients"].ToString();
			SozaiType type = (SozaiType)System.Convert.ToInt32(json["type"]);
			int remaining = System.Convert.ToInt32(json["count"]);
			// The screens hold this material's object: its count changes in place.
			GetIngrediant(type).count = remaining;

			GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdateCurrencyLabels();
			GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>().UpdateListAndSellMaterialGrid(type, remaining);
		}
		#endregion
	}
}
