/*
 * Turns a release on a map-area screen button into a panel switch through Menu_Controller, chosen
 * by the button's GameObject name. A drag over the button between press and release cancels the
 * switch.
 */
using UnityEngine;

public class Map_Area_Buttons_Pressed : MonoBehaviour {
	
	private bool isDragged;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// NGUI calls this with true on touch down and false on release. The down event clears
	/// isDragged, so only a release with no OnDragOver since then acts, and a dragged release just
	/// clears the flag.
	/// </summary>
	void OnPress(bool pressed)
	{
		if(!pressed && !isDragged)
		{
			switch(gameObject.name)
			{
			case "Button_BackToHomeScreen": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_Map_Area"); 
				break;
			// Area buttons made by Instantiate carry the "(Clone)" suffix, which is why this case
			// matches it.
			case "Button_Area(Clone)": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Map_Selection", "Panel_Map_Area"); 
				break;
			case "Button_BackToCountryMap": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Map_Country", "Panel_Map_Area"); 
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
