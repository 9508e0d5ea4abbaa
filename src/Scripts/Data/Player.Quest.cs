using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The quest's part: the maps (Resources/BaseMaps.json, the table the server reads too), the helper chosen for a battle,
	// starting a map's battle, its reward roulette and the end of the battle.
	public partial class Player
	{
		// The helper (friend or random player) chosen on the ally list for the next battle.
		public PlayerShortDesc lastSelectedFriend;

		private ArrayList baseMaps;
		private Hashtable baseMapsByID = new Hashtable();
		private ArrayList randomPlayersArray = new ArrayList();

		#region Maps
		// Every map in the order they open, as World.MapData counts them (world, area, element, map).
		public ArrayList GetBaseMaps()
		{
			if (baseMaps == null)
			{
				baseMaps = new ArrayList();
				TextAsset baseMapTable = (TextAsset)Resources.Load("BaseMaps");
				foreach (Hashtable data in (ArrayList)NGUIJson.jsonDecode(baseMapTable.text))
				{
					CBaseMap baseMap = new CBaseMap();
					ReadFields(baseMap, data);
					baseMaps.Add(baseMap);
					baseMapsByID[baseMap.mapID] = baseMap;
				}
			}
			return baseMaps;
		}

		// The map of that "world,area,element,map" ID, or null.
		public CBaseMap GetBaseMap(string mapID)
		{
			GetBaseMaps();
			return (CBaseMap)baseMapsByID[mapID];
		}

		public CBaseMap GetCBaseMap(string mapID)
		{
			return GetBaseMap(mapID);
		}

		// The latest map opened to the player: the maps before it are cleared.
		public CBaseMap GetLastMap()
		{
			return GetBaseMap(cPlayer.lastMapID);
		}

		// Makes that map the current one, with its rewards and its bonus recipe.
		public Map SetMap(CBaseMap cBaseMap)
		{
			currentMap.cBaseMap = cBaseMap;
			currentMap.ParseRewardData(cBaseMap.rewards);
			currentMap.ParseRecipeData(cBaseMap.recipes);
			return currentMap;
		}

		public Battle getCurrentBattle()
		{
			return currentMap.GetBattle();
		}

		public BattleType GetBattleType()
		{
			return bPressedQUESTorPVP;
		}
		#endregion

		#region Allies
		// {"allies": [PlayerShortDesc]}: kept in the file "friendsList", which the ally list reads, then shown.
		public void RequestGetRandomAllies()
		{
			wwwRequest.PushRequestToQueue(OnRequestGetRandomAllies, Methods.RequestGetRandomAllies, false);
		}

		private void OnRequestGetRandomAllies(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ArrayList allies = (ArrayList)json["allies"];
			Tools.General.WriteFile("friendsList", NGUIJson.jsonEncode(allies), false);
			if (Application.loadedLevelName == "HomeMenu")
			{
				ClearRandomPlayersArray();
				GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().PopulateFriendsList(allies);
			}
		}

		public void AddRandomPlayersArray(PlayerShortDesc playerDesc)
		{
			randomPlayersArray.Add(playerDesc);
		}

		public void ClearRandomPlayersArray()
		{
			randomPlayersArray.Clear();
		}

		public ArrayList GetRandomPlayersArray()
		{
			return randomPlayersArray;
		}
		#endregion

		#region Battle
		// The server takes the map's energy and answers the battle: {"waves": [[WaveEnemy]], "roulette": the map's 8 slices,
		// "indicator": the slice the wheel stops at, "energy", "lastEnergyTime"}; then the map's battle level is loaded.
		public void InitiliaseMap(string mapID, string friendID)
		{
			wwwRequest.PushRequestToQueue(OnInitiliaseMap, Methods.InitiliaseMap, true, new CParam("map_id", mapID), new CParam("friend_id", friendID));
		}

		private void OnInitiliaseMap(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				// Refused (a locked map, too little energy): the server's energy stands and the quest screen stays.
				GetActionPointFromServer();
				NGUITools.Destroy(GameObject.Find("LoadingPanel(Clone)"));
				return;
			}
			cPlayer.energy = System.Convert.ToInt32(json["energy"]);
			cPlayer.lastEnergyTime = System.Convert.ToInt64(json["lastEnergyTime"]);

			Battle battle = new Battle();
			foreach (ArrayList waveData in (ArrayList)json["waves"])
			{
				Wave wave = new Wave();
				foreach (Hashtable enemyData in waveData)
				{
					WaveEnemy waveEnemy = new WaveEnemy();
					ReadFields(waveEnemy, enemyData);
					wave.AddWaveEnemy(waveEnemy);
				}
				battle.AddWave(wave);
			}
			currentMap.SetBattle(battle);
			currentMap.roulette.PopulateSlices(json["roulette"].ToString());
			currentMap.indicator = System.Convert.ToInt32(json["indicator"]);
			LoadBattleLevel();
		}

		// The first battle's tutorial, on the first map without the server: Battle_Spawner builds its wave, the roulette shows the
		// map's slices, and Finish_Tutorial1_Battle brings the player home with nothing taken or given.
		private void StartTutorialBattle()
		{
			bPressedQUESTorPVP = BattleType.BT_Quest;
			Map map = SetMap((CBaseMap)GetBaseMaps()[0]);
			map.SetBattle(new Battle());
			map.roulette.PopulateSlices(map.cBaseMap.roulette);
			LoadBattleLevel();
		}

		// Each world and area of the quest has its battle level ("Battle_<world>_<area>", build indices 6 to 17);
		// an arena battle has the plain "Battle" level.
		private void LoadBattleLevel()
		{
			if (bPressedQUESTorPVP == BattleType.BT_Arena)
			{
				Application.LoadLevel("Battle");
			}
			else
			{
				Application.LoadLevel("Battle_" + currentMap.cBaseMap.world + "_" + currentMap.cBaseMap.area);
			}
		}

		// The respin of the reward roulette: {"indicator": the new slice}; the wheel spins to it.
		public void RequestSpinBattleRoulette(string mapID)
		{
			wwwRequest.PushRequestToQueue(OnRequestSpinBattleRoulette, Methods.RequestSpinBattleRoulette, true, new CParam("map_id", mapID));
		}

		private void OnRequestSpinBattleRoulette(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			currentMap.indicator = System.Convert.ToInt32(json["indicator"]);
			Manager_Battle manager = GameObject.Find("Manager").GetComponent<Manager_Battle>();
			Rulet_Pressed wheel = manager.Container_Rulet.transform.FindChild("Anchor_Right/Rulet/Rulet").GetComponent<Rulet_Pressed>();
			wheel.SpinRulet(currentMap.indicator);
		}

		// Collects the won battle: the server gives the roulette's ingredients, the map's currency, experience and recipe and
		// opens the next map; it answers the player's data as GetPlayerData does, which is read in again and brings the player home.
		public void Send_EndBattle(string mapID, string stars)
		{
			wwwRequest.PushRequestToQueue(OnSend_EndBattle, Methods.Send_EndBattle, true, new CParam("map_id", mapID), new CParam("stars", stars));
		}

		private void OnSend_EndBattle(string jsonData)
		{
			if (DecodeAnswer(jsonData) == null)
			{
				Application.LoadLevel("HomeMenu");
				return;
			}
			OnGetPlayerData(jsonData);
		}
		#endregion
	}
}
