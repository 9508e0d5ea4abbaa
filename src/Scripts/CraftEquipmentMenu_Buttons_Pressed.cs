/*
 * Runs the craft-equipment menu's buttons by switching on the name of the GameObject this
 * component sits on. Each OnPress finds the Player and the CraftEquipmentMenu_Manager by scene
 * name and then runs up to two of three switches. A release with no drag runs the button's action.
 * A press-down, or a release after a drag, clears the drag flag and resets the pressed sprite. A
 * press-down then shows the pressed sprite or applies a list filter. The inventory-expansion
 * buttons open a MsgBox that names this GameObject and a message key, and MessageBoxHandler later
 * takes that key and asks the Player, as cached by the last OnPress, to buy the expansion.
 */
using UnityEngine;
using System.Collections;

public class CraftEquipmentMenu_Buttons_Pressed : MonoBehaviour {

	/// <summary>
	/// Set by OnDrag and cleared in OnPress's else branch, which runs on every press-down. So a
	/// drag only stops the action of the release that ends that same gesture.
	/// </summary>
	private bool isDragged = false;
	public int equipmentIndex;
	public Equipment equipment;
	/// <summary>
	/// Looked up again from the "Player" scene object at the start of every OnPress;
	/// MessageBoxHandler uses whatever value the last press left here.
	/// </summary>
	private GARNOREN.MotM.Player player;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Marks the current gesture as a drag, so the release that follows takes OnPress's else branch
	/// and runs no button action.
	/// </summary>
	void OnDrag() {
		isDragged = true;
	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
	}

	/// <summary>
	/// Stores the equipment this button stands for; OnPress itself finds the item through the scene
	/// objects.
	/// </summary>
	public void Init( Equipment _equipment ) {
		equipment = _equipment;
	}

