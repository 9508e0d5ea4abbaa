using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a country's areas in insertion order. The list is untyped, so GetArea casts each entry
/// back to Area.
/// </summary>
public class Country {

	// List of areas for each country
	private ArrayList areas;

	public Country ()
	{
		areas = new ArrayList ();
	}
	
	/// <summary>
	/// Adds the area.
	/// </summary>
	/// <param name="area">Area.</param>
	public void AddArea (Area area)
	{
		areas.Add (area);
	}
	
	/// <summary>
	/// Gets the nof areas.
	/// </summary>
	/// <returns>The nof areas.</returns>
	public int GetNofAreas ()
	{
		return areas.Count;
	}
	
	/// <summary>
	/// Removes the area.
	/// </summary>
	/// <param name="area">Area.</param>
	public void RemoveArea (Area area)
	{
		areas.Remove (area);
	}
	
	/// <summary>
	/// Gets the area.
	/// </summary>
	/// <returns>The area.</returns>
	/// <param name="index">Index.</param>
	public Area GetArea (int index)
	{
		// An out-of-range index returns null instead of throwing, so callers must check for null.
		if(index >= 0 && index < areas.Count)
		{
			return (Area) areas[index];
		}
		return null;
	}
}
