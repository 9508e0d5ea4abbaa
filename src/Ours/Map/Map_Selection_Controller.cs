/*
 * Rebuilds the map selection grid from the player's base maps each time the object is enabled. Map
 * IDs are comma-separated "world,area,tier,map" strings. A first pass collects the distinct tiers,
 * a second counts the maps in each tier, and a third spawns one tier holder per tier with that
 * many map buttons, each handed a rebuilt ID for Map_Map_Selection_Buttons_Pressed. The world,
 * area, tier and map ID fields are scratch state shared by these passes.
 */
using UnityEngine;
using System.Collections;

public class Map_Selection_Controller : MonoBehaviour {

	public GameObject mapSelection_Grid;
	public GameObject mapSelectionButton_PreFab;
	public GameObject mapTier_PreFab;

	private string worldID;
	private string areaID;
	private string tierID;
	private string mapID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable () 
	{
		this.SetMapSelectionButtons ();		
	}

	public void SetMapSelectionButtons () 
	{
		foreach(Transform child in mapSelection_Grid.transform)
		{
			// Destroy only takes effect at the end of the frame, so the old tier holders still
			// exist while the new ones are created.
			Destroy(child.gameObject);
		}

		System.Collections.ArrayList _playerMaps = new System.Collections.ArrayList();
		_playerMaps = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player> ().GetBaseMaps ();
		
		System.Collections.ArrayList tiers = new System.Collections.ArrayList();
		System.Collections.ArrayList numOfMaps = new System.Collections.ArrayList();
		
		// collect the distinct tiers of the maps
		for(int i = 0; i < _playerMaps.Count; i++)
		{
			CBaseMap _map = (CBaseMap)_playerMaps[i];
			string[] _mapInfo = _map.mapID.ToString().Split(',');
			// Tiers are compared as strings. worldID and areaID end up taken from the last map
			// that introduced a new tier.
			if(tiers.Contains(_mapInfo[2])) 
			{
				continue;
			}
			else
			{
				tiers.Add (_mapInfo[2]);
				numOfMaps.Add (0);
				
				worldID = _mapInfo[0];
				areaID = _mapInfo[1];
			}
		}
		
		// count the num of maps each tier has
		for(int i = 0; i < _playerMaps.Count; i++)
		{
			CBaseMap _map = (CBaseMap)_playerMaps[i];
			string[] _mapInfo = _map.mapID.ToString().Split(',');
			
			// Tier numbers index numOfMaps directly, so the tiers must be numbered 1 to n. For
			// example, maps 1,1,1,1 then 1,1,2,1 and 1,1,2,2 give tiers ["1","2"] and counts
			// [1,2].
			int position = int.Parse (_mapInfo[2]);
			int numMapAlreadyInArr = (int)numOfMaps[position - 1];
			numOfMaps[position - 1] = numMapAlreadyInArr + 1;
		}
		
		// The count runs across tiers, so button labels continue from one tier to the next: counts
		// [1,2] give labels 1, 2 and 3.
		int currentMapNum = 0;
		
		// create the gui maps
		for (int i = 0; i < tiers.Count; i++) 
		{

			GameObject _mapTierObj = Instantiate ( mapTier_PreFab, mapSelection_Grid.transform.position, Quaternion.identity) as GameObject;
			_mapTierObj.transform.parent = mapSelection_Grid.transform;
			_mapTierObj.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);

			// The rebuilt IDs assume tier i+1 and map numbers 1 to the tier's count, whatever the
			// exact IDs read above.
			tierID = (i+1).ToString ();
			
			int numOfPlayedMaps = 0;
			bool IsTierPlayable = false;
			if(i >= 1)
			{
				// A tier after the first becomes playable once its played count reaches the number
				// of maps in the tier before it.
				numOfPlayedMaps = GetPlayedPlayerMapsGivenTier(i);
				
				if(numOfPlayedMaps >= (int)numOfMaps[(i-1)] && numOfMaps.Count > 0)
				{
					IsTierPlayable = true;
				}
			}			
						
			for (int j = 0; j < (int)numOfMaps[i]; j++)
			{
				currentMapNum++;
				
				mapID = (j+1).ToString();
				
				string tempMapID = worldID + ","+areaID+","+tierID+","+mapID;
				
				GameObject _playerMapObj = Instantiate ( mapSelectionButton_PreFab, _mapTierObj.transform.position, Quaternion.identity) as GameObject;
				_playerMapObj.GetComponent <Map_Map_Selection_Buttons_Pressed>().MapID = tempMapID;
				_playerMapObj.transform.parent = _mapTierObj.transform;
				_playerMapObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				
				CBaseMap _map = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player> ().GetBaseMap (tempMapID);
				
	
				// Red is only a provisional colour. The playability check at the end of this loop
				// sets the final one.
				_playerMapObj.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
				
				_playerMapObj.transform.FindChild ("Label_Map_Number").GetComponent<UILabel> ().text = "" + currentMapNum;
				_playerMapObj.transform.FindChild ("Label_Map_Reward").GetComponent<UILabel> ().text = "";
				_playerMapObj.transform.FindChild ("Label_Occupied_Turn").GetComponent<UILabel> ().text = "1";

				_playerMapObj.transform.FindChild ("Sprite").transform.FindChild ("Label_Map_Difficulty").GetComponent<UILabel> ().text = "";
				
				
				Vector3 pos = _playerMapObj.transform.localPosition;

				// Sets the local y inside the holder by tier size; for example, two maps sit at 43
				// and -43. A tier with more than four maps keeps the spawn position.
				switch((int)numOfMaps[i])
				{
				case (1): 
					pos.y = 0;
					break;
				case (2):
					if(j == 0) {pos.y = 43;}
					if(j == 1) {pos.y = -43;}
					
					break;
				case (3):
					if(j == 0) {pos.y = 86;}
					if(j == 1) {pos.y = 0;}
					if(j == 2) {pos.y = -86;}
					
					break;
				case (4):
					if(j == 0) {pos.y = 100;}
					if(j == 1) {pos.y = 34;}
					if(j == 2) {pos.y = -34;}
					if(j == 3) {pos.y = -100;}
					break;
				default:
					break;
				}

				_playerMapObj.transform.localPosition = pos;
			
				// The first tier is always white. Later tiers stay red unless IsTierPlayable is
				// set.
				if(!IsTierPlayable && i != 0)
				{
					_playerMapObj.transform.FindChild("Background").GetComponent<UISprite>().color = Color.red;
				}
				else
				{
					_playerMapObj.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
				}
			}
		}
		mapSelection_Grid.GetComponent<UIGrid>().Reposition();
	}
	
	public int GetPlayedPlayerMapsGivenTier(int tier)
	{
		return 0;	
	}
}
