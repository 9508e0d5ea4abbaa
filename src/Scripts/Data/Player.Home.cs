using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The home screen's part: the energy (action point) timer, the news, the transfer code and the device's platform services.
	public partial class Player
	{
		// MainMenu_Controller asks the friends list once per run.
		public bool friendsRequestedOnce;

		private int apRemainingTime;
		private float apRemainingTimeSetAt;
		private bool bGameCenterStarted;
		private ArrayList newsList = new ArrayList();

		public bool isiPhone
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer; }
		}

		#region Energy
		// Seconds left until the next energy point: the last known remaining time less the game time gone since it was set.
		// 0 or less when it ran out (or is not known yet): then the server is asked.
		public int GetRemainingTimesDifference()
		{
			return apRemainingTime - (int)(Time.time - apRemainingTimeSetAt);
		}

		public void SetApRemainingtime(int seconds)
		{
			apRemainingTime = seconds;
			apRemainingTimeSetAt = Time.time;
		}

		public int GetAPRemainingTime()
		{
			return Mathf.Max(0, GetRemainingTimesDifference());
		}

		// The server's energy (regenerated on its clock) and the seconds to its next point; the home header then restarts its timer.
		public void GetActionPointFromServer()
		{
			wwwRequest.PushRequestToQueue(OnGetActionPointFromServer, Methods.GetActionPointFromServer, true);
		}

		private void OnGetActionPointFromServer(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			cPlayer.energy = System.Convert.ToInt32(json["energy"]);
			cPlayer.maxEnergy = System.Convert.ToInt32(json["maxEnergy"]);
			cPlayer.lastEnergyTime = System.Convert.ToInt64(json["lastEnergyTime"]);
			SetApRemainingtime(System.Convert.ToInt32(json["remaining_time"]));
			if (Application.loadedLevelName == "HomeMenu")
			{
				GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StartAPTimer();
			}
		}
		#endregion

		#region Options
		public void RequestTransferCode()
		{
			wwwRequest.PushRequestToQueue(OnRequestTransferCode, Methods.RequestTransferCode, true);
		}

		private void OnRequestTransferCode(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			GameObject.Find("OptionsMenu_Manager").GetComponent<OptionsMenu_Manager>().SetGeneretedKeyLabel(json["transfer_code"].ToString(), json["expire_time"].ToString());
		}

		public ArrayList GetNewsList()
		{
			return newsList;
		}

		// The news of the GetPlayerData answer: [{date, title, desc, type}].
		private void ReadHomeData(Hashtable json)
		{
			newsList.Clear();
			ArrayList news = json["news"] as ArrayList;
			if (news == null)
			{
				return;
			}
			foreach (Hashtable data in news)
			{
				News item = new News();
				ReadFields(item, data);
				newsList.Add(item);
			}
		}
		#endregion

		#region Platform
		// Game Center exists on iOS only: the player is signed in to it once per run.
		public void InitGameCenter()
		{
			if (!isiPhone || bGameCenterStarted)
			{
				return;
			}
			bGameCenterStarted = true;
			Tools.General.DebugLog("Game Center started for " + cPlayer.userName);
		}
		#endregion
	}
}
