/*
 * Field-only record tying playerID to a mapID and its world, area, element and map numbers.
 */
using UnityEngine;

public class CMap {
	
	public string playerID;
	public string mapID;
	public int world;
	public int area;
	public int element;
	public int map;
}
