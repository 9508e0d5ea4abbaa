/*
 * Keeps an ordered list of waves. An out-of-range index gives null from GetWave and false from
 * RemoveWave instead of throwing, and GetNumOfWaves and GetNofWaves both return the same count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Battle {

	// List of Waves
	private ArrayList waves;

	public Battle ()
	{
		waves = new ArrayList ();
	}

	//
	// Add a Wave to the Wave list
	//
	public void AddWave (Wave wave)
	{
		waves.Add (wave);
	}

	public Wave GetWave (int index)
	{
		if(index >= 0 && index < waves.Count)
		{
			return (Wave) waves[index];
		}
		return null;
	}
	
	public bool RemoveWave (int index)
	{
		try {
			waves.RemoveAt(index);
			return true;
		} catch (ArgumentOutOfRangeException) {
			return false;
		}
	}
	
	public void ClearWaves ()
	{
		waves.Clear ();
	}
	
	public int GetNumOfWaves ()
	{
		return waves.Count;
	}

	public int GetNofWaves()
	{
		return waves.Count;
	}
}
