using UnityEngine;
using System.Collections;
using ServerCom;

namespace GARNOREN.MotM
{
	// The battle's part: the wave enemies (from the base enemy table, Resources/BaseEnemies.json), the helper's unit,
	// the battle tempo, the paid continue after a lost battle and the debug tool's unlocks.
	public partial class Player
	{
		/// <summary>
		/// Keyed by CBaseEnemy.id, which is enemy type * 10 + rarity. Filled on the first
		/// GetBaseEnemy call, not in Awake.
		/// </summary>
		private Hashtable baseEnemies;
		/// <summary>
		/// Keyed by CBaseEnemyParam.id, which is the EnemyClassType value. Filled in the same load
		/// as baseEnemies, so it stays null until GetBaseEnemy has run once.
		/// </summary>
		private Hashtable baseEnemyParams;
		/// <summary>
		/// Cached with the helper it was built for. GetAllyUnit rebuilds it only when
		/// lastSelectedFriend is another object.
		/// </summary>
		private Unit allyUnit;
		private PlayerShortDesc allyUnitFriend;

		#region Enemies
		// {"enemies": [CBaseEnemy with its "enemyType"], "params": [CBaseEnemyParam, id = EnemyClassType]}: the stats of an
		// enemy type and rarity from level 1 to 60, and the factors of each enemy class (weapon and shield) on them.
		private void ReadBaseEnemies()
		{
			// Both tables are replaced together. A later call reloads the file from scratch.
			baseEnemies = new Hashtable();
			baseEnemyParams = new Hashtable();
			TextAsset baseEnemyTable = (TextAsset)Resources.Load("BaseEnemies");
			Hashtable table = (Hashtable)NGUIJson.jsonDecode(baseEnemyTable.text);
			foreach (Hashtable data in (ArrayList)table["enemies"])
			{
				CBaseEnemy baseEnemy = new CBaseEnemy();
				ReadFields(baseEnemy, data);
				// On a duplicate id in the file, the later entry wins.
				baseEnemies[baseEnemy.id] = baseEnemy;
			}
			foreach (Hashtable data in (ArrayList)table["params"])
			{
				CBaseEnemyParam enemyParam = new CBaseEnemyParam();
				ReadFields(enemyParam, data);
				baseEnemyParams[enemyParam.id] = enemyParam;
			}
		}

		// The base enemy of that type and rarity: its id is type * 10 + rarity.
		private CBaseEnemy GetBaseEnemy(int baseEnemyID)
		{
			if (baseEnemies == null)
			{
				ReadBaseEnemies();
			}
			return (CBaseEnemy)baseEnemies[baseEnemyID];
		}

		// A wave's enemy at that level: its mask carries the base enemy's stats with its class's factors and the map's element
		// (a map of all elements draws one at random), its weapon and shield carry the given skills.
		public Enemy CreateEnemy(int rarity, EnemyClassType enemyClassType, EnemyType enemyType, int level,
			SkillMaskType maskType, SkillWeaponType weaponType, SkillShieldType shieldType)
		{
			Enemy enemy = new Enemy();
			enemy.cbaseEnemy = GetBaseEnemy((int)enemyType * 10 + rarity);
			enemy.enemyClassType = enemyClassType;
			enemy.enemyType = enemyType;
			enemy.cUnit.race = (int)RaceType.RT_ENEMY;
			// currentMap must already hold the map being played.
			int element = currentMap.cBaseMap.elementType;
			if (element == (int)MapElementType.MET_ALL)
			{
				// Random.Range on ints excludes its maximum, so the + 1 lets ET_STONE be drawn.
				// Every value from ET_FIRE to ET_STONE can come up.
				element = Random.Range((int)ElementType.ET_FIRE, (int)ElementType.ET_STONE + 1);
			}

			CBaseEquipment maskBase = CreateEnemyBaseEquipment(EquipmentType.ET_MASK, rarity, element);
			CBaseEnemy stats = enemy.cbaseEnemy;
			maskBase.health = stats.health;
			maskBase.healthMax = stats.health_max;
			maskBase.attack = stats.attack;
			maskBase.attackMax = stats.attack_max;
			maskBase.defence = stats.defence;
			maskBase.defenceMax = stats.defence_max;
			maskBase.critAtk = stats.crit_atk;
			maskBase.critAtkMax = stats.crit_atk_max;
			maskBase.critDef = stats.crit_def;
			maskBase.critDefMax = stats.crit_def_max;
			maskBase.faith = stats.fate;
			maskBase.faithMax = stats.fate_max;
			maskBase.speed = stats.speed;
			maskBase.speedMax = stats.speed_max;
			maskBase.growFac = stats.grow_fac;
			// Null when the file has no params for this class.
			maskBase.cBaseEnemyParam = (CBaseEnemyParam)baseEnemyParams[(int)enemyClassType];

			enemy.mask = (Mask)CreateEnemyEquipment(new Mask(), maskBase, level, (int)maskType);
			enemy.weapon = (Weapon)CreateEnemyEquipment(new Weapon(), CreateEnemyBaseEquipment(EquipmentType.ET_WEAPON, rarity, element), level, (int)weaponType);
			enemy.shield = (Shield)CreateEnemyEquipment(new Shield(), CreateEnemyBaseEquipment(EquipmentType.ET_SHIELD, rarity, element), level, (int)shieldType);
			return enemy;
		}

