/*
 * Shield subclasses Equipment and adds no members of its own.
 */
using UnityEngine;

public class Shield : Equipment {
	
}
