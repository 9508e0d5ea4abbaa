using System;
using System.Collections;
using UnityEngine;

public class Area {

	private ArrayList tiers;

	public Area ()
	{
		tiers = new ArrayList();
	}
	
	/// <summary>
	/// Adds the tier.
	/// </summary>
	/// <param name="tier">Tier.</param>
	public void AddTier(Tier tier)
	{
		tiers.Add (tier);
	}
	
	/// <summary>
	/// Gets the nof tiers.
	/// </summary>
	/// <returns>The nof tiers.</returns>
	public int GetNofTiers()
	{
		return tiers.Count;
	}

	/// <summary>
	/// Gets the tier.
	/// </summary>
	/// <returns>The tier.</returns>
	/// <param name="index">Index.</param>
	public Tier GetTier (int index)
	{
		// Returns null instead of throwing when the index is out of range, so callers must check
		// for null. The cast holds because AddTier is the only way in.
		if(index >= 0 && index < tiers.Count)
		{
			return (Tier) tiers[index];
		}
		return null;
	}
}
