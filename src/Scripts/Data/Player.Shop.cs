using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The shop (purchases with gold coins, gold coins for real money, the EP boost), the present box and the achievement rewards.
	public partial class Player
	{
		private ArrayList presents = new ArrayList();
		private bool isEPBoostActive;

		#region Shop
		// Paid in gold coins (hard currency) on the server: silver coin packs, inventory expansions, stamina restore.
		public void RequestPurchaseProduct(ProductType product)
		{
			wwwRequest.PushRequestToQueue(OnPurchaseProduct, Methods.RequestPurchaseProduct, true, new CParam("product_id", (int)product));
		}

		// Gold coins for real money: the store's billing is checked by the server, which gives the coins of a paid purchase only.
		public void purchaseProduct_Android(int productID)
		{
			wwwRequest.PushRequestToQueue(OnPurchaseProduct_Android, Methods.purchaseProduct_Android, true, new CParam("product_id", productID));
		}

		// The EP boost (Button_Yes_Boost), paid in gold coins: the server starts its time.
		public void SetEPBoostRemainingTime()
		{
			wwwRequest.PushRequestToQueue(OnSetEPBoostRemainingTime, Methods.SetEPBoostRemainingTime, true);
		}

		// Seconds left of the EP boost bought last (0 when none runs).
		public int getEPBoostRemainingTime()
		{
			if (!isEPBoostActive)
			{
				return 0;
			}
			return (int)System.Math.Max(0, cPlayer.lastBoostTime + cPlayer.boostTime - ShopUnixTime());
		}

		public void SetisEPBoostActive(bool active)
		{
			isEPBoostActive = active;
		}

		// The EP boost bought runs from the server's lastBoostTime for boostTime seconds.
		public void BoostExp()
		{
			SetisEPBoostActive(cPlayer.lastBoostTime + cPlayer.boostTime > ShopUnixTime());
		}

		private static long ShopUnixTime()
		{
			return (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
		}

		// Energy full: the home header shows it and its regeneration timer stops.
		public void FullActionPoint()
		{
			cPlayer.energy = cPlayer.maxEnergy;
			MainMenu_Controller home = HomeMenuController();
			if (home != null)
			{
				home.RefreshTimers();
			}
		}

		private void OnPurchaseProduct(string jsonData)
		{
			Hashtable json = ReadPurchaseAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			if (System.Convert.ToInt32(json["product_id"]) == (int)ProductType.PT_RestoreStamina)
			{
				FullActionPoint();
			}
			ShowPurchaseResult("PURCHASE COMPLETED!", "YOUR PURCHASE WAS SUCCESSFUL.");
		}

		private void OnPurchaseProduct_Android(string jsonData)
		{
			if (Application.loadedLevelName == "HomeMenu")
			{
				NGUITools.Destroy(GameObject.Find("PanelLoading(Clone)"));
			}
			if (ReadPurchaseAnswer(jsonData) != null)
			{
				ShowPurchaseResult("PURCHASE COMPLETED!", "YOUR PURCHASE WAS SUCCESSFUL.");
			}
		}

		private void OnSetEPBoostRemainingTime(string jsonData)
		{
			if (ReadPurchaseAnswer(jsonData) == null)
			{
				return;
			}
			BoostExp();
			ShowPurchaseResult("PURCHASE COMPLETED!", "YOUR EP BOOST IS STARTED!");
		}

		// The purchase's answer: the player's changed figures are taken and shown in the header, or its error is shown (null).
		private Hashtable ReadPurchaseAnswer(string jsonData)
		{
			Hashtable json = NGUIJson.jsonDecode(jsonData) as Hashtable;
			if (json == null || json["error"].ToString() != string.Empty)
			{
				Tools.General.DebugLog("Server answer: " + jsonData);
				string reason = json == null ? string.Empty : json["error"].ToString();
				switch (reason)
				{
				case "not_enough_hard_currency":
					ShowPurchaseResult("PURCHASE ERROR", "YOU DON'T HAVE ENOUGH GOLD COINS");
					break;
				case "max_limit":
					ShowPurchaseResult("MAX LIMIT REACHED", "THE INVENTORY HAS REACHED\nTO MAX LIMIT");
					break;
				case "energy_full":
					ShowPurchaseResult("PURCHASE ERROR", "YOUR STAMINA IS ALREADY FULL");
					break;
				case "boost_active":
					ShowPurchaseResult("PURCHASE ERROR", "YOUR EP BOOST IS STILL ACTIVE");
					break;
				default:
					ShowPurchaseResult("PURCHASE ERROR", "THE PURCHASE WAS NOT COMPLETED.");
					break;
				}
				return null;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			UpdateHomeCurrencies();
			return json;
		}

		// The result box answers the screen that asked for the purchase (the shop's last selected button).
		private void ShowPurchaseResult(string caption, string message)
		{
			if (Application.loadedLevelName != "HomeMenu")
			{
				return;
			}
			GameObject target = GameObject.Find("Shop_Manager").GetComponent<ShopTabManager>().lastSelectedShopButton;
			GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox(caption, message, MessageButtons.MB_OK, target, "OK");
		}

		// The home screen's controller while the home level is loaded, else null.
		private MainMenu_Controller HomeMenuController()
		{
			if (Application.loadedLevelName != "HomeMenu")
			{
				return null;
			}
			return GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		}

		private void UpdateHomeCurrencies()
		{
			MainMenu_Controller home = HomeMenuController();
			if (home != null)
			{
				home.UpdateCurrencyLabels();
			}
		}
		#endregion

		#region Presents
		public ArrayList GetPresents()
		{
			return presents;
		}

		// Collects the presents of the list (one, or all of the box): the server gives their contents and removes them.
		public void RequestCollectPresents(ArrayList presentsTaken)
		{
			string ids = string.Empty;
			foreach (Present present in presentsTaken)
			{
				ids += (ids == string.Empty ? string.Empty : ",") + present.presentID;
			}
			bool bSinglePresent = presentsTaken.Count == 1;
			wwwRequest.PushRequestToQueue(delegate(string jsonData) { OnCollectPresents(jsonData, bSinglePresent); },
				Methods.RequestCollectPresents, true, new CParam("present_ids", ids));
		}

		private void OnCollectPresents(string jsonData, bool bSinglePresent)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			ingredients = new Ingredients(cPlayer.ingredients);
			UpdateHomeCurrencies();
			if (bSinglePresent && Application.loadedLevelName == "HomeMenu")
			{
				GameObject.Find("PresentBox_Manager").GetComponent<PresentBox_Manager>().PresentCollected();
			}
		}

		// The presents and the EP boost of the GetPlayerData answer.
		private void ReadShopData(Hashtable json)
		{
			presents.Clear();
			foreach (Hashtable data in (ArrayList)json["presents"])
			{
				Present present = new Present();
				ReadFields(present, data);
				foreach (Hashtable item in (ArrayList)data["inBoxPresents"])
				{
					InBoxPresent boxPresent = new InBoxPresent();
					ReadFields(boxPresent, item);
					present.inBoxPresents.Add(boxPresent);
				}
				presents.Add(present);
			}
			BoostExp();
		}
		#endregion

		#region Achievements
		// The answer of AchievementManager.SendAchievement: the rewards of the achievements reached are in the player's figures.
		public void ReadAchievementRewards(Hashtable json)
		{
			ReadFields(cPlayer, (Hashtable)json["player"]);
			ingredients = new Ingredients(cPlayer.ingredients);
			UpdateHomeCurrencies();
		}
		#endregion
	}
}
