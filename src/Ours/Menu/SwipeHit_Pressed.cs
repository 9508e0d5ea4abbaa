using UnityEngine;

public class SwipeHit_Pressed : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnPress(bool pressed)
	{		
		// Sets the flag on press-down, not release, and nothing in this class clears it.
		if(pressed)
		{
			GameObject g = GameObject.Find("HomeMenu_Manager");
			MainMenu_Controller mc = g.GetComponent<MainMenu_Controller>();
			mc.bSwipeHero = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
