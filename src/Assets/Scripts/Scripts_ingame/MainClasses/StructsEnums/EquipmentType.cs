/*
 * Mask, weapon and shield take 1 to 3; recipe and extra follow as 4 and 5.
 */
using UnityEngine;

public enum EquipmentType
{
	ET_MASK = 1,
	ET_WEAPON = 2,
	ET_SHIELD = 3,
	
	ET_RECIPE = 4,
	ET_EXTRA = 5,
}
