/*
 * Adds nothing to Equipment; a battle enemy's mask is made as one.
 */
using UnityEngine;

public class Mask : Equipment {
	
}
