/*
 * Field-only unit record: owner, unitID, race, the ids of its mask, weapon and shield, and
 * isInTeam.
 */
using UnityEngine;

public class CUnit {
	
	public string playerID;
	public string unitID;
	public int race;
	public string maskID;
	public string weaponID;
	public string shieldID;
	public int isInTeam;
}
