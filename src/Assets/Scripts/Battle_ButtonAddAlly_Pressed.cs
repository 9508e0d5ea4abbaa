/*
 * Battle-screen button handler that acts on release. The button named Button_Home restores normal
 * time scale, stops three battle sound cues and loads the HomeMenu scene. Any other button spawns
 * an ally character prefab, links a green health bar to it and turns it 90 degrees about Y.
 */
using UnityEngine;

public class Battle_ButtonAddAlly_Pressed : MonoBehaviour {

	public GameObject UIRoot;

	void Start () {
	
	}

	void Update () {
	
	}

	void OnPress(bool isPressed) {
		if(isPressed == false) {
			if(this.transform.name == "Button_Home") {
				Time.timeScale = 1.0f;
				GARNOREN.MotM.Player _player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
				_player.GetSoundManager().StopSound("Battle1_A.akb");
				_player.GetSoundManager().StopSound("Battle1_B.akb");
				_player.GetSoundManager().StopSound("Upbeat.akb");
				Application.LoadLevel("HomeMenu");
			}
			else {
				Vector3 pos = Vector3.zero;
				pos.y = 0.4f;
				GameObject newChar = (GameObject) Instantiate(Resources.Load("Prefabs/Character_Ally_Warrior"), Vector3.zero, Quaternion.identity);
				
				GameObject newHealthBar = (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
				newChar.GetComponent<Char>().HealthBar = newHealthBar;
				
				// The bar is parented under the UI root before it is scaled, so the 240 scale
				// applies in that root's local space.
				newHealthBar.transform.parent = this.UIRoot.transform;
				newHealthBar.transform.localScale = new Vector3(240, 240, 240);
				
				newChar.transform.localEulerAngles = new Vector3(0,90,0);
			}
		}	
	}
}
