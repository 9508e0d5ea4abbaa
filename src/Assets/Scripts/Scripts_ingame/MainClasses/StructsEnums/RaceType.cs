/*
 * Races elf, dwarf and human are 1 to 3, enemy is 4, and RT_NONE is the zero default.
 */
using UnityEngine;

public enum RaceType
{
	RT_NONE = 0,
	RT_ELF = 1,
	RT_DWARF = 2,
	RT_HUMAN = 3,
	RT_ENEMY = 4,
}
