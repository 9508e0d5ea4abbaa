/*
 * Weapon skill effects; unlike most enums here, 0 stands for no skill.
 */
using UnityEngine;

public enum SkillWeaponType
{
	SWT_NONE = 0,
	SWT_STUN = 1,
	SWT_CRITICAL_ATK = 2,
	SWT_DEC_DEF = 3,
	SWT_INFECTION_ATK = 4,
}
