/*
 * Runs a sell screen with four tabs. Indices 0–2 list the player's masks, weapons and shields, and
 * index 3 lists materials. InitListAndSell rebuilds every grid from the Player's data. Clicks
 * arrive through SelectEquipment, SelectMaterial, SetSelectedTab and the count buttons; these
 * change the shared selection fields and then call EnableSelectedTabAndGrid, which redraws the
 * tabs, detail panels and sell button and refreshes the totals through UpdateStatusInfo.
 * SellSelectedEquipments passes the chosen IDs or material count to the Player, and
 * RemoveSoldItems and UpdateListAndSellMaterialGrid later bring the grids in line with what was
 * sold. Start must run first, because most paths read the player field it sets.
 */
using System.Collections;
using UnityEngine;

using GARNOREN.MotM;

public class ListAndSell_Manager : MonoBehaviour
{
	/// <summary>
	/// Index of the open tab: 0 masks, 1 weapons, 2 shields, 3 and above materials. It indexes
	/// equipmentTabs, equipmentGrids and equipmentFilters directly, so it must stay below the
	/// length of each of them.
	/// </summary>
	int selectedTabIndex;

	/// <summary>
	/// Tab buttons, one per tab index; EnableSelectedTabAndGrid greys all of them and lights only
	/// the one at selectedTabIndex.
	/// </summary>
	public GameObject[] equipmentTabs;
	/// <summary>
	/// Parents for list items: 0 masks, 1 weapons, 2 shields, 3 materials, so at least four entries
	/// are needed. Child order is display order, and childCount doubles as the possession count in
	/// the status panel.
	/// </summary>
	public GameObject[] equipmentGrids;
	/// <summary>
	/// Filter-button rows parallel to equipmentGrids. EnableSelectedTabAndGrid indexes this array
	/// with the grid loop counter, so it needs at least as many entries as equipmentGrids. Each
	/// row's children are the buttons that SetSellFilters ticks.
	/// </summary>
	public GameObject[] equipmentFilters;

	public GameObject panel_Black;
	/// <summary>
	/// The list panel and home menu are swapped by the enable and disable coroutines; scene3D holds
	/// the colliders they switch off and on.
	/// </summary>
	public GameObject panel_ListAndSell;
	public GameObject panel_HomeMenu;
	public GameObject scene3D;

	/// <summary>
	/// Detail panels on the right; EnableSelectedTabAndGrid shows or hides each one by tab and by
	/// whether something is selected.
	/// </summary>
	public GameObject materialInfo;
	public GameObject costInfo;
	public GameObject profileInfo;
	public GameObject skillInfo;
	public GameObject nameInfo;
	public GameObject statusInfo;
	/// <summary>
	/// Stat label sets, one per equipment tab; only the set matching the open tab is shown, and
	/// only while an equipment is detailed.
	/// </summary>
	public GameObject maskLabelContainer;
	public GameObject weaponLabelContainer;
	public GameObject shieldLabelContainer;
	/// <summary>
	/// Its background colour, label colour and BoxCollider are always switched together to enable
	/// or disable selling.
	/// </summary>
	public GameObject buttonSell;

	/// <summary>
	/// Found by name in Start; supplies equipment, ingredients, team units, localization, limits
	/// and achievements.
	/// </summary>
	Player player;
	/// <summary>
	/// Selected list items as GameObjects, not Equipment, kept in click order. Used only on tabs
	/// 0–2, and emptied on tab changes, in the no-selection redraw and after a sale.
	/// </summary>
	System.Collections.ArrayList selectedEquipments = new System.Collections.ArrayList();
	/// <summary>
	/// The material chosen on the material tab, paired with its grid button; at most one material
	/// is selected at a time.
	/// </summary>
	Ingredient selectedIngredient;
	GameObject selectedMaterialButton;
	/// <summary>
	/// The equipment whose data fills the name, cost, stat and skill panels; null makes
	/// EnableSelectedTabAndGrid draw the no-selection state.
	/// </summary>
	Equipment lastSelectedEquipment;
	/// <summary>
	/// Units of selectedIngredient to sell. The increase and decrease buttons move it within 1 and
	/// the ingredient's count; clearing the material selection resets it to 0.
	/// </summary>
	int selectedMaterialSellCount;

	/// <summary>
	/// Colour of the enabled sell button. The white default is replaced in Start by the button's
	/// own background colour, so re-enabling after greying restores the original look.
	/// </summary>
	Color greenColor = Color.white;

	void Start()
	{
		// Looks the Player up by object name; if the object or component is missing, this line
		// throws and nothing is built.
		player = GameObject.Find("Player").GetComponent<Player>();	
		// Reads the colour before anything greys the button, which is why this comes before
		// InitListAndSell.
		greenColor = buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color;
		
		InitListAndSell();
	}

	void Update()
	{

	}

	/// <summary>
	/// Rebuilds every grid from scratch. It clears the old items, adds one item per listable
	/// equipment piece to the grid for its type and one item per ingredient to grid 3, then redraws
	/// the open tab and applies filter 0. Start calls it, and so does each opening of the panel.
	/// </summary>
	public void InitListAndSell()
	{
		// The grids are rebuilt only from this list; other equipment shown elsewhere is not
		// consulted.
		System.Collections.ArrayList playerEquipments = player.GetEquipments();

		// Every grid is emptied, the material grid included, so repeated calls don't stack
		// duplicate items.
		for (int i = 0; i < equipmentGrids.Length; i++)
		{
			foreach (Transform child in equipmentGrids[i].transform)
			{
				Destroy(child.gameObject);
			}
		}

		for (int i = 0; i < playerEquipments.Count; i++)
		{
			Equipment equipment = ((Equipment)playerEquipments[i]);

			// Filtering reads the per-piece record (cEquipment), while the switch below reads the
			// base record (cBaseEquipment); a base type other than mask, weapon or shield falls to
			// default and is not listed.
			if (equipment.cEquipment.equipmentType == (int)EquipmentType.ET_EXTRA ||
				equipment.cEquipment.isAvailable == 0)
			{
				continue;
			}

			switch (equipment.cBaseEquipment.equipmentType)
			{
				case (int)EquipmentType.ET_MASK:
					{
						// The button script receives both the ID string, used when selling, and
						// the Equipment object, used for details, prices and sorting.
						GameObject maskListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Mask_ListItem"), Vector3.zero, Quaternion.identity);
						maskListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
						maskListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
						maskListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
						maskListItem.transform.parent = equipmentGrids[0].transform;
						// Scale is set after parenting, so it is relative to the grid: the item
						// ends up at half the grid's scale.
						maskListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

						// The preview object is activated only after SetBaseEquipment has received
						// the base equipment.
						RenderToTexture renderToTexture = maskListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
						renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
						maskListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

						// A mask worn by any of team units 0–2 is drawn in red and gets status
						// ES_Equiped. SelectEquipment then refuses to select it, and the
						// no-selection redraw skips it.
						if (equipment == player.GetTeamUnit(0).mask ||
							equipment == player.GetTeamUnit(1).mask ||
							equipment == player.GetTeamUnit(2).mask)
						{
							maskListItem.transform.FindChild("Sprite_New").gameObject.SetActive(false);
							maskListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
							maskListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
							maskListItem.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
							maskListItem.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;
							maskListItem.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
							maskListItem.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
							maskListItem.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
							maskListItem.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;

							maskListItem.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
						}

						// Only masks get element and rarity icons; the weapon and shield items
						// leave those sprites as the prefab has them.
						maskListItem.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
						maskListItem.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);

						// The grid is repositioned once per added item rather than once per grid.
						equipmentGrids[0].GetComponent<UIGrid>().Reposition();
					}
					break;

				// Same steps as the mask case, without element and rarity icons and without the
				// red overlays on Sprite_Rarity and Sprite_Element.
				case (int)EquipmentType.ET_WEAPON:
					{
						GameObject weaponListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Weapon_ListItem"), Vector3.zero, Quaternion.identity);
						weaponListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
						weaponListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
						weaponListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
						weaponListItem.transform.parent = equipmentGrids[1].transform;
						weaponListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

						RenderToTexture renderToTexture = weaponListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
						renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
						weaponListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

						if (equipment == player.GetTeamUnit(0).weapon ||
							equipment == player.GetTeamUnit(1).weapon ||
							equipment == player.GetTeamUnit(2).weapon)
						{
							weaponListItem.transform.FindChild("Sprite_New").gameObject.SetActive(false);
							weaponListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
							weaponListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
							weaponListItem.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
							weaponListItem.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;

							weaponListItem.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
						}

						equipmentGrids[1].GetComponent<UIGrid>().Reposition();
					}
					break;

				// Same steps as the weapon case, placed in grid 2 and checked against the team
				// units' shields.
				case (int)EquipmentType.ET_SHIELD:
					{
						GameObject shieldListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Shield_ListItem"), Vector3.zero, Quaternion.identity);
						shieldListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
						shieldListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
						shieldListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
						shieldListItem.transform.parent = equipmentGrids[2].transform;
						shieldListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

						RenderToTexture renderToTexture = shieldListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
						renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
						shieldListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
						if (equipment == player.GetTeamUnit(0).shield ||
							equipment == player.GetTeamUnit(1).shield ||
							equipment == player.GetTeamUnit(2).shield)
						{
							shieldListItem.transform.FindChild("Sprite_New").gameObject.SetActive(false);
							shieldListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
							shieldListItem.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
							shieldListItem.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
							shieldListItem.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;

							shieldListItem.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
						}

						equipmentGrids[2].GetComponent<UIGrid>().Reposition();
					}
					break;

				default:break;
			}
		}

