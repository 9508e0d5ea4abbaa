/*
 * Rebuilds the area button grid each time its object becomes active: old buttons are destroyed,
 * seven labelled buttons are created under the grid, and only the first stays clickable.
 */
using UnityEngine;

public class Map_Area_Controller : MonoBehaviour {
	public GameObject area_Grid;
	public GameObject areaButton_Prefab;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable()
	{
		this.SetAreaButtons ();		
	}

	public void SetAreaButtons () 
	{
		foreach(Transform child in area_Grid.transform)
		{
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// the new ones are added.
			Destroy(child.gameObject);
		}
		
		for (int i = 0; i < 7; i++) 
		{
			GameObject areaButton = Instantiate (areaButton_Prefab, area_Grid.transform.position, Quaternion.identity) as GameObject;
			
			
			areaButton.transform.FindChild("Label").GetComponent<UILabel>().text = "Area " + (i + 1);
			areaButton.transform.parent = area_Grid.transform;
			areaButton.transform.localScale = new Vector3 (2.0f, 2.0f, 2.0f);
			if(i != 0)
			{
				// Without its BoxCollider a button gets no NGUI touch events, which leaves Area 1
				// as the only button that reaches Map_Area_Buttons_Pressed.
				areaButton.GetComponent<BoxCollider>().enabled = false;
			}			
		}
		
		area_Grid.GetComponent<UIGrid>().Reposition();
	}
}
