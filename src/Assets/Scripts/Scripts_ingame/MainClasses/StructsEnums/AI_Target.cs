/*
 * Picks which side an AI action aims at: enemy (1) or ally (2).
 */
using UnityEngine;

public enum AI_Target
{
	AT_Enemy = 1,
	AT_Ally = 2,
}
