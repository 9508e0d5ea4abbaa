using UnityEngine;

/// <summary>
/// 1 to 4, matching the SkillCategoryType numbers one for one.
/// </summary>
public enum SkillEffectType
{
	SET_ATTACK = 1,					//스킬종류에 따른 플레이어 이펙트 소환 위치1
	SET_BUFF = 2,					//스킬종류에 따른 플레이어 이펙트 소환 위치2
	SET_DEBUFF = 3,					//스킬종류에 따른 플레이어 이펙트 소환 위치3
	SET_RECOVERY = 4,				//스킬종류에 따른 플레이어 이펙트 소환 위치4
}
