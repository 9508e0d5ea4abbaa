/*
 * Field-only player record covering account identifiers, level and experience, currencies, energy
 * and boost timers stored as long timestamps, battle counts, four unit slots held as strings,
 * inventory limits and session data. Only lastMapID and tempo have initializers, so every other
 * field starts at zero or null.
 */
using UnityEngine;

public class CPlayer {
	
	public string playerID;
	public string userName;
	public string sgn;
	public string deviceID;
	public int level;
	public int maxLevel;
	public int totalXp;
	public int resource;
	public int hardCurrency;
	public int hardCurrencyFree;
	public int hardCurrencyPaid;
	public int energy;
	public int maxEnergy;
	public int energyPrice;
	public long lastEnergyTime;
	public int boostTime;
	public int boostPrice;
	public long lastBoostTime;
	public int arenaTicket;
	public int arenaPoint;
	public int friendPoint;
	public int wonBattleCount;
	public int lostBattleCount;
	public long recordDate;
	public long loginTime;
	public int playTime;
	public string unit1;
	public string unit2;
	public string unit3;
	public string unit4;
	public int banned;
	public string achievements;
	public string leader;
	public string ingredients;
	public string lastMapID="1,3,3,2";
	public int maxMaskLimit;
	public int maxWeaponLimit;
	public int maxShieldLimit;
	public int maxIngredientLimit;
	public string searchID;
	public string session_id;
	public int seqCounter;
	public float tempo=1.0f;
	public string nativeTag;
}
