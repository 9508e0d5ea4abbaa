/*
 * Field-only pairing of playerID with a baseEquipmentID; Recipe holds one of these as cRecipe.
 */
using UnityEngine;

public class CRecipe {
	
	public string playerID;
	public int baseEquipmentID;
}
