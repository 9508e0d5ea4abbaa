/*
 * Handles presses on one quest-map button. A press without a drag whitens the labels and sprites
 * through ButtonPressed. A release without a drag restores them through ButtonUp. It then builds a
 * "world,area,element,map" ID from levelNO and stores it on the quest controller and on the
 * player's current map. Finally it either reports missing energy or marks this button for battle
 * and reopens the left dialogue after a delay.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class QuestMenu_Map_Pressed : MonoBehaviour {
	public GameObject labelTitle;
	public GameObject labelDesc; 
	public GameObject labelStaminaCost; 
	public GameObject labelNofWaves; 
	
	public GameObject spriteNew; 
	public GameObject spriteCleared; 
	public GameObject spriteClearedWhite; 
	public GameObject spriteNewWhite; 
	public GameObject spriteBackWhite; 
	
	public int mapNo;
	public int levelNO;
	
	/// <summary>
	/// Set by OnDrag and cleared only in the last branch of OnPress, so the release that ends a
	/// scroll never selects a map.
	/// </summary>
	private bool isDragged = false;
	
	private Color colorTitle;
	private Color colorStamina;
	
	// Use this for initialization
	void Start () {
		colorTitle = labelTitle.GetComponent<UILabel>().color;
		colorStamina = labelStaminaCost.GetComponent<UILabel>().color;
	}
	
	void OnDrag () {
		isDragged = true;
	}
	
	/// <summary>
	/// Colours are saved again at each press, so ButtonUp puts back whatever the labels showed just
	/// before whitening.
	/// </summary>
	public void ButtonPressed () {
		colorTitle = labelTitle.GetComponent<UILabel>().color;
		colorStamina = labelStaminaCost.GetComponent<UILabel>().color;
		
		labelTitle.GetComponent<UILabel>().color = Color.white;
		labelDesc.GetComponent<UILabel>().color = Color.white;
		labelNofWaves.GetComponent<UILabel>().color = Color.white;
		labelStaminaCost.GetComponent<UILabel>().color = Color.white;
	
		// Only a visible sprite is swapped for its white twin, so ButtonUp can tell from the
		// twin's state what to restore.
		if(spriteNew.activeSelf) 
		{
			spriteNew.SetActive(false);
			spriteNewWhite.SetActive (true);
		}
		
		spriteBackWhite.SetActive(true);
		
		if(spriteCleared.activeSelf) 
		{
			spriteCleared.SetActive(false);
			spriteClearedWhite.SetActive (true);
		}
	
	}
	
	public void ButtonUp () {
		labelTitle.GetComponent<UILabel>().color = colorTitle;
		labelDesc.GetComponent<UILabel>().color = Color.white;
		// The waves label gets the stamina label's saved colour, and the description goes back to
		// plain white.
		labelNofWaves.GetComponent<UILabel>().color = colorStamina;
		labelStaminaCost.GetComponent<UILabel>().color = colorStamina;
		
		if(spriteNewWhite.activeSelf) 
		{
			spriteNewWhite.SetActive(false);
			spriteNew.SetActive (true);
		}
		
		spriteBackWhite.SetActive(false);
		
		if(spriteClearedWhite.activeSelf) 
		{
			spriteClearedWhite.SetActive(false);
			spriteCleared.SetActive (true);
		}
	}
	
	void OnPress (bool pressed) {
		
		// A press or a release without a drag takes one of the first two branches. Anything while
		// dragging falls to the last branch, which restores the look and clears the flag.
		if(pressed && !isDragged)
		{
			Tools.General.DebugLog("presseddd");
			ButtonPressed ();
		}
		else if (!pressed && !isDragged)
		{
			ButtonUp ();
			
			//new map ID:  
			int world = (levelNO/20) + 1;
			// A multiple of 20 belongs to the previous world: levelNO 20 gives 20/20+1 = 2,
			// corrected to 1, while 23 gives world 2.
			if(levelNO % 20 == 0) world--;
			
			int area = 0;
			// The area is the rounded-up fifth of the level, wrapped to 1..4. For 23 that gives 5,
			// and 5 % 4 = 1. For 20 it gives 4, and 4 % 4 = 0, which becomes 4.
			if(levelNO%5 == 0) area = levelNO/5;
			else area = (levelNO/5) + 1;
			area = area % 4;
			if(area == 0) area = 4;
			
			// This is the position inside the area, 1 to 5. For 23 it is 23 - 0 - 20 = 3, giving
			// mapID "2,1,3," plus mapNo. For 20 it is 20 - 15 - 0 = 5.
			int element = levelNO - ((area-1)*5) - ((world-1)*20);
			
			string mapID = world+","+area+","+element+","+mapNo;
			
			QuestMenu_Controller questmenu_controller = GameObject.Find ("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
			questmenu_controller.backtoHomeButton.SetActive(false);
			questmenu_controller.SetSelectedMapID(mapID);
			Tools.General.DebugLog("mapID "+mapID);
			
			GARNOREN.MotM.Player player = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player>();
			Map cmap = player.getCurrentMap();
			
			//this is set here so that in battlemenu can access this
			cmap.cMap.world = world;
			cmap.cMap.area = area;
			cmap.cMap.element = element;
			cmap.cMap.map = mapNo;
			
			cmap.cMap.mapID = mapID;
			cmap.cBaseMap=player.GetBaseMap(mapID);
			
			if(player.GetEnergy() < cmap.cBaseMap.energyCost)			
			{
				MsgBox msg=GameObject.Find("MsgBox").GetComponent<MsgBox>();
				msg.ShowMessageBox(
					"OUT OF ENERGY!",
					"You don't have enough energy",
					MessageButtons.MB_OK);
			}
			else
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				
				MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
				// Clears the battle and dark-back sprites on every map button in the grid before
				// enabling them here, so only one map looks selected.
				GameObject grid = mainMenuController.panel_Map.transform.FindChild ("Anchor_Right").FindChild ("Sprite_Back").FindChild ("ScrollView").FindChild ("Grid_Maps").gameObject;
				for (int i = 0; i < grid.transform.childCount; i++)
				{
					GameObject mapButton = grid.transform.GetChild (i).gameObject;
					mapButton.transform.FindChild ("SpriteBattle").gameObject.SetActive (false);
					mapButton.transform.FindChild ("SpriteBack_Black").gameObject.SetActive (false);
				}
				
				GameObject spriteBattle = gameObject.transform.FindChild ("SpriteBattle").gameObject;
				spriteBattle.SetActive (true);
				gameObject.transform.FindChild ("SpriteBack_Black").gameObject.SetActive (true);
				gameObject.transform.FindChild ("SpriteBack_Black").GetComponent<UISprite> ().color = Color.white;
				if (player.tutorialManager.bTutorial2_Quest == true)
				{
					player.tutorialManager.SetArrowGreenToBattleButton (spriteBattle);
				}
				
				// Closed now and reopened by the coroutine after 0.5 seconds with the new map's
				// details.
				mainMenuController.CloseLeftDialogueCharacter();
				StartCoroutine (OpenLeftDialogue (mapNo, element, levelNO, 0.5f));
			}
		}
		else
		{
			ButtonUp ();
			
			isDragged = false;
		}
	}
	
	IEnumerator OpenLeftDialogue(int mapNo, int element, int levelNO, float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		
		MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		QuestMenu_Controller questMenuController = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
		questMenuController.UpdateLeftDialogueCharacter(mapNo, levelNO, element, mainMenuController.panel_Map);
		mainMenuController.OpenLeftDialogueCharacter(levelNO);
	}
	
	/// <summary>
	/// Reacts only to "SpriteBattle". It opens the friend panel and hides the level panel. If the
	/// friends grid has no children yet, it also adds a loading panel under the UI root.
	/// </summary>
	private void SimpleButtonEventHandler (SimpleButtonParams buttonParams) {
		GARNOREN.MotM.Player player = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player>();
		switch (buttonParams.buttonName) {
		case "SpriteBattle":
			MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
			mainMenuController.EnableFriendPanel ();
			mainMenuController.panel_LevelAndExperience.SetActive (false);
			GameObject grid = mainMenuController.panel_Friends.transform.FindChild ("Scroll View").FindChild ("Grid").gameObject;
			if (grid.transform.childCount == 0)
			{
				NGUITools.AddChild(GameObject.Find ("UI Root"), (GameObject) Resources.Load("Prefabs/PanelLoading"));
			}
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
