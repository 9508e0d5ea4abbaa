/*
 * Handles clicks on the home screen's 3D scene objects and releases of its UI buttons, choosing
 * the action by the name of the object this component sits on, so one script serves many objects.
 * 3D objects arrive through OnMouseDown and UI buttons through OnPress. Most cases hand off to
 * managers found by name in the scene, to MainMenu_Controller, or to Player's sound and tutorial
 * managers. The campfire click and ButtonBack work as a pair: the first moves the camera to the
 * shaman, shows him and his panel and disables scene colliders, and the second undoes the camera
 * move, icons, panel, colliders and unit poses.
 */
using System.Collections;
using GARNOREN.MotM;
using Tools;
using UnityEngine;

public class MainMenu_Home_Buttons_Pressed : MonoBehaviour
{
	/// <summary>
	/// Holds the MainMenu_Controller used by most cases here, including the tutorial container that
	/// FadeIn_Tutorial and FadeOut_Tutorial work on.
	/// </summary>
	public GameObject containerMainMenu;

	/// <summary>
	/// Animated shaman model shown at the campfire. The clip he is currently playing decides
	/// whether his show-up and disappear animations may start.
	/// </summary>
	public GameObject Shaman;

	/// <summary>
	/// Panel opened with the shaman. Its children Sprite_CreateMask and Sprite_FuseMask are handed
	/// to the tutorial manager during the matching tutorial steps.
	/// </summary>
	public GameObject Shaman_Panel;

	public GameObject[] Units;

	/// <summary>
	/// Root of the 3D home scene. The BoxColliders of the objects under
	/// ScaleFix/ObjectsWithCollider are switched off while the shaman panel is open.
	/// </summary>
	public GameObject scene3D;

	/// <summary>
	/// Cached in Start, but several branches fetch it again from the Player object before using it.
	/// </summary>
	private Player player;

