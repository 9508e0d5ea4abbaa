/*
 * Drives the quest menu. The player's last map ID is a comma-separated "world,area,element,map"
 * string, turned into a linear level index by (world-1)*20 + (area-1)*5 + element. That index
 * marks which element icons are cleared, current or locked. For a chosen level it builds map
 * buttons from a prefab and fills their labels from localization strings and roulette slices.
 * World and area transitions run NGUI TweenAlpha/TweenScale animations. Panels are hidden or shown
 * after a delay by coroutines that read the shared disablePanel and enablePanel fields only when
 * they resume.
 */
using Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARNOREN.MotM;

public class QuestMenu_Controller : MonoBehaviour {

	private Player player;
	/// <summary>
	/// Level icons indexed by linear level number starting at 1; CreateElementIcons and
	/// UpdateMapPanelColliders never touch index 0. Each icon needs a BoxCollider and children
	/// named Sprite (with a TweenScale), SpriteUnlock and, from index 2 on, Path.
	/// </summary>
	public GameObject[] Elements;
	/// <summary>
	/// Holds the objects destroyed, and then emptied out, at the start of every CreateElementIcons
	/// call.
	/// </summary>
	public ArrayList checks = new ArrayList();

    public GameObject ScrollViewWorlds;
    public GameObject ScrollViewMaps;
    GameObject sword;

    public GameObject mapTexture;

    public GameObject[] worldButtons;
    public GameObject[] world1AreaButtons;
    public GameObject[] area1QuestButtons;
    public GameObject[] friendButtons;
    public GameObject[] worldMapNames;
    
    //Areas Per World
    public GameObject world1Areas;
    public GameObject world2Areas;
    public GameObject world3Areas;
    public GameObject world4Areas;
    public GameObject wolrd5Areas;
    public GameObject world6Areas;

    public GameObject mapPanel;
    public GameObject mapScrollView;

    //Quest Menu Panels
    public GameObject backtoHomeButton;
    public GameObject panel_MainMenu;
	public GameObject panel_QuestMenu;
    public GameObject panel_World_Selection;
    public GameObject panel_Area_Selection;
    public GameObject panel_Quest_Selection;
    public GameObject panel_Friend_Selection;
    public GameObject panel_LevelAndEnergyBars;
	/// <summary>
	/// Panel that the next delayed coroutine will deactivate; it is read when the wait ends, not
	/// when the coroutine starts, so a later assignment within the delay changes which panel gets
	/// hidden.
	/// </summary>
	private GameObject disablePanel;
	/// <summary>
	/// Panel that DisablePanel_Coroutine fades in after it hides disablePanel; null means nothing
	/// is shown afterwards.
	/// </summary>
	private GameObject enablePanel;
	public GameObject scene3D;

    /// <summary>
    /// These IDs are set as side effects of SetQuestButtons and are combined into
    /// "world,area,tier,map" strings for the quest buttons.
    /// </summary>
    private string worldID;
    private string areaID;
    private string tierID;
    private string mapID;

    /// <summary>
    /// Changed only through SetSelectedMapID; the local variable with the same name in
    /// initializeMapPanel does not touch it.
    /// </summary>
    private string selectedMapID;

    /// <summary>
    /// Passed to MainMenu_Controller.OpenMapPanel when the friend selection closes.
    /// </summary>
    public int selectedElement;

    void Awake()
    {
    }

    void Start()
    {
        // The Player component is looked up by object name; CreateElementIcons needs it and
        // fetches it again itself.
        player = GameObject.Find("Player").GetComponent<Player>();
        CreateElementIcons();
		float inst = (float)Screen.width / (float)Screen.height;
		inst /= (4.0f / 3.0f);
    }

