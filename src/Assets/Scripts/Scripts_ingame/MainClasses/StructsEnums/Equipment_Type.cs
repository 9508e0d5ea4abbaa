/*
 * Mask, weapon and shield numbered 1 to 3, in EquipType's order.
 */
using UnityEngine;

public enum Equipment_Type
{
	eET_Mask = 1,
	eET_Weapon = 2,
	eET_Shield = 3,
}
