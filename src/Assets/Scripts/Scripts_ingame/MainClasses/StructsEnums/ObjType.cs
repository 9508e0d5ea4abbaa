/*
 * Classifies a value as an object (1), an array (2) or unknown (3).
 */
using UnityEngine;

public enum ObjType
{
	OBJECT = 1,
	ARRAY = 2,
	UNKNOWN = 3, 
}
