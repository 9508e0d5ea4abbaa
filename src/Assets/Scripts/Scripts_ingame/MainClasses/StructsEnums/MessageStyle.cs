using UnityEngine;

/// <summary>
/// x is 0 and is what an unset field holds.
/// </summary>
public enum MessageStyle
{
	x = 0, //콥스코드 1,8,10,11,12,15, _C
	y = 1, //콥스코드 8,12,15_I,15_S,16_I,17_C,17, _I
}
