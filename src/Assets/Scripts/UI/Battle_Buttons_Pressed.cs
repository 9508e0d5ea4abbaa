/*
 * Routes button releases in the battle screens to Battle_Controller by GameObject name. Map
 * buttons are instantiated prefabs, so Unity names them with the "(Clone)" suffix, and SetMaps
 * fills in their mapID and isPlayable.
 */
using UnityEngine;


public class Battle_Buttons_Pressed : MonoBehaviour {

	public GameObject battleManager;
	public bool isPlayable = true;
	public string mapID; 

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Acts only on release (pressed is false); press-down events do nothing.
	/// </summary>
	void OnPress(bool pressed){

		if(!pressed){
			switch (transform.name) {

			case "Button_Quest":
				battleManager.GetComponent<Battle_Controller>().EnableBattleQuestPanel();
				break;

			case "Button_Quest_BackToHomeScreen":
				battleManager.GetComponent<Battle_Controller>().EnableMainMenuPanel();
				break;
				
			case "Button_BattleQuest_BackToHomeScreen":
				battleManager.GetComponent<Battle_Controller>().EnableMainMenuPanelandDisableBattleQuestPanel();
				break;
				
			case "Button_BattleQuest_BackToBattlePanel":
				battleManager.GetComponent<Battle_Controller>().EnableBattlePanelandDisableBattleQuestPanel();
				break;

			case "Button_Map(Clone)":
				// Finds the controller by object name rather than through the battleManager field.
				GameObject.Find("Battle_Manager").GetComponent<Battle_Controller>().LoadMap(mapID, isPlayable);
				break;

			default:
				break;
			}

		}

	}
}
