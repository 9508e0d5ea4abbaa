/*
 * Numbers attack behaviours 0 to 3; eBAT_Str holds 0, which is the default value.
 */
using UnityEngine;

public enum BehaviourAttackType
{
	eBAT_Str = 0,
	BAT_STAND = 1,
	BAT_ATTACK = 2,
	BAT_NONE = 3,
}
