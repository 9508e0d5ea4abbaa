/*
 * Drives the arena screens: it swaps panels with fade tweens, fills the opponent list from the
 * player's random-opponent array and keeps the selection state that the button script reads back.
 * Panel changes go through PanelTweenAlphaDisable, which fades one panel out and, 0.2 s later,
 * deactivates it and fades in whatever enablePanel holds at that moment. Callers therefore set
 * enablePanel right after starting the fade. The flow runs from the group popup, which records
 * selectedArenaGroup, to the opponent list, where each button carries its array index, and then to
 * the confirmation panel, which remembers selectedOpponentIndex for StartBattle.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class ArenaMenu_Manager : MonoBehaviour {

	public GameObject preFab_Friend_Button;
	public GameObject grid_FriendList;
	public GameObject panel_ArenaMenu;
	public GameObject panel_MainMenu;
	public GameObject scene3D;
	public GameObject panel_RankingRewards;
	public GameObject panel_PointRewards;
	public GameObject panel_ArenaMain;
	public GameObject panelArenaTopPage;
	public GameObject panel_ArenaBattleConfirmation;
	public GameObject panel_OpponentChoose;
	/// <summary>
	/// enablePanel and disablePanel are single shared slots, read only when DisablePanel_Coroutine
	/// wakes; a second fade started within 0.2 s overwrites them for every pending coroutine.
	/// </summary>
	private GameObject enablePanel;
	private GameObject disablePanel;
	public GameObject energyBar;
	public GameObject popup_ArenaGroupSelect;
	public GameObject opponent_Information;
	public GameObject label_SelectedArenaGroup;
	private Player player;
	private ArenaGroupTypes selectedArenaGroup;
	/// <summary>
	/// Last panel faded in by PanelTweenAlphaEnable, which EnableArenaTopPanel fades out; it starts
	/// as the top page.
	/// </summary>
	private GameObject currenctActivePanel;
	public GameObject scrollViewArenas;
	/// <summary>
	/// Set by SetSelectedOpponentInformation and read by the Sprite_BattleConfirm button when it
	/// calls StartBattle.
	/// </summary>
	public int selectedOpponentIndex = 0;

	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player").GetComponent<Player>();
		currenctActivePanel = panelArenaTopPage;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Walks the list buttons for as many entries as the opponent array holds and toggles both
	/// highlight sprites on the first button whose stored index matches, then stops. The grid must
	/// have at least that many children, in array order.
	/// </summary>
	public void LightBackColors(int index, bool bLight){

		ArrayList opponentArray = player.GetRandomPlayersArray();

		for(int i = 0; i < opponentArray.Count; i++){

			GameObject currentFriend = grid_FriendList.transform.GetChild(i).gameObject;
			int topRankingButtonIndex = currentFriend.transform.FindChild("Sprite_Battle").GetComponent<ArenaMenu_Buttons_Pressed>().opponentButtonIndex;

			if(index == topRankingButtonIndex){
				currentFriend.transform.FindChild("Sprite_BattleLight").gameObject.SetActive(bLight);
				currentFriend.transform.FindChild("Sprite_BackLight").gameObject.SetActive(bLight);
				break;
			}

		}
	}

	public void LightBattleConfirmButtonBackColors(Transform _transform, bool bLight){
		_transform.FindChild("Sprite_Pressed").gameObject.SetActive(bLight);
	}

	public void LightArenaTopRuleRewardButtonsBackColors(Transform _transform, bool bLight){
		
		_transform.FindChild("Sprite_Pressed").gameObject.SetActive(bLight);
		if(bLight){
			_transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		}else{
			_transform.FindChild("Label").GetComponent<UILabel>().color = Color.red;
		}
	}
	
	/// <summary>
	/// The large pressed sprite is looked up on the parent under one fixed name, whichever of the
	/// three group buttons was pressed.
	/// </summary>
	public void LightGroupSelectButtonsBackColors(Transform _transform, bool bLight){

		_transform.parent.transform.FindChild("Sprite_ArenaEasy_Pressed").gameObject.SetActive(bLight);
		_transform.FindChild("Sprite_EnterButton_Pressed").gameObject.SetActive(bLight);

		if(bLight){
			_transform.FindChild("Label_Enter").GetComponent<UILabel>().color = Color.white;
		}else{
			_transform.FindChild("Label_Enter").GetComponent<UILabel>().color = Color.red;
		}
	}


	public void LightPopupBackColors(Transform _transform, bool bLight){
		_transform.transform.FindChild("Sprite_Pressed").gameObject.SetActive(bLight);
	}

	/// <summary>
	/// index is a position in the random-opponent array and must be in range; the cast requires
	/// each entry to be a PlayerShortDesc.
	/// </summary>
	public void StartBattle(int index){

		ArrayList opponentArray = player.GetRandomPlayersArray();
		PlayerShortDesc currentOpponent = (PlayerShortDesc)opponentArray[index];
		player.RequestPVPEnemy(currentOpponent.PlayerID);
	}

	public void SetSelectedOpponentInformation(int _index){

		ArrayList opponentArray = player.GetRandomPlayersArray();
		PlayerShortDesc currentOpponent = (PlayerShortDesc)opponentArray[_index];
		selectedOpponentIndex = _index;

		opponent_Information.transform.FindChild("Label_PlayerName").GetComponent<UILabel>().text = currentOpponent.UserName;
		opponent_Information.transform.FindChild("Label_PlayerLevel").GetComponent<UILabel>().text = "LEVEL " + currentOpponent.Level;
		opponent_Information.transform.FindChild("Sprite_Left").transform.FindChild("Label_MaskLevel").GetComponent<UILabel>().text = "lvl " + currentOpponent.MaskLevel;
	}

	/// <summary>
	/// Rebuilds the list: it removes the old buttons, creates one per opponent at half scale and
	/// stores i on its Sprite_Battle so a press maps back to opponentArray[i]. Destroy takes effect
	/// at the end of the frame, so the old children are still present while the new ones are added.
	/// </summary>
	public void InitializeFriendList(){

		ArrayList opponentArray = player.GetRandomPlayersArray();

		foreach(Transform child in grid_FriendList.transform){
			Destroy(child.gameObject);
		}
		for(int i = 0; i < opponentArray.Count; i++){
			GameObject currentFriend = Instantiate(preFab_Friend_Button, grid_FriendList.transform.position, Quaternion.identity) as GameObject;
			currentFriend.transform.parent = grid_FriendList.transform;
			currentFriend.transform.localScale = new Vector3(0.5f, 0.5f, 1);

			PlayerShortDesc currentOpponent = (PlayerShortDesc)opponentArray[i];
			currentFriend.transform.FindChild("Label_PlayerName").GetComponent<UILabel>().text = currentOpponent.UserName;
			Tools.General.DebugLog(i + " - " + currentOpponent.UserName);
			currentFriend.transform.FindChild("Sprite_Battle").GetComponent<ArenaMenu_Buttons_Pressed>().opponentButtonIndex = i;

		}
		// Reposition lays the grid out immediately; repositionNow makes UIGrid lay it out again on
		// a later update, after the destroyed children are gone.
		grid_FriendList.GetComponent<UIGrid>().Reposition();
		grid_FriendList.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// Returns to the main menu. It fades the arena out, fades panel_MainMenu in, shows the energy
	/// bar and re-enables the BoxCollider of each active child under ScaleFix/ObjectsWithCollider
	/// in the 3D scene, so every such child needs a BoxCollider.
	/// </summary>
	public void DisableArenaPanel(){

		PanelTweenAlphaDisable(panel_ArenaMenu);
		enablePanel = panel_MainMenu;
		energyBar.SetActive(true);

		Transform scaleFix = scene3D.transform.FindChild("ScaleFix");
		Transform ObjectsWithCollider = scaleFix.transform.FindChild("ObjectsWithCollider");

		foreach(Transform child in ObjectsWithCollider.transform){
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf){
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	public void ShowHelpWindow(){
		GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox("HELP", "1) First Rule of the Arena. \n 2) Second Rule of the Arena", MessageButtons.MB_OK, null, "OK");
	}

	public void EnableBattleConfirmationPanel(){
		PanelTweenAlphaDisable(panel_OpponentChoose);
		PanelTweenAlphaDisable(panel_ArenaMain);
		enablePanel = panel_ArenaBattleConfirmation;
	}
	public void EnableRankingRewardsPanel(){
		PanelTweenAlphaDisable(panelArenaTopPage);
		enablePanel = panel_RankingRewards;
	}
	public void EnablePointRewardsPanel(){
		PanelTweenAlphaDisable(panelArenaTopPage);
		enablePanel = panel_PointRewards;
	}

	/// <summary>
	/// Fades out whichever panel was shown last, so it works the same from the ranking, point or
	/// opponent panels, and brings back the arena scroll view that EnableOpponentSelectionPanel
	/// hid.
	/// </summary>
	public void EnableArenaTopPanel(){
		PanelTweenAlphaDisable(currenctActivePanel);
		enablePanel = panelArenaTopPage;
		scrollViewArenas.SetActive(true);
	}

	/// <summary>
	/// Called from the group popup's OK button. It marks the battle type as arena, requests new
	/// random opponents, places a loading panel in the opponent scroll view, labels the screen with
	/// the group recorded by enableGroupSelectPopup, and fills the list from the array as it stands
	/// when this runs.
	/// </summary>
	public void EnableOpponentSelectionPanel(){
		player.bPressedQUESTorPVP = BattleType.BT_Arena;
		player.RequestGetRandomPlayers();
		
		GameObject loadingPanel = ((GameObject)Resources.Load("Prefabs/LoadingPanel"));
		GameObject scrollView = panel_ArenaMenu.transform.FindChild("Panel_OpponentChoose").FindChild("Anchor_Right").FindChild("Scroll View").gameObject;
		NGUITools.AddChild(scrollView, loadingPanel);

		scrollViewArenas.SetActive(false);

		string arenaName = string.Empty;
		Color arenaColor = Color.white;

		switch (selectedArenaGroup) {
			case ArenaGroupTypes.AGT_EASY:
				selectedArenaGroup = ArenaGroupTypes.AGT_EASY;
				arenaName = "ARENA (EASY)";
				// Colour components are 0-255 channel values divided by 255 to fit Unity's 0-1
				// range, for example 124/255 ≈ 0.49.
				arenaColor = new Color(124.0f/255.0f, 1, 72.0f/255.0f);
				break;
			case ArenaGroupTypes.AGT_INTERMEDIATE:
				selectedArenaGroup = ArenaGroupTypes.AGT_INTERMEDIATE;
				arenaName = "ARENA (INTERMEDIATE)";
				arenaColor = new Color(80.0f/255.0f, 228.0f/255.0f, 1);
				break;
			case ArenaGroupTypes.AGT_HARD:
				selectedArenaGroup = ArenaGroupTypes.AGT_HARD;
				arenaName = "ARENA (HARD)";
				arenaColor = new Color(1, 60.0f/255.0f, 198.0f/255.0f);
				break;
			default:
				break;
		}

		label_SelectedArenaGroup.GetComponent<UILabel>().text = arenaName;
		label_SelectedArenaGroup.GetComponent<UILabel>().color = arenaColor;
		popup_ArenaGroupSelect.SetActive(false);
		PanelTweenAlphaDisable(panelArenaTopPage);
		enablePanel = panel_OpponentChoose;
		InitializeFriendList();
	}

	/// <summary>
	/// Fades panel_ArenaMain in at once; after 0.2 s the confirmation panel is deactivated and
	/// panel_OpponentChoose fades in as well.
	/// </summary>
	public void BacktoOpponentSelectionPanel(){
		PanelTweenAlphaDisable(panel_ArenaBattleConfirmation);
		PanelTweenAlphaEnable(panel_ArenaMain);
		enablePanel = panel_OpponentChoose;
	}

	/// <summary>
	/// Restarts the panel's TweenAlpha from 1 to 0 over 0.2 s. Disabling the tween before
	/// ResetToBeginning and re-enabling it afterwards makes it replay even if it already ran. The
	/// coroutine wait matches the tween duration, so the panel is switched off just as it becomes
	/// invisible.
	/// </summary>
	private void PanelTweenAlphaDisable(GameObject _panel){
		Tools.General.DebugLog(_panel.transform.name);
		TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		tweenAlpha.duration = 0.2f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;

		disablePanel = _panel;
		StartCoroutine("DisablePanel_Coroutine", 0.2f);
	}

	/// <summary>
	/// Started by name through StartCoroutine so that the delay can be passed as its single
	/// argument; the shared panel fields are read only after the wait.
	/// </summary>
	private IEnumerator DisablePanel_Coroutine(float time){
		yield return new WaitForSeconds(time);
		disablePanel.SetActive(false);
		PanelTweenAlphaEnable(enablePanel);
	}


	/// <summary>
	/// Activates the panel before tweening, because a tween on an inactive object does not run, and
	/// records it as the current panel.
	/// </summary>
	private void PanelTweenAlphaEnable(GameObject _panel){
		currenctActivePanel = _panel;
		_panel.SetActive(true);
		TweenAlpha tweenAlpha = _panel.GetComponent<TweenAlpha>();
		tweenAlpha.enabled = false;
		tweenAlpha.from = 0;
		tweenAlpha.to = 1;
		tweenAlpha.duration = 0.2f;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.enabled = true;
	}

	/// <summary>
	/// Records the chosen group and shows the popup, scaling it up from zero to (0.5, 0.5, 1) over
	/// 0.2 s. A group not listed in the switch leaves selectedArenaGroup unchanged and shows an
	/// empty white label.
	/// </summary>
	public void enableGroupSelectPopup(ArenaGroupTypes _arenaGroup){

		string arenaName = string.Empty;
		Color arenaColor = Color.white;

		switch (_arenaGroup) {
			case ArenaGroupTypes.AGT_EASY:
				selectedArenaGroup = ArenaGroupTypes.AGT_EASY;
				arenaName = "ARENA (EASY)";
				arenaColor = new Color(124.0f/255.0f, 1, 72.0f/255.0f);
				break;
			case ArenaGroupTypes.AGT_INTERMEDIATE:
				selectedArenaGroup = ArenaGroupTypes.AGT_INTERMEDIATE;
				arenaName = "ARENA (INTERMEDIATE)";
				arenaColor = new Color(80.0f/255.0f, 228.0f/255.0f, 1);
				break;
			case ArenaGroupTypes.AGT_HARD:
				selectedArenaGroup = ArenaGroupTypes.AGT_HARD;
				arenaName = "ARENA (HARD)";
				arenaColor = new Color(1, 60.0f/255.0f, 198.0f/255.0f);
				break;
			default:
				break;
		}

		popup_ArenaGroupSelect.SetActive(true);
		popup_ArenaGroupSelect.transform.FindChild("Label_ArenaGroup").GetComponent<UILabel>().text = arenaName;
		popup_ArenaGroupSelect.transform.FindChild("Label_ArenaGroup").GetComponent<UILabel>().color = arenaColor;

		TweenScale tweenScale = popup_ArenaGroupSelect.GetComponent<TweenScale>();
		tweenScale.enabled = false;
		tweenScale.from = new Vector3(0,0,0);
		tweenScale.to = new Vector3(0.5f, 0.5f, 1);
		tweenScale.duration = 0.2f;
		tweenScale.ResetToBeginning();
		tweenScale.enabled = true;
	}

	public void DisableGroupselectPopup(){
		popup_ArenaGroupSelect.SetActive(false);
	}

}
