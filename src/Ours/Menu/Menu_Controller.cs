/*
 * Acts as the central panel switcher for the menus. Other scripts find the "Menu_Controller"
 * object and call ManagePanels with panel names, which resolve to assigned panel objects. A switch
 * fades the outgoing panel's TweenAlpha out over 0.20 s; a coroutine then deactivates that panel
 * and fades the incoming one in. The class also holds helpers for the AI panel, for relabelling
 * the edit-party back button after a switch, and for tinting the equipment filter buttons.
 */
using UnityEngine;
using System.Collections;

public class Menu_Controller : MonoBehaviour {
	public GameObject panel_MainMenu;
	public GameObject panel_MainMenu_Battle;
	public GameObject panel_MainMenu_Equipment;
	public GameObject panel_MainMenu_Home;
	public GameObject panel_MainMenu_Skill;
	public GameObject panel_MainMenu__Unit;
	public GameObject panel_Map_Area;
	public GameObject panel_Map_Country;
	public GameObject panel_Map_Selection;

	public GameObject panel_PvPLog;
	public GameObject panel_Skill_List;
	public GameObject panel_Skill_Detail;
	public GameObject panel_Units_Edit_Party;
	public GameObject panel_Units_Unit_List;
	public GameObject panel_Units_Heal_Unit;
	public GameObject panel_Units_Scout_Unit;
	public GameObject panel_Units_Scout_Unit_Detail;
	public GameObject panel_Skill_Create;
	public GameObject panel_Skill_Create_List;

	public GameObject Panel_AI;
	public GameObject Controller_Units_Heal_Unit;

	public GameObject panel_Equipment;
	public GameObject panel_Equipment_Detail;
	public GameObject Controller_MainMenu_Equipment;
	public GameObject Controller_Equipment_List;
	public GameObject Controller_Unit_List;
	public GameObject Controller_Equipment_Detail;
	public GameObject Controller_Unit_Scout;
	public GameObject Controller_Units_Scout_Detail;
	public GameObject Controller_Skill_List;
	public GameObject Controller_Skill_Create;
	public GameObject Controller_Units_Edit_Party;

	/// <summary>
	/// ManagePanels sets these and DisablePanel_Coroutine reads them later. A second switch before
	/// the coroutine resumes replaces both, so the pending coroutine acts on the newer pair.
	/// </summary>
	private GameObject enablePanel;
	private GameObject disablePanel;
	
	/// <summary>
	/// These are updated on every ManagePanels call. rootPanelName changes only when a resolved
	/// name is one of the main menu panels.
	/// </summary>
	public string previousPanelName;
	public string currentPanelName;
	public string rootPanelName;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;

