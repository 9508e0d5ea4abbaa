/*
 * Indexes the two recipe tabs from 0: weapon first, then shield.
 */
using UnityEngine;

public enum RecipeTabs
{
	RT_Weapon = 0,
	RT_Shield = 1,
}
