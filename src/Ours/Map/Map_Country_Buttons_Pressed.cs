/*
 * Turns a release on a country map screen button into a panel switch through Menu_Controller,
 * chosen by the button's GameObject name. A drag between press and release cancels the switch.
 */
using UnityEngine;

public class Map_Country_Buttons_Pressed : MonoBehaviour {
	
	private bool isDragged;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The press-down event clears isDragged, so only a release with no OnDragOver since the press
	/// acts. A dragged release just clears the flag.
	/// </summary>
	void OnPress(bool pressed)
	{
		if(!pressed && !isDragged)
		{
			switch(gameObject.name)
			{
			case "Button_BackToHomeScreen": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_Map_Country"); 
				break;
			// Spawned country buttons keep the "(Clone)" suffix that Instantiate adds, so this
			// case catches every one of them.
			case "Button_Country(Clone)": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Map_Area", "Panel_Map_Country"); 
				break;
			case "Button_BackToBattle": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Battle", "Panel_Map_Country"); 
				break;
			default: break;
			}
		}
		else
		{
			isDragged = false;
		}
	}
	
	void OnDragOver()
	{
		isDragged = true;
	}
}
