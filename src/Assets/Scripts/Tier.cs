/*
 * Holds an ordered list of maps; GetMap returns null for any index outside 0 to count minus one
 * rather than throwing.
 */
using UnityEngine;
using System.Collections;

public class Tier {

	private ArrayList maps;
	public Tier()
	{
		maps = new ArrayList();
	}
	
	public void AddMap(Map map)
	{
		maps.Add(map);	
	}
	
	public int GetNofMaps()
	{
		return maps.Count;
	}
	
	public Map GetMap(int index)
	{
		if (index >= 0 && index < maps.Count) {
			return (Map)maps[index];
		} else {
			return null;	
		}
	}
}
