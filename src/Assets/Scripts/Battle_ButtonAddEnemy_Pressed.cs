/*
 * On release, spawns an enemy character prefab at the origin and links a new yellow health bar to
 * it. The bar goes under the UI root at scale 240, and the character is turned 90 degrees about Y.
 */
using UnityEngine;

public class Battle_ButtonAddEnemy_Pressed : MonoBehaviour {
	
	public GameObject UIRoot;
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	void OnPress(bool isPressed) {
		if(isPressed == false) {
			Vector3 pos = Vector3.zero;
			pos.y = 0.4f;
			GameObject newChar = (GameObject) Instantiate(Resources.Load("Prefabs/Character_Enemy_Melee1"), Vector3.zero, Quaternion.identity);
			
			GameObject newHealthBar = (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Yellow"), Vector3.zero, Quaternion.identity);
			newChar.GetComponent<Char>().HealthBar = newHealthBar;
			
			newHealthBar.transform.parent = this.UIRoot.transform;
			newHealthBar.transform.localScale = new Vector3(240, 240, 240);
			newChar.transform.localEulerAngles = new Vector3(0,90,0);
		}	
		
	}
}