    /// <summary>
    /// Rebuilds the map list for one linear level number and shows the matching dialogue character.
    /// The first loop creates buttons and marks them cleared or new. The second loop fills each
    /// created button from localization and map data.
    /// </summary>
    public void initializeMapPanel(int levelNo, GameObject mapPanel){
        // Unity's Destroy takes effect at the end of the frame, so the old buttons are still
        // children of Grid_Maps while the new ones are being added.
        ClearMapPanelItems();
        player = GameObject.Find("Player").GetComponent<Player>();
        string inst = player.GetLastMap ().mapID;
        string[] returnedList = inst.Split(',');
		// World number, 20 levels per world: level 27 gives 27/20+1 = 2, and level 20 gives 2-1 =
		// 1, so each multiple of 20 stays in the world it ends.
		int w = levelNo / 20 + 1;
		if (levelNo % 20 == 0) {
			w--;
		}
		int a=0;
        // Area within the world, 5 levels per area wrapping every 4 areas: level 27 gives 27/5+1 =
        // 6, then 6%4 = 2; level 20 gives 4, then 4%4 = 0, which is mapped back to 4.
        if (levelNo % 5 == 0) {
			a = levelNo/5;
		} else {
			a = levelNo / 5 + 1;
		}
		a %= 4;
		if (a == 0) {
			a = 4;
		}

		// Element position inside the area, 1 to 5. Level 27: 27 - (2-1)*5 - (2-1)*20 = 2. Level
		// 20: 20 - 15 - 0 = 5.
		int no = levelNo - (a-1)*5 - (w-1)*20;

		Tools.General.DebugLog ("LEvel no " + levelNo);
		Tools.General.DebugLog ("world: "+ w + " area: " + a + " element: " + no);
		// Compares world, area and element in turn against the last map's fields 0, 1 and 2. 0
		// makes every button show as cleared. 1 marks the button at the last map's field 3 as new
		// and stops creating buttons after it.
		int ifCleared = 0;
		if (w < int.Parse (returnedList [0])) {
			ifCleared = 0;
		} else if (a < int.Parse (returnedList [1])) {
			ifCleared = 0;
		} else if (no < int.Parse (returnedList [2])) {
			ifCleared = 0;
		} else {
			ifCleared = 1;
		}

		// For elements 1 to 5 this leaves c equal to no.
		int c = no % 21;
		if (c == 0) {
			c = 1;
		}
		// GetNofMaps returns a string, which is parsed here as the number of buttons to create.
		int noOfMaps = int.Parse (World.GetNofMaps (w, a, c));
		int iteratedMaps = 0;

		ArrayList gameObjectList = new ArrayList ();
		// iteratedMaps counts the buttons actually created; it can be lower than noOfMaps when the
		// loop breaks at the new map.
		for (int i = 0; i < noOfMaps; i++) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/SpriteMapButton")  ,Vector3.zero, Quaternion.identity);
			obj.name = i.ToString();
            obj.GetComponent<QuestMenu_Map_Pressed>().mapNo = i+1;
			obj.GetComponent<QuestMenu_Map_Pressed>().levelNO = levelNo;
			obj.transform.localPosition = Vector3.zero;
			// Buttons are parented under Grid_Maps so that the UIGrid repositioned at the end lays
			// them out.
			obj.transform.parent = ScrollViewMaps.transform.FindChild ("Grid_Maps").transform;
			obj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			// This title is replaced in the second loop, because that loop visits every button
			// created here.
			obj.transform.FindChild ("LabelTitle").GetComponent <UILabel>().text = "hulogggggggg";
			iteratedMaps ++;
			gameObjectList.Add (obj);
			if (ifCleared == 0) {
				obj.GetComponent<QuestMenu_Map_Pressed> ().spriteNew.SetActive (false);
				obj.GetComponent<QuestMenu_Map_Pressed> ().spriteCleared.SetActive (true);

			} else {
				// The last map's field 3 is 1-based while i is 0-based; e.g. "…,3" stops after the
				// third button (i = 2) and shows it as new.
				if (i == int.Parse (returnedList [3])-1) {
					obj.GetComponent<QuestMenu_Map_Pressed> ().spriteNew.SetActive (true);
					obj.GetComponent<QuestMenu_Map_Pressed> ().spriteCleared.SetActive (false);
					break;
				} else {
					obj.GetComponent<QuestMenu_Map_Pressed> ().spriteNew.SetActive (false);
					obj.GetComponent<QuestMenu_Map_Pressed> ().spriteCleared.SetActive (true);
				}
			}


		}

		// Maps element 1–5 to Fire, Water, Life, Stone, All; any other value leaves the string
		// empty.
		string eLement = string.Empty;
		if (no == 1) {
			eLement = "Fire";
		} if (no == 2) {
			eLement = "Water";
		} if (no == 3) {
			eLement = "Life";
		} if (no == 4) {
			eLement = "Stone";
		}if (no == 5) {
			eLement = "All";
		}
		// Example: w=2, a=2, no=2 with 3 buttons gives "02_02_Water_03_Desc", the description of
		// the last created map.
		string queryOne = "0" + w + "_0"+ a + "_" + eLement +"_0" + iteratedMaps +"_Desc";
		string output = player.localizationManager.GetDialogueString (queryOne);
		// The localized value is split on '_'. Part 0 is description text and part 1 names the
		// child under Anchor_LeftDown to show, so the string must contain at least one '_'.
		string []spritenames = output.Split ('_');
		string spritename = spritenames[1];
		// Every character under Anchor_LeftDown is hidden before the one named by the string is
		// activated, so only one stays visible.
		for (int i=0;i< mapPanel.transform.FindChild ("Anchor_LeftDown").childCount;i++){
			mapPanel.transform.FindChild ("Anchor_LeftDown").GetChild (i).gameObject.SetActive (false);
		}
		GameObject gettenObj = mapPanel.transform.FindChild ("Anchor_LeftDown").FindChild (spritename).gameObject;
		gettenObj.SetActive(true);

