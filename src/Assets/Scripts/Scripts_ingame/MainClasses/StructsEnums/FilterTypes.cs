/*
 * Twelve sort or filter keys numbered 0 to 11, so default(FilterTypes) is FT_Rarity.
 */
using UnityEngine;

public enum FilterTypes
{
	FT_Rarity = 0,
	FT_Element = 1,
	FT_Level = 2,
	FT_AtkPower = 3,
	FT_CritAtk = 4,
	FT_Speed = 5,
	FT_DefPower = 6,
	FT_CritDef = 7,
	FT_Faith = 8,
	FT_GetOrder = 9,
	FT_Cost = 10,
	FT_Price = 11
	
}
