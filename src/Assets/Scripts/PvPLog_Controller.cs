/*
 * Rebuilds the PvP log grid each time the object is enabled, replacing any old rows with five
 * fresh copies of the prefab and laying them out.
 */
using UnityEngine;

public class PvPLog_Controller : MonoBehaviour {
	public GameObject pvpLog_Grid;
	public GameObject pvpLogItem_PreFab;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable(){
		SetPvPLogItems();
	}

	void SetPvPLogItems() {
		// Walks backwards because detaching shifts later indices; detaching also keeps the rows
		// out of Reposition, since Destroy only acts at the end of the frame.
		for (int i = pvpLog_Grid.transform.childCount - 1; i >= 0; i--){
			Transform oldItem = pvpLog_Grid.transform.GetChild(i);
			oldItem.parent = null;
			Destroy(oldItem.gameObject);
		}
		for (int i = 0; i < 5; i++){
			GameObject pvpLogItem = Instantiate(pvpLogItem_PreFab, pvpLog_Grid.transform.position, Quaternion.identity) as GameObject;
			pvpLogItem.transform.parent = pvpLog_Grid.transform;
			pvpLogItem.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);	
		}
		pvpLog_Grid.GetComponent<UIGrid>().Reposition();
	}
}
