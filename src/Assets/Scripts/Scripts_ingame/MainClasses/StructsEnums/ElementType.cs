/*
 * Numbers the four elements fire, water, life and stone from 1 to 4.
 */
using UnityEngine;

public enum ElementType
{
	ET_FIRE = 1,
	ET_WATER = 2,
	ET_LIFE = 3,
	ET_STONE = 4,
}
