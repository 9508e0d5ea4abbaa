/*
 * Who a skill is aimed at, numbered 1 to 4: self, ally, allies, enemy.
 */
using UnityEngine;

public enum SkillTargetType
{
	STT_SELF = 1,
	STT_ALLY = 2,
	STT_ALLIES = 3,
	STT_ENEMY = 4,
}
