using UnityEngine;

// One item of a CraftingManager line: the equipment being made, the slot the craft screen shows it in, its time left and state.
public class CraftingItem
{
	public GameObject craftingContainer;
	public Equipment equipment;
	public int remainingTime;
	public CraftingStatus status;
}
