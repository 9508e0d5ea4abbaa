/*
 * Chooses a message box's buttons: OK alone (0, the default) or OK with Cancel (1).
 */
using UnityEngine;

public enum MessageButtons
{
	MB_OK = 0,
	MB_OKCancel = 1,
}
