/*
 * Four skill attack patterns numbered 1 to 4, with SAT_NONE as the last.
 */
using UnityEngine;

public enum SkillAttackType
{
	SAT_STAND = 1,
	SAT_RUN_SKILLUSE = 2,
	SAT_SKILLUSE_RUN = 3,
	SAT_NONE = 4,
}