	/// <summary>
	/// A tap arrives as two calls. The press-down (true) goes through the else branch, which resets
	/// the flag and clears the sprite, and then through the last switch, which sets the sprite. The
	/// release (false) runs the action only when no drag happened in between.
	/// </summary>
	void OnPress(bool pressed)
	{
		player = GameObject.Find( "Player" ).GetComponent<GARNOREN.MotM.Player>();
		CraftEquipmentMenu_Manager cemManager = GameObject.Find( "CraftEquipmentMenu_Manager" ).GetComponent<CraftEquipmentMenu_Manager>();

		// The action branch: only a release with isDragged still false, so dragging a list and
		// letting go over a button does nothing.
		if( pressed == false && isDragged == false ) 
		{
			switch( transform.name )
			{		
			case "Sprite_CompleteButton":
				cemManager.EnablePressedSprite( transform, false );
				// The button's grandparent is the row container of the item being crafted. After
				// it is finished, the collider is turned off so the same row can't be completed
				// twice.
				cemManager.CompleteImmediately( gameObject.transform.parent.parent.gameObject );
				transform.gameObject.GetComponent<BoxCollider>().enabled = false;
				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation ) {
					player.tutorialManager.CompleteMask_Pressed();
				}
				break;
				
			case "Sprite_CompleteButton_WeaponShield":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CompleteImmediately_WeaponShield( gameObject.transform.parent.parent.gameObject );
				transform.gameObject.GetComponent<BoxCollider>().enabled = false;
				break;
				
			case "BackToHomeMenu_Button":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation_Finishing ) {
					player.tutorialManager.BackPressed_FromCreateMask( this.gameObject );
				}

				cemManager.DisableCraftMaskPanel();
				break;
				
			case "BackToHomeMenu_WeaponAndShield_Button":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				cemManager.DisableCraftWeaponAndShieldPanel();
				break;
			case "Sprite_CraftButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_40_MskCreate.akb");
				player = GameObject.Find( "Player" ).GetComponent<GARNOREN.MotM.Player>();
				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation ) {
					player.tutorialManager.CreateMaskButton_Pressed();
				}
				
				cemManager.EnablePressedSprite( transform, false );
				
				// 제작할 수 있는 인벤토리가 가득차 있는 경우
				if( player.GetCPlayer().maxMaskLimit <= player.GetEquipmentCount( EquipmentType.ET_MASK ) ) {
					cemManager.EnableSlotAlert( EquipmentType.ET_MASK, player.GetEquipmentCount( EquipmentType.ET_MASK ), player.GetCPlayer().maxMaskLimit );
				}
				else {
					cemManager.CraftEquipment();
				}
				break;
				
			case "Sprite_CraftWeaponAndShieldButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_43_EquipCreate.akb");
				cemManager.EnablePressedSprite( transform, false );
				// 제작할 수 있는 인벤토리가 가득차 있는 경우
				if( cemManager.selectedTabIndex == RecipeTabs.RT_Weapon && player.GetCPlayer().maxWeaponLimit <= player.GetEquipmentCount( EquipmentType.ET_WEAPON ) ) {
					cemManager.EnableSlotAlert( EquipmentType.ET_WEAPON, player.GetEquipmentCount( EquipmentType.ET_WEAPON), player.GetCPlayer().maxWeaponLimit );
				}
				else if( cemManager.selectedTabIndex == RecipeTabs.RT_Shield && player.GetCPlayer().maxShieldLimit <= player.GetEquipmentCount( EquipmentType.ET_SHIELD ) ) {
					cemManager.EnableSlotAlert( EquipmentType.ET_SHIELD, player.GetEquipmentCount( EquipmentType.ET_SHIELD ), player.GetCPlayer().maxShieldLimit );
				}
				else {
					cemManager.CraftWeaponAndShield();
				}
				break;
				
			case "Sprite_SkillAddButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.EnablePressedSprite( transform, false );
				// The roulette component lives on the same scene object as the menu manager.
				CraftRolette_Manager rouletteManager = GameObject.Find( "CraftEquipmentMenu_Manager" ).GetComponent<CraftRolette_Manager>();
				// This row container is what the crafting list entries are matched against.
				GameObject Go = this.gameObject.transform.parent.parent.gameObject;
				CraftingItem ci = null;
				// 스킬 추가 버튼이 선택된 개체가 무엇인지 확인한다.
				ArrayList craftingMaskList = GameObject.Find( "CraftingManager" ).GetComponent<CraftingManager>().craftingMaskItems;
				// The loop stops at the entry whose craftingContainer is this row, so ci holds
				// that entry's equipment for InitRoulette.
				for( int i = 0 ; i < craftingMaskList.Count; i++ ) {
					ci = (CraftingItem)craftingMaskList[i];
					if( ci.craftingContainer == Go )  {
						break;
					}
				}
				// INIT
				rouletteManager.InitRoulette( ci.equipment );
				// 화면에 출력
				cemManager.EnableSkillAddPanel();
				(rouletteManager.button_AddSkill.transform.parent.FindChild("BackFromRulet").gameObject).SetActive(true);

				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation ) {
					player.tutorialManager.AddSkill_Pressed();
				}
				break;
				
			case "Sprite_SkillWeaponAndShieldAddButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.EnablePressedSprite( transform, false );
				CraftRolette_Manager rouletteManager2 = GameObject.Find( "CraftEquipmentMenu_Manager" ).GetComponent<CraftRolette_Manager>();
				// 완성된 장비를 비어있는 스킬 프레임 슬롯에 넣은 다음
				rouletteManager2.SetCompletedWeaponAndShieldEquipment( this.gameObject.transform.parent.parent.gameObject );
				
				// 제작중이던 BaseSkillSubType을 영구저장 
				int selectedBSST = rouletteManager2.GetSelectedBaseSkillSubType();
				rouletteManager2.SetCompletedBaseSkillSubType( selectedBSST );
				
				// 그리고 RouletteManager에게 룰렛조합 요청함
				GameObject Go2 = this.gameObject.transform.parent.parent.gameObject;
				CraftingItem ci2 = null;
				// 스킬 추가 버튼이 선택된 개체가 무엇인지 확인한다.
				ArrayList craftingWeaponAndShieldList = GameObject.Find( "CraftingManager" ).GetComponent<CraftingManager>().craftingWeaponAndShieldItems;
				// Same lookup as for masks, but over the weapon-and-shield crafting list.
				for( int i = 0 ; i < craftingWeaponAndShieldList.Count; i++ ) {
					ci2 = (CraftingItem)craftingWeaponAndShieldList[i];
					if( ci2.craftingContainer == Go2 )  {
						break;
					}
				}
				// INIT
				rouletteManager2.InitRoulette( ci2.equipment );
				// 화면에 출력
				cemManager.EnableSkillAddPanel();
				(rouletteManager2.button_AddSkill.transform.parent.FindChild("BackFromRulet").gameObject).SetActive(true);

				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation ) {
					player.tutorialManager.AddSkill_Pressed();
				}
				break;
				
			// Recipe entries are spawned from prefabs, so their names carry Unity's "(Clone)"
			// suffix, and the case has to match that full name.
			case "Sprite_Craft_Equipment_Mask(Clone)":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				// Check Tutorial Process
				if( player.tutorialManager.bTutorial4_MaskCreation ) {
					player.tutorialManager.Recipe_Selected();
				}
				
				cemManager.SetSelectedMaskRecipe( transform );
				break;

			case "Sprite_Craft_Equipment_Weapon(Clone)":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				// Weapon and shield recipes share one selection method; the manager takes the
				// transform of the chosen entry.
				cemManager.SetSelectedWeaponAndShieldRecipe( transform );
				break;
			case "Sprite_Craft_Equipment_Shield(Clone)":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.SetSelectedWeaponAndShieldRecipe( transform );
				break;
			case "Sprite_WeaponTab":
				// Tab index 0 is weapons and 1 is shields. These are the same two tabs that decide
				// which limit the craft button checks.
				cemManager.SelectWeaponAndShieldTabs( 0 );
				break;
			case "Sprite_ShieldTab":
				cemManager.SelectWeaponAndShieldTabs( 1 );
				break;
				/* 가방증설 창 함수 */
			case "Sprite_SellMask_Button":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				cemManager.EnablePressedSprite( transform, false );
				// The mask sell button closes the alert, the craft panel and the shaman panel
				// before it opens the list-and-sell screen.
				cemManager.CloseAlertWindows( EquipmentType.ET_MASK );
				cemManager.DisableCraftMaskPanel();
				cemManager.CloseShamanPanel();

				// Show ListAndSell Screen
				ListAndSell_Manager lasManager = GameObject.Find( "ListAndSell_Manager" ).GetComponent<ListAndSell_Manager>();
				lasManager.EnableListAndSellPanel();
				// The list-and-sell tab index follows the equipment type: 0 for masks here, 1 for
				// weapons and 2 for shields below.
				lasManager.SetSelectedTab(0);
				break;
				
			case "Sprite_IncreaseMask_Button":
				cemManager.EnablePressedSprite( transform, false );
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				GameObject msgGo = GameObject.Find( "MsgBox" );
				CPlayer cPlayer = player.GetCPlayer();
				// The limit stops at 250. At 245 the dialog offers to raise it to 250. At 250 or
				// more it only shows an OK box with no callback target.
				if( cPlayer.maxMaskLimit >= 250 ) {
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "MAX LIMIT REACHED", "MASK INVENTORY HAS REACHED\nTO MAX LIMIT :" + cPlayer.maxMaskLimit, MessageButtons.MB_OK, null, string.Empty );
				}
				else {
					// This GameObject and the key "BuyExpandOKMask" are passed to the dialog, and
					// MessageBoxHandler matches this same key when the purchase is confirmed.
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND MASK INVENTORY\nTO " + (cPlayer.maxMaskLimit + 5) + " BY SPENDING GOLD COINS?\nCURRENT LIMIT : " + cPlayer.maxMaskLimit, MessageButtons.MB_OKCancel, gameObject, "BuyExpandOKMask" );
				}
				break;
				
			case "Sprite_Button_MaskAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CloseAlertWindows( EquipmentType.ET_MASK );
				break;
				
			case "Sprite_SellWeapon_Button":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CloseAlertWindows( EquipmentType.ET_WEAPON );
				cemManager.DisableCraftWeaponAndShieldPanel();

				// Show ListAndSell Screen
				lasManager = GameObject.Find( "ListAndSell_Manager" ).GetComponent<ListAndSell_Manager>();
				lasManager.EnableListAndSellPanel();
				lasManager.SetSelectedTab(1);

				break;
				
			case "Sprite_IncreaseWeapon_Button":
				cemManager.EnablePressedSprite( transform, false );
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				// msgGo and cPlayer are also reused from the mask expansion case; the weapon limit
				// is checked against the same 250 cap.
				msgGo = GameObject.Find( "MsgBox" );
				cPlayer = player.GetCPlayer();
				if( cPlayer.maxWeaponLimit >= 250 ) {
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "MAX LIMIT REACHED", "WEAPON INVENTORY HAS REACHED\nTO MAX LIMIT :" + cPlayer.maxWeaponLimit, MessageButtons.MB_OK, null, string.Empty );
				}
				else {
					// The key "BuyExpandOKWeapon" links this dialog to the weapon purchase in
					// MessageBoxHandler.
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND WEAPON INVENTORY\nTO " + (cPlayer.maxWeaponLimit + 5) + " BY SPENDING GOLD COINS?\nCURRENT LIMIT : " + cPlayer.maxWeaponLimit, MessageButtons.MB_OKCancel, gameObject, "BuyExpandOKWeapon" );
				}
				break;
				
			case "Sprite_Button_WeaponAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CloseAlertWindows( EquipmentType.ET_WEAPON );
				break;
				
			case "Sprite_SellShield_Button":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CloseAlertWindows( EquipmentType.ET_SHIELD );
				cemManager.DisableCraftWeaponAndShieldPanel();

				// Show ListAndSell Screen
				lasManager = GameObject.Find( "ListAndSell_Manager" ).GetComponent<ListAndSell_Manager>();
				lasManager.EnableListAndSellPanel();
				lasManager.SetSelectedTab(2);

				break;
				
			case "Sprite_IncreaseShield_Button":
				cemManager.EnablePressedSprite( transform, false );
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_42_EnterBuldg.akb");
				msgGo = GameObject.Find( "MsgBox" );
				cPlayer = player.GetCPlayer();
				// Shield expansion uses the same 250 cap and a step of 5 as masks and weapons.
				if( cPlayer.maxShieldLimit >= 250 ) {
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "MAX LIMIT REACHED", "SHIELD INVENTORY HAS REACHED\nTO MAX LIMIT :" + cPlayer.maxShieldLimit, MessageButtons.MB_OK, null, string.Empty );
				}
				else {
					// The key "BuyExpandOKShield" links this dialog to the shield purchase in
					// MessageBoxHandler.
					msgGo.GetComponent<MsgBox>().ShowMessageBox( "PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND SHIELD INVENTORY\nTO " + (cPlayer.maxShieldLimit + 5) + " BY SPENDING GOLD COINS?\nCURRENT LIMIT : " + cPlayer.maxShieldLimit, MessageButtons.MB_OKCancel, gameObject, "BuyExpandOKShield" );
				}
				break;
				
			case "Sprite_Button_ShieldAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				cemManager.CloseAlertWindows( EquipmentType.ET_SHIELD );
				break;
				
			default:
				break;
			}
		}
		else {
			// This runs on every press-down as well as on a release after a drag. It starts each
			// gesture with the flag cleared and puts the sprite back to normal.
			isDragged = false;
			// 일반 버튼
			switch( transform.name )
			{
			case "Sprite_CraftButton":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			case "Sprite_CraftWeaponAndShieldButton":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			case "Sprite_SkillAddButton":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			// Sell, expand and alert-close buttons share one reset, so a drag off any of them
			// leaves no pressed sprite behind.
			case "Sprite_SellMask_Button":
			case "Sprite_IncreaseMask_Button":
			case "Sprite_Button_MaskAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			case "Sprite_SellWeapon_Button":
			case "Sprite_IncreaseWeapon_Button":
			case "Sprite_Button_WeaponAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			case "Sprite_SellShield_Button":
			case "Sprite_IncreaseShield_Button":
			case "Sprite_Button_ShieldAlertClose":
				cemManager.EnablePressedSprite( transform, false );
				break;
				
			default:
				break;
			}
		}

		// Runs after the else branch on the same press-down, so the pressed sprite is cleared
		// first and then set again.
		if( pressed == true )
		{
			switch( transform.name )
			{
			case "Sprite_CompleteButton":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_CraftButton":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_CraftWeaponAndShieldButton":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_SkillAddButton":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_SellMask_Button":
			case "Sprite_IncreaseMask_Button":
			case "Sprite_Button_MaskAlertClose":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_SellWeapon_Button":
			case "Sprite_IncreaseWeapon_Button":
			case "Sprite_Button_WeaponAlertClose":
				cemManager.EnablePressedSprite( transform, true );
				break;
				
			case "Sprite_SellShield_Button":
			case "Sprite_IncreaseShield_Button":
			case "Sprite_Button_ShieldAlertClose":
				cemManager.EnablePressedSprite( transform, true );
				break;

			// Filters change on press-down, not on release, so a drag doesn't cancel them. Mask
			// filters play a sound and weapon-and-shield filters don't.
			case "Sprite_Filter_1":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.SetCreateMaskFilter( 1 );
				break;
				
			case "Sprite_Filter_2":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.SetCreateMaskFilter( 2 );
				break;
				
			case "Sprite_Filter_3":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.SetCreateMaskFilter( 3 );
				break;
				
			case "Sprite_Filter_4":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
				cemManager.SetCreateMaskFilter( 4 );
				break;
				
			case "Sprite_WeaponAndShield_Filter_1":
				cemManager.SetCraftWeaponAndShieldFilter( 1 );
				break;
				
			case "Sprite_WeaponAndShield_Filter_2":
				cemManager.SetCraftWeaponAndShieldFilter( 2 );
				break;
				
			case "Sprite_WeaponAndShield_Filter_3":
				cemManager.SetCraftWeaponAndShieldFilter( 3 );
				break;
				
			case "Sprite_WeaponAndShield_Filter_4":
				cemManager.SetCraftWeaponAndShieldFilter( 4 );
				break;

			default:
				 break;
			}
		}
	}
	
	/// <summary>
	/// Called back with the key given to ShowMessageBox. Each known key closes the alert for its
	/// equipment type and then requests the purchase for that inventory; any other key is ignored.
	/// </summary>
	void MessageBoxHandler( string message )
	{
		
		CraftEquipmentMenu_Manager cemManager = GameObject.Find( "CraftEquipmentMenu_Manager" ).GetComponent<CraftEquipmentMenu_Manager>();
		switch( message )
		{
			// 가방 늘리기
		case "BuyExpandOKMask":
			cemManager.CloseAlertWindows( EquipmentType.ET_MASK );
			// Uses the player field cached by the OnPress that opened the dialog.
			player.RequestPurchaseProduct( ProductType.PT_ExpandMaskInventory );
			break;
		case "BuyExpandOKWeapon":
			cemManager.CloseAlertWindows( EquipmentType.ET_WEAPON );
			player.RequestPurchaseProduct( ProductType.PT_ExpandWeaponInventory );
			break;
		case "BuyExpandOKShield":
			cemManager.CloseAlertWindows( EquipmentType.ET_SHIELD );
			player.RequestPurchaseProduct( ProductType.PT_ExpandShieldInventory );
			break;
		}
		
	}
}
