using UnityEngine;
public class DialogueSkipManager : MonoBehaviour {
	bool isDragged;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//this method is expanded onto the "Dialogue Background" widget's
	//drag script.  THe purpose is to call the onClick function on the 
	//"Next Dialogue" button to activate the next page; it also manages
	//the UIButton state.
	void OnPress (bool pressed) {
		if(pressed && !isDragged){
			// The button must be a sibling named "Next Dialogue Button", or the lookup returns
			// null and this throws.
			transform.parent.FindChild("Next Dialogue Button").GetComponent<UIButton>().SetState(UIButtonColor.State.Pressed,true);
		}
		if(!pressed && !isDragged){
			// Release fires OnClick, then resets the button to Normal so it doesn't stay pressed.
			transform.parent.FindChild("Next Dialogue Button").GetComponent<UIButton>().SendMessage("OnClick");
			transform.parent.FindChild("Next Dialogue Button").GetComponent<UIButton>().SetState(UIButtonColor.State.Normal,true);
		}
		else{isDragged = false;}
	}
}
