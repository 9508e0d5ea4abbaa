/*
 * Names four bonus stats, HP, critical, defense and evade, as 1 to 4, visible only inside this
 * assembly.
 */
using UnityEngine;

internal enum EQUIP_BONUS
{
	EB_HP = 1,
	EB_CRITICAL = 2,
	EB_DEFENSE = 3,
	EB_EVADE = 4,
}
