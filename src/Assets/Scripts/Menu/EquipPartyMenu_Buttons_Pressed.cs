/*
 * Routes NGUI press events on the equip-party menu's buttons to EquipPartyMenu_Manager and picks
 * the action by the pressed object's name. A press-down shows the pressed image on the arrow,
 * apply and make-leader buttons, and applies sort filters at once. A release with no drag before
 * it does the button's action: it switches tabs, cycles units, applies equipment, makes a leader,
 * selects an equipment item or leaves the menu. OnDrag sets a flag so that a drag ending over a
 * button does not fire its release action.
 */
using UnityEngine;

public class EquipPartyMenu_Buttons_Pressed : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
	
	/// <summary>
	/// Set by OnDrag and cleared on any press or release that does not run a release action, so
	/// only a press and release without movement counts as a click.
	/// </summary>
	public bool isDragged;
	/// <summary>
	/// Passed with the equipment to SetSelectedEquipment when this object is an equipment slot
	/// clone.
	/// </summary>
	public int equipmentIndex;
	public string equipmentID;
	public Equipment equipment;
	public EquipPartyMenu_Manager equipManager;
	
	private GARNOREN.MotM.Player player;
	
	private void OnDrag()
	{
		isDragged = true;
	}
	
	public void OnPress(bool pressed)
	{
		// Found by name on every event, because each branch below calls into it.
		EquipPartyMenu_Manager equipPartyManager = GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>();
		
		Tools.General.DebugLog("press");

		
		// Only a release that was not a drag acts here; the Player is looked up only on this path
		// because only these actions use it.
		if(pressed == false &&  isDragged == false)
		{
			player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
			switch(transform.name)
			{
				case "Sprite_MaskTabButton": // mask button
						
						equipPartyManager.SelectEquipmentTabs(0);
				
												
					break;
				
				case "Sprite_WeaponTabButton": // weapon button
						
						equipPartyManager.SelectEquipmentTabs(1);
						
						// The tutorial is told about the press only while its mask-equip step flag
						// is set.
						if( player.tutorialManager.bTutorial5_MaskEquip == true )
						{
							player.tutorialManager.WeaponTab_Pressed();	
						}

					break;
				
					case "Sprite_ShieldTabButton": // shield button
						
						equipPartyManager.SelectEquipmentTabs(2);
						
					
					break;
				
				case "BackToHomeMenu_Button": // ok button
					
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
					
					// Leaving resets the camera to the human unit, slides the panels out, returns
					// the three party models to their sitting idle over one second, and clears the
					// home menu's in-equip flag.
					equipPartyManager.SetEquipPartyCamera(RaceType.RT_HUMAN);
					equipPartyManager.SlidePanelsOUT();
					equipPartyManager.DisableEquipPartyMenu();
					
					GameObject.Find("geo_Unit_001").animation.CrossFade("DWARF01_UI_sitIdle", 1.0f);
					GameObject.Find("geo_Unit_002").animation.CrossFade("ELF01_UI_sitIdle", 1.0f);
					GameObject.Find("geo_Unit_003").animation.CrossFade("HUMAN01_UI_sitIdle", 1.0f);
					
					GameObject HomeMenuManager = GameObject.Find("HomeMenu_Manager");
					HomeMenuManager.GetComponent<MainMenu_Controller>().bInCharacterEquip = false;
						
					break;
				
				case "Sprite_RightArrow":
					
					// The current race is kept on MainMenu_Controller: NextUnit gets the race
					// after it, the result is written back, and then the arrow's pressed image is
					// turned off.
					GameObject homeMenuManager1 = GameObject.Find("HomeMenu_Manager");
					RaceType currentRace = homeMenuManager1.GetComponent<MainMenu_Controller>().currentRace;
					RaceType nextRace1 = equipPartyManager.NextUnit(currentRace);
					homeMenuManager1.GetComponent<MainMenu_Controller>().currentRace = nextRace1;
					
					equipPartyManager.EnablePressedArrowImages(transform,false);
					
					break;
				
				case "Sprite_LeftArrow":
				
					GameObject homeMenuManager2 = GameObject.Find("HomeMenu_Manager");
					RaceType currentRace2 = homeMenuManager2.GetComponent<MainMenu_Controller>().currentRace;
					
					RaceType nextRace2 = equipPartyManager.PreviousUnit(currentRace2);
					homeMenuManager2.GetComponent<MainMenu_Controller>().currentRace = nextRace2;
					
					equipPartyManager.EnablePressedArrowImages(transform,false);
					
					break;
				
				case "Sprite_Apply":
					
					equipPartyManager.EnablePressedArrowImages(transform,false);
					equipPartyManager.SendUnitEquipmentsToServer();
					
					
					if( player.tutorialManager.bTutorial5_MaskEquip == true )
					{
						player.tutorialManager.Mask_ApplyPressed();	
					}
					
				
					break;
				
				case "Sprite_MakeLeader":
					
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				
					equipPartyManager.EnablePressedArrowImages(transform,false);
					equipPartyManager.MakeLeader();
					
					break;
				
				// Equipment slots are instantiated prefabs, so their names carry the (Clone)
				// suffix that Unity adds.
				case "Sprite_Equipment_Mask(Clone)" : // equipment button
				case "Sprite_Equipment_Weapon(Clone)" : // equipment button
				case "Sprite_Equipment_Shield(Clone)" : // equipment button
						
					equipPartyManager.SetSelectedEquipment(equipmentIndex, transform, equipment );
					
					if( player.tutorialManager.bTutorial5_MaskEquip == true )
					{
						player.tutorialManager.MaskFromInventory_Selected();	
					}
					
					break;
			}
		}
		else
		{
			// Reached on press-down and on a release after a drag, and clearing the flag lets the
			// next click count. On a press-down of Sprite_MakeLeader the image is turned off here
			// and back on by the block below, so it ends up shown.
			isDragged = false;
			switch(transform.name)
			{
				case "Sprite_MakeLeader":
					equipPartyManager.EnablePressedArrowImages(transform,false);
					break;
				
				default:
				
					break;
			}
		}
		
		
		
		//FILTER
		if(pressed == true)
		{
			// Runs after the branches above, so on press-down these buttons show their pressed
			// image and the filter buttons sort the grid right away instead of waiting for
			// release.
			switch(transform.name)
			{
				case "Sprite_RightArrow":
					equipPartyManager.EnablePressedArrowImages(transform,true);
					break;
				
				case "Sprite_LeftArrow":
					equipPartyManager.EnablePressedArrowImages(transform,true);
					break;
				
				case "Sprite_Apply":
					equipPartyManager.EnablePressedArrowImages(transform,true);
					break;
				
				case "Sprite_MakeLeader":
					equipPartyManager.EnablePressedArrowImages(transform,true);
					break;
					
				case "Mask_Filter_1":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_Rarity);
					break;
					
				case "Mask_Filter_2":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_Element);
					break;
				
				case "Mask_Filter_3":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_Level);
					break;
				
				
				case "Weapon_Filter_1":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_AtkPower);
					break;
					
				case "Weapon_Filter_2":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_CritAtk);
					break;
				
				case "Weapon_Filter_3":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_Speed);
					break;
					
				case "Shield_Filter_1":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_DefPower);
					break;
					
				case "Shield_Filter_2":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_CritDef);
					break;
				
				case "Shield_Filter_3":
					equipPartyManager.FilterEquipmentGrids(FilterTypes.FT_Faith);
					break;
			}
		}
	}
}
