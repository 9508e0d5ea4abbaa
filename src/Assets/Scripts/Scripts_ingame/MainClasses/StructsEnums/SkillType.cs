/*
 * Skill kinds; the mask skill is its only member, valued 1.
 */
using UnityEngine;

public enum SkillType
{
	ST_MASK = 1,
}
