using UnityEngine;

/// <summary>
/// Values are implicit, 0 and 1. Inserting a member renumbers those after it.
/// </summary>
public enum Character_ACTIONS
{
	CA_WALK,
	CA_ATTACK,		//애니메이션 타입
}
