/*
 * Runs the mask-fusing screen. It fills a grid with the player's masks that have a skill, lets the
 * player pick a source mask and an ingredient mask, prices the fuse and asks for confirmation. It
 * then sends the compose request and plays back a list of "success" or "fail" results on a level
 * bar before showing a summary and resetting. Picking a grid button makes two copies of it: one
 * goes in the static slot and one in the tween container that the playback animates. The grid
 * button itself is kept in selected_SourceMaskButton or selected_IngrediantMaskButton, and nearly
 * every later step reads those two fields. The playback is a chain of coroutines started by name
 * that hand off through FuseProccessManager and share fuseProccessCount, currentLevel and
 * fuseStartLevel; SkipFuseProcess cuts the chain with StopAllCoroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FuseMaskMenu_Manager : MonoBehaviour {
	
	/// <summary>
	/// The fuse button's collider and colours are always switched together: enabled with greenColor
	/// and white text, or disabled with gray and black. UpdateFuseButton and the last block of
	/// SetSelectedMask decide which.
	/// </summary>
	public GameObject button_Fuse;
	public GameObject panel_Black;
	public GameObject panel_HomeMenu;
	public GameObject panel_FuseMaskMenu;
	public GameObject scene3D;
	public GameObject panel_LevelAndEnergyBar;
	public GameObject panel_FuseProcess;

	/// <summary>
	/// Shows fuseCost; UpdateFuseButton resets it to "0" before pricing, so it reads 0 whenever a
	/// slot is empty.
	/// </summary>
	public GameObject label_FuseCost;
	/// <summary>
	/// The success and failure labels are switched on per playback step and faded out by a
	/// TweenAlpha; ResetFuseMask hides them again.
	/// </summary>
	public GameObject label_Success;
	public GameObject label_Failed;
	public GameObject Button_ResetToBack;
	public GameObject fuseMaskFilter;
	public GameObject button_BackToHome;
	public GameObject button_BackToFuseTop;
	public GameObject container_FuseConfirm;
	public GameObject container_FuseScrollVeiew;
	public GameObject fuseMaskBar;
	/// <summary>
	/// The skip button is visible only while results are playing, from ProceedTFuseMaskProcess
	/// until FinishFuseProccess.
	/// </summary>
	public GameObject button_Skip;
	public GameObject buttonReset;

	//------PANEL FUSE MASK
	
	GameObject selectedSourceButton;
	/// <summary>
	/// The two plain fields are display copies parented into the static slot sprites; the _Fuse
	/// pair are copies in the tween containers that move during the fuse. Each Remove*Mask destroys
	/// both copies of its side together.
	/// </summary>
	GameObject selectedIngredianButton;
	GameObject selectedSourceButton_Fuse;
	GameObject selectedIngredianButton_Fuse;
	
	/// <summary>
	/// These are the grid buttons themselves, and null means that side is empty. The first pick
	/// always fills the source side, so an ingredient can be set without a source only after its
	/// source is removed.
	/// </summary>
	GameObject selected_SourceMaskButton;
	GameObject selected_IngrediantMaskButton;
	
	/// <summary>
	/// SetCreateMaskFilter shows the Sprite_Filter_Checked child of exactly one of these four,
	/// matching filterIndex 1 to 4.
	/// </summary>
	public GameObject filterMaskList1;
	public GameObject filterMaskList2;
	public GameObject filterMaskList3;
	public GameObject filterMaskList4;
	
	/// <summary>
	/// Written by UpdateFuseCost and reset to 0 by UpdateFuseButton. A value of 0 always keeps the
	/// fuse button disabled.
	/// </summary>
	int fuseCost = 0;
	/// <summary>
	/// Source skill level at the moment the source is picked; only the source branch of
	/// SetSelectedMask sets it. The level bar and the summary chances are anchored on it.
	/// </summary>
	int fuseStartLevel = 0;
	/// <summary>
	/// Skill level during playback: raised once per success by FuseSuccess and recomputed from the
	/// results by FinishFuseProccess.
	/// </summary>
	int currentLevel = 0;
	/// <summary>
	/// Start overwrites this with the fuse button's colour from the scene.
	/// </summary>
	public Color greenColor;
	public GameObject fuseArrow;
	
	public GameObject container_SourceMask;
	public GameObject container_IngrediantMask;
	/// <summary>
	/// Tween containers hold the animated copies. ProceedTFuseMaskProcess moves them in while the
	/// static containers are hidden, and the source one's skill panel is rewritten at each level
	/// gained.
	/// </summary>
	public GameObject container_SourceMask_Tween;
	public GameObject container_IngrediantMask_Tween;
	public GameObject grid_MaskList;
	public GameObject rightBackground;
	public GameObject rightTitle;
	/// <summary>
	/// Has a "Labels" child with one label per result; it needs at least as many children as the
	/// result list has entries.
	/// </summary>
	public GameObject fuseSummary;

	/// <summary>
	/// Index of the result being played; it starts at -1 so the first FuseProccessManager call
	/// moves it to 0.
	/// </summary>
	int fuseProccessCount = 0;
	/// <summary>
	/// Bar segments where item k stands for skill level k+1; each has a "Sprite" fill and a
	/// "Sprite_Highlight". With a start level of 3, items 0 to 2 are drawn full and the first
	/// attempt animates item 3.
	/// </summary>
	public GameObject[] fuseMaskLevelItems;

	GARNOREN.MotM.Player player;

	//----------------------------------------- FILTERS
	int filterIndex = 1;

	/// <summary>
	/// Results handed to ProceedTFuseMaskProcess; each entry is compared through ToString against
	/// "success" and "fail".
	/// </summary>
	ArrayList fuseProccessList = new ArrayList();

	Vector3 initialSourceMaskContainerPos = Vector3.zero;
	Vector3 initialIngredientMaskContainerPos = Vector3.zero;

	/// <summary>
	/// Success chance in percent. The row is rarity minus 1 (rarities 1 to 3) and the column is the
	/// source skill level minus 1 at the start of an attempt (levels 1 to 9). For example, a rarity
	/// 2 mask going from level 6 to 7 reads row 1, column 5, which is 70.
	/// </summary>
	public int[,] fuseSuccessPercentages = new int[,]
	{
		{100, 100, 100, 100, 100, 100, 100, 100, 100},
		{100, 100, 100, 100, 85, 70, 55, 40, 25},
		{90, 80, 70, 60, 50, 40, 30, 20, 10}
	};

	/// <summary>
	/// Scratch list that UpdateMaskGrid rebuilds from the grid's children before each sort.
	/// </summary>
	ArrayList maskList = new ArrayList();

	void Start () 
	{
		// InitFuseMask and most methods go through this reference, so it is fetched first.
		player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		InitFuseMask();
		// InitFuseMask never touches the fuse button, so this reads the colour as laid out in the
		// scene. UpdateFuseButton and SetSelectedMask restore that colour whenever they enable the
		// button.
		greenColor = button_Fuse.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color;
		initialSourceMaskContainerPos = container_SourceMask.transform.localPosition;
		initialIngredientMaskContainerPos = container_IngrediantMask.transform.localPosition;
	}

	void Update ()
	{

	}

	public void FusePanel_Pressed()
	{
		UpdateFuseButton();
	}

	/// <summary>
	/// Starts from the disabled look and turns the button on only if every check passes, so any
	/// failed check leaves it gray. A slot counts as filled when its slot sprite has a child, which
	/// is where SetSelectedMask parents the display copies.
	/// </summary>
	public void UpdateFuseButton()
	{
		button_Fuse.transform.GetComponent<BoxCollider>().enabled = false;
		button_Fuse.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
		button_Fuse.transform.FindChild("Label_FuseText").GetComponent<UILabel>().color = Color.black;
		
		int hasSourceMask = container_SourceMask.transform.FindChild("Sprite_MaskSlotSource").childCount;
		int hasIngredientMask = container_IngrediantMask.transform.FindChild("Sprite_MaskSlotIngredient").childCount;

		label_FuseCost.GetComponent<UILabel>().text = "0";
		fuseCost = 0;
		// UpdateFuseCost reads both selected grid buttons, so it runs only when both slots hold a
		// copy.
		if (hasSourceMask>0 && hasIngredientMask>0)
		{
			UpdateFuseCost();
			// A cost of 0, which comes from an ingredient at skill level 0, keeps the button off
			// even though any balance covers it.
			if (player.GetSoftCurrency() >= fuseCost && fuseCost != 0)
			{
				button_Fuse.transform.GetComponent<BoxCollider>().enabled = true;
				button_Fuse.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = this.greenColor;
				button_Fuse.transform.FindChild("Label_FuseText").GetComponent<UILabel>().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Needs both selected_SourceMaskButton and selected_IngrediantMaskButton to be set. It works
	/// from skill levels, not the equipment level printed on the buttons.
	/// </summary>
	void UpdateFuseCost ()
	{
		int sourceLevel = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cEquipment.skillLevel;
		int ingredientLevel = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cEquipment.skillLevel;
		
		// For example, source skill 3 and ingredient skill 2 give 2 × (120 + 100 × 2) = 640, and
		// source 1 with ingredient 1 gives 120.
		fuseCost =  ingredientLevel * (120 + 100 * (sourceLevel - 1));
		label_FuseCost.GetComponent<UILabel>().text = fuseCost.ToString();
	}

	/// <summary>
	/// Rebuilds the grid from the player's equipment list with one button per mask that carries a
	/// skill, then hides both skill info panels. EnableFuseMaskPanel clears both selections before
	/// calling this, so no selection field keeps pointing at a button from the old grid.
	/// </summary>
	void InitFuseMask ()
	{
		ArrayList equipments	= player.GetEquipments();
		// Clear current grid list
		foreach (Transform t in grid_MaskList.transform) 
		{
			// Destroy takes effect at the end of the frame, so the old buttons are still children
			// of the grid until then.
			Destroy(t.gameObject);
		}

		for (int i = 0; i < equipments.Count; i++)
		{
			Equipment equipment = (Equipment) equipments[i];
			//IGNORE CUTE MASKS
			if (equipment.cEquipment.equipmentType == (int)EquipmentType.ET_EXTRA)
			{
				continue;
			}
			//ENABLE ONLY MASKS
			if ( equipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK ) 
			{
				// Masks without a skill are left out; ShowButtonsOnlyHaveSelectedSkillItems and
				// SetSelectedMask read skill on every grid button they handle.
				if (equipment.skill == null)
				{
					continue;
				}
				GameObject button = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);

				RenderToTexture rtt = button.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
				rtt.SetBaseEquipment(equipment.cBaseEquipment);
				button.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
				
				// This is the position in the player's full equipment list, not in the grid,
				// because skipped entries still advance i.
				button.GetComponent<FuseMaskMenu_Buttons_Pressed>().equipmentIndex = i;
				button.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment = equipment;
				// Set Name
				button.transform.FindChild ("Label_EquipmentName").GetComponent<UILabel>().text =  player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
				// Set Checkmark
				button.transform.FindChild ("Sprite_CheckMark").gameObject.SetActive(false);

				//etc.
				button.transform.parent = grid_MaskList.transform;
				button.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				
				//skills
				string spriteName = string.Empty;
				// A skill of SkillMaskType.None leaves the icon's sprite name empty.
				if (equipment.skill.subType!=(int)SkillMaskType.None)
				{
					spriteName = player.localizationManager.GetSkillSpriteName(((SkillMaskType)equipment.skill.subType).ToString());
				}
				
				
				button.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;
				
				
				// Set MaskLevel
				button.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = equipment.cEquipment.level.ToString();
				
				// If Already Equipped - Show The Equipped Marks
				if (equipment == player.GetTeamUnit(0).mask || equipment == player.GetTeamUnit(1).mask || equipment ==  player.GetTeamUnit(2).mask)
				{
					//we don't need this items for the selection menu
					button.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					
					// A mask worn by any of team units 0 to 2 shows the equipped overlays.
					// ShowButtonsOnlyHaveSelectedSkillItems later blocks such masks from becoming
					// the ingredient.
					button.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
					button.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
					button.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
					button.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
				}
				
				// Set MaskElement
				button.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
				// Set MaskRarity
				button.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);
				
				// Close the render to texture preview
				GameObject.Find("RenderToTextureManager").GetComponent<RenderToTextureManager>().CloseRenderToTextureUI(equipment.cBaseEquipment);
				 
			}
			// This sits inside the loop, so the grid is laid out again after every entry that is
			// not skipped by continue, including entries that are not masks.
			grid_MaskList.GetComponent<UIGrid>().Reposition();
		}

		// Both skill panels start hidden. SetSelectedMask shows a side's panel when that side is
		// filled, and the Remove*Mask methods hide it again.
		GameObject skillPanel_SOURCE = container_SourceMask.transform.FindChild("Sprite_SkillInfo").gameObject;
		
		skillPanel_SOURCE.transform.FindChild("Sprite_Skill").gameObject.SetActive(false);
		skillPanel_SOURCE.transform.FindChild("Label_SkillName").gameObject.SetActive(false);
		skillPanel_SOURCE.transform.FindChild("LabelLevelText").gameObject.SetActive(false);
		skillPanel_SOURCE.transform.FindChild("Label_SkillLevel").gameObject.SetActive(false);
		skillPanel_SOURCE.transform.FindChild("Label_SkillDescription").gameObject.SetActive(false);
		
		
		GameObject skillPanel_INGREDIENT = container_IngrediantMask.transform.FindChild("Sprite_SkillInfo").gameObject;
		
		skillPanel_INGREDIENT.transform.FindChild("Sprite_Skill").gameObject.SetActive(false);
		skillPanel_INGREDIENT.transform.FindChild("Label_SkillName").gameObject.SetActive(false);
		skillPanel_INGREDIENT.transform.FindChild("LabelLevelText").gameObject.SetActive(false);
		skillPanel_INGREDIENT.transform.FindChild("Label_SkillLevel").gameObject.SetActive(false);
		skillPanel_INGREDIENT.transform.FindChild("Label_SkillDescription").gameObject.SetActive(false);
		
		// On the first call from Start, fuseCost still has its initial value of 0.
		label_FuseCost.GetComponent<UILabel>().text = fuseCost.ToString();
	}

	/// <summary>
	/// Appends one grid button for a single equipment, filling the name, icon, element, rarity,
	/// skill icon and level the way InitFuseMask does. It returns without change when the equipment
	/// has no skill or its skill level is 0.
	/// </summary>
	public void UpdateFuseMaskScrollView(Equipment equipment)
	{
		if (equipment.skill == null || equipment.cEquipment.skillLevel == 0)
		{
			return;
		}
		ArrayList equipments	= player.GetEquipments();
		int i = 0;
		foreach (Equipment temp in equipments)
		{
			if (equipment == temp)
			{
				break;
			}
			i++;
		}
		GameObject button = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);
		
		RenderToTexture rtt = button.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
		rtt.SetBaseEquipment(equipment.cBaseEquipment);
		button.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
		
		button.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment = equipment;
		// Set Name
		button.transform.FindChild ("Label_EquipmentName").GetComponent<UILabel>().text =  player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
		// Set Checkmark
		button.transform.FindChild ("Sprite_CheckMark").gameObject.SetActive(false);
		
		//etc.
		button.transform.parent = grid_MaskList.transform;
		button.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		
		// Set MaskElement
		button.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
		// Set MaskRarity
		button.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);
		
		
		//skills
		string spriteName = string.Empty;
		if (equipment.skill.subType!=(int)SkillMaskType.None)
		{
			spriteName = player.localizationManager.GetSkillSpriteName(((SkillMaskType)equipment.skill.subType).ToString());
		}
		
		
		button.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;


		// Set MaskLevel
		button.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = equipment.cEquipment.level.ToString();
		
		// Lays the grid out again so the appended button takes its place.
		grid_MaskList.GetComponent<UIGrid>().Reposition();
	}


	/// <summary>
	/// Fills a skill info panel with the skill's name, icon, "level / 10" text and description at
	/// the equipment's current skill level; equipment.skill must be set. SetSelectedMask calls it
	/// for both the static panel and its tween copy so the two match when the fuse starts.
	/// </summary>
	void UpdateFuseMaskSkillDescriptions(Equipment _equipment, GameObject _infoPanel)
	{
		Equipment equipment = _equipment;
		
		SkillMaskType skillType = (SkillMaskType)equipment.skill.subType;
		string skillName = player.localizationManager.GetSkillName(skillType.ToString());
		string skillLevel = equipment.cEquipment.skillLevel.ToString();
		string skillDesc = player.localizationManager.GetSkillDesc(skillType.ToString());
		string skillSprite = player.localizationManager.GetSkillSpriteName(skillType.ToString());
		// The parameters come as one comma-separated string for the "Medium" variant at the given
		// skill level.
		string skillLevelParam = player.localizationManager.GetSkillParameter(skillType.ToString(), "Medium", equipment.cEquipment.skillLevel);
		
		string[] splittedParams = skillLevelParam.Split(',');
		// Placeholders are numbered from 1, so value i replaces "(p" + (i+1) + ")". For example,
		// values "30,2" turn "Heals (p1)% over (p2) turns" into "Heals 30% over 2 turns". Extra
		// values with no placeholder are dropped, and placeholders with no value stay as written.
		for (int i=0; i<splittedParams.Length; i++)
		{
			string oldValue = "(p" + (i+1) +")" ;
			if (skillDesc.Contains(oldValue))
			{
				skillDesc = skillDesc.Replace(oldValue, splittedParams[i]);
			}
		}
		
		_infoPanel.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
		_infoPanel.transform.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = " "+skillLevel+ " / 10";
		_infoPanel.transform.FindChild("Label_SkillDescription").GetComponent<UILabel>().text = skillDesc;
		_infoPanel.transform.FindChild("Sprite_Skill").FindChild("Sprite").GetComponent<UISprite>().spriteName = skillSprite;
	}

	/// <summary>
	/// Handles a press on grid button _button. If the button already fills a side, that side is
	/// cleared; otherwise the button fills the first empty side, the source before the ingredient.
	/// </summary>
	public void SetSelectedMask(Transform _button, int _equipmentIndex, Equipment _equipment)
	{
	 
		// Not Available To Fuse
		if(!_button.GetComponent<FuseMaskMenu_Buttons_Pressed>().isAvailableToFuse)
		{
			// Presses on red-marked buttons are ignored: those with the wrong skill type, those at
			// skill level 10, and equipped masks while a source is chosen.
			return;		
		}
		
		// The deselect checks come before the empty-side checks, so pressing a selected mask
		// clears it instead of also filling the other side.
		if (selected_SourceMaskButton == _button.gameObject)
		{
			RemoveSourceMask();
			return;
		}
		else if (selected_IngrediantMaskButton == _button.gameObject)
		{
			RemoveIngredientMask();
			return;
		}
		
		// Source side: the grid button is recorded, and then the first copy is built from the
		// prefab for the static slot.
		if (selected_SourceMaskButton == null)
		{
			selected_SourceMaskButton = _button.gameObject;
			selectedSourceButton = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);
			
			RenderToTexture rtt = selectedSourceButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			rtt.SetBaseEquipment(_equipment.cBaseEquipment);
			selectedSourceButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			
			//equipment icon name
			selectedSourceButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text =  player.localizationManager.GetName(_equipment.cBaseEquipment.equipmentSubType.ToString());
			// UpdateFuseButton counts children of this slot sprite to decide that the source slot
			// is full.
			selectedSourceButton.transform.parent = container_SourceMask.transform.FindChild("Sprite_MaskSlotSource").transform;
			selectedSourceButton.transform.localPosition = new Vector3(0,0,0);
			
			selectedSourceButton.transform.localScale = new Vector3(1,1,1);
			
			selectedSourceButton.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(_equipment.cBaseEquipment.element);
			selectedSourceButton.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(_equipment.cBaseEquipment.rarity);
			
			// The checkmark and selection overlays go on the grid button itself, and
			// RemoveSourceMask turns them back off.
			selected_SourceMaskButton.transform.FindChild("Sprite_CheckMark").gameObject.SetActive(true);
			selected_SourceMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			selected_SourceMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			
			selected_SourceMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
			selected_SourceMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
			string spriteName = string.Empty;
			if (_equipment.skill.subType!=(int)SkillMaskType.None)
			{
				spriteName = player.localizationManager.GetSkillSpriteName(((SkillMaskType)_equipment.skill.subType).ToString());
			}
			
			
			selectedSourceButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;
			// Set MaskLevel
			selectedSourceButton.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = _equipment.cEquipment.level.ToString();
			
			selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment = _equipment;
			
			// Disable Button While is Selected!
			selectedSourceButton.GetComponent<BoxCollider>().enabled = false;
			
			
			
			// The second copy mirrors the first but sits in container_SourceMask_Tween, which is
			// what is seen during the fuse while the static containers are hidden.
			selectedSourceButton_Fuse = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);
			
			rtt = selectedSourceButton_Fuse.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			rtt.SetBaseEquipment(_equipment.cBaseEquipment);
			selectedSourceButton_Fuse.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			
			//equipment icon name
			selectedSourceButton_Fuse.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text =  player.localizationManager.GetName(_equipment.cBaseEquipment.equipmentSubType.ToString());
			selectedSourceButton_Fuse.transform.parent = container_SourceMask_Tween.transform.FindChild("Sprite_MaskSlotSource").transform;
			selectedSourceButton_Fuse.transform.localPosition = new Vector3(0,0,0);
			
			selectedSourceButton_Fuse.transform.localScale = new Vector3(1,1,1);
			
			selectedSourceButton_Fuse.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(_equipment.cBaseEquipment.element);
			selectedSourceButton_Fuse.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(_equipment.cBaseEquipment.rarity);
			
			selectedSourceButton_Fuse.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;
			selectedSourceButton_Fuse.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = _equipment.cEquipment.level.ToString();

			GameObject skillInfo = container_SourceMask.transform.FindChild("Sprite_SkillInfo").gameObject;
			
			skillInfo.transform.FindChild("Sprite_Skill").gameObject.SetActive(true);
			skillInfo.transform.FindChild("Label_SkillName").gameObject.SetActive(true);
			skillInfo.transform.FindChild("LabelLevelText").gameObject.SetActive(true);
			skillInfo.transform.FindChild("Label_SkillLevel").gameObject.SetActive(true);
			skillInfo.transform.FindChild("Label_SkillDescription").gameObject.SetActive(true);

			// Only the source branch sets these: fuseStartLevel stays fixed for the bar and the
			// summary, while currentLevel advances during playback.
			fuseStartLevel = _equipment.cEquipment.skillLevel;
			currentLevel = _equipment.cEquipment.skillLevel;

			UpdateFuseMaskSkillDescriptions(_equipment, skillInfo);
			UpdateFuseMaskSkillDescriptions(_equipment, container_SourceMask_Tween.transform.FindChild("Sprite_SkillInfo").gameObject);

			// This comes after the copy is parented and the grid button recorded, because
			// UpdateFuseButton counts slot children and UpdateFuseCost reads the selected buttons.
			this.UpdateFuseButton();
			
			// Blocks every grid button with a different skill, at skill level 10, or worn by the
			// team (other than this source). After this, only masks of the same skill can become
			// the ingredient.
			ShowButtonsOnlyHaveSelectedSkillItems( (SkillMaskType)_equipment.skill.subType );
		}
		else if (selected_IngrediantMaskButton == null)
		{
			// Ingredient side: the same steps as the source side, run against the ingredient
			// containers. This branch is reached only while a source is set, and it leaves
			// fuseStartLevel and currentLevel alone.
			selected_IngrediantMaskButton = _button.gameObject;
			selectedIngredianButton = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);
			
			RenderToTexture rtt = selectedIngredianButton.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			rtt.SetBaseEquipment(_equipment.cBaseEquipment);
			selectedIngredianButton.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			
			//equipment icon name
			selectedIngredianButton.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName( _equipment.cBaseEquipment.equipmentSubType.ToString());
			selectedIngredianButton.transform.parent = container_IngrediantMask.transform.FindChild("Sprite_MaskSlotIngredient").transform;
			selectedIngredianButton.transform.localPosition = new Vector3(0,0,0);
			
			selectedIngredianButton.transform.localScale = new Vector3(1,1,1);
			selectedIngredianButton.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(_equipment.cBaseEquipment.element);
			selectedIngredianButton.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(_equipment.cBaseEquipment.rarity);
			
			selected_IngrediantMaskButton.transform.FindChild("Sprite_CheckMark").gameObject.SetActive(true);
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			
			selected_IngrediantMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
			
			string spriteName = string.Empty;
			if (_equipment.skill.subType!=(int)SkillMaskType.None)
			{
				spriteName = player.localizationManager.GetSkillSpriteName(((SkillMaskType)_equipment.skill.subType).ToString());
			}
			
			selectedIngredianButton.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;
			
			// Set MaskLevel
			selectedIngredianButton.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = _equipment.cEquipment.level.ToString();
			
			selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment = _equipment;
			
			selectedIngredianButton.GetComponent<BoxCollider>().enabled = false;
			
			
			selectedIngredianButton_Fuse = (GameObject) Instantiate (Resources.Load ("Prefabs/FuseMask/Sprite_Fuse_Mask"), Vector3.zero, Quaternion.identity);
			
			rtt = selectedIngredianButton_Fuse.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			rtt.SetBaseEquipment(_equipment.cBaseEquipment);
			selectedIngredianButton_Fuse.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			
			//equipment icon name
			selectedIngredianButton_Fuse.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text =  player.localizationManager.GetName(_equipment.cBaseEquipment.equipmentSubType.ToString());
			selectedIngredianButton_Fuse.transform.parent = container_IngrediantMask_Tween.transform.FindChild("Sprite_MaskSlotIngredient").transform;
			selectedIngredianButton_Fuse.transform.localPosition = new Vector3(0,0,0);
			
			selectedIngredianButton_Fuse.transform.localScale = new Vector3(1,1,1);
			
			selectedIngredianButton_Fuse.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(_equipment.cBaseEquipment.element);
			selectedIngredianButton_Fuse.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(_equipment.cBaseEquipment.rarity);
			
			selectedIngredianButton_Fuse.transform.FindChild("Sprite_Skill").FindChild("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName = spriteName;
			selectedIngredianButton_Fuse.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = _equipment.cEquipment.level.ToString();
			
			GameObject skillPanel = container_IngrediantMask.transform.FindChild("Sprite_SkillInfo").gameObject;
			
			skillPanel.transform.FindChild("Sprite_Skill").gameObject.SetActive(true);
			skillPanel.transform.FindChild("Label_SkillName").gameObject.SetActive(true);
			skillPanel.transform.FindChild("LabelLevelText").gameObject.SetActive(true);
			skillPanel.transform.FindChild("Label_SkillLevel").gameObject.SetActive(true);
			skillPanel.transform.FindChild("Label_SkillDescription").gameObject.SetActive(true);

			UpdateFuseMaskSkillDescriptions(_equipment, skillPanel);
			UpdateFuseMaskSkillDescriptions(_equipment, container_IngrediantMask_Tween.transform.FindChild("Sprite_SkillInfo").gameObject);
			
			this.UpdateFuseButton();
			
			// The ingredient already shares the source's skill type, so filtering by its type
			// again keeps the same set of buttons blocked.
			ShowButtonsOnlyHaveSelectedSkillItems( (SkillMaskType)_equipment.skill.subType );
		}

		// Has the final say once both sides are set. It repeats the zero-cost and currency checks
		// and also blocks a source already at skill level 10, the cap. If both sides were already
		// full, a press on another available button skips both branches above and only reaches
		// this block.
		if (selected_SourceMaskButton != null && selected_IngrediantMaskButton != null) 
		{
			if(fuseCost == 0 || fuseCost > this.player.GetSoftCurrency() || selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cEquipment.skillLevel == 10)
			{
				button_Fuse.transform.GetComponent<BoxCollider>().enabled = false;
				button_Fuse.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
				button_Fuse.transform.FindChild("Label_FuseText").GetComponent<UILabel>().color = Color.black;
			}
			else
			{
				button_Fuse.transform.GetComponent<BoxCollider>().enabled = true;
				button_Fuse.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = this.greenColor;
				button_Fuse.transform.FindChild("Label_FuseText").GetComponent<UILabel>().color = Color.white;
			}
		}
	}

	/// <summary>
	/// Clears the source side: the grid button's overlays are reset, and the equipped overlays
	/// return for a worn mask. The source skill panel is hidden, both copies are destroyed and the
	/// fuse button is re-evaluated.
	/// </summary>
	public void RemoveSourceMask()
	{
		// With both sides empty, the grid is still reset through ShowAllButtons, even though there
		// is nothing to remove.
		if (selected_SourceMaskButton == null && selected_IngrediantMaskButton == null)
		{
			this.ShowAllButtons();
		}
		if (selected_SourceMaskButton == null)
		{
			return;
		}
		
		selected_SourceMaskButton.transform.FindChild("Sprite_CheckMark").gameObject.SetActive(false);
		selected_SourceMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
		selected_SourceMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
		
		selected_SourceMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
		selected_SourceMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);

		GameObject skillPanel = container_SourceMask.transform.FindChild("Sprite_SkillInfo").gameObject;
		skillPanel.transform.FindChild("Sprite_Skill").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillName").gameObject.SetActive(false);
		skillPanel.transform.FindChild("LabelLevelText").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillLevel").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillDescription").gameObject.SetActive(false);
		
		// The overlays were cleared above and are turned back on here for a mask worn by team
		// units 0 to 2.
		Equipment equipment = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		if (equipment == player.GetTeamUnit(0).mask || equipment == player.GetTeamUnit(1).mask || equipment ==  player.GetTeamUnit(2).mask)
		{
			selected_SourceMaskButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			selected_SourceMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			selected_SourceMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
			
			selected_SourceMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
			selected_SourceMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
		}
		
		NGUITools.Destroy(selectedSourceButton);
		NGUITools.Destroy(selectedSourceButton_Fuse);
		selected_SourceMaskButton = null;
		// The grid is unblocked only when both sides are empty. While an ingredient is still
		// chosen, the blocks from the last filter stay in place.
		if (selected_SourceMaskButton == null && selected_IngrediantMaskButton == null)
		{
			this.ShowAllButtons();
		}
		
		// With the source side now empty, this leaves the button disabled and the cost label at 0.
		this.UpdateFuseButton();

	}
	/// <summary>
	/// Mirror of RemoveSourceMask for the ingredient side, except that it does not reset the grid
	/// when called with nothing selected.
	/// </summary>
	public void RemoveIngredientMask()
	{	
		
		if (selected_IngrediantMaskButton == null)
		{
			return;
		}
		
		selected_IngrediantMaskButton.transform.FindChild("Sprite_CheckMark").gameObject.SetActive(false);
		selected_IngrediantMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
		
		selected_IngrediantMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
		
		selected_IngrediantMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
		selected_IngrediantMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
		
		GameObject skillPanel = container_IngrediantMask.transform.FindChild("Sprite_SkillInfo").gameObject;
		skillPanel.transform.FindChild("Sprite_Skill").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillName").gameObject.SetActive(false);
		skillPanel.transform.FindChild("LabelLevelText").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillLevel").gameObject.SetActive(false);
		skillPanel.transform.FindChild("Label_SkillDescription").gameObject.SetActive(false);
		
		// Team-worn masks get their equipped overlays back after the reset above.
		Equipment equipment = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		//if the ingriedient mask is it equipped, enable back the not available images
		if (equipment == player.GetTeamUnit(0).mask || equipment == player.GetTeamUnit(1).mask || equipment ==  player.GetTeamUnit(2).mask)
		{
			selected_IngrediantMaskButton.transform.FindChild("Sprite_New").gameObject.SetActive(false);
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			selected_IngrediantMaskButton.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
			
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
			selected_IngrediantMaskButton.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
		}
		
		
		NGUITools.Destroy(selectedIngredianButton_Fuse);
		NGUITools.Destroy(selectedIngredianButton);
		selected_IngrediantMaskButton = null;
		// If the source was already gone, this was the last selection, so the whole grid is
		// unblocked.
		if (selected_SourceMaskButton == null && selected_IngrediantMaskButton == null)
		{
			this.ShowAllButtons();
		}
		
		this.UpdateFuseButton();

	}

	/// <summary>
	/// Only ever blocks buttons: it paints the overlays red and clears isAvailableToFuse, but never
	/// re-enables a button, so availability comes back only through ShowAllButtons. Every grid
	/// button's equipment must have a skill, which InitFuseMask ensures.
	/// </summary>
	void ShowButtonsOnlyHaveSelectedSkillItems(SkillMaskType _type)
	{
		for (int i =0; i< grid_MaskList.transform.childCount; i++)
		{
			GameObject item = grid_MaskList.transform.GetChild(i).gameObject;
			SkillMaskType otherSkillType = (SkillMaskType)item.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.skill.subType;
			Equipment otherEquipment = item.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
			
			string type = otherSkillType.ToString();
			string type_selected = _type.ToString();
			
			// A different skill type, or a skill already at the level 10 cap, keeps the mask out
			// of this fuse.
			if (otherSkillType != _type || otherEquipment.cEquipment.skillLevel == 10)
			{
				item.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;
				
				item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
				
				item.GetComponent<FuseMaskMenu_Buttons_Pressed>().isAvailableToFuse =  false;
			}
			
			// With a source chosen, any other mask worn by team units 0 to 2 is blocked too, so a
			// worn mask can be the source but never the ingredient. The source's own button passes
			// every check and stays pressable for deselection.
			if (selected_SourceMaskButton != null)
			{
				Equipment sourceEquipemnt = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
				Equipment ingrediantEquipemnt = item.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
				if (sourceEquipemnt != ingrediantEquipemnt)
				{
					if (ingrediantEquipemnt == player.GetTeamUnit(0).mask || ingrediantEquipemnt == player.GetTeamUnit(1).mask || ingrediantEquipemnt ==  player.GetTeamUnit(2).mask)
					{
						item.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
						item.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
						item.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;
						
						item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
						item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
						item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
						item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
						
						item.GetComponent<FuseMaskMenu_Buttons_Pressed>().isAvailableToFuse =  false;
					}		
				}
			}
		}			
	}


	/// <summary>
	/// Returns every grid button to the neutral, available state and then re-applies the two
	/// standing rules in order. Worn masks get the equipped overlays, and masks at skill level 10
	/// are painted red and made unavailable. The level 10 step runs last, so a worn mask at the cap
	/// ends up red and blocked.
	/// </summary>
	void ShowAllButtons()
	{
		for (int i =0; i< grid_MaskList.transform.childCount; i++)
		{
			GameObject item = grid_MaskList.transform.GetChild(i).gameObject;
			Equipment otherEquipment = item.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
			// Colours are reset to yellow before the overlays are hidden, so an overlay shown
			// later by the equipped branch appears yellow rather than keeping the red from an
			// earlier filter.
			item.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.yellow;
			item.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.yellow;
			
			item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;
			item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.yellow;
			
			item.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
			
			item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
			item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
			
			item.GetComponent<FuseMaskMenu_Buttons_Pressed>().isAvailableToFuse =  true;
			
			item.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
			if (otherEquipment == player.GetTeamUnit(0).mask || otherEquipment == player.GetTeamUnit(1).mask || otherEquipment ==  player.GetTeamUnit(2).mask)
			{
				item.transform.FindChild("Sprite_New").gameObject.SetActive(false);
				item.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
				
				item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
			}
			if (otherEquipment.cEquipment.skillLevel == 10)
			{
				item.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;
				
				item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
				item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
				item.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
				
				item.GetComponent<FuseMaskMenu_Buttons_Pressed>().isAvailableToFuse =  false;
			}
		}			
	}

	/// <summary>
	/// Drops both selections and redraws the grid, for example after the team's equipment changes.
	/// The final ShowAllButtons runs whatever the two removals did.
	/// </summary>
	public void UpdateEquipedMasks ()
	{
		RemoveSourceMask();
		RemoveIngredientMask();
		ShowAllButtons();
	}

	/// <summary>
	/// Slides the filter away, hides the grid and slides in the confirm panel with the cost and a
	/// summary of the planned fuse: skill name, start and end level, and average chance. Both sides
	/// must be selected.
	/// </summary>
	public void ProceedToConfirmFuseMask ()
	{

		button_BackToHome.SetActive(false);
		button_BackToFuseTop.SetActive(true);
		TweenPosition tPos = fuseMaskFilter.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		tPos.PlayForward();
		//disable scrollview
		container_FuseScrollVeiew.SetActive(false);

		container_FuseConfirm.SetActive(true);
		tPos = container_FuseConfirm.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		tPos.PlayForward();
		GameObject fuseCostEffect = container_FuseConfirm.transform.FindChild("Sprite_Confirm").FindChild("Label_Cost").gameObject;
		fuseCostEffect.GetComponent<UILabel>().text = fuseCost.ToString();

		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		Equipment ingrediantMask = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;

		string skillString= player.localizationManager.GetSkillName( ((SkillMaskType)sourceMask.skill.cBaseSkill.subType).ToString());
		int sourceMaskLevel = sourceMask.cEquipment.skillLevel;
		int ingrediantMaskSkill = ingrediantMask.cEquipment.skillLevel;
		int resultingSkillLevel = 0;
		// Levels gained equal the ingredient's skill level, capped so the result never passes 10.
		// For example, source 8 with ingredient 4 gains 10 − 8 = 2 levels and ends at 10.
		if (ingrediantMaskSkill > 10-sourceMaskLevel)
		{
			resultingSkillLevel = 10 - sourceMaskLevel;
		}
		else
		{
			resultingSkillLevel = ingrediantMaskSkill;
		}

		int averageRate = 0;
		// Adds one table entry per level to be gained, each read at the level that step starts
		// from. For example, rarity 2, source 4 and ingredient 3 use columns 3, 4 and 5: 100 + 85
		// + 70 = 255, divided by 3 gives 85, and the text reads "FROM LEVEL 4 to 7 WITH 85%".
		for (int i=sourceMaskLevel-1; i< (resultingSkillLevel+sourceMaskLevel)-1; i++)
		{
			averageRate += fuseSuccessPercentages[sourceMask.cBaseEquipment.rarity-1, i];	
		}

		// Integer division truncates: rarity 2, source 5 and ingredient 2 give (85 + 70) / 2 = 77.
		averageRate /= resultingSkillLevel;

		GameObject summaryLabel = container_FuseConfirm.transform.FindChild("Label_Description").gameObject;
		int finalSkillLevel = sourceMaskLevel+resultingSkillLevel;
		string message = "[" + skillString + "] WILL LEVEL UP \n FROM LEVEL " + sourceMaskLevel + " to " + finalSkillLevel + " WITH "+ averageRate + "%";
		summaryLabel.GetComponent<UILabel>().text = message;
		// 0.35 s is just past the 0.3 s slides, so the tutorial gets the confirm button after it
		// has arrived.
		StartCoroutine("FuseButton_Arrived", 0.35f);
	}

	/// <summary>
	/// Acts only while the mask-compose tutorial flag is set; it passes the confirm button object
	/// to the tutorial manager.
	/// </summary>
	IEnumerator FuseButton_Arrived(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		if (player.tutorialManager.bTutorial6_MaskCompose) {		
			GameObject fuseButton = container_FuseConfirm.transform.FindChild("Sprite_Confirm").FindChild("Sprite_ConfirmButton").gameObject;
			player.tutorialManager.FuseButton_Arrived(fuseButton);
		}
	}

	/// <summary>
	/// Reverses ProceedToConfirmFuseMask: the filter and confirm panel slide back, and the grid,
	/// the home back button and the right-hand title come back. Both selections are kept.
	/// </summary>
	public void ProceedToTopFuseMask ()
	{
		button_BackToHome.SetActive(true);
		button_BackToFuseTop.SetActive(false);
		TweenPosition tPos = fuseMaskFilter.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		tPos.PlayReverse();


		container_FuseScrollVeiew.SetActive(true);
		
		tPos = container_FuseConfirm.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		tPos.PlayReverse();
		
		rightBackground.SetActive(true);
		rightTitle.SetActive(true);

	}

	/// <summary>
	/// Sends the equipment IDs to the player's compose request, source first and ingredient second.
	/// </summary>
	public void RequestFuseMask()
	{
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		Equipment ingrediantMask = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;

		player.RequestComposeMask(sourceMask.cEquipment.equipmentID, ingrediantMask.cEquipment.equipmentID);
	}

	/// <summary>
	/// Starts playback of _fuseList, which holds one "success" or "fail" entry per attempted level.
	/// It swaps the static slots for the tween containers, draws the level bar up to fuseStartLevel
	/// and starts the step chain.
	/// </summary>
	public void ProceedTFuseMaskProcess(ArrayList _fuseList)
	{
		button_Skip.SetActive(true);

		container_IngrediantMask_Tween.SetActive(true);
		// Clear empties the previous list object before the field is pointed at _fuseList, which
		// is kept by reference.
		fuseProccessList.Clear();
		fuseProccessList = _fuseList;
		// Set to -1 so the first FuseProccessManager call moves it to entry 0.
		fuseProccessCount = -1;

		container_SourceMask.SetActive(false);
		container_IngrediantMask.SetActive(false);

		fuseArrow.SetActive(false);

		button_BackToFuseTop.SetActive(false);

		rightBackground.SetActive(false);
		rightTitle.SetActive(false);

		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;

		//set active level images
		for(int i=0; i < fuseMaskLevelItems.Length; i++)
		{
			fuseMaskLevelItems[i].transform.FindChild("Sprite").gameObject.SetActive(false);
		}
		// Draws segments 0 to fuseStartLevel − 1 as full. With a start level of 3, the first three
		// are filled and the loop stops at the fourth.
		for(int i=0; i < fuseMaskLevelItems.Length; i++)
		{
			if (fuseStartLevel >= i+1 )
			{
				fuseMaskLevelItems[i].transform.FindChild("Sprite").gameObject.SetActive(true);
			}
			else
			{
				break;
			}
		}
		// All highlights start off; EnableHighlight turns one on per success.
		for(int i=0; i < fuseMaskLevelItems.Length; i++)
		{
			fuseMaskLevelItems[i].transform.FindChild("Sprite_Highlight").gameObject.SetActive(false);
		}


		panel_FuseProcess.SetActive(true);
		fuseMaskBar.SetActive(true);

		TweenPosition tPos = fuseMaskBar.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		// ResetToBeginning makes the bar replay its slide on every fuse, not only the first.
		tPos.ResetToBeginning();
		tPos.PlayForward();

		tPos = container_SourceMask_Tween.GetComponent<TweenPosition>();
		tPos.duration = 0.4f;
		tPos.PlayForward();


		tPos = container_IngrediantMask_Tween.GetComponent<TweenPosition>();
		tPos.duration = 0.4f;
		tPos.PlayForward();

		// The confirm panel slides back out as the playback begins.
		tPos = container_FuseConfirm.GetComponent<TweenPosition>();
		tPos.PlayReverse();

		FuseProccessManager();
	}

	/// <summary>
	/// Moves to the next result and schedules it 1.5 s later, or schedules FinishFuseProccess after
	/// the same pause once every entry has been played. Each step ends by calling back here:
	/// StartFuseMaskProcess leads to FuseSuccess and then EnableHighlight, or to FuseFailed. For
	/// example, the list [success, fail] plays entries 0 and 1, and the third call finishes.
	/// </summary>
	void FuseProccessManager()
	{
		fuseProccessCount++;
		if (fuseProccessList.Count > fuseProccessCount)
		{
			StartCoroutine("StartFuseMaskProcess", 1.5f);   
		}
		else
		{
			StartCoroutine("FinishFuseProccess_Coroutine", 1.5f);   
		}
	}

	IEnumerator FinishFuseProccess_Coroutine(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		FinishFuseProccess();
	}

	/// <summary>
	/// Half-fills the segment for the next level, index currentLevel, so moving from level 5 to 6
	/// animates item 5. The width goes from 0 to 70 over 1 s, and 1.1 s later, just after the fill,
	/// the current entry picks the follow-up.
	/// </summary>
	IEnumerator StartFuseMaskProcess(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		GameObject levelUpItem = fuseMaskLevelItems[currentLevel];

		GameObject sprite = levelUpItem.transform.FindChild("Sprite").gameObject;

		sprite.SetActive(true);

		TweenWidth tWidth = sprite.GetComponent<TweenWidth>();
		// The tween is disabled while its ends are changed and re-enabled after ResetToBeginning,
		// so it restarts from the new start value.
		tWidth.enabled = false;

		tWidth.to = 70;
		tWidth.from = 0;
		tWidth.duration = 1.0f;
		tWidth.ResetToBeginning();
		tWidth.enabled = true;

		// An entry that is neither of the two strings starts no follow-up, so the chain stops at
		// this step.
		if (fuseProccessList[fuseProccessCount].ToString() == "success")
		{
			StartCoroutine("FuseSuccess", 1.1f); 
		}
		else if (fuseProccessList[fuseProccessCount].ToString() == "fail")
		{
			StartCoroutine("FuseFailed", 1.1f); 
		}
	}

	/// <summary>
	/// Completes the segment from 70 to 112 and raises currentLevel. It rewrites the tween-side
	/// skill panel with the new level and its filled-in description, then hands over to
	/// EnableHighlight.
	/// </summary>
	IEnumerator FuseSuccess(float time)
	{
		yield return new WaitForSeconds(time);
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		GameObject levelUpItem = fuseMaskLevelItems[currentLevel];
		
		GameObject sprite = levelUpItem.transform.FindChild("Sprite").gameObject;
		
		sprite.SetActive(true);
		
		TweenWidth tWidth = sprite.GetComponent<TweenWidth>();
		tWidth.enabled = false;
		
		tWidth.to = 112;
		tWidth.from = 70;
		tWidth.duration = 0.4f;
		tWidth.ResetToBeginning();
		tWidth.enabled = true;
		GameObject skillIngoPanel = container_SourceMask_Tween.transform.FindChild("Sprite_SkillInfo").gameObject;
		// currentLevel is raised after the segment at the old index was chosen, so that segment
		// stands for the level just reached.
		currentLevel ++;
		skillIngoPanel.transform.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = " "+currentLevel+ " / 10";
		SkillMaskType skillMaskType = (SkillMaskType)sourceMask.skill.subType;
		string skillDesc = player.localizationManager.GetSkillDesc(skillMaskType.ToString());				
		string skillLevelParam = player.localizationManager.GetSkillParameter(skillMaskType.ToString(), "Medium", currentLevel);

		string[] splittedParams = skillLevelParam.Split(',');
		// Same placeholder scheme as UpdateFuseMaskSkillDescriptions, now with the parameters for
		// the new level.
		for (int i = 0; i < splittedParams.Length; i++)
		
		{
			string oldValue = "(p" + (i+1) + ")" ;
			if (skillDesc.Contains(oldValue))
			{
				skillDesc = skillDesc.Replace(oldValue, splittedParams[i]);
			}
		}
		
		skillIngoPanel.transform.FindChild("Label_SkillDescription").GetComponent<UILabel>().text = skillDesc;
		StartCoroutine("EnableHighlight", 0.1f);
	}

	/// <summary>
	/// Shrinks the half-filled segment from 70 back to 0 and fades in the failure label.
	/// currentLevel stays the same, so the next attempt reuses this segment, and the next step is
	/// scheduled right away.
	/// </summary>
	IEnumerator FuseFailed(float time)
	{
		yield return new WaitForSeconds(time);
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		GameObject levelUpItem = fuseMaskLevelItems[currentLevel];
		
		GameObject sprite = levelUpItem.transform.FindChild("Sprite").gameObject;
		sprite.SetActive(true);
		
		TweenWidth tWidth = sprite.GetComponent<TweenWidth>();
		tWidth.enabled = false;
		
		tWidth.to = 0;
		tWidth.from = 70;
		tWidth.duration = 0.4f;
		tWidth.ResetToBeginning();
		tWidth.enabled = true;

		this.label_Failed.SetActive(true);

		TweenAlpha aplha =label_Failed.GetComponent<TweenAlpha>();
		aplha.enabled = false;
		aplha.to = 0f;
		aplha.from = 1f;
		aplha.duration = 0.7f;
		// The 1 s delay keeps the label fully visible before its 0.7 s fade.
		aplha.delay = 1f;
		aplha.ResetToBeginning();
		aplha.enabled =true;

		FuseProccessManager();
	}

	/// <summary>
	/// Fades in the highlight on the segment just completed, which is currentLevel − 1 after
	/// FuseSuccess raised it, and fades out the success label.
	/// </summary>
	IEnumerator EnableHighlight(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		Equipment ingrediantMask = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		GameObject levelUpItem = fuseMaskLevelItems[currentLevel-1];
		
		GameObject highlight = levelUpItem.transform.FindChild("Sprite_Highlight").gameObject;
		highlight.SetActive(true);
		
		
		TweenAlpha aplha = highlight.GetComponent<TweenAlpha>();
		aplha.enabled = false ;
		aplha.to = 1f;
		aplha.from = 0f;
		aplha.duration = 0.3f;
		aplha.ResetToBeginning();
		aplha.enabled = true;

		this.label_Success.SetActive(true);
		
		aplha =label_Success.GetComponent<TweenAlpha>();
		aplha.enabled = false;
		aplha.to = 0f;
		aplha.from = 1f;
		aplha.duration = 0.7f;
		aplha.delay = 1f;
		aplha.ResetToBeginning();
		aplha.enabled = true;
		// Playback continues only while the source's cEquipment.level (not skillLevel) is below
		// 10; otherwise nothing further is scheduled from here.
		if (sourceMask.cEquipment.level < 10)
		{
			FuseProccessManager();	
		}
		
	}	

	/// <summary>
	/// Builds the summary with one label per entry, green "Success" or red "Failed", each showing
	/// the table chance for the level that attempt started from. It then sets currentLevel to the
	/// final level and swaps the skip button for the reset button.
	/// </summary>
	public void FinishFuseProccess ()
	{
		container_IngrediantMask_Tween.SetActive(false);
		fuseMaskBar.SetActive(false);

		GameObject labels = fuseSummary.transform.FindChild("Labels").gameObject;
		for (int i =0; i< labels.transform.childCount; i++)
		{
			labels.transform.GetChild(i).gameObject.SetActive(false);
		}

		string labelName = string.Empty;
		string labelPercent = string.Empty;
		Color labelColor = Color.green;
		int rarity = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cBaseEquipment.rarity;
		int currentSKillLevel = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment.cEquipment.skillLevel;
		int succedLevel = 0;
		for (int i =0; i< fuseProccessList.Count;  i++)
		{
			GameObject label = labels.transform.GetChild(i).gameObject;
			label.SetActive(true);
			if (fuseProccessList[i].ToString() == "success")
			{
				labelName = "Success";
				labelColor = Color.green;
				// succedLevel counts successes so far, so each attempt reads the column for the
				// level it began at. For example, rarity 2, start 4 and results success, fail,
				// success read columns 3, 4 and 4, showing 100, 85 and 85, and currentLevel ends
				// at 6.
				labelPercent = fuseSuccessPercentages[rarity-1, fuseStartLevel + succedLevel-1 ].ToString();
				succedLevel++;
			}
			else if (fuseProccessList[i].ToString() == "fail")
			{
				labelName = "Failed";
				labelColor = Color.red;
				labelPercent = fuseSuccessPercentages[rarity-1, fuseStartLevel + succedLevel-1].ToString();
			}
			
			label.transform.FindChild("Label_Result").GetComponent<UILabel>().text = labelName;
			label.transform.FindChild("Label_Result").GetComponent<UILabel>().color = labelColor;
			label.transform.FindChild("Label_Chance").GetComponent<UILabel>().text =labelPercent + " % Chance";
		}

		// This is computed from the list rather than the animated count, so it holds even when
		// playback was skipped partway.
		currentLevel = fuseStartLevel + succedLevel;
		button_Skip.SetActive(false);
		buttonReset.SetActive(true);
		fuseSummary.SetActive(true);
		
		
	}

	/// <summary>
	/// Writes _skillLevel into every grid entry whose equipment ID matches; with no match the grid
	/// is unchanged.
	/// </summary>
	public void UpdateSkillLevelAfterFuseProccess(string _equipmentID, int _skillLevel)
	{
		for (int i =0; i< grid_MaskList.transform.childCount; i++)
		{
			Equipment gridEquipment = grid_MaskList.transform.GetChild(i).GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
			
			if (gridEquipment.cEquipment.equipmentID == _equipmentID)
			{
				gridEquipment.cEquipment.skillLevel = _skillLevel;
			}
		}
	}

	/// <summary>
	/// Shows or hides the button's Sprite_Pressed child.
	/// </summary>
	public void EnabePressedButtonImages(Transform _button, bool _status)
	{
		_button.FindChild("Sprite_Pressed").gameObject.SetActive(_status);
	}

	/// <summary>
	/// Jumps to the end of playback: it stops every coroutine on this component, including the
	/// whole step chain, writes the summary, and then shows the final level and description on the
	/// tween-side skill panel. FinishFuseProccess must run first because it sets the currentLevel
	/// that the panel text uses.
	/// </summary>
	public void SkipFuseProcess ()
	{
		StopAllCoroutines();
		this.FinishFuseProccess();
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		
		GameObject skillIngoPanel = container_SourceMask_Tween.transform.FindChild("Sprite_SkillInfo").gameObject;
		skillIngoPanel.transform.FindChild("Label_SkillLevel").GetComponent<UILabel>().text = " "+currentLevel+ " / 10";
		SkillMaskType skillMaskType = (SkillMaskType)sourceMask.skill.subType;
		string skillDesc = player.localizationManager.GetSkillDesc(skillMaskType.ToString());				
		string skillLevelParam = player.localizationManager.GetSkillParameter(skillMaskType.ToString(), "Medium", currentLevel);
		
		string[] splittedParams = skillLevelParam.Split(',');
		for (int i = 0; i < splittedParams.Length; i++)
			
		{
			string oldValue = "(p" + (i+1) + ")" ;
			if (skillDesc.Contains(oldValue))
			{
				skillDesc = skillDesc.Replace(oldValue, splittedParams[i]);
			}
		}
		
		skillIngoPanel.transform.FindChild("Label_SkillDescription").GetComponent<UILabel>().text = skillDesc;

	}

	/// <summary>
	/// Leaves the result screen: the selection layout returns, the ingredient's grid button is
	/// removed and the source's level label is refreshed. EquipPartyMenu_Manager is told about both
	/// masks, both selections are cleared, and the tutorial is told the fuse is complete if that
	/// tutorial is running.
	/// </summary>
	public void ResetFuseMask()
	{
		button_BackToHome.SetActive(true);
		buttonReset.SetActive(false);

		label_Success.SetActive(false);
		label_Failed.SetActive(false);
		
		container_FuseScrollVeiew.SetActive(true);
		
		container_FuseConfirm.SetActive(false);
		
		rightBackground.SetActive(true);

		fuseArrow.SetActive(true);

		fuseSummary.SetActive(false);

		rightTitle.SetActive(true);

		TweenPosition tPos = fuseMaskFilter.GetComponent<TweenPosition>();
		tPos.duration = 0.3f;
		tPos.PlayReverse();

		Equipment ingrediantMask = selected_IngrediantMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		
		// Destroy takes effect only at the end of the frame, so the button is first moved out of
		// the grid; the Reposition and the ShowAllButtons loop below then no longer see it.
		selected_IngrediantMaskButton.transform.parent = GameObject.Find("UI Root").transform.parent;
		Destroy(selected_IngrediantMaskButton);
		
		Equipment sourceMask = selected_SourceMaskButton.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
		selected_SourceMaskButton.transform.FindChild("Sprite_Level").transform.FindChild("Label_Level").GetComponent<UILabel>().text = sourceMask.cEquipment.level.ToString();
		
		// The ingredient's Equipment object is still held in ingrediantMask here, after its button
		// has left the grid.
		GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>().UpdateEquipmentSkillLevel(sourceMask, ingrediantMask);
		
		// The source is cleared first: RemoveSourceMask leaves the grid blocked while the
		// ingredient is still set, and RemoveIngredientMask then finds both sides empty and calls
		// ShowAllButtons.
		this.RemoveSourceMask();
		this.RemoveIngredientMask();

		grid_MaskList.GetComponent<UIGrid>().Reposition();
		container_SourceMask.SetActive(true);
		
		container_IngrediantMask.SetActive(true);
		
		panel_FuseProcess.SetActive(false);

		if (player.tutorialManager.bTutorial6_MaskCompose)
		{
			player.tutorialManager.FuseCompleted();
		}
	}

	/// <summary>
	/// Sorts the grid buttons by the current filter with an exchange sort: each position i is
	/// compared with every later j and swapped when out of order. Rarity, element and category sort
	/// ascending, and cBaseEquipment.level sorts descending. It reads the filterIndex field;
	/// SetCreateMaskFilter passes the same value as _filterIndex.
	/// </summary>
	void UpdateMaskGrid(int _filterIndex)
	{
		GameObject currentMask = null;
		Equipment iEquipment = null;
		
		GameObject ingredientMask = null;
		Equipment jEquipment = null;
		
		maskList.Clear();
		for (int i=0; i<grid_MaskList.transform.childCount; i++)
		{
			maskList.Add(grid_MaskList.transform.GetChild(i).gameObject);
		}
		grid_MaskList.GetComponent<UIGrid>().Reposition();

		// For example, rarities 3, 1, 2: at i=0 the pair with j=1 swaps to give 1, 3, 2, and at
		// i=1 the pair with j=2 swaps to give 1, 2, 3.
		for (int i=0; i< maskList.Count-1; i++)
		{
			for (int j = i+1; j<maskList.Count; j++)
			{
				iEquipment = ((GameObject)maskList[i]).transform.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;
				jEquipment = ((GameObject)maskList[j]).transform.GetComponent<FuseMaskMenu_Buttons_Pressed>().selectedEquipment;

				if (filterIndex==1)//Rarity Filter
				{
					if(iEquipment.cBaseEquipment.rarity > jEquipment.cBaseEquipment.rarity )
					{
						GameObject temp = (GameObject)maskList[i];
						maskList[i] = (GameObject)maskList[j];
						maskList[j] = temp;
						temp = null;
					}
				}
				else if (filterIndex==2)//Element Filter
				{
					if(iEquipment.cBaseEquipment.element > jEquipment.cBaseEquipment.element )
					{
						GameObject temp = (GameObject)maskList[i];
						maskList[i] = (GameObject)maskList[j];
						maskList[j] = temp;
						temp = null;
					}
				}
				else if (filterIndex==3)//Category Filter
				{
					if(iEquipment.cBaseEquipment.category > jEquipment.cBaseEquipment.category )
					{
						GameObject temp = (GameObject)maskList[i];
						maskList[i] = (GameObject)maskList[j];
						maskList[j] = temp;
						temp = null;
					}
				}
				else if (filterIndex==4)//Level Filter
				{
					if(iEquipment.cBaseEquipment.level < jEquipment.cBaseEquipment.level )
					{
						GameObject temp = (GameObject)maskList[i];
						maskList[i] = (GameObject)maskList[j];
						maskList[j] = temp;
						temp = null;
					}
				}
			}

		}

		// Each button is re-parented to the grid in sorted order, and the grid is laid out again
		// after each one.
		for (int i=0; i<maskList.Count; i++)
		{
			((GameObject)maskList[i]).transform.parent = grid_MaskList.transform;
			grid_MaskList.GetComponent<UIGrid>().Reposition();
		}
	}

	//--------------E FILTERS
	public void SetCreateMaskFilter(int _index)
	{
		// All four checkmarks are cleared first so exactly one shows for indexes 1 to 4; any other
		// index leaves all four unchecked, and the sort then makes no swaps.
		filterMaskList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		filterMaskList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		filterMaskList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		filterMaskList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		
		filterIndex = _index;
		
		switch (filterIndex)
		{
		case 1:
			filterMaskList1.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 2:
			filterMaskList2.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 3:
			filterMaskList3.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;
		case 4:
			filterMaskList4.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);
			break;	
		}
		
		UpdateMaskGrid(filterIndex);
	}
	
	
	/// <summary>
	/// Opens the fuse screen from the home menu. It hides the home-only UI, drops any selection,
	/// rebuilds the grid and finishes in EnableFuseMaskPanels. The removals come before
	/// InitFuseMask because the selection fields point at buttons in the grid that is about to be
	/// destroyed.
	/// </summary>
	public void EnableFuseMaskPanel()
	{
		panel_LevelAndEnergyBar.SetActive(false);
		
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		mainController.EnableListAchievementPresentIcons(false);
		
		panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(false);
		
		RemoveSourceMask();
		RemoveIngredientMask();
		InitFuseMask();
		// Even with a zero wait, the rest of the coroutine runs after this call returns, not
		// inside it.
		StartCoroutine("EnableFuseMaskPanels", 0.0f);
	}
	
	//-----
	IEnumerator EnableFuseMaskPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		// Refreshes the fuse button for the empty selection, then registers this panel as the main
		// menu controller's current panel and keeps the previous one.
		FusePanel_Pressed();
		
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		mainController.EnableCurrencyIcons(true);
		mainController.previousPanel = mainController.currentPanel;
		mainController.currentPanel = panel_FuseMaskMenu;
		panel_FuseMaskMenu.SetActive(true);
		
		//Disable the Colliders in order to prevent their push on panel activation
		foreach(Transform go in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
		{
			// Every child under ObjectsWithCollider needs a BoxCollider; the colliders of active
			// children are switched off while this panel is open.
			if (go.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
			{
				go.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		if (player.tutorialManager.bTutorial6_MaskCompose)
		{
			player.tutorialManager.FusePanel_Arrived();
			
		}
		// Lays out the grid rebuilt by InitFuseMask once the panel is active.
		grid_MaskList.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Closes the fuse screen through a coroutine.
	/// </summary>
	public void DisableMaskFusePanel()
	{
		StartCoroutine("DisableMaskFusePanels", 0.0f);
	}
	
	IEnumerator DisableMaskFusePanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		// Undoes EnableFuseMaskPanels: the fuse panel goes away and the home menu and level bar
		// come back.
		panel_FuseMaskMenu.SetActive(false);
		
		panel_HomeMenu.transform.FindChild("Container_Menus").gameObject.SetActive(true);
		
		panel_LevelAndEnergyBar.SetActive(true);
		
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		// The controller's panels are swapped so home is current and the fuse panel is previous.
		mainController.currentPanel = panel_HomeMenu;
		mainController.previousPanel = panel_FuseMaskMenu;
		
		mainController.Shaman_Panel.SetActive(true);
	
		mainController.GetComponent<MainMenu_Controller>().EnableCurrencyIcons(false);
		mainController.GetComponent<MainMenu_Controller>().EnableListAchievementPresentIcons(false);
		
		//FINISH TUTORIAL
		GARNOREN.MotM.Player player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		// The local Player found just above shadows the field; the tutorial is told the player
		// came back from the fuse panel.
		if (player.tutorialManager.bTutorial6_MaskCompose)
		{
			player.tutorialManager.BackFromFusePanel_Pressed();
		}
	}
}
