/*
 * Runs the battle and quest screens: it fades between the battle, quest and main-menu panels,
 * builds the quest map grid from the player's base maps, and starts a map when one is chosen.
 * Entering the quest panel waits 0.3 s, past the 0.2 s fade, before SetMaps clears and rebuilds
 * the grid of tiers and maps. LoadMap checks energy and the lock flag set by SetMaps, spends
 * energy, updates achievements and the energy timer, and then asks the player to start the map.
 * Panel swaps use a fade-out, wait, fade-in sequence built on the shared enablePanel and
 * disablePanel slots.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class Battle_Controller : MonoBehaviour {

	public GameObject panel_Battle;
	public GameObject panel_MainMenu;
	public GameObject panel_BattleQuest;
	private GameObject enablePanel;
	private GameObject disablePanel;
	public GameObject preFab_Map;
	public GameObject preFap_Tier;
	public GameObject grid_Map;
	public GameObject messageBoxResult;
	
	/// <summary>
	/// worldID and areaID come from the base-map IDs in SetMaps; tierID and mapID are rewritten for
	/// each map built there.
	/// </summary>
	private string worldID;
	private string areaID;
	private string tierID;
	private string mapID;
	private Player player;
	private Timers timers;

	private bool isApTimerAvailable = false;
	
	// Use this for initialization
	void Start () {

		// targetFrameRate applies to the whole application, not only this screen.
		Application.targetFrameRate = 60;
		player = GameObject.Find("Player").GetComponent<Player>();
		timers = GameObject.Find("Timers").GetComponent<Timers>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Sets the maps.
	/// </summary>
	private void SetMaps(){

		//CLEARING MAP--->


		Transform[] children =  grid_Map.GetComponentsInChildren<Transform>();
		
		// GetComponentsInChildren includes the grid's own Transform at index 0, so that entry is
		// skipped. Children are detached before Destroy because Destroy only takes effect at the
		// end of the frame, and the Reposition at the end of this method would otherwise still lay
		// them out.
		for(int i = 0; i < children.Length ; i++){
			if(i != 0){
				children[i].parent = null;
				Destroy(children[i].gameObject);
			}
		}
		//DONE

		ArrayList baseMaps = new ArrayList();
		baseMaps = player.GetBaseMaps();

		ArrayList tempMapArray = new ArrayList();
		ArrayList tierArray = new ArrayList();


		//TIER PART
		for(int i = 0; i < baseMaps.Count; i++){

			// Base-map IDs take the form "world,area,tier,map". This pass records each distinct
			// tier once, with a zero counter; worldID and areaID keep the values from the last new
			// tier seen, and every rebuilt ID uses them.
			CBaseMap baseMap = (CBaseMap) baseMaps[i];
			string[] words = baseMap.mapID.ToString().Split(',');

			if(tempMapArray.Contains(words[2])){
				continue;
			}

			tempMapArray.Add(words[2]);
			tierArray.Add(0);
			worldID = words[0];
			areaID = words[1];
		}

		for(int i = 0; i < baseMaps.Count; i++){
			
			CBaseMap baseMap = (CBaseMap) baseMaps[i];
			string[] words = baseMap.mapID.ToString().Split(',');

			// Counts maps per tier by indexing tierArray with the tier number minus one, so tier
			// numbers must run from 1 to N with no gaps. For example, IDs 1,1,1,1 / 1,1,1,2 /
			// 1,1,2,1 give tierArray [2, 1].
			int correspondingElement = int.Parse(words[2]);
			int tempMap = (int) tierArray[correspondingElement-1];
			tierArray[correspondingElement-1] = tempMap + 1;
		}


		//ADDING STUFF TO THE GRID
		int mapCounter = 0;
		// per one tier
		for(int i = 0; i < tempMapArray.Count; i++){

			// create tier Prefab
			GameObject currentTierMapHolder = Instantiate(preFap_Tier, grid_Map.transform.position, Quaternion.identity) as GameObject;
			currentTierMapHolder.transform.parent = grid_Map.transform;
			currentTierMapHolder.transform.localScale = new Vector3(2, 2, 1);

			// Tier and map numbers are regenerated as 1-based counts and each base map is looked
			// up by an ID rebuilt from them, so within a tier the map numbers must also run from 1
			// to the tier's count.
			tierID = (i+1).ToString();

			//Check if we can play the maps of this tier
			int totalPlayedMapCountOfPreviousTier = 0;
			bool isPlayable = false;
			// The first tier takes the unlocked branch further down. A later tier unlocks when the
			// played count for the previous tier reaches that tier's map count; i is passed
			// because it equals the previous tier's 1-based number.
			if(i >= 1){
				totalPlayedMapCountOfPreviousTier = GetPlayedPlayerMapsGivenTier(i);
				if(totalPlayedMapCountOfPreviousTier >= (int)tierArray[i-1] && tierArray.Count > 0)
					isPlayable = true;
			}


			//per one map in a tier
			for(int j = 0; j < (int)tierArray[i]; j++){

				// mapCounter runs across tiers, so with tierArray [2, 1] the labels read 1, 2, 3.
				mapCounter += 1;
				mapID = (j+1).ToString();
				string baseMapID = worldID + "," + areaID + "," + tierID + "," + mapID;

				GameObject currentMap = Instantiate(preFab_Map, currentTierMapHolder.transform.position, Quaternion.identity) as GameObject;
				currentMap.GetComponent<Battle_Buttons_Pressed>().mapID = baseMapID;
				currentMap.transform.parent = currentTierMapHolder.transform;
				currentMap.transform.localScale = new Vector3(1, 1, 1);

				CBaseMap currentBaseMap = player.GetBaseMap(baseMapID);

				currentMap.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
				currentMap.transform.FindChild("Label_Map_Number").GetComponent<UILabel>().text = mapCounter.ToString();
				currentMap.transform.FindChild("Label_EnergyCost").GetComponent<UILabel>().text = currentBaseMap.energyCost.ToString();
				
				//Positioning the maps
				Vector3 temp = currentMap.transform.localPosition;

				// Spreads up to four maps vertically inside the tier holder, for example three
				// maps at y 86, 0 and -86; with five or more maps, each keeps the prefab's y.
				switch ((int)tierArray[i]) {

					case 1:
						temp.y = 0;
						break;
					case 2:
						if(j == 0){
							temp.y = 43;
						}
						if(j == 1){
							temp.y = -43;
						}
						break;
					case 3:
						if(j == 0){
							temp.y = 86;
						}
						if(j == 1){
							temp.y = 0;
						}
						if(j == 2){
							temp.y = -86;
						}
						break;
					case 4:
						if(j == 0){
							temp.y = 100;
						}
						if(j == 1){
							temp.y = 34;
						}
						if(j == 2){
							temp.y = -34;
						}
						if(j == 3){
							temp.y = -100;
						}
						break;

					default:
						break;
				}


				currentMap.transform.localPosition = temp;
				
				//Changing the colors of maps which can and can't be played.
				if(!isPlayable && i != 0){
					currentMap.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
					currentMap.GetComponent<Battle_Buttons_Pressed>().isPlayable = false;
				}else{
					currentMap.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
					currentMap.GetComponent<Battle_Buttons_Pressed>().isPlayable = true;
				}
			}
		}
		//GRID STUFF DONE
		grid_Map.GetComponent<UIGrid>().Reposition();
	}

	public int GetPlayedPlayerMapsGivenTier(int tier){
		return 0;	
	}

	/// <summary>
	/// Shows a loading panel and, before any check, points the player's current Map at the chosen
	/// base map and parses its rewards. The loading panel is destroyed on both refusal paths and
	/// left in place when the map starts.
	/// </summary>
	public void LoadMap(string _mapID, bool _isPlayable){
		// Add Loading panel
		GameObject loadingPanel = ((GameObject)Resources.Load("Prefabs/LoadingPanel"));
		GameObject loadingInstance = NGUITools.AddChild(GameObject.Find("UI Root"), loadingPanel);

		int energy = player.GetEnergy();
		CBaseMap baseMapTemp = player.GetBaseMap(_mapID);
		Map _LoadedMap = player.getCurrentMap();
		_LoadedMap.cBaseMap = baseMapTemp;
		_LoadedMap.ParseRewardData(baseMapTemp.rewards);


		//Check if we have enough energy to play the selected map
		if(energy >= baseMapTemp.energyCost){

			// A locked map is refused here even when there is enough energy, and no energy is
			// spent.
			if(!_isPlayable){
				//Show a message that user can not play this maps
				messageBoxResult.SetActive(true);
				messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "This map is locked !";
				TweenScale t = messageBoxResult.GetComponent<TweenScale>();
				t.enabled = false;
				t.ResetToBeginning();
				t.enabled = true;
				StartCoroutine("DisableMessage_Coroutine", 1f);
				Destroy(loadingInstance);
				return;
			}

			player.SetEnergy(energy - baseMapTemp.energyCost);

			// Add AP Push Notification
			player.pushNotificationManager.SetEnergyPushNotification(baseMapTemp.energyCost * 3);

			// energy still holds the value from before spending, so this is true when the cost
			// used up exactly all remaining energy.
			if(energy - baseMapTemp.energyCost == 0){

				player.achievementManager.SetAchievement(AchievementType.AT_Oneminusone, 1);
				player.achievementManager.SendAchievement();
				
			}

			// Adds one Battlemania step per energy point spent, capped so the count does not pass
			// 500. For example, at 498 with cost 5, 503 > 500, so only 2 steps are sent; at 500 or
			// more, Max keeps the number of steps at 0.
			int currentMapNumber = player.achievementManager.GetAchievement(AchievementType.AT_Battlemania);
			int targetTo500Number = 0;

			targetTo500Number = baseMapTemp.energyCost;


			if(currentMapNumber + baseMapTemp.energyCost > 500){
				targetTo500Number = Mathf.Max(0, 500 - currentMapNumber);
			}

			for(int i = 0; i < targetTo500Number; i ++){
				player.achievementManager.SetAchievement(AchievementType.AT_Battlemania, 1);
				player.achievementManager.SendAchievement();
			}

			MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();

			// Compares against the energy from before spending, so the timer starts only when the
			// player was at full energy when the map was chosen.
			if(energy ==  player.GetMaxEnergy()){
				player.SetApRemainingtime(180);
				mainMenuController.StartAPTimer();
			}

			string friendId = player.lastSelectedFriend.PlayerID;
			
			player.InitiliaseMap(_mapID,friendId);

		}else{
			//To much energy required. Show a message to user
			messageBoxResult.SetActive(true);
			messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "You do not have enough energy !";

			// The lock message replaces the energy message, so a locked map always shows the lock
			// text.
			if(!_isPlayable){
				messageBoxResult.transform.FindChild("Label").GetComponent<UILabel>().text = "This map is locked !";
			}

			TweenScale t = messageBoxResult.GetComponent<TweenScale>();
			t.enabled = false;
			t.ResetToBeginning();
			t.enabled = true;
			StartCoroutine("DisableMessage_Coroutine", 1f);
			Destroy(loadingInstance);
		}
	} 

	public void EnableMainMenuPanel(){
		PanelTweenAlphaDisable(panel_Battle);
		enablePanel = panel_MainMenu;

		GameObject mainMenuManeger = GameObject.Find("HomeMenu_Manager");
		mainMenuManeger.GetComponent<MainMenu_Controller>().EnableScene();
	}

	public void EnableBattleQuestPanel(){
		PanelTweenAlphaDisable(panel_Battle);
		enablePanel = panel_BattleQuest;

		// Waits 0.3 s so that the grid is rebuilt after the 0.2 s fade has switched panels.
		StartCoroutine("InitiliazeQuestPanel_Coroutine", 0.3f);

	}
	public void EnableBattlePanelandDisableBattleQuestPanel(){
		PanelTweenAlphaDisable(panel_BattleQuest);
		enablePanel = panel_Battle;
	}
	public void EnableMainMenuPanelandDisableBattleQuestPanel(){
		PanelTweenAlphaDisable(panel_BattleQuest);
		enablePanel = panel_MainMenu;
	}

	/// <summary>
	/// Hides the result message after the given delay, which LoadMap sets to 1 s.
	/// </summary>
	private IEnumerator DisableMessage_Coroutine(float time){
		yield return new  WaitForSeconds(time);
		messageBoxResult.SetActive(false);
	}

	private IEnumerator InitiliazeQuestPanel_Coroutine(float time){
		yield return new WaitForSeconds(time);
		SetMaps();
	}

	/// <summary>
	/// Restarts TweenAlpha from 1 to 0 over 0.2 s; DisablePanel_Coroutine then deactivates the
	/// panel and fades in enablePanel, which callers set after this returns.
	/// </summary>
	private void PanelTweenAlphaDisable(GameObject _panel){
		TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		tweenAlpha.duration = 0.2f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		disablePanel = _panel;
		StartCoroutine("DisablePanel_Coroutine", 0.2f);
	}

	/// <summary>
	/// Reads disablePanel and enablePanel only after the wait, so a second fade started within 0.2
	/// s overwrites both.
	/// </summary>
	private IEnumerator DisablePanel_Coroutine(float time){
		yield return new WaitForSeconds(time);
		disablePanel.SetActive(false);
		PanelTweenAlphaEnable(enablePanel);
	}

	
	private void PanelTweenAlphaEnable(GameObject _panel){
		_panel.SetActive(true);
		TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.duration = 0.2f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;
	}
}
