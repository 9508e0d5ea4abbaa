/*
 * Field-only record of one equipment item owned by playerID, with a string equipmentID, an int
 * baseEquipmentID, current stats, a skill, a crafting start time and int flags.
 */
using UnityEngine;

public class CEquipment {
	
	public string playerID;
	public string equipmentID;
	public int baseEquipmentID;
	public int equipmentType;
	public int level;
	public int totalXp;
	public float health;
	public float attack;
	public float defence;
	public float critAtk;
	public float critDef;
	public float faith;
	public float speed;
	public int baseSkillID;
	public int skillLevel;
	public long craftStartTime;
	public int isAvailable;
	public int isInInventory;
	
	// for flocking effects
	public string roulette;
	public int indicator;
	public int indicatorCount;
	public int adjust;
}
