using UnityEngine;

/// <summary>
/// 캐릭터 타입
/// </summary>
public enum Char_Types
{
	/// <summary>
	/// CT_ALLY is 0 and is what an unset field holds.
	/// </summary>
	CT_ALLY = 0, 		//용병 캐릭터 쪽 배치
	CA_ENEMY = 1, 		//몬스터 캐릭터 쪽 배치
	CT_OPPONENT = 2 	//상대방 유저 캐릭터 쪽 배치 . 아레나 전투에서만 사용
	
}
