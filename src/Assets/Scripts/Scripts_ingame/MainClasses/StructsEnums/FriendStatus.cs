/*
 * Friend link states: confirmed friend (1), request sent (2) or request received (3).
 */
using UnityEngine;

public enum FriendStatus
{
	FS_Friend = 1,
	FS_RequestSent = 2,
	FS_RequestReceived = 3,
}
