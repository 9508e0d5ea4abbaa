using UnityEngine;
using System.Collections;
using System.Globalization;
using System.Reflection;
using ServerCom;

namespace GARNOREN.MotM
{
	// The game's hub on the object "Player", kept across levels: the player's data, the managers the screens use,
	// and every server request (pushed through the WWWRequest on this object). Topics add their parts in Player.<Topic>.cs.
	public partial class Player : MonoBehaviour
	{
		/// <summary>
		/// Set in the inspector. Awake uses the tutorial, dialogue and localization managers at
		/// once.
		/// </summary>
		public LocalizationManager localizationManager;
		public TutorialManager tutorialManager;
		public DialogueManager dialogueManager;
		public AchievementManager achievementManager;
		public PushNotificationManager pushNotificationManager;
		public GameObject craftingManager;

		// Set by the options' transfer: the next registration asks whether to take over the game of that code.
		public string transferCode = string.Empty;

		// What the tutorial and dialogue managers read: the kind of battle chosen last, and whether world 3's last quest was won.
		public BattleType bPressedQUESTorPVP;
		public bool bWorld3Quests_Finished;

		private WWWRequest wwwRequest;
		private SoundManager soundManager;
		private bool bStarted;
		private bool bLoggingIn;

		/// <summary>
		/// Replaced, not refilled, on each data load and on removal. A reference taken through
		/// GetCPlayer then holds the old object.
		/// </summary>
		private CPlayer cPlayer = new CPlayer();
		private ArrayList teamUnits = new ArrayList();
		private ArrayList equipments = new ArrayList();
		private Ingredients ingredients = new Ingredients(string.Empty);
		private Hashtable baseEquipments = new Hashtable();
		private Map currentMap = new Map();

		void Awake()
		{
			// Keeps this object alive across levels, so OnLevelWasLoaded runs here on every level
			// load.
			DontDestroyOnLoad(gameObject);

			wwwRequest = GetComponent<WWWRequest>();
			wwwRequest.SetSystemCallbackFunc(OnServerSystemState);
			soundManager = GetComponent<SoundManager>();

			// DialogueManager finds the tutorial manager by its object's name.
			tutorialManager.gameObject.name = "TutorialManager";
			tutorialManager.player = this;
			dialogueManager.player = this;
			localizationManager.init(null);
			// Sets the tutorial manager's flags by reflection. tutorialManager must be assigned
			// before this runs.
			ReadTutorialProgress();

			TextAsset baseEquipmentTable = (TextAsset)Resources.Load("BaseEquipments");
			// The root of this file is an array, unlike BaseEnemies, whose root is an object.
			foreach (Hashtable data in (ArrayList)NGUIJson.jsonDecode(baseEquipmentTable.text))
			{
				CBaseEquipment baseEquipment = new CBaseEquipment();
				ReadFields(baseEquipment, data);
				// Keyed by the int equipmentID, which is how GetBaseEquipment(int) looks entries
				// up.
				baseEquipments[baseEquipment.equipmentID] = baseEquipment;
			}
		}

		// One frame later, when the level's other scripts (the WWWRequest too) have started.
		IEnumerator Start()
		{
			yield return null;
			bStarted = true;
			LoginWithStoredIds();
		}

		void OnLevelWasLoaded(int level)
		{
			// Before Start has run, Start does the first login itself.
			if (bStarted)
			{
				LoginWithStoredIds();
			}
		}

		#region Login
		public void RegisterNewPlayer(string name)
		{
			name = name.Trim();
			// A name of only spaces is never sent.
			if (name == string.Empty)
			{
				return;
			}
			wwwRequest.PushRequestToQueue(OnRegisterNewPlayer, Methods.RegisterNewPlayer, true, new CParam("name", name));
		}

		// Answer of the login screen's question (Button_Yes / Button_No) after a registration with a transfer code:
		// take over the game of that code, or keep the new one.
		public void ResolveAnotherGame(bool takeOver)
		{
			// Needs the session the registration left in the WWWRequest.
			if (wwwRequest.GetSessionID() == string.Empty)
			{
				return;
			}
			wwwRequest.PushRequestToQueue(OnResolveAnotherGame, Methods.ResolveAnotherGame, true,
				new CParam("transfer_code", transferCode), new CParam("take_over", takeOver ? 1 : 0));
		}

