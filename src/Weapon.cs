/*
 * Weapon is an Equipment subclass that adds no members of its own.
 */
using UnityEngine;

public class Weapon : Equipment {
	
}