	private void Start()
	{
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Shows the tutorial panel through FadeInEnable_Container and moves the focus to the fire
	/// element. It then removes its own delegate from the container's alpha-tween finish list, so
	/// it runs only once per registration.
	/// </summary>
	private void FadeIn_Tutorial()
	{
		containerMainMenu.GetComponent<MainMenu_Controller>().containerTutorial.transform.FindChild("Panel_Tutorial").GetComponent<Tutorial>().FadeInEnable_Container(1f);
		containerMainMenu.GetComponent<MainMenu_Controller>().PositionFocusForFireElement();
		TweenAlpha component = containerMainMenu.GetComponent<MainMenu_Controller>().containerTutorial.GetComponent<TweenAlpha>();
		component.RemoveOnFinished(new EventDelegate(FadeIn_Tutorial));
	}

	/// <summary>
	/// Stops the tutorial container's alpha tween by disabling it, which leaves the alpha at
	/// whatever value the tween had reached.
	/// </summary>
	private void FadeOut_Tutorial()
	{
		TweenAlpha component = containerMainMenu.GetComponent<MainMenu_Controller>().containerTutorial.GetComponent<TweenAlpha>();
		component.enabled = false;
	}

	/// <summary>
	/// Unity calls this when the collider on this object is clicked. The object's own name picks
	/// the building or unit action.
	/// </summary>
	private void OnMouseDown()
	{
		switch (base.transform.name)
		{
		case "SELMETEC_CampfireScene_W1_01_campfire02":
		{
			// Campfire click: grants an achievement, flies the camera to the shaman, hides the
			// currency and achievement/present icons, and shows the shaman together with his
			// panel.
			player = GameObject.Find("Player").GetComponent<Player>();
			player.achievementManager.SetAchievement(AchievementType.AT_AsadrasPatient, 1);
			player.achievementManager.SendAchievement();
			GameObject mainCamera = GameObject.Find("Main Camera");
			TweenPosition cameraPosition = mainCamera.GetComponent<TweenPosition>();
			// The tween is disabled before from/to are rewritten and reset, then re-enabled, so it
			// restarts from the camera's current pose to the fixed campfire view. The current pose
			// stored in from is what ButtonBack later swaps into to.
			cameraPosition.enabled = false;
			cameraPosition.from = mainCamera.transform.position;
			cameraPosition.to = new Vector3(-13.00654f, 2.759362f, 15.75287f);
			cameraPosition.ResetToBeginning();
			cameraPosition.enabled = true;
			TweenRotation cameraRotation = mainCamera.GetComponent<TweenRotation>();
			cameraRotation.enabled = false;
			cameraRotation.from = mainCamera.transform.eulerAngles;
			cameraRotation.to = new Vector3(12.98808f, 181.4159f, 1.047852f);
			cameraRotation.ResetToBeginning();
			cameraRotation.enabled = true;
			GameObject homeMenuManager = GameObject.Find("HomeMenu_Manager");
			homeMenuManager.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(false);
			homeMenuManager.GetComponent<MainMenu_Controller>().EnableListAchievementPresentIcons(false);
			Shaman.SetActive(true);
			Shaman_Panel.SetActive(true);
			// The mask-creation and mask-compose checks are independent, so both tutorial calls
			// run if both flags are set.
			if (player.tutorialManager.bTutorial4_MaskCreation)
			{
				GameObject btnTutorial = Shaman_Panel.transform.FindChild("Sprite_CreateMask").gameObject;
				player.tutorialManager.CampFire_Pressed(btnTutorial);
			}
			if (player.tutorialManager.bTutorial6_MaskCompose)
			{
				GameObject btnTutorial2 = Shaman_Panel.transform.FindChild("Sprite_FuseMask").gameObject;
				player.tutorialManager.CampFire_Compose_Pressed(btnTutorial2);
			}
			// Ends up holding the name of the last enabled animation state on the shaman, or empty
			// if none is enabled.
			string playingAnimation = string.Empty;
			foreach (AnimationState item in Shaman.animation)
			{
				if (item.enabled)
				{
					playingAnimation = item.name;
				}
			}
			// While the shaman is making a mask, show-up is skipped so that clip isn't cut off.
			// Otherwise any pending Disable_Shaman coroutine from an earlier Back is stopped, so
			// he isn't hidden right after appearing, and show-up plays at normal speed facing
			// forward.
			if (playingAnimation != "SHAMAN_UI_makingMask")
			{
				GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StopCoroutine("Disable_Shaman");
				Shaman.animation["SHAMAN_UI_showUp"].speed = 1f;
				Shaman.transform.eulerAngles = new Vector3(0f, 0f, 0f);
				Shaman.animation.CrossFade("SHAMAN_UI_showUp");
			}
			// Turns off the BoxCollider of each active object under ObjectsWithCollider, so scene
			// objects can't be clicked behind the shaman panel. ButtonBack turns them on again.
			foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
			{
				if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
				{
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
			// Mapping used throughout this class: geo_Unit_001 plays dwarf clips, geo_Unit_002 elf
			// clips and geo_Unit_003 human clips.
			GameObject.Find("geo_Unit_003").animation.CrossFade("HUMAN01_UI_lookAtShaman");
			GameObject.Find("geo_Unit_001").animation.CrossFade("DWARF01_UI_lookAtShaman");
			GameObject.Find("geo_Unit_002").animation.CrossFade("ELF01_UI_lookAtShaman");
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_38_Firewhosh.akb");
			break;
		}
		// Swaps the home theme for the map theme and stops the ambient loop. It then opens the
		// battle panel, hides the 2D and 3D home scene, and prepares the quest map's element icons
		// and colliders.
		case "geo_Quest":
			player.GetSoundManager().StopSound("Theme.akb");
			player.GetSoundManager().PlaySound("Map.akb");
			player.GetSoundManager().StopSound("Sound/Sfx/SE_37_AmbBG_loop_c.akb");
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			containerMainMenu.GetComponent<MainMenu_Controller>().EnableBattlePanel();
			containerMainMenu.GetComponent<MainMenu_Controller>().DisableScene();
			containerMainMenu.GetComponent<MainMenu_Controller>().Disable3DScene();
			GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().CreateElementIcons();
			GameObject.Find("QuestMenu_Manager").GetComponent<QuestMenu_Controller>().UpdateMapPanelColliders();
			player = GameObject.Find("Player").GetComponent<Player>();
			if (player.tutorialManager.bTutorial2_Quest)
			{
				player.tutorialManager.geoQuest_Pressed();
			}
			// Records that the battle flow was entered through the quest building rather than
			// another battle type.
			player.bPressedQUESTorPVP = BattleType.BT_Quest;
			break;
		case "geo_Arena":
			containerMainMenu.GetComponent<MainMenu_Controller>().EnableArenaPanel();
			containerMainMenu.GetComponent<MainMenu_Controller>().DisableScene();
			break;
		case "geo_Shop":
		{
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			MainMenu_Controller mainMenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
			// The controller's current panel is set to the main menu panel before the shop panel
			// is enabled.
			mainMenuController.currentPanel = mainMenuController.panel_MainMenu;
			GameObject.Find("Shop_Manager").GetComponent<ShopTabManager>().EnableShopPanel();
			break;
		}
		case "geo_Craft":
			GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>().EnableCraftWeaponAndShieldPanel();
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
			break;
		case "geo_campfire":
			GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>().EnableCraftMaskPanel();
			break;
		case "geo_Friend":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			GameObject.Find("Friend_Manager").GetComponent<FriendsPanelTabManager>().EnableFriendPanel();
			// The friend list is requested only when the player reports that a request is
			// currently allowed.
			if (player.isAvailableToRequestFriend)
			{
				player.RequestFriendsList();
			}
			break;
		// Unit click: 0.7 seconds later the unit looks at the camera (PlayAnim1). Only this unit's
		// drag box is enabled, the controller's race is set to dwarf, and the equip panel opens
		// with the camera and focus on the dwarf. The elf and human cases below follow the same
		// steps.
		case "geo_Unit_001":
			StartCoroutine("PlayAnim1", 0.7f);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit1.SetActive(true);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit2.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit3.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().currentRace = RaceType.RT_DWARF;
			containerMainMenu.GetComponent<MainMenu_Controller>().EnableEquipPartyPanel();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetEquipPartyCamera(RaceType.RT_DWARF);
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SlidePanels();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetFocusedUnit(RaceType.RT_DWARF);
			containerMainMenu.GetComponent<MainMenu_Controller>().DisableScene();
			break;
		case "geo_Unit_002":
			StartCoroutine("PlayAnim2", 0.7f);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit1.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit2.SetActive(true);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit3.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().currentRace = RaceType.RT_ELF;
			containerMainMenu.GetComponent<MainMenu_Controller>().EnableEquipPartyPanel();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetEquipPartyCamera(RaceType.RT_ELF);
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SlidePanels();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetFocusedUnit(RaceType.RT_ELF);
			containerMainMenu.GetComponent<MainMenu_Controller>().DisableScene();
			break;
		case "geo_Unit_003":
			StartCoroutine("PlayAnim3", 0.7f);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit1.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit2.SetActive(false);
			containerMainMenu.GetComponent<MainMenu_Controller>().DragBoxUnit3.SetActive(true);
			containerMainMenu.GetComponent<MainMenu_Controller>().currentRace = RaceType.RT_HUMAN;
			containerMainMenu.GetComponent<MainMenu_Controller>().EnableEquipPartyPanel();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetEquipPartyCamera(RaceType.RT_HUMAN);
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SlidePanels();
			GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().SetFocusedUnit(RaceType.RT_HUMAN);
			containerMainMenu.GetComponent<MainMenu_Controller>().DisableScene();
			// Of the three unit cases, only this one checks the mask-equip tutorial flag and
			// notifies the tutorial manager.
			if (player.tutorialManager.bTutorial5_MaskEquip)
			{
				player.tutorialManager.Dwarf3D_Pressed();
			}
			break;
		}
	}

	/// <summary>
	/// Waits waitTime seconds, then cross-fades this object to the dwarf look-at-camera clip and
	/// flags the home controller as being in character equip. PlayAnim2 and PlayAnim3 do the same
	/// with the elf and human clips.
	/// </summary>
	private IEnumerator PlayAnim1(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		base.gameObject.animation.CrossFade("DWARF01_UI_lookAtCamera");
		MainMenu_Controller HomemenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		HomemenuController.bInCharacterEquip = true;
	}

	private IEnumerator PlayAnim2(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		base.gameObject.animation.CrossFade("ELF01_UI_lookAtCamera");
		MainMenu_Controller HomemenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		HomemenuController.bInCharacterEquip = true;
	}

	private IEnumerator PlayAnim3(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		base.gameObject.animation.CrossFade("HUMAN01_UI_lookAtCamera");
		MainMenu_Controller HomemenuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		HomemenuController.bInCharacterEquip = true;
	}

	/// <summary>
	/// Runs when the camera's return tween finishes. ButtonBack registers it only while the
	/// mask-compose tutorial is active, and it checks the flag again before advancing the tutorial.
	/// </summary>
	private void CameraAnimFinished_Back()
	{
		player = GameObject.Find("Player").GetComponent<Player>();
		if (player.tutorialManager.bTutorial6_MaskCompose)
		{
			player.tutorialManager.MainMenuBack_FuseFinished_Pressed();
		}
	}

	/// <summary>
	/// Logs the object's name on both press and release, but the switch below runs only on release
	/// (pressed false).
	/// </summary>
	private void OnPress(bool pressed)
	{
		Tools.General.DebugLog(base.transform.name);
		if (!pressed)
		{
			string text = base.transform.gameObject.name;
			switch (text)
			{
			case "ButtonBack":
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				// Each unit cross-fades back to its sitting idle over 1 second.
				GameObject.Find("geo_Unit_003").animation.CrossFade("HUMAN01_UI_sitIdle", 1f);
				GameObject.Find("geo_Unit_001").animation.CrossFade("DWARF01_UI_sitIdle", 1f);
				GameObject.Find("geo_Unit_002").animation.CrossFade("ELF01_UI_sitIdle", 1f);
				GameObject mainCamera = GameObject.Find("Main Camera");
				TweenPosition cameraPosition = mainCamera.GetComponent<TweenPosition>();
				cameraPosition.enabled = false;
				// Swapping from and to plays the camera tween in reverse. The campfire click
				// stored the camera's earlier position P in from and the fixed view V in to, so
				// after the swap the tween runs from V to P and returns the camera to where it was
				// before the click. Rotation is swapped the same way below.
				Vector3 from = cameraPosition.from;
				cameraPosition.from = cameraPosition.to;
				cameraPosition.to = from;
				player = GameObject.Find("Player").GetComponent<Player>();
				if (player.tutorialManager.bTutorial6_MaskCompose)
				{
					// A finish callback is set only during the mask-compose tutorial, so that
					// tutorial advances once the camera has returned.
					cameraPosition.SetOnFinished(CameraAnimFinished_Back);
				}
				cameraPosition.ResetToBeginning();
				cameraPosition.enabled = true;
				TweenRotation cameraRotation = mainCamera.GetComponent<TweenRotation>();
				cameraRotation.enabled = false;
				from = cameraRotation.from;
				cameraRotation.from = cameraRotation.to;
				cameraRotation.to = from;
				cameraRotation.ResetToBeginning();
				cameraRotation.enabled = true;
				GameObject homeMenuManager = GameObject.Find("HomeMenu_Manager");
				homeMenuManager.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(true);
				homeMenuManager.GetComponent<MainMenu_Controller>().EnableListAchievementPresentIcons(true);
				string playingAnimation = string.Empty;
				foreach (AnimationState item in Shaman.animation)
				{
					if (item.enabled)
					{
						playingAnimation = item.name;
					}
				}
				// While the shaman is making a mask he is left alone. Otherwise he plays his
				// disappear clip, any earlier Disable_Shaman coroutine is stopped, and a new one
				// is started with that clip's length, so only one of them is pending.
				if (playingAnimation != "SHAMAN_UI_makingMask")
				{
					Shaman.animation.CrossFade("SHAMAN_UI_disappear");
					Shaman.transform.eulerAngles = new Vector3(0f, 0f, 0f);
					GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StopCoroutine("Disable_Shaman");
					GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StartCoroutine("Disable_Shaman", Shaman.animation["SHAMAN_UI_disappear"].length);
				}
				// The panel hides whatever animation the shaman is playing.
				Shaman_Panel.SetActive(false);
				// Re-enables the colliders that the campfire click disabled, again only on active
				// objects.
				foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
				{
					if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
					{
						child.gameObject.GetComponent<BoxCollider>().enabled = true;
					}
				}
				if (player.tutorialManager.bTutorial4_MaskCreation_Finishing)
				{
					player.tutorialManager.MainMenuBack_spinPressed();
				}
				break;
			}
			case "MainMenu_Home_Button":
				break;
			case "Button Reset":
				GameObject.Find("Player").GetComponent<Player>().RemovePlayer();
				break;
			case "MainMenu_Battle_Button":
				containerMainMenu.GetComponent<MainMenu_Controller>().EnableBattlePanel();
				break;
			case "MainMenu_Party_Button":
				containerMainMenu.GetComponent<MainMenu_Controller>().EnableUnitPanel();
				break;
			case "MainMenu_Craft_Button":
				containerMainMenu.GetComponent<MainMenu_Controller>().EnableEquipmentPanel();
				break;
			case "MainMenu_Units_Button":
				// Application.LoadLevel replaces the current scene with CraftEquipments.
				Application.LoadLevel("CraftEquipments");
				break;
			case "MainMenu_Equipment_Button":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Equipment", "Panel_MainMenu_Home");
				break;
			case "MainMenu_Shop_Button":
				containerMainMenu.GetComponent<MainMenu_Controller>().EnableShopPanel();
				break;
			case "Button_ListAndSell":
			{
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				ListAndSell_Manager listAndSellManager = GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>();
				listAndSellManager.EnableListAndSellPanel();
				break;
			}
			// Opens mask crafting from the shaman panel and notifies the tutorial manager only
			// during the mask-creation step. Sprite_FuseMask below does the same for the fuse
			// panel and the mask-compose step.
			case "Sprite_CreateMask":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>().EnableCraftMaskPanel();
				player = GameObject.Find("Player").GetComponent<Player>();
				if (player.tutorialManager.bTutorial4_MaskCreation)
				{
					player.tutorialManager.CreateMask_Pressed();
				}
				break;
			case "Sprite_FuseMask":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				GameObject.Find("FuseMaskMenu_Manager").GetComponent<FuseMaskMenu_Manager>().EnableFuseMaskPanel();
				player = GameObject.Find("Player").GetComponent<Player>();
				if (player.tutorialManager.bTutorial6_MaskCompose)
				{
					player.tutorialManager.FuseMask_Pressed();
				}
				break;
			case "Button_Achievement":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				GameObject.Find("Achievement_Manager").GetComponent<Achievement_Controller>().EnableAchievementPanel();
				break;
			case "Button_Gift":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				GameObject.Find("PresentBox_Manager").GetComponent<PresentBox_Manager>().EnablePresentBoxPanel();
				break;
			case "Button_SoftCurrency":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				// Both currency buttons open the shop through EnableShopPanelFromCurrencies,
				// passing the currency name of the button that was pressed.
				GameObject.Find("Shop_Manager").GetComponent<ShopTabManager>().EnableShopPanelFromCurrencies("Soft_Currency");
				break;
			case "Button_HardCurrency":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				GameObject.Find("Shop_Manager").GetComponent<ShopTabManager>().EnableShopPanelFromCurrencies("Hard_Currency");
				break;
			}
		}
	}
}