		public void RemovePlayer()
		{
			wwwRequest.PushRequestToQueue(OnRemovePlayer, Methods.RemovePlayer, true);
		}

		// On the login level, a player registered on this device before logs in by itself.
		private void LoginWithStoredIds()
		{
			// bLoggingIn stops a second login while one is running. It is cleared on failure and
			// once the player data has been read.
			if (bLoggingIn || Application.loadedLevelName != "PlayerLogin" || transferCode != string.Empty || !PlayerPrefs.HasKey("PlayerID"))
			{
				return;
			}
			bLoggingIn = true;
			wwwRequest.PushRequestToQueue(OnLoginPlayer, Methods.LoginPlayer, true,
				new CParam("player_id", PlayerPrefs.GetString("PlayerID")), new CParam("auth_token", PlayerPrefs.GetString("AuthToken")));
		}

		private void OnRegisterNewPlayer(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				return;
			}
			KeepAccountIds(json);
			// With a transfer code the login screen's panelConnect now asks; ResolveAnotherGame goes on.
			if (transferCode == string.Empty)
			{
				RequestPlayerData();
			}
		}

		private void OnLoginPlayer(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				// The login did not succeed: the stored ids stay for the next try, and the login screen can register a new player.
				bLoggingIn = false;
				// Only the WWWRequest's session is cleared. PlayerPrefs keep the ids.
				wwwRequest.UpdateParams(string.Empty, string.Empty, string.Empty);
				return;
			}
			KeepAccountIds(json);
			RequestPlayerData();
		}

		private void OnResolveAnotherGame(string jsonData)
		{
			// Cleared first, even on an error answer, so the stored ids can log in by themselves
			// again.
			transferCode = string.Empty;
			Hashtable json = DecodeAnswer(jsonData);
			if (json != null)
			{
				KeepAccountIds(json);
			}
			// Asked for even on an error answer, with the ids the registration left in the
			// WWWRequest.
			RequestPlayerData();
		}

		private void OnRemovePlayer(string jsonData)
		{
			if (DecodeAnswer(jsonData) == null)
			{
				return;
			}
			// Runs before the level load. The login level's automatic login then finds no PlayerID
			// and stays on the login screen.
			ForgetAccountIds();
			Tools.General.RemoveAFile("friendsList");
			cPlayer = new CPlayer();
			teamUnits.Clear();
			equipments.Clear();
			ingredients = new Ingredients(string.Empty);
			achievementManager.LoadAchievements(string.Empty);
			Application.LoadLevel("PlayerLogin");
		}

		// The tutorial's steps in their order, each named as its flag and as the file that TutorialManager writes "Finished" into
		// when the step is done.
		public static readonly string[] TutorialSteps = { "bTutorial1_Battle", "bTutorial2_Quest", "bTutorial3_Battle2",
			"bTutorial4_MaskCreation", "bTutorial5_MaskEquip", "bTutorial6_MaskCompose", "bTutorial7_CampfireOrientation" };

		// On this device, the first step not finished is the one on.
		private void ReadTutorialProgress()
		{
			bool before = true;
			foreach (string step in TutorialSteps)
			{
				bool finished = Tools.General.ReadFile(step) == "Finished";
				// Example: steps 1 and 2 finished turns step 3 on and all others off. With every
				// step finished, all flags are off. Flags not listed here keep their defaults.
				typeof(TutorialManager).GetField(step).SetValue(tutorialManager, before && !finished);
				before &= finished;
			}
		}

		private void KeepAccountIds(Hashtable json)
		{
			// The answer must hold all three keys.
			wwwRequest.UpdateParams(json["player_id"].ToString(), json["session_id"].ToString(), json["auth_token"].ToString());
			PlayerPrefs.SetString("PlayerID", json["player_id"].ToString());
			PlayerPrefs.SetString("AuthToken", json["auth_token"].ToString());
			// Writes the prefs to disk now, not only when the application quits.
			PlayerPrefs.Save();
		}

		private void ForgetAccountIds()
		{
			wwwRequest.UpdateParams(string.Empty, string.Empty, string.Empty);
			PlayerPrefs.DeleteKey("PlayerID");
			PlayerPrefs.DeleteKey("AuthToken");
			PlayerPrefs.Save();
		}

		private void OnServerSystemState(WWWSystemState state)
		{
			if (state == WWWSystemState.SessionExpired)
			{
				// Back to the login level, where the stored ids log in again with a new session.
				Application.LoadLevel("PlayerLogin");
			}
			else if (state == WWWSystemState.RequestTimedOut)
			{
				Tools.General.DebugLog("The server did not answer.");
			}
		}
		#endregion

		#region Player data
		private void RequestPlayerData()
		{
			wwwRequest.PushRequestToQueue(OnGetPlayerData, Methods.GetPlayerData, true);
		}

		private void OnGetPlayerData(string jsonData)
		{
			Hashtable json = DecodeAnswer(jsonData);
			if (json == null)
			{
				bLoggingIn = false;
				return;
			}

			// A fresh record, so fields missing from the answer do not keep the previous account's
			// values.
			cPlayer = new CPlayer();
			ReadFields(cPlayer, (Hashtable)json["player"]);

			// Equipment is read before the units, because units look their pieces up by id.
			equipments.Clear();
			foreach (Hashtable data in (ArrayList)json["equipments"])
			{
				CEquipment cEquipment = new CEquipment();
				ReadFields(cEquipment, data);
				equipments.Add(CreateEquipment(cEquipment));
			}

			Hashtable units = new Hashtable();
			foreach (Hashtable data in (ArrayList)json["units"])
			{
				Unit unit = new Unit();
				ReadFields(unit.cUnit, data);
				// An id missing from the equipment list leaves that slot null.
				unit.mask = (Mask)GetEquipment(unit.cUnit.maskID);
				unit.weapon = (Weapon)GetEquipment(unit.cUnit.weaponID);
				unit.shield = (Shield)GetEquipment(unit.cUnit.shieldID);
				units[unit.cUnit.unitID] = unit;
			}
			teamUnits.Clear();
			// The team keeps the order unit1 to unit4. Empty or unknown ids are skipped, so a list
			// index is not always the slot number.
			foreach (string unitID in new string[] { cPlayer.unit1, cPlayer.unit2, cPlayer.unit3, cPlayer.unit4 })
			{
				if (unitID != null && units.ContainsKey(unitID))
				{
					teamUnits.Add(units[unitID]);
				}
			}

			ingredients = new Ingredients(cPlayer.ingredients);
			achievementManager.LoadAchievements(cPlayer.achievements);
			ReadHomeData(json);
			ReadShopData(json);
			ReadCraftData(json);

			// Cleared before the level changes.
			bLoggingIn = false;
			// Only true when no tutorial step is finished on this device.
			if (tutorialManager.bTutorial1_Battle)
			{
				StartTutorialBattle();
			}
			else
			{
				Application.LoadLevel("HomeMenu");
			}
		}

		// A mask, weapon or shield of the player's, from its server record and its base equipment.
		private Equipment CreateEquipment(CEquipment cEquipment)
		{
			Equipment equipment;
			if (cEquipment.equipmentType == (int)EquipmentType.ET_MASK)
			{
				equipment = new Mask();
			}
			else if (cEquipment.equipmentType == (int)EquipmentType.ET_WEAPON)
			{
				equipment = new Weapon();
			}
			else if (cEquipment.equipmentType == (int)EquipmentType.ET_SHIELD)
			{
				equipment = new Shield();
			}
			else
			{
				equipment = new Equipment();
			}
			equipment.cEquipment = cEquipment;
			equipment.cBaseEquipment = GetBaseEquipment(cEquipment.baseEquipmentID);
			equipment.bFilled = true;
			// Only ids above 0 get a skill. An enemy mask gets one even for skill 0.
			if (cEquipment.baseSkillID > 0)
			{
				equipment.skill = new Skill();
				equipment.skill.type = (SkillType)cEquipment.equipmentType;
				equipment.skill.subType = cEquipment.baseSkillID;
				equipment.skill.cBaseSkill.skillID = cEquipment.baseSkillID;
				equipment.skill.cBaseSkill.subType = cEquipment.baseSkillID;
				equipment.skill.cBaseSkill.type = equipment.cBaseEquipment.element;
				equipment.skill.cBaseSkill.rarity = equipment.cBaseEquipment.rarity;
			}
			equipment.UpdateParams();
			return equipment;
		}

		// The server's answer as a Hashtable, or null (logged) when it holds an error.
		private Hashtable DecodeAnswer(string jsonData)
		{
			Hashtable json = NGUIJson.jsonDecode(jsonData) as Hashtable;
			// An answer counts as good only when its "error" is the empty string. Anything that
			// does not decode to an object counts as an error.
			if (json == null || json["error"].ToString() != string.Empty)
			{
				Tools.General.DebugLog("Server answer: " + jsonData);
				return null;
			}
			return json;
		}

		// Fills the public fields of a C* record from the server's (or a data file's) JSON object of the same keys.
		private static void ReadFields(object record, Hashtable data)
		{
			// GetFields returns public fields only. Properties are never filled.
			foreach (FieldInfo field in record.GetType().GetFields())
			{
				object value = data[field.Name];
				if (value == null)
				{
					// Missing or null keys leave the field as it was.
					continue;
				}
				if (field.FieldType.IsEnum)
				{
					// Enum fields take the number, so the JSON holds the enum's int value.
					field.SetValue(record, System.Enum.ToObject(field.FieldType, System.Convert.ToInt32(value)));
				}
				else if (field.FieldType == typeof(string) || field.FieldType.IsPrimitive)
				{
					// Parsing uses the invariant culture, so the result does not depend on the
					// device's locale. A fractional number put into an int field rounds to the
					// nearest value, halves to even. Fields of other types, such as arrays or
					// tables, are skipped.
					field.SetValue(record, System.Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
				}
			}
		}
		#endregion

		#region Accessors
		public SoundManager GetSoundManager()
		{
			return soundManager;
		}

		public CPlayer GetCPlayer()
		{
			return cPlayer;
		}

		public string GetPlayerName()
		{
			return cPlayer.userName;
		}

		public int GetPlayerLevel()
		{
			return cPlayer.level;
		}

		public int GetHardCurrency()
		{
			return cPlayer.hardCurrency;
		}

		/// <summary>
		/// Soft currency is the resource field, the same value GetResource returns.
		/// </summary>
		public int GetSoftCurrency()
		{
			return cPlayer.resource;
		}

		public int GetResource()
		{
			return cPlayer.resource;
		}

		public int GetEnergy()
		{
			return cPlayer.energy;
		}

		public void SetEnergy(int energy)
		{
			cPlayer.energy = energy;
		}

		public int GetMaxEnergy()
		{
			return cPlayer.maxEnergy;
		}

		// Experience from level 1 to the start of that level: level n needs (n - 1) * 100 more than level n - 1.
		public int GetCumulativeXP(int level)
		{
			// Example: level 3 gives 50 * 3 * 2 = 300 and level 4 gives 600. Level 1 gives 0.
			return 50 * level * (level - 1);
		}

		// Experience from the start of level - 1 to the start of that level.
		public float GetRequiredXP(int level)
		{
			// Example: level 4 gives 600 - 300 = 300. Level 1 gives 0.
			return GetCumulativeXP(level) - GetCumulativeXP(level - 1);
		}

		public ArrayList GetTeamUnits()
		{
			return teamUnits;
		}

		public Unit GetTeamUnit(int index)
		{
			// The index is the position in teamUnits, not the unit slot.
			return (Unit)teamUnits[index];
		}

		public Unit GetTeamUnit(RaceType race)
		{
			// The first unit of that race in team order.
			foreach (Unit unit in teamUnits)
			{
				if (unit.cUnit.race == (int)race)
				{
					return unit;
				}
			}
			return null;
		}

		public int GetNofTeamUnits()
		{
			return teamUnits.Count;
		}

		public ArrayList GetEquipments()
		{
			return equipments;
		}

		public Equipment GetEquipment(string equipmentID)
		{
			foreach (Equipment equipment in equipments)
			{
				if (equipment.cEquipment.equipmentID == equipmentID)
				{
					return equipment;
				}
			}
			return null;
		}

		public CBaseEquipment GetBaseEquipment(Equipment_SubType subType)
		{
			return GetBaseEquipment((int)subType);
		}

		public CBaseEquipment GetBaseEquipment(int equipmentID)
		{
			// Null for an id that is not in the table.
			return (CBaseEquipment)baseEquipments[equipmentID];
		}

		// The map chosen on the quest screen (its mapID is kept there) or being played.
		public Map getCurrentMap()
		{
			return currentMap;
		}

		public Ingredients GetIngredients()
		{
			return ingredients;
		}

		public Ingredient GetIngrediant(SozaiType type)
		{
			return ingredients.GetIngredient(type);
		}
		#endregion
	}
}
