using UnityEngine;

/// <summary>
/// 1 to 3. 0 names no AI style.
/// </summary>
public enum Enemy_AI
{
	EA_WISE = 1,			//현명하게 스킬 타입 선택
	EA_RANDOMIZER = 2,		//랜덤 값으로 스킬 선택
	EA_IDIOT = 3,			//멍청하게 스킬 타입 선택
}
