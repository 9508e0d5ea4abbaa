using UnityEngine;

public enum BehaviourAttackType
{
	BAT_STAND = 1,
	BAT_ATTACK = 2,
	BAT_NONE = 3,
}
