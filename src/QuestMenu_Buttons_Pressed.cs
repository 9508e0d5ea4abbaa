/*
 * Handles taps on the quest menu's buttons by running an action chosen by the tapped object's
 * name. OnDrag sets a flag. OnPress runs the action only on a release that did not follow a drag,
 * and clears the flag on any other press event. Each action finds its controllers by object name
 * at the moment it runs. In the quest flow, QuestButton stores its mapId in the quest menu
 * controller, and a later friend-item tap reads it back to load the battle.
 */
using UnityEngine;
using GARNOREN.MotM;

public class QuestMenu_Buttons_Pressed : MonoBehaviour {
	
	/// <summary>
	/// Cleared on press-down and on a release after a drag, so a drag that ends over a button never
	/// counts as a tap.
	/// </summary>
	private bool isDragged;
	
	/*Friend List*/
	public PlayerShortDesc playerDesc;
	//*END* - Friend List

	/*Battle*/
	private Player player;
	
	/*Map Select*/
	public string mapId = string.Empty;
	private static System.Collections.Generic.Dictionary<string,int> rm;
	/// <summary>
	/// Passed to Battle_Controller.LoadMap when a friend item is tapped during a quest.
	/// </summary>
	public bool isPlayable = true;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrag()
	{
		isDragged = true;
	}
	
	void OnPress(bool pressed)
	{
		// Logs every press event, including press-down and drag releases, before any filtering.
		Tools.General.DebugLog("pressed");
		if (!pressed && !isDragged)
		{
			// Looked up on each accepted release for every button name, even for cases that never
			// use the player.
			player = GameObject.Find("Player").GetComponent<Player>();
		
			// Matches on the GameObject's scene name, so a renamed button falls through to default
			// and does nothing.
			switch (transform.name)
			{
				case ("WorldButton_1"):				
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableWorldButtons(1);
				break;
				
				case ("WorldButton_2"):				
				break;
				
				case ("WorldButton_3"):				
				break;
				
				case ("WorldButton_4"):				
				break;
				
				case ("WorldButton_5"):				
				break;
				
				case ("WorldButton_6"):				
				break;
				
				case ("AreaButton_1"):
					Tools.General.DebugLog ("pressed : " + transform.name);
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableQuestButtons();
					
				break;
				
				case ("AreaButton_2"):				
				break;
				
				case ("AreaButton_3"):				
				break;
				
				case ("AreaButton_4"):				
				break;
				
				case ("AreaButton_5"):				
				break;
				
				case ("HomeMenu_Button"):
					player.GetSoundManager().StopSound("Map.akb");
					player.GetSoundManager().PlaySound("Theme.akb");
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_37_AmbBG_loop_c.akb");
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableQuestPanel();
				break;
				
				case ("WorldMenu_Button"):
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableWorldButtons(1);
				break;
				
				case ("BackToAreaSelection_Button"):
					// The arguments 1 and "out" are passed through unchanged to the controller.
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableAreaButtons(1,"out");
				break;
				
				case ("BackToQuestSelection_Button"):
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableFriendButtons();
					// Runs after DisableFriendButtons so the map panel's colliders are refreshed
					// once the friend buttons are gone.
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();
				break;
				
				case ("QuestButton"):
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().SetFriendButtons();
					// Saves this button's mapId, which the friend item case later reads back with
					// GetSelectedMapID.
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().SetSelectedMapID(mapId);
					GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableQuestButtons();
				break;
				
				case ("FriendInfoButtonItem(Clone)"):
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
					
					// Stored before the mode checks, so the chosen friend is set in both quest and
					// arena mode.
					player.lastSelectedFriend = playerDesc;
					// In quest mode, removes the friend from the home menu list by PlayerID, then
					// loads the map saved earlier by QuestButton.
					if (player.bPressedQUESTorPVP == BattleType.BT_Quest)
					{
						MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
						mainMenuController.RemoveFriendFromList(player.lastSelectedFriend.PlayerID);
						
						string mapID = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().GetSelectedMapID();
					
						GameObject.Find("Battle_Manager").GetComponent<Battle_Controller>().LoadMap(mapID,isPlayable);
					}
					
					if (player.tutorialManager.bTutorial2_Quest)
					{
						player.tutorialManager.Finish_Tutorial3_Battle2 ();
					}
				
					// In arena mode, no map is loaded here; the battle confirmation panel is
					// opened instead.
					if (player.bPressedQUESTorPVP == BattleType.BT_Arena)
					{
						ArenaMenu_Manager arenaMenuManager = GameObject.Find("ArenaMenu_Manager").GetComponent<ArenaMenu_Manager>();
						arenaMenuManager.EnableBattleConfirmationPanel();	
					}
				break;
				default:
				break;
			}
		}
		else
		{
			isDragged = false;
		}
	}
}
