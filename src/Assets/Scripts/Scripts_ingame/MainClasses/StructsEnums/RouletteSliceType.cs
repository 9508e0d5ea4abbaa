using UnityEngine;

/// <summary>
/// 1 to 3. 0 names no slice.
/// </summary>
public enum RouletteSliceType
{
	RSE_Sozai = 1, 			//소재
	RSE_ArenaTicket = 2, 	//아레나 티켓
	RSE_Skill = 3, 			//스킬
}
