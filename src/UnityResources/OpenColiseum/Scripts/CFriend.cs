/*
 * Field-only link from playerID to priendID, with int flags isBlocked and invitation.
 */
using UnityEngine;

public class CFriend {
	
	public string playerID;
	public string priendID;
	public int isBlocked;
	public int invitation;
}
