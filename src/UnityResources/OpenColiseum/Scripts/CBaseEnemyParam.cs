/*
 * Field-only record of an id, seven stat values and grow_fac, held by CBaseEquipment.
 */
using UnityEngine;

public class CBaseEnemyParam {
	
	public int id;
	
	public float attack;
	public float defence;
	public float health;
	public float speed;
	public float crit_atk;
	public float crit_def;
	public float fate;
	public float grow_fac;
}
