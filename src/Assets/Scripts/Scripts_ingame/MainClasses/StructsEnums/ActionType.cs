/*
 * Tells a normal attack (1) from a gauge attack (2); the default 0 names neither.
 */
using UnityEngine;

public enum ActionType
{
	AT_NORMAL_ATTACK = 1,
	AT_GAUGE_ATTACK = 2,
}
