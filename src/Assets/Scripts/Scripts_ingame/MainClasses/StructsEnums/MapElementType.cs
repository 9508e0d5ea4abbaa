/*
 * Reuses the four element numbers 1 to 4 from ElementType and adds MET_ALL as 5.
 */
using UnityEngine;

public enum MapElementType
{
	MET_FIRE = 1,
	MET_WATER = 2,
	MET_LIFE = 3,
	MET_STONE = 4,
	
	MET_ALL = 5,
}
