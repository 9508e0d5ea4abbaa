/*
 * Numbers eight resource kinds, weed through leather, from 1 to 8.
 */
using UnityEngine;

public enum ResourceType
{
	RT_WEED = 1,
	RT_MERCURY = 2,
	RT_CRYSTAL = 3,
	RT_POWDER = 4,
	RT_ORE = 5,
	RT_WOOD = 6,
	RT_BONE = 7,
	RT_LEATHER = 8,
}
