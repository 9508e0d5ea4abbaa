using UnityEngine;
using System.Collections;

// An enemy with a sword, dagger, axe or hammer: it runs to its target to hit it.
public class Char_Enemy_Melee : Char_Enemy
{
	public override void Attack(GameObject enemy, bool bAttackbyUser)
	{
		base.Attack(enemy, bAttackbyUser);
		RunToEnemy();
	}
}
