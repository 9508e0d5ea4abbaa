/*
 * Five enemy kinds by T2 to T4 prefix; level ranges sit beside each group's first entry.
 */
using UnityEngine;

public enum EnemyType
{
	ET_T2_M1 = 1,	//Level: 110 ~ 200
	ET_T2_M2 = 2,
	
	ET_T3_M1 = 3,	//Level: 220 ~ 300
	ET_T3_M2 = 4,
	
	ET_T4_M1 = 5	//Level: 230 ~ 300
}
