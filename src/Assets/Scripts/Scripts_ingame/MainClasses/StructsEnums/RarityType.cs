/*
 * Rarities from 1 up; Equipment_Recipe_Sprite.Names is indexed by these values.
 */
using UnityEngine;

public enum RarityType
{
	RT_COMMON = 1,
	RT_RARE = 2,
	RT_SUPER_RARE = 3,
}
