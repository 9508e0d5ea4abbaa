/*
 * Builds three kinds of button layout under assigned grids: five country buttons, seven area
 * buttons, and four tiers of map selection buttons. Each builder then shows the owning panel and
 * has the NGUI grid lay out its children. None of the builders clears existing children, so each
 * call adds another full set.
 */
using UnityEngine;

public class Map_Controller : MonoBehaviour {
	
	public GameObject panel_Country;
	public GameObject country_Grid;
	public GameObject countryButton_Prefab;

	public GameObject panel_Area;
	public GameObject area_Grid;
	public GameObject areaButton_Prefab;

	public GameObject panel_MapSelection;
	public GameObject mapSelection_Grid;
	public GameObject mapSelectionButton_PreFab;
	public GameObject mapTier_PreFab;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetCountryButtons () 
	{	
		// Labels run from "Country 1" to "Country 5", taken from the zero-based loop index plus
		// one.
		for (int i = 0; i < 5; i++) 
		{
			GameObject countryButton = Instantiate (countryButton_Prefab, country_Grid.transform.position, Quaternion.identity) as GameObject;
			
			countryButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Country " + (i + 1);
			countryButton.transform.parent = country_Grid.transform;
			countryButton.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
		
		panel_Country.transform.gameObject.SetActive (true);
		country_Grid.GetComponent<UIGrid>().Reposition();
	}

	public void SetAreaButtons () 
	{
		for (int i = 0; i < 7; i++) 
		{
			GameObject areaButton = Instantiate (areaButton_Prefab, area_Grid.transform.position, Quaternion.identity) as GameObject;
			
			areaButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Area " + (i + 1);
			areaButton.transform.parent = area_Grid.transform;
			areaButton.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
		
		panel_Area.transform.gameObject.SetActive (true);
		area_Grid.GetComponent<UIGrid>().Reposition();
	}

	public void SetMapSelectionButtons () 
	{

		// Tier i gets i+1 buttons, so the four tiers hold 1, 2, 3 and 4 buttons, ten in all.
		for (int i = 0; i < 4; i++) 
		{
			// Setup the layout holder
			GameObject mapTierObj = Instantiate ( mapTier_PreFab, mapSelection_Grid.transform.position, Quaternion.identity) as GameObject;
			mapTierObj.transform.parent = mapSelection_Grid.transform;
			mapTierObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			
			for (int j = 0; j < (i + 1); j++)
			{
				// Create the map tiles for each tier
				GameObject mapSelectionObj = Instantiate (mapSelectionButton_PreFab, mapTierObj.transform.position, Quaternion.identity) as GameObject;
				mapSelectionObj.transform.parent = mapTierObj.transform;
				mapSelectionObj.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
	
				// Only the local y is overridden. The x and z values stay as they were after
				// spawning at the tier holder's position.
				Vector3 pos = mapSelectionObj.transform.localPosition;

				// Buttons in a tier are spaced symmetrically about zero: two sit at 43 and -43,
				// three at 86, 0 and -86, and four at 100, 34, -34 and -100.
				switch (i + 1)
				{
				case 1: 
						pos.y = 0;
						break;
				case 2:
						if(j == 0) {pos.y = 43;}
						if(j == 1) {pos.y = -43;}
					
						break;
				case 3:
						if(j == 0) {pos.y = 86;}
						if(j == 1) {pos.y = 0;}
						if(j == 2) {pos.y = -86;}
					
						break;
				case 4:
						if(j == 0) {pos.y = 100;}
						if(j == 1) {pos.y = 34;}
						if(j == 2) {pos.y = -34;}
						if(j == 3) {pos.y = -100;}
						break;
				default:
					break;
				}

				mapSelectionObj.transform.localPosition = pos;
			}
		}

		panel_MapSelection.transform.gameObject.SetActive (true);
		// Reposition arranges the tier holders within the grid. The button offsets set above are
		// local to each holder.
		mapSelection_Grid.GetComponent<UIGrid>().Reposition();

	}
}
