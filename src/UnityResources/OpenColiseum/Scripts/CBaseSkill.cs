using UnityEngine;

/// <summary>
/// Skill definition. data is held as an unparsed string.
/// </summary>
public class CBaseSkill {
	
	public int skillID;
	public int type; // base elementType
	public int subType; // Special Attribute Sub Type
	public int category; // skill category ( ex: Physical, Magic ... )
	public int rarity;
	public string data;
}
