/*
 * Drives the mask and weapon/shield crafting screens: it lists the player's recipes as buttons,
 * shows the selected recipe's stats and ingredient costs, and enables or disables the craft and
 * buy buttons. Start builds both recipe grids and both rows of four crafting slots. The slot rows
 * are filled from the CraftingManager's queues, with one prefab per status (crafting, waiting,
 * complete) and an "Empty" placeholder for each unused slot. The selection fields (selected
 * buttons, selected recipes, selectedTabIndex, filterIndex) are shared by the Init, SetSelected,
 * filter and craft methods. Those methods assume the selected button for the active list is
 * already set. Panel switching, the roulette, tutorial steps and the shaman scene are all driven
 * by looking up scene objects by name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using GARNOREN.MotM;



/// <summary>
/// Many methods find collaborators with GameObject.Find by name ("Player", "Timers",
/// "CraftingManager", "UI Root", "HomeMenu_Manager", "MsgBox" and others). GameObject.Find returns
/// null when no active object has that name, so these methods fail at the first member access if
/// the object is missing or inactive.
/// </summary>
public class CraftEquipmentMenu_Manager : MonoBehaviour {
	
	
	#region variables 
	/// <summary>
	/// Parents of the recipe buttons. The Init methods destroy their children and rebuild them from
	/// the player's equipment. The filter methods then collect the children, sort them and
	/// re-parent them here.
	/// </summary>
	public GameObject grid_MaskRecipeList;
	public GameObject grid_WeaponList;
	public GameObject grid_ShieldList;
	
	/// <summary>
	/// Panels switched by the Enable/Disable methods. While a craft panel is open, panel_HomeMenu
	/// stays active and only its menu containers are hidden. This keeps the currency bars visible.
	/// </summary>
	public GameObject panel_HomeMenu;
	public GameObject panel_Roulette;
	public GameObject panel_CraftMask;
	public GameObject panel_CraftWeaponandShield;
	public GameObject panel_Black;
	public GameObject panel_LevelAndEnergyBars;
	public GameObject scene3D;
	
	/// <summary>
	/// Stat labels filled by SetSelectedMaskRecipe from the selected recipe's targetEquipment. Some
	/// are shown with a "%" suffix and some as plain numbers.
	/// </summary>
	public GameObject label_MaskLevel;
	public GameObject label_MaskHP;
	public GameObject label_MaskATK;
	public GameObject label_MaskDef;
	public GameObject label_MaskCritATKRate;
	public GameObject label_MaskCritDefRate;
	public GameObject label_MaskFate;
	public GameObject label_MaskSpeed;


	/// <summary>
	/// Weapon labels are written when the weapon tab is active, and shield labels when the shield
	/// tab is active. SelectWeaponAndShieldTabs shows only the matching properties container.
	/// </summary>
	public GameObject label_WeaponATK;
	public GameObject label_ShieldDef;
	public GameObject label_WeaponCritATKRate;
	public GameObject label_ShieldCritDefRate;
	public GameObject label_WeaponSpeed;
	public GameObject label_ShieldSpeed;


	public GameObject label_MaskCreationTime;
	public GameObject label_WeaponAndShieldCreationTime;

	public GameObject label_MaskTitle;
	public GameObject sprite_RarityMaskTitle;
	public GameObject sprite_ElementMaskTitle;

	public GameObject label_ShieldAndWeaponTitle;

	public GameObject container_WeaponProperties;
	public GameObject container_ShieldProperties;

	
	/// <summary>
	/// The currently highlighted recipe button for each list. The SetSelected methods switch off
	/// the old button's highlight before replacing it, so the field must be non-null before those
	/// calls. The Init methods fill it with the first button they build when it is null.
	/// </summary>
	public GameObject selectedMaskRecipeButton;
	public GameObject selectedWeaponRecipeButton;
	public GameObject selectedShieldRecipeButton;
	public GameObject blueprientTitle;
	public GameObject shieldSkills;
	public GameObject weaponSkills;

	/// <summary>
	/// Filter toggles, four per list. Only their "Sprite_Filter_Checked" child is toggled. Which
	/// sort key each number selects is decided in UpdateMaskGrid and UpdateWeaponAndShieldGrid.
	/// </summary>
	public GameObject filterMaskList1,filterMaskList2,filterMaskList3,filterMaskList4;
	public GameObject filterWeaponList1,filterWeaponList2,filterWeaponList3,filterWeaponList4;
	public GameObject filterShieldList1,filterShieldList2,filterShieldList3,filterShieldList4;

	public GameObject scrollView_RecipeListMask;
	public GameObject scrollView_RecipeListWeaponShield;

	
	/// <summary>
	/// Position of the first mask recipe in the player's full equipment list, not a position in the
	/// grid. It is set only while InitCraftMask builds the first mask button.
	/// </summary>
	public int selectedRecipeIndex;
	/// <summary>
	/// Reset to zero by Start and InitCraftMaskItems, and lowered by one (never below zero) each
	/// time the mask panel opens.
	/// </summary>
	public int recipeCounter;
	/// <summary>
	/// Sort key 1–4 shared by the mask filter and the weapon/shield filters. Each setter overwrites
	/// it, so the last filter pressed on either screen becomes the current value.
	/// </summary>
	int filterIndex = 1;
	int filterMaskAndShieldIndex = 1;


	public int recipeCounterWeaponAndShield;
	
	public Recipe selectedRecipeWeaponShield;
	public Recipe selectedRecipeMask;
	
	public GameObject craftButton;
	public GameObject craftWeaponAndShieldButton;
	/// <summary>
	/// Holders for the crafting slots. The layout code fills indices 0–3, so each array needs at
	/// least four entries. The clearing loops take GetChild(0) of every holder, so each holder must
	/// always have one child (a real container or an "Empty" placeholder).
	/// </summary>
	public GameObject[] maskCreationButtonContainers;
	public GameObject[] weaponAndShiledCreationButtonContainers;

	/// <summary>
	/// Index 0 is the weapon tab and index 1 is the shield tab. SelectWeaponAndShieldTabs and both
	/// filter methods compare selectedTab against these entries.
	/// </summary>
	public GameObject[] weaponAndShieldTabs;
	/// <summary>
	/// One row per ingredient. The selected recipe's ingredient list must have at least as many
	/// entries as there are rows, because each row reads list[i].
	/// </summary>
	public GameObject[] requiredSozaiContainers;
	public GameObject[] requiredSozaiContainersMaskAndShield;
	/// <summary>
	/// Skill buttons filled in order by UpdateSkillsAvailable. There must be at least as many as
	/// the recipe's skill count.
	/// </summary>
	public GameObject[] maskSkills;
	public GameObject[] weaponShieldSkills;

	
	public GameObject weaponFilters;
	public GameObject shieldFilters;

	private Player player;
	GameObject selectedTab;

	private Timers timers;
	
	/// <summary>
	/// Colour used to restore the "enabled" look of craft and buy buttons. It starts as white and
	/// is replaced by the craft button's back sprite colour each time InitCraftMask runs.
	/// </summary>
	Color greenColor = Color.white;

	/// <summary>
	/// Slot containers built by the Init…Items methods. In the mask list a crafting container is
	/// inserted at the front and completed ones are appended. Waiting mask containers are not added
	/// here.
	/// </summary>
	ArrayList maskCraftItems = new ArrayList();
	ArrayList weaponAndShieldCraftItems = new ArrayList();

	/// <summary>
	/// Scratch lists used by the filter methods. Each is cleared and refilled from the grid's
	/// children before sorting.
	/// </summary>
	ArrayList recipeList = new ArrayList();

	ArrayList recipeList_Weapons = new ArrayList();
	ArrayList recipeList_Shields = new ArrayList();


	/// <summary>
	/// Roulette position captured once in Start. EnableSkillAddPanel scales x from this saved value
	/// instead of the current one, so opening the panel repeatedly does not keep shrinking or
	/// growing the offset.
	/// </summary>
	Vector3 ruletStartLocalPosition = Vector3.zero;

	static Dictionary<string,int> pw;


	public GameObject containerMaskAlert;
	public GameObject containerWeaponAlert;
	public GameObject containerShieldAlert;
	
	/// <summary>
	/// Which weapon/shield list is active. SetSelectedWeaponAndShieldRecipe and
	/// InitCraftWeaponAndShieldItems branch on it, so it must be updated before they are called.
	/// </summary>
	public RecipeTabs selectedTabIndex;

	private CraftingManager craftingManager;

	/// <summary>
	/// Set to whichever craft panel was opened last.
	/// </summary>
	public GameObject enabledCraftPanel;

	public GameObject Shaman;
	public GameObject PanelShaman;
	#endregion
	// Use this for initialization
	void Start () {

		// The Player must exist before anything else, because craftingManager is taken from
		// player.craftingManager and every Init method reads the player's equipment.
		player = GameObject.Find("Player").GetComponent<Player>();
		this.timers = GameObject.Find("Timers").GetComponent<Timers>();

		this.craftingManager = this.player.craftingManager.GetComponent<CraftingManager>();

		// The weapon tab is selected before the grids are built. At this point the selected weapon
		// button is normally still null, so only tab visibility changes. The recipe details are
		// filled later by InitCraftWeaponAndShieldItems.
		SelectWeaponAndShieldTabs(0);
		recipeCounter = 0;
		recipeCounterWeaponAndShield = 0;
		InitCraftMask();
		InitCraftWeaponAndShield();



		// Remembers the right-hand roulette's starting position so EnableSkillAddPanel can scale
		// it per screen from a fixed base.
		GameObject rouletRight = panel_Roulette.transform.FindChild("Container_Rulet").FindChild("Anchor_Right").FindChild("Rulet").gameObject;
		this.ruletStartLocalPosition = rouletRight.transform.localPosition;		
	}
	void Update () {
		
	}

	#region InitMaskRecipes And Craft Mask Items
	/// <summary>
	/// Rebuilds the mask recipe grid from the player's equipment, then rebuilds the mask slot row.
	/// Only equipments of type ET_RECIPE whose target is ET_MASK get a button. Each button stores
	/// the recipe and its index in the player's full equipment list.
	/// </summary>
	public void InitCraftMask()
	{
		// Samples the craft button's normal colour so later code can grey it out and restore it.
		// If the button is grey at this moment, the grey colour is sampled instead.
		greenColor = craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color;

		// Object.Destroy takes effect at the end of the frame. The old buttons still count as
		// children until then.
		foreach (Transform child in this.grid_MaskRecipeList.transform) 
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}

		ArrayList equipments = this.player.GetEquipments();
		for (int i=0; i<equipments.Count; i++) 
		{
			Equipment equipment = (Equipment)equipments[i];
			// The cast to Recipe relies on every ET_RECIPE equipment being a Recipe instance. Any
			// other object throws InvalidCastException here.
			if(equipment.cEquipment.equipmentType == (int)EquipmentType.ET_RECIPE)
			{
				Recipe recipe = (Recipe)equipment;
				
				if(recipe.targetEquipment.equipmentType == (int)EquipmentType.ET_MASK)
				{
					GameObject equipmentButton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_Craft_Equipment_Mask"),Vector3.zero,Quaternion.identity);
					
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipmentIndex = i;
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment = equipment;
					
					equipmentButton.transform.parent = this.grid_MaskRecipeList.transform;
					// New buttons are scaled to half size and placed at the grid origin.
					// UIGrid.Reposition then moves them into grid cells.
					equipmentButton.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					equipmentButton.transform.localPosition = Vector3.zero;
					equipmentButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(recipe.targetEquipment.equipmentSubType.ToString());
					
					// Element, rarity and recipe-icon sprite names are looked up from the target
					// equipment's element and rarity values.
					equipmentButton.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName((int)(ElementType)recipe.targetEquipment.element);
					equipmentButton.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName((int)(RarityType)recipe.targetEquipment.rarity);
					equipmentButton.transform.FindChild("Sprite_RecipeIcon").GetComponent<UISprite>().spriteName = Equipment_Recipe_Sprite.GetName((RarityType)recipe.targetEquipment.rarity);
					
					this.grid_MaskRecipeList.GetComponent<UIGrid>().Reposition();
					
					// The first mask recipe found becomes the selection only when nothing is
					// selected yet. A rebuild keeps an earlier selection as long as the field
					// still holds an object.
					if(this.selectedMaskRecipeButton == null)
					{
						this.selectedMaskRecipeButton = equipmentButton;
						this.selectedRecipeIndex = i;
					}
				}		
			}
		}
		// The slot row is rebuilt after the grid because InitCraftMaskItems re-applies the
		// selected recipe, which needs selectedMaskRecipeButton.
		InitCraftMaskItems();
	}
	/// <summary>
	/// Rebuilds the four mask crafting slots from CraftingManager.craftingMaskItems. The steps run
	/// in order: clear each slot's current child, refresh the selected recipe panel, build a
	/// container per queued item by status, animate the shaman, then lay out the slots. Items whose
	/// status is none of the three handled values get no container.
	/// </summary>
	public void InitCraftMaskItems()
	{
		this.recipeCounter = 0;

		#region current Refresh kodu

		// Each holder's child is moved under "UI Root" before Destroy. Because Destroy is
		// deferred, the child would otherwise still count under the holder when the layout code
		// later checks childCount and GetChild(0).
		for(int i=0;i<this.maskCreationButtonContainers.Length;i++)
		{
			GameObject item = this.maskCreationButtonContainers[i].transform.GetChild(0).gameObject;
			item.transform.parent = GameObject.Find("UI Root").transform;
			UnityEngine.Object.Destroy(item);
		}

		// Refreshes stats, ingredient rows and craft button state for the current selection. Those
		// depend on the queue size that may have just changed.
		if (this.selectedMaskRecipeButton != null) 
		{
			SetSelectedMaskRecipe(this.selectedMaskRecipeButton.transform);
		}
		#endregion

		string equipmentID = string.Empty;
		int remainTime = 0;
		CraftingStatus status = CraftingStatus.CS_Empty;

		ArrayList list = this.player.craftingManager.GetComponent<CraftingManager>().craftingMaskItems;

		bool craftExists = false;

		// Each CraftingItem gets a new container GameObject, stored back on the item as
		// craftingContainer. UpdateMaskCreationButtons, CompleteImmediately and CreateWeaponShield
		// later find items through that reference.
		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem craftingItem = (CraftingItem)list[i];
			Equipment equipmentCrafting = craftingItem.equipment;
			GameObject crafting = null;

			equipmentID = equipmentCrafting.cEquipment.equipmentID;
			remainTime = craftingItem.remainingTime;
			status = craftingItem.status;


			// A crafting item shows the equipment's render texture and is registered as
			// CraftingManager's current crafting container. It is inserted at the front of
			// maskCraftItems, and craftExists records that a craft is running for the shaman
			// animation below.
			if(status == CraftingStatus.CS_Crafting)
			{
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Crafting"),Vector3.zero,Quaternion.identity);	
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				string elementSprite = Equipment_Element_Sprite_Names.GetName((int)(ElementType)equipmentCrafting.cBaseEquipment.element);
				string raritySprite = Equipment_Rarity_Sprite_Names.GetName((int)(RarityType)equipmentCrafting.cBaseEquipment.rarity);
				
				equipment.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = elementSprite;
				equipment.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = raritySprite;

				RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				GameObject.Find("CraftingManager").GetComponent<CraftingManager>().currenctCraftingContainer = crafting;
				
				craftingItem.craftingContainer = crafting;
				this.maskCraftItems.Insert(0,crafting);
				this.maskCraftItems.TrimToSize();
				craftExists = true;
			}
			else if(status == CraftingStatus.CS_Waiting)
			{
				// A waiting item gets the waiting prefab, and its CraftTimingItem is given the
				// queued equipment.
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Waiting"),Vector3.zero,Quaternion.identity);
				
				craftingItem.craftingContainer = crafting;
				
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				string elementSprite = Equipment_Element_Sprite_Names.GetName((int)(ElementType)equipmentCrafting.cBaseEquipment.element);
				string raritySprite = Equipment_Rarity_Sprite_Names.GetName((int)(RarityType)equipmentCrafting.cBaseEquipment.rarity);
				
				equipment.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = elementSprite;
				equipment.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = raritySprite;

				RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				CraftTimingItem timingItem = crafting.GetComponent<CraftTimingItem>();
				timingItem.equipment_Crafted = equipmentCrafting;

			}
			else if (status == CraftingStatus.CS_Completed) 
			{
				// A completed item looks up the created equipment by ID from the player's
				// inventory. That lookup must succeed, because its element and rarity fill the
				// sprites.
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Complete"),Vector3.zero,Quaternion.identity);
				
				Equipment equipment_Created = this.player.GetEquipment(equipmentID);
				craftingItem.craftingContainer = crafting;
				
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				string elementSprite = Equipment_Element_Sprite_Names.GetName((int)(ElementType)equipment_Created.cBaseEquipment.element);
				string raritySprite = Equipment_Rarity_Sprite_Names.GetName((int)(RarityType)equipment_Created.cBaseEquipment.rarity);
				
				equipment.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = elementSprite;
				equipment.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = raritySprite;

				RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				crafting.GetComponent<CraftTimingItem>().equipment_Crafted = equipment_Created;

				this.maskCraftItems.Add(crafting);
				this.maskCraftItems.TrimToSize();
			}
		}


		// The shaman is animated only when the queue is non-empty: a crafting animation if a craft
		// is running, otherwise the main-menu position. An empty queue leaves the shaman as it
		// was.
		MainMenu_Controller home = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();

		if(craftExists && list.Count >0)
			home.AnimateShamanForMaskCrafting();


		else if(!craftExists && list.Count>0)
			home.AnimateShamanAndUnitsForMainMenuPosition();

	
		// Lays the containers built above into the slot holders and fills the rest with
		// placeholders.
		UpdateMaskCreationButtons ();

		// Started by name, so StopCoroutine("ShowArrow_AddSkill_Tutorial") could cancel it. The
		// 0.5f is the delay passed to the coroutine.
		StartCoroutine("ShowArrow_AddSkill_Tutorial",0.5f);
	}
	/// <summary>
	/// After the delay, moves the mask-creation tutorial to its "crafted immediately" step if that
	/// tutorial is active.
	/// </summary>
	IEnumerator ShowArrow_AddSkill_Tutorial(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if(player.tutorialManager.bTutorial4_MaskCreation)
		{
			player.tutorialManager.MaskImmediately_Crafted();
		}		
	}
	/// <summary>
	/// Greys out the mask craft button and disables its collider once four or more mask crafts are
	/// queued. Below four it restores greenColor and white text. For example, a count of 3 leaves
	/// the button enabled and 4 disables it.
	/// </summary>
	public void UpdateRecipeCounter()
	{
		if(craftingManager.craftingMaskItems.Count >= 4)
		{
			craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			craftButton.GetComponent<BoxCollider>().enabled = false;
		}
		
		else
		{
			craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = this.greenColor;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			craftButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	/// <summary>
	/// Uses the same four-item limit but counts the weapon/shield queue. It restyles craftButton,
	/// the same button that UpdateRecipeCounter restyles.
	/// </summary>
	public void UpdateRecipeCounterWeaponShield()
	{
		if(craftingManager.craftingWeaponAndShieldItems.Count >= 4)
		{
			craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			craftButton.GetComponent<BoxCollider>().enabled = false;
		}
		
		else
		{
			craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = this.greenColor;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			craftButton.GetComponent<BoxCollider>().enabled = true;
		}
	}
	#endregion
	#region Init Weapon and Shield Recipe and Items
	/// <summary>
	/// Rebuilds the weapon and shield recipe grids from the player's equipment. Recipes are split
	/// by their target equipment type: weapon targets go to grid_WeaponList and shield targets go
	/// to grid_ShieldList. Other targets are skipped.
	/// </summary>
	public void InitCraftWeaponAndShield()
	{
		foreach (Transform child in this.grid_WeaponList.transform) 
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		foreach (Transform child in this.grid_ShieldList.transform) 
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		
		ArrayList equipments = this.player.GetEquipments();
		for (int i=0; i<equipments.Count; i++) 
		{
			Equipment equipment = (Equipment)equipments[i];
			
			if(equipment.cEquipment.equipmentType == (int)EquipmentType.ET_RECIPE)
			{
				Recipe recipe = (Recipe)equipment;
				
				if(recipe.targetEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
				{
					GameObject equipmentButton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_Craft_Equipment_Weapon"),Vector3.zero,Quaternion.identity);
					
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipmentIndex = i;
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment = recipe;
					
					equipmentButton.transform.parent = this.grid_WeaponList.transform;
					equipmentButton.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					equipmentButton.transform.localPosition = Vector3.zero;
					equipmentButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);

					string name = player.localizationManager.GetName(recipe.targetEquipment.equipmentSubType.ToString());

					equipmentButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = name;
					// Weapon and shield buttons hide the element and rarity sprites and use a
					// fixed recipe icon name, unlike mask buttons.
					equipmentButton.transform.FindChild("Sprite_Element").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Sprite_Rarity").gameObject.SetActive(false);
					
					equipmentButton.transform.FindChild("Sprite_RecipeIcon").GetComponent<UISprite>().spriteName = "recipe_Weapon";
					
					this.grid_WeaponList.GetComponent<UIGrid>().Reposition();
					
					// The first weapon button built becomes the weapon selection when none is set.
					if(this.selectedWeaponRecipeButton == null)
						this.selectedWeaponRecipeButton = equipmentButton;
					
				}
				else if(recipe.targetEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
				{
					GameObject equipmentButton = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_Craft_Equipment_Shield"),Vector3.zero,Quaternion.identity);
					
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipmentIndex = i;
					equipmentButton.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment = recipe;
					
					equipmentButton.transform.parent = this.grid_ShieldList.transform;
					equipmentButton.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
					equipmentButton.transform.localPosition = Vector3.zero;
					equipmentButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(recipe.targetEquipment.equipmentSubType.ToString());
					equipmentButton.transform.FindChild("Sprite_Element").gameObject.SetActive(false);
					equipmentButton.transform.FindChild("Sprite_Rarity").gameObject.SetActive(false);
					
					equipmentButton.transform.FindChild("Sprite_RecipeIcon").GetComponent<UISprite>().spriteName = "recipe_Shield";
					
					this.grid_ShieldList.GetComponent<UIGrid>().Reposition();
					
					// The first shield button built is selected and highlighted (selected
					// background on, tinted white), and the shield stat labels are filled when
					// none is selected yet.
					if(this.selectedShieldRecipeButton == null)
					{
						this.selectedShieldRecipeButton = equipmentButton;

						this.selectedShieldRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
						
						this.selectedShieldRecipeButton = equipmentButton;
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
						this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;

						ArrayList list = this.player.GetEquipments();
						Recipe equiped = (Recipe)list[selectedRecipeIndex];

						this.label_ShieldDef.GetComponent<UILabel>().text = equiped.targetEquipment.defence.ToString();
						this.label_ShieldCritDefRate.GetComponent<UILabel>().text = equiped.targetEquipment.critDef.ToString();
						this.label_ShieldSpeed.GetComponent<UILabel>().text = equiped.targetEquipment.speed.ToString();
					}

				}
			}
		}
		// The shield grid is hidden after being built, so the shield list stays hidden whatever
		// tab state was set before.
		this.grid_ShieldList.SetActive(false);
		
		// Runs last because it re-applies the selected recipe of the active tab, and those buttons
		// now exist.
		InitCraftWeaponAndShieldItems();
	}
	/// <summary>
	/// Same rebuild as InitCraftMaskItems, for the weapon/shield queue. The differences: the
	/// selected recipe is refreshed only for the tab in selectedTabIndex, and containers of all
	/// three statuses are appended to weaponAndShieldCraftItems in queue order.
	/// </summary>
	public void InitCraftWeaponAndShieldItems()
	{
		this.recipeCounterWeaponAndShield = 0;
		
		for(int i=0;i<this.weaponAndShiledCreationButtonContainers.Length;i++)
		{
			GameObject item = this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).gameObject;
			item.transform.parent = GameObject.Find("UI Root").transform;
			UnityEngine.Object.Destroy(item);
		}
		
		// Only the list for the active tab is refreshed. The shield branch runs only when the
		// shield tab is current, so the two calls never both run.
		if(this.selectedWeaponRecipeButton != null && this.selectedTabIndex == RecipeTabs.RT_Weapon)
		{
			SetSelectedWeaponAndShieldRecipe(this.selectedWeaponRecipeButton.transform);
		}

		if(this.selectedShieldRecipeButton != null && this.selectedTabIndex == RecipeTabs.RT_Shield)
		{
			SetSelectedWeaponAndShieldRecipe(this.selectedShieldRecipeButton.transform);
		}

		
		string equipmentID = string.Empty;
		int remainTime = 0;
		CraftingStatus status = CraftingStatus.CS_Empty;
		
		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingWeaponAndShieldItems;
		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem craftingItem = (CraftingItem)list[i];
			Equipment equipmentCrafting = craftingItem.equipment;
			GameObject crafting = null;
			
			equipmentID = equipmentCrafting.cEquipment.equipmentID;
			remainTime = craftingItem.remainingTime;
			status = craftingItem.status;
			
			
			// Weapon/shield containers show only the render texture. No element or rarity sprites
			// are set here.
			if(status == CraftingStatus.CS_Crafting)
			{
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipmentWeaponShield_Crafting"),Vector3.zero,Quaternion.identity);	
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				
				 RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				// Registers the running craft's container as CraftingManager's current
				// weapon/shield crafting container.
				UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().currenctWeaponAndShieldCraftingContainer = crafting;
				
				craftingItem.craftingContainer = crafting;
				this.weaponAndShieldCraftItems.Add(crafting);
				this.weaponAndShieldCraftItems.TrimToSize();
			}
			else if(status == CraftingStatus.CS_Waiting)
			{
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipmentWeaponShield_Waiting"),Vector3.zero,Quaternion.identity);
				
				craftingItem.craftingContainer = crafting;
				
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				
				 RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				CraftTimingItem timingItem = crafting.GetComponent<CraftTimingItem>();
				timingItem.equipment_Crafted = equipmentCrafting;
				
				
				this.weaponAndShieldCraftItems.Add(crafting);
				this.weaponAndShieldCraftItems.TrimToSize();
				
			}
			else if (status == CraftingStatus.CS_Completed) 
			{
				crafting = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipmentWeaponShield_Complete"),Vector3.zero,Quaternion.identity);
				
				Equipment equipment_Created = this.player.GetEquipment(equipmentID);
				craftingItem.craftingContainer = crafting;
				
				GameObject equipment = crafting.transform.FindChild("Sprite_Equipment").gameObject;
				
				
				RenderToTexture render = equipment.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				render.SetBaseEquipment(equipmentCrafting.cBaseEquipment);
				equipment.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				crafting.GetComponent<CraftTimingItem>().equipment_Crafted = equipment_Created;
				
				this.weaponAndShieldCraftItems.Add(crafting);
				this.weaponAndShieldCraftItems.TrimToSize();
			}
		}
		UpdateWeaponAndShieldCreationButtons ();
	}
	/// <summary>
	/// Finds the queued weapon/shield item whose container is the pressed object and asks the
	/// player to finish that craft at once. If several items match, the last one wins. The object
	/// must belong to some queued item, otherwise createItem stays null and reading its equipment
	/// throws.
	/// </summary>
	public void CompleteImmediately_WeaponShield(GameObject gameObject)
	{
		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingWeaponAndShieldItems;

		CraftingItem createItem = null;

		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem item = (CraftingItem)list[i];

			if(item.craftingContainer == gameObject)
			{
				createItem = item;
			}
		}
		this.player.RequestCompleteCraftImmediately(createItem.equipment.cEquipment.equipmentID);
	}

	/// <summary>
	/// The mask version of the above, searching craftingMaskItems. It also requires the object to
	/// be the container of one of the queued items.
	/// </summary>
	public void CompleteImmediately(GameObject gameObject)
	{
		ArrayList list = this.craftingManager.craftingMaskItems;
		
		CraftingItem createItem = null;
		
		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem item = (CraftingItem)list[i];
			
			if(item.craftingContainer == gameObject)
			{
				createItem = item;
			}
		}
		this.player.RequestCompleteCraftImmediately(createItem.equipment.cEquipment.equipmentID);
	}
	
	/// <summary>
	/// Handles the reply to the complete-now request. It zeroes the remaining seconds of the shared
	/// mask timer when the equipment is a mask, and of the weapon/shield timer for every other
	/// type. The equipment ID must still resolve through player.GetEquipment.
	/// </summary>
	public void On_ServerCallback_CompleteImmediately(string equipmentID)
	{
		if(this.player.GetEquipment(equipmentID).cEquipment.equipmentType == (int)EquipmentType.ET_MASK)
		{
			GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingTimedObject.seconds = 0;
		}
		else
		{
			GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingWeaponAndShieldTimedObject.seconds = 0;
		}
	}
	#endregion

	#region Update Selected Recipe
	/// <summary>
	/// Re-applies the current mask selection. selectedMaskRecipeButton must not be null.
	/// </summary>
	public void UpdateSelectedMaskRecipe()
	{
		SetSelectedMaskRecipe(this.selectedMaskRecipeButton.transform);
	}
	public void UpdateSkillsAvailableWeaponAndShield(Recipe recipe)
	{
	}
	/// <summary>
	/// Fills the mask skill buttons for a recipe. The recipe's baseEquipmentID is cast to
	/// RecipeType, and its name is used to ask the localization manager how many skills the recipe
	/// has and what each is called. Each skill name is parsed into SkillMaskType, ignoring case.
	/// </summary>
	public void UpdateSkillsAvailable(Recipe recipe)
	{
		RecipeType type = (RecipeType)recipe.cRecipe.baseEquipmentID;

		int noSkill = this.player.localizationManager.GetRecipeNofSkill(type.ToString());
		for(int i = 0; i < noSkill; i++)
		{
			string skillName = this.player.localizationManager.GetRecipeSkill(type.ToString(), i);
			string skillSprite = this.player.localizationManager.GetSkillSpriteName(skillName.ToString());
			// Enum.Parse throws ArgumentException if the skill name matches no SkillMaskType
			// member.
			SkillMaskType skillType_Mask = (SkillMaskType)System.Enum.Parse(typeof(SkillMaskType), skillName, true);

			GameObject skillButton = maskSkills[i];

			// The skill button is told the recipe's base equipment type and the numeric skill
			// value, so pressing it can show that skill's information.
			skillButton.GetComponent<Skill_Information_Pressed>().Init(recipe.cBaseEquipment.equipmentType, (int)skillType_Mask);

			UISprite sprite = skillButton.transform.FindChild("Sprite").GetComponent<UISprite>();
			sprite.spriteName = skillSprite;
		}
	}
	/// <summary>
	/// Makes _button the selected mask recipe and redraws the details panel from it. The steps:
	/// read the recipe, fill the skills, move the highlight from the old button to the new one,
	/// copy the title, element and rarity sprites from the button, write the stats, then rebuild
	/// every ingredient row and the craft button. The old selection must be non-null because its
	/// highlight is switched off first.
	/// </summary>
	public void SetSelectedMaskRecipe(Transform _button)
	{
		this.selectedRecipeMask = (Recipe)_button.gameObject.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
		UpdateSkillsAvailable(this.selectedRecipeMask);

		// The old button's highlight pieces are switched off before the field is reassigned. When
		// _button is already the selected one, they are simply switched back on below.
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);

		this.selectedMaskRecipeButton = _button.gameObject;

		this.selectedMaskRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
		this.selectedMaskRecipeButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;

		// The title shows the same localized name, element and rarity sprites as the list button
		// itself, so it never needs another lookup.
		this.label_MaskTitle.GetComponent<UILabel>().text = this.selectedMaskRecipeButton.transform.FindChild("Label_EquipmentName").gameObject.GetComponent<UILabel>().text;
		string elementSprite = this.selectedMaskRecipeButton.transform.FindChild("Sprite_Element").gameObject.GetComponent<UISprite>().spriteName;
		this.sprite_ElementMaskTitle.GetComponent<UISprite>().spriteName = elementSprite;
		string raritySprite = this.selectedMaskRecipeButton.transform.FindChild("Sprite_Rarity").gameObject.GetComponent<UISprite>().spriteName;
		this.sprite_RarityMaskTitle.GetComponent<UISprite>().spriteName = raritySprite;
		
		this.label_MaskLevel.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.level.ToString();
		this.label_MaskHP.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.health.ToString();
		this.label_MaskATK.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.attack.ToString();
		this.label_MaskDef.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.defence.ToString() + "%";
		this.label_MaskCritATKRate.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.critAtk.ToString() + "%";
		this.label_MaskCritDefRate.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.critDef.ToString() + "%";
		this.label_MaskFate.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.faith.ToString() + "%";
		this.label_MaskSpeed.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.speed.ToString();

		// Production time is shown in seconds with a "sec" suffix. For example, a productionTime
		// of 300 shows "300sec".
		this.label_MaskCreationTime.GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.productionTime.ToString() + "sec";
		
		// For each ingredient row, shows owned/required and prices the missing amount. enableCraft
		// ends false if any ingredient is short, if the craft price exceeds the player's soft
		// currency, or if four mask crafts are already queued.
		ArrayList list = this.selectedRecipeMask.GetIngredients();
		bool enableCraft = true;
		for(int i=0;i<this.requiredSozaiContainers.Length;i++)
		{
			Ingredient ingredient = (Ingredient)list[i];
			
			int count_Sozai_Total = ingredient.count;
			
			Ingredient playerSozai = this.player.GetIngrediant(ingredient.type);
			
			int count_Sozai_Current = 0;
			int buyPrice_Sozai = 0;
			
			// An ingredient the player has never held returns null, which is counted as zero
			// owned.
			if(playerSozai != null)
				count_Sozai_Current = playerSozai.count;
			
			buyPrice_Sozai = RecipeSozaiSprite_Names.GetBuyPrice(ingredient.type);
			
			
			requiredSozaiContainers[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = RecipeSozaiSprite_Names.GetName(ingredient.type).ToString();
			// For example, owning 2 of a required 5 shows "2 / 5".
			requiredSozaiContainers[i].transform.FindChild("Label_Amount").GetComponent<UILabel>().text = count_Sozai_Current+" / " +ingredient.count;
			
			if(count_Sozai_Total > count_Sozai_Current)
				enableCraft = false; // block the craft
			
			if(this.selectedRecipeMask.targetEquipment.craftPrice > this.player.GetSoftCurrency())
				enableCraft = false;
			
			if (this.craftingManager.craftingMaskItems.Count >= 4) {
				enableCraft = false;
			}

			GameObject buyButton = requiredSozaiContainers[i].transform.FindChild("Sprite_BuyButton").gameObject;


			
			// Missing units times unit price. With 5 required, 2 owned and a price of 10, this is
			// (5 - 2) * 10 = 30. With 6 owned it is -10, which is clamped to 0 and shown as "0".
			int priceToBuyMissingSozai = (ingredient.count - count_Sozai_Current) * buyPrice_Sozai;
			if(priceToBuyMissingSozai <= 0 )
			{
				priceToBuyMissingSozai = 0;

				// When nothing is missing, the buy button is styled grey in every case, but its
				// collider stays enabled while any of these tutorial flags is set.
				if(player.tutorialManager.bTutorial1_Battle 
				   || player.tutorialManager.bTutorial2_Quest 
				   || player.tutorialManager.bTutorial3_Battle2
				   || player.tutorialManager.bTutorial4_1_MaskCreation
				   || player.tutorialManager.bTutorial4_2_MaskCreation
				   || player.tutorialManager.bTutorial4_MaskCreation
				   || player.tutorialManager.bTutorial4_MaskCreation_Finishing
				   || player.tutorialManager.bTutorial5_MaskEquip
				   || player.tutorialManager.bTutorial6_MaskCompose
				   || player.tutorialManager.bTutorial7_CampfireOrientation)
				{
					buyButton.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					buyButton.GetComponent<BoxCollider>().enabled = false;
				}
				buyButton.transform.FindChild("Sprite_Back").gameObject.GetComponent<UISprite>().color = Color.gray;
				buyButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.black;
				buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			}
			else
			{
				buyButton.GetComponent<BoxCollider>().enabled = true;
				buyButton.transform.FindChild("Sprite_Back").gameObject.GetComponent<UISprite>().color = this.greenColor;
				buyButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
				buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			}
			buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = priceToBuyMissingSozai.ToString();
			// The button remembers its row, the missing count and the ingredient type as an int.
			// These come back through SimpleButtonEventHandler as index, cost and itemIndex. The
			// "cost" is a unit count and can be zero or negative when the player has a surplus.
			buyButton.GetComponent<SimpleButton>().Init();
			buyButton.GetComponent<SimpleButton>().SetButtonIndex(i);
			buyButton.GetComponent<SimpleButton>().SetItemCost(ingredient.count - count_Sozai_Current);
			buyButton.GetComponent<SimpleButton>().SetItemIndex((int)ingredient.type);
			
		}
		
		// The craft price is written in both branches, so the label shows the price even when
		// crafting is blocked.
		if (enableCraft == false) {
			craftButton.transform.FindChild ("Sprite_ButtonBack").GetComponent<UISprite> ().color = Color.gray;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.craftPrice.ToString();
			craftButton.GetComponent<BoxCollider> ().enabled = false;
		}  
		else 
		{
			craftButton.transform.FindChild ("Sprite_ButtonBack").GetComponent<UISprite> ().color = this.greenColor;
			craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = this.selectedRecipeMask.targetEquipment.craftPrice.ToString();
			craftButton.GetComponent<BoxCollider> ().enabled = true;
		}		
	}

	/// <summary>
	/// Re-applies the selected recipe of whichever tab is active. The selected button for that tab
	/// must not be null.
	/// </summary>
	public void UpdateSelectedWeaponAndShieldRecipe()
	{
		if(this.selectedTabIndex == RecipeTabs.RT_Weapon)
		{
			SetSelectedWeaponAndShieldRecipe(this.selectedWeaponRecipeButton.transform);
		}
		else if(this.selectedTabIndex == RecipeTabs.RT_Shield)
		{
			SetSelectedWeaponAndShieldRecipe(this.selectedShieldRecipeButton.transform);
		}
	}
	/// <summary>
	/// Weapon/shield counterpart of SetSelectedMaskRecipe. It moves the highlight within the list
	/// of the active tab, fills that tab's stat labels and title, then rebuilds the ingredient rows
	/// and craftWeaponAndShieldButton. selectedTabIndex decides which selected button is replaced,
	/// so it must match the list _button came from.
	/// </summary>
	public void SetSelectedWeaponAndShieldRecipe(Transform _button)
	{
		this.selectedRecipeWeaponShield = (Recipe)_button.gameObject.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
		UpdateSkillsAvailableWeaponAndShield(this.selectedRecipeWeaponShield);
		

		// Only the highlight and the Sprite_New / Sprite_EquipedTextBack pieces are toggled here;
		// weapon/shield buttons have no element or rarity selection sprites to toggle.
		if(this.selectedTabIndex == RecipeTabs.RT_Weapon)
		{
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
			
			this.selectedWeaponRecipeButton = _button.gameObject;
			
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			this.selectedWeaponRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
			
			this.label_ShieldAndWeaponTitle.GetComponent<UILabel>().text = this.selectedWeaponRecipeButton.transform.FindChild("Label_EquipmentName").gameObject.GetComponent<UILabel>().text;
			
			this.label_WeaponATK.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.attack.ToString();
			this.label_WeaponCritATKRate.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.critAtk.ToString() + "%";
			this.label_WeaponSpeed.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.speed.ToString();
			
			this.label_WeaponAndShieldCreationTime.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.productionTime.ToString() + "sec";
		}
		else if(this.selectedTabIndex == RecipeTabs.RT_Shield)
		{
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
			
			this.selectedShieldRecipeButton = _button.gameObject;
			
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			this.selectedShieldRecipeButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
			
			this.label_ShieldAndWeaponTitle.GetComponent<UILabel>().text = this.selectedShieldRecipeButton.transform.FindChild("Label_EquipmentName").gameObject.GetComponent<UILabel>().text;
			
			this.label_ShieldDef.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.defence.ToString() + "%";
			this.label_ShieldCritDefRate.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.critDef.ToString() + "%";
			this.label_ShieldSpeed.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.faith.ToString() + "%";
			
			this.label_WeaponAndShieldCreationTime.GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.productionTime.ToString() + "sec";
		}

		
		
		
		// Same ingredient pricing as the mask panel: it blocks crafting on a short ingredient, on
		// too little soft currency, or on four queued weapon/shield crafts. Here a fully stocked
		// ingredient always disables its buy button, with no tutorial exception, and the button's
		// back sprite is not recoloured.
		ArrayList list = this.selectedRecipeWeaponShield.GetIngredients();
		bool enableCraft = true;
		for(int i=0;i<this.requiredSozaiContainersMaskAndShield.Length;i++)
		{
			Ingredient ingredient = (Ingredient)list[i];
			
			int count_Sozai_Total = ingredient.count;
			
			Ingredient playerSozai = this.player.GetIngrediant(ingredient.type);
			
			int count_Sozai_Current = 0;
			int buyPrice_Sozai = 0;
			
			if(playerSozai != null)
				count_Sozai_Current = playerSozai.count;
			
			buyPrice_Sozai = RecipeSozaiSprite_Names.GetBuyPrice(ingredient.type);
			
			
			requiredSozaiContainersMaskAndShield[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = RecipeSozaiSprite_Names.GetName(ingredient.type).ToString();
			requiredSozaiContainersMaskAndShield[i].transform.FindChild("Label_Amount").GetComponent<UILabel>().text = count_Sozai_Current+" / " +ingredient.count;
			
			Tools.General.DebugLog ("name : "+ requiredSozaiContainersMaskAndShield[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName);
			
			if(count_Sozai_Total > count_Sozai_Current)
				enableCraft = false; // block the craft
			
			if(this.selectedRecipeWeaponShield.targetEquipment.craftPrice > this.player.GetSoftCurrency())
				enableCraft = false;
			
			if (this.craftingManager.craftingWeaponAndShieldItems.Count >= 4) {
				enableCraft = false;
			}

			GameObject buyButton = requiredSozaiContainersMaskAndShield[i].transform.FindChild("Sprite_BuyButton").gameObject;
			
			int priceToBuyMissingSozai = (ingredient.count - count_Sozai_Current) * buyPrice_Sozai;
			if(priceToBuyMissingSozai <= 0 )
			{
				priceToBuyMissingSozai = 0;
				buyButton.GetComponent<BoxCollider>().enabled = false;
				buyButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.black;
				buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			}
			else
			{
				buyButton.GetComponent<BoxCollider>().enabled = true;
				buyButton.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
				buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			}
			buyButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = priceToBuyMissingSozai.ToString();
			buyButton.GetComponent<SimpleButton>().Init();
			buyButton.GetComponent<SimpleButton>().SetButtonIndex(i);
			buyButton.GetComponent<SimpleButton>().SetItemCost(ingredient.count - count_Sozai_Current);
			buyButton.GetComponent<SimpleButton>().SetItemIndex((int)ingredient.type);
			
		}

		if (enableCraft == false) {
			craftWeaponAndShieldButton.transform.FindChild ("Sprite_ButtonBack").GetComponent<UISprite> ().color = Color.gray;
			craftWeaponAndShieldButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
			craftWeaponAndShieldButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.black;
			craftWeaponAndShieldButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.black;
			craftWeaponAndShieldButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.craftPrice.ToString();
			craftWeaponAndShieldButton.GetComponent<BoxCollider> ().enabled = false;
		}  
		else 
		{
			craftWeaponAndShieldButton.transform.FindChild ("Sprite_ButtonBack").GetComponent<UISprite> ().color = this.greenColor;
			craftWeaponAndShieldButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
			craftWeaponAndShieldButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.white;
			craftWeaponAndShieldButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
			craftWeaponAndShieldButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = this.selectedRecipeWeaponShield.targetEquipment.craftPrice.ToString();
			craftWeaponAndShieldButton.GetComponent<BoxCollider> ().enabled = true;
		}	
	}
	/// <summary>
	/// Switches between the weapon (0) and shield (1) lists. It first resets both tabs to unpressed
	/// and grey and hides both grids and property containers, then shows the chosen tab's grid,
	/// filters, skills and properties and sets the blueprint title. Any other index leaves
	/// everything hidden and keeps the previous selectedTab. On the very first call selectedTab is
	/// still null in that case, so the final lines would throw.
	/// </summary>
	public void SelectWeaponAndShieldTabs(int _index)
	{
		GameObject label = this.blueprientTitle.transform.FindChild ("Label_Title").gameObject;

		for(int i=0;i<weaponAndShieldTabs.Length;i++)
		{
			this.weaponAndShieldTabs[i].transform.FindChild("Sprite_Pressed").gameObject.SetActive(false);
			this.weaponAndShieldTabs[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
		}
		
		this.grid_WeaponList.SetActive(false);
		this.grid_ShieldList.SetActive(false);

		this.container_WeaponProperties.SetActive (false);
		this.container_ShieldProperties.SetActive (false);
		
		// selectedTabIndex is set before SetSelectedWeaponAndShieldRecipe runs, because that
		// method picks which selection to replace from it.
		if(_index == 0)
		{
			this.selectedTab = this.weaponAndShieldTabs[0];
			this.grid_WeaponList.SetActive(true);
			this.selectedTabIndex = RecipeTabs.RT_Weapon;
			this.container_WeaponProperties.SetActive(true);

			this.weaponFilters.SetActive(true);
			this.shieldFilters.SetActive(false);

			this.weaponSkills.SetActive(true);
			this.shieldSkills.SetActive(false);
			
			if(this.selectedWeaponRecipeButton != null)
			{
				SetSelectedWeaponAndShieldRecipe(this.selectedWeaponRecipeButton.transform);
			}

			label.GetComponent<UILabel>().text = "WEAPON BLUEPRINT";
		}
		else if(_index == 1)
		{
			this.selectedTab = this.weaponAndShieldTabs[1];
			this.grid_ShieldList.SetActive(true);
			this.selectedTabIndex = RecipeTabs.RT_Shield;
			this.container_ShieldProperties.SetActive(true);

			this.weaponFilters.SetActive(false);
			this.shieldFilters.SetActive(true);
			
			this.weaponSkills.SetActive(false);
			this.shieldSkills.SetActive(true);
			
			if(this.selectedShieldRecipeButton != null)
			{
				SetSelectedWeaponAndShieldRecipe(this.selectedShieldRecipeButton.transform);
			}	
			label.GetComponent<UILabel>().text = "SHIELD BLUEPRINT";
		}
		// The pressed sprite and white label are applied to whichever tab ended up selected.
		this.selectedTab.transform.FindChild("Sprite_Pressed").gameObject.SetActive(true);
		this.selectedTab.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
	}
	#endregion

	#region createEquipment
	/// <summary>
	/// Sends a mask craft request for the selected mask recipe unless four mask crafts are already
	/// queued. It also schedules a push notification for when this craft should finish.
	/// selectedRecipeMask must be set.
	/// </summary>
	public void CraftEquipment()
	{
		if(craftingManager.craftingMaskItems.Count >= 4)
			return;
		
		Recipe recipe = this.selectedRecipeMask;
		
		int nofMaskTimedObject = 0; 
		int maxRemainTime = 0;
		
		// Adds up the remaining seconds of every timer tagged as a mask craft, giving the time
		// until the existing mask queue has drained.
		for(int i=0;i<this.timers.nofTimedObjects();i++)
		{	
			if(this.timers.GetTimedObjects()[i].type == (int)EquipmentType.ET_MASK)
			{
				nofMaskTimedObject++;
				maxRemainTime += this.timers.GetTimedObjects()[i].seconds;
			}
		}
		
		if(craftingManager.craftingMaskItems.Count < 4)
		{
			this.player.Send_CraftNewEquipment(recipe.targetEquipment.equipmentID);
			// The notification delay is queue time plus this recipe's production time. For
			// example, timers with 120 and 60 seconds left and a productionTime of 300 give 480
			// seconds.
			this.player.pushNotificationManager.SetCraftingPushNotification(recipe, maxRemainTime+recipe.targetEquipment.productionTime);
		}
	}
	/// <summary>
	/// Sends a craft request for the selected weapon/shield recipe's target equipment unless four
	/// such crafts are already queued. No push notification is scheduled here.
	/// </summary>
	public void CraftWeaponAndShield()
	{
		if(craftingManager.craftingWeaponAndShieldItems.Count >= 4)
			return;
		
		int nofWeaponShieldTimedObject = 0; 
		
		for(int i=0;i<this.timers.nofTimedObjects();i++)
		{	
			if(this.timers.GetTimedObjects()[i].type == (int)EquipmentType.ET_WEAPON)
			{
				nofWeaponShieldTimedObject++;
			}
		}
		if(craftingManager.craftingWeaponAndShieldItems.Count < 4)
		{
			this.player.Send_CraftNewEquipment(this.selectedRecipeWeaponShield.targetEquipment.equipmentID);
		}
	}

	#endregion
	#region Mask And Shield & Weapon Equip craft Buttons

	/// <summary>
	/// Lays the mask slot row out again from CraftingManager.craftingMaskItems. It detaches the
	/// real containers, destroys leftover "Empty" placeholders, puts the first notEmptyCount
	/// containers into slots 0..n-1 and fills the rest of the four slots with new placeholders.
	/// Finally it positions the holders side by side. Items with containers must come first in the
	/// list, because slots are filled from list[0] up to the count.
	/// </summary>
	void UpdateMaskCreationButtons()
	{	
		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingMaskItems;
		
		int notEmptyCount = 0;
		for(int i=0;i< list.Count;i++)
		{	
			GameObject item = ((CraftingItem)list[i]).craftingContainer;
			
			if(item != null)
				notEmptyCount++; // bos olmayanlar sayilyr
		}
		
		// Real containers are moved to "UI Root" first, so the placeholder cleanup below only ever
		// sees placeholders as the remaining children.
		for(int i=0;i<notEmptyCount;i++)
		{
			GameObject item = ((CraftingItem)list[i]).craftingContainer;
			item.transform.parent = GameObject.Find("UI Root").transform;
		}
		
		for(int i=0;i<this.maskCreationButtonContainers.Length;i++)
		{
			if(this.maskCreationButtonContainers[i].transform.childCount > 0)
			{
				GameObject buttonContainer = this.maskCreationButtonContainers[i].transform.GetChild(0).gameObject;
				// Unity names an instantiated prefab with a "(Clone)" suffix, so this name
				// identifies placeholders created by this method.
				if(buttonContainer.transform.name == "Sprite_CraftEquipment_Empty(Clone)")
				{
					buttonContainer.transform.parent = GameObject.Find("UI Root").transform;
					UnityEngine.Object.Destroy(buttonContainer);
				}
			}
		}
		
		// The row always has exactly four slots. For example, with two containers, slots 0 and 1
		// receive them and slots 2 and 3 get new "Empty" placeholders.
		for(int i=0;i<4;i++)
		{
			if(i < notEmptyCount)
			{
				GameObject item = ((CraftingItem)list[i]).craftingContainer;
				item.transform.parent = this.maskCreationButtonContainers[i].transform;
				item.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				item.transform.localPosition = Vector3.zero;
			}
			else
			{
				GameObject button = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Empty"),Vector3.zero,Quaternion.identity);
				button.transform.parent = this.maskCreationButtonContainers[i].transform;
				button.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				button.transform.localPosition = Vector3.zero;
			}	
		}
		int count = 0;
		
		for(int i=0; i<this.maskCreationButtonContainers.Length; i++)
		{
			// The first holder's width is set to half its child's width, and the child is shifted
			// right by a quarter of its own width. For example, a child 200 wide gives a holder
			// width of 100 and a child x of 50. With i equal to 0, GetChild(i) is the first child.
			if(this.timers.nofTimedObjects() >= 0
			   && i == 0)
			{
				this.maskCreationButtonContainers[i].transform.GetComponent<UIWidget>().width = this.maskCreationButtonContainers[i].transform.GetChild(0).transform.GetComponent<UIWidget>().width/2;
				Vector3 localPos = new Vector3((int)(((this.maskCreationButtonContainers[i].transform.GetChild(i).transform.GetComponent<UIWidget>().width)/4)),0,0);
				this.maskCreationButtonContainers[i].transform.GetChild(0).transform.localPosition = localPos;
			}
			else
			{
				// Each later holder is placed 5 units right of the previous holder's right edge:
				// the previous x plus its width plus 5. For example, holder 0 at x 0 with width
				// 100 puts holder 1 at x 105. Its child is offset by a quarter of its own width.
				Vector3 localPos = new Vector3(((this.maskCreationButtonContainers[i-1].transform.GetComponent<UIWidget>().width)+5),0,0);
				this.maskCreationButtonContainers[i].transform.localPosition = this.maskCreationButtonContainers[i-1].transform.localPosition + localPos;
				
				localPos = new Vector3((int)(((this.maskCreationButtonContainers[i].transform.GetChild(0).transform.GetComponent<UIWidget>().width)/4)),0,0);
				this.maskCreationButtonContainers[i].transform.GetChild(0).transform.localPosition = localPos;
				count++;
			}
		}
	}
	/// <summary>
	/// Weapon/shield slot layout, identical to UpdateMaskCreationButtons except that each placed
	/// container is also passed to CraftRolette_Manager.
	/// </summary>
	void UpdateWeaponAndShieldCreationButtons()
	{	
		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingWeaponAndShieldItems;
		
		int notEmptyCount = 0;
		for(int i=0; i<list.Count;i++)
		{	
			GameObject item = ((CraftingItem)list[i]).craftingContainer;
			
			if(item != null)
				notEmptyCount++; // bos olmayanlar sayilyr
		}
		
		for(int i=0;i<notEmptyCount;i++)
		{
			GameObject item = ((CraftingItem)list[i]).craftingContainer;
			item.transform.parent = GameObject.Find("UI Root").transform;
		}
		
		for(int i=0;i<this.weaponAndShiledCreationButtonContainers.Length;i++)
		{
			if(this.weaponAndShiledCreationButtonContainers[i].transform.childCount > 0)
			{
				GameObject buttonContainer = this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).gameObject;
				if(buttonContainer.transform.name == "Sprite_CraftEquipment_Empty(Clone)")
				{
					buttonContainer.transform.parent = GameObject.Find("UI Root").transform;
					UnityEngine.Object.Destroy(buttonContainer);
				}
			}
		}

		
		for(int i=0;i<4;i++)
		{
			if(i < notEmptyCount)
			{
				GameObject item = ((CraftingItem)list[i]).craftingContainer;
				item.transform.parent = this.weaponAndShiledCreationButtonContainers[i].transform;
				item.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				item.transform.localPosition = Vector3.zero;

				// Every occupied slot is reported to the roulette manager on the same object. That
				// manager decides whether the container is a crafted item it should track.
				CraftRolette_Manager craftRoulette = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftRolette_Manager>();
				craftRoulette.SetCurrrentEquipmentContainerIfAnItemCrafted(item);
			}
			else
			{
				GameObject button = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Empty"),Vector3.zero,Quaternion.identity);
				button.transform.parent = this.weaponAndShiledCreationButtonContainers[i].transform;
				button.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
				button.transform.localPosition = Vector3.zero;
			}	
		}
		int count = 0;
		
		for(int i=0; i<this.weaponAndShiledCreationButtonContainers.Length; i++)
		{
			if(this.timers.nofTimedObjects() >= 0
			   && i == 0)
			{
				
				this.weaponAndShiledCreationButtonContainers[i].transform.GetComponent<UIWidget>().width = this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).transform.GetComponent<UIWidget>().width/2;
				Vector3 localPos = new Vector3((int)(((this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(i).transform.GetComponent<UIWidget>().width)/4)),0,0);
				this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).transform.localPosition = localPos;
			}
			else
			{
				Vector3 localPos = new Vector3(((this.weaponAndShiledCreationButtonContainers[i-1].transform.GetComponent<UIWidget>().width)+5),0,0);
				this.weaponAndShiledCreationButtonContainers[i].transform.localPosition = this.weaponAndShiledCreationButtonContainers[i-1].transform.localPosition + localPos;
				
				localPos = new Vector3((int)(((this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).transform.GetComponent<UIWidget>().width)/4)),0,0);
				this.weaponAndShiledCreationButtonContainers[i].transform.GetChild(0).transform.localPosition = localPos;
				count++;
			}
		}
	}

	#endregion
	#region Create and Reposition Equipments

	
	/// <summary>
	/// Finishes a completed mask craft with the chosen skill. It finds the queued item holding this
	/// exact equipment object, asks the player to set the skill by equipment ID, and refreshes the
	/// fuse-mask list. It then removes the item from the queue and rebuilds the slot row. The
	/// equipment must be in the mask queue, otherwise equipment stays null and the skill request
	/// throws.
	/// </summary>
	public void CreateEquipment(Equipment _equipment, int skillSubType)
	{
		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingMaskItems;
		
		CraftingItem createItem = null;
		Equipment equipment = null;
		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem item = (CraftingItem)list[i];

			if(item.equipment == _equipment)
			{
				equipment = item.equipment;
				createItem = item;
			}
		}
		this.player.RequestSetEquipmentSkill(equipment.cEquipment.equipmentID, skillSubType);
		
		FuseMaskMenu_Manager fuseMaskMenu = GameObject.Find("FuseMaskMenu_Manager").GetComponent<FuseMaskMenu_Manager>();
		fuseMaskMenu.UpdateFuseMaskScrollView(equipment);
		 
		
		// The item is removed before the rebuild so the rebuilt row no longer shows it.
		list.Remove(createItem);
		
		// Rebuilds the slot row that matches the equipment's base type: masks through
		// InitCraftMaskItems, anything else through InitCraftWeaponAndShieldItems.
		if(_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
		{
			this.InitCraftMaskItems();
		}
		else
		{
			this.InitCraftWeaponAndShieldItems();
		}
		
		
		this.UpdateMaskCreationButtons ();
	}
	
	/// <summary>
	/// Finishes a weapon/shield craft from its slot container. It finds the queued item whose
	/// container is _container, requests the chosen skill, marks the equipment available, removes
	/// the item from the queue, destroys the container and lays the row out again.
	/// </summary>
	public void CreateWeaponShield(GameObject _container, int skillSubType)
	{
		// Placeholder that is replaced by the matched item's equipment. If no item matches, its
		// cEquipment is used as-is in the request below.
		Equipment _equipment = new Equipment();

		ArrayList list = UnityEngine.GameObject.Find("CraftingManager").GetComponent<CraftingManager>().craftingWeaponAndShieldItems;
		CraftingItem createItem = null;

		for (int i=0; i<list.Count; i++) 
		{
			CraftingItem item = (CraftingItem)list[i];
			
			if(item.craftingContainer == _container)
			{
				_equipment = item.equipment;
				createItem = item;
			}
		}

		player.RequestSetEquipmentSkill(_equipment.cEquipment.equipmentID, skillSubType);

		_equipment.cEquipment.isAvailable = 1;

		list.Remove(createItem);
		
		// Detached before Destroy so the deferred destroy does not leave it counted as the
		// holder's child during the layout call below.
		_container.transform.parent = GameObject.Find("UI Root").transform;
		UnityEngine.Object.Destroy(_container);
		
		this.UpdateWeaponAndShieldCreationButtons();
	}
	
	#endregion
	#region filter metodlari
	/// <summary>
	/// Sorts the mask recipe buttons ascending by the key chosen by the field filterIndex: 1
	/// rarity, 2 element, 3 category, 4 base equipment ID. The _filterIndex argument is not read;
	/// callers set the field first. The sort is a bubble sort that makes Count passes of adjacent
	/// swaps. For example, rarities [3,1,2] become [1,2,3].
	/// </summary>
	void UpdateMaskGrid(int _filterIndex) 
	{
		GameObject temp = null;
		Equipment equipment_One = null;
		GameObject tempTwo = null;
		Equipment equipment_Two = null;
		
		this.recipeList.Clear();
		for(int i=0;i<this.grid_MaskRecipeList.transform.childCount;i++)
		{
			this.recipeList.Add(this.grid_MaskRecipeList.transform.GetChild(i).gameObject);
		}
		this.grid_MaskRecipeList.GetComponent<UIGrid>().Reposition();
		
		for (int i=0; i<this.recipeList.Count; i++)
		{
			for (int j=0; j<this.recipeList.Count-1; j++) 
			{
				equipment_One = ((GameObject)this.recipeList[j]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
				equipment_Two = ((GameObject)this.recipeList[j+1]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
				
				if(this.filterIndex == 1) // rarity
				{
					if(equipment_One.cBaseEquipment.rarity > equipment_Two.cBaseEquipment.rarity)
					{
						temp = (GameObject)this.recipeList[j+1];
						this.recipeList[j+1] = this.recipeList[j];
						this.recipeList[j] = temp;
						temp = null;	
					}
				}
				else if(this.filterIndex == 2) // element
				{
					if(equipment_One.cBaseEquipment.element > equipment_Two.cBaseEquipment.element)
					{
						temp = (GameObject)this.recipeList[j+1];
						this.recipeList[j+1] = this.recipeList[j];
						this.recipeList[j] = temp;
						temp = null;	
					}	
				}
				else if(this.filterIndex == 3) // human
				{
					if(equipment_One.cBaseEquipment.category > equipment_Two.cBaseEquipment.category)
					{
						temp = (GameObject)this.recipeList[j+1];
						this.recipeList[j+1] = this.recipeList[j];
						this.recipeList[j] = temp;
						temp = null;		
					}	
				}				
				else if(this.filterIndex == 4)
				{
					if(equipment_One.cBaseEquipment.equipmentID > equipment_Two.cBaseEquipment.equipmentID)
					{
						temp = (GameObject)this.recipeList[j+1];
						this.recipeList[j+1] = this.recipeList[j];
						this.recipeList[j] = temp;
						temp = null;		
					}	
				}
			}
		}
		
		// Re-sets each button's parent to the grid in sorted order and calls Reposition after each
		// one.
		for (int i=0; i<this.recipeList.Count; i++) 
		{
			((GameObject)this.recipeList[i]).transform.parent = this.grid_MaskRecipeList.transform;
			this.grid_MaskRecipeList.GetComponent<UIGrid>().Reposition();
		}
	}
	/// <summary>
	/// Ticks only the chosen mask filter toggle, stores the index in the shared filterIndex and
	/// re-sorts the mask grid. Indexes outside 1–4 leave all toggles unticked, and the grid is
	/// still re-sorted with that value.
	/// </summary>
	public void SetCreateMaskFilter(int _index)
	{
		this.filterMaskList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		this.filterMaskList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		this.filterMaskList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		this.filterMaskList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		
		this.filterIndex = _index;
		
		switch (this.filterIndex) {
		case 1:
			this.filterMaskList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 2:
			this.filterMaskList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 3:
			this.filterMaskList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 4:
			this.filterMaskList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		default:
			break;
		}
		UpdateMaskGrid(this.filterIndex);
	}
	/// <summary>
	/// Same as SetCreateMaskFilter, but picks the weapon or shield toggles by comparing selectedTab
	/// with the weapon tab. Any tab other than the weapon tab counts as shield.
	/// </summary>
	public void SetCraftWeaponAndShieldFilter(int _index)
	{
		if (this.selectedTab == this.weaponAndShieldTabs[0]) 
		{
			this.filterWeaponList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterWeaponList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterWeaponList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterWeaponList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			
			this.filterIndex = _index;
			
			switch (this.filterIndex) {
			case 1:
				this.filterWeaponList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 2:
				this.filterWeaponList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 3:
				this.filterWeaponList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 4:
				this.filterWeaponList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}
		else
		{
			this.filterShieldList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterShieldList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterShieldList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			this.filterShieldList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
			
			this.filterIndex = _index;
			
			switch (this.filterIndex) {
			case 1:
				this.filterShieldList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 2:
				this.filterShieldList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 3:
				this.filterShieldList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			case 4:
				this.filterShieldList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
				break;
			default:
				break;
			}
		}
		
		UpdateWeaponAndShieldGrid(this.filterIndex);
	}
	/// <summary>
	/// Sorts the active tab's recipe buttons ascending by a key chosen by filterIndex. For weapons:
	/// 1 attack, 2 crit attack, 3 speed, 4 base equipment ID. For shields: 1 defence, 2 crit
	/// defence, 3 faith, 4 base equipment ID. As in the mask version, the parameter is not read.
	/// </summary>
	void UpdateWeaponAndShieldGrid(int _filterIndex) 
	{
		GameObject temp = null;
		Equipment equipment_One = null;
		GameObject tempTwo = null;
		Equipment equipment_Two = null;
		
		if(this.selectedTab == this.weaponAndShieldTabs[0])
		{
			this.recipeList_Weapons.Clear();
			for(int i=0;i<this.grid_WeaponList.transform.childCount;i++)
			{
				this.recipeList_Weapons.Add(this.grid_WeaponList.transform.GetChild(i).gameObject);
			}
			this.grid_WeaponList.GetComponent<UIGrid>().Reposition();
			
			for (int i=0; i<this.recipeList_Weapons.Count; i++)
			{
				for (int j=0; j<this.recipeList_Weapons.Count-1; j++) 
				{
					equipment_One = ((GameObject)this.recipeList_Weapons[j]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
					equipment_Two = ((GameObject)this.recipeList_Weapons[j+1]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
					
					if(this.filterIndex == 1)
					{
						if(equipment_One.cBaseEquipment.attack > equipment_Two.cBaseEquipment.attack)
						{
							temp = (GameObject)this.recipeList_Weapons[j+1];
							this.recipeList_Weapons[j+1] = this.recipeList_Weapons[j];
							this.recipeList_Weapons[j] = temp;
							temp = null;	
						}
					}
					else if(this.filterIndex == 2)
					{
						if(equipment_One.cBaseEquipment.critAtk > equipment_Two.cBaseEquipment.critAtk)
						{
							temp = (GameObject)this.recipeList_Weapons[j+1];
							this.recipeList_Weapons[j+1] = this.recipeList_Weapons[j];
							this.recipeList_Weapons[j] = temp;
							temp = null;		
						}	
					}
					else if(this.filterIndex == 3)
					{
						if(equipment_One.cBaseEquipment.speed > equipment_Two.cBaseEquipment.speed)
						{
							temp = (GameObject)this.recipeList_Weapons[j+1];
							this.recipeList_Weapons[j+1] = this.recipeList_Weapons[j];
							this.recipeList_Weapons[j] = temp;
							temp = null;	
						}	
					}				
					else if(this.filterIndex == 4)
					{
						if(equipment_One.cBaseEquipment.equipmentID > equipment_Two.cBaseEquipment.equipmentID)
						{
							temp = (GameObject)this.recipeList_Weapons[j+1];
							this.recipeList_Weapons[j+1] = this.recipeList_Weapons[j];
							this.recipeList_Weapons[j] = temp;
							temp = null;		
						}	
					}
				}
			}
			
			for (int i=0; i<this.recipeList_Weapons.Count; i++) 
			{
				((GameObject)this.recipeList_Weapons[i]).transform.parent = this.grid_WeaponList.transform;
				this.grid_WeaponList.GetComponent<UIGrid>().Reposition();
			}
		}
		else
		{
			this.recipeList_Shields.Clear();
			for(int i=0;i<this.grid_ShieldList.transform.childCount;i++)
			{
				this.recipeList_Shields.Add(this.grid_ShieldList.transform.GetChild(i).gameObject);
			}
			this.grid_ShieldList.GetComponent<UIGrid>().Reposition();
			
			// Shields use an exchange sort: every later element j is compared with position i, and
			// they are swapped when i's key is larger. This leaves the smallest key at i after
			// each outer pass, so the order is ascending.
			for (int i=0; i<this.recipeList_Shields.Count-1; i++)
			{
				for (int j=i+1; j<this.recipeList_Shields.Count; j++) 
				{
					equipment_One = ((GameObject)this.recipeList_Shields[i]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
					equipment_Two = ((GameObject)this.recipeList_Shields[j]).transform.GetComponent<CraftEquipmentMenu_Buttons_Pressed>().equipment;
					if(this.filterIndex == 1)
					{
						if(equipment_One.cBaseEquipment.defence > equipment_Two.cBaseEquipment.defence)
						{
							temp = (GameObject)this.recipeList_Shields[i];
							this.recipeList_Shields[i] = this.recipeList_Shields[j];
							this.recipeList_Shields[j] = temp;
							temp = null;	
						}
					}
					else if(this.filterIndex == 2)
					{
						if(equipment_One.cBaseEquipment.critDef > equipment_Two.cBaseEquipment.critDef)
						{
							temp = (GameObject)this.recipeList_Shields[i];
							this.recipeList_Shields[i] = this.recipeList_Shields[j];
							this.recipeList_Shields[j] = temp;
							temp = null;		
						}	
					}
					else if(this.filterIndex == 3)
					{
						if((int)equipment_One.cBaseEquipment.faith > (int)equipment_Two.cBaseEquipment.faith)
						{
							temp = (GameObject)this.recipeList_Shields[i];
							this.recipeList_Shields[i] = this.recipeList_Shields[j];
							this.recipeList_Shields[j] = temp;
							temp = null;	
						}	
					}				
					else if(this.filterIndex == 4)
					{
						if(equipment_One.cBaseEquipment.equipmentID > equipment_Two.cBaseEquipment.equipmentID)
						{
							temp = (GameObject)this.recipeList_Shields[i];
							this.recipeList_Shields[i] = this.recipeList_Shields[j];
							this.recipeList_Shields[j] = temp;
							temp = null;		
						}	
					}
				}
			}
			
			for (int i=0; i<this.recipeList_Shields.Count; i++) 
			{
				((GameObject)this.recipeList_Shields[i]).transform.parent = this.grid_ShieldList.transform;
				this.grid_ShieldList.GetComponent<UIGrid>().Reposition();
			}
		}
	}
	#endregion
	#region Buyings
	/// <summary>
	/// Buys _cost units of the ingredient type _itemIndex with hard currency. _index is the
	/// ingredient row and is used only to advance the mask-creation tutorial. A request is sent
	/// only when hard currency covers units times unit price. For example, 3 units at 10 each need
	/// at least 30. Otherwise a "not enough" message box is shown.
	/// </summary>
	void BuyMissingIngredient(int _index, int _itemIndex, int _cost)
	{
		// During the mask-creation tutorial each of the four buy rows advances its own tutorial
		// step. Rows beyond index 3 advance none.
		if(player.tutorialManager.bTutorial4_MaskCreation)
		{
			if(_index == 0)
				player.tutorialManager.Sprite_Sozai1_Pressed();
			
			if(_index == 1)
				player.tutorialManager.Sprite_Sozai2_Pressed();
			
			if(_index == 2)
				player.tutorialManager.Sprite_Sozai3_Pressed();
			
			if(_index == 3)
				player.tutorialManager.Sprite_Sozai4_Pressed();
		}
		
		if(this.player.GetHardCurrency() >= _cost * RecipeSozaiSprite_Names.GetBuyPrice((SozaiType)_itemIndex)) // if enough money to buy
		{
			Ingredient ingredient = new Ingredient();
			ingredient.type = (SozaiType)_itemIndex;
			ingredient.count = _cost;
			
			ArrayList buyList = new ArrayList();
			buyList.Add(ingredient);

			player.RequestBuyIngredient(((SozaiType)_itemIndex), _cost);
		}
		else
		{
			UnityEngine.GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox("NOT ENOUGH GOLD COINS!",
			                                                                             "YOU DON'T HAVE ENOUGH GOLD COINS.",
			                                                                             MessageButtons.MB_OK,
			                                                                             null,
			                                                                             "OK");
			
		}
	}
	#endregion

	#region Enabling and disabling panels
	/// <summary>
	/// Shows or hides the "Sprite_Pressed" child of the given transform.
	/// </summary>
	public void EnablePressedSprite(Transform _transform, bool _pressed)
	{
		_transform.FindChild("Sprite_Pressed").gameObject.SetActive(_pressed);
	}

	/// <summary>
	/// Opens the mask crafting panel. It hands the home and craft-mask panels to
	/// MainMenu_Controller as previous and current, hides the home menus while keeping the currency
	/// bars, and resets the craft button to its enabled look. The rest runs in
	/// EnableCraftMaskPanels, which recomputes the real button state.
	/// </summary>
	public void EnableCraftMaskPanel()
	{
		MainMenu_Controller main = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		main.previousPanel = this.panel_HomeMenu;

		main.currentPanel = this.panel_CraftMask;
		
		this.panel_HomeMenu.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(false);
		panel_HomeMenu.transform.FindChild("Container_TopMenus").gameObject.SetActive(false);
		panel_HomeMenu.transform.FindChild("Container_CurrencyBars").gameObject.SetActive(true);
		
		this.recipeCounter--;
		if(this.recipeCounter < 0)
			this.recipeCounter = 0;
		
		this.craftButton.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = this.greenColor;
		this.craftButton.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
		this.craftButton.transform.FindChild("Label_X").GetComponent<UILabel>().color = Color.white;
		this.craftButton.transform.FindChild("Label_Cost").GetComponent<UILabel>().color = Color.white;
		this.craftButton.GetComponent<BoxCollider>().enabled = true;

		this.enabledCraftPanel = panel_CraftMask;
		this.panel_LevelAndEnergyBars.SetActive(false);
		
		// Started by name with a zero delay, so the panel work runs in a later frame instead of
		// inside this call.
		StartCoroutine("EnableCraftMaskPanels",0.0f);
	}
	/// <summary>
	/// Shows the craft panel and hides the roulette. It disables the box colliders of active 3D
	/// scene objects so they do not take clicks behind the panel, then re-applies the mask
	/// selection and drives the tutorial steps. Every child under "ObjectsWithCollider" must have a
	/// BoxCollider. selectedMaskRecipeButton must not be null.
	/// </summary>
	IEnumerator EnableCraftMaskPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// UpdateRecipeCounter styles the craft button by queue size. SetSelectedMaskRecipe below
		// then sets the final state from ingredients and currency as well.
		UpdateRecipeCounter();
		panel_CraftMask.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(false);
		panel_Roulette.SetActive(false);
		
		foreach (Transform child in this.scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf == true)
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
		}

		GameObject homeMenuManager = GameObject.Find("HomeMenu_Manager");
		homeMenuManager.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(true);
		
		SetSelectedMaskRecipe(this.selectedMaskRecipeButton.transform);	

		// In the mask-creation tutorial, an enabled craft button leads to the arrow step.
		// Otherwise the last human-category mask recipe button in the grid is found and passed to
		// TestCoroutine. If none is found, maskRecipe stays null.
		if (player.tutorialManager.bTutorial4_MaskCreation)
		{			
			GameObject craftButton = GameObject.Find("Sprite_CraftButton");
			
			if(craftButton.GetComponent<BoxCollider>().enabled)
			{
				StartCoroutine("ShowCraftButtonWithArrow",0.5f);
			}
			else
			{				
				GameObject gridRecipes = panel_CraftMask.transform.FindChild("Anchor_Right").FindChild("ScrollView_RecipeList").FindChild("Grid_MaskRecipes").gameObject;
				GameObject maskRecipe = null;
				
				for (int i = 0; i < gridRecipes.transform.childCount; i++) 
				{
					GameObject child = gridRecipes.transform.GetChild(i).gameObject;
					
					if(child.name == "Sprite_Craft_Equipment_Mask(Clone)")
					{
						CraftEquipmentMenu_Buttons_Pressed equipmentPressed = child.GetComponent<CraftEquipmentMenu_Buttons_Pressed>();
						if(equipmentPressed.equipment.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
						{
							maskRecipe = child;
						}
					}						
				}

				StartCoroutine(TestCoroutine(maskRecipe,0.2f));
			}				
		}

		// When returning from adding a skill during the tutorial, the tutorial moves on. The Find
		// chain throws if the grid has no mask recipe button.
		if(player.tutorialManager.bTutorial4_MaskCreation_Finishing)
		{
			GameObject maskRecipe = panel_CraftMask.transform.FindChild("Anchor_Right").FindChild("ScrollView_RecipeList").FindChild("Grid_MaskRecipes").FindChild("Sprite_Craft_Equipment_Mask(Clone)").gameObject;
			player.tutorialManager.ReturnFromAddSkill();			
		}
	}
	/// <summary>
	/// After the delay, advances the tutorial through its fourth-ingredient step.
	/// </summary>
	IEnumerator ShowCraftButtonWithArrow(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		player.tutorialManager.Sprite_Sozai4_Pressed();		
	}
	/// <summary>
	/// Picks the tutorial step from the mask queue. An empty queue shows the create-mask step on
	/// the given recipe. Otherwise the first queued item's status decides: completed goes to the
	/// crafted step, and crafting goes to the craft-pressed step. A waiting status does neither.
	/// </summary>
	IEnumerator TestCoroutine(GameObject maskRecipe, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		int count = craftingManager.craftingMaskItems.Count;
		if(count == 0)
		{
			player.tutorialManager.CreateMask_Show(maskRecipe);
		}
		else
		{
			CraftingItem item = (CraftingItem)(craftingManager.craftingMaskItems[0]);
			
			if(item.status == CraftingStatus.CS_Completed)
			{
				player.tutorialManager.MaskImmediately_Crafted();
			}
			
			if(item.status == CraftingStatus.CS_Crafting)
			{
				player.tutorialManager.CreateMaskButton_Pressed();
			}
		}		
	}
	/// <summary>
	/// Closes the mask panel and returns to the home menu. It restores the menus and level bars,
	/// hands current and previous panels back to MainMenu_Controller, shows the shaman panel, and
	/// hides the currency and achievement/present icons. In the finishing tutorial it also notifies
	/// the tutorial manager.
	/// </summary>
	public void DisableCraftMaskPanel()
	{
		this.panel_HomeMenu.SetActive(true);
		panel_LevelAndEnergyBars.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(true);
		
		MainMenu_Controller main = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		
		main.currentPanel = this.panel_HomeMenu;
		main.previousPanel = this.panel_CraftMask;
				
		this.panel_CraftMask.SetActive(false);
		main.Shaman_Panel.SetActive(true);

		main.gameObject.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(false);
		main.gameObject.GetComponent<MainMenu_Controller>().EnableListAchievementPresentIcons(false);

		if(player.tutorialManager.bTutorial4_MaskCreation_Finishing)
		{
			player.tutorialManager.MainMenuArrived_AfterCreate();			
		}
	}
	/// <summary>
	/// Opens the weapon/shield panel; the panel work is deferred to
	/// EnableCraftWeaponAndShieldPanels with a zero delay.
	/// </summary>
	public void EnableCraftWeaponAndShieldPanel()
	{
		this.panel_LevelAndEnergyBars.SetActive(false);
		enabledCraftPanel = panel_CraftWeaponandShield;
		StartCoroutine("EnableCraftWeaponAndShieldPanels",0.0f);
	}
	/// <summary>
	/// Shows the weapon/shield panel and hides the roulette. It styles craftButton through
	/// UpdateRecipeCounterWeaponShield, records the panels on MainMenu_Controller, hides home menus
	/// but keeps currency bars, and disables the 3D scene colliders as the mask panel does.
	/// </summary>
	IEnumerator EnableCraftWeaponAndShieldPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.panel_CraftWeaponandShield.SetActive(true);
		this.panel_Roulette.SetActive(false);
		
		UpdateRecipeCounterWeaponShield();
		
		MainMenu_Controller mainController = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		
		mainController.previousPanel = this.panel_HomeMenu;
		mainController.currentPanel = panel_CraftWeaponandShield;
		this.panel_HomeMenu.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(false);
		
		panel_HomeMenu.transform.FindChild("Container_TopMenus").gameObject.SetActive(false);
		panel_HomeMenu.transform.FindChild("Container_CurrencyBars").gameObject.SetActive(true);

		foreach (Transform child in this.scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf == true)
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		mainController.gameObject.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(true);
		
	}
	/// <summary>
	/// Restores the level bars at once; the panel itself is closed a frame later by the coroutine.
	/// </summary>
	public void DisableCraftWeaponAndShieldPanel()
	{
		panel_LevelAndEnergyBars.SetActive(true);
		StartCoroutine("DisableCraftWeaponAndShieldPanels",0.0f);
	}
	/// <summary>
	/// Hides the weapon/shield panel, re-shows the home menu and its top anchor, swaps current and
	/// previous panel on MainMenu_Controller, and re-enables the 3D scene colliders that opening
	/// the panel disabled.
	/// </summary>
	IEnumerator DisableCraftWeaponAndShieldPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		this.panel_CraftWeaponandShield.SetActive(false);
		this.panel_HomeMenu.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(true);
		this.panel_HomeMenu.transform.FindChild("Container_Menus").FindChild("Anchor_Top").gameObject.SetActive(true);
		
		MainMenu_Controller main = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		
		main.currentPanel = this.panel_HomeMenu;
		main.previousPanel = this.panel_CraftWeaponandShield;

		foreach (Transform child in this.scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf == true)
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	#endregion

	#region fuse ekranini actir
	/// <summary>
	/// Opens the roulette from whichever craft panel is active, checking the mask panel first. On
	/// screens at least 1024 pixels wide it rescales the right-hand roulette by aspect ratio.
	/// </summary>
	public void EnableSkillAddPanel()
	{
		CraftRolette_Manager craftRoulete = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftRolette_Manager>();

		if(this.panel_CraftMask.activeSelf)
			craftRoulete.EnableRoulettePanel(this.panel_CraftMask);

		else if (this.panel_CraftWeaponandShield.activeSelf)
			craftRoulete.EnableRoulettePanel(this.panel_CraftWeaponandShield);
		
		GameObject rouletRight = panel_Roulette.transform.FindChild("Container_Rulet").FindChild("Anchor_Right").FindChild("Rulet").gameObject;

		if(Screen.width >= 1024)
		{
			// The scale is 1.0 at a 4:3 aspect and shrinks as the screen gets wider. At 1024x768
			// the ratio over 4/3 minus 1 is 0, giving 100/500 + 0.8 = 1.0 and a scale of 384. At
			// 1920x1080 it is about 0.333, so 100 - 108.2 = -8.2, giving about 0.784 and a scale
			// of about 301.
			float tempAxis = (float)Screen.width / (float)Screen.height;

			float tempSubtract = tempAxis / (4f / 3f) - 1;
			float tempSubtractResult = 100 - (324.67532f * tempSubtract);
			float tempScaleValue = tempSubtractResult / 500f + 0.8f;
			
			rouletRight.transform.localScale = new Vector3(tempScaleValue*384f,tempScaleValue*384f,tempScaleValue*384f);
			
			// Only x is scaled from the saved start position; y and z keep their original values.
			Vector3 spawnLocalPosition = this.ruletStartLocalPosition;
			spawnLocalPosition.x *= tempScaleValue;
			rouletRight.transform.localPosition = spawnLocalPosition;
		}
	}
	#endregion
	#region Slot Alert
	/// <summary>
	/// Shows the alert for the given type with a "current / max" label, for example "12 / 10".
	/// Types other than mask, weapon and shield do nothing.
	/// </summary>
	public void EnableSlotAlert(EquipmentType _type, int currentCount, int maxCount)
	{		
		if(_type == EquipmentType.ET_MASK)
		{
			this.containerMaskAlert.SetActive(true);
			string nofCurrent = currentCount+" / "+maxCount;
			containerMaskAlert.transform.FindChild("Label_NofCurrentMask").gameObject.GetComponent<UILabel>().text = nofCurrent;
		}
		
		else if(_type == EquipmentType.ET_WEAPON)
		{
			this.containerWeaponAlert.SetActive(true);
			string nofCurrent = currentCount+" / "+maxCount;
			containerWeaponAlert.transform.FindChild("Label_NofCurrentWeapon").gameObject.GetComponent<UILabel>().text = nofCurrent;
		}
		else if(_type == EquipmentType.ET_SHIELD)
		{
			this.containerShieldAlert.SetActive(true);
			string nofCurrent = currentCount+" / "+maxCount;
			containerShieldAlert.transform.FindChild("Label_NofCurrentShields").gameObject.GetComponent<UILabel>().text = nofCurrent;
		}
	}
	/// <summary>
	/// Hides the alert for the given type; the checks are independent, so only the matching one can
	/// fire.
	/// </summary>
	public void CloseAlertWindows(EquipmentType _type)
	{
		if(_type == EquipmentType.ET_MASK)
		{
			this.containerMaskAlert.SetActive(false);
		}
		if(_type == EquipmentType.ET_WEAPON)
		{
			this.containerWeaponAlert.SetActive(false);
		}
		if(_type == EquipmentType.ET_SHIELD)
		{
			this.containerShieldAlert.SetActive(false);
		}
	}
	#endregion

	#region SimpleButtonEventHandler
	/// <summary>
	/// Routes simple-button events by button name. Only "Sprite_BuyButton" is handled: it passes
	/// the row, ingredient type and missing count that SetSelected…Recipe stored on the button.
	/// Other names are ignored.
	/// </summary>
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch(buttonParams.buttonName)
		{
		case "Sprite_BuyButton":
			this.BuyMissingIngredient(buttonParams.index, buttonParams.itemIndex, buttonParams.cost);
			break;
		}
		
	}
	#endregion
	#region shamana don
	/// <summary>
	/// Leaves the shaman view. It fades three scene units to their sitting idles and plays the
	/// camera position and rotation tweens backwards. It shows the currency and achievement icons,
	/// makes the shaman disappear unless it is making a mask, hides the shaman panel and re-enables
	/// the 3D scene colliders.
	/// </summary>
	public void CloseShamanPanel()
	{
		GameObject.Find("geo_Unit_003").animation.CrossFade("HUMAN01_UI_sitIdle", 1.0f);
		GameObject.Find("geo_Unit_001").animation.CrossFade("DWARF01_UI_sitIdle", 1.0f);
		GameObject.Find("geo_Unit_002").animation.CrossFade("ELF01_UI_sitIdle", 1.0f);			
		
		GameObject camera = GameObject.Find("Main Camera");

		TweenPosition tweenPosition = camera.GetComponent<TweenPosition>();
		tweenPosition.enabled = false;
		
		// Swapping from and to, then ResetToBeginning, replays the same tween in reverse. The
		// tween is disabled during the swap and re-enabled afterwards to start it.
		Vector3 fromBack = tweenPosition.from;
		tweenPosition.from = tweenPosition.to;
		tweenPosition.to = fromBack;

		// The player is looked up again here, and in the mask-compose tutorial the camera's
		// finished callback is set to CameraAnimFinished_Back.
		player = GameObject.Find("Player").GetComponent<Player>();
		if(player.tutorialManager.bTutorial6_MaskCompose)
		{
			tweenPosition.SetOnFinished(CameraAnimFinished_Back);
		}

		tweenPosition.ResetToBeginning();
		tweenPosition.enabled = true;
		
		TweenRotation tweenRotation = camera.GetComponent<TweenRotation>();
		tweenRotation.enabled = false;
		
		Vector3 from = tweenRotation.from;
		tweenRotation.from = tweenRotation.to;
		tweenRotation.to = from;

		tweenRotation.ResetToBeginning();
		tweenRotation.enabled = true;
		
		// Disable ShamanPanel 
		GameObject mainMenu = GameObject.Find ("HomeMenu_Manager");
		
		mainMenu.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(true);
		mainMenu.GetComponent<MainMenu_Controller>().EnableListAchievementPresentIcons(true);

		string shamanCurrentAnim = string.Empty;

		// The shaman's current animation is taken to be the last enabled state in the enumeration
		// order. If none are enabled, the name stays empty.
		foreach (AnimationState animState in this.Shaman.animation)
		{
			if(animState.enabled)
				shamanCurrentAnim = animState.name;
		}

		// While the shaman plays "SHAMAN_UI_makingMask" it is left in place. Otherwise it plays
		// its disappear clip, its rotation is reset, and Disable_Shaman is restarted on
		// MainMenu_Controller with a delay equal to the clip's length.
		if(shamanCurrentAnim != "SHAMAN_UI_makingMask")
		{
			this.Shaman.animation.CrossFade("SHAMAN_UI_disappear");
			this.Shaman.transform.eulerAngles = new Vector3(0,0,0);

			// Any pending Disable_Shaman is stopped first, so only one delayed disable is running
			// when it is started again.
			UnityEngine.GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StopCoroutine("Disable_Shaman");
			UnityEngine.GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().StartCoroutine("Disable_Shaman", this.Shaman.animation["SHAMAN_UI_disappear"].length);
		}
		
		this.PanelShaman.SetActive(false);

		foreach (Transform child in this.scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf == true)
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Camera-tween callback: if the mask-compose tutorial is still active when the reverse camera
	/// move ends, it advances to the step after returning from fusing.
	/// </summary>
	private void CameraAnimFinished_Back()
	{
		player = GameObject.Find("Player").GetComponent<Player>();
		if(player.tutorialManager.bTutorial6_MaskCompose)
		{
			player.tutorialManager.MainMenuBack_FuseFinished_Pressed();
		}		
	}
	#endregion
}
