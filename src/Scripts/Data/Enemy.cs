using UnityEngine;

// A battle opponent: a Unit with the enemy table's class and type.
public class Enemy : Unit
{
	public CBaseEnemy cbaseEnemy;
	public EnemyClassType enemyClassType;
	public EnemyType enemyType;
}
