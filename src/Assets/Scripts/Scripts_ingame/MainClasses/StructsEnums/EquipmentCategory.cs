/*
 * Nine categories in three blocks of three: weapons, shields and gauntlet, then races.
 */
using UnityEngine;

public enum EquipmentCategory
{
	EC_SWORD = 1,
	EC_BOW = 2,
	EC_AXE = 3,
	
	EC_ROUNDSHIELD = 4,
	EC_GAUNTLET = 5,
	EC_BIGSHIELD = 6,
	
	EC_ELF = 7,
	EC_DWARF = 8,
	EC_HUMAN = 9,
}
