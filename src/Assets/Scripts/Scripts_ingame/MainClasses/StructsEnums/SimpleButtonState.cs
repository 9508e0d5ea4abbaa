/*
 * Two button states, Selected (1) and Unselected (2); the default 0 is neither.
 */
using UnityEngine;

public enum SimpleButtonState
{
	Selected = 1,
	Unselected = 2,
}
