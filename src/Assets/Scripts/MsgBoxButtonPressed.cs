/*
 * Handles touch presses on the message box buttons and the purchase close button, chosen by the
 * object's own name. While a button is held it shows the child ButtonPressed overlay. On a release
 * that did not follow a drag it plays the forward sound, then either passes OK to MsgBox.Response
 * or closes the box for Cancel and ClosePurchase.
 */
using UnityEngine;
using GARNOREN.MotM;

public class MsgBoxButtonPressed : MonoBehaviour {
	private bool isDragged = false;
    void Start () {
	
	}
	
	void Update () {
	
	}
    
    void OnPress (bool pressed) { 
		if (pressed) {
			switch (transform.name){
			case "ButtonClosePurchase":
					transform.FindChild("ButtonPressed").gameObject.SetActive(true);
					break;
			case "ButtonOK":
					transform.FindChild("ButtonPressed").gameObject.SetActive(true);
					break;
			case "ButtonCancel":
					transform.FindChild("ButtonPressed").gameObject.SetActive(true);
					break;
			default:
					break;
			}
		} else {
			switch (transform.name){
			case "ButtonClosePurchase":
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
			case "ButtonOK":
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
			case "ButtonCancel":
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
			default:
					break;
			}
		}
		
		// Every press lands in the else branch and clears isDragged, so a drag cancels only the
		// release that ends the same touch.
		if (pressed == false && isDragged == false) {
			// Player and MsgBox are found by name on each release, and GameObject.Find only
			// returns active objects.
			GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
			switch (transform.name){
			case "ButtonOK":
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
					GameObject.Find("MsgBox").GetComponent<MsgBox>().Response();
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
			case "ButtonCancel":
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
					GameObject.Find("MsgBox").GetComponent<MsgBox>().Close();
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
			case "ButtonClosePurchase":
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
					GameObject.Find("MsgBox").GetComponent<MsgBox>().Close();
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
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
