/*
 * Holds fixed lookup tables of per-map strings. GetNofMaps reads a single entry from MapData by
 * world, area and element index.
 */
using UnityEngine;
 
public class World  {
	
	/// <summary>
	/// Six rows of four entries each, holding character type names or null.
	/// </summary>
	public static string[, ] MapCharacterData = {
		{null, "Shaman", "Human", "Human"},
		{"Human", "Shaman", "Human", "Human"},
		{null, null, "Shaman", "Human"},
		{"Elf", null, null, "Shaman"},
		{"Human", "Human", null, null},
		{"Shaman", "Human", "Human", null}
	};
	
	/// <summary>
	/// Indexed [world, area, element] with sizes 4, 5 and 6; world 0, area 0 and element 0 hold
	/// only null.
	/// </summary>
	public static string[,,] MapData = { 
		{
			{null,null,null,null,null,null}, 	//Area 0
			{null,null,null,null,null,null}, 	//Area 1
			{null,null,null,null,null,null}, 	//Area 2
			{null,null,null,null,null,null}, 	//Area 3
			{null,null,null,null,null,null} 	//Area 4		
		},
		{
			{null, null, null, null, null, null}, 	//Area 0
			{null, "3", "3", "3", "3", "4"}, 	//Area 1
			{null, "3", "3", "3", "3", "4"},	//Area 2
			{null, "3", "3", "3", "3", "4"}, 	//Area 3
			{null, "3", "3", "3", "3", "4"} 	//Area 4
		},
		{
			{null, null, null, null, null, null}, 	//Area 0
			{null, "5", "5", "5", "5", "6"}, 	//Area 1
			{null, "5", "5", "5", "5", "6"},	//Area 2
			{null, "5", "5", "5", "5", "6"}, 	//Area 3
			{null, "5", "5", "5", "5", "6"} 	//Area 4
		},
		{
			{null, null, null, null, null, null}, 	//Area 0
			{null, "5", "5", "5", "5", "6"}, 	//Area 1
			{null, "5", "5", "5", "5", "6"},	//Area 2
			{null, "5", "5", "5", "5", "6"}, 	//Area 3
			{null, "5", "5", "5", "5", "6"} 	//Area 4
		}
	};
	
	
	/// <summary>
	/// Returns the stored string, which may be null; for example, GetNofMaps(1, 2, 5) returns "4".
	/// </summary>
	public static string GetNofMaps(int world, int area, int element){
		return World.MapData[world, area, element];		
	}
}
