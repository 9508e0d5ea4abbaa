/*
 * Defines serializable roulette slice types and a Roulette that holds slices parsed from a
 * pipe-separated string.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class ValueClass
{
	public int type;
	public int value;
}

[Serializable]
public class RouletteSlice {
	public RouletteSliceType sliceType;
}

[Serializable]
public class SozaiSlice : RouletteSlice {
	public SozaiType sozaiType;
	public int value;

	public SozaiSlice() {
		sliceType = RouletteSliceType.RSE_Sozai;
	}
}

[Serializable]
public class ArenaTicketSlice : RouletteSlice {
	public int value;

	public ArenaTicketSlice() {
		sliceType = RouletteSliceType.RSE_ArenaTicket;
	}
}

[Serializable]
public class Roulette : System.Object {
	private ArrayList rouletteSlices;		// List of 8 Roulette Slices

	public Roulette()
	{
		rouletteSlices = new ArrayList();
	}

	/// <summary>
	/// Returns the live list, so callers see the results of later PopulateSlices calls.
	/// </summary>
	public ArrayList getRoluetteSlices() {
		return rouletteSlices;
	}

	/// <summary>
	/// Rebuilds the list from "type,value" entries separated by '|'; for example, "3,10" becomes a
	/// sozai slice of type 3 and value 10. Unless there are exactly eight non-empty entries, the
	/// list is left empty. An entry without two integers makes int.Parse or the array indexing
	/// throw.
	/// </summary>
	public void PopulateSlices(String rouletteData)
	{
		rouletteSlices.Clear ();
		String[] sliceStrings = rouletteData.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		{
			if(sliceStrings.Length == 8) {
				for(int i = 0; i < 8; i++) {
					string[] sozaiData = sliceStrings[i].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
					SozaiSlice newSozaiSlice = new SozaiSlice();
					newSozaiSlice.sozaiType = (SozaiType)(int.Parse(sozaiData[0]));
					newSozaiSlice.value = int.Parse(sozaiData[1]);

					rouletteSlices.Add(newSozaiSlice);
				}
			}
		}
	}

}
