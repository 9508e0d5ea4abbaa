/*
 * Handles press and drag events for the arena menu's buttons, choosing what to do from the
 * GameObject's name and passing each action to the ArenaMenu_Manager in the scene. A press shows
 * the button's pressed look. A release runs the button's action only if no drag happened since the
 * press; a release after a drag just removes the highlight. Opponent buttons carry the array index
 * that ArenaMenu_Manager gave them when it built the list, and that index later picks the
 * opponent.
 */
using UnityEngine;

public class ArenaMenu_Buttons_Pressed: MonoBehaviour {

	/// <summary>
	/// Set by OnDrag and cleared on each press, so only a drag during the current gesture
	/// suppresses the release action.
	/// </summary>
	private bool isDragged = false;
	public int index = 0;
	/// <summary>
	/// Position of this button's opponent in the player's random-opponent array; written by
	/// ArenaMenu_Manager.InitializeFriendList for each Sprite_Battle button.
	/// </summary>
	public int opponentButtonIndex = 0;

	void Start () {
	}
		
	void Update () {
	}

	void OnDrag(){
		isDragged = true;
	}
	
	/// <summary>
	/// Receives true when the touch goes down and false when it is lifted. On a press, both the
	/// else branch and the final highlight block run: the highlight is switched off first and then
	/// on.
	/// </summary>
	void OnPress(bool pressed){

		// Looked up on every event, so a GameObject named ArenaMenu_Manager with that component
		// must exist whenever a button is pressed.
		ArenaMenu_Manager arenaMenuManager = GameObject.Find("ArenaMenu_Manager").GetComponent<ArenaMenu_Manager>();

		Tools.General.DebugLog("pressed");
		if(!pressed && !isDragged){
			switch (transform.name) {
			
				case "Button_Menu":
					arenaMenuManager.DisableArenaPanel();
					break;
				case "Sprite_Battle":
					arenaMenuManager.LightBackColors(opponentButtonIndex, false);
					arenaMenuManager.SetSelectedOpponentInformation(opponentButtonIndex);
					arenaMenuManager.EnableBattleConfirmationPanel();
					break;
				case "Sprite_BattleConfirm":
					arenaMenuManager.LightBattleConfirmButtonBackColors(transform, false);
					// Uses the index stored by the earlier Sprite_Battle release through
					// SetSelectedOpponentInformation, not this button's own field.
					arenaMenuManager.StartBattle(arenaMenuManager.selectedOpponentIndex);
					break;
				case "Sprite_Rules":
					arenaMenuManager.LightArenaTopRuleRewardButtonsBackColors(transform, false);
					arenaMenuManager.ShowHelpWindow();
					break;
				case "Sprite_Ranking":
					arenaMenuManager.LightArenaTopRuleRewardButtonsBackColors(transform, false);
					arenaMenuManager.EnableRankingRewardsPanel();
					break;
				case "Sprite_Reward":
					arenaMenuManager.LightArenaTopRuleRewardButtonsBackColors(transform, false);
					arenaMenuManager.EnablePointRewardsPanel();
					break;
				case "ArenaEnterButton_Easy":
					arenaMenuManager.LightGroupSelectButtonsBackColors(transform, false);
					arenaMenuManager.enableGroupSelectPopup(ArenaGroupTypes.AGT_EASY);
					break;
				case "ArenaEnterButton_Intermediate":
					arenaMenuManager.LightGroupSelectButtonsBackColors(transform, false);
					arenaMenuManager.enableGroupSelectPopup(ArenaGroupTypes.AGT_INTERMEDIATE);
					break;
				case "ArenaEnterButton_Hard":
					arenaMenuManager.LightGroupSelectButtonsBackColors(transform, false);
					arenaMenuManager.enableGroupSelectPopup(ArenaGroupTypes.AGT_HARD);
					break;
				case "Button_BackToArenaTop":
					arenaMenuManager.EnableArenaTopPanel();
					break;
				
				case "Sprite_Popup_Button_OK":
					arenaMenuManager.LightPopupBackColors(transform, false);
					arenaMenuManager.EnableOpponentSelectionPanel();
					break;
				case "Sprite_Popup_Button_CANCEL":
					arenaMenuManager.LightPopupBackColors(transform, false);
					arenaMenuManager.DisableGroupselectPopup();
					break;
				case "Button_BackToOpponentSelection":
					Tools.General.DebugLog("bastık");
					arenaMenuManager.BacktoOpponentSelectionPanel();
					break;
				default:
					break;
			}
		}else{ 
			isDragged = false;
			switch (transform.name) {
			
				case "Sprite_Battle":
					arenaMenuManager.LightBackColors(opponentButtonIndex, false);
					break;
				case "Sprite_BattleConfirm":
					arenaMenuManager.LightBattleConfirmButtonBackColors(transform, false);
					break;
				
				case "Sprite_Rules":
				case "Sprite_Ranking":
				case "Sprite_Reward":
					arenaMenuManager.LightArenaTopRuleRewardButtonsBackColors(transform, false);
					break;
				
				case "ArenaEnterButton_Easy":
				case "ArenaEnterButton_Intermediate":
				case "ArenaEnterButton_Hard":
					arenaMenuManager.LightGroupSelectButtonsBackColors(transform, false);
					break;
				
				case "Sprite_Popup_Button_OK":
				case "Sprite_Popup_Button_CANCEL":
					arenaMenuManager.LightPopupBackColors(transform, false);
					break;
				
				default:
					break;
			}
		}

		if(pressed){
			switch (transform.name) {
			
				case "Sprite_Battle":
					arenaMenuManager.LightBackColors(opponentButtonIndex, true);
					break;
				case "Sprite_BattleConfirm":
					arenaMenuManager.LightBattleConfirmButtonBackColors(transform, true);
					break;
				
				case "Sprite_Rules":
				case "Sprite_Ranking":
				case "Sprite_Reward":
					arenaMenuManager.LightArenaTopRuleRewardButtonsBackColors(transform, true);
					break;
				
				case "ArenaEnterButton_Easy":
				case "ArenaEnterButton_Intermediate":
				case "ArenaEnterButton_Hard":
					arenaMenuManager.LightGroupSelectButtonsBackColors(transform, true);
					break;
				
				case "Sprite_Popup_Button_OK":
				case "Sprite_Popup_Button_CANCEL":
					arenaMenuManager.LightPopupBackColors(transform, true);
					break;
			}
		}

	}
}
