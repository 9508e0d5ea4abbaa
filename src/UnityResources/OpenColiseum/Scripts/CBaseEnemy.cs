/*
 * Public fields only, with no behaviour: an enemy record holding an id, a rarity, seven stats each
 * beside a _max counterpart, and grow_fac.
 */
using UnityEngine;

public class CBaseEnemy {
	
	public int id;
	
	public int rarity;
	
	public float attack;
	public float attack_max;
	public float defence;
	public float defence_max;
	public float health;
	public float health_max;
	public float fate;
	public float fate_max;
	public float speed;
	public float speed_max;
	public float crit_def;
	public float crit_def_max;
	public float crit_atk;
	public float crit_atk_max;
	public float grow_fac;
}
