using UnityEngine;
using System.Collections;

// On the object that Player.craftingManager is, kept with the Player across levels: the mask line and the weapon and shield line.
// Each line crafts one item at a time on a TimedObject of the level's "Timers"; the items after it wait their turn.
public class CraftingManager : MonoBehaviour
{
	public ArrayList craftingMaskItems = new ArrayList();
	public ArrayList craftingWeaponAndShieldItems = new ArrayList();

	// The timer of the item that each line is crafting (null while the line crafts nothing).
	public TimedObject craftingTimedObject;
	public TimedObject craftingWeaponAndShieldTimedObject;

	// The slots in which the craft screen shows the crafting items: their time left and the price to complete them now.
	public GameObject currenctCraftingContainer;
	public GameObject currenctWeaponAndShieldCraftingContainer;

	private Timers timers;

	void Update()
	{
		ShowCraftingTime(craftingTimedObject, currenctCraftingContainer, "Sprite_CompleteButton");
		ShowCraftingTime(craftingWeaponAndShieldTimedObject, currenctWeaponAndShieldCraftingContainer, "Sprite_CompleteButton_WeaponShield");
	}

	// A new level has its own Timers: the lines' timers go on counting there.
	void OnLevelWasLoaded(int level)
	{
		timers = null;
		AddTimedObject(craftingTimedObject);
		AddTimedObject(craftingWeaponAndShieldTimedObject);
	}

	// Hard currency to complete a craft now: one per minute left, a started minute counted whole.
	public static int GetCompleteImmediatelyPrice(int remainingSeconds)
	{
		return Mathf.Max(0, (remainingSeconds + 59) / 60);
	}

	// The crafts that the player data holds (equipment not available yet), in the order they were started; now is the server's
	// time of that data. A craft whose time has passed is completed; the first other one of each line is crafted, the rest wait.
	public void LoadCraftingItems(ArrayList equipments, long now)
	{
		StopTimedObject(craftingTimedObject);
		StopTimedObject(craftingWeaponAndShieldTimedObject);
		craftingTimedObject = null;
		craftingWeaponAndShieldTimedObject = null;
		craftingMaskItems.Clear();
		craftingWeaponAndShieldItems.Clear();

		ArrayList crafts = new ArrayList();
		foreach (Equipment equipment in equipments)
		{
			int type = equipment.cEquipment.equipmentType;
			if (equipment.cEquipment.isAvailable == 0 && type >= (int)EquipmentType.ET_MASK && type <= (int)EquipmentType.ET_SHIELD)
			{
				int index = 0;
				while (index < crafts.Count && ((Equipment)crafts[index]).cEquipment.craftStartTime <= equipment.cEquipment.craftStartTime)
				{
					index++;
				}
				crafts.Insert(index, equipment);
			}
		}
		foreach (Equipment equipment in crafts)
		{
			CraftingItem item = new CraftingItem();
			item.equipment = equipment;
			long endTime = equipment.cEquipment.craftStartTime + equipment.cBaseEquipment.productionTime;
			item.remainingTime = (int)System.Math.Min(equipment.cBaseEquipment.productionTime, endTime - now);
			item.status = item.remainingTime > 0 ? CraftingStatus.CS_Waiting : CraftingStatus.CS_Completed;
			if (item.status == CraftingStatus.CS_Completed)
			{
				item.remainingTime = 0;
			}
			GetLine(equipment).Add(item);
		}
		StartNextCraft(craftingMaskItems);
		StartNextCraft(craftingWeaponAndShieldItems);
	}

	// A new craft (the server's answer) goes at the end of its line: crafted at once when the line is free, else it waits.
	public CraftingItem AddCraftingItem(Equipment equipment)
	{
		CraftingItem item = new CraftingItem();
		item.equipment = equipment;
		item.remainingTime = equipment.cBaseEquipment.productionTime;
		item.status = CraftingStatus.CS_Waiting;
		ArrayList line = GetLine(equipment);
		line.Add(item);
		StartNextCraft(line);
		return item;
	}

	private ArrayList GetLine(Equipment equipment)
	{
		return equipment.cEquipment.equipmentType == (int)EquipmentType.ET_MASK ? craftingMaskItems : craftingWeaponAndShieldItems;
	}

	// When the line crafts nothing, its first waiting item is crafted for its time left.
	private void StartNextCraft(ArrayList line)
	{
		bool maskLine = line == craftingMaskItems;
		if ((maskLine ? craftingTimedObject : craftingWeaponAndShieldTimedObject) != null)
		{
			return;
		}
		foreach (CraftingItem item in line)
		{
			if (item.status == CraftingStatus.CS_Waiting)
			{
				item.status = CraftingStatus.CS_Crafting;
				TimedObject timedObject = new TimedObject(item.equipment.cEquipment.equipmentID, item, item.remainingTime, OnCraftFinished, item.equipment.cEquipment.equipmentType);
				if (maskLine)
				{
					craftingTimedObject = timedObject;
				}
				else
				{
					craftingWeaponAndShieldTimedObject = timedObject;
				}
				AddTimedObject(timedObject);
				return;
			}
		}
	}

	// The line's craft is done (its time ran out, or the server completed it at once): the next item starts, the screen shows it.
	private void OnCraftFinished(TimedObject timedObject)
	{
		CraftingItem item = (CraftingItem)timedObject.obj;
		item.status = CraftingStatus.CS_Completed;
		item.remainingTime = 0;
		bool maskLine = craftingMaskItems.Contains(item);
		if (maskLine)
		{
			craftingTimedObject = null;
			StartNextCraft(craftingMaskItems);
		}
		else
		{
			craftingWeaponAndShieldTimedObject = null;
			StartNextCraft(craftingWeaponAndShieldItems);
		}

		if (Application.loadedLevelName == "HomeMenu")
		{
			CraftEquipmentMenu_Manager craftMenu = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>();
			if (maskLine)
			{
				craftMenu.InitCraftMaskItems();
			}
			else
			{
				craftMenu.InitCraftWeaponAndShieldItems();
			}
		}
	}

	private void AddTimedObject(TimedObject timedObject)
	{
		if (timedObject == null)
		{
			return;
		}
		if (timers == null)
		{
			timers = GameObject.Find("Timers").GetComponent<Timers>();
		}
		if (!timers.GetTimedObjects().Contains(timedObject))
		{
			timers.AddTimedObjects(timedObject);
		}
	}

	private void StopTimedObject(TimedObject timedObject)
	{
		if (timedObject != null && timers != null)
		{
			timers.GetTimedObjects().Remove(timedObject);
		}
	}

	private void ShowCraftingTime(TimedObject timedObject, GameObject container, string completeButton)
	{
		if (timedObject == null)
		{
			return;
		}
		CraftingItem item = (CraftingItem)timedObject.obj;
		item.remainingTime = timedObject.seconds;
		if (container == null || item.craftingContainer != container)
		{
			return;
		}
		container.transform.FindChild("Label_RemainingTime").GetComponent<UILabel>().text = timers.GetFormattedTime(timedObject);
		container.transform.FindChild("Sprite_CompleteBack").FindChild(completeButton).FindChild("Label_Cost").GetComponent<UILabel>().text =
			GetCompleteImmediatelyPrice(item.remainingTime).ToString();
	}
}
