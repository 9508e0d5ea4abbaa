/*
 * Rebuilds the country button grid each time its object becomes active. It destroys old buttons,
 * creates five labelled buttons under the grid, and leaves only the first clickable.
 */
using UnityEngine;

public class Map_Country_Controller : MonoBehaviour {
	public GameObject country_Grid;
	public GameObject countryButton_Prefab;

	public Map[] maps;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		this.SetCountryButtons ();		
	}

	public void SetCountryButtons () 
	{		
		foreach(Transform child in country_Grid.transform)
		{
			// Destroy is deferred to the end of the frame, so the old buttons are still children
			// while the new ones are parented.
			Destroy(child.gameObject);
		}

		for (int i = 0; i < 5; i++) 
		{
			GameObject countryButton = Instantiate (countryButton_Prefab, country_Grid.transform.position, Quaternion.identity) as GameObject;
				
			countryButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Country " + (i + 1);
			countryButton.transform.parent = country_Grid.transform;
			countryButton.transform.localScale = new Vector3 (2.0f, 2.0f, 1.0f);
			if(i != 0)
			{
				// Turning off the collider blocks NGUI touch events, so Country 1 is the only
				// button whose presses reach Map_Country_Buttons_Pressed.
				countryButton.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		country_Grid.GetComponent<UIGrid>().Reposition();
	}


}
