/*
 * Field-only map record whose roulette, recipes, rewards and waves are kept as raw strings, with
 * nextMapID naming another map.
 */
using UnityEngine;

public class CBaseMap {
	
	public string mapID;
	public int world;
	public int area;
	public int elementType;
	public int map;
	public int energyCost;
	public int waveCount;
	public string roulette;
	public string recipes;
	public string rewards;
	public string waves;
	public string nextMapID;
}
