/*
 * Race display names indexed by RaceType's number; entry 0 is empty.
 */
using UnityEngine;

public static class UnitNames
{
	public static string[] Names =
	{
		"",
		"Elf",
		"Dwarf",
		"Human",
		"Enemy",
	};

	public static string GetName(RaceType _raceType)
	{
		return Names[(int)_raceType];
	}
}