		private CBaseEquipment CreateEnemyBaseEquipment(EquipmentType type, int rarity, int element)
		{
			CBaseEquipment baseEquipment = new CBaseEquipment();
			baseEquipment.equipmentType = (int)type;
			baseEquipment.rarity = rarity;
			baseEquipment.element = element;
			// The level stays 1 on the base. The real level goes on the equipment's record.
			baseEquipment.level = 1;
			return baseEquipment;
		}

		// An equipment of the enemy's at its level, with its params; skillType 0 is no skill (a mask always holds one to set).
		private Equipment CreateEnemyEquipment(Equipment equipment, CBaseEquipment baseEquipment, int level, int skillType)
		{
			equipment.cBaseEquipment = baseEquipment;
			equipment.cEquipment.equipmentType = baseEquipment.equipmentType;
			equipment.cEquipment.level = level;
			equipment.cEquipment.skillLevel = 1;
			equipment.cEquipment.baseSkillID = skillType;
			equipment.bFilled = true;
			// A mask gets a skill even when maskType is 0. A weapon or shield gets one only for a
			// non-zero skill type.
			if (skillType != 0 || baseEquipment.equipmentType == (int)EquipmentType.ET_MASK)
			{
				equipment.skill = new Skill();
				// Equipment type and SkillType are cast one to the other, so their values must
				// line up.
				equipment.skill.type = (SkillType)baseEquipment.equipmentType;
				equipment.skill.subType = skillType;
				equipment.skill.cBaseSkill.skillID = skillType;
				equipment.skill.cBaseSkill.subType = skillType;
				// The skill's type holds the equipment's element.
				equipment.skill.cBaseSkill.type = baseEquipment.element;
				equipment.skill.cBaseSkill.rarity = baseEquipment.rarity;
			}
			// Runs after the skill is set, so the params can take the skill into account.
			equipment.UpdateParams();
			return equipment;
		}

		// The experience a killed enemy gives: 10 plus its level, times its rarity.
		public int GetEnemyExperienceRewardByLevel(int baseEnemyID, int level)
		{
			// Example: level 5 at rarity 3 gives (10 + 5) * 3 = 45. baseEnemyID is the type * 10 +
			// rarity id.
			return (10 + level) * GetBaseEnemy(baseEnemyID).rarity;
		}
		#endregion

		#region Helper
		// The helper chosen for the battle (lastSelectedFriend) as a unit: its mask at its level with its skill, and the
		// first weapon and shield of its race at the mask's rarity. The same unit for as long as the same helper is chosen.
		public Unit GetAllyUnit()
		{
			if (lastSelectedFriend == null)
			{
				return null;
			}
			// Compared by reference. A new PlayerShortDesc for the same friend builds a new unit.
			if (allyUnit != null && allyUnitFriend == lastSelectedFriend)
			{
				return allyUnit;
			}
			CBaseEquipment maskBase = GetBaseEquipment(lastSelectedFriend.equipmentSubType);
			// Mask categories from EC_ELF on map one to one onto races from RT_ELF on. Example: an
			// EC_ELF mask gives RT_ELF.
			int race = (int)maskBase.category - (int)EquipmentCategory.EC_ELF + (int)RaceType.RT_ELF;
			EquipmentCategory[] weaponCategories = { EquipmentCategory.EC_BOW, EquipmentCategory.EC_AXE, EquipmentCategory.EC_SWORD };
			EquipmentCategory[] shieldCategories = { EquipmentCategory.EC_GAUNTLET, EquipmentCategory.EC_BIGSHIELD, EquipmentCategory.EC_ROUNDSHIELD };

			allyUnit = new Unit();
			allyUnit.cUnit.playerID = lastSelectedFriend.PlayerID;
			allyUnit.cUnit.race = race;
			allyUnit.mask = (Mask)CreateAllyEquipment(maskBase, lastSelectedFriend.MaskSkill);
			// race - 1 indexes both arrays, so race must be 1 to 3 here. Race 1 takes the bow and
			// the gauntlet.
			allyUnit.weapon = (Weapon)CreateAllyEquipment(GetFirstBaseEquipment(weaponCategories[race - 1], maskBase.rarity), 0);
			allyUnit.shield = (Shield)CreateAllyEquipment(GetFirstBaseEquipment(shieldCategories[race - 1], maskBase.rarity), 0);
			// Stored last, after the unit is fully built.
			allyUnitFriend = lastSelectedFriend;
			return allyUnit;
		}

