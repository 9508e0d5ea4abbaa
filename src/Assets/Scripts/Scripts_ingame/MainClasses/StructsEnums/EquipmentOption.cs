/*
 * Layers numbered from 1 for mask, weapon and shield; none is 0.
 */
using UnityEngine;

public enum EquipmentOption
{
	EQO_LAYER_MASK = 1,
	EQO_LAYER_WEAPON = 2,
	EQO_LAYER_SHIELD = 3,
}
