/*
 * Crafting states numbered 1 to 4: completed, waiting, crafting, then empty.
 */
using UnityEngine;

public enum CraftingStatus
{
	CS_Completed = 1,
	CS_Waiting = 2,
	CS_Crafting = 3,
	CS_Empty = 4,
}