		private Equipment CreateAllyEquipment(CBaseEquipment baseEquipment, int skillID)
		{
			CEquipment cEquipment = new CEquipment();
			cEquipment.playerID = lastSelectedFriend.PlayerID;
			cEquipment.baseEquipmentID = baseEquipment.equipmentID;
			cEquipment.equipmentType = baseEquipment.equipmentType;
			// The level is at least 1, even when the friend's MaskLevel is 0 or below.
			cEquipment.level = Mathf.Max(1, lastSelectedFriend.MaskLevel);
			cEquipment.baseSkillID = skillID;
			cEquipment.skillLevel = 1;
			return CreateEquipment(cEquipment);
		}

		// The base equipment of that category and rarity with the lowest id.
		private CBaseEquipment GetFirstBaseEquipment(EquipmentCategory category, int rarity)
		{
			CBaseEquipment first = null;
			// Hashtable order is not defined. Taking the lowest id makes the pick the same on
			// every run.
			foreach (CBaseEquipment baseEquipment in baseEquipments.Values)
			{
				if (baseEquipment.category == category && baseEquipment.rarity == rarity
					&& (first == null || baseEquipment.equipmentID < first.equipmentID))
				{
					first = baseEquipment;
				}
			}
			return first;
		}
		#endregion

		#region Battle
		public float GetBattleTempo()
		{
			// The tempo lives in cPlayer. Reading the player data again replaces cPlayer, and this
			// value with it.
			return cPlayer.tempo;
		}

		public void SetBattleTempo(float tempo)
		{
			cPlayer.tempo = tempo;
		}

		// Continues a lost battle for hard currency: the server takes it and answers {"hardCurrency", "hardCurrencyFree",
		// "hardCurrencyPaid"}; then the lose screen closes and the team comes back to life. Too little: a message.
		public void RequestPaidContinueQuest()
		{
			wwwRequest.PushRequestToQueue(OnRequestPaidContinueQuest, Methods.RequestPaidContinueQuest, true);
		}

		private void OnRequestPaidContinueQuest(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			// Every error answer shows this message, whatever the error was.
			if (json == null)
			{
				GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox("NOT ENOUGH GEMS",
					"You do not have enough gems to continue the battle.", MessageButtons.MB_OK, null, string.Empty);
				return;
			}
			// Only the keys in the answer change. Other cPlayer fields keep their values.
			ReadFields(cPlayer, json);
			// Needs the battle level's "Manager" and "Spawner" objects.
			GameObject.Find("Manager").GetComponent<Manager_Battle>().Close_PaidPanel();
			GameObject.Find("Spawner").GetComponent<Battle_Spawner>().ReviveCharacters();
		}

		// The debug tool: 1 opens every map, 2 gives every recipe, 3 raises every mask skill to its top level, 4 unlimited
		// currency. The server answers {"player": CPlayer, "recipes": [the CRecipe given], "equipments": [the CEquipment changed]}.
		public void RequestUnlock(int unlockType)
		{
			wwwRequest.PushRequestToQueue(OnRequestUnlock, Methods.RequestUnlock, true, new CParam("type", unlockType));
		}

		private void OnRequestUnlock(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			ReadFields(cPlayer, (Hashtable)json["player"]);
			ReadCraftData(json);
			foreach (Hashtable data in (ArrayList)json["equipments"])
			{
				// Each changed equipment is updated in place, so units already holding the object
				// see the new values.
				Equipment equipment = GetEquipment(data["equipmentID"].ToString());
				ReadFields(equipment.cEquipment, data);
				// Runs after its fields are read, so the params use the new level and skill.
				equipment.UpdateParams();
			}
		}
		#endregion
	}
}
