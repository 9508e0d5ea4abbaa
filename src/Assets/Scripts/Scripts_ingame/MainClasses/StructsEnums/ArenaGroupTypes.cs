/*
 * Ranks arena groups by difficulty, from easy (1) through intermediate to hard (3).
 */
using UnityEngine;

public enum ArenaGroupTypes
{
	AGT_EASY = 1,
	AGT_INTERMEDIATE = 2,
	AGT_HARD = 3,
}
