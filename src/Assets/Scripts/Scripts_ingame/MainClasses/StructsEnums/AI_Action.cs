/*
 * Two AI actions, attack (1) and defend (2); the default 0 matches neither.
 */
using UnityEngine;

public enum AI_Action
{
	AA_Attack = 1,
	AA_Defend = 2,
}
