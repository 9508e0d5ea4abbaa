/*
 * Field-only equipment template: identity, a type code, rarity, level, base stats with _max
 * counterparts, a recipe string, a CBaseEnemyParam and prices. RenderToTextureManager switches on
 * equipmentType and builds prefab names from equipmentSubType.
 */
using UnityEngine;

public class CBaseEquipment {
	
	public int equipmentID;
	public int equipmentType; // 1- mask, 2-weapon, 3- shield
	public EquipmentCategory category;
	public int rarity;
	public int level;
	public float health;
	public int element;
	public float attack;
	public float critAtk;
	public float defence;
		public float critDef;
	public float faith;
	public float speed;	
	public int productionTime;
	public string recipe;
	public Equipment_SubType equipmentSubType;
	
	public float attackMax;
	public float critAtkMax;
	public float critDefMax;
	public float defenceMax;
	public float faithMax;
	public float growFac;
	public float healthMax;
	public float speedMax;
	
	public CBaseEnemyParam cBaseEnemyParam;
	public int sellPrice;
	public int craftPrice;	
}
