using UnityEngine;

public class DebugConsoleManager : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	/**
	 Overlap the debug log panel on the current screen.
	 
	 */
	public GameObject PanelDebugConsole ;
	
	/**
	Label for provide the log data 
	 
	*/
	public GameObject OutputLabel;
	
	public GameObject scroolView;
	
	// Use the ShowDebugConsole for showing log panel
	public void ShowDebugConsole(string logData)
	{
		if( OutputLabel )
		{
			OutputLabel.transform.GetComponent<UILabel>().text = logData; 
		}
		else
		{
			Tools.General.DebugLog ("ShowDebugConsole->OutputLabel property is empty");
		}
		
		PanelDebugConsole.gameObject.SetActive(true);
	}
}
