/*
 * Describes a wave as an ordered list of enemy entries, each with a type, level and rarity;
 * GetEnemy returns null outside the valid range.
 */
using UnityEngine;
using System.Collections;

public class WaveEnemy 
{
	public EnemyType enemyType;
	public int level;
	public int rarity;
}

public class Wave 
{	
	public ArrayList enemies;
	
	public Wave()
	{
		enemies = new ArrayList();
	}
	
	public WaveEnemy GetEnemy(int index)
	{
		if (index >= 0 && index < enemies.Count) {
			return (WaveEnemy)enemies[index];
		} else {
			return null;	
		}
	}
	
	public int GetNofEnemies()
	{
		return enemies.Count;
	}
	
	public void InsertWaveEnemy(WaveEnemy waveEnemy, int index)
	{
		// ArrayList.Insert accepts indices 0 through Count and throws ArgumentOutOfRangeException
		// otherwise.
		enemies.Insert(index, waveEnemy);
	}
	
	public void AddWaveEnemy(WaveEnemy waveEnemy)
	{
		enemies.Add(waveEnemy);	
	}
	
	public void RemoveWaveEnemy(WaveEnemy waveEnemy)
	{
		// Removes the first entry equal by reference; an absent entry is ignored.
		enemies.Remove(waveEnemy);	
	}
		
}