		// Each ingredient becomes one item in grid 3 labelled "x count", e.g. "x 7".
		Ingredients ingredients = player.GetIngredients();

		// Populate Sozai grid
		for (int i = 0; i < ingredients.GetNumOfIngredients(); i++)
		{
			GameObject sozaiListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Material_ListItem"), Vector3.zero, Quaternion.identity);
			sozaiListItem.GetComponent<ListAndSell_Buttons_Pressed>().ingredient = ingredients.GetIngredient(i);
			sozaiListItem.transform.FindChild("Label_MaterialName").GetComponent<UILabel>().text = player.localizationManager.GetName(ingredients.GetIngredient(i).type.ToString());
			sozaiListItem.transform.FindChild("Sprite_Material").FindChild("Sprite").GetComponent<UISprite>().spriteName = RecipeSozaiSprite_Names.GetName(ingredients.GetIngredient(i).type).ToString();
			sozaiListItem.transform.FindChild("Label").GetComponent<UILabel>().text = "x " + ingredients.GetIngredient(i).count.ToString();
			sozaiListItem.transform.parent = equipmentGrids[3].transform;
			sozaiListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

			// The first ingredient in the player's own order, before any sorting, becomes the
			// selected material, so the material tab opens with something chosen.
			if (i == 0)
			{
				selectedIngredient = sozaiListItem.GetComponent<ListAndSell_Buttons_Pressed>().ingredient;
				selectedMaterialButton = sozaiListItem;
				UpdateSozaiInfo();
			}
		}

