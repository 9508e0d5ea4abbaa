using UnityEngine;

// On a craft screen slot (waiting or completed): the equipment that the slot holds.
public class CraftTimingItem : MonoBehaviour
{
	public Equipment equipment_Crafted;
}
