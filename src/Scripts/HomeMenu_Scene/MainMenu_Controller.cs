/*
 * Runs the home-menu scene. On Start it finds the Player and Timers objects, fills the header
 * labels and the energy and experience bars, attaches equipment models to the three campfire
 * heroes, and starts or requests the energy refill timer. Panel switches use a fade pair:
 * PanelTweenAlphaDisable fades the current panel out, and 0.2 seconds later DisablePanel_Coroutine
 * hides it and fades in whatever enablePanel holds, so callers set enablePanel right after the
 * fade-out call. The energy timer loops between RefreshTimers and OnScheduleFinish, adding one
 * point per cycle until energy reaches its maximum. BoxColliders under the 3D scene's
 * ObjectsWithCollider node are switched on and off to block touches while dialogues, alerts and
 * panels are open.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;
using Tools;

/// <summary>
/// Scene controller that other menu managers reach through GameObject.Find("HomeMenu_Manager"), and
/// whose coroutines are started and stopped by name.
/// </summary>
public class MainMenu_Controller : MonoBehaviour {
	/// <summary>
	/// Looked up by name in Start; almost every method reads player state through it, so Start must
	/// run before any public entry point is used.
	/// </summary>
	Player player;
	Timers _timers;
	/// <summary>
	/// Model currently shown on each hero, indexed by EquipUnit's equipType: slot 0 holds the mask
	/// and slot 1 the weapon. EquipUnit destroys the old entry before it stores a new one, so a
	/// slot never holds two live models.
	/// </summary>
	private GameObject[] DWARF_Items=new GameObject[3];
	private GameObject[] ELF_Items=new GameObject[4];
	private GameObject[] HUMAN_Items=new GameObject[3];
	GameObject UIRoot;
	/// <summary>
	/// Final x-scales for the five experience sprites, applied in order by ScaleExpBar_Coroutine as
	/// counter moves from 1 to 5.
	/// </summary>
	float experienceSprite1Scale=1.55f,experienceSprite2Scale=3.18f,experienceSprite3Scale=3.17f,experienceSprite4Scale=3.18f,experienceSprite5Scale=1.55f;
	/// <summary>
	/// Step index of the running ScaleExpBar_Coroutine chain. It is 0 between runs and goes back to
	/// 0 once all five sprites have been scaled.
	/// </summary>
	int counter;
	/// <summary>
	/// Horizontal distance in touch pixels. A touch that moves further than this while still down
	/// no longer counts as a swipe.
	/// </summary>
	float comfortZone = 1000.0f; 
	/// <summary>
	/// Seconds from touch start to touch end within which a release can still count as a swipe.
	/// </summary>
	float maxSwipeTime = .5f; 
	/// <summary>
	/// Swipe tracking state, written when a touch begins and read when it ends in Update.
	/// </summary>
	bool couldBeSwipe;
	Vector2 startPos;
	float startTime;
	public GameObject scene;
	public GameObject anchor_Left;
	public GameObject labelPlayerName, labelPlayerLevel, labelExperience, labelEnergy,
		labelEnergyIncreaseTime, labelHardCurrency, labelSoftCurrency, spriteExperienceBarBack, spriteEnergyBarBack,
		energyBar, presentNotifier, Shaman, Shaman_Panel;
	public GameObject[] geo_Units, worldMapsImages; 
	public GameObject containerTutorial; 
	public Tutorial tutorial; 
	/// Mask references for party panel
	public GameObject DWARF_MaskRef, DWARF_LF_Weapon, DWARF_RT_Weapon;
	public GameObject ELF_MaskRef, ELF_LF_Weapon, ELF_RT_Weapon, ELF_ArmRef, ELF_ShoulderRef;
	public GameObject HUMAN_MaskRef, HUMAN_LF_Weapon, HUMAN_RT_Weapon;
	private GameObject enablePanel, disablePanel;
	public GameObject previousPanel, currentPanel;
	public GameObject DragBoxUnit1, DragBoxUnit2, DragBoxUnit3;
	public GameObject leftArrow, rightArrow;
	public GameObject topUIIcons_Sell_Achievement_Present, topUIIcons_Currencies;
	public GameObject buttonSetting;
	/// <summary>
	/// Timer entry that RefreshTimers registers with Timers. Timer_Invoke reads its remaining time
	/// each second, and UpdateEnergyBar zeroes it when energy is full.
	/// </summary>
	TimedObject apTimedObject;
	bool isEnegryBarFullfilled = false;
	bool isApTimerAvailable = false;
	bool isPrevTimerFinished = false;
	/// <summary>
	/// Both this flag and bSwipeHero must be true for a swipe to change heroes. bSwipeHero is
	/// cleared after each accepted swipe, so some other code has to set it again before the next
	/// one.
	/// </summary>
	public bool bInCharacterEquip;
	public RaceType currentRace;
	public bool bSwipeHero;
	// For new command
	public GameObject playerUnit1, playerUnit2, playerUnit3, playerUnit4;
	public GameObject container_MaterialAlert;
	public GameObject panel_MainMenu;
	public GameObject panel_QuestMenu;
	public GameObject panel_ArenaMenu;
	public GameObject panel_Batlle;
	public GameObject panel_Craft;
	public GameObject panel_Party;
	public GameObject panel_Shop;
	public GameObject panel_EquipParty;
	public GameObject panel_Map;
	public GameObject panel_Friends;
	public GameObject panel_LevelAndExperience;
	public GameObject experienceSprite1;
	public GameObject experienceSprite2;
	public GameObject experienceSprite3;
	public GameObject experienceSprite4;
	public GameObject experienceSprite5;
	public GameObject panel_DebugToolContainer;

	/// <summary>
	/// Order matters here: player and _timers must be assigned before SetMenu, the timer calls and
	/// EquipUnit, all of which read them.
	/// </summary>
	void Start () {
		player = GameObject.Find ("Player").GetComponent<Player> ();
		_timers = GameObject.Find ("Timers").GetComponent<Timers> ();
		UpdateEquipmentParams ();
		SetMenu ();
		// A remaining time of zero or less means the local countdown has run out, so the action
		// points come from the server instead of restarting the local timer.
		int apRemainingTime = player.GetRemainingTimesDifference ();
		if (apRemainingTime <= 0) {
			player.GetActionPointFromServer();
		} else {
			player.SetApRemainingtime(apRemainingTime);
			StartAPTimer();
		}
		// Default page
		previousPanel = panel_MainMenu;
		currentPanel = panel_MainMenu;
		// The elf gets mask and weapon (types 0 and 1), plus a type-2 call that matches no branch
		// in EquipUnit and so does nothing. Dwarf and human get types 0 and 1.
		EquipUnit(RaceType.RT_ELF, 0);
		EquipUnit(RaceType.RT_ELF, 1);
		EquipUnit(RaceType.RT_ELF, 2);
		EquipUnit(RaceType.RT_DWARF, 0);
		EquipUnit(RaceType.RT_DWARF, 1);
		EquipUnit(RaceType.RT_HUMAN, 0);
		EquipUnit(RaceType.RT_HUMAN, 1);
		UIRoot = GameObject.Find ("UI Root");
		Vector3 VTM = new Vector3 (-10.19114f,1.531927f, 7.089448f);
		// Once the third world's quests are finished, campfire touches stay blocked while the
		// ending conversation plays. Dialogue_Finished turns them back on.
		if(player.bWorld3Quests_Finished) {
			EnableCampfireColliders(false);
			player.dialogueManager.StartConversation("Episode1Ending");
		}
		CheckMaterialInventory();

		// The flag is set before the request, so the friends list is requested only once per
		// Player object, even when this scene loads again.
		if( !player.friendsRequestedOnce ) {
			player.friendsRequestedOnce = true;
			player.RequestFriendsList();
		}

		if( Application.platform == RuntimePlatform.IPhonePlayer ) {
			player.InitGameCenter();
		}
	}
	/// <summary>
	/// Called when a dialogue ends. It gives touch back to the campfire objects and top-bar buttons
	/// that were turned off for the conversation.
	/// </summary>
	public void Dialogue_Finished() {
		EnableCampfireColliders(true);
	}
	/// <summary>
	/// Puts the tutorial focus frame and pointing hand on the Sprite child of the TutorialItem
	/// named Element1. Raising the tutorial container's depth to 8 draws it above the menu. If
	/// several items share that name, the last one found wins.
	/// </summary>
	public void PositionFocusForFireElement() {
		GameObject FocusFrame = containerTutorial.transform.FindChild ("Panel_Tutorial").FindChild ("Container_Focus").FindChild ("Focus").gameObject;
		GameObject FocusHand = containerTutorial.transform.FindChild ("Panel_Tutorial").FindChild ("Tutorials").FindChild ("Texture_Hand").gameObject;
		containerTutorial.GetComponent<UIWidget> ().depth = 8;
		GameObject[] tutorialItems = GameObject.FindGameObjectsWithTag("TutorialItem");
		foreach(GameObject go in tutorialItems) {
			if( go.name == "Element1" ) {
				FocusFrame.transform.position = go.transform.FindChild ("Sprite").transform.position;
				FocusHand.transform.position = go.transform.FindChild ("Sprite").transform.position;
			}
		}
	}
	public void EnableListAchievementPresentIcons(bool enable) {
		topUIIcons_Sell_Achievement_Present.SetActive (enable);
		buttonSetting.SetActive (enable);
	}
	public void EnableCurrencyIcons(bool enable) {
		topUIIcons_Currencies.SetActive (enable);
	}
	/// <summary>
	/// Toggles every touch target that sits outside a dialogue: the 3D scene colliders, the top-bar
	/// icons, the settings button and both currency buttons. Each child of ObjectsWithCollider is
	/// expected to carry a BoxCollider, and only active children are changed. Top-bar children
	/// without a collider are skipped.
	/// </summary>
	public void EnableCampfireColliders(bool enable) {
		foreach(Transform subtransform in scene.transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
			if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
				subtransform.gameObject.GetComponent<BoxCollider> ().enabled = enable;
			}
		}
		foreach(Transform _subtransform in topUIIcons_Sell_Achievement_Present.transform) {
			if(_subtransform.GetComponent<BoxCollider>() != null) {
				_subtransform.GetComponent<BoxCollider> ().enabled = enable;
			}
		}
		buttonSetting.GetComponent<BoxCollider> ().enabled = enable;
		topUIIcons_Currencies.transform.FindChild ("Button_HardCurrency").GetComponent<BoxCollider> ().enabled = enable;
		topUIIcons_Currencies.transform.FindChild ("Button_SoftCurrency").GetComponent<BoxCollider> ().enabled = enable;
	}
	/// <summary>
	/// Touches only the two currency buttons. The wider EnableCampfireColliders also covers these.
	/// </summary>
	public void Enable_CurrencyIcons_Colliders(bool enable) {
		topUIIcons_Currencies.transform.FindChild ("Button_HardCurrency").GetComponent<BoxCollider> ().enabled = enable;
		topUIIcons_Currencies.transform.FindChild ("Button_SoftCurrency").GetComponent<BoxCollider> ().enabled = enable;
	}
	public void EnableMenuIcons(bool enable) {
		panel_MainMenu.transform.FindChild ("Container_Menus").gameObject.SetActive (enable);
	}
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable ()
	{
	}
	/// <summary>
	/// The three idle coroutines wait the given seconds, then cross-fade the hero found by name
	/// (001 dwarf, 002 elf, 003 human) into its sitting idle over 0.5 seconds.
	/// </summary>
	private IEnumerator PlayAnim_DwarfIdle(float time) {
		yield return new WaitForSeconds(time);
		GameObject geoUnitDwarf = GameObject.Find ("geo_Unit_001");
		geoUnitDwarf.animation.CrossFade ("DWARF01_UI_sitIdle", 0.5f);
	}
	private IEnumerator PlayAnim_HumanIdle(float time) {
		yield return new WaitForSeconds(time);
		GameObject geoUnitHuman = GameObject.Find ("geo_Unit_003");
		geoUnitHuman.animation.CrossFade ("HUMAN01_UI_sitIdle", 0.5f);
	}
	private IEnumerator PlayAnim_ElfIdle(float time) {
		yield return new WaitForSeconds(time);
		GameObject geoUnitElf = GameObject.Find ("geo_Unit_002");
		geoUnitElf.animation.CrossFade ("ELF01_UI_sitIdle", 0.5f);
	}
	/// <summary>
	/// Builds the prefab path from the crafted item's category, element and rarity. For example, an
	/// elf item with element 1 and rarity 2 loads "Prefabs/Masks/ELF01_MaskFire001_RR001". Index 0
	/// of both arrays is null, so element must be 1 to 4 and rarity 1 to 3. A category outside the
	/// three races leaves race empty.
	/// </summary>
	public void CreateMask_Campfire(int equipmentID) {
		CBaseEquipment baseEquipment = player.GetBaseEquipment(equipmentID);
		string race = string.Empty;
		if( baseEquipment.category == EquipmentCategory.EC_ELF ) {
			race = "ELF";
		}
		if( baseEquipment.category == EquipmentCategory.EC_DWARF ) {
			race = "DWARF";
		}
		if( baseEquipment.category == EquipmentCategory.EC_HUMAN ) {
			race = "HUMAN";
		}
		string[] element = {null, "Fire", "Water", "Life", "Stone"};
		string[] rarity = { null, "CC", "RR", "SR"};
		GameObject maskObject = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/" + race + "01_Mask" + element[baseEquipment.element] + "001_" + rarity[baseEquipment.rarity] + "001"), Vector3.zero, Quaternion.identity);

		// The mask appears one unit in front of the campfire on z and rises 2 units over 3 seconds
		// with ease-out.
		Vector3 posFrom = GameObject.Find ("SELMETEC_CampfireScene_W1_01_campfire02").transform.position;
		posFrom.z += 1;
		maskObject.transform.position = posFrom;
		Vector3 posTo = posFrom;
		posTo.y += 2.0f;
		TweenPosition sample = maskObject.AddComponent<TweenPosition> ();
		// The tween is disabled while it is set up and re-enabled after ResetToBeginning, so
		// playback starts from posFrom with the new values.
		sample.enabled = false;
		sample.from = posFrom;
		sample.duration = 3.0f;
		sample.to = posTo;
		sample.method = UITweener.Method.EaseOut;
		sample.ResetToBeginning ();
		sample.enabled = true;
		// The next stage is timed by the tween's duration, so it begins when the rise ends.
		StartCoroutine(CraftedMask_ArrivedTo_Top(maskObject, race, sample.duration));
	}
	/// <summary>
	/// Second stage of the crafted-mask animation: after the rise, the mask glides over 0.5 seconds
	/// to one unit above the hero of its race, then CraftedMask_ArrivedTo_Hero destroys it. An
	/// unknown race leaves the target at the origin, raised by one.
	/// </summary>
	private IEnumerator CraftedMask_ArrivedTo_Top(GameObject maskObject, string race, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Vector3 pos = Vector3.zero;
		if( race == "DWARF" ) {
			pos = GameObject.Find ("geo_Unit_001").transform.position;
		}
		if( race == "HUMAN" ) {
			pos = GameObject.Find ("geo_Unit_003").transform.position;
		}
		if( race == "ELF" ) {
			pos = GameObject.Find ("geo_Unit_002").transform.position;
		}
		pos.y++;
		// A new TweenPosition is added for this leg. It starts from wherever the rise left the
		// mask.
		TweenPosition sample = maskObject.AddComponent<TweenPosition> ();
		sample.enabled = false;
		sample.from = maskObject.transform.position;
		sample.duration = 0.5f;
		sample.to = pos;
		sample.method = UITweener.Method.EaseInOut;
		sample.ResetToBeginning ();
		sample.enabled = true;
		StartCoroutine(CraftedMask_ArrivedTo_Hero(maskObject, sample.duration));
	}
	private IEnumerator CraftedMask_ArrivedTo_Hero(GameObject maskObject, float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Destroy(maskObject);
	}
	/// <summary>
	/// Rebuilds one equipment model on a campfire hero. Team unit 0 is drawn as the dwarf, 1 as the
	/// elf and 2 as the human. equipType 0 is the mask and 1 the weapon; any other value changes
	/// nothing. The prefab name is the equipment subtype's enum name with "ES_" removed. The team
	/// is expected to hold at least three units.
	/// </summary>
	public void EquipUnit(RaceType raceType, int equipType) {
		ArrayList equips = player.GetTeamUnits();
		Unit unit001 = (Unit)equips[0];
		Unit unit002 = (Unit)equips[1];
		Unit unit003 = (Unit)equips[2];
		/////////////// DWARF ITEMS ///////////////
		if( raceType == RaceType.RT_DWARF ) {
			if( equipType == 0 ) {
				if( DWARF_Items[0] != null ) {
					Destroy(DWARF_Items[0]);
				}
				Equipment_SubType equipmentSubType = unit001.mask.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				// The model is parented to the hero's mask anchor and zeroed locally, so it
				// follows the anchor's position and rotation.
				GameObject DWARF_Mask = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/" + equipmentSubType_string), Vector3.zero, Quaternion.identity);
				DWARF_Mask.transform.parent = DWARF_MaskRef.transform;
				DWARF_Mask.transform.localPosition = Vector3.zero;
				DWARF_Mask.transform.localEulerAngles = Vector3.zero;
				DWARF_Items[0] = DWARF_Mask;
			}
			if( equipType == 1 ) {
				if( DWARF_Items[1] != null ) {
					Destroy(DWARF_Items[1]);
				}
				GameObject DWARF_Weapon = null;
				Equipment_SubType equipmentSubType = unit001.weapon.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				DWARF_Weapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/" + equipmentSubType_string), Vector3.zero, Quaternion.identity);
				DWARF_Weapon.transform.parent = DWARF_RT_Weapon.transform;
				DWARF_Weapon.transform.localPosition = Vector3.zero;
				DWARF_Weapon.transform.localEulerAngles = Vector3.zero;
				DWARF_Items[1] = DWARF_Weapon;
			}
		}
		/////////////// ELF ITEMS ///////////////
		if( raceType == RaceType.RT_ELF  ) {
			if( equipType == 0 ) { //Mask
				if( ELF_Items[0] != null ) {
					Destroy(ELF_Items[0]);
				}
				Equipment_SubType equipmentSubType = unit002.mask.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				GameObject ELF_Mask = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/" + equipmentSubType_string), Vector3.zero, Quaternion.identity);
				ELF_Mask.transform.parent = ELF_MaskRef.transform;
				ELF_Mask.transform.localPosition = Vector3.zero;
				ELF_Mask.transform.localEulerAngles = Vector3.zero;
				ELF_Items[0] = ELF_Mask;
			}
			// The elf's left-hand weapon prefab is not named after the subtype directly. Its last
			// three digits n become 2n−1, padded back to three digits.
			if( equipType == 1 ) { //Left
				if( ELF_Items[1] != null ) {
					Destroy(ELF_Items[1]);
				}
				GameObject ELF_Weapon = null;
				Equipment_SubType equipmentSubType = unit002.weapon.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				// Worked example: a name ending in "003" splits into the prefix and "003". 3*2−1 =
				// 5, padded to "005". "012" gives 23, or "023". The padding branches cover results
				// of one to three digits, which means source values 1 to 500.
				string lastdigits = equipmentSubType_string.Substring(equipmentSubType_string.Length - 3);
				string firstpart =  equipmentSubType_string.Substring(0,equipmentSubType_string.Length - 3);
				
				int lastdigitsnumber = int.Parse(lastdigits);
				lastdigitsnumber = lastdigitsnumber*2 - 1;
				int numdigits = lastdigitsnumber.ToString().Length;
				if(numdigits == 1 ) {
					firstpart += "00" + lastdigitsnumber;
				}
				if(numdigits == 2 ) {
					firstpart += "0" + lastdigitsnumber;
				}
				if(numdigits == 3 ) {
					firstpart += "" + lastdigitsnumber;
				}
				
				if(unit002.weapon.cBaseEquipment.equipmentSubType == equipmentSubType) {
					ELF_Weapon  = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/" + firstpart), Vector3.zero, Quaternion.identity);
				}
				ELF_Weapon.transform.parent = ELF_LF_Weapon.transform;
				ELF_Weapon.transform.localPosition = Vector3.zero;
				ELF_Weapon.transform.localEulerAngles = Vector3.zero;
				ELF_Items[1] = ELF_Weapon;
			}
		}
		/////////////// HUMAN ITEMS ///////////////
		if( raceType == RaceType.RT_HUMAN ) {
			if( equipType == 0 ) {
				if( HUMAN_Items[0] != null ) {
					Destroy(HUMAN_Items[0]);
				}
				Equipment_SubType equipmentSubType = unit003.mask.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				GameObject HUMAN_Mask = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/" + equipmentSubType_string), Vector3.zero, Quaternion.identity);
				HUMAN_Mask.transform.parent = HUMAN_MaskRef.transform;
				HUMAN_Mask.transform.localPosition = Vector3.zero;
				HUMAN_Mask.transform.localEulerAngles = Vector3.zero;
				HUMAN_Items[0] = HUMAN_Mask;
			}
			if( equipType == 1 ) {
				if( HUMAN_Items[1] != null ) {
					Destroy(HUMAN_Items[1]);
				}
				GameObject HUMAN_Weapon = null;
				Equipment_SubType equipmentSubType = unit003.weapon.cBaseEquipment.equipmentSubType;
				string equipmentSubType_string = equipmentSubType.ToString();
				equipmentSubType_string = equipmentSubType_string.Replace("ES_", string.Empty);
				HUMAN_Weapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/" + equipmentSubType_string), Vector3.zero, Quaternion.identity);
				HUMAN_Weapon.transform.parent = HUMAN_RT_Weapon.transform;
				HUMAN_Weapon.transform.localPosition = Vector3.zero;
				HUMAN_Weapon.transform.localEulerAngles = Vector3.zero;
				HUMAN_Items[1] = HUMAN_Weapon;
			}
		}
	}
	/// <summary>
	/// Watches a single touch for a short horizontal swipe. A touch that ends within maxSwipeTime,
	/// without having moved more than comfortZone, switches heroes in the equip screen by
	/// simulating an arrow-button release. Two or more touches are ignored.
	/// </summary>
	void Update() {
		if (Input.touchCount == 1) {
			Touch touch = Input.touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				couldBeSwipe = true;
				startPos = touch.position;
				startTime = Time.time;
				break;
				
			case TouchPhase.Moved:
				if (Mathf.Abs(touch.position.x - startPos.x) > comfortZone){
					Tools.General.DebugLog("Mathf.Abs(touch.position.x - startPos.x) " + Mathf.Abs(touch.position.x - startPos.x));
					couldBeSwipe = false;
				}
				break;
				
			case TouchPhase.Stationary:
				break;
				
			case TouchPhase.Ended:
				float swipeTime = Time.time - startTime;
				if (couldBeSwipe && bSwipeHero && swipeTime < maxSwipeTime && bInCharacterEquip) {
					//swipe left and right
					float swipeDirection = Mathf.Sign(touch.position.x - startPos.x);
					if (swipeDirection < 0)
					{
						
						EquipPartyMenu_Buttons_Pressed controller = rightArrow.GetComponent<EquipPartyMenu_Buttons_Pressed> ();
						// isDragged is cleared first so the button treats OnPress(false) as a tap
						// release.
						controller.isDragged = false;
						controller.OnPress(false);
					}
					else
					{
						EquipPartyMenu_Buttons_Pressed controller = leftArrow.GetComponent<EquipPartyMenu_Buttons_Pressed> ();
						controller.isDragged = false;
						controller.OnPress(false);
					}
					bSwipeHero=false;
				}
				break;
			}
		}
	}
	/// <summary>
	/// Hides the shaman after a delay. It is started and stopped by name so a pending hide can be
	/// cancelled when the shaman is shown again.
	/// </summary>
	IEnumerator Disable_Shaman(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Shaman.SetActive(false);
	}
	
	/// <summary>
	/// Recomputes derived parameters on every owned equipment. Start calls it before SetMenu, so
	/// later displays see current values.
	/// </summary>
	public void UpdateEquipmentParams()
	{
		ArrayList myEquips = player.GetEquipments ();
		for (int i = 0; i < myEquips.Count; i++) {
			Equipment eq = (Equipment)myEquips [i];
			eq.UpdateParams ();
		}
	}
	
	/// <summary>
	/// Refreshes the header from player data. The energy bar's red sprite grows from width 0 to 261
	/// times the energy percentage. For example, 30 of 60 energy gives percent 50 and a target
	/// width of 130, using integer math throughout. A max energy of 0 would divide by zero.
	/// </summary>
	public void SetMenu(){
		labelPlayerName.GetComponent<UILabel> ().text = player.GetPlayerName();
		labelPlayerLevel.GetComponent<UILabel> ().text = player.GetPlayerLevel().ToString();
		labelEnergyIncreaseTime.GetComponent<UILabel> ().text = "";
		labelHardCurrency.GetComponent<UILabel> ().text = "" + player.GetHardCurrency();
		labelSoftCurrency.GetComponent<UILabel> ().text = "" + player.GetResource();
		labelEnergy.GetComponent<UILabel> ().text = "" + player.GetEnergy() + " / " + player.GetMaxEnergy();
		
		// Energy bar
		TweenWidth sample2 = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<TweenWidth>();
		sample2.enabled = false;
		sample2.from = 0;
		int percent = (player.GetEnergy() * 100 / player.GetMaxEnergy());
		sample2.to = 261 * percent / 100;
		sample2.delay = 00;
		sample2.duration = 2.0f;
		sample2.ResetToBeginning ();
		sample2.enabled = true;
//	Experience bar update
		float currentExperience = 00;
		float remainingXP = 00;
		float requiredXP = 00;
		// Experience fill is progress inside the current level. For example, if the cumulative XP
		// for level 5 is 1000, total XP is 1150 and level 6 needs 300, then (1150−1000)/300 gives
		// a fill of 0.5.
		requiredXP = player.GetCumulativeXP(player.GetCPlayer ().level);
		remainingXP = player.GetCPlayer ().totalXp - requiredXP;
		currentExperience = player.GetRequiredXP (player.GetCPlayer ().level + 1);
		float fillAmount = remainingXP/currentExperience;
		UISprite experience_Sprite = spriteExperienceBarBack.GetComponent<UISprite> ();
		experience_Sprite.fillAmount = fillAmount;
		UpdatePresentNotifier ();
	}
	/// <summary>
	/// Reads the currency values straight from the CPlayer record, not through the getters SetMenu
	/// uses.
	/// </summary>
	public void UpdateCurrencyLabels() {
		labelSoftCurrency.GetComponent<UILabel> ().text = "" + player.GetCPlayer ().resource;
		labelHardCurrency.GetComponent<UILabel> ().text = "" + player.GetCPlayer ().hardCurrency;
	}
	/// <summary>
	/// Shows the bar at its full width of 261 no matter what the energy value is. Only the label
	/// shows the numbers. When energy equals the maximum, the recovery countdown label is cleared
	/// and the active timer's seconds are set to 0.
	/// </summary>
	public void UpdateEnergyBar(int energy, int energyMax) {
		
		UISprite spriteEnergy = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<UISprite>();
		spriteEnergy.width = 261;
		UILabel labelEnergy = spriteEnergyBarBack.transform.FindChild ("Label_Energy").GetComponent<UILabel>();
		labelEnergy.text = energy + "/" + energyMax;
		// Update scheduler if energy bar gets full
		if (energy == energyMax) {
			UILabel labelEnergyIncreaseTime = spriteEnergyBarBack.transform.FindChild ("Sprite_Black_Slice").FindChild ("Label_EnergyRecoverTime").GetComponent<UILabel>();
			labelEnergyIncreaseTime.text = "";
			if(apTimedObject != null) {
				apTimedObject.seconds = 0;
			}
			isEnegryBarFullfilled = true;
		}
	}
	/// <summary>
	/// Animates the five experience sprites one after another. Each call bumps counter, tweens that
	/// sprite's x-scale from 0 to its stored scale, and starts itself again by name: after 0.2
	/// seconds once the first sprite is done, after 0.4 seconds after the others. The call that
	/// takes counter to 6 resets it to 0 and ends the chain.
	/// </summary>
	private IEnumerator ScaleExpBar_Coroutine(float time)
	{
		yield return new WaitForSeconds (time);
		counter++;
		if (counter <=  5) {
			float scaleX = 100f;
			GameObject currenctExpSprite = null;
			float scale = 00;
			
			bool isHigh = false;
			switch (counter) {
			case 1:
				currenctExpSprite = experienceSprite1;
				scale = experienceSprite1Scale;
				if (scaleX >= 1f/8) {
					isHigh = true;		
				}					
				break;
			case 2:
				currenctExpSprite = experienceSprite2;
				scale = experienceSprite2Scale;
				if( scaleX >= 3f/8 ) {
					isHigh = true;	
				}						
				break;
			case 3:
				currenctExpSprite = experienceSprite3;
				scale = experienceSprite3Scale;
				if( scaleX >= 5f/8 ) {
					isHigh = true;	
				}				
				break;
			case 4:
				currenctExpSprite = experienceSprite4;
				scale = experienceSprite4Scale;
				if( scaleX >= 7f/8 ) {
					isHigh = true;	
				}					
				break;
			case 5:
				currenctExpSprite = experienceSprite5;
				scale = experienceSprite5Scale;
				if( scaleX >= 1 ) {
					isHigh = true;	
				}					
				break;
			default:
				break;
			}
			if( isHigh ) {
				TweenScale tScale = currenctExpSprite.GetComponent<TweenScale> ();
				tScale.enabled = false;
				tScale.from = new Vector3 (0, 1, 1);
				tScale.to = new Vector3 (scale, 1, 1);
				tScale.ResetToBeginning ();
				tScale.enabled = true;				
			}
			else {
				TweenScale tScale = currenctExpSprite.GetComponent<TweenScale> ();
				tScale.enabled = false;
				tScale.from = new Vector3 (0, 1, 1);
				tScale.to = new Vector3 (scale, 1, 1);
				tScale.ResetToBeginning ();
				tScale.enabled = true;
			}
			if (counter == 1) {
				StartCoroutine("ScaleExpBar_Coroutine", 0.2f);
			} else {
				StartCoroutine("ScaleExpBar_Coroutine", 0.4f);
			}
		} else {
			counter = 0;
		}
	}
	
	/// <summary>
	/// Shows the present badge with the current count, and hides it when there are no presents.
	/// </summary>
	public void UpdatePresentNotifier()	{
		ArrayList presents = player.GetPresents ();
		if (presents.Count > 0) {
			presentNotifier.SetActive(true);
			presentNotifier.transform.FindChild("Label").GetComponent<UILabel>().text = presents.Count.ToString();
		}
		else {
			presentNotifier.SetActive (false);
		}
	}
	/// <summary>
	/// Adds up the counts of all ingredients. If the total reaches or passes the player's limit,
	/// scene touches are disabled and the material alert is shown. For example, 100 materials with
	/// a limit of 100 triggers the alert. The alert's count label is updated even when the alert is
	/// not shown.
	/// </summary>
	public void CheckMaterialInventory() {
		int currentTotalMaterials = 0;
		for( int i = 0; i < player.GetIngredients().GetNumOfIngredients(); i++ ) {
			currentTotalMaterials += player.GetIngredients().GetIngredient(i).count;
		}

		if( currentTotalMaterials >= player.GetCPlayer().maxIngredientLimit ) {
			// Disable 3D scene
			foreach(Transform subtransform in GameObject.Find ("3DScene").transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
				if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
					subtransform.gameObject.GetComponent<BoxCollider> ().enabled = false;
				}
			}
			container_MaterialAlert.SetActive(true);
		}
		UILabel labelCurrentMaterial = container_MaterialAlert.transform.FindChild("Label_NofCurrentMaterial").GetComponent<UILabel>();
		labelCurrentMaterial.text = currentTotalMaterials + " / " + player.GetCPlayer().maxIngredientLimit;
	}
	/// <summary>
	/// Re-enables colliders on the active children of the scene's ObjectsWithCollider node.
	/// DisableScene does the reverse.
	/// </summary>
	public void EnableScene() {
		foreach(Transform subtransform in scene.transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
			if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
				subtransform.gameObject.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}
	public void DisableScene() {
		foreach(Transform subtransform in scene.transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
			if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
				subtransform.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}
	/// <summary>
	/// Starts the fade-out. enablePanel is set after the call, and this still works because
	/// DisablePanel_Coroutine reads it only 0.2 seconds later.
	/// </summary>
	public void EnablePartyEditPanel(){
		PanelTweenAlphaDisable(panel_MainMenu);
		enablePanel = panel_Party;
	}
	
	/// <summary>
	/// Slides the active left-side map elements and the Text label back with reverse tweens, and
	/// restores the map colliders through the quest controller.
	/// </summary>
	public void CloseLeftDialogueCharacter() {
		enablePanel = panel_Map;
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();
		for (int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if (panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).gameObject.activeSelf) {
				TweenPosition pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).GetComponent<TweenPosition> ();
				GameObject temp = panel_Map.transform.FindChild("Anchor_LeftDown").FindChild("Text").gameObject;
				TweenPosition pos2 = temp.GetComponent<TweenPosition>();
				if (pos != null) {
					pos.PlayReverse ();
				}
				pos2.PlayReverse ();
			}
		}
	}
	
	/// <summary>
	/// Records the chosen level on the quest controller, shows the map panel and plays the slide-in
	/// tweens. During the quest tutorial, the left-side children's own tweens are skipped; the
	/// right scroll back and the Text label still animate.
	/// </summary>
	public void OpenLeftDialogueCharacter(int levelNo) {
		QuestMenu_Controller qMController = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
		qMController.selectedElement = levelNo;
		enablePanel = panel_Map;
		enablePanel.SetActive(true);
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableMapPanelColliders();
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableorDisableWorldMapNames(false);
		for(int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if(panel_Map.transform.FindChild("Anchor_LeftDown").GetChild(i).gameObject.activeSelf) {
				TweenPosition pos = null;
				if( !player.tutorialManager.bTutorial2_Quest ) {
					pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild(i).GetComponent<TweenPosition>();
				}
				TweenPosition pos2 = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").GetComponent<TweenPosition>();
				GameObject temp = panel_Map.transform.FindChild("Anchor_LeftDown").FindChild("Text").gameObject;
				TweenPosition pos3 = temp.GetComponent<TweenPosition>();
				if(pos != null) {
					pos.PlayForward();
				}
				pos2.PlayForward();
				pos3.PlayForward();
				temp.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Reverses the map slide-in, hides the level and experience panel, brings back the world map
	/// names, and turns the world map image colliders back on, since OpenMapPanel turned them off.
	/// </summary>
	public void CloseMapPanel() {
		enablePanel = panel_Map;
		panel_LevelAndExperience.SetActive (false);
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableorDisableWorldMapNames(true);
		for (int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if (panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).gameObject.activeSelf) {
				
				TweenPosition pos = null;
				pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).GetComponent<TweenPosition> ();
				TweenPosition pos2 = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").GetComponent<TweenPosition> ();
				GameObject temp = panel_Map.transform.FindChild("Anchor_LeftDown").FindChild("Text").gameObject;
				TweenPosition pos3 = temp.GetComponent<TweenPosition>();
				if (pos != null) {
					pos.PlayReverse ();
				}
				pos2.PlayReverse ();
				pos3.PlayReverse ();
			}
		}
		for(int i=0; i<worldMapsImages.Length; i++) {
			worldMapsImages[i].GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	/// <summary>
	/// Like OpenLeftDialogueCharacter, but it first initializes the map panel for the level. It
	/// turns off the world map colliders so maps behind the panel cannot be tapped, and it
	/// registers ScrollViewTweenFinish to run when the right-side slide ends. During the quest
	/// tutorial, the left-side children's tweens are disabled before the panel is shown.
	/// </summary>
	public void OpenMapPanel(int levelNo) {
		QuestMenu_Controller qMController = GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>();
		qMController.selectedElement = levelNo;
		panel_LevelAndExperience.SetActive (true);
		for (int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if(player.tutorialManager.bTutorial2_Quest) {
				TweenPosition pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild(i).GetComponent<TweenPosition>();
				pos.enabled = false;

			}
		}
		enablePanel = panel_Map;
		enablePanel.SetActive(true);
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().initializeMapPanel(levelNo, panel_Map);
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().DisableMapPanelColliders();
		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().EnableorDisableWorldMapNames(false);
		for(int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if(panel_Map.transform.FindChild("Anchor_LeftDown").GetChild(i).gameObject.activeSelf) {
				TweenPosition pos = null;
				if( !player.tutorialManager.bTutorial2_Quest ) {
					pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild(i).GetComponent<TweenPosition>();
				}
				TweenPosition pos2 = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").GetComponent<TweenPosition>();
				GameObject temp = panel_Map.transform.FindChild("Anchor_LeftDown").FindChild("Text").gameObject;
				TweenPosition pos3 = temp.GetComponent<TweenPosition>();
				if(pos != null) {
					pos.PlayForward();
				}
				pos2.PlayForward();
				pos3.PlayForward();
				temp.SetActive(true);
				pos2.SetOnFinished(ScrollViewTweenFinish);
			}
		}
		for(int i=0; i<worldMapsImages.Length; i++) {
			worldMapsImages[i].GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// Called when the map scroll view tween finishes.
	/// </summary>
	void ScrollViewTweenFinish()
	{
		// The handler removes itself first, so it runs once per OpenMapPanel call even though the
		// tween may play again.
		TweenPosition pos2 = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").GetComponent<TweenPosition>();
		pos2.RemoveOnFinished(new EventDelegate(ScrollViewTweenFinish));

		if ((player.tutorialManager.bTutorial2_Quest) && (player.tutorialManager.bTutorial2_Quest))
		{
			player.tutorialManager.StartDialogue1_1_Fire_7_Stamina1();
		}

		// The grid is laid out again after the slide, and repositionNow also asks for another
		// layout pass.
		UIGrid grid = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").FindChild("ScrollView").FindChild("Grid_Maps").GetComponent<UIGrid>();
		grid.Reposition();
		grid.repositionNow = true;
	}
	
	/// <summary>
	/// Fades in the friends panel. enablePanel is then pointed back at the map panel, and the map's
	/// slide-in elements are reversed out of view. During the quest tutorial, the friend-selection
	/// dialogue starts after 0.5 seconds.
	/// </summary>
	public void EnableFriendPanel() {
		enablePanel = panel_Friends;
		PanelTweenAlphaEnable(enablePanel);
		enablePanel = panel_Map;
		for (int i=0; i<panel_Map.transform.FindChild("Anchor_LeftDown").childCount; i++) {
			if (panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).gameObject.activeSelf) {
				TweenPosition pos = null;
				pos = panel_Map.transform.FindChild("Anchor_LeftDown").GetChild (i).GetComponent<TweenPosition> ();
				TweenPosition pos2 = panel_Map.transform.FindChild("Anchor_Right").FindChild("Sprite_Back").GetComponent<TweenPosition> ();
				GameObject temp = panel_Map.transform.FindChild("Anchor_LeftDown").FindChild("Text").gameObject;
				TweenPosition pos3 = temp.GetComponent<TweenPosition>();
				if (pos != null) {
					pos.PlayReverse ();
				}
				pos2.PlayReverse ();
				pos3.PlayReverse ();
			}
		}
		if( player.tutorialManager.bTutorial2_Quest ) {
			StartCoroutine("Show_FriendSelectionTutorial", 0.5f);
		}
	}

	private IEnumerator Show_FriendSelectionTutorial(float time) {
		yield return new WaitForSeconds(time);
		player.tutorialManager.Start_Dialogue1_1_Fire_8_FriendSelection1();
	}

	/// <summary>
	/// Switches straight to the quest menu with no fade, then fills the friends list from the
	/// cached "friendsList" file. A missing file asks the server for random allies. An empty list
	/// or a parse failure also deletes the file first, so the next visit starts fresh.
	/// </summary>
	public void EnableBattlePanel() {
		panel_LevelAndExperience.SetActive (false);
		enablePanel = panel_QuestMenu;
		disablePanel = panel_MainMenu;
		disablePanel.SetActive (false);
		enablePanel.SetActive (true);
		enablePanel.GetComponent<UIPanel> ().alpha = 1;
		player = GameObject.Find ("Player").GetComponent<Player> ();
		panel_Map.SetActive (true);

		string content = Tools.General.ReadFile("friendsList");
		if( content != null ) {
			// The random-players array is cleared before decoding, so PopulateFriendsList adds
			// entries to an empty array.
			try {
				player.ClearRandomPlayersArray ();
				ArrayList playerDescs = NGUIJson.jsonDecode(content) as ArrayList;
				if(playerDescs.Count == 0){
					Tools.General.RemoveAFile("friendsList");
					player.RequestGetRandomAllies();
				} else {
					PopulateFriendsList (playerDescs);
				}
			}catch(System.Exception) {
				Tools.General.RemoveAFile("friendsList");
				player.RequestGetRandomAllies();
			}
		} else {
			player.RequestGetRandomAllies ();
		}

		GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();
	}
	/// <summary>
	/// Removes only the first cached entry whose PlayerID matches, writes the shortened list back
	/// to the file and rebuilds the display. If decoding fails, the cache is deleted and random
	/// allies are requested. A missing file does nothing except clear the random-players array.
	/// </summary>
	public void RemoveFriendFromList(string playerID){
		player.ClearRandomPlayersArray ();
		string content = Tools.General.ReadFile("friendsList");
		if( content != null ) {
			try {
				ArrayList playerDescs = NGUIJson.jsonDecode(content) as ArrayList;
				for (int i =0; i<playerDescs.Count; i++) {
					Hashtable playerData = (Hashtable)playerDescs[i];
					if( playerData["PlayerID"].ToString() == playerID ){
						playerDescs.Remove(playerData);
						break;
					}
				}
				string json = NGUIJson.jsonEncode(playerDescs);
				Tools.General.WriteFile("friendsList", json, false);
				PopulateFriendsList (playerDescs);
			}catch(System.Exception) {
				Tools.General.RemoveAFile("friendsList");
				player.RequestGetRandomAllies();
			}
		}
	}
	
	/// <summary>
	/// Fills the friends list with the given player descriptions.
	/// </summary>
	public void PopulateFriendsList(ArrayList playerDescs)
	{
		// Clears the grid, then creates one button for each decoded entry. Each entry must contain
		// every key read below in a parseable form, or the parse throws. Every entry is also added
		// to the player's random-players array.
		GameObject infoFriendsParent = null;
		infoFriendsParent = panel_Friends.transform.FindChild ("Scroll View").FindChild("Grid").gameObject;
		if (infoFriendsParent != null) {
			// The loop runs until the grid has no children, so each Destroy call has to take the
			// child out of the hierarchy right away.
			while (infoFriendsParent.transform.childCount > 0) {
				NGUITools.Destroy(infoFriendsParent.transform.GetChild(0).gameObject);
			}
		}
		for (int i = 0; i < playerDescs.Count; i++) {
			Hashtable playerData = (Hashtable)playerDescs[i];
			PlayerShortDesc playerDesc = new PlayerShortDesc ();
			playerDesc.PlayerID = playerData["PlayerID"].ToString();
			playerDesc.UserName = playerData["UserName"].ToString();
			playerDesc.Level = int.Parse(playerData["Level"].ToString());
			playerDesc.ArenaPoint = int.Parse(playerData["ArenaPoint"].ToString());
			playerDesc.MaskLevel = int.Parse(playerData["MaskLevel"].ToString());
			playerDesc.MaskSkill = int.Parse(playerData["MaskSkill"].ToString());
			playerDesc.isFriend = int.Parse(playerData["isFriend"].ToString());
			playerDesc.loginTime = playerData["loginTime"].ToString();
			playerDesc.equipmentSubType = (Equipment_SubType)System.Enum.Parse(typeof(Equipment_SubType), playerData["equipmentSubType"].ToString());
			player.AddRandomPlayersArray (playerDesc);
			
			Texture pngData = null;
			CBaseEquipment baseEquipment = player.GetBaseEquipment(playerDesc.equipmentSubType);
			string timeParsed = GameObject.Find("Friend_Manager").GetComponent<FriendsPanelManager>().ParseLastLoginTime(playerDesc.loginTime);
			GameObject temp = NGUITools.AddChild(infoFriendsParent, (GameObject)Resources.Load("Prefabs/FriendInfoButtonItem"));
			// Items are placed at half scale inside the grid.
			temp.transform.localScale = new Vector3(.5f,.5f,.5f);
			temp.transform.FindChild("PlayerName").GetComponent<UILabel>().text = playerDesc.UserName;
			temp.transform.FindChild("Level").GetComponent<UILabel>().text = "LVL:"+playerDesc.MaskLevel;	
			temp.transform.FindChild("LastLogin").GetComponent<UILabel>().text = "LAST LOGIN: " + timeParsed;	
			
			string rarityName = Equipment_Rarity_Sprite_Names.GetName(baseEquipment.rarity);
			temp.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = rarityName;
			
			string elementName = Equipment_Element_Sprite_Names.GetName(baseEquipment.element);
			temp.transform.FindChild("Element").GetComponent<UISprite>().spriteName = elementName;
			
			// The skill border starts with the element sprite name and switches to the skill's
			// sprite only when the mask has a skill, so a mask without a skill shows its element
			// icon there.
			SkillMaskType skillMaskType = ( SkillMaskType )playerDesc.MaskSkill;
			
			if ( skillMaskType != SkillMaskType.None ) {
				elementName = player.localizationManager.GetSkillSpriteName (skillMaskType.ToString ());
			}

			temp.transform.FindChild("SkillBorder").transform.GetChild(0).GetComponent<UISprite>().spriteName = elementName;
			string skillName = player.localizationManager.GetSkillName (skillMaskType.ToString ());
			temp.transform.FindChild("SkillName").GetComponent<UILabel>().text = skillName;
			temp.GetComponent<QuestMenu_Buttons_Pressed>().playerDesc = playerDesc;
			temp.transform.FindChild("RenderToTexture").GetComponent<UITexture>().mainTexture = pngData;
			temp.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>().SetBaseEquipment(baseEquipment);
			temp.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			//Hide the friend sign for players who are not friends
			if (playerDesc.isFriend == 0) {
				temp.transform.FindChild("Sprite_Friend").gameObject.SetActive(false);
			}
			
		}
		if (infoFriendsParent != null) {
			infoFriendsParent.GetComponent<UIGrid>().Reposition();
			infoFriendsParent.GetComponent<UIGrid>().repositionNow = true;
		}
	}
	/// <summary>
	/// Fades out the main menu, hides the level panel and fills the arena friend list. The arena
	/// panel fades in once the 0.2-second fade-out finishes.
	/// </summary>
	public void EnableArenaPanel(){
		PanelTweenAlphaDisable(panel_MainMenu);
		panel_LevelAndExperience.SetActive (false);
		enablePanel = panel_ArenaMenu;
		GameObject.Find("ArenaMenu_Manager").GetComponent<ArenaMenu_Manager>().InitializeFriendList();
	}
	public void EnableUnitPanel(){
		PanelTweenAlphaDisable(panel_MainMenu);
		enablePanel = panel_Party;
	}
	public void EnableEquipmentPanel() {
		PanelTweenAlphaDisable(panel_MainMenu);
		enablePanel = panel_Craft;
		panel_LevelAndExperience.SetActive (false);
	}
	public void EnableShopPanel(){
		PanelTweenAlphaDisable(panel_MainMenu);
		enablePanel = panel_Shop;
	}
	/// <summary>
	/// Besides the panel switch, turns off the 3D scene colliders so the campfire objects cannot be
	/// tapped under the equip screen.
	/// </summary>
	public void EnableEquipPartyPanel(){
		PanelTweenAlphaDisable(panel_MainMenu);
		enablePanel = panel_EquipParty;
		foreach(Transform subtransform in GameObject.Find ("3DScene").transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
			if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
				subtransform.gameObject.GetComponent<BoxCollider> ().enabled = false;
			}
		}
	}
	/// <summary>
	/// Fades the panel from alpha 1 to 0 over 0.2 seconds, remembers it in disablePanel, and starts
	/// the coroutine that hides it and fades in enablePanel. Calling this again within 0.2 seconds
	/// replaces disablePanel, so both pending coroutines act on the newer panel.
	/// </summary>
	private void PanelTweenAlphaDisable(GameObject _panel){
		TweenAlpha sample = _panel.GetComponent<TweenAlpha>();
		sample.enabled = false;
		sample.from = 1;
		sample.to = 0;
		sample.duration = 0.2f;
		
		sample.ResetToBeginning ();
		sample.enabled = true;
		disablePanel = _panel;
		StartCoroutine("DisablePanel_Coroutine", 0.2f);
	}
	private IEnumerator DisablePanel_Coroutine(float time){
		yield return new WaitForSeconds (time);
		disablePanel.SetActive (false);
		PanelTweenAlphaEnable(enablePanel);
	}
	
	/// <summary>
	/// Deactivates the 3D scene after a 0.2-second delay, which matches the panel fade time. Later
	/// GameObject.Find("3DScene") calls cannot find an inactive object.
	/// </summary>
	public void Disable3DScene(){
		StartCoroutine("Disable3DScene_Coroutine", 0.2f);
	}
	private IEnumerator Disable3DScene_Coroutine(float time) {
		yield return new WaitForSeconds (time);
		GameObject scene3D = GameObject.Find ("3DScene");
		scene3D.SetActive (false);
	}
	
	/// <summary>
	/// Activates the panel first so the fade is visible, then tweens alpha from 0 to 1 over 0.2
	/// seconds. A panel without TweenAlpha is simply shown.
	/// </summary>
	private void PanelTweenAlphaEnable(GameObject _panel) {
		_panel.SetActive (true);
		TweenAlpha sample = _panel.GetComponent<TweenAlpha>();
		if(sample != null){
			sample.enabled = false;
			sample.from = 0;
			sample.to = 1;
			sample.duration = 0.2f;
			
			sample.ResetToBeginning ();
			sample.enabled = true;
		}
	}
	
	/// <summary>
	/// Starts the invoker.
	/// </summary>
	public void StartInvoker() {
		if( this != null ) {
			InvokeRepeating ("Timer_Invoke", 0f, 1f);
		}
	}
	
	/// <summary>
	/// Timers the invoke.
	/// </summary>
	private void Timer_Invoke() {
		// The countdown text comes from the timed object that RefreshTimers last registered.
		string formatedLeftTime = _timers.GetFormattedTime(apTimedObject);
		labelEnergyIncreaseTime.GetComponent<UILabel> ().text = formatedLeftTime;
		labelEnergy.GetComponent<UILabel> ().text = "" + player.GetEnergy() + " / " + player.GetMaxEnergy();
	}
	/// <summary>
	/// Raises the schedule finish event.
	/// </summary>
	/// <param name="timedObject">Timed object.</param>
	public void OnScheduleFinish(TimedObject timedObject) {
		labelEnergyIncreaseTime.GetComponent<UILabel> ().text = " ";
		if (player.GetEnergy () == player.GetMaxEnergy ()) {
			return;
		}
		player.GetCPlayer ().energy += 1;
		if (labelEnergy != null) {
			
			labelEnergy.GetComponent<UILabel> ().text = "" + player.GetEnergy() + " / " + player.GetMaxEnergy();
			TweenWidth sample2 = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<TweenWidth>();
			sample2.enabled = false;
			int percent = (player.GetEnergy() * 100 / player.GetMaxEnergy());
			sample2.from = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<UISprite>().width;
			sample2.to = 261 * percent / 100;
			sample2.duration = 1.0f;
			sample2.ResetToBeginning ();
			sample2.enabled = true;
			CancelInvoke("Timer_Invoke");
		}
		player.SetApRemainingtime (180);
		StartAPTimer();
	}
	/// <summary>
	/// Rebuilds the action-point timer. Existing type-3 entries are removed from Timers. Below max
	/// energy, a new "apTimer" entry is added with the player's remaining time, the per-second
	/// label refresh starts, and the bar animates to the current percentage. At max energy, the
	/// timers are dropped and only the bar and label are updated.
	/// </summary>
	public void RefreshTimers() {
		if( gameObject != null && player.GetEnergy() < player.GetMaxEnergy() ) {
			CancelInvoke();
			for( int i = 0; i < _timers.timedObjects.Count; i++ ) {
				TimedObject timedObject = _timers.timedObjects[i];
				if(timedObject.type == 3) {
					_timers.timedObjects.Remove(timedObject);	
				}
			}
			// Type 3 marks this entry as the action-point timer, which is how the removal loops
			// above find earlier entries.
			TimedObject timedObject1 = new TimedObject("apTimer", null, player.GetAPRemainingTime(), OnScheduleFinish, 3);
			_timers.AddTimedObjects(timedObject1);
			apTimedObject = timedObject1;
			StartInvoker();
			labelEnergy.GetComponent<UILabel> ().text = "" + player.GetEnergy() + " / " + player.GetMaxEnergy();
			labelEnergyIncreaseTime.GetComponent<UILabel>().text = string.Empty;
			TweenWidth sample2 = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<TweenWidth>();
			sample2.enabled = false;
			int percent = (player.GetEnergy() * 100 / player.GetMaxEnergy());
			sample2.from = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<UISprite>().width;
			sample2.to = 261 * percent / 100;
			sample2.duration = 2.0f;
			sample2.ResetToBeginning ();
			sample2.enabled = true;
			isPrevTimerFinished = true;
		}
		else {
			CancelInvoke();
			for( int i = 0; i < _timers.timedObjects.Count; i++ ) {
				TimedObject timedObject = _timers.timedObjects[i];
				if(timedObject.type == 3) {
					_timers.timedObjects.Remove(timedObject);	
				}
			}
			labelEnergy.GetComponent<UILabel> ().text = "" + player.GetEnergy() + " / " + player.GetMaxEnergy();
			TweenWidth sample2 = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<TweenWidth>();
			sample2.enabled = false;
			int percent = (player.GetEnergy() * 100 / player.GetMaxEnergy());
			sample2.from = spriteEnergyBarBack.transform.FindChild ("Sprite_Energy_Red").GetComponent<UISprite>().width;
			sample2.to = 261 * percent / 100;
			sample2.duration = 2.0f;
			sample2.ResetToBeginning ();
			sample2.enabled = true;
		}
	}
	/// <summary>
	/// Starts the AP timer.
	/// </summary>
	public void StartAPTimer() {
		RefreshTimers();
	}
	/// <summary>
	/// Finds the name of an enabled animation state; if several are enabled, the last one in
	/// iteration order wins. The mask-making loop is restarted at half speed only when it is not
	/// already that state. Any pending Disable_Shaman is stopped first so the shaman is not hidden
	/// mid-animation.
	/// </summary>
	public void AnimateShamanForMaskCrafting() {
		string currentAnimation = string.Empty;
		foreach (AnimationState temp in Shaman.animation) {
			if(temp.enabled) {
				currentAnimation = temp.name;
			}
		}
		if(currentAnimation != "SHAMAN_UI_makingMask") {
			StopCoroutine("Disable_Shaman");
			Shaman.SetActive (true);
			Shaman.animation["SHAMAN_UI_makingMask"].speed = 0.5f;
			Shaman.animation.CrossFade("SHAMAN_UI_makingMask");
		}
	}
	/// <summary>
	/// Plays the shaman's end clip only if the mask-making clip is the active state. All three
	/// heroes cross-fade to their mask-finished clip over 1 second.
	/// </summary>
	public void AnimateShamanAndUnitsForFinishingMaskCrafting() {
		// Play end animation for shaman
		string currentAnimation = string.Empty;
		foreach (AnimationState temp in Shaman.animation) {
			if(temp.enabled) {
				currentAnimation = temp.name;
			}
		}
		if(currentAnimation == "SHAMAN_UI_makingMask") {
			Shaman.animation.CrossFade("SHAMAN_UI_makingMaskEnd");
		}
		GameObject.Find("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_maskBeFinshed", 1.0f);
		GameObject.Find("geo_Unit_001").animation.CrossFade ("DWARF01_UI_maskBeFinshed", 1.0f);
		GameObject.Find("geo_Unit_002").animation.CrossFade ("ELF01_UI_maskBeFinshed", 1.0f);
	}
	/// <summary>
	/// Plays the shaman's disappear clip and schedules Disable_Shaman for that clip's length, so
	/// the object is deactivated when the clip ends. Any earlier pending hide is cancelled. The
	/// heroes return to their sitting idle.
	/// </summary>
	public void AnimateShamanAndUnitsForMainMenuPosition() {
		Shaman.animation.CrossFade ("SHAMAN_UI_disappear");
		Shaman.transform.eulerAngles = new Vector3 (0, 0, 0);
		GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ().StopCoroutine ("Disable_Shaman");
		GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ().StartCoroutine ("Disable_Shaman", Shaman.animation ["SHAMAN_UI_disappear"].length);
		GameObject.Find("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_sitIdle", 1.0f);
		GameObject.Find("geo_Unit_001").animation.CrossFade ("DWARF01_UI_sitIdle", 1.0f);
		GameObject.Find("geo_Unit_002").animation.CrossFade ("ELF01_UI_sitIdle", 1.0f);
	}
	/// <summary>
	/// Dispatches material-alert buttons by object name. Expanding inventory offers 25 more slots
	/// up to a limit of 250. For example, a limit of 225 offers 250, while a limit of 250 or more
	/// only shows the max-limit message. The confirmation sends "BuyExpandOKIngredient" back to
	/// this object, where MessageBoxHandler handles it.
	/// </summary>
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams) {
		switch(buttonParams.buttonName) {
		case "Sprite_Button_ExpandMaterialSlots":
			player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_42_EnterBuldg.akb");
			GameObject msgboxObject2 = GameObject.Find("MsgBox");
			CPlayer playerInfo = player.GetCPlayer();
			if(playerInfo.maxIngredientLimit >= 250 ) {
				msgboxObject2.GetComponent<MsgBox>().ShowMessageBox("MAX LIMIT REACHED", "MATERIAL INVENTORY HAS REACHED\nTO MAX LIMIT :" + playerInfo.maxIngredientLimit, MessageButtons.MB_OK,null,string.Empty);

			}
			else {
				msgboxObject2.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND MATERIAL INVENTORY\nTO " + (playerInfo.maxIngredientLimit+25) +" BY SPENDING GOLD COINS?\nCURRENT LIMIT : " + playerInfo.maxIngredientLimit, MessageButtons.MB_OKCancel,this.gameObject,"BuyExpandOKIngredient");	
			}
			break;
		// The shaman's show-up clip plays only if it is not already making a mask. Any pending
		// hide is cancelled first so the newly shown shaman stays active.
		case "Sprite_Button_CreateMask":
			player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_42_EnterBuldg.akb");
			CloseMaterialAlert();
			Shaman.SetActive (true);
			Shaman_Panel.SetActive (true);
			string currentAnimation = string.Empty;
			foreach (AnimationState temp in Shaman.animation) {
				if(temp.enabled) {
					currentAnimation = temp.name;
				}
			}
			if( currentAnimation != "SHAMAN_UI_makingMask" ) {
				GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ().StopCoroutine("Disable_Shaman");
				Shaman.animation["SHAMAN_UI_showUp"].speed = 1.0f;
				Shaman.transform.eulerAngles = new Vector3 (0, 0, 0);
				Shaman.animation.CrossFade("SHAMAN_UI_showUp");
			}
			GameObject.Find ("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager> ().EnableCraftMaskPanel ();
			break;
		case "Sprite_Button_CreateWeaponAndShield":
			player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_42_EnterBuldg.akb");
			CloseMaterialAlert();
			
			GameObject.Find ("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager> ().EnableCraftWeaponAndShieldPanel ();
			break;
		case "Sprite_Button_SellMaterials":
			player.GetSoundManager ().PlaySound ("Sound/Sfx/SE_42_EnterBuldg.akb");
			CloseMaterialAlert();
			ListAndSell_Manager listAndSellPanel = GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>();
			listAndSellPanel.EnableListAndSellPanel();
			listAndSellPanel.SetSelectedTab(3);
			break;
		case "Sprite_Button_MaterialAlertClose":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
			CloseMaterialAlert();
			break;
		}
	}
	/// <summary>
	/// Handles message-box results sent to this object. A confirmed expansion requests the purchase
	/// and closes the alert.
	/// </summary>
	private void MessageBoxHandler(string message) {
		switch(message) {
		case "BuyExpandOKIngredient":
			player.RequestPurchaseProduct(ProductType.PT_ExpandIngredientInventory);
			CloseMaterialAlert();
			break;
		}
	}
	/// <summary>
	/// Reverses what CheckMaterialInventory did when the limit was reached: it gives touch back to
	/// the active 3D scene objects and hides the alert. It expects "3DScene" to be active, since
	/// Find does not return inactive objects.
	/// </summary>
	private void CloseMaterialAlert() {
		// Enable 3D scene
		foreach(Transform subtransform in GameObject.Find ("3DScene").transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
			if(subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
				subtransform.gameObject.GetComponent<BoxCollider> ().enabled = true;
			}
		}
		container_MaterialAlert.SetActive(false);
	}
	/// <summary>
	/// Same collider toggle as the other scene helpers, but it first checks that "3DScene" can be
	/// found, so it does nothing after Disable3DScene has run.
	/// </summary>
	public void EnableDisable3DObjects(bool _state) {
		GameObject scene3D = GameObject.Find ("3DScene");
		if (scene3D != null) {
			foreach (Transform subtransform in GameObject.Find ("3DScene").transform.FindChild ("ScaleFix").transform.FindChild ("ObjectsWithCollider").transform) {
				if (subtransform.gameObject.GetComponent<BoxCollider> ().gameObject.activeSelf) {
					subtransform.gameObject.GetComponent<BoxCollider> ().enabled = _state;
				}
			}
		}
	}
}
