/*
 * Kinds of equipment, numbered from 1: mask, weapon, shield.
 */
using UnityEngine;

public enum EquipType
{
	EQUIP_TYPE_MASK = 1,
	EQUIP_TYPE_WEAPON = 2,
	EQUIP_TYPE_SHIELD = 3,
}
