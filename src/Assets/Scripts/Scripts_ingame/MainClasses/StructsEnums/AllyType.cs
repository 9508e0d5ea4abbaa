using UnityEngine;

/// <summary>
/// The default value 0 is none of the three kinds.
/// </summary>
public enum AllyType
{
	ET_ALLY = 1,		// 일반 용병
	ET_NONFRIEND = 2,	// 친구가 아닌 찬스 용병
	ET_FRIEND = 3,		// 친구 용병
}
