/*
 * Reacts only to releases that did not follow a drag. Only Button_BackToHomeScreen acts, asking
 * Menu_Controller to swap panels; Replay and Revenge do nothing.
 */
using UnityEngine;

public class PvPLog_Buttons_Pressed : MonoBehaviour {
	private bool isDragged = false;
    void Start () {
	
	}
	
	void Update () {
	
	}
    
    void OnPress (bool pressed) { 
		if (pressed == false && isDragged == false) {
			switch (transform.name){
			case "Button_Replay":
				break;
			
			case "Button_Revenge":
				break;
			
			case "Button_BackToHomeScreen":
					GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_PvPLog");
					break;
			
			default:
					break;
			}
		} else {
			isDragged = false;
		}
	}
	
	void OnDragOver () {
		isDragged = true;
	}
}
