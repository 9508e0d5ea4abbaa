using UnityEngine;

public class Save_DebugTool_Pressed : MonoBehaviour {
	public GameObject manager;
	// Use this for initialization
	void Start () {
		
	}

	void OnPress (bool pressed)
	{
		// NGUI sends false on release, so the save runs once, when the press ends.
		if (pressed == false) {

			manager.GetComponent<Manager_Battle>().SaveDebugTool();

		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
