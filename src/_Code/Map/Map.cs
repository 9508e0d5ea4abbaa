/*
 * Bundles a map's base data, progress, battle, rewards, recipe and roulette. Rewards and the
 * recipe are filled from delimited strings.
 */
using System;
using System.Collections;
using UnityEngine;

public class Map {
	public CBaseMap cBaseMap;			// Map information
	public CMap cMap;					// Map progress information
	public int XP;

	public Roulette roulette;
	public int indicator;

	private Battle battle;				// Battle object

	private ArrayList rewards;
	private Recipe recipe;

	private ArrayList rouletteSlots;

	// Constructor
	public Map ()
	{
		battle = new Battle ();
		cBaseMap = new CBaseMap ();
		cMap = new CMap ();
		rewards = new ArrayList ();
		rouletteSlots = new ArrayList ();
		roulette = new Roulette();
	}

	//
	// Sets the Battle for this Base Map
	//
	public void SetBattle (Battle _battle)
	{
		battle = _battle;
	}

	//
	// Gets the Battle for this Base Map
	//
	public Battle GetBattle ()
	{
		return battle;
	}

	/// <summary>
	/// Returns the first reward of the given type, or null when none was parsed.
	/// </summary>
	public Reward GetReward(RewardType rewardType) {
		foreach(Reward rwd in rewards) {
			if(rwd.type == rewardType) {
				return rwd;
			}
		}
		return null;
	}
	
	public Recipe GetRecipe() {
		return recipe;
	}
	
	/// <summary>
	/// Replaces the rewards with "type,value" entries split on '|'; for example, "1,50|2,3" gives
	/// two rewards. The returned list is the same object that GetReward searches.
	/// </summary>
	public ArrayList ParseRewardData(string rewardsStr) {
		
		rewards.Clear ();
		String[] rewardStringByType = rewardsStr.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		
		for(int i = 0; i < rewardStringByType.Length; i++) {
			
			string[] rewardData = rewardStringByType[i].Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
			
			Reward reward = new Reward((RewardType)(int.Parse(rewardData[0])), int.Parse(rewardData[1]));

			rewards.Add (reward);
		}
		
		return rewards;
	}
	
	/// <summary>
	/// An empty string clears the recipe. Otherwise the whole string must be one integer, which is
	/// cast to Equipment_SubType and resolved through the scene's Player object.
	/// </summary>
	public void ParseRecipeData(string recipesStr) {
		Tools.General.DebugLog("Recipe recipesStr " + recipesStr);
		if(recipesStr == string.Empty) {
			recipe = null;
			return;
		}
		
		GARNOREN.MotM.Player player = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player> ();
		
		recipe = new Recipe();
		recipe.cBaseEquipment = player.GetBaseEquipment((Equipment_SubType)(int.Parse(recipesStr)));
	}
	
	
}