		// Removes any AI player left over from a PvP map, which Map_Map_Selection_Buttons_Pressed
		// spawns under this clone name.
		if (GameObject.Find("Player_AI(Clone)") != null)
		{
			Destroy(GameObject.Find("Player_AI(Clone)").gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Back_Pressed_AI()
	{	
		Panel_AI.SetActive(false);
		panel_MainMenu__Unit.SetActive(true);
		GARNOREN.MotM.Player playerComponent = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		// The loop below indexes this four-entry array by team unit, so it expects no more than
		// four team units.
		string[] aiTactics = new string[4];

		aiTactics[0] = "0";
		aiTactics[1] = "0";
		aiTactics[2] = "0";
		aiTactics[3] = "0";


		for (int i = 0; i < playerComponent.GetNofTeamUnits(); i++)
		{
			Tools.General.DebugLog(aiTactics[i]);
		}
	}

	public void Pressed_AI()
	{
		Panel_AI.SetActive(true);
		panel_MainMenu__Unit.SetActive(false);
	}

	public void ManagePanels(string _enablePanel, string _disablePanel)
	{
		// The names are stored as passed, so an unknown name is kept here even though PanelObjects
		// resolves it to panel_MainMenu.
		previousPanelName = _disablePanel;
		currentPanelName = _enablePanel;

		enablePanel = PanelObjects(_enablePanel);
		disablePanel = PanelObjects(_disablePanel);

		// This uses Unity's null check on the GameObject. If the outgoing panel is unassigned, no
		// fade or coroutine runs, and the incoming panel is never shown.
		if(disablePanel) {
			PanelTweenAlphaDisable(disablePanel);
		} 

	}

	/// <summary>
	/// Resolves a panel name to its assigned object, and any name not listed falls back to
	/// panel_MainMenu. Main menu names also set rootPanelName. Because ManagePanels resolves the
	/// incoming name first, an outgoing main menu name is the one that ends up stored.
	/// </summary>
	GameObject PanelObjects(string _panelName)
	{
		GameObject retObj;

		switch(_panelName)
		{
			case "Panel_MainMenu": 
				retObj = panel_MainMenu; 
				rootPanelName = _panelName;
				break;
			case "Panel_MainMenu_Battle": 
				retObj = panel_MainMenu_Battle;
				rootPanelName = _panelName;
				break;
			case "Panel_MainMenu_Equipment": 
				retObj = panel_MainMenu_Equipment;
				rootPanelName = _panelName;
				break;
			case "Panel_MainMenu_Home": 
				retObj = panel_MainMenu_Home;
				rootPanelName = _panelName;
				break;
			case "Panel_MainMenu_Skill": 
				retObj = panel_MainMenu_Skill;
				rootPanelName = _panelName;
				break;
			case "Panel_MainMenu_Unit": 
				retObj = panel_MainMenu__Unit;
				rootPanelName = _panelName;
				break;
			case "Panel_Units_Edit_Party": 
				retObj = panel_Units_Edit_Party;
				break;
			case "Panel_Units_Unit_List": 
				retObj = panel_Units_Unit_List; 
				break;
			case "Panel_Units_Scout_Units": 
				retObj = panel_Units_Scout_Unit;
				break;
			case "Panel_Scout_Unit_Detail": 
				retObj = panel_Units_Scout_Unit_Detail;
				break;
			case "Panel_Units_Heal_Unit": 
				retObj = panel_Units_Heal_Unit;
				break;
			case "Panel_Map_Area": 
				retObj = panel_Map_Area;
				break;
			case "Panel_Map_Country": 
				retObj = panel_Map_Country;
				break;
			case "Panel_Map_Selection": 
				retObj = panel_Map_Selection;
				break;
			case "Panel_PvPLog": 
				retObj = panel_PvPLog;
				break;
			case "Panel_Equipment": 
				retObj = panel_Equipment;
				break;
			case "Panel_Equipment_Detail": 
				retObj = panel_Equipment_Detail;
				break;
			case "Panel_Skill_List": 
				retObj = panel_Skill_List;
				break;
			case "Panel_Skill_Detail": 
				retObj = panel_Skill_Detail;
				break;
			case "Panel_Skill_Create": 
				retObj = panel_Skill_Create;
				break;
			case "Panel_Skill_Create_List": 
				retObj = panel_Skill_Create_List;
				break;
			default: 
				retObj = panel_MainMenu; 
				break;
		}
		return retObj;
	}

	void PanelTweenAlphaDisable(GameObject _panel)
	{
		TweenAlpha panelAlpha = _panel.GetComponent<TweenAlpha>();
		// The tween is disabled, reconfigured and reset before it is re-enabled, so each switch
		// starts from full alpha even if an earlier fade was midway.
		panelAlpha.enabled = false;
		panelAlpha.from = 1.0f;
		panelAlpha.to = 0.0f;
		panelAlpha.duration = 0.20f;
		panelAlpha.ResetToBeginning();
		panelAlpha.enabled = true;

		// The coroutine is started by name and timed to the fade length, so the panel is
		// deactivated only once it is fully transparent.
		StartCoroutine("DisablePanel_Coroutine", 0.20f);	
	}

	IEnumerator ChangeName_BacktoEditParty(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		GameObject g = GameObject.Find("Button_BackToEditParty");
		Transform t = g.transform.FindChild("Label");
		
		t.GetComponent<UILabel>().text = "Back to Edit Party";

	}

	public void ChangeName_Button_BackToEditParty()
	{
		// Waits 0.21 s, just past the 0.20 s panel switch, so the button is on an active panel
		// when GameObject.Find looks for it, since Find skips inactive objects.
		StartCoroutine("ChangeName_BacktoEditParty", 0.21f);		

	}
	IEnumerator ChangeName_BacktoUnit(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		GameObject g = GameObject.Find("Button_BackToEditParty");
		Transform t = g.transform.FindChild("Label");
		
		t.GetComponent<UILabel>().text = "Back to Unit Screen";
		
	}
	
	public void ChangeName_Button_BackToUnitList()
	{
		// Uses the same timing and the same button as the edit-party helper, but sets the
		// unit-screen label.
		StartCoroutine("ChangeName_BacktoUnit", 0.21f);		
		
	}

	public void ActivateSaleButton_Equipment()
	{
		// Resets the Accessory, All and Armory filter buttons to white and marks Sell red. Each
		// button is found by path under Anchor_Center.
		Transform accessTransform = panel_Equipment.transform.FindChild("Anchor_Center").FindChild("Button_Accesory");
		GameObject accessObj = accessTransform.FindChild("Background").gameObject;
		accessObj.GetComponent<UISprite>().color = Color.white;	

		Transform allTransform = panel_Equipment.transform.FindChild("Anchor_Center").FindChild("Button_All");
		GameObject allObj = allTransform.FindChild("Background").gameObject;
		allObj.GetComponent<UISprite>().color = Color.white;	

		Transform armTransform = panel_Equipment.transform.FindChild("Anchor_Center").FindChild("Button_Armory");
		GameObject armObj = armTransform.FindChild("Background").gameObject;
		armObj.GetComponent<UISprite>().color = Color.white;	

		Transform sellTransform = panel_Equipment.transform.FindChild("Anchor_Center").FindChild("Button_Sell");
		GameObject sellObj = sellTransform.FindChild("Background").gameObject;
		sellObj.GetComponent<UISprite>().color = Color.red;	


	}

	public void HideSalePrice_Equipment()
	{

	}

	void PanelTweenAlphaEnable(GameObject _panel)
	{
		// The panel is activated before the tween is set up, so it is visible while alpha rises
		// from 0 to 1.
		_panel.SetActive(true);
		TweenAlpha panelAlpha = _panel.GetComponent<TweenAlpha>();
		panelAlpha.enabled = false;
		panelAlpha.from = 0.0f;
		panelAlpha.to = 1.0f;
		panelAlpha.duration = 0.20f;
		panelAlpha.ResetToBeginning();
		panelAlpha.enabled = true;
	}

	IEnumerator DisablePanel_Coroutine(float time)
	{
		yield return new WaitForSeconds(time);
		
		// Runs after the outgoing fade. The incoming panel fades in only once the old one is
		// hidden, so a full switch takes 0.40 s.
		disablePanel.SetActive(false);
		
		PanelTweenAlphaEnable(enablePanel);
	}	
}