		// Redraws first, then sorts the open tab by its first filter.
		EnableSelectedTabAndGrid();
		SetSellFilters(0);
	}

	/// <summary>
	/// Toggles one equipment item in or out of the multi-selection. Clicking a selected item
	/// removes it, clicking an equipped item does nothing, and any other click adds the item and
	/// makes it the one shown in the detail panels.
	/// </summary>
	public void SelectEquipment(GameObject _equipment)
	{
		if (_equipment.GetComponent<ListAndSell_Buttons_Pressed>().status == EquipmentStatus.ES_Selected)
		{
			_equipment.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
			
			_equipment.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
			
			selectedEquipments.Remove(_equipment);
			
			// Only an empty selection clears lastSelectedEquipment; while other items remain
			// selected, the detail panels keep the equipment they already showed.
			if (selectedEquipments.Count == 0)
			{
				lastSelectedEquipment = null;
			}

			EnableSelectedTabAndGrid();
		}
		else
		{
			// Equipped items can't join the selection, which keeps them out of
			// SellSelectedEquipments through normal clicks.
			if (_equipment.GetComponent<ListAndSell_Buttons_Pressed>().status == EquipmentStatus.ES_Equiped)
			{ 
				return;
			}
			selectedEquipments.Add(_equipment);
			
			_equipment.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Selected;
			
			_equipment.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
			// White on this overlay marks a selection; red, set in InitListAndSell and
			// UpdateEquipedItems, marks equipped items.
			_equipment.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
			
			lastSelectedEquipment = _equipment.GetComponent<ListAndSell_Buttons_Pressed>().equipment;

			EnableSelectedTabAndGrid();
		}
	}

	/// <summary>
	/// Single selection for materials: the previous button is released and the new one highlighted.
	/// The sell count starts at the ingredient's full count, e.g. a stack of 7 gives a sell count
	/// of 7.
	/// </summary>
	public void SelectMaterial(GameObject _materialButton)
	{
		if (selectedMaterialButton != null)
		{
			selectedMaterialButton.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
			selectedMaterialButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
		}

		selectedMaterialButton = _materialButton;
		selectedMaterialButton.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Selected;
		selectedMaterialButton.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
		selectedMaterialButton.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
		
		selectedIngredient = selectedMaterialButton.GetComponent<ListAndSell_Buttons_Pressed>().ingredient;
		// Must come before UpdateStatusInfo, whose total is this count times the unit price.
		selectedMaterialSellCount = selectedIngredient.count;;
		
		UpdateSozaiInfo();
		UpdateStatusInfo();
		EnableSelectedTabAndGrid();
	}

	/// <summary>
	/// Switching tabs drops every selection, equipment and material alike, then redraws and
	/// re-sorts with filter 0. Clicking the already open tab does nothing, so its selection
	/// survives.
	/// </summary>
	public void SetSelectedTab(int _index)
	{
		if (selectedTabIndex != _index)
		{
			selectedTabIndex = _index;
			
			selectedEquipments.Clear();
			
			selectedMaterialButton = null;
			selectedIngredient = null;
			selectedMaterialSellCount = 0;
			lastSelectedEquipment = null;

			EnableSelectedTabAndGrid();
			SetSellFilters(0);
		}
	}

	/// <summary>
	/// Raises the material sell count by one, capped at the ingredient's count, and writes it to
	/// the count label. With a stack of 3, a count of 3 stays 3, and a count of 0 left by a tab
	/// change becomes 1. selectedIngredient must be set, since its count is read.
	/// </summary>
	public void IncreaseSellMaterialCount()
	{
		GameObject materialCount = materialInfo.transform.FindChild("Sprite__MaterialStar").transform.FindChild("Sprite_Count").gameObject;
		// The label is parsed as an integer; a non-numeric label throws here before the count
		// changes.
		int currentCount = int.Parse(materialCount.transform.FindChild("Label_Count").GetComponent<UILabel>().text);
		
		if (selectedMaterialSellCount + 1 <= selectedIngredient.count) 
		{
			selectedMaterialSellCount++;
		}
		
		materialCount.transform.FindChild("Label_Count").GetComponent<UILabel>().text = selectedMaterialSellCount.ToString();
		
		UpdateStatusInfo();
	}

	/// <summary>
	/// Lowers the sell count by one but not below 1, so 1 stays 1. A count of 0 also stays 0,
	/// because 0 - 1 fails the check.
	/// </summary>
	public void DecreaseSellMaterialCount()
	{
		GameObject materialCount = materialInfo.transform.FindChild("Sprite__MaterialStar").transform.FindChild("Sprite_Count").gameObject;
		
		if (selectedMaterialSellCount - 1 >= 1) 
		{
			selectedMaterialSellCount--;
		}
		
		materialCount.transform.FindChild("Label_Count").GetComponent<UILabel>().text = selectedMaterialSellCount.ToString();
		
		UpdateStatusInfo();
	}
	
	/// <summary>
	/// Sends a sale request without touching the grids. On equipment tabs the selected IDs go to
	/// SellEquipments; on the material tab the chosen ingredient type and sell count go to
	/// RequestSellIngredients. Updating the grids is left to RemoveSoldItems and
	/// UpdateListAndSellMaterialGrid.
	/// </summary>
	public void SellSelectedEquipments()
	{
		
		if (selectedTabIndex < 3)
		{
			string equipmentIDs = string.Empty;

			for (int i = 0; i < selectedEquipments.Count; i++)
			{
				string equipmentID = ((GameObject)selectedEquipments[i]).GetComponent<ListAndSell_Buttons_Pressed>().equipmentID;
				
				// The first ID starts the string and each later ID is prefixed with a comma, e.g.
				// "12,15,20", so there is no leading or trailing separator.
				if (i == 0)
				{
					equipmentIDs = equipmentID;
				}
				else
				{
					equipmentIDs += "," + equipmentID;
				}
				
				// Each selected ID is checked against all nine equipped slots (mask, weapon and
				// shield of team units 0–2), whatever tab is open. Every slot is dereferenced, so
				// all three units need all three pieces set. One match shows a message and returns
				// before anything is sent.
				if (equipmentID == player.GetTeamUnit(0).mask.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(1).mask.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(2).mask.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(0).weapon.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(1).weapon.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(2).weapon.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(0).shield.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(1).shield.cEquipment.equipmentID ||
					equipmentID == player.GetTeamUnit(2).shield.cEquipment.equipmentID)
				{
					GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox("EQUIPED ITEM", "You can not sell equiped items.", MessageButtons.MB_OK, null, string.Empty);
					return;
				}
			}
			player.SellEquipments(equipmentIDs);
		}
		else if (selectedTabIndex >= 3)
		{
			// Requires selectedIngredient. The count is whatever the increase and decrease buttons
			// left, e.g. 4 from a stack of 9.
			player.RequestSellIngredients(selectedIngredient.type, selectedMaterialSellCount);
		}
	}

	/// <summary>
	/// Removes the sold selection from the player's equipment list and from the grids, tells the
	/// party equipment menu, and records vendor achievements. It then resets the totals and detail
	/// panels and greys the sell button.
	/// </summary>
	public void RemoveSoldItems()
	{
		// The count is taken before the loop; the list itself is cleared only after it.
		int selectedCount = selectedEquipments.Count;
		System.Collections.ArrayList playerEquipments = player.GetEquipments();
		
		for (int i = 0; i < selectedCount; i++)
		{
			GameObject equipmentButton = (GameObject)selectedEquipments[i];
			Equipment equipment = equipmentButton.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
			
			playerEquipments.Remove(equipment);

			// Unity's Destroy takes effect only at the end of the frame, so the item is first
			// moved out of its grid. The Reposition calls and the childCount-based possession
			// label below then no longer include it.
			equipmentButton.transform.parent = GameObject.Find("UI Root").transform;
			
			Destroy(equipmentButton);

			// Looked up by name on each iteration; if the lookup fails it throws and stops the
			// loop, after the earlier items were already removed.
			EquipPartyMenu_Manager equipPartyMenu_Manager = GameObject.Find("EquipPartyMenu_Manager").GetComponent<EquipPartyMenu_Manager>();
			equipPartyMenu_Manager.UpdateSoldEquipments(equipment);

			// The three vendor achievements are each set with 1 and sent once per sold item, so
			// selling 3 items sends 3 times.
			player.achievementManager.SetAchievement(AchievementType.AT_Vendor_I, 1);
			player.achievementManager.SetAchievement(AchievementType.AT_Vendor_II, 1);
			player.achievementManager.SetAchievement(AchievementType.AT_Vendor_III, 1);
			player.achievementManager.SendAchievement();
		}
		
		for (int i = 0; i < equipmentGrids.Length; i++)
		{
			equipmentGrids[i].GetComponent<UIGrid>().Reposition();
		}

		// Emptying the selection here matches the items just destroyed.
		selectedEquipments.Clear();
		
		// These are the labels UpdateStatusInfo fills; they are reset directly, with possession
		// shown as remaining items over the tab's limit, e.g. "11 / 50".
		GameObject selectedGO = statusInfo.transform.FindChild("Label_Total_Selected").gameObject;
		GameObject totalCostGO = statusInfo.transform.FindChild("Label_Total_Cost").gameObject;
		GameObject totalPossessionGO = statusInfo.transform.FindChild("Label_Total_Posseission").gameObject;
		
		selectedGO.GetComponent<UILabel>().text = "0";
		totalCostGO.GetComponent<UILabel>().text = "0";

		if (selectedTabIndex == 0)
		{
			totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxMaskLimit;
		}
		else if (selectedTabIndex == 1)
		{
			totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxWeaponLimit;
		}
		else if (selectedTabIndex == 2)
		{
			totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxShieldLimit;
		}

		// The detail panels are hidden because the item they showed may have been sold;
		// materialInfo is left as it is.
		nameInfo.SetActive(false);
		profileInfo.SetActive(false);
		costInfo.SetActive(false);
		skillInfo.SetActive(false);
		
		buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
		buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
		buttonSell.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Copies the selected ingredient's full count and sprite into the material panel. With no
	/// ingredient selected, it instead hides the material and name panels and disables the sell
	/// button.
	/// </summary>
	void UpdateSozaiInfo()
	{
		GameObject materialCount = materialInfo.transform.FindChild("Sprite__MaterialStar").transform.FindChild("Sprite_Count").gameObject;
		GameObject materialSozai = materialInfo.transform.FindChild("Sprite__MaterialStar").transform.FindChild("Sprite_Sozai").gameObject;
		
		if (selectedIngredient != null)
		{
			// Writes the full count, not selectedMaterialSellCount; SelectMaterial sets both to
			// the same value just before calling this.
			materialCount.transform.FindChild("Label_Count").GetComponent<UILabel>().text = selectedIngredient.count.ToString();
			materialSozai.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = RecipeSozaiSprite_Names.GetName(selectedIngredient.type).ToString();
		}
		else
		{
			materialInfo.SetActive(false);
			nameInfo.SetActive(false);
			buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
			buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
			buttonSell.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// Central redraw. It highlights the tab at selectedTabIndex and shows only its grid and filter
	/// row. It fills or clears the detail panels from lastSelectedEquipment (tabs 0–2) or
	/// selectedIngredient (tab 3 and up), sets the sell button, and ends with UpdateStatusInfo.
	/// Nearly every state change calls it.
	/// </summary>
	void EnableSelectedTabAndGrid()
	{
		for (int i = 0; i < equipmentTabs.Length; i++)
		{
			equipmentTabs[i].transform.FindChild("Sprite_Pressed").gameObject.SetActive(false);
			equipmentTabs[i].transform.FindChild("Sprite_Icon").GetComponent<UISprite>().color = Color.grey;
			equipmentTabs[i].transform.FindChild("Label").GetComponent<UILabel>().color = Color.grey;
		}

		equipmentTabs[selectedTabIndex].transform.FindChild("Sprite_Pressed").gameObject.SetActive(true);
		equipmentTabs[selectedTabIndex].transform.FindChild("Sprite_Icon").GetComponent<UISprite>().color = Color.white;
		equipmentTabs[selectedTabIndex].transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;

		// All three stat containers are hidden; the matching one is shown again below only when an
		// equipment is detailed.
		maskLabelContainer.SetActive(false);
		weaponLabelContainer.SetActive(false);
		shieldLabelContainer.SetActive(false);
		
		for (int i = 0; i < equipmentGrids.Length; i++)
		{
			// Every grid and filter row is deactivated, then only the open tab's pair is
			// reactivated.
			equipmentGrids[i].SetActive(false);
			equipmentFilters[i].SetActive(false);
		}
		
		equipmentGrids[selectedTabIndex].SetActive(true);
		equipmentFilters[selectedTabIndex].SetActive(true);

		equipmentGrids[selectedTabIndex].GetComponent<UIGrid>().Reposition();

		// Equipment tabs: a detailed item enables selling, while no detailed item resets the
		// grid's selection and disables selling.
		if (selectedTabIndex < 3)
		{
			if (lastSelectedEquipment != null)
			{
				materialInfo.SetActive(false);
				profileInfo.SetActive(true);
				skillInfo.SetActive(true);
				costInfo.SetActive(true);
				nameInfo.SetActive(true);
				// greenColor restores the button's original colour captured in Start.
				buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = greenColor;
				buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
				buttonSell.GetComponent<BoxCollider>().enabled = true;
				
				GameObject rarityGO = nameInfo.transform.FindChild("Sprite_Rarity").gameObject;
				GameObject elementGO = nameInfo.transform.FindChild("Sprite_Element").gameObject;
				GameObject nameGO = nameInfo.transform.FindChild("Label").gameObject;
				
				string equipmentName = player.localizationManager.GetName(lastSelectedEquipment.cBaseEquipment.equipmentSubType.ToString());
				nameGO.GetComponent<UILabel>().text = equipmentName;
				
				// The cost is this one piece's sellPrice; UpdateStatusInfo shows the sum over the
				// whole selection.
				string equipmentCost = lastSelectedEquipment.cBaseEquipment.sellPrice.ToString();
				costInfo.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = equipmentCost;
				
				if (selectedTabIndex == 0)
				{
					rarityGO.SetActive(true);
					elementGO.SetActive(true);
					
					string equipmentElement = Equipment_Element_Sprite_Names.GetName(lastSelectedEquipment.cBaseEquipment.element);
					string equipmentRarity = Equipment_Rarity_Sprite_Names.GetName(lastSelectedEquipment.cBaseEquipment.rarity);

					maskLabelContainer.SetActive(true);
					
					rarityGO.GetComponent<UISprite>().spriteName = equipmentRarity;
					elementGO.GetComponent<UISprite>().spriteName = equipmentElement;
					
					// Mask stats come from cEquipment, the per-piece record, formatted with two
					// decimals by "F2", so 12.5 is shown as 12.50.
					maskLabelContainer.transform.FindChild("Label_LVL").gameObject.SetActive(true);
					maskLabelContainer.transform.FindChild("Label_LVL").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.level.ToString();
					maskLabelContainer.transform.FindChild("Label_HP").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.health.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_ATK").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.attack.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_DEF").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.defence.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_CRIT_ATK_RATE").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.critAtk.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_CRIT_DEF_RATE").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.critDef.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_FAITH").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.faith.ToString("F2");
					maskLabelContainer.transform.FindChild("Label_SPEED").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.speed.ToString("F2");
					
					if (lastSelectedEquipment.skill != null)
					{
						skillInfo.SetActive(true);
						
						// The skill's subType is cast to the mask skill enum, and its name is the
						// key for every localization lookup below.
						SkillMaskType skillType = (SkillMaskType)lastSelectedEquipment.skill.subType;
						string skillName = player.localizationManager.GetSkillName(skillType.ToString());
						string skillDesc = player.localizationManager.GetSkillDesc(skillType.ToString());
						string skillSpriteName = player.localizationManager.GetSkillSpriteName(skillType.ToString());
						// The level is shown against a fixed maximum of 10, e.g. "3 / 10".
						string skillLvl = lastSelectedEquipment.cEquipment.skillLevel.ToString() + " / 10";
						// Parameters come back as one comma-separated string for "Medium" at the
						// piece's skill level, then are split into an array.
						string skillParameters = player.localizationManager.GetSkillParameter(skillType.ToString(), "Medium", lastSelectedEquipment.cEquipment.skillLevel);
						string[] skillParams = skillParameters.Split(',');
						
						// Replaces the placeholders (p1), (p2) and so on in the description with
						// the parameters in order. "Heals (p1)% over (p2) turns" with "20,3"
						// becomes "Heals 20% over 3 turns". A placeholder with no matching
						// parameter stays as it is, and extra parameters are ignored.
						for (int i = 0; i < skillParams.Length; i++)
						{
							string s = "(p" + (i + 1) + ")";
							
							if (skillDesc.Contains(s))
							{
								skillDesc = skillDesc.Replace(s, skillParams[i]);
							}
						}
						
						// The level labels are re-enabled here because the weapon and shield
						// branches disable them.
						skillInfo.transform.FindChild("Label_LVL_Title").GetComponent<UILabel>().enabled = true;
						skillInfo.transform.FindChild("Label_LVL").GetComponent<UILabel>().enabled = true;
						skillInfo.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
						skillInfo.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
						skillInfo.transform.FindChild("Label_LVL").GetComponent<UILabel>().text = skillLvl;
						skillInfo.transform.FindChild("Sprite_SkillFreme").FindChild("Sprite_Skill").GetComponent<UISprite>().spriteName = skillSpriteName;
					}
					else
					{
						skillInfo.SetActive(false);
					}
				}
				else if (selectedTabIndex == 1)
				{
					// Weapons and shields show no rarity or element icons in the name panel.
					rarityGO.SetActive(false);
					elementGO.SetActive(false);
					
					weaponLabelContainer.SetActive(true);
					
					// Weapon stats come from cBaseEquipment, the shared base record, unlike the
					// per-piece mask stats above.
					weaponLabelContainer.transform.FindChild("Label_ATK").GetComponent<UILabel>().text = lastSelectedEquipment.cBaseEquipment.attack.ToString("F2");
					weaponLabelContainer.transform.FindChild("Label_CRIT_ATK_RATE").GetComponent<UILabel>().text = lastSelectedEquipment.cBaseEquipment.critAtk.ToString("F2");
					weaponLabelContainer.transform.FindChild("Label_SPEED").GetComponent<UILabel>().text = lastSelectedEquipment.cBaseEquipment.speed.ToString("F2");
					
					if (lastSelectedEquipment.skill != null)
					{
						skillInfo.SetActive(true);
						// The same lookup and placeholder substitution as for masks, keyed by the
						// weapon skill enum.
						SkillWeaponType skillType = (SkillWeaponType)lastSelectedEquipment.skill.subType;
						string skillName = player.localizationManager.GetSkillName(skillType.ToString());
						string skillDesc = player.localizationManager.GetSkillDesc(skillType.ToString());
						string skillSpriteName = player.localizationManager.GetSkillSpriteName(skillType.ToString());
						string skillParameters = player.localizationManager.GetSkillParameter(skillType.ToString(), "Medium", lastSelectedEquipment.cEquipment.skillLevel);
						string[] skillParams = skillParameters.Split(',');

						for(int i = 0; i < skillParams.Length; i++)
						{
							string s = "(p" + (i+1) + ")";

							if(skillDesc.Contains(s))
							{
								skillDesc = skillDesc.Replace(s, skillParams[i]);
							}
						}
						
						// Skill-level labels are hidden for weapons.
						skillInfo.transform.FindChild("Label_LVL_Title").GetComponent<UILabel>().enabled = false;
						skillInfo.transform.FindChild("Label_LVL").GetComponent<UILabel>().enabled = false;
						skillInfo.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
						skillInfo.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
					}
					else
					{
						skillInfo.SetActive(false);
					}
				}
				else if (selectedTabIndex == 2)
				{
					rarityGO.SetActive(false);
					elementGO.SetActive(false);
					
					shieldLabelContainer.SetActive(true);
					
					// Defence and critical defence come from the base record, faith from the
					// piece's own record.
					shieldLabelContainer.transform.FindChild("Label_DEF").GetComponent<UILabel>().text = lastSelectedEquipment.cBaseEquipment.defence.ToString("F2");
					shieldLabelContainer.transform.FindChild("Label_CRIT_DEF_RATE").GetComponent<UILabel>().text = lastSelectedEquipment.cBaseEquipment.critDef.ToString("F2");
					shieldLabelContainer.transform.FindChild("Label_FAITH").GetComponent<UILabel>().text = lastSelectedEquipment.cEquipment.faith.ToString("F2");
					
					if (lastSelectedEquipment.skill != null)
					{
						skillInfo.SetActive(true);
						
						// The same lookup and substitution, keyed by the shield skill enum; level
						// labels are hidden as for weapons.
						SkillShieldType skillType = (SkillShieldType)lastSelectedEquipment.skill.subType;
						string skillName = player.localizationManager.GetSkillName(skillType.ToString());
						string skillDesc = player.localizationManager.GetSkillDesc(skillType.ToString());
						string skillSpriteName = player.localizationManager.GetSkillSpriteName(skillType.ToString());
						string skillParameters = player.localizationManager.GetSkillParameter(skillType.ToString(), "Medium", lastSelectedEquipment.cEquipment.skillLevel);
						string[] skillParams = skillParameters.Split(',');

						for(int i = 0; i < skillParams.Length; i++)
						{
							string s = "(p" + (i+1) + ")";

							if(skillDesc.Contains(s))
							{
								skillDesc = skillDesc.Replace(s, skillParams[i]);
							}
						}
						
						skillInfo.transform.FindChild("Label_LVL_Title").GetComponent<UILabel>().enabled = false;
						skillInfo.transform.FindChild("Label_LVL").GetComponent<UILabel>().enabled = false;
						skillInfo.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = skillName;
						skillInfo.transform.FindChild("Label_Description").GetComponent<UILabel>().text = skillDesc;
					}
					else
					{
						skillInfo.SetActive(false);
					}
				}
			}
			else if (lastSelectedEquipment == null)
			{
				// No detailed item: all panels are hidden and the list cleared. Every non-equipped
				// item in the open grid returns to ES_Available with its highlight off, and the
				// sell button is greyed.
				materialInfo.SetActive(false);
				profileInfo.SetActive(false);
				skillInfo.SetActive(false);
				costInfo.SetActive(false);
				nameInfo.SetActive(false);
				
				selectedEquipments.Clear();

				GameObject equipmentGrid = equipmentGrids[selectedTabIndex];
				
				for (int i = 0; i < equipmentGrid.transform.childCount; i++)
				{
					GameObject child = equipmentGrid.transform.GetChild(i).gameObject;
					
					if (child.GetComponent<ListAndSell_Buttons_Pressed>().status == EquipmentStatus.ES_Equiped)
					{
						continue;
					}
					
					// Each non-equipped child overwrites lastSelectedEquipment, so after the loop
					// it holds the last such child's equipment, or null if every child is equipped
					// or the grid is empty. A later call with it set takes the detail branch
					// above.
					lastSelectedEquipment = child.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
				}

				buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
				buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
				buttonSell.GetComponent<BoxCollider>().enabled = false;
			}
		}
		else if (selectedTabIndex >= 3) // Selling Sozai
		{
			// Material tab: every equipment panel is hidden first, then the name and material
			// panels return only when an ingredient is selected.
			nameInfo.SetActive(false);
			materialInfo.SetActive(false);
			profileInfo.SetActive(false);
			skillInfo.SetActive(false);
			costInfo.SetActive(false);
			
			GameObject rarityGO = nameInfo.transform.FindChild("Sprite_Rarity").gameObject;
			GameObject elementGO = nameInfo.transform.FindChild("Sprite_Element").gameObject;
			
			rarityGO.SetActive(false);
			elementGO.SetActive(false);

		 	if (selectedIngredient != null)
		 	{
				GameObject nameGO = nameInfo.transform.FindChild("Label").gameObject;
				
				// An ingredient is selected, so selling is enabled and the name panel shows its
				// localized name.
				buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = greenColor;
				buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.white;
				buttonSell.GetComponent<BoxCollider>().enabled = true;
				
				string sozaiName = player.localizationManager.GetName(selectedIngredient.type.ToString());
				nameGO.GetComponent<UILabel>().text = sozaiName;
				
				nameInfo.SetActive(true);
				materialInfo.SetActive(true);
		 	}
		 	else if (selectedIngredient == null)
		 	{
				// No material selected: highlights in the material grid are cleared and the button
				// greyed; item statuses are left unchanged here.
				selectedEquipments.Clear();

		 		GameObject equipmentGrid = equipmentGrids[selectedTabIndex];
				
				for (int i = 0; i < equipmentGrid.transform.childCount; i++)
				{
					GameObject child = equipmentGrid.transform.GetChild(i).gameObject;
					
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
				}

		 		buttonSell.transform.FindChild("Sprite_ButtonBack").GetComponent<UISprite>().color = Color.gray;
				buttonSell.transform.FindChild("Label_ApplyText").GetComponent<UILabel>().color = Color.black;
				buttonSell.GetComponent<BoxCollider>().enabled = false;
		 	}
		}
		
		// Runs on every path, so the totals match the state just drawn.
		UpdateStatusInfo();
	}

	/// <summary>
	/// Adds one list item for a newly obtained piece to the grid that matches its per-piece type
	/// (cEquipment), without a full rebuild. The item goes after the existing ones; it is not
	/// marked equipped and not re-sorted by the active filter. Only masks get element and rarity
	/// icons, and any other type adds nothing.
	/// </summary>
	public void UpdateListAndSellMaskWeaponAndShieldGrids(Equipment newEquipment)
	{
		Equipment equipment = newEquipment;
	
		if (newEquipment.cEquipment.equipmentType == (int)EquipmentType.ET_MASK)
		{
			GameObject maskListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Mask_ListItem"), Vector3.zero, Quaternion.identity);
			maskListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
			maskListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
			maskListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
			// Parenting and half scale follow the same order as in InitListAndSell.
			maskListItem.transform.parent = equipmentGrids[0].transform;
			maskListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		
			RenderToTexture renderToTexture = maskListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
			maskListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

			maskListItem.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = Equipment_Element_Sprite_Names.GetName(equipment.cBaseEquipment.element);
			maskListItem.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = Equipment_Rarity_Sprite_Names.GetName(equipment.cBaseEquipment.rarity);
			equipmentGrids[0].GetComponent<UIGrid>().Reposition();
		}
		else if (newEquipment.cEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
		{
			GameObject weaponListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Weapon_ListItem"), Vector3.zero, Quaternion.identity);
			
			weaponListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
			weaponListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
			weaponListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
			weaponListItem.transform.parent = equipmentGrids[1].transform;
			weaponListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			
			RenderToTexture renderToTexture = weaponListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
			weaponListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

			equipmentGrids[1].GetComponent<UIGrid>().Reposition();
		}
		else if (newEquipment.cEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
		{
			GameObject shieldListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Shield_ListItem"), Vector3.zero, Quaternion.identity);
			shieldListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipmentID = equipment.cEquipment.equipmentID;
			shieldListItem.GetComponent<ListAndSell_Buttons_Pressed>().equipment = equipment;
			shieldListItem.transform.FindChild("Label_EquipmentName").GetComponent<UILabel>().text = player.localizationManager.GetName(equipment.cBaseEquipment.equipmentSubType.ToString());
			shieldListItem.transform.parent = equipmentGrids[2].transform;
			shieldListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			
			RenderToTexture renderToTexture = shieldListItem.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			renderToTexture.SetBaseEquipment(equipment.cBaseEquipment);
			shieldListItem.transform.FindChild("RenderToTexture").gameObject.SetActive(true);

			equipmentGrids[2].GetComponent<UIGrid>().Reposition();
		}
	}

	/// <summary>
	/// Recomputes the equipped marks of a whole grid after an equip change. The argument only picks
	/// the grid through its base type and is then reused to hold each child's equipment. Items worn
	/// by team units 0–2 turn red with ES_Equiped; every other item is reset to white with
	/// ES_Available, which also replaces any ES_Selected status.
	/// </summary>
	public void UpdateEquipedItems(Equipment changedEquipment)
	{
		if (changedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
		{
			for (int i = 0; i < equipmentGrids[0].transform.childCount; i++)
			{
				GameObject child = equipmentGrids[0].transform.GetChild(i).gameObject;
				
				changedEquipment = child.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
				
				if (changedEquipment == player.GetTeamUnit(0).mask ||
					changedEquipment == player.GetTeamUnit(1).mask ||
					changedEquipment == player.GetTeamUnit(2).mask)
				{
					child.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;
					child.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;
					child.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.red;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
				}
				else
				{
					// Non-equipped items lose the red overlays and the Sprite_New marker together.
					child.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.white;
					child.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Rarity").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;
					child.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Element").FindChild("Sprite_Selected").GetComponent<UISprite>().color = Color.white;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
				}
			}
		}
		else if (changedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
		{
			for (int i = 0; i < equipmentGrids[1].transform.childCount; i++)
			{
				GameObject child = equipmentGrids[1].transform.GetChild(i).gameObject;
				
				changedEquipment = child.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
				
				if (changedEquipment == player.GetTeamUnit(0).weapon ||
					changedEquipment == player.GetTeamUnit(1).weapon ||
					changedEquipment == player.GetTeamUnit(2).weapon)
				{
					child.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
				}
				else
				{			
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.white;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
				}
			}
		}
		else if (changedEquipment.cBaseEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
		{
			for (int i = 0; i < equipmentGrids[2].transform.childCount; i++)
			{
				GameObject child = equipmentGrids[2].transform.GetChild(i).gameObject;
				
				changedEquipment = child.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
				
				if (changedEquipment == player.GetTeamUnit(0).shield ||
					changedEquipment == player.GetTeamUnit(1).shield ||
					changedEquipment == player.GetTeamUnit(2).shield)
				{
					child.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.red;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(true);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.red;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Equiped;
				}
				else
				{
					child.transform.FindChild("Sprite_New").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_Selected_Equiped_BAck").GetComponent<UISprite>().color = Color.white;
					child.transform.FindChild("Sprite_EquipedTextBack").gameObject.SetActive(false);
					child.transform.FindChild("Sprite_EquipedTextBack").GetComponent<UISprite>().color = Color.white;

					child.GetComponent<ListAndSell_Buttons_Pressed>().status = EquipmentStatus.ES_Available;
				}
			}
		}
	}

	/// <summary>
	/// Mirrors a material change in grid 3, where _remainingValue is the new count for _type. Zero
	/// removes the item and clears the material selection, and a positive value updates its label
	/// and the sell count. A type with no item gets a new one, which is selected if it is the only
	/// item in the grid.
	/// </summary>
	public void UpdateListAndSellMaterialGrid(SozaiType _type, int _remainingValue)
	{
		GameObject sozaiListItem = null;
		ListAndSell_Buttons_Pressed listAndSellButtons_Pressed = null;
		
		// Update the item
		for (int i = 0; i < equipmentGrids[3].transform.childCount; i++)
		{
			sozaiListItem = equipmentGrids[3].transform.GetChild(i).gameObject;
			listAndSellButtons_Pressed = sozaiListItem.GetComponent<ListAndSell_Buttons_Pressed>();
			
			if (listAndSellButtons_Pressed.ingredient.type == _type)
			{
				if (_remainingValue == 0)
				{
					// DestroyImmediate removes the child at once, so the Reposition right after
					// lays out the grid without it. The method returns straight after, so the
					// shifted child indices don't matter.
					NGUITools.DestroyImmediate(sozaiListItem);
					selectedMaterialButton = null;
					selectedIngredient = null;
					selectedMaterialSellCount = 0;

					equipmentGrids[3].GetComponent<UIGrid>().Reposition();
				}
				else
				{
					// The sell count follows the remaining stack, e.g. selling 4 of 10 leaves 6,
					// and the next sale defaults to 6.
					selectedMaterialSellCount = _remainingValue;
					sozaiListItem.transform.FindChild("Label").GetComponent<UILabel>().text = _remainingValue.ToString();
				}

				// After a removal, selectedIngredient is null, so UpdateSozaiInfo hides the
				// material panel and greys the button.
				UpdateSozaiInfo();
				UpdateStatusInfo();
				return;
			}
		}
		
		Ingredients ingredients = player.GetIngredients();
		
		// Add new item if it doesn't exist
		sozaiListItem = (GameObject)Instantiate(Resources.Load("Prefabs/ListAndSell/Sprite_Material_ListItem"), Vector3.zero, Quaternion.identity);
		// GetIngredient is called with the type here, not with an index as in InitListAndSell.
		sozaiListItem.GetComponent<ListAndSell_Buttons_Pressed>().ingredient = ingredients.GetIngredient(_type);
		sozaiListItem.transform.FindChild("Label_MaterialName").GetComponent<UILabel>().text = RecipeSozaiSprite_Names.GetName(_type).ToString();
		sozaiListItem.transform.FindChild("Sprite_Material").FindChild("Sprite").GetComponent<UISprite>().spriteName = RecipeSozaiSprite_Names.GetName(_type).ToString();
		sozaiListItem.transform.FindChild("Label").GetComponent<UILabel>().text = "x " + _remainingValue.ToString();
		sozaiListItem.transform.parent = equipmentGrids[3].transform;
		sozaiListItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

		// Becomes the selection only when the grid was otherwise empty; selectedMaterialSellCount
		// is left as it was.
		if (equipmentGrids[3].transform.childCount == 1)
		{
			selectedIngredient = ingredients.GetIngredient(_type);
			selectedMaterialButton = sozaiListItem;
		}

		equipmentGrids[3].GetComponent<UIGrid>().Reposition();

		UpdateSozaiInfo();
		UpdateStatusInfo();
		EnableSelectedTabAndGrid();
	}

	/// <summary>
	/// Fills the status panel. On equipment tabs it shows the number selected, their summed
	/// sellPrice, and grid size over the tab's limit. On the material tab it shows the sell count,
	/// count times unit price, and total units held over the ingredient limit.
	/// </summary>
	public void UpdateStatusInfo()
	{
		GameObject selectedGO = statusInfo.transform.FindChild("Label_Total_Selected").gameObject;
		GameObject totalCostGO = statusInfo.transform.FindChild("Label_Total_Cost").gameObject;
		GameObject totalPossessionGO = statusInfo.transform.FindChild("Label_Total_Posseission").gameObject;
		GameObject totalPossessionTitleGO = statusInfo.transform.FindChild("Label_Total_Possesion_Title").gameObject;
		
		int sellTotal = 0;

		if (selectedTabIndex < 3)
		{
			if (selectedTabIndex == 0)
			{
				totalPossessionTitleGO.GetComponent<UILabel>().text = "TOTAL MASKS \n IN POSSESSION";
			}
			else if (selectedTabIndex == 1)
			{
				totalPossessionTitleGO.GetComponent<UILabel>().text = "TOTAL WEAPONS \n IN POSSESSION";
			}
			else if (selectedTabIndex == 2)
			{
				totalPossessionTitleGO.GetComponent<UILabel>().text = "TOTAL SHIELDS \n IN POSSESSION";
			}
			
			// Three selected pieces priced 100, 250 and 50 give "3" and "400".
			for (int i = 0; i < selectedEquipments.Count; i++)
			{
				int equipmentCost = ((GameObject)selectedEquipments[i]).GetComponent<ListAndSell_Buttons_Pressed>().equipment.cBaseEquipment.sellPrice;
				sellTotal += equipmentCost;
			}

			selectedGO.GetComponent<UILabel>().text = selectedEquipments.Count.ToString();
			totalCostGO.GetComponent<UILabel>().text = sellTotal.ToString();
			
			// Possession is the open grid's child count, so 12 items with a limit of 50 shows "12
			// / 50".
			if (selectedTabIndex == 0)
			{
				totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxMaskLimit;
			}
			else if (selectedTabIndex == 1)
			{
				totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxWeaponLimit;
			}
			else if (selectedTabIndex == 2)
			{
				totalPossessionGO.GetComponent<UILabel>().text = equipmentGrids[selectedTabIndex].transform.childCount.ToString() + " / " + player.GetCPlayer().maxShieldLimit;
			}
		}
		else
		{
			int totalIngredients = 0;
			totalPossessionTitleGO.GetComponent<UILabel>().text = "TOTAL MATERIALS \n IN POSSESSION";
			
			// Counts units, not kinds: stacks of 5 and 7 give 12.
			for (int i = 0; i< player.GetIngredients().GetNumOfIngredients(); i++)
			{
				totalIngredients += player.GetIngredients().GetIngredient(i).count;
			}

			if (selectedIngredient != null)
			{
				// Selling 4 units at 25 each gives 100.
				sellTotal = selectedMaterialSellCount * RecipeSozaiSprite_Names.GetSellPrice(selectedIngredient.type);
				selectedGO.GetComponent<UILabel>().text = selectedMaterialSellCount.ToString();
				totalCostGO.GetComponent<UILabel>().text = sellTotal.ToString();
				totalPossessionGO.GetComponent<UILabel>().text = totalIngredients.ToString() + " / " + player.GetCPlayer().maxIngredientLimit;
			}
			else
			{
				// With no material selected, the selected count and cost are 0, while possession
				// is still shown.
				selectedGO.GetComponent<UILabel>().text = 0.ToString();
				totalCostGO.GetComponent<UILabel>().text = 0.ToString();
				totalPossessionGO.GetComponent<UILabel>().text = totalIngredients.ToString() + " / " + player.GetCPlayer().maxIngredientLimit;
			}
		}
	}

	/// <summary>
	/// Ticks the filter button at _index in the open tab's filter row and sorts that tab's grid by
	/// it; _index must be a valid child index of the row, or GetChild fails.
	/// </summary>
	public void SetSellFilters(int _index)
	{
		GameObject filtersContainer = equipmentFilters[selectedTabIndex];
		for (int i = 0; i < filtersContainer.transform.childCount; i++)
		{
			GameObject child = filtersContainer.transform.GetChild(i).gameObject;
			child.transform.FindChild("Sprite_Filter_Checked").gameObject.SetActive(false);
		}
		
		filtersContainer.transform.GetChild(_index).FindChild("Sprite_Filter_Checked").gameObject.SetActive(true);

		UpdateSellGrids(_index);
	}

	/// <summary>
	/// Sorts the open tab's list items by the chosen filter with an exchange sort. For each
	/// position i, every later item j is compared and swapped in if it ranks earlier, so after i's
	/// pass that slot holds the first of the remaining items. Numeric filters sort ascending and
	/// "Recent" sorts by ID descending; the items are then assigned to the grid again in that
	/// order.
	/// </summary>
	private void UpdateSellGrids(int filterIndex)
	{
		GameObject sofa = null, relo = null;
		Equipment iEquipment = null;
		GameObject jSofa = null, jRelo = null;
		Equipment jEquipment = null;
		
		if (selectedTabIndex == 0)
		{
			System.Collections.ArrayList temp = new System.Collections.ArrayList();

			GameObject maskGrids = equipmentGrids[0];
			for (int i = 0; i < maskGrids.transform.childCount; i++)
			{
				temp.Add(maskGrids.transform.GetChild(i).gameObject);
			}

			// This Reposition runs before sorting; the sorted layout comes from the Reposition
			// calls in the final loop.
			maskGrids.GetComponent<UIGrid>().Reposition();

			// With rarities [3,1,2], the i=0 pass swaps 3 and 1, giving [1,3,2]; the i=1 pass
			// swaps 3 and 2, giving [1,2,3]. Equal values are never swapped.
			for (int i = 0; i < temp.Count-1; i++)
			{	
				for (int j = i+1; j < temp.Count; j++)
				{
					iEquipment = ((GameObject)temp[i]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
					jEquipment = ((GameObject)temp[j]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;

					if (filterIndex == 0) 		// Rarity
					{
						if (iEquipment.cBaseEquipment.rarity > jEquipment.cBaseEquipment.rarity)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 1) 	// Element
					{
						if (iEquipment.cBaseEquipment.element > jEquipment.cBaseEquipment.element)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 2) 	// Category
					{
						if (iEquipment.cBaseEquipment.category > jEquipment.cBaseEquipment.category)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 3) 	// Recent
					{
						// Recent: equipment IDs are parsed as integers and higher IDs come first,
						// e.g. 40, 31, 7. A non-numeric ID makes int.Parse throw.
						if (int.Parse(iEquipment.cEquipment.equipmentID) < int.Parse(jEquipment.cEquipment.equipmentID))
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
				}
			}

			// Each item is assigned to the grid again in sorted order, with a Reposition after
			// each one.
			for (int i = 0; i < temp.Count; i++)
			{
				((GameObject)temp[i]).transform.parent = maskGrids.transform;
				maskGrids.GetComponent<UIGrid>().Reposition();
			}
		}
		else if (selectedTabIndex == 1)
		{
			System.Collections.ArrayList temp = new System.Collections.ArrayList();

			GameObject weaponGrids = equipmentGrids[1];
			for (int i = 0; i < weaponGrids.transform.childCount; i++)
			{
				temp.Add(weaponGrids.transform.GetChild(i).gameObject);
			}

			weaponGrids.GetComponent<UIGrid>().Reposition();

			for (int i = 0; i < temp.Count-1; i++)
			{	
				for (int j = i+1; j < temp.Count; j++)
				{
					iEquipment = ((GameObject)temp[i]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
					jEquipment = ((GameObject)temp[j]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;

					// Weapon filters: 0 attack, 1 critical attack, 2 speed, 3 recent, read from
					// the base record except the ID.
					if (filterIndex == 0) 		// Attack
					{
						if (iEquipment.cBaseEquipment.attack > jEquipment.cBaseEquipment.attack)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 1) 	// Critical
					{
						if (iEquipment.cBaseEquipment.critAtk > jEquipment.cBaseEquipment.critAtk)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 2) 	// Speed
					{
						// Speed is cut to int before comparing, so 1.2 and 1.9 count as equal and
						// are not swapped with each other.
						if ((int)iEquipment.cBaseEquipment.speed > (int)jEquipment.cBaseEquipment.speed)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 3) 	// Recent
					{
						if (int.Parse(iEquipment.cEquipment.equipmentID) < int.Parse(jEquipment.cEquipment.equipmentID))
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
				}
			}

			for (int i = 0; i < temp.Count; i++)
			{
				((GameObject)temp[i]).transform.parent = weaponGrids.transform;
				weaponGrids.GetComponent<UIGrid>().Reposition();
			}
		}
		else if (selectedTabIndex == 2)
		{
			System.Collections.ArrayList temp = new System.Collections.ArrayList();

			GameObject shieldGrids = equipmentGrids[2];
			for (int i = 0; i < shieldGrids.transform.childCount; i++)
			{
				temp.Add(shieldGrids.transform.GetChild(i).gameObject);
			}

			shieldGrids.GetComponent<UIGrid>().Reposition();

			for (int i = 0; i < temp.Count-1; i++)
			{	
				for (int j = i+1; j < temp.Count; j++)
				{
					iEquipment = ((GameObject)temp[i]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;
					jEquipment = ((GameObject)temp[j]).transform.GetComponent<ListAndSell_Buttons_Pressed>().equipment;

					// Shield filters: 0 defence, 1 critical defence, 2 faith, 3 recent.
					if (filterIndex == 0) 		// Defence
					{
						if (iEquipment.cBaseEquipment.defence > jEquipment.cBaseEquipment.defence)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 1) 	// Critical
					{
						if (iEquipment.cBaseEquipment.critDef > jEquipment.cBaseEquipment.critDef)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 2) 	// Faith
					{
						// Faith is also cut to int, so values within the same whole number compare
						// as equal.
						if ((int)iEquipment.cBaseEquipment.faith > (int)jEquipment.cBaseEquipment.faith)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 3) 	// Recent
					{
						if (int.Parse(iEquipment.cEquipment.equipmentID) < int.Parse(jEquipment.cEquipment.equipmentID))
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
				}
			}

			for (int i = 0; i < temp.Count; i++)
			{
				((GameObject)temp[i]).transform.parent = shieldGrids.transform;
				shieldGrids.GetComponent<UIGrid>().Reposition();
			}
		}
		else if (selectedTabIndex == 3)
		{
			// Materials: filter 0 sorts by ascending sell price, filter 1 by descending type
			// value, and filter 2 by ascending type value; any other filter index leaves the order
			// unsorted.
			Ingredient iSozai = null, jSozai = null;

			System.Collections.ArrayList temp = new System.Collections.ArrayList();

			GameObject sozaiGrids = equipmentGrids[3];
			for (int i = 0; i < sozaiGrids.transform.childCount; i++)
			{
				temp.Add(sozaiGrids.transform.GetChild(i).gameObject);
			}

			sozaiGrids.GetComponent<UIGrid>().Reposition();

			for (int i = 0; i < temp.Count-1; i++)
			{	
				for (int j = i+1; j < temp.Count; j++)
				{
					iSozai = ((GameObject)temp[i]).transform.GetComponent<ListAndSell_Buttons_Pressed>().ingredient;
					jSozai = ((GameObject)temp[j]).transform.GetComponent<ListAndSell_Buttons_Pressed>().ingredient;

					if (filterIndex == 0) 		// Sell Price
					{
						int iSellPrice = RecipeSozaiSprite_Names.GetSellPrice(iSozai.type);
						int jSellPrice = RecipeSozaiSprite_Names.GetSellPrice(jSozai.type);

						if (iSellPrice > jSellPrice)
						{
							GameObject swap = (GameObject)temp[i];
							
							temp[i] = temp[j];
							temp[j] = swap;
							
							swap = null;
						}
					}
					else if (filterIndex == 1) 	// Element
					{
						// The < here puts higher type values first.
						if (iSozai.type < jSozai.type)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
					else if (filterIndex == 2) 	// Category
					{
						if (iSozai.type > jSozai.type)
						{
							GameObject swap = (GameObject)temp[i];
							temp[i] = temp[j];
							temp[j] = swap;
							swap = null;
						}
					}
				}
			}

			for (int i = 0; i < temp.Count; i++)
			{
				((GameObject)temp[i]).transform.parent = sozaiGrids.transform;
				sozaiGrids.GetComponent<UIGrid>().Reposition();
			}
		}
	}

	/// <summary>
	/// Rebuilds every grid, then opens the panel through a coroutine started by its method name, so
	/// renaming EnableListAndSellPanels breaks this call without a compile error.
	/// </summary>
	public void EnableListAndSellPanel()
	{
		InitListAndSell();
		StartCoroutine("EnableListAndSellPanels", 0.0f);
	}

	/// <summary>
	/// After waitTime seconds, shows the list panel and hides the home menu. It disables the
	/// BoxCollider of each active child under ScaleFix/ObjectsWithCollider in the 3D scene, then
	/// repositions all grids and redraws with nothing detailed. Each such child needs a
	/// BoxCollider, or the lookup throws.
	/// </summary>
	IEnumerator EnableListAndSellPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		panel_ListAndSell.SetActive(true);
		panel_HomeMenu.SetActive(false);
		
		foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
		{			
			// The activeSelf check is on the child itself; inactive children keep their collider
			// state.
			if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
			{
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		for (int i = 0; i < equipmentGrids.Length; i++)
		{
			equipmentGrids[i].GetComponent<UIGrid>().Reposition();
		}
		
		// Cleared so the redraw below takes the no-selection path on tabs 0–2.
		lastSelectedEquipment = null;
		
		EnableSelectedTabAndGrid();
	}

	/// <summary>
	/// Reverse of EnableListAndSellPanel: hides the list panel, shows the home menu, and re-enables
	/// colliders of active scene children. Grids and selection state are left as they are.
	/// </summary>
	public void DisableListAndSellPanel()
	{
		StartCoroutine("DisableListAndSellPanels", 0.0f);
	}

	IEnumerator DisableListAndSellPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		panel_ListAndSell.SetActive(false);
		panel_HomeMenu.SetActive(true);
		
		foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
		{
			if (child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
			{
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Shows or hides the Sprite_Pressed child of the given transform, which must have such a
	/// child.
	/// </summary>
	public void EnablePressedSprite(Transform _transform, bool _pressed)
	{
		_transform.FindChild("Sprite_Pressed").gameObject.SetActive(_pressed);
	}
}
