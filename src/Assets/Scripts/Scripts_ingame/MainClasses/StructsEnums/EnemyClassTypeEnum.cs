/*
 * Numbers enemy classes 1 to 16 in blocks by T2_1, T2_2, T3_1, T3_2 and T4_1 prefix; each name
 * pairs a main-hand piece with a shield or second item.
 */
using UnityEngine;

public enum EnemyClassType
{
	ECT_T2_1_Sword_RoundShield = 1,
	ECT_T2_1_Dagger_Dagger = 2,
	ECT_T2_1_Bow_Gauntlet = 3,
	ECT_T2_1_Axe_BigShield = 4,
	
	ECT_T2_2_Sword_RoundShield = 5,
	ECT_T2_2_Dagger_Dagger = 6,
	ECT_T2_2_Bow_Gauntlet = 7,
	ECT_T2_2_Axe_BigShield = 8,
	
	ECT_T3_1_Sword_BigShield2 = 9,
	ECT_T3_1_Hammer_BigShield2 = 10,
	ECT_T3_1_Axe_BigShield1 = 11,
	
	ECT_T3_2_Sword_BigShield2 = 12,
	ECT_T3_2_Hammer_BigShield2 = 13,
	ECT_T3_2_Axe_BigShield1 = 14,
	
	/// <summary>
	/// The T4_1 block has two entries with generic weapon and shield names.
	/// </summary>
	ECT_T4_1_Weapon1_Shield1 = 15,
	ECT_T4_1_Weapon2_Shield2 = 16,
}
