/*
 * Pairs an ingredient type with a count; the parameterless constructor leaves the type at its
 * default value and the count at zero.
 */
using UnityEngine;

public class Ingredient {

	public SozaiType type;
	public int count;
	
	public Ingredient() {
		
	}
	
	public Ingredient( SozaiType Type, int Count) {
		type = Type;
		count = Count;
	}
}
