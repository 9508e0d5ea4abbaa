/*
 * Battle end-screen buttons, dispatched by object name on release. Button End restores time scale
 * and loads MainMenu. Button Continue asks the battle manager for the next wave. Button Victory
 * resumes time, hides the end container and calls ShowRulet.
 */
using UnityEngine;

public class WaveScreen_Pressed : MonoBehaviour
{
	public GameObject battle_manager;
	void Start(){
	}

	public void OnPress(bool pressed){
		if(pressed == false) {
			if(this.gameObject.name == "Button End") {
				GARNOREN.MotM.Player _player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				int addEarnedSoftCurrency = battle_manager.GetComponent<Manager_Battle>().totalSoftCurrency;
				string[] stringArray = new string[4];
				stringArray[0] = "0";
				stringArray[1] = "0";
				stringArray[2] = "0";
				stringArray[3] = "0";
				for(int i=0; i<_player.GetNofTeamUnits(); i++) {

				}

				Time.timeScale=1.0f;
				Application.LoadLevel("MainMenu");
			}
			
			if(this.gameObject.name == "Button Continue") {
				battle_manager.GetComponent<Manager_Battle>().ContinueToNextWave();
			}
			
			if(this.gameObject.name == "Button Victory") {
				Time.timeScale = 1.0f;
				battle_manager.GetComponent<Manager_Battle>().HideEnd_Container();
				battle_manager.GetComponent<Manager_Battle>().ShowRulet();
			}
			
		}	
		
	}
	void Update () {

	}
}
