/*
 * Handles releases on map-selection panel buttons. The two back buttons switch panels through
 * Menu_Controller. A spawned map button looks up its map on the player by MapID and, for a PvP
 * map, selects a device and spawns an AI player. As in the other map button handlers, a drag
 * between press and release cancels the action.
 */
using UnityEngine;

public class Map_Map_Selection_Buttons_Pressed : MonoBehaviour {
	
	private bool isDragged;

	/// <summary>
	/// Map_Selection_Controller sets this to the map's "world,area,tier,map" ID when it spawns the
	/// button.
	/// </summary>
	public string MapID = string.Empty;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress(bool pressed)
	{
		if(!pressed && !isDragged)
		{
			switch(gameObject.name)
			{
			case "Button_BackToHomeScreen": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_Map_Selection"); 
				break;
			case "Button_BackToAreaMap": 
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Map_Area", "Panel_Map_Selection"); 
				break;
			case "Button_Map_Selection(Clone)":
					GARNOREN.MotM.Player player = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player>();
					CBaseMap bMap = player.GetBaseMap (MapID);

					bool isMapPvP = false;
				
					// Three fixed map IDs count as PvP. Each one sets a different PvP device ID:
					// 0, 1 and 2 in the order checked.
					if(bMap.mapID == "1,1,3,1") {
						isMapPvP = true;

						player.SetCurrentPvP_DeviceID(0);

					}
					else if(bMap.mapID == "1,1,4,1") {
						isMapPvP = true;

						player.SetCurrentPvP_DeviceID(1);

					}
					else if(bMap.mapID == "1,1,5,1") {
						isMapPvP = true;

						player.SetCurrentPvP_DeviceID(2);

					}
					else {
						isMapPvP = false;
					}


				if (isMapPvP)
				{

					// The spawned object is named "Player_AI(Clone)", which is the name
					// Menu_Controller.Start looks for when it destroys a leftover AI player.
					GameObject aiPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Player_AI"), Vector3.zero, Quaternion.identity);
				}
				else
				{
					var temp = new Color();
					temp = transform.FindChild("Background").GetComponent<UISprite>().color;
				}
				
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