		// Visits exactly the buttons in gameObjectList, in creation order, with i+1 being the map
		// number used in the keys.
		for (int i = 0; i < iteratedMaps; i++) {
			GameObject currentGO = (GameObject)gameObjectList [i];

			//Sprites
			string eLementSmall = string.Empty;
			if (no == 1) {
				eLementSmall = "Fire";
			} if (no == 2) {
				eLementSmall = "Water";
			} if (no == 3) {
				eLementSmall = "Life";
			} if (no == 4) {
				eLementSmall = "Stone";
			}if (no == 5) {
				eLementSmall = "All";
			}
			string queryStr = "0" + w + "_0" + a + "_" + eLementSmall + "_0" + (i+1) +"_Desc";
			string queryStrName = "0" + w + "_0" + a + "_" + eLementSmall + "_0" + (i+1) + "_Name";
			string tempStr = player.localizationManager.GetDialogueString (queryStr);
			string tempStrName = player.localizationManager.GetDialogueString (queryStrName);
			string[] splitTempStr = tempStr.Split('_');
			tempStr = splitTempStr[0];
			string charName = splitTempStr [1];
			// Map ID in world,area,element,map order, the same layout as the last map's ID, used
			// to fetch this map's data.
			string selectedMapID = w + "," + a + "," + no + "," + (i+1);
			CBaseMap selectedMap = player.GetCBaseMap (selectedMapID);
			Roulette cf = new Roulette ();
			// SpriteSozai children are numbered by slice position counting every slice. A
			// non-Sozai slice still advances the counter, so its slot keeps the prefab's sprite.
			cf.PopulateSlices (selectedMap.roulette);
			ArrayList arrraySlices = cf.getRoluetteSlices ();
			int iteratedSlice = 1;
			foreach (RouletteSlice current_slice in arrraySlices) {
				if (current_slice.sliceType == RouletteSliceType.RSE_Sozai)
				{
					SozaiSlice specific_slice = (SozaiSlice) current_slice;

					string spriteSLiceImg = RecipeSozaiSprite_Names.GetName(specific_slice.sozaiType);
					currentGO.transform.FindChild ("SpriteSozai" + iteratedSlice).GetComponent<UISprite> ().spriteName = spriteSLiceImg;
				}
				iteratedSlice ++;
			}
			int cost = selectedMap.energyCost;
			int waves = selectedMap.waveCount;

			currentGO.transform.FindChild ("LabelTitle").GetComponent<UILabel> ().text = tempStrName;

			currentGO.transform.FindChild ("LabelDesc").GetComponent<UILabel> ().text = tempStr;
			currentGO.transform.FindChild ("LabelWaves").GetComponent<UILabel> ().text = "NO. OF WAVES  " + waves;
			currentGO.transform.FindChild ("LabelCost").GetComponent<UILabel> ().text ="STAMINA COST " + cost;
			// The last button's description also goes into the speech label beside the character
			// shown above.
			if (i == iteratedMaps-1) {
				gettenObj.transform.parent.FindChild ("Text").FindChild ("SpriteText").FindChild ("Label").GetComponent<UILabel> ().text = tempStr;
			}
		}
		// repositionNow asks the UIGrid to lay out its children again.
		ScrollViewMaps.transform.FindChild ("Grid_Maps").GetComponent<UIGrid> ().repositionNow = true;
		gameObjectList.Clear ();
    }
	/// <summary>
	/// Shows the dialogue character and text for one map, with the element given directly instead
	/// of derived. World and area come from levelNo with the same arithmetic as initializeMapPanel.
	/// </summary>
	public void UpdateLeftDialogueCharacter(int mapNO, int levelNo, int element, GameObject mapPanel){
		player = GameObject.Find("Player").GetComponent<Player>();
		string inst = player.GetLastMap ().mapID;
		int w = levelNo / 20 + 1;
		if (levelNo % 20 == 0) {
			w--;
		}
		int a=0;
		if (levelNo % 5 == 0) {
			a = levelNo/5;
		} else {
			a = levelNo / 5 + 1;
		}
		a %= 4;
		if (a == 0) {
			a = 4;
		}
		string eLement = string.Empty;
		if (element == 1) {
			eLement = "Fire";
		} if (element == 2) {
			eLement = "Water";
		} if (element == 3) {
			eLement = "Life";
		} if (element == 4) {
			eLement = "Stone";
		}if (element == 5) {
			eLement = "All";
		}
		// Example: level 27, element 2, map 1 gives "02_02_Water_01_Desc"; part 1 of the localized
		// value picks the character and part 0 becomes the label text.
		string queryOne = "0" + w + "_0"+ a + "_" + eLement +"_0" + mapNO +"_Desc";
		string output = player.localizationManager.GetDialogueString (queryOne);
		string []spritenames = output.Split ('_');
		string spritename = spritenames[1];
		for (int i=0;i< mapPanel.transform.FindChild ("Anchor_LeftDown").childCount;i++){
			mapPanel.transform.FindChild ("Anchor_LeftDown").GetChild (i).gameObject.SetActive (false);
		}
		GameObject gettenObj = mapPanel.transform.FindChild ("Anchor_LeftDown").FindChild (spritename).gameObject;
		gettenObj.SetActive(true);

			string eLementSmall = string.Empty;
			if (element == 1) {
				eLementSmall = "Fire";
			} if (element == 2) {
				eLementSmall = "Water";
			} if (element == 3) {
				eLementSmall = "Life";
			} if (element == 4) {
				eLementSmall = "Stone";
			}if (element == 5) {
				eLementSmall = "All";
			}

			gettenObj.transform.parent.FindChild ("Text").FindChild ("SpriteText").FindChild ("Label").GetComponent<UILabel> ().text = spritenames[0];

    }

	public void DisableMapPanelColliders(){


		// Unlike the other collider methods, this also turns off the collider of Elements[0].
		foreach (GameObject element in this.Elements) {
			element.GetComponent<BoxCollider> ().enabled = false;
		}
	}

	/// <summary>
	/// Re-enables clicks on every icon up to and including the current level; it does not disable
	/// colliders above that level.
	/// </summary>
	public void UpdateMapPanelColliders(){
		player = GameObject.Find("Player").GetComponent<Player>();
		string inst = player.GetLastMap ().mapID;
		string[] returnedList = inst.Split(',');
		int no = int.Parse (returnedList [0]);
		int w = int.Parse (returnedList [1]);
		int a = int.Parse (returnedList [2]);
		int eleNO = int.Parse (returnedList [3]);
		// Example: last map "2,3,4,1" gives (2-1)*20 + (3-1)*5 + 4 = 34, so icons 1 to 34 become
		// clickable. Elements needs at least 35 entries here.
		int element = (no-1) * 20 + (w-1) * 5 + a;

		for (int i = 1; i < element+1; i++) {
			this.Elements [i].GetComponent<BoxCollider> ().enabled = true;
		}
	}

	public void ClearMapPanelItems(){
		// Destroys every child of Grid_Maps, i.e. the map buttons made by initializeMapPanel.
		foreach (Transform x in this.ScrollViewMaps.transform.FindChild ("Grid_Maps")) {
			Destroy (x.gameObject);
		}
	}

	/// <summary>
	/// Scrolls the world list to the last map's world by setting the scroll view's local x
	/// directly.
	/// </summary>
	public void MoveToLatesMap(){
		player = GameObject.Find("Player").GetComponent<Player>();
		string inst = player.GetLastMap ().mapID;
		string[] returnedList = inst.Split(',');
		int no = int.Parse (returnedList [0]);
		// World 1 and any world other than 2 or 3 go to x 0; world 2 goes to -1204 and world 3 to
		// -2048.
		if (no == 1) {
            ScrollViewWorlds.transform.localPosition = new Vector3(0,0,0);
		} else if (no == 2) {
            ScrollViewWorlds.transform.localPosition = new Vector3(-1204,0,0);
		} else if (no == 3) {
            ScrollViewWorlds.transform.localPosition = new Vector3(-2048, 0, 0);
		} else {
            ScrollViewWorlds.transform.localPosition = new Vector3(0, 0, 0);
		}


	}

	/// <summary>
	/// Redraws the level path: all icons are reset to locked, earlier levels are shown cleared, and
	/// the current level gets a pulsing sprite. Colliders are only switched off here;
	/// UpdateMapPanelColliders turns them back on.
	/// </summary>
	public void CreateElementIcons(){
		foreach (GameObject cIN in checks) {
			NGUITools.Destroy (cIN);
		}
		checks.Clear ();
		if (sword) {
			Destroy(sword);
		}
		player = GameObject.Find("Player").GetComponent<Player>();
		string inst = player.GetLastMap ().mapID;
		string[] returnedList = inst.Split(',');
		int no = int.Parse (returnedList [0]);
		int w = int.Parse (returnedList [1]);
		int a = int.Parse (returnedList [2]);
		int eleNO = int.Parse (returnedList [3]);
		// Example: last map "1,2,3,1" gives 0 + 5 + 3 = 8, so icons 1–7 show as cleared, icon 8 as
		// current and icons 9 onward as locked.
		int element = (no-1) * 20 + (w-1) * 5 + a;

		// Reset pass over indices 1 to Length-1: no collider, no sprite, lock shown, tween
		// stopped. Icon 1 has no Path to hide.
		for (int i = 1; i < this.Elements.Length; i++) {
			this.Elements [i].GetComponent<BoxCollider> ().enabled = false;
			this.Elements [i].transform.FindChild ("Sprite").gameObject.SetActive (false);

			if (i != 1) {
			this.Elements [i].transform.FindChild ("Path").gameObject.SetActive (false);
			}
			this.Elements [i].transform.FindChild ("Sprite").GetComponent<TweenScale> ().enabled = false;
			this.Elements [i].transform.FindChild ("SpriteUnlock").gameObject.SetActive (true);
		}

		int iterated = 0;
		// Cleared levels, every index below the current one; their scale tween stays off so only
		// the current icon animates.
		for ( iterated = 1; iterated < element; iterated++) {
			GameObject ins = this.Elements [iterated];

			this.Elements [iterated].transform.FindChild ("Sprite").gameObject.SetActive (true);
			if (iterated != 1) {
				this.Elements [iterated].transform.FindChild ("Path").gameObject.SetActive (true);
			}
			this.Elements [iterated].transform.FindChild ("SpriteUnlock").gameObject.SetActive (false);
			this.Elements [iterated].transform.FindChild ("Sprite").GetComponent<TweenScale> ().enabled = false;
		}
		// After the loop iterated equals the current level index, or 1 if that index is below 1;
		// this icon gets the active look.
		GameObject spInst = this.Elements [iterated];
		this.Elements [iterated].SetActive (true);
		this.Elements [iterated].transform.FindChild ("Sprite").gameObject.SetActive (true);
		if (iterated != 1) {
			this.Elements [iterated].transform.FindChild ("Path").gameObject.SetActive (true);
		}
		this.Elements [iterated].transform.FindChild ("SpriteUnlock").gameObject.SetActive (false);



		// Enabling TweenScale starts the animation that highlights the current level.
		this.Elements [iterated].transform.FindChild ("Sprite").GetComponent<TweenScale> ().enabled = true;

	}



	// Update is called once per frame
	void Update () {
	}

	void OnEnable(){
	}

    /// <summary>
    /// Builds the quest buttons from the player's base maps. Maps are grouped by tier (field 2 of
    /// their ID), counted per tier, and the buttons are numbered consecutively across tiers.
    /// </summary>
    public void SetQuestButtons()
    {
        ArrayList baseMaps = new ArrayList();
        baseMaps = player.GetBaseMaps();

        ArrayList tierNames = new ArrayList();
        ArrayList areaPoints = new ArrayList();

        // Collects each distinct tier string in first-seen order, with a zero counter per tier.
        // worldID and areaID end up taken from the map where the last new tier first appeared.
        for (int i = 0; i < baseMaps.Count; i++)
        {
            CBaseMap currentMapObj = (CBaseMap)baseMaps[i];
            string[] worldAreaTier = currentMapObj.mapID.ToString().Split(',');
            if (!tierNames.Contains(worldAreaTier[2]))
            {
                tierNames.Add(worldAreaTier[2]);
                areaPoints.Add(0);

                worldID = worldAreaTier[0];
                areaID = worldAreaTier[1];
            }
        }

        for (int i = 0; i < baseMaps.Count; i++)
        {
            CBaseMap currentMapObj = (CBaseMap)baseMaps[i];
            string[] worldAreaTier = currentMapObj.mapID.ToString().Split(',');
            int tier = int.Parse(worldAreaTier[2]);
            // Tier values are used as indexes, so they must run 1..n to match the number of
            // distinct tiers. Example: tiers "1,1,2" give counts [2, 1].
            int iteratedNumber = (int)areaPoints[tier - 1];
            areaPoints[tier - 1] = iteratedNumber + 1;
        }

        int mapsIndex = 0;

        for (int i = 0; i < tierNames.Count; i++)
        {
            tierID = (i + 1).ToString();

            int numberOfCleared = 0;
            bool isCleared = false;

            // Tier 1 buttons are always shown. A later tier is shown only when the cleared count
            // for it reaches the map count of the tier before it.
            if (i >= 1)
            {
                numberOfCleared = GetPlayedPlayerMapsGivenTier(i);         
                if (numberOfCleared >= (int)areaPoints[i - 1] && areaPoints.Count > 0)
                {
                    isCleared = true;
                }
            }

            for (int j = 0; j < (int)areaPoints[i]; j++)
            {
                mapsIndex++;

                mapID = (j + 1).ToString();
                // Example: world "1", area "1", second tier, third map gives "1,1,2,3".
                string selectedMapID = worldID + "," + areaID + "," + tierID + "," + mapID;

                // mapsIndex runs over all tiers, so area1QuestButtons needs at least as many
                // entries as there are base maps; the "MAP n" label uses this running number.
                area1QuestButtons[mapsIndex-1].GetComponent<QuestMenu_Buttons_Pressed>().mapId = selectedMapID;

                CBaseMap selectedMap = GameObject.Find("Player").GetComponent<Player>().GetBaseMap(selectedMapID);

                // Each button is hidden and its cleared/new markers are turned off before the
                // visibility rule below switches it back on.
                area1QuestButtons[mapsIndex - 1].SetActive(false);
                area1QuestButtons[mapsIndex - 1].transform.FindChild("Background").FindChild("Sprite_Cleared").gameObject.SetActive(false);
                area1QuestButtons[mapsIndex - 1].transform.FindChild("Background").FindChild("Label_World").GetComponent<UILabel>().text = "MAP " + mapsIndex;
                area1QuestButtons[mapsIndex - 1].transform.FindChild("Background").FindChild("Sprite_NewText").gameObject.SetActive(false);

                if (!isCleared && i != 0)
                {
                    area1QuestButtons[mapsIndex - 1].SetActive(false);
                }
                else
                {
                    area1QuestButtons[mapsIndex - 1].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Each random player fills two button sets, i and i+5. Player 0 goes to buttons 0 and 5, so
    /// friendButtons needs at least count+5 entries.
    /// </summary>
    public void SetFriendButtons()
    {
        ArrayList RandomPlayersArray = player.GetRandomPlayersArray();

        for (int i = 0; i < RandomPlayersArray.Count; i++)
        {
            PlayerShortDesc currentRandomPlayerObj = (PlayerShortDesc)RandomPlayersArray[i];

            friendButtons[i].transform.FindChild("Label_PlayerName").GetComponent<UILabel>().text = currentRandomPlayerObj.UserName;
            friendButtons[i+5].transform.FindChild("Label_PlayerName").GetComponent<UILabel>().text = currentRandomPlayerObj.UserName;
            
            friendButtons[i].transform.FindChild("Label_PlayerLevel").GetComponent<UILabel>().text = currentRandomPlayerObj.Level.ToString();
            friendButtons[i + 5].transform.FindChild("Label_PlayerLevel").GetComponent<UILabel>().text = currentRandomPlayerObj.Level.ToString();
            
            friendButtons[i].transform.FindChild("Label_LeaderLevel").GetComponent<UILabel>().text = currentRandomPlayerObj.MaskLevel.ToString();
            friendButtons[i + 5].transform.FindChild("Label_LeaderLevel").GetComponent<UILabel>().text = currentRandomPlayerObj.MaskLevel.ToString();
        }
    }
    
    public int GetPlayedPlayerMapsGivenTier(int tier)
    {
        int result = 0;
        Player player = GameObject.Find("Player").GetComponent<Player>();

        return result;
    }

    /// <summary>
    /// Animates mapTexture from its current position and scale to the target over 2 seconds.
    /// Calling it again reconfigures the same two tweens, so the latest call decides the target.
    /// </summary>
    public void ZoomToPosition(float posX, float posY, float scaleX, float scaleY)
    {
        TweenPosition positionTween = mapTexture.GetComponent<TweenPosition>();
        TweenScale scaleTween = mapTexture.GetComponent<TweenScale>();
        // Disabling, setting from/to, ResetToBeginning and then enabling restarts the tween from
        // the current state even if it was still running.
        positionTween.enabled = false;
        positionTween.from = mapTexture.transform.localPosition;
        positionTween.to = new Vector3(posX, posY, 0);
        positionTween.duration = 2;
        positionTween.ResetToBeginning();
        scaleTween.enabled = false;
        scaleTween.from = mapTexture.transform.localScale;
        scaleTween.to = new Vector3(scaleX, scaleY, 2);
        scaleTween.duration = 2;
        scaleTween.ResetToBeginning();
        positionTween.enabled = true;
        scaleTween.enabled = true;
    }

    /// <summary>
    /// Shows the world selection: world buttons fade in and shrink from 3x to 1x over 1 second,
    /// while the area buttons of _worldID fade out as the map zooms back out.
    /// </summary>
    public void EnableWorldButtons(int _worldID)
    {
        panel_World_Selection.SetActive(true);

        for (int i = 0; i < worldButtons.Length; i++)
        {
            TweenAlpha _tweenAlpha = worldButtons[i].transform.FindChild("Background").GetComponent<TweenAlpha>();
            TweenScale _tweenScale = worldButtons[i].transform.FindChild("Background").GetComponent<TweenScale>();
            _tweenAlpha.enabled = false;
            _tweenAlpha.from = 0;
            _tweenAlpha.to = 1;
            _tweenAlpha.duration = 1;
            _tweenAlpha.ResetToBeginning();
            _tweenScale.enabled = false;
            _tweenScale.from = new Vector3(3, 3, 3);
            _tweenScale.to = new Vector3(1, 1, 1);
            _tweenScale.duration = 1;
            _tweenScale.ResetToBeginning();
            _tweenAlpha.enabled = true;
            _tweenScale.enabled = true;

            // Set inside the loop, so one coroutine per world button is started. Each hides the
            // area panel after 1 second, or whatever disablePanel holds by then.
            disablePanel = panel_Area_Selection;
            StartCoroutine("DisableQuestPanels_Coroutine", 1.0f);
        }

        DisableAreaButtons(_worldID, "out");
    }
    /// <summary>
    /// Reverse of EnableWorldButtons: world buttons fade out and grow to 3x, the world panel is
    /// hidden after 1 second, and the area buttons of _worldID zoom in.
    /// </summary>
    public void DisableWorldButtons(int _worldID)
    {

        for (int i = 0; i < worldButtons.Length; i++)
        {
            TweenAlpha _tweenAlpha = worldButtons[i].transform.FindChild("Background").GetComponent<TweenAlpha>();
            TweenScale _tweenScale = worldButtons[i].transform.FindChild("Background").GetComponent<TweenScale>();
            _tweenAlpha.enabled = false;
            _tweenAlpha.from = 1;
            _tweenAlpha.to = 0;
            _tweenAlpha.duration = 1;
            _tweenAlpha.ResetToBeginning();
            _tweenScale.enabled = false;
            _tweenScale.from = new Vector3(1, 1, 1);
            _tweenScale.to = new Vector3(3, 3, 3);
            _tweenScale.duration = 1;
            _tweenScale.ResetToBeginning();            
            _tweenAlpha.enabled = true;
            _tweenScale.enabled = true;
        }

        disablePanel = panel_World_Selection;
        StartCoroutine("DisableQuestPanels_Coroutine", 1.0f);

        EnableAreaButtons(_worldID, "in");
    }

    /// <summary>
    /// Fades area buttons in over 2 seconds. Only world 1 has buttons and a zoom target; other IDs
    /// leave the array empty, so nothing animates and "in" does not zoom.
    /// </summary>
    public void EnableAreaButtons(int _worldID, string _zoom)
    {
        GameObject[] worldAreaButtons = new GameObject[0];
        Vector3 toScale = new Vector3(0, 0, 0);
        Vector3 fromScale = new Vector3(0, 0, 0);
        // "out" grows area buttons from 1.5 down to 0.5; "in" grows them from 0 to 0.5. Any other
        // string leaves both scales at zero.
        if (_zoom == "out")
        {
            ZoomToPosition(1, 1, 1, 1);
            toScale = new Vector3(0.5f, 0.5f, 3);
            fromScale = new Vector3(1.5f, 1.5f, 3);

            // Zero delay hides whatever disablePanel holds when the coroutine resumes.
            StartCoroutine("DisableQuestPanels_Coroutine", 0f);
        }
        else if (_zoom == "in")
        {
            toScale = new Vector3(0.5f, 0.5f, 1);
            fromScale = new Vector3(0, 0, 3);
        }

        // For world 1 this zoom overrides the reset zoom done for "out", because both calls drive
        // the same tweens.
        switch (_worldID)
        {
            case 1:
                ZoomToPosition(-575.59f, 429.9f, 2.2f, 2.2f);
                worldAreaButtons = world1AreaButtons;
                world1Areas.SetActive(true);
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            default:
                break;
        }

        for (int i = 0; i < worldAreaButtons.Length; i++)
        {
            TweenAlpha _tweenAlpha = worldAreaButtons[i].transform.FindChild("Background").GetComponent<TweenAlpha>();
            TweenScale _tweenScale = worldAreaButtons[i].GetComponent<TweenScale>();
            _tweenAlpha.enabled = false;
            _tweenAlpha.from = 0;
            _tweenAlpha.to = 1;
            _tweenAlpha.duration = 2;
            _tweenAlpha.ResetToBeginning();
            _tweenScale.enabled = false;
            _tweenScale.from = fromScale;
            _tweenScale.to = toScale;
            _tweenScale.duration = 2;
            _tweenScale.ResetToBeginning();
            _tweenAlpha.enabled = true;
            _tweenScale.enabled = true;
        }
    }

    /// <summary>
    /// Fades the area buttons of _worldID out over 2 seconds. "out" also resets the map zoom and
    /// shrinks them to 0. "in" grows them to 1.5 and hides the area panel after 1 second.
    /// </summary>
    public void DisableAreaButtons(int _worldID, string _zoom)
    {
        GameObject[] worldAreaButtons = new GameObject[0];
        Vector3 toScale = new Vector3(0, 0, 0);
        Vector3 fromScale = new Vector3(0, 0, 0);
        if (_zoom == "out")
        {
            ZoomToPosition(1, 1, 1, 1);
            toScale = new Vector3(0, 0, 1);
            fromScale = new Vector3(0.5f, 0.5f, 3);
        }
        else if (_zoom == "in")
        {
            toScale = new Vector3(1.5f, 1.5f, 3);
            fromScale = new Vector3(0.5f, 0.5f, 3);

            disablePanel = panel_Area_Selection;
            StartCoroutine("DisableQuestPanels_Coroutine", 1.0f);
        }


        switch (_worldID)
        {
            case 1:
                worldAreaButtons = world1AreaButtons;
                world1Areas.SetActive(true);
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            default:
                break;
        }

        for (int i = 0; i < worldAreaButtons.Length; i++)
        {
            TweenAlpha _tweenAlpha = worldAreaButtons[i].transform.FindChild("Background").GetComponent<TweenAlpha>();
            TweenScale _tweenScale = worldAreaButtons[i].GetComponent<TweenScale>();
            _tweenAlpha.enabled = false;
            _tweenAlpha.from = 1;
            _tweenAlpha.to = 0;
            _tweenAlpha.duration = 2;
            _tweenAlpha.ResetToBeginning();
            _tweenScale.enabled = false;
            _tweenScale.from = fromScale;
            _tweenScale.to = toScale;
            _tweenScale.duration = 2;
            _tweenScale.ResetToBeginning();
            _tweenAlpha.enabled = true;
            _tweenScale.enabled = true;
        }
    }

    /// <summary>
    /// Builds the quest buttons first, then zooms the map onto the quest area and fades the world-1
    /// area buttons out by growing them.
    /// </summary>
    public void EnableQuestButtons()
    {
        SetQuestButtons();
        ZoomToPosition(-917f, 1146.1f, 4f, 4f);
        DisableAreaButtons(1, "in");
    }
    
    /// <summary>
    /// Only queues the friend panel; it appears after the next PanelTweenAlphaDisable finishes its
    /// fade-out.
    /// </summary>
    public void DisableQuestButtons()
    {
        enablePanel = panel_Friend_Selection;
    }

    public void DisableFriendButtons()
    {
        // Cleared so that the fade-out below does not bring up another panel afterwards.
        enablePanel = null;
        PanelTweenAlphaDisable(panel_Friend_Selection);

        // Hands control to the home menu controller found by object name, opening the map panel
        // for selectedElement.
        MainMenu_Controller agent = GameObject.Find ("HomeMenu_Manager").GetComponent <MainMenu_Controller> ();
		agent.OpenMapPanel (selectedElement);
		agent.panel_LevelAndExperience.SetActive(true);
    }

    public void EnableorDisableWorldMapNames(bool _state)
    {
        for (int i = 0; i < worldMapNames.Length; i++)
        {
            worldMapNames[i].SetActive(_state);
        }
    }

    /// <summary>
    /// Returns to the main menu: the quest panel fades out, then the main menu fades in through
    /// enablePanel, and the 3D scene is reactivated.
    /// </summary>
    public void DisableQuestPanel()
    {
        PanelTweenAlphaDisable(panel_QuestMenu);
        enablePanel = panel_MainMenu;

        panel_LevelAndEnergyBars.SetActive(true);

        // Every child under ScaleFix/ObjectsWithCollider must carry a BoxCollider; only children
        // active on their own get it re-enabled.
        foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
        {
            if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
            {
                child.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
        scene3D.SetActive(true);
    }

    private IEnumerator DisableQuestPanels_Coroutine(float time)
    {
        yield return new WaitForSeconds(time);
        
        // Reads disablePanel now, after the wait, not at the time the coroutine was started.
        disablePanel.SetActive(false);
    }

    /// <summary>
    /// Fades the panel out over 0.2 seconds, then after the same delay deactivates it and fades in
    /// enablePanel if one is set.
    /// </summary>
    private void PanelTweenAlphaDisable(GameObject _panel)
    {
        TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.from = 1;
        tweenAlpha.to = 0;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;

        disablePanel = _panel;
        // The coroutine is started by name, and its delay matches the tween duration, so the panel
        // is deactivated right as it becomes fully transparent.
        StartCoroutine("DisablePanel_Coroutine", 0.2f);
    }

    private IEnumerator DisablePanel_Coroutine(float time)
    {
        yield return new WaitForSeconds(time);

        disablePanel.SetActive(false);
        // Reading enablePanel here lets callers set it after starting the fade-out, as long as
        // they do so within the 0.2-second wait.
        if(enablePanel != null)
        {
            PanelTweenAlphaEnable(enablePanel);
        }
    }

    private void PanelTweenAlphaEnable(GameObject _panel)
    {
        // The panel is activated before its tween is configured, since tweens on an inactive
        // GameObject do not run.
        _panel.SetActive(true);
        TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.from = 0;
        tweenAlpha.to = 1;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;
    }

    /// <summary>
    /// Stores the map ID that GetSelectedMapID returns.
    /// </summary>
    public void SetSelectedMapID(string _mapID)
    {
        selectedMapID = _mapID;
    }

    public string GetSelectedMapID()
    {
        return selectedMapID;
    }
}
