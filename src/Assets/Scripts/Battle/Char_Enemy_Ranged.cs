using UnityEngine;
using System.Collections;

// An enemy with a bow: it shoots its target from where it stands.
public class Char_Enemy_Ranged : Char_Enemy
{
	public override void Attack(GameObject enemy, bool bAttackbyUser)
	{
		base.Attack(enemy, bAttackbyUser);
		StartCoroutine("StartHit", 0.0f);
	}
}
