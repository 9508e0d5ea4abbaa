/*
 * No explicit values, so members count 0 to 5 in order; reordering changes stored numbers.
 */
using UnityEngine;

public enum Character_STATES
{
	CS_MOVING,
	CS_IDLE,
	CS_ATTACKING,
	CS_ARROW_FINISH,
	CS_TRACKING,
	CS_WEAPON_DRAWN,//무기 착용여부
}
