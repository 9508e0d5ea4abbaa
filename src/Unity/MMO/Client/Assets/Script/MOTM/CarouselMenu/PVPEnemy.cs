/*
 * Holds an opponent's name and ordered unit list; GetUnit returns null for indexes at or beyond
 * the end.
 */
using System;
using System.Collections;

public class PVPEnemy
{
	public String 			playerName;
	private ArrayList		units = new ArrayList();

	public PVPEnemy()
	{
	}

	public Unit GetUnit(int index)
	{
		if(index < units.Count)
		{
			return (Unit)units[index];
		}
		return null;
	}

	public void AddUnit(Unit unit)
	{
		units.Add(unit);
	}

	public int GetUnitsSize()
	{
		return units.Count;
	}

}
