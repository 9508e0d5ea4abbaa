using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARNOREN.MotM;

/// <summary>
/// A MonoBehaviour whose Start Unity calls once before the first frame; all other public methods
/// are entry points called from outside. Every button built here gets a back reference to this
/// manager in its EquipPartyMenu_Buttons_Pressed component. The public GameObject fields are
/// assigned in the Unity inspector; the only object looked up by name at startup is the Player.
/// </summary>
public class EquipPartyMenu_Manager : MonoBehaviour  {

    //variables
    public GameObject maskTabButton;
    public GameObject weaponTabButton;
    public GameObject shieldTabButton;
    /// <summary>
    /// The three grid fields are repointed at runtime to the grids of one race's scroll view by
    /// InitializeEquipParty, UpdateEquipmentScrollView and SelectEquipmentTabs, so the inspector
    /// values only matter until Start's first InitializeEquipParty call.
    /// </summary>
    public GameObject gridMask;
    public GameObject gridShield;
    public GameObject gridWeapon;
    /// <summary>
    /// Button prefabs for the three grids. The code reaches into them by child name
    /// (RenderToTexture, Label_EquipmentName, Sprite_Rarity/Sprite_Selected,
    /// Sprite_ParameterIncreaseBack and others), and FindChild returns null for a name it cannot
    /// find, so renaming a child in a prefab makes the chained call after it throw while the grid
    /// is built.
    /// </summary>
    public GameObject prefab_Mask;
    public GameObject prefab_Weapon;
    public GameObject prefab_Shield;
    /// <summary>
    /// Panels moved by SlidePanels and SlidePanelsOUT; the left, right and bottom-left panels must
    /// each carry a TweenPosition. panel_Right also holds the Apply button under
    /// Sprite_ApplyAndFilterBack/Sprite_Apply, whose colour and collider SetSelectedEquipment
    /// switches.
    /// </summary>
    public GameObject panel_Left;
    public GameObject panel_Right;
    public GameObject panel_BottomLeft;
    public GameObject panel_EquipUnit;
    /// <summary>
    /// Activated again and faded in by DisableEquipPartyMenu through its TweenAlpha component.
    /// </summary>
    public GameObject panel_HomeMenu;
    /// <summary>
    /// Hidden when the equip panels slide in, and shown again when they slide out or the menu is
    /// closed.
    /// </summary>
    public GameObject panel_LevelAndEnergy;
    /// <summary>
    /// Moved only through its TweenPosition and TweenRotation components in SetEquipPartyCamera,
    /// never by writing its transform directly.
    /// </summary>
    public GameObject mainCamera;
    /// <summary>
    /// Root of the 3D scene; DisableEquipPartyMenu re-enables the colliders of the children of its
    /// ScaleFix/ObjectsWithCollider object.
    /// </summary>
    public GameObject scene3D;

    //Tab variables
    public GameObject[] equipmentTabs;   //mask, weapon, shield buttons on top
    /// <summary>
    /// Indexed 0, 1 and 2 directly in many places and also by loop counters that run up to the team
    /// size, so it needs at least three entries and at least as many as there are team units. Each
    /// entry carries a UIScrollView and holds children named Grid_Mask, Grid_Weapon and
    /// Grid_Shield, each with a UIGrid.
    /// </summary>
    public GameObject[] equipmentScrollViews;   //elf, dwarf, human scroll views
    /// <summary>
    /// After SelectEquipmentTabs only the entry whose index equals the chosen tab is active.
    /// SelectFilter expects entry 0 to hold Mask_Filter_1 to 3, entry 1 Weapon_Filter_1 to 3 and
    /// entry 2 Shield_Filter_1 to 3, each with a Sprite_Filter_Checked child.
    /// </summary>
    public GameObject[] equipmentFilters;   //compare, rarity, type, level... on top

    //Unit Profiles
    public GameObject label_UnitName;
    /// <summary>
    /// Written by SetUnitProfile from the unit's equipped mask, weapon and shield; the level label
    /// shows the mask level over a cap derived from the mask's rarity.
    /// </summary>
    public GameObject label_ProfileLevel;
    public GameObject label_ProfileHP;
    public GameObject label_ProfileAttack;
    public GameObject label_ProfileDefence;
    public GameObject label_ProfileCritAtkRate;
    public GameObject label_ProfileCrifDefRate;
    public GameObject label_ProfileFaith;
    public GameObject label_ProfileSpeed;

    //Unit Profile Increases
    public GameObject label_ProfileHP_Incresase;
    /// <summary>
    /// Delta labels written by SetUnitProfileIncreases; each must have a Sprite_Arrow child whose
    /// visibility, rotation and colour show whether the compared item is higher or lower than the
    /// equipped one.
    /// </summary>
    public GameObject label_ProfileAttack_Incresase;
    public GameObject label_ProfileDefence_Incresase;
    public GameObject label_ProfileCritAtkRate_Incresase;
    public GameObject label_ProfileCrifDefRate_Incresase;
    public GameObject label_ProfileFaith_Incresase;
    public GameObject label_ProfileSpeed_Incresase;

    //Selected item related
    private Equipment selectedEquipment;
    /// <summary>
    /// Button of the item the selected unit has equipped, in the grid last scanned by
    /// SetActiveButtonAndItem. SetSelectedEquipment compares the pressed button with it to tell a
    /// press on the equipped item from a new pick, and SetUnitEquipments moves the equipped look
    /// from it to the newly equipped button.
    /// </summary>
    private GameObject equipedItemButton;

    //Skill Related
    public GameObject Sprite_Skill_Info;            // Reference to lower part of the menu, skill details

    //cached player variable
    private Unit selectedUnit;
    /// <summary>
    /// Found once in Start and used for all equipment, unit, localization, sound and tutorial
    /// lookups, so every other method assumes Start has already run.
    /// </summary>
    private Player player;
    /// <summary>
    /// Start counts it up to the team size and then sets it to 1. No other method here changes it,
    /// so SetUnitEquipments, which writes entry unitIndex - 1 of the equipped-button lists, writes
    /// entry 0.
    /// </summary>
    private int unitIndex;
    /// <summary>
    /// Per-type index of the pending pick in the player's equipment list, or -1.
    /// SetSelectedEquipment sets it to -1 when the same index arrives twice in a row and to the new
    /// index otherwise: pressing the item at index 4 sets 4, pressing it again sets -1.
    /// resetSelectedItem forces all three to -1.
    /// </summary>
    private int selectedMaskIndex;
    private int selectedWeaponIndex;
    private int selectedTabIndex;

    //Cached GameObject and Enum
    private GameObject activeGrid;
    /// <summary>
    /// Which of the three grids the user is viewing; it starts as the mask type,
    /// SelectEquipmentTabs changes it, and SetActiveButtonAndItem uses it to choose both the grid
    /// and the equipped slot to look up.
    /// </summary>
    private EquipmentType activeGridEquipmentType;

    /// <summary>
    /// Button of the pick waiting for Apply, or null when nothing is pending. After
    /// SetSelectedEquipment, null means a greyed Apply button with its collider off and non-null
    /// means a coloured, clickable one. SetUnitEquipments reads it without a null check.
    /// </summary>
    private GameObject selectedItemButton;
    /// <summary>
    /// Starts at -1, while the mask and weapon indexes start at the int default 0 until
    /// resetSelectedItem first runs; with 0, a first mask or weapon selection of equipment index 0
    /// turns that index into -1.
    /// </summary>
    private int selectedShieldIndex = -1;
	
	
    //ArrayLists
    ArrayList equipedMaskButton = new ArrayList();
    ArrayList equipedWeaponButton = new ArrayList();
    ArrayList equipedShieldWeapon = new ArrayList();
    /// <summary>
    /// Scratch list for FilterEquipmentGrids: each call fills it from the active grid's children
    /// and clears it at the end.
    /// </summary>
    ArrayList equipmentList = new ArrayList();
    /// <summary>
    /// Colour the Apply button's back sprite gets whenever a pick is pending. It starts white and
    /// is replaced in each InitializeEquipParty call by the colour the sprite has in the scene at
    /// that moment.
    /// </summary>
    Color greenColor = Color.white;

    //Methods
	void Start () {
        // The player is looked up by the object name Player, so a scene without that object fails
        // here. Mask is the starting tab, and activeGrid is the inspector's mask grid until a tab
        // or unit change replaces it.
        player = GameObject.Find ("Player").GetComponent<Player> ();
        unitIndex = 0;
        activeGrid = gridMask;
        activeGridEquipmentType = EquipmentType.ET_MASK;
        // Each InitializeEquipParty call rebuilds the three grids of that unit's race and rewrites
        // the profile and name labels, so after the loop the labels show the last unit in the team
        // list.
        for (int i = 0; i < player.GetTeamUnits ().Count; i++) {
            unitIndex++;
            InitializeEquipParty (player.GetTeamUnit (i));
        }
        unitIndex = 1;
	}


