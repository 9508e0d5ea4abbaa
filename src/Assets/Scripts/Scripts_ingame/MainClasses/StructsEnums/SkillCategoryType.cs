using UnityEngine;

/// <summary>
/// 1 to 4. 0 names no category.
/// </summary>
public enum SkillCategoryType
{
	SCT_ATTACK = 1,					//공격형
	SCT_BUFF = 2,					//버프형
	SCT_DEBUFF = 3,					//디버프형
	SCT_RECOVERY = 4,				//회복형
}
