/*
 * Ranks equipment rarity from common (1) through rare to super rare (3).
 */
using UnityEngine;

public enum EquipmentRarity
{
	ER_COMMON = 1,
	ER_RARE = 2,
	ER_SUPERRARE = 3,
}