    /// <summary>
    /// Adds one button for a single equipment to its race's grid without rebuilding the grid. It
    /// first points the grid field that matches the equipment's category at that race's grid, then
    /// builds the button the way InitializeEquipParty does, except that no equipped highlight is
    /// set. The equipment's list index comes from searching the player's list, so the equipment
    /// must already be in that list for the index to be set.
    /// </summary>
    public void UpdateEquipmentScrollView(Equipment equipment)
    {
        // Category to slot: elf, bow and gauntlet use slot 0; dwarf, axe and big shield slot 1;
        // human, sword and round shield slot 2. Only the field for the equipment's own category is
        // reassigned; the other two keep whatever grids an earlier call left in them, and all
        // three are repositioned at the end.
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_ELF)
            gridMask = equipmentScrollViews[0].transform.FindChild("Grid_Mask").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_BOW)
            gridWeapon = equipmentScrollViews[0].transform.FindChild("Grid_Weapon").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_GAUNTLET)
            gridShield = equipmentScrollViews[0].transform.FindChild("Grid_Shield").gameObject;

        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
            gridMask = equipmentScrollViews[1].transform.FindChild("Grid_Mask").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_AXE)
            gridWeapon = equipmentScrollViews[1].transform.FindChild("Grid_Weapon").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_BIGSHIELD)
            gridShield = equipmentScrollViews[1].transform.FindChild("Grid_Shield").gameObject;

        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
            gridMask = equipmentScrollViews[2].transform.FindChild("Grid_Mask").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_SWORD)
            gridWeapon = equipmentScrollViews[2].transform.FindChild("Grid_Weapon").gameObject;
        if (equipment.cBaseEquipment.category == EquipmentCategory.EC_ROUNDSHIELD)
            gridShield = equipmentScrollViews[2].transform.FindChild("Grid_Shield").gameObject;

        if (equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
        {
            #region UPDATE MASK EQUIPMENT SCROOLVIEW

            // A mask without a skill gets no button, as in InitializeEquipParty; returning here
            // also skips the repositioning at the end.
            if (equipment.skill == null)
                return;

            GameObject maskButton = NGUITools.AddChild(gridMask, prefab_Mask);
            string skillTexture = string.Empty;

            // A skill subtype of 0 leaves the icon sprite name empty; otherwise the SkillMaskType
            // enum name of the subtype is the key for the localization manager's sprite lookup.
            if (equipment.skill.subType != 0)
            {

                skillTexture = player.localizationManager.GetSkillSpriteName(((SkillMaskType)equipment.skill.subType).ToString());
            }
            RenderToTexture rndMask = maskButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
            rndMask.SetBaseEquipment(equipment.cBaseEquipment);
            maskButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
            // The button component carries the equipment ID, the Equipment object and, a few lines
            // down, this manager, so code holding only the button can reach both the equipment and
            // this manager.
            maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
            maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment = equipment;
            maskButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
            maskButton.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
            maskButton.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);
            maskButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillTexture;
            maskButton.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = equipment.cEquipment.level.ToString();
            // NGUITools.AddChild already creates the button under gridMask; the explicit parent
            // and the half scale match the buttons built by InitializeEquipParty.
            maskButton.transform.parent = gridMask.transform;
            maskButton.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipManager = this;

            #region EQUIP DEQUIP CODE FOR MASK
            // Linear search by reference for the equipment's position in the player's list, so
            // equipmentIndex agrees with the loop index InitializeEquipParty stores. If the
            // equipment is not in the list, equipmentIndex keeps the prefab's value.
            int index = 0;
            ArrayList playerEquipments = player.GetEquipments();

            foreach (Equipment _equipment in playerEquipments)
            {
                if (equipment == _equipment)
                {
                    maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex = index;
                    break;
                }
                index++;
            }

            #endregion EQUIP-DEQUIP

            #endregion UPDATE MASK EQUIPMENT SCROOLVIEW
        }
        else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
        {
            #region UPDATE WEAPON SCROOLVIEW
            // A weapon whose isAvailable is 0 gets no button, and returning here also skips the
            // repositioning.
            if (equipment.cEquipment.isAvailable == 0)
                return;

            // AddChild creates the button under gridMask; the parent assignment two lines below
            // moves it into gridWeapon, where it stays.
            GameObject weaponButton = NGUITools.AddChild(gridMask, prefab_Weapon);
            weaponButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
            weaponButton.transform.parent = gridWeapon.transform;
            weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment = equipment;
            weaponButton.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipManager = this;

            RenderToTexture rndWeapon = weaponButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
            rndWeapon.SetBaseEquipment(equipment.cBaseEquipment);
            weaponButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

            #region EQUIP DEQUIP CODE FOR WEAPON
            int index = 0;
            ArrayList playerEquipments = player.GetEquipments();

            foreach (Equipment _equipment in playerEquipments)
            {
                if (equipment == _equipment)
                {
                    weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex = index;
                    break;
                }
                index++;
            }
            #endregion EQUIP-DEQUIP

            #endregion UPDATE WEAPON SCROOLVIEW
            #region PARAMETERSINCREASE

            // The arrow and label compare this weapon's base attack with the weapon currently held
            // by the team unit of the weapon's own race.
            GameObject arrow = weaponButton.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
            arrow.SetActive(true);

            // Bow maps to the elf unit, axe to the dwarf unit and any other category to the human
            // unit. That unit must exist and hold a weapon, or the subtraction below throws.
            Unit weaponUnit = player.GetTeamUnit(equipment.cBaseEquipment.category == EquipmentCategory.EC_BOW ? RaceType.RT_ELF : (equipment.cBaseEquipment.category == EquipmentCategory.EC_AXE ? RaceType.RT_DWARF : RaceType.RT_HUMAN));
            // Worked numbers: attack 30 against an equipped 45 gives -15, so the arrow is turned
            // 180 degrees and the label reads 15; attack 50 gives 5 with the arrow left as the
            // prefab set it. The label holds only the size of the difference, and the arrow
            // carries its direction.
            float parameterIncrease = equipment.cBaseEquipment.attack - weaponUnit.weapon.cBaseEquipment.attack;
			if (equipment.cBaseEquipment.attack < weaponUnit.weapon.cBaseEquipment.attack) {
				arrow.transform.eulerAngles = new Vector3 (0f, 0f, 180f);
				parameterIncrease *= -1;
			}
			weaponButton.transform.FindChild ("Sprite_ParameterIncreaseBack").FindChild ("Label_Increase").gameObject.GetComponent<UILabel> ().text = parameterIncrease.ToString();

            #endregion PARAMETERSINCREASE
        }
        else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
        {
            #region UPDATE SHIELD SCROOLVIEW
            if (equipment.cEquipment.isAvailable == 0)
                return;

            // Like the weapon button, the shield button is created under gridMask and then moved
            // into gridShield.
            GameObject shieldButton = NGUITools.AddChild(gridMask, prefab_Shield);
            shieldButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
            shieldButton.transform.parent = gridShield.transform;
            shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment = equipment;
            shieldButton.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipManager = this;

            RenderToTexture rndShield = shieldButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
            rndShield.SetBaseEquipment(equipment.cBaseEquipment);
            shieldButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

            #region EQUIP DEQUIP CODE FOR SHIELD
            int index = 0;
            ArrayList playerEquipments = player.GetEquipments();

            foreach (Equipment _equipment in playerEquipments)
            {
                if (equipment == _equipment)
                {
                    shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex = index;
                    break;
                }
                index++;
            }
            #endregion EQUIP-DEQUIP

            #endregion UPDATE SHIELD SCROOLVIEW
            #region PARAMETERSINCREASE

            GameObject arrow = shieldButton.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
			arrow.SetActive(true);

			// Unlike the weapon branch, this comparison uses selectedUnit's shield, the unit
			// focused at the time of the call, whatever the shield's race. Example: defence 12
			// against an equipped 20 gives -8, a turned arrow and the label 8.
			float parameterIncrease = equipment.cBaseEquipment.defence - selectedUnit.shield.cBaseEquipment.defence;
			if (equipment.cBaseEquipment.defence < selectedUnit.shield.cBaseEquipment.defence) {
				arrow.transform.eulerAngles = new Vector3 (0, 0, 180f);
				parameterIncrease *= -1;
			}
			shieldButton.transform.FindChild ("Sprite_ParameterIncreaseBack").FindChild ("Label_Increase").gameObject.GetComponent<UILabel> ().text = parameterIncrease.ToString();
            #endregion PARAMETERSINCREASE
        }
        // Reposition lays the children out at once, and repositionNow asks each UIGrid to lay them
        // out again on its next update, which also covers children created or destroyed later in
        // this frame.
        gridMask.GetComponent<UIGrid>().Reposition();
        gridMask.GetComponent<UIGrid>().repositionNow = true;

        gridWeapon.GetComponent<UIGrid>().Reposition();
        gridWeapon.GetComponent<UIGrid>().repositionNow = true;

        gridShield.GetComponent<UIGrid>().Reposition();
        gridShield.GetComponent<UIGrid>().repositionNow = true;
    }

    private void UpdateMaskList()
    {

        ArrayList playerEquipments = player.GetEquipments();

        for (int i = 0; i < playerEquipments.Count; i++)
        {
            foreach (Transform button in gridMask.transform)
            {
            }
        }

    }

    // Update is called once per frame
    void Update () {
	}

    //outside methods

    private void InitializeEquipParty (Unit _unit) {
        #region SETTING ACTIVE GRID PANEL

        // Rebuilds the three grids of one unit's race from the player's equipment list: it clears
        // the old buttons, adds one button per matching mask, weapon and shield, marks the unit's
        // equipped items, and finally shows the unit's profile and name. It starts by storing the
        // Apply button's current back colour in greenColor, which SetSelectedEquipment applies
        // whenever a pick is pending.
        GameObject gObjApply = panel_Right.transform.FindChild("Sprite_ApplyAndFilterBack").FindChild("Sprite_Apply").gameObject;
        greenColor = gObjApply.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color;

        ArrayList equipments = player.GetEquipments();

        // A race other than elf, dwarf or human leaves all three categories at
        // (EquipmentCategory)0 and the grid fields as they were, so the method then clears and
        // refills whatever grids those fields already held.
        EquipmentCategory shieldCategory = (EquipmentCategory)0;
        EquipmentCategory weaponCategory = (EquipmentCategory)0;
        EquipmentCategory equipmentCategory = (EquipmentCategory)0;

        // Race fixes the mask, weapon and shield categories below and the scroll view slot: 0 for
        // elf, 1 for dwarf, 2 for human.
        if (_unit.cUnit.race == (int)RaceType.RT_ELF)
        {
            equipmentCategory = EquipmentCategory.EC_ELF;
            weaponCategory = EquipmentCategory.EC_BOW;
            shieldCategory = EquipmentCategory.EC_GAUNTLET;
            gridMask = equipmentScrollViews[0].transform.FindChild("Grid_Mask").gameObject;
            gridWeapon = equipmentScrollViews[0].transform.FindChild("Grid_Weapon").gameObject;
            gridShield = equipmentScrollViews[0].transform.FindChild("Grid_Shield").gameObject;
        }
        else if (_unit.cUnit.race == (int)RaceType.RT_DWARF)
        {
            equipmentCategory = EquipmentCategory.EC_DWARF;
            weaponCategory = EquipmentCategory.EC_AXE;
            shieldCategory = EquipmentCategory.EC_BIGSHIELD;
            gridMask = equipmentScrollViews[1].transform.FindChild("Grid_Mask").gameObject;
            gridWeapon = equipmentScrollViews[1].transform.FindChild("Grid_Weapon").gameObject;
            gridShield = equipmentScrollViews[1].transform.FindChild("Grid_Shield").gameObject;
        }
        else if (_unit.cUnit.race == (int)RaceType.RT_HUMAN)
        {
            equipmentCategory = EquipmentCategory.EC_HUMAN;
            weaponCategory = EquipmentCategory.EC_SWORD;
            shieldCategory = EquipmentCategory.EC_ROUNDSHIELD;
            gridMask = equipmentScrollViews[2].transform.FindChild("Grid_Mask").gameObject;
            gridWeapon = equipmentScrollViews[2].transform.FindChild("Grid_Weapon").gameObject;
            gridShield = equipmentScrollViews[2].transform.FindChild("Grid_Shield").gameObject;
            // Only the human branch records the unit as selectedUnit, so after Start the selected
            // unit is the team's human unit, if there is one. Comparisons against selectedUnit
            // elsewhere need it set before SetFocusedUnit, NextUnit or PreviousUnit runs.
            selectedUnit = _unit;
           
        }

       
		#endregion SETTING ACTIVE GRID PANEL

		#region DESTROY PREVIOUS GRIDS

		// Old buttons go first. Destroy only takes effect at the end of the frame, so they still
		// count as children during this call; the repositionNow flags set at the end lay the grids
		// out again once they are gone.
		foreach (Transform _child in gridMask.transform)
            Destroy(_child.gameObject);

        foreach (Transform _child in gridWeapon.transform)
            Destroy(_child.gameObject);

        foreach (Transform _child in gridShield.transform)
            Destroy(_child.gameObject);

        #endregion DESTROY PREVIOUS GRIDS



        #region CREATING AND SETTING THE NEW GRID COMPONENTS

        // The loop index i is the equipment's position in the player's list and is stored on each
        // button as equipmentIndex, which is the value SetSelectedEquipment later receives for
        // that button.
        for (int i = 0; i < equipments.Count; i++)
        { 
		#region ASSIGNING PARENTS & PARAMETERS

		Equipment equipment = (Equipment)equipments[i];
            // Extra-type equipment is skipped by the per-item cEquipment type, while the switch
            // below branches on the base cBaseEquipment type.
            if (equipment.cEquipment.equipmentType == (int)EquipmentType.ET_EXTRA)
                continue;

            switch (equipment.cBaseEquipment.equipmentType)
            { 
			#region BUILDING MASK PANEL

			case (int)EquipmentType.ET_MASK:

                // Only masks of the unit's race category get buttons, and a mask without a skill
                // is skipped; break leaves the switch and the loop moves on to the next equipment.
                if (equipment.cBaseEquipment.category == equipmentCategory)
                {
                    if (equipment.skill == null)
                        break;

                    GameObject maskButton = NGUITools.AddChild(gridMask, prefab_Mask); 

                    RenderToTexture rndMask = maskButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
                    rndMask.SetBaseEquipment(equipment.cBaseEquipment);
                    maskButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

					maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex = i;
					maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
					maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment = equipment;

                    maskButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
                    
                    maskButton.transform.parent = gridMask.transform;
                    maskButton.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					maskButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipManager = this;


                    // Reference equality with the unit's equipped mask turns on the equipped
                    // background, the equipped tag and the four Sprite_Selected markers and hides
                    // the new marker. The button is appended to equipedMaskButton, so that list
                    // grows in the order Start visits the units.
                    if (equipment == _unit.mask)
                    {
                        maskButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                        maskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                        maskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
                        maskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
                        maskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
                        maskButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(true);
                        maskButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(true);
                        
                        equipedMaskButton.Add(maskButton);

                        // For the human unit the equipped mask also becomes equipedItemButton and
                        // is passed to SetSelectedEquipment. Because the button equals
                        // equipedItemButton, that call takes its equipped-item path: it fills the
                        // skill panel and stat deltas and leaves no pending pick.
                        if (_unit.cUnit.race == (int)RaceType.RT_HUMAN)
                        {
                            equipedItemButton = maskButton;
                            SetSelectedEquipment(i, maskButton.transform, equipment);
                        }
                    }

                    maskButton.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
                    maskButton.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);
                    // The icon is cleared first and only set when the skill subtype is not 0, so a
                    // subtype of 0 shows no icon.
                    maskButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = string.Empty;
                    maskButton.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = equipment.cEquipment.level.ToString();

                    if (equipment.skill.subType != 0)
                    {
                        SkillMaskType maskType = (SkillMaskType)equipment.skill.subType;
                        string skillTexture = player.localizationManager.GetSkillSpriteName(maskType.ToString());
                        maskButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillTexture;
                    }
                }
                break;
			#endregion BUILDING MASK PANEL

			#region BUILDING WEAPON PANEL

			// Weapons of the race's weapon category whose isAvailable is not 0 get a button; it is
			// created under gridMask and then moved into gridWeapon.
			case (int)EquipmentType.ET_WEAPON:
				if (equipment.cBaseEquipment.category == weaponCategory) {
					if (equipment.cEquipment.isAvailable == 0) {
						break;
					}
					GameObject weaponButton = NGUITools.AddChild (gridMask, prefab_Weapon);
					weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipmentIndex = i;

                    weaponButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());

                    weaponButton.transform.parent = gridWeapon.transform;
					weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipment = equipment;
					weaponButton.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
					weaponButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipManager = this;

                    // The equipped weapon gets only the equipped background and tag, fewer markers
                    // than a mask, and is appended to equipedWeaponButton.
                    if (equipment == _unit.weapon)
                    {
                        weaponButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                        weaponButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
                        equipedWeaponButton.Add(weaponButton);
                    }

                    RenderToTexture rndWeapon = weaponButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
                    rndWeapon.SetBaseEquipment(equipment.cBaseEquipment);
                    weaponButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

			        #region PARAMETERSINCREASE
			
			        GameObject arrow = weaponButton.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
			        arrow.SetActive(true);

			        // Difference against this unit's own equipped weapon, which must not be null.
			        // Example: attack 18 against an equipped 25 gives -7, a turned arrow and the
			        // label 7; equal attack shows 0 with the arrow unturned.
			        float parameterIncrease = equipment.cBaseEquipment.attack - _unit.weapon.cBaseEquipment.attack;
			        if (equipment.cBaseEquipment.attack < _unit.weapon.cBaseEquipment.attack) {
				        arrow.transform.eulerAngles = new Vector3 (0f, 0f, 180f);
				        parameterIncrease *= -1;
			        }
			        weaponButton.transform.FindChild ("Sprite_ParameterIncreaseBack").FindChild ("Label_Increase").gameObject.GetComponent<UILabel> ().text = parameterIncrease.ToString();

			        #endregion PARAMETERSINCREASE
				}
				break;
			#endregion BUILDING WEAPON PANEL

			#region BUILDING SHIELD PANEL

			case (int)EquipmentType.ET_SHIELD:
				// Shield buttons follow the weapon pattern: matching category, isAvailable not 0,
				// created under gridMask and then moved into gridShield, with only the background
				// and tag marking the equipped one.
				if (equipment.cBaseEquipment.category == shieldCategory) {
					if (equipment.cEquipment.isAvailable == 0) {
						break;
					}
					GameObject shieldButton = NGUITools.AddChild (gridMask, prefab_Shield);
					shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipmentIndex = i;

                    shieldButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
                    shieldButton.transform.parent = gridShield.transform;
					shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipment = equipment;
					shieldButton.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
					shieldButton.GetComponent<EquipPartyMenu_Buttons_Pressed> ().equipManager = this;

                    if (equipment == _unit.shield)
                    {
                        shieldButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                        shieldButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
                        equipedShieldWeapon.Add(shieldButton);
                    }

                    RenderToTexture rndShield = shieldButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
                    rndShield.SetBaseEquipment(equipment.cBaseEquipment);
                    shieldButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

			        #region PARAMETERSINCREASE
			
			        GameObject arrow = shieldButton.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
			        arrow.SetActive(true);

			        // Defence difference against this unit's shield, printed with a percent sign:
			        // defence 15 against an equipped 10 gives 5%, and 10 against 15 gives a turned
			        // arrow and 5%.
			        float parameterIncrease = equipment.cBaseEquipment.defence - _unit.shield.cBaseEquipment.defence;
			        if (equipment.cBaseEquipment.defence < _unit.shield.cBaseEquipment.defence) {
				        arrow.transform.eulerAngles = new Vector3 (0, 0, 180f);
				        parameterIncrease *= -1;
			        }
			        shieldButton.transform.FindChild ("Sprite_ParameterIncreaseBack").FindChild ("Label_Increase").gameObject.GetComponent<UILabel> ().text = parameterIncrease.ToString() + "%";

			        #endregion PARAMETERSINCREASE
				}
				break;
			#endregion BUILDING SHIELD PANEL

			default:
				break;
			}
		#endregion ASSIGNING PARENTS & PARAMETERS
		}

        #endregion CREATING AND SETTING THE NEW GRID COMPONENTS

        // Reposition runs while the destroyed buttons are still children; repositionNow lays the
        // grids out again on each UIGrid's next update, after those buttons are gone.
        gridMask.GetComponent<UIGrid>().Reposition();
        gridMask.GetComponent<UIGrid>().repositionNow = true;

        gridWeapon.GetComponent<UIGrid>().Reposition();
        gridWeapon.GetComponent<UIGrid>().repositionNow = true;

        gridShield.GetComponent<UIGrid>().Reposition();
        gridShield.GetComponent<UIGrid>().repositionNow = true;

        // The profile and name labels are rewritten for this unit on every call.
        SetUnitProfile(_unit);
        SetUnitName((RaceType)_unit.cUnit.race);
	}

    /// <summary>
    /// Makes the team unit of the given race the selected unit and shows only its scroll view,
    /// scrolled back to the start with its three grids laid out. selectedUnit is set first because
    /// SetActiveButtonAndItem, called below, finds the grid through that unit's race.
    /// </summary>
    public void SetFocusedUnit(RaceType raceType)
    {
        selectedUnit = player.GetTeamUnit(raceType);
        ArrayList units = player.GetTeamUnits();
		// Hides the slot of every team position; only the slot for the given race is switched back
		// on below.
		for (int i = 0; i < player.GetTeamUnits().Count; i++)
		{
            equipmentScrollViews[i].SetActive(false);
		}
		if (raceType == RaceType.RT_HUMAN)
		{
			equipmentScrollViews[2].SetActive(true);
			equipmentScrollViews[2].GetComponent<UIScrollView>().ResetPosition();
            equipmentScrollViews[2].transform.FindChild("Grid_Mask").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[2].transform.FindChild("Grid_Weapon").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[2].transform.FindChild("Grid_Shield").gameObject.GetComponent<UIGrid>().Reposition();
        }
		if (raceType == RaceType.RT_DWARF)
		{
			equipmentScrollViews[1].SetActive(true);
			equipmentScrollViews[1].GetComponent<UIScrollView>().ResetPosition();
            equipmentScrollViews[1].transform.FindChild("Grid_Mask").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[1].transform.FindChild("Grid_Weapon").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[1].transform.FindChild("Grid_Shield").gameObject.GetComponent<UIGrid>().Reposition();
        }
		if (raceType == RaceType.RT_ELF)
		{
			equipmentScrollViews[0].SetActive(true);
			equipmentScrollViews[0].GetComponent<UIScrollView>().ResetPosition();
            equipmentScrollViews[0].transform.FindChild("Grid_Mask").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[0].transform.FindChild("Grid_Weapon").gameObject.GetComponent<UIGrid>().Reposition();
            equipmentScrollViews[0].transform.FindChild("Grid_Shield").gameObject.GetComponent<UIGrid>().Reposition();
        }
		// Order matters: resetSelectedItem cancels the old pick while equipedItemButton still
		// belongs to the old grid, then SetActiveButtonAndItem finds the new unit's equipped
		// button, and the name and profile labels follow.
		resetSelectedItem();
        SetActiveButtonAndItem();
        SetUnitName(raceType);
		SetUnitProfile(selectedUnit);
    }

    /// <summary>
    /// Switches every race's scroll view to the grid of the given tab: 0 masks, 1 weapons, 2
    /// shields. It first drops any pending pick, greys all three tab buttons and hides all filter
    /// bars, then highlights the chosen tab and shows its filter bar. _index must be a valid index
    /// into equipmentTabs and equipmentFilters.
    /// </summary>
    public void SelectEquipmentTabs(int _index)
    {
        resetSelectedItem();
        selectedTabIndex = _index;
		for (int i = 0; i < 3; i++) {
            equipmentTabs[i].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
            equipmentTabs[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.grey;
            equipmentTabs[i].transform.FindChild("Sprite_Equipment").GetComponent<UISprite>().color = Color.grey;
            equipmentFilters [i].SetActive (false);
        }
        equipmentTabs[0].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
        equipmentTabs[1].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
        equipmentTabs[2].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);

        equipmentTabs[_index].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(true);
        equipmentTabs[_index].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
        equipmentTabs[_index].transform.FindChild("Sprite_Equipment").GetComponent<UISprite>().color = Color.white;
        switch (_index)
        {
            case 0:
				// For every team slot the tab's grid is turned on, the other two are turned off
				// and the scroll view is reset. The loop leaves gridMask, gridWeapon and
				// gridShield pointing at the last slot's grids; SetActiveButtonAndItem then
				// replaces activeGrid with the selected unit's grid.
				for (int i = 0; i < player.GetTeamUnits().Count; i++)
				{

					gridMask = equipmentScrollViews[i].transform.FindChild("Grid_Mask").gameObject;
					gridWeapon = equipmentScrollViews[i].transform.FindChild("Grid_Weapon").gameObject;
					gridShield = equipmentScrollViews[i].transform.FindChild("Grid_Shield").gameObject;
					gridMask.SetActive(true);
					gridWeapon.SetActive(false);
					gridShield.SetActive(false);
                    equipmentScrollViews[i].GetComponent<UIScrollView>().ResetPosition();
                }

                activeGridEquipmentType = EquipmentType.ET_MASK;
                activeGrid = gridMask;
                SetActiveButtonAndItem();
                equipmentFilters[0].SetActive(true);

                break;
            case 1:
				for (int i = 0; i < player.GetTeamUnits().Count; i++)
				{

					gridMask = equipmentScrollViews[i].transform.FindChild("Grid_Mask").gameObject;
					gridWeapon = equipmentScrollViews[i].transform.FindChild("Grid_Weapon").gameObject;
					gridShield = equipmentScrollViews[i].transform.FindChild("Grid_Shield").gameObject;
					gridMask.SetActive(false);
					gridWeapon.SetActive(true);
					gridShield.SetActive(false);
					activeGrid = gridWeapon;
					equipmentScrollViews[i].GetComponent<UIScrollView>().ResetPosition();
                }

                activeGridEquipmentType = EquipmentType.ET_WEAPON;

                SetActiveButtonAndItem();
                equipmentFilters[1].SetActive(true);
                break;
            case 2:
                for (int i = 0; i < player.GetTeamUnits().Count; i++)
                {

                    gridMask = equipmentScrollViews[i].transform.FindChild("Grid_Mask").gameObject;
                    gridWeapon = equipmentScrollViews[i].transform.FindChild("Grid_Weapon").gameObject;
					gridShield = equipmentScrollViews[i].transform.FindChild("Grid_Shield").gameObject;
					gridMask.SetActive(false);
					gridWeapon.SetActive(false);
					gridShield.SetActive(true);
					activeGrid = gridShield;
					equipmentScrollViews[i].GetComponent<UIScrollView>().ResetPosition();
                }
                activeGridEquipmentType = EquipmentType.ET_SHIELD;

                equipmentFilters[2].SetActive(true);
                break;
            default:
                break;
        }

        // Runs for every tab, shields included, so the selected unit's equipped item of the new
        // type is found, highlighted as the selection and shown in the skill panel and deltas.
        SetActiveButtonAndItem();
    }

    /// <summary>
    /// Finds, in the selected unit's grid for the active type, the button holding the unit's
    /// equipped item; it becomes equipedItemButton and selectedEquipment, any pick is cleared, and
    /// SetSelectedEquipment then shows its skill info, zero deltas and a greyed Apply button.
    /// selectedUnit must be set, and its race value minus one must be the slot of that unit's
    /// scroll view, so race r reads slot r - 1.
    /// </summary>
    public void SetActiveButtonAndItem()
    {

        GameObject currentGrid = null;
        if (activeGridEquipmentType == EquipmentType.ET_MASK)
        {
            currentGrid = equipmentScrollViews[selectedUnit.cUnit.race - 1].transform.FindChild("Grid_Mask").gameObject;
        }
        else if (activeGridEquipmentType == EquipmentType.ET_WEAPON)
        {
            currentGrid = equipmentScrollViews[selectedUnit.cUnit.race - 1].transform.FindChild("Grid_Weapon").gameObject;

        }
        else if (activeGridEquipmentType == EquipmentType.ET_SHIELD)
        {
            currentGrid = equipmentScrollViews[selectedUnit.cUnit.race - 1].transform.FindChild("Grid_Shield").gameObject;
        }

        for (int i = 0; i < currentGrid.transform.childCount; i++)
        {

            GameObject child = currentGrid.transform.GetChild(i).gameObject;
            Equipment childEquipment = child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment;
            if (activeGridEquipmentType == EquipmentType.ET_MASK)
            {
                if (selectedUnit.mask == childEquipment)
                {
                    equipedItemButton = child;
                    selectedEquipment = childEquipment;
                    // selectedItemButton is cleared before the call, so SetSelectedEquipment sees
                    // no old pick to un-highlight and leaves Apply disabled.
                    selectedItemButton = null;
                    SetSelectedEquipment(child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, childEquipment);
                }

            }
            else if (activeGridEquipmentType == EquipmentType.ET_WEAPON)
            {
                if (selectedUnit.weapon == childEquipment)
                {
                    equipedItemButton = child;
                    selectedEquipment = childEquipment;
                    selectedItemButton = null;
                    SetSelectedEquipment(child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, childEquipment);
                }
            }
            else if (activeGridEquipmentType == EquipmentType.ET_SHIELD)
            {
                if (selectedUnit.shield == childEquipment)
                {
                    equipedItemButton = child;
                    selectedEquipment = childEquipment;
                    selectedItemButton = null;
                    SetSelectedEquipment(child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, childEquipment);
                }
            }
        }

        // activeGrid follows the scanned grid even when no child holds the equipped item; in that
        // case equipedItemButton and selectedEquipment keep their previous values.
        activeGrid = currentGrid;

    }

	/// <summary>
	/// Tweens the main camera over 0.5 seconds to a fixed pose for the given race; RT_NONE and any
	/// other value share one overview pose. For each race the position is interpolated between two
	/// stored points by the screen's width-to-height ratio, while the rotation is fixed.
	/// </summary>
	public void SetEquipPartyCamera(RaceType raceType)
	{
		Vector3 equipPartyCameraPosition = Vector3.zero;
		Vector3 equipPartyCameraAngle = Vector3.zero;
		float cameraSizeRatio = (float)Screen.width / (float)Screen.height;

		switch (raceType)
		{
			case RaceType.RT_NONE:
                equipPartyCameraPosition = new Vector3(-11.30386f, 2.573486f, 18.52335f);
				equipPartyCameraAngle = new Vector3(8.947872f, 190.367f, 0.4294644f);
				break;
			case RaceType.RT_HUMAN:
			{
				Vector3 NormalRatioPos = new Vector3(-12.92f, 1.72f, 15.17f);
				Vector3 IPRatioPos = new Vector3(-13.64f, 1.77f, 16.03f);
				Vector3 difference = NormalRatioPos - IPRatioPos;
				// Worked numbers: at 1024x768 the ratio is 1.3333, posRatio is about 0 and the
				// camera uses NormalRatioPos; at 1920x1080 the ratio is 1.7778, posRatio is about
				// 1.0, and NormalRatioPos - difference equals IPRatioPos. Nothing clamps posRatio,
				// so a ratio of 2.0 gives 1.5 and a position half a difference beyond IPRatioPos.
				float posRatio = (cameraSizeRatio - 1.333333f) * 2.2500021f;
				equipPartyCameraPosition = NormalRatioPos - posRatio * difference;

				equipPartyCameraAngle = new Vector3(12.09427f, 175.1873f, 0.4338762f);
				break;
			}
			case RaceType.RT_DWARF:
			{
				Vector3 NormalRatioPos = new Vector3(-13.09f, 1.72f, 14.6f);
				Vector3 IPRatioPos = new Vector3(-13.49f, 1.76f, 14.6f);
				Vector3 difference = NormalRatioPos - IPRatioPos;
				float posRatio = (cameraSizeRatio - 1.333333f) * 2.2500021f;
				equipPartyCameraPosition = NormalRatioPos - posRatio * difference;

				equipPartyCameraAngle = new Vector3(12.09427f, 188.877f, 0.433866f);
				break;
			}
			case RaceType.RT_ELF:
			{
				Vector3 NormalRatioPos = new Vector3(-14.11f, 1.37f, 12.51f);
				Vector3 IPRatioPos = new Vector3(-14.25f, 1.38f, 13.02f);
				Vector3 difference = NormalRatioPos - IPRatioPos;
				float posRatio = (cameraSizeRatio - 1.333333f) * 2.2500021f;
				equipPartyCameraPosition = NormalRatioPos - posRatio * difference;

				equipPartyCameraAngle = new Vector3(12.09421f, 203.0404f, 0.4338673f);
				break;
			}
			default:
                equipPartyCameraPosition = new Vector3(-11.30386f, 2.573486f, 18.52335f);
				equipPartyCameraAngle = new Vector3(8.947872f, 190.367f, 0.4294644f);
				break;
		}

		// Both tweens are disabled while their fields change, start from the previous target
		// rather than from the camera's current transform, are rewound, and are then enabled
		// together so position and rotation run in step.
		TweenPosition tPositionComp = mainCamera.GetComponent<TweenPosition>();
		tPositionComp.enabled = false;
		tPositionComp.from = tPositionComp.to;
		tPositionComp.to = equipPartyCameraPosition;
		tPositionComp.duration = 0.5f;
		tPositionComp.ResetToBeginning();

		TweenRotation tRotationComp = mainCamera.GetComponent<TweenRotation>();
		tRotationComp.enabled = false;
		tRotationComp.from = tRotationComp.to;
		tRotationComp.to = equipPartyCameraAngle;
		tRotationComp.duration = 0.5f;
		tRotationComp.ResetToBeginning();
		tRotationComp.enabled = true;
		tPositionComp.enabled = true;
	}

    /// <summary>
    /// Slides the equip panels in: the right panel from x 700 and the left and bottom-left panels
    /// from x -700 to their rest positions, each over 0.2 seconds after a 0.3 second delay. The
    /// level and energy panel is hidden and the right panel activated before the tweens start.
    /// </summary>
    public void SlidePanels()
    {
		panel_LevelAndEnergy.SetActive(false);
        panel_Right.SetActive(true);
	    TweenPosition rightPanelTweenPos = panel_Right.GetComponent<TweenPosition>();
		rightPanelTweenPos.enabled = false;
		rightPanelTweenPos.from = new Vector3(700f, 0, 0);
		rightPanelTweenPos.to = new Vector3(0, 0, 0);
        rightPanelTweenPos.duration = 0.2f;
        rightPanelTweenPos.delay = 0.3f;
        // When the right panel's tween ends, SlidePanels_Finish runs and may advance the
        // mask-equip tutorial; the left panels have no callback.
        rightPanelTweenPos.SetOnFinished(SlidePanels_Finish);
        rightPanelTweenPos.ResetToBeginning();

	    TweenPosition leftPanelTweenPos = panel_Left.GetComponent<TweenPosition>();
		leftPanelTweenPos.enabled = false;
		leftPanelTweenPos.from = new Vector3(-700f, 0, 0);
		leftPanelTweenPos.to = new Vector3(0, 0, 0);
        leftPanelTweenPos.duration = 0.2f;
        leftPanelTweenPos.delay = 0.3f;
        leftPanelTweenPos.ResetToBeginning();

		TweenPosition bottomLeftPanelTweenPos = panel_BottomLeft.GetComponent<TweenPosition>();
        bottomLeftPanelTweenPos.enabled = false;
		bottomLeftPanelTweenPos.from = new Vector3(-700f, 0, 0);
		bottomLeftPanelTweenPos.to = new Vector3(0, 0, 0);
		bottomLeftPanelTweenPos.duration = 0.2f;
        bottomLeftPanelTweenPos.delay = 0.3f;
        bottomLeftPanelTweenPos.ResetToBeginning();

		// Enabled last, after from, to and the rewind are set, so all three tweens start on the
		// same frame from their new start points.
		rightPanelTweenPos.enabled = true;
		leftPanelTweenPos.enabled = true;
		bottomLeftPanelTweenPos.enabled = true;
    }

    /// <summary>
    /// Notifies the tutorial manager that the panel has arrived, only while its
    /// bTutorial5_MaskEquip flag is set.
    /// </summary>
    public void SlidePanels_Finish()
    {
        if (player.tutorialManager.bTutorial5_MaskEquip)
            player.tutorialManager.EquipPanel_Arrived();
    }

    /// <summary>
    /// Slides the panels back out to x 700 and -700 over 0.2 seconds and shows the level and energy
    /// panel at once. The delay is not set here, so each tween keeps the delay it was last given,
    /// which is 0.3 seconds after SlidePanels. The right panel's tween calls PanelClosed when it
    /// ends.
    /// </summary>
    public void SlidePanelsOUT()
    {
		panel_LevelAndEnergy.SetActive(true);
	    TweenPosition rightPanelTweenPos = panel_Right.GetComponent<TweenPosition>();
		rightPanelTweenPos.enabled = false;
		rightPanelTweenPos.from = new Vector3(0, 0, 0);
		rightPanelTweenPos.to = new Vector3(700f, 0, 0);
        rightPanelTweenPos.duration = 0.2f;
        rightPanelTweenPos.ResetToBeginning();
		rightPanelTweenPos.SetOnFinished(PanelClosed);

	    TweenPosition leftPanelTweenPos = panel_Left.GetComponent<TweenPosition>();
		leftPanelTweenPos.enabled = false;
		leftPanelTweenPos.from = new Vector3(0, 0, 0);
		leftPanelTweenPos.to = new Vector3(-700f, 0, 0);
        leftPanelTweenPos.duration = 0.2f;
        leftPanelTweenPos.ResetToBeginning();

		TweenPosition bottomLeftPanelTweenPos = panel_BottomLeft.GetComponent<TweenPosition>();
		bottomLeftPanelTweenPos.enabled = false;
		bottomLeftPanelTweenPos.from = new Vector3(0, 0, 0);
		bottomLeftPanelTweenPos.to = new Vector3(-700f, 0, 0);
		bottomLeftPanelTweenPos.duration = 0.2f;
        bottomLeftPanelTweenPos.ResetToBeginning();

		rightPanelTweenPos.enabled = true;
		leftPanelTweenPos.enabled = true;
		bottomLeftPanelTweenPos.enabled = true;
    }

    /// <summary>
    /// Runs when the right panel's slide-out ends. It first removes itself from that tween's finish
    /// callbacks, using a new EventDelegate for the same method, so it fires once per slide-out;
    /// then it deactivates the right panel and, during the mask-equip tutorial, tells the tutorial
    /// manager the panel closed.
    /// </summary>
    public void PanelClosed ()
    {
		var t = panel_Right.GetComponent<TweenPosition> ();
		t.RemoveOnFinished (new EventDelegate (PanelClosed));

		panel_Right.SetActive(false);
        if (player.tutorialManager.bTutorial5_MaskEquip)
            player.tutorialManager.EquipPanel_Closes();
    
    }

    // Wait before playing the new idle animation
	private IEnumerator PlayIdle_Dwarf (float waitTime)
	{
		// Each of the three PlayIdle coroutines waits waitTime seconds and then cross-fades one
		// race's model to its look-at-camera clip. The model is found by name only after the wait,
		// and its legacy Animation component must hold that clip.
		yield return new WaitForSeconds (waitTime);
		GameObject.Find ("geo_Unit_001").animation.CrossFade ("DWARF01_UI_lookAtCamera");
	}

    private IEnumerator PlayIdle_Elf (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		GameObject.Find ("geo_Unit_002").animation.CrossFade ("ELF01_UI_lookAtCamera");
	}

    private IEnumerator PlayIdle_Human (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		GameObject.Find ("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_lookAtCamera");
	}

    /// <summary>
    /// Moves focus to the next race in the cycle human to dwarf to elf to human and returns the new
    /// race. It switches the main menu's drag box, sits the other two models down, starts the new
    /// model's look-at animation after 0.7 seconds, moves the camera, then selects the new unit and
    /// shows its scroll view. Any other input leaves race as RT_NONE: the camera takes the overview
    /// pose, every slot is hidden and none shown, and selectedUnit stays as it was.
    /// </summary>
    public RaceType NextUnit (RaceType raceType)
    {
        RaceType race = RaceType.RT_NONE;
        // Each test reads the parameter, not race, so only one of the three blocks runs even
        // though they are not chained with else.
        if (raceType == RaceType.RT_HUMAN)
        {
			SetUnitName (RaceType.RT_DWARF);
		    // Drag box 1 is shown for the dwarf, 2 for the elf and 3 for the human; the main menu
		    // controller is found through the HomeMenu_Manager object on every call.
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    mainMenu.DragBoxUnit1.SetActive (true);
		    mainMenu.DragBoxUnit2.SetActive (false);
		    mainMenu.DragBoxUnit3.SetActive (false);

			GameObject.Find ("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_002").animation.CrossFade ("ELF01_UI_sitIdle", 1.0f);
			// Started by method name with the delay as its single argument; the new model's
			// look-at clip begins 0.7 seconds after the other two models start their 1 second
			// cross-fade to sitting.
			StartCoroutine ("PlayIdle_Dwarf", 0.7f);
                race = RaceType.RT_DWARF;
        }

        if (raceType == RaceType.RT_DWARF)
        {
			SetUnitName (RaceType.RT_ELF);
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    mainMenu.DragBoxUnit1.SetActive (false);
		    mainMenu.DragBoxUnit2.SetActive (true);
		    mainMenu.DragBoxUnit3.SetActive (false);
			GameObject.Find ("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_001").animation.CrossFade ("DWARF01_UI_sitIdle", 1.0f);
			StartCoroutine ("PlayIdle_Elf", 0.7f);
                race = RaceType.RT_ELF;
        }

        if (raceType == RaceType.RT_ELF)
        {
			SetUnitName (RaceType.RT_HUMAN);
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
			mainMenu.DragBoxUnit1.SetActive (false);
			mainMenu.DragBoxUnit2.SetActive (false);
			mainMenu.DragBoxUnit3.SetActive (true);
			GameObject.Find ("geo_Unit_001").animation.CrossFade ("DWARF01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_002").animation.CrossFade ("ELF01_UI_sitIdle", 1.0f);
			StartCoroutine ("PlayIdle_Human", 0.7f);
                race = RaceType.RT_HUMAN;
        }

        #region BRING EQUIPPED SLOT
        SetEquipPartyCamera(race);

        // The pending pick is dropped before selectedUnit changes, while equipedItemButton still
        // belongs to the old grid.
        resetSelectedItem();
        ArrayList teamUnits = player.GetTeamUnits();
        // Hides the slot of every team position and, for the unit whose race matches, refreshes
        // the profile labels and makes it selectedUnit; SetActiveButtonAndItem at the end needs
        // that selectedUnit.
        for (int i = 0; i < teamUnits.Count; i++)
        {
            equipmentScrollViews[i].SetActive(false);
            Unit unit = (Unit)teamUnits[i];
            if (unit.cUnit.race == (int)race)
            {
                SetUnitProfile(unit);
                selectedUnit = unit;
            }
        }
        if (race == RaceType.RT_HUMAN)
        {
            equipmentScrollViews[2].SetActive(true);
            equipmentScrollViews[2].GetComponent<UIScrollView>().ResetPosition();
        }
        if (race == RaceType.RT_DWARF)
        {
            equipmentScrollViews[1].SetActive(true);
            equipmentScrollViews[1].GetComponent<UIScrollView>().ResetPosition();
        }
        if (race == RaceType.RT_ELF)
        {
            equipmentScrollViews[0].SetActive(true);
            equipmentScrollViews[0].GetComponent<UIScrollView>().ResetPosition();
        }
        SetActiveButtonAndItem();
        #endregion BRING EQUIPPED SLOT
        return race;
    }

    /// <summary>
    /// Moves focus the other way round the same cycle, human to elf to dwarf to human, with the
    /// same drag box, animation, camera and selection steps as NextUnit. It also refreshes the stat
    /// delta labels for the new unit's equipped item of the kind whose grid field equals
    /// activeGrid.
    /// </summary>
    public RaceType PreviousUnit(RaceType raceType)
    {
        RaceType race = RaceType.RT_NONE;
        if (raceType == RaceType.RT_ELF)
        {
			SetUnitName (RaceType.RT_DWARF);
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    mainMenu.DragBoxUnit1.SetActive (true);
		    mainMenu.DragBoxUnit2.SetActive (false);
		    mainMenu.DragBoxUnit3.SetActive (false);
			GameObject.Find ("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_002").animation.CrossFade ("ELF01_UI_sitIdle", 1.0f);
			StartCoroutine ("PlayIdle_Dwarf", 0.7f);

                race = RaceType.RT_DWARF;
        }
        if (raceType == RaceType.RT_HUMAN)
        {
			SetUnitName (RaceType.RT_ELF);
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    mainMenu.DragBoxUnit1.SetActive (false);
		    mainMenu.DragBoxUnit2.SetActive (true);
		    mainMenu.DragBoxUnit3.SetActive (false);
			GameObject.Find ("geo_Unit_003").animation.CrossFade ("HUMAN01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_001").animation.CrossFade ("DWARF01_UI_sitIdle", 1.0f);
			StartCoroutine ("PlayIdle_Elf", 0.7f);

                race = RaceType.RT_ELF;
        }	
        if (raceType == RaceType.RT_DWARF)
        {
			SetUnitName (RaceType.RT_HUMAN);
		    var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
			mainMenu.DragBoxUnit1.SetActive (false);
			mainMenu.DragBoxUnit2.SetActive (false);
			mainMenu.DragBoxUnit3.SetActive (true);
			GameObject.Find ("geo_Unit_001").animation.CrossFade ("DWARF01_UI_sitIdle", 1.0f);
			GameObject.Find ("geo_Unit_002").animation.CrossFade ("ELF01_UI_sitIdle", 1.0f);
			StartCoroutine ("PlayIdle_Human", 0.7f);

                race = RaceType.RT_HUMAN;
        }
        #region BRING EQUIPPED SLOT
        SetEquipPartyCamera(race);

        resetSelectedItem();
        ArrayList teamUnits = player.GetTeamUnits();
        for (int i = 0; i < teamUnits.Count; i++)
        {
            equipmentScrollViews[i].SetActive(false);
            Unit unit = (Unit)teamUnits[i];
            if (unit.cUnit.race == (int)race)
            {
                SetUnitProfile(unit);
                // The delta compares the given equipped item with selectedUnit's item of the same
                // kind; when both are the same item every difference is 0, so the arrows are
                // hidden and the labels read 0.00 or 0.00%. If activeGrid equals none of the three
                // fields, nothing is updated here, and the SetActiveButtonAndItem call below
                // refreshes the deltas through SetSelectedEquipment.
                if (activeGrid == gridMask)
                {
                    SetUnitProfileIncreases(unit.mask);
                }
                else if (activeGrid == gridWeapon)
                {
                    SetUnitProfileIncreases(unit.weapon);
                }
                else if (activeGrid == gridShield)
                {
                    SetUnitProfileIncreases(unit.shield);
                }
                selectedUnit = unit;
            }
        }
        if (race == RaceType.RT_HUMAN)
        {
            equipmentScrollViews[2].SetActive(true);
            equipmentScrollViews[2].GetComponent<UIScrollView>().ResetPosition();
        }
        if (race == RaceType.RT_DWARF)
        {
            equipmentScrollViews[1].SetActive(true);
            equipmentScrollViews[1].GetComponent<UIScrollView>().ResetPosition();
        }
        if (race == RaceType.RT_ELF)
        {
            equipmentScrollViews[0].SetActive(true);
            equipmentScrollViews[0].GetComponent<UIScrollView>().ResetPosition();
        }
        SetActiveButtonAndItem();
        #endregion BRING EQUIPPED SLOT

        return race;
    }

    /// <summary>
    /// Shows or hides the Sprite_Pressed child of the given arrow button to match its pressed
    /// state.
    /// </summary>
    public void EnablePressedArrowImages(Transform _button, bool _pressed)
    {
        _button.FindChild("Sprite_Pressed").gameObject.SetActive(_pressed);
    }

    /// <summary>
    /// Brings the home menu back: it activates the home and level panels, fades the home menu from
    /// alpha 0 to 1 over 0.2 seconds after 0.5 seconds, and re-enables the BoxCollider on each
    /// direct child of ScaleFix/ObjectsWithCollider whose GameObject is active. Every such child
    /// must have a BoxCollider, since GetComponent's result is used without a check.
    /// </summary>
    public void DisableEquipPartyMenu()
    {
        panel_HomeMenu.SetActive(true);
        panel_LevelAndEnergy.SetActive(true);

        TweenAlpha tweenAlpha = panel_HomeMenu.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        tweenAlpha.from = 0f;
        tweenAlpha.to = 1f;
        tweenAlpha.delay = 0.5f;
        tweenAlpha.duration = 0.2f;
        tweenAlpha.ResetToBeginning();
        tweenAlpha.enabled = true;

        foreach(Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
        {
            // GetComponent<BoxCollider>().gameObject is the child itself, so the test is whether
            // the child is active on its own, whatever its parents' state.
            if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
                child.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Writes the race's display name from UnitNames and shows the SpriteLeader child only when the
    /// player's leader unit ID equals that race's team unit ID. The team must contain a unit of
    /// that race, since its cUnit is read.
    /// </summary>
    private void SetUnitName(RaceType raceType)
    {
        label_UnitName.GetComponent<UILabel>().text = UnitNames.GetName(raceType);
        Unit unit = player.GetTeamUnit(raceType);
        if (player.GetLeaderUnit() == unit.cUnit.unitID)
            label_UnitName.transform.FindChild("SpriteLeader").gameObject.SetActive(true);
        else
            label_UnitName.transform.FindChild("SpriteLeader").gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a press on an equipment button and is also used here to show the equipped item and
    /// to cancel a pick. It records the equipment, fills the skill panel, toggles the type's
    /// selected index, updates highlights and the pending pick, shows the stat deltas, and enables
    /// Apply only while a pick is pending. Trace: pressing A, not equipped, lights A and makes it
    /// the pick; pressing A again lights it, then un-lights it as the old pick and clears the pick;
    /// pressing the equipped button clears any pick.
    /// </summary>
    public void SetSelectedEquipment(int _itemIndex, Transform _button, Equipment _equipment)
    {
        ArrayList equipments = player.GetEquipments();

        selectedEquipment = _equipment;
        if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
        {
            Equipment equipment = selectedEquipment;
            // Only masks show the skill level label; the weapon and shield paths pass false.
            UpdateSkillInfo(equipment, true);
            if (selectedMaskIndex == _itemIndex)
            {
                selectedMaskIndex = -1;
            }
            else
            {
                selectedMaskIndex = _itemIndex;
            }
            // A button that is not the equipped one is lit in white, mask buttons also light their
            // rarity, element, skill and level markers, and the equipped tag is hidden on it.
            if (equipedItemButton != _button.gameObject)
            {
                _button.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
                _button.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
                _button.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
                _button.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
                _button.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
                // The previous pick is un-lit after the new button is lit. When the previous pick
                // is this same button, it ends up un-lit and the check below clears the pick,
                // which is how a second press cancels.
                if (selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(false);
                }


                if (selectedItemButton != _button.gameObject)
                {
                    selectedItemButton = _button.gameObject;
                }
                else
                {
                    selectedItemButton = null;
                }
            }
            else
            {
                // Pressing the equipped button: the old pick loses its highlight and no pick
                // remains, so Apply is disabled below; the equipped button keeps its own look.
                if(selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(false);
                }
                selectedItemButton = null;
            }
            // Deltas compare the selected unit's equipped mask with this one; for the equipped
            // item itself all of them are zero.
            SetUnitProfileIncreases(selectedEquipment);
        }
        else if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
        {
            Equipment equipment = selectedEquipment;
            UpdateSkillInfo(equipment, false);
            if (selectedWeaponIndex == _itemIndex)
            {
                selectedWeaponIndex = -1;
            }
            else
            {
                selectedWeaponIndex = _itemIndex;
            }
            // Weapon and shield buttons have only the background and tag to switch, with the same
            // pick and cancel rules as masks.
            if (equipedItemButton != _button.gameObject)
            {
                _button.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
                if (selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                }
                if (selectedItemButton != _button.gameObject)
                {
                    selectedItemButton = _button.gameObject;
                }
                else
                {
                    selectedItemButton = null;
                }
            }
            else
            {
                if (selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                }
                selectedItemButton = null;
            }
            SetUnitProfileIncreases(selectedEquipment);
        }
        else if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
        {
            Equipment equipment = selectedEquipment;
            UpdateSkillInfo(equipment, false);
            if (selectedShieldIndex == _itemIndex)
            {
                selectedShieldIndex = -1;
            }
            else
            {
                selectedShieldIndex = _itemIndex;
            }
            if (equipedItemButton != _button.gameObject)
            {
                _button.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
                _button.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
                if (selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                }
                if (selectedItemButton != _button.gameObject)
                {
                    selectedItemButton = _button.gameObject;
                }
                else
                {
                    selectedItemButton = null;
                }
            }
            else
            {
                if (selectedItemButton != null)
                {
                    selectedItemButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
                    selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
                }
                selectedItemButton = null;
            }
            SetUnitProfileIncreases(selectedEquipment);
        }
        // Apply follows the pending pick alone: without one it gets a grey back, black text and a
        // disabled collider; with one, greenColor, white text and an enabled collider. A disabled
        // collider stops the button receiving NGUI clicks.
        if (selectedItemButton == null)
        {
            // Deactive the apply button
            GameObject gObjApply = panel_Right.transform.FindChild("Sprite_ApplyAndFilterBack").FindChild("Sprite_Apply").gameObject;
            gObjApply.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
            gObjApply.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
            gObjApply.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            GameObject gObjApply = panel_Right.transform.FindChild("Sprite_ApplyAndFilterBack").FindChild("Sprite_Apply").gameObject;
            gObjApply.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = greenColor;
            gObjApply.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
            gObjApply.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Fills the skill panel for one equipment: name, description with its parameters filled in,
    /// icon and, for masks, the level out of 10. The skill enum is chosen by equipment type
    /// (SkillMaskType, SkillShieldType or SkillWeaponType), and its enum name is the key for every
    /// localization lookup.
    /// </summary>
    private void UpdateSkillInfo(Equipment _equipment,bool showSkillLevel)
    {
        // For masks, a missing skill returns before the panel is touched, so whatever it showed
        // stays visible; the weapon and shield branches hide the panel in that case.
        if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
        {
            //mask info
            #region SKILLINFO

            if (_equipment.skill == null)
                return;

            SkillMaskType maskType = (SkillMaskType)_equipment.skill.cBaseSkill.subType;
            string skillName = player.localizationManager.GetSkillName(maskType.ToString());
            string skillLevel = _equipment.cEquipment.skillLevel.ToString();
            string skillDesc = player.localizationManager.GetSkillDesc(maskType.ToString());
            string skillSprite = player.localizationManager.GetSkillSpriteName(maskType.ToString());
            // GetSkillParameter returns comma-separated values for the skill at this level. Each
            // placeholder (p1), (p2) and so on in the description is replaced by the value at that
            // position: values 10,3 turn "Deals (p1) damage for (p2) turns" into "Deals 10 damage
            // for 3 turns". Placeholders with no matching value stay in the text, and Replace
            // changes every occurrence of a placeholder.
            string skillParameter = player.localizationManager.GetSkillParameter(maskType.ToString(), "Medium", _equipment.cEquipment.skillLevel);
            string[] parameters = skillParameter.Split(',');
            for (int i = 0; i < parameters.Length; i++)
            {
                string paramCode = "(p" + (i + 1) + ")";
                if(skillDesc.Contains(paramCode))
                {
                    skillDesc = skillDesc.Replace(paramCode, parameters[i]);
                }
            }
            Sprite_Skill_Info.SetActive(true);
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_LVL").gameObject.SetActive(showSkillLevel);
            // Only the mask branch writes the level text, as the skill level over 10; the other
            // branches only switch the level labels by showSkillLevel, which SetSelectedEquipment
            // passes as false for them.
            Sprite_Skill_Info.transform.FindChild("Label_LVL").GetComponent<UILabel>().text = skillLevel + " / 10";
            Sprite_Skill_Info.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
            Sprite_Skill_Info.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillSprite;

            #endregion SKILLINFO
        }
        if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
        {
            //shield info
            #region SKILLINFO
            if (_equipment.skill == null)
            {
                Sprite_Skill_Info.SetActive(false);
                return;
            }

            // The shield and weapon branches repeat the mask steps with their own skill enums;
            // each equipment matches at most one of the three type tests.
            SkillShieldType shieldType = (SkillShieldType)_equipment.skill.cBaseSkill.subType;
            string skillName = player.localizationManager.GetSkillName(shieldType.ToString());
            string skillDesc = player.localizationManager.GetSkillDesc(shieldType.ToString());
            string skillSprite = player.localizationManager.GetSkillSpriteName(shieldType.ToString());
            string skillParameter = player.localizationManager.GetSkillParameter(shieldType.ToString(), "Medium", _equipment.cEquipment.skillLevel);
            string[] parameters = skillParameter.Split(',');
            for (int i = 0; i < parameters.Length; i++)
            {
                string paramCode = "(p" + (i + 1) + ")";
                if (skillDesc.Contains(paramCode))
                {
                    skillDesc = skillDesc.Replace(paramCode, parameters[i]);
                }
            }
            
            Sprite_Skill_Info.SetActive(true);
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_LVL").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
            Sprite_Skill_Info.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillSprite;
            
            #endregion SKILLINFO

        }
        if (_equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
        {
            //weapon info
            #region SKILLINFO

            if (_equipment.skill == null)
            {
                Sprite_Skill_Info.SetActive(false);
                return;
            }

            SkillWeaponType weaponType = (SkillWeaponType)_equipment.skill.cBaseSkill.subType;
            string skillName = player.localizationManager.GetSkillName(weaponType.ToString());
            string skillDesc = player.localizationManager.GetSkillDesc(weaponType.ToString());
            string skillSprite = player.localizationManager.GetSkillSpriteName(weaponType.ToString());
            string skillParameter = player.localizationManager.GetSkillParameter(weaponType.ToString(), "Medium", _equipment.cEquipment.skillLevel);
            string[] parameters = skillParameter.Split(',');
            for (int i = 0; i < parameters.Length; i++)
            {
                string paramCode = "(p" + (i + 1) + ")";
                if (skillDesc.Contains(paramCode))
                {
                    skillDesc = skillDesc.Replace(paramCode, parameters[i]);
                }
            }

            Sprite_Skill_Info.SetActive(true);
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
            Sprite_Skill_Info.transform.FindChild("Label_LVL_Title").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_LVL").gameObject.SetActive(showSkillLevel);
            Sprite_Skill_Info.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
            Sprite_Skill_Info.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = skillSprite;
            
            #endregion SKILLINFO
            
        }
    }

    /// <summary>
    /// Cancels the pending pick. If one exists it is passed back through SetSelectedEquipment as if
    /// pressed again, which un-lights it and clears the pick, and which also redraws the skill
    /// panel and deltas for it. All three selected indexes are then forced to -1.
    /// </summary>
    private void resetSelectedItem()
    {
        if (selectedItemButton != null)
        {
            SetSelectedEquipment(selectedItemButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, selectedItemButton.transform, selectedItemButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment);
        }
        selectedItemButton = null;
        selectedMaskIndex = -1;
        selectedWeaponIndex = -1;
        selectedShieldIndex = -1;
    }

    /// <summary>
    /// Passes selectedUnit's ID, the selected equipment's ID and its type code to
    /// Player.SetUnitEquipment. It changes no local state or UI, an equipment of any other type
    /// sends nothing, and selectedEquipment and selectedUnit must both be set.
    /// </summary>
    public void SendUnitEquipmentsToServer()
    {
        Unit unit = selectedUnit;    
        Equipment equipment = null;
        if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
        {
			player.SetUnitEquipment (unit.cUnit.unitID, selectedEquipment.cEquipment.equipmentID, (int)EquipmentType.ET_MASK);
        }
        else if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
        {
            player.SetUnitEquipment(unit.cUnit.unitID, selectedEquipment.cEquipment.equipmentID, (int)EquipmentType.ET_WEAPON);
        }
        else if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
        {
			player.SetUnitEquipment (unit.cUnit.unitID, selectedEquipment.cEquipment.equipmentID, (int)EquipmentType.ET_SHIELD);
		}
    }

    /// <summary>
    /// Commits the pending pick to selectedUnit locally. For the pick's type it fills the unit's
    /// slot, moves the equipped look from equipedItemButton to the picked button in yellow, makes
    /// that button equipedItemButton, clears the pick and re-selects it through
    /// SetSelectedEquipment. It then plays a sound, refreshes other managers found by name, and
    /// finally redraws the profile and deltas. selectedItemButton and equipedItemButton must both
    /// be set.
    /// </summary>
    public void SetUnitEquipments()
    {
		Unit unit = selectedUnit;
		Equipment equipment = null;
		if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
		{
			equipment = selectedEquipment;
            // The cast needs the selected equipment to be a Mask object, or it throws
            // InvalidCastException; the weapon and shield paths cast the same way to Weapon and
            // Shield.
            unit.mask = (Mask)equipment;
            selectedMaskIndex = -1;
			selectedItemButton.transform.FindChild ("Sprite_New").gameObject.SetActive (false);
            selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(true);
            selectedItemButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;

            equipedItemButton.transform.FindChild ("Sprite_New").gameObject.SetActive (false);
            equipedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
            equipedItemButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
            equipedItemButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
            equipedItemButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
            equipedItemButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Selected").gameObject.SetActive(false);
            equipedItemButton.transform.FindChild("Sprite_Level").FindChild("Sprite_Selected").gameObject.SetActive(false);

            equipedMaskButton[unitIndex - 1] = selectedItemButton;
            equipedItemButton = selectedItemButton;
			selectedItemButton = null;

            // The new button is now equipedItemButton and no pick remains, so this call takes the
            // equipped path: it refreshes the skill panel, shows zero deltas and greys Apply.
            SetSelectedEquipment(equipedItemButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, equipment);
            



            var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    // The main menu is given the unit's race and a slot code, 0 here for masks and 1 in
		    // the weapon path.
		    mainMenu.EquipUnit ((RaceType)selectedUnit.cUnit.race, 0);

            player.GetSoundManager().PlaySound("Sound/Sfx/SE_44_MskChange.akb");

            //update all screens that has masks.
            GameObject.Find("FuseMaskMenu_Manager").GetComponent<FuseMaskMenu_Manager>().UpdateEquipedMasks();
            GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>().UpdateEquipedItems(equipment);

		}
		else if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
		{
			equipment = selectedEquipment;
			unit.weapon = (Weapon)equipment;
			selectedWeaponIndex = -1;
			selectedItemButton.transform.FindChild ("Sprite_Selected_Equiped_BAck").gameObject.SetActive (true);
            selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild ("Sprite_EquipedTextBack").gameObject.SetActive (true);
			equipedItemButton.transform.FindChild ("Sprite_Selected_Equiped_BAck").gameObject.SetActive (false);
			equipedItemButton.transform.FindChild ("Sprite_EquipedTextBack").gameObject.SetActive (false);
            equipedWeaponButton[unitIndex - 1] = selectedItemButton;
			equipedItemButton = selectedItemButton;
			selectedItemButton = null;
            SetSelectedEquipment(equipedItemButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, equipment);

            var mainMenu = GameObject.Find ("HomeMenu_Manager").GetComponent<MainMenu_Controller> ();
		    mainMenu.EquipUnit ((RaceType)selectedUnit.cUnit.race, 1);
                   
		    player.GetSoundManager().PlaySound("Sound/Sfx/SE_45_EquipChange.akb");

            // After a weapon change the whole weapon grid of that race is compared again with the
            // new weapon. Each arrow is set upright before the test because earlier builds may
            // have turned it. Example with a new attack of 40: a button with 35 shows a turned
            // arrow and 5, one with 50 an upright arrow and 10, the new weapon itself 0. A
            // category other than bow, axe or sword leaves weaponGrid null.
            GameObject weaponGrid = null;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_BOW)
                weaponGrid = equipmentScrollViews[0].transform.FindChild("Grid_Weapon").gameObject;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_AXE)
                weaponGrid = equipmentScrollViews[1].transform.FindChild("Grid_Weapon").gameObject;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_SWORD)
                weaponGrid = equipmentScrollViews[2].transform.FindChild("Grid_Weapon").gameObject;
            for (int i = 0; i < weaponGrid.transform.childCount; i++)
            {
                GameObject child = weaponGrid.transform.GetChild(i).gameObject;
                Equipment childEquipment = child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment;
                GameObject arrow = child.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
                arrow.SetActive(true);

                float parameterIncrease = childEquipment.cBaseEquipment.attack - unit.weapon.cBaseEquipment.attack;
                arrow.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                if (childEquipment.cBaseEquipment.attack < unit.weapon.cBaseEquipment.attack) 
                {
                    arrow.transform.eulerAngles = new Vector3(0f, 0f, 180f);
                    parameterIncrease *= -1;                    
                }
                child.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Label_Increase").gameObject.GetComponent<UILabel>().text = parameterIncrease.ToString();
            }
            

            //update all screens that has weapon.
            GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>().UpdateEquipedItems(equipment);
        }
		else if (selectedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
		{
			equipment = selectedEquipment;
			unit.shield = (Shield)equipment;
			selectedShieldIndex = -1;
			selectedItemButton.transform.FindChild ("Sprite_Selected_Equiped_BAck").gameObject.SetActive (true);
            selectedItemButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.yellow;
            selectedItemButton.transform.FindChild ("Sprite_EquipedTextBack").gameObject.SetActive (true);
			equipedItemButton.transform.FindChild ("Sprite_Selected_Equiped_BAck").gameObject.SetActive (false);
			equipedItemButton.transform.FindChild ("Sprite_EquipedTextBack").gameObject.SetActive (false);
            equipedShieldWeapon[unitIndex - 1] = selectedItemButton;
			equipedItemButton = selectedItemButton;
			selectedItemButton = null;
            SetSelectedEquipment(equipedItemButton.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipmentIndex, equipedItemButton.transform, equipment);

            player.GetSoundManager().PlaySound("Sound/Sfx/SE_45_EquipChange.akb");

            // The same comparison for shields, by defence against the unit's new shield; gauntlet
            // maps to slot 0, big shield to 1, round shield to 2.
            GameObject shieldGrid = null;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_GAUNTLET)
                shieldGrid = equipmentScrollViews[0].transform.FindChild("Grid_Shield").gameObject;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_BIGSHIELD)
                shieldGrid = equipmentScrollViews[1].transform.FindChild("Grid_Shield").gameObject;
            if (equipment.cBaseEquipment.category == EquipmentCategory.EC_ROUNDSHIELD)
                shieldGrid = equipmentScrollViews[2].transform.FindChild("Grid_Shield").gameObject;
            for (int i = 0; i < shieldGrid.transform.childCount; i++)
            {

                GameObject child = shieldGrid.transform.GetChild(i).gameObject;
                Equipment childEquipment = child.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment;
                GameObject arrow = child.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Sprite_IncreaseArrow").gameObject;
                arrow.SetActive(true);

                float parameterIncrease = childEquipment.cBaseEquipment.defence - unit.shield.cBaseEquipment.defence;
                arrow.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                if (childEquipment.cBaseEquipment.defence < unit.shield.cBaseEquipment.defence)
                {
                    arrow.transform.eulerAngles = new Vector3(0f, 0f, 180f);
                    parameterIncrease *= -1;
                }
                child.transform.FindChild("Sprite_ParameterIncreaseBack").FindChild("Label_Increase").gameObject.GetComponent<UILabel>().text = parameterIncrease.ToString();
            }

            GameObject.Find("ListAndSell_Manager").GetComponent<ListAndSell_Manager>().UpdateEquipedItems(equipment);
        }
		// The profile totals now include the new item, and the deltas compare it with itself, so
		// they read zero.
		SetUnitProfile(selectedUnit);
		SetUnitProfileIncreases(equipment);
	}

    /// <summary>
    /// Writes the unit's stat labels. Health comes from the mask alone; attack, crit attack and
    /// speed add the mask's item values to the weapon's base values, while defence, crit defence
    /// and faith add the shield's. Values show two decimals, and all but health, attack and speed
    /// end with a percent sign. The unit must have a mask, a weapon and a shield.
    /// </summary>
    private void SetUnitProfile(Unit _unit)
    {
        int levelLimit = 0;
        // The level cap follows mask rarity: 1 gives 20, 2 gives 40, 3 gives 60 and any other
        // value 0, so a level 15 mask of rarity 2 shows 15/40.
        if (_unit.mask.cBaseEquipment.rarity == 1)
        {
            levelLimit = 20;
        }
        else if (_unit.mask.cBaseEquipment.rarity == 2)
        {
            levelLimit = 40;
        }
        else if (_unit.mask.cBaseEquipment.rarity == 3)
        {
            levelLimit = 60;
        }
        
        string hp = _unit.mask.cEquipment.health.ToString("F2");
        // Example: mask attack 12.5 and weapon base attack 30 print as 42.50.
        string attack = (_unit.mask.cEquipment.attack + _unit.weapon.cBaseEquipment.attack).ToString("F2");
        string defence = (_unit.mask.cEquipment.defence + _unit.shield.cBaseEquipment.defence).ToString("F2") + "%";
        string critAtk = (_unit.mask.cEquipment.critAtk + _unit.weapon.cBaseEquipment.critAtk).ToString("F2") + "%";
        string critDef = (_unit.mask.cEquipment.critDef + _unit.shield.cBaseEquipment.critDef).ToString("F2") + "%";
        string faith = (_unit.mask.cEquipment.faith + _unit.shield.cBaseEquipment.faith).ToString("F2") + "%";
        string speed = (_unit.mask.cEquipment.speed + _unit.weapon.cBaseEquipment.speed).ToString("F2");
        label_ProfileLevel.GetComponent<UILabel>().text = _unit.mask.cEquipment.level + "/" + levelLimit;
        label_ProfileHP.GetComponent<UILabel>().text = hp;
        label_ProfileAttack.GetComponent<UILabel>().text = attack;
        label_ProfileDefence.GetComponent<UILabel>().text = defence;
        label_ProfileCritAtkRate.GetComponent<UILabel>().text = critAtk;
        label_ProfileCrifDefRate.GetComponent<UILabel>().text = critDef;
        label_ProfileFaith.GetComponent<UILabel>().text = faith;
        label_ProfileSpeed.GetComponent<UILabel>().text = speed;
    }

    /// <summary>
    /// Shows, next to each profile stat, how the given equipment differs from selectedUnit's
    /// equipped item of the same type. Each difference is equipped minus candidate: below 0 means
    /// the candidate is higher, shown by a green arrow at identity rotation; above 0 gives a red
    /// arrow with the other rotation; exactly 0 hides the arrow. The label shows the absolute value
    /// with two decimals. The type is read from cEquipment here, while most other methods read
    /// cBaseEquipment.
    /// </summary>
    private void SetUnitProfileIncreases(Equipment _equipment)
    {
        if (_equipment.cEquipment.equipmentType == (int)EquipmentType.ET_MASK)
        {
            // Masks are compared on their per-item cEquipment values, the same values
            // SetUnitProfile shows. Example: equipped health 100 against a candidate with 120
            // gives -20, a green arrow and 20.00; a candidate with 90 gives 10, a red arrow and
            // 10.00.
            float parameterIncreaseHP = selectedUnit.mask.cEquipment.health - _equipment.cEquipment.health;
            float parameterIncreaseATK = selectedUnit.mask.cEquipment.attack - _equipment.cEquipment.attack;
            float parameterIncreaseDEF = selectedUnit.mask.cEquipment.defence - _equipment.cEquipment.defence;
            float parameterIncreaseCRITATK = selectedUnit.mask.cEquipment.critAtk - _equipment.cEquipment.critAtk;
            float parameterIncreaseCRITDEF = selectedUnit.mask.cEquipment.critDef - _equipment.cEquipment.critDef;
            float parameterIncreaseFAITH = selectedUnit.mask.cEquipment.faith - _equipment.cEquipment.faith;
            float parameterIncreaseSPEED = selectedUnit.mask.cEquipment.speed - _equipment.cEquipment.speed;

            if (parameterIncreaseHP < 0)
            {
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseHP *= -1;
            }
            else if (parameterIncreaseHP > 0)
            {
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseHP == 0)
            {
                label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseATK < 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseATK *= -1;
            }
            else if (parameterIncreaseATK > 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseATK == 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseDEF < 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseDEF *= -1;
            }
            else if (parameterIncreaseDEF > 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseDEF == 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseCRITATK < 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseCRITATK *= -1;
            }
            else if (parameterIncreaseCRITATK > 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseCRITATK == 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }

            if (parameterIncreaseCRITDEF < 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseCRITDEF *= -1;
            }
            else if (parameterIncreaseCRITDEF > 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseCRITDEF == 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }

            if (parameterIncreaseFAITH < 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseFAITH *= -1;
            }
            else if (parameterIncreaseFAITH > 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseFAITH == 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }

            if (parameterIncreaseSPEED < 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseSPEED *= -1;
            }
            else if (parameterIncreaseSPEED > 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseSPEED == 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            string increaseHP = parameterIncreaseHP.ToString("F2");
            string increaseATK = parameterIncreaseATK.ToString("F2");
            string increaseDEF = parameterIncreaseDEF.ToString("F2") + "%";
            string increaseCRITATK = parameterIncreaseCRITATK.ToString("F2") + "%";
            string increaseCRITDEF = parameterIncreaseCRITDEF.ToString("F2") + "%";
            string increaseFAITH = parameterIncreaseFAITH.ToString("F2") + "%";
            string increaseSPEED = parameterIncreaseSPEED.ToString("F2");

            label_ProfileHP_Incresase.GetComponent<UILabel>().text = increaseHP;
            label_ProfileAttack_Incresase.GetComponent<UILabel>().text = increaseATK;
            label_ProfileDefence_Incresase.GetComponent<UILabel>().text = increaseDEF;
            label_ProfileCritAtkRate_Incresase.GetComponent<UILabel>().text = increaseCRITATK;
            label_ProfileCrifDefRate_Incresase.GetComponent<UILabel>().text = increaseCRITDEF;
            label_ProfileFaith_Incresase.GetComponent<UILabel>().text = increaseFAITH;
            label_ProfileSpeed_Incresase.GetComponent<UILabel>().text = increaseSPEED;
        }
        if (_equipment.cEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
        {

            // Weapons are compared on base attack, crit attack and speed only; the health,
            // defence, crit defence and faith deltas are then set to 0 with hidden arrows, so
            // values from an earlier mask or shield comparison do not remain.
            float parameterIncreaseATK = selectedUnit.weapon.cBaseEquipment.attack - _equipment.cBaseEquipment.attack;
            float parameterIncreaseCRITATK = selectedUnit.weapon.cBaseEquipment.critAtk - _equipment.cBaseEquipment.critAtk;
            float parameterIncreaseSPEED = selectedUnit.weapon.cBaseEquipment.speed - _equipment.cBaseEquipment.speed;

            if (parameterIncreaseATK < 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseATK *= -1;
            }
            else if (parameterIncreaseATK > 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseATK == 0)
            {
                label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseCRITATK < 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseCRITATK *= -1;
            }
            else if (parameterIncreaseCRITATK > 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseCRITATK == 0)
            {
                label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseSPEED < 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseSPEED *= -1;
            }
            else if (parameterIncreaseSPEED > 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseSPEED == 0)
            {
                label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            string increaseATK = parameterIncreaseATK.ToString("F2");
            string increaseCRITATK = parameterIncreaseCRITATK.ToString("F2") + "%";
            string increaseSPEED = parameterIncreaseSPEED.ToString("F2");

            label_ProfileAttack_Incresase.GetComponent<UILabel>().text = increaseATK;
            label_ProfileCritAtkRate_Incresase.GetComponent<UILabel>().text = increaseCRITATK;
            label_ProfileSpeed_Incresase.GetComponent<UILabel>().text = increaseSPEED;

            label_ProfileHP_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileDefence_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileCrifDefRate_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileFaith_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);

        }
        if(_equipment.cEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
        {
            
            // Shields are compared on base defence, crit defence and faith; attack, crit attack,
            // speed and health are then reset to 0 with hidden arrows.
            float parameterIncreaseDEF = selectedUnit.shield.cBaseEquipment.defence - _equipment.cBaseEquipment.defence;
            float parameterIncreaseCRITDEF = selectedUnit.shield.cBaseEquipment.critDef - _equipment.cBaseEquipment.critDef;
            float parameterIncreaseFAITH = selectedUnit.shield.cBaseEquipment.faith - _equipment.cBaseEquipment.faith;


            if (parameterIncreaseDEF < 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseDEF *= -1;
            }
            else if (parameterIncreaseDEF > 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseDEF == 0)
            {
                label_ProfileDefence_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            if (parameterIncreaseCRITDEF < 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseCRITDEF *= -1;
            }
            else if (parameterIncreaseCRITDEF > 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseCRITDEF == 0)
            {
                label_ProfileCrifDefRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }

            if (parameterIncreaseFAITH < 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(0f, 0f, 0f, 1f);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.green;
                parameterIncreaseFAITH *= -1;
            }
            else if (parameterIncreaseFAITH > 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(true);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").localRotation = new Quaternion(180f, 0f, 0f, 1f);
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").GetComponent<UISprite>().color = Color.red;
            }
            else if (parameterIncreaseFAITH == 0)
            {
                label_ProfileFaith_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            }


            string increaseDEF = parameterIncreaseDEF.ToString("F2") + "%";
            string increaseCRITDEF = parameterIncreaseCRITDEF.ToString("F2") + "%";
            string increaseFAITH = parameterIncreaseFAITH.ToString("F2") + "%";

            label_ProfileDefence_Incresase.GetComponent<UILabel>().text = increaseDEF;
            label_ProfileCrifDefRate_Incresase.GetComponent<UILabel>().text = increaseCRITDEF;
            label_ProfileFaith_Incresase.GetComponent<UILabel>().text = increaseFAITH;

            label_ProfileAttack_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileCritAtkRate_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileSpeed_Incresase.GetComponent<UILabel>().text = "0";

            label_ProfileHP_Incresase.GetComponent<UILabel>().text = "0";
            label_ProfileAttack_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileCritAtkRate_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileSpeed_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
            label_ProfileHP_Incresase.transform.FindChild("Sprite_Arrow").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the unit of the race the main menu currently shows the team leader: it sends the
    /// request through the Player, records the leader locally, then refreshes the name label so the
    /// leader sprite appears. The local update comes before SetUnitName because that method
    /// compares against the stored leader.
    /// </summary>
    public void MakeLeader()
    {
        GameObject manager = GameObject.Find("HomeMenu_Manager");
        RaceType race = manager.GetComponent<MainMenu_Controller>().currentRace;
        Unit unit = player.GetTeamUnit(race);
        player.RequestSetLeader(unit.cUnit.unitID);
        player.SetLeaderUnit(unit.cUnit.unitID);
        SetUnitName(race);
    }

    /// <summary>
    /// Refreshes the level label on the mask button that holds updatedEquipment, then deletes
    /// removedEquipment's button and removes it from the player's list, in that order. Only the
    /// mask grids are searched for updatedEquipment, and a category other than the three mask races
    /// leaves grid null.
    /// </summary>
    public void UpdateEquipmentSkillLevel(Equipment updatedEquipment, Equipment removedEquipment)
    {
        GameObject grid = null;
        if (updatedEquipment.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
            grid = equipmentScrollViews[2].transform.FindChild("Grid_Mask").gameObject;
        else if (updatedEquipment.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
            grid = equipmentScrollViews[1].transform.FindChild("Grid_Mask").gameObject;
        else if (updatedEquipment.cBaseEquipment.category == EquipmentCategory.EC_ELF)
            grid = equipmentScrollViews[0].transform.FindChild("Grid_Mask").gameObject;

        for (int i = 0; i < grid.transform.childCount; i++ )
        {
            GameObject button = grid.transform.GetChild(i).gameObject;
            if (button.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment == updatedEquipment)
            {
                button.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = updatedEquipment.cEquipment.level.ToString();
            }
        }

        UpdateSoldEquipments(removedEquipment);
        player.RemoveEquipment(removedEquipment.cEquipment.equipmentID);
    }

    /// <summary>
    /// Deletes the button of one equipment from the grid its category maps to, using the same
    /// category-to-slot mapping as UpdateEquipmentScrollView, and lays that grid out again.
    /// </summary>
    public void UpdateSoldEquipments(Equipment soldEquipment)
    {
        GameObject grid = null;
        GameObject buttonToDestroy = null;

        if(soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
            grid = equipmentScrollViews[2].transform.FindChild("Grid_Mask").gameObject;
        else if(soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_SWORD)
            grid = equipmentScrollViews[2].transform.FindChild("Grid_Weapon").gameObject;
        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_ROUNDSHIELD)
            grid = equipmentScrollViews[2].transform.FindChild("Grid_Shield").gameObject;

        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
            grid = equipmentScrollViews[1].transform.FindChild("Grid_Mask").gameObject;
        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_AXE)
            grid = equipmentScrollViews[1].transform.FindChild("Grid_Weapon").gameObject;
        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_BIGSHIELD)
            grid = equipmentScrollViews[1].transform.FindChild("Grid_Shield").gameObject;

        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_ELF)
            grid = equipmentScrollViews[0].transform.FindChild("Grid_Mask").gameObject;
        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_BOW)
            grid = equipmentScrollViews[0].transform.FindChild("Grid_Weapon").gameObject;
        else if (soldEquipment.cBaseEquipment.category == EquipmentCategory.EC_GAUNTLET)
            grid = equipmentScrollViews[0].transform.FindChild("Grid_Shield").gameObject;

        for (int i = 0; i < grid.transform.childCount; i++)
        {
            GameObject button = grid.transform.GetChild(i).gameObject;
            if (button.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment == soldEquipment)
            {
                buttonToDestroy = button;
                if (buttonToDestroy != null)
                {
                    // The button is moved under UI Root before Destroy, because Destroy only
                    // removes it at the end of the frame; leaving the grid first means the
                    // Reposition below already lays the grid out without it.
                    buttonToDestroy.transform.parent = GameObject.Find("UI Root").transform;
                    Destroy(buttonToDestroy);
                }
            }
			// Reposition runs once for every child the loop visits, not only after a removal.
			grid.GetComponent<UIGrid>().Reposition();
		}


    }

    /// <summary>
    /// Ticks the chosen filter and clears the other two in its group: rarity, element and level are
    /// mask filters 1 to 3; attack power, crit attack and speed weapon filters 1 to 3; defence
    /// power, crit defence and faith shield filters 1 to 3. Other filter types change nothing.
    /// </summary>
    public void SelectFilter(FilterTypes filterType)
    {
        if (filterType == FilterTypes.FT_Rarity || filterType == FilterTypes.FT_Element || filterType == FilterTypes.FT_Level)
        {
            equipmentFilters[0].transform.FindChild("Mask_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[0].transform.FindChild("Mask_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[0].transform.FindChild("Mask_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);

            if (filterType == FilterTypes.FT_Rarity)
                equipmentFilters[0].transform.FindChild("Mask_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_Element)
                equipmentFilters[0].transform.FindChild("Mask_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_Level)
                equipmentFilters[0].transform.FindChild("Mask_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
        }
        else if (filterType == FilterTypes.FT_AtkPower || filterType == FilterTypes.FT_CritAtk || filterType == FilterTypes.FT_Speed)
        {
            equipmentFilters[1].transform.FindChild("Weapon_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[1].transform.FindChild("Weapon_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[1].transform.FindChild("Weapon_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);

            if (filterType == FilterTypes.FT_AtkPower)
                equipmentFilters[1].transform.FindChild("Weapon_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_CritAtk)
                equipmentFilters[1].transform.FindChild("Weapon_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_Speed)
                equipmentFilters[1].transform.FindChild("Weapon_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
        }
        else if (filterType == FilterTypes.FT_DefPower || filterType == FilterTypes.FT_CritDef || filterType == FilterTypes.FT_Faith)
        {
            equipmentFilters[2].transform.FindChild("Shield_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[2].transform.FindChild("Shield_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
            equipmentFilters[2].transform.FindChild("Shield_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);

            if (filterType == FilterTypes.FT_DefPower)
                equipmentFilters[2].transform.FindChild("Shield_Filter_1").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_CritDef)
                equipmentFilters[2].transform.FindChild("Shield_Filter_2").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
            else if (filterType == FilterTypes.FT_Faith)
                equipmentFilters[2].transform.FindChild("Shield_Filter_3").transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reorders the buttons of activeGrid by the chosen filter. It copies the grid's children into
    /// equipmentList, sorts the list by comparing each position with every later one and swapping
    /// when they are out of order, then gives each button activeGrid as its parent again in sorted
    /// order, repositioning after each, and empties the list.
    /// </summary>
    public void FilterEquipmentGrids(FilterTypes filterType)
    {
        SelectFilter(filterType);

        Equipment tempEquipment = null;
        Equipment comparingEquipment = null;

        // Children are collected in their current hierarchy order, and the grid is laid out once
        // before the sort begins.
        for (int j = 0; j < activeGrid.transform.childCount; j++)
        {
             equipmentList.Add(activeGrid.transform.GetChild(j).gameObject);
        }
        activeGrid.GetComponent<UIGrid>().Reposition();	    

        // Worked example for rarity with values 3, 1, 2: position 0 against 1 swaps to 1, 3, 2;
        // position 0 against 2 keeps; position 1 against 2 swaps, giving 1, 2, 3. Rarity, element
        // and the stat filters end in ascending order, level in descending order.
        for (int i = 0; i < equipmentList.Count - 1; i++)
        {

            for (int j = i + 1; j < equipmentList.Count; j++)
            {
                tempEquipment = ((GameObject)equipmentList[i]).transform.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment;
                comparingEquipment = ((GameObject)equipmentList[j]).transform.GetComponent<EquipPartyMenu_Buttons_Pressed>().equipment;


                //it checks the rarity
                if (filterType == FilterTypes.FT_Rarity)
                {
                    if (tempEquipment.cBaseEquipment.rarity > comparingEquipment.cBaseEquipment.rarity)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                //it checks the elements
                else if (filterType == FilterTypes.FT_Element)
                {
                    if (tempEquipment.cBaseEquipment.element > comparingEquipment.cBaseEquipment.element)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                //it checks the level of the mask , the higer first
                else if (filterType == FilterTypes.FT_Level)
                {
                    if (tempEquipment.cEquipment.level < comparingEquipment.cEquipment.level)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_AtkPower)
                {
                    // The stat filters compare values truncated to int, so attack 10.2 and 10.9
                    // count as equal and are not swapped.
                    if ((int)tempEquipment.cBaseEquipment.attack > (int)comparingEquipment.cBaseEquipment.attack)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_CritAtk)
                {
                    if ((int)tempEquipment.cBaseEquipment.critAtk > (int)comparingEquipment.cBaseEquipment.critAtk)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_Speed)
                {
                    if ((int)tempEquipment.cBaseEquipment.speed > (int)comparingEquipment.cBaseEquipment.speed)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_DefPower)
                {
                    if ((int)tempEquipment.cBaseEquipment.defence > (int)comparingEquipment.cBaseEquipment.defence)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_CritDef)
                {
                    if ((int)tempEquipment.cBaseEquipment.critDef > (int)comparingEquipment.cBaseEquipment.critDef)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
                else if (filterType == FilterTypes.FT_Faith)
                {
                    if ((int)tempEquipment.cBaseEquipment.faith > (int)comparingEquipment.cBaseEquipment.faith)
                    {
                        GameObject temp = (GameObject)equipmentList[i];
                        equipmentList[i] = equipmentList[j];
                        equipmentList[j] = temp;
                        temp = null;
                    }
                }
            }
        }

        // Each button is given activeGrid as parent again in sorted order and the grid is
        // repositioned; clearing the list afterwards lets the next call start from an empty list.
        for (int j = 0; j < equipmentList.Count; j++)
        {
            ((GameObject)equipmentList[j]).transform.parent = activeGrid.transform;
            activeGrid.GetComponent<UIGrid>().Reposition();
        }
        equipmentList.Clear();
    }

}
