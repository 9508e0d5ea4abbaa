/*
 * Separates news items (1) from event items (2); default 0 is neither.
 */
using UnityEngine;

public enum NewsType
{
	NT_News = 1,
	NT_Event= 2,
}
