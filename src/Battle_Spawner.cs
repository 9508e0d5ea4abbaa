/*
 * Sets up and runs the spawning side of a Unity battle scene: it builds the player's team, a
 * helper unit and either scripted waves of enemies or, in arena matches, a team of opponents, then
 * slides them from spawn markers to their start marks. init reads the current battle from the
 * Player object and creates the characters through AddAllyUnit and CreateWaveEnemies, which calls
 * AddEnemy. It then starts coroutines that wait briefly, place the characters with TweenPosition,
 * and tell each character and the Interpreter_Battle component that placement is done. Kills are
 * reported through EnemyKilled and AllyKilled; EnemyKilled counts down the current wave, then
 * spawns and places the next wave or, after the last one, schedules the end screen. Placement
 * matches characters to markers by the order GameObject.FindGameObjectsWithTag returns for the
 * "Ally" and "Enemy" tags, and the shared fields currentWave and remainingEnemyWave tie the wave
 * logic together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARNOREN.MotM;

//THIS CLASS HANDLES THE ADDING OF ENEMIES, ALLIES AND PLACING THEM IN THE BATTLE!!

public class Battle_Spawner : MonoBehaviour {

	/// <summary>
	/// Object holding the Interpreter_Battle and Manager_Battle components; the placement and wave
	/// code fetches them from it with GetComponent each time rather than caching them.
	/// </summary>
	public GameObject battleManager;
	//Enemies
	Battle battle = null;
	/// <summary>
	/// Index of the wave being fought. EnemyKilled and ContinueNextWave advance it and
	/// SendEnemiesToPosition reads it, so it must already point at the new wave when that coroutine
	/// fires.
	/// </summary>
	int currentWave = 0;
	int currentEnemy = 0;
	/// <summary>
	/// Enemies of the current wave still alive. It is reset from the wave's enemy count whenever a
	/// wave is loaded and counted down in EnemyKilled, where reaching zero ends the wave.
	/// </summary>
	int remainingEnemyWave = 0;
    /// <summary>
    /// Starts at 4, or 3 in arena matches (set in init), and is counted down in AllyKilled.
    /// </summary>
    int remainingAllies = 4;
	int totalOnScreen = 0;
	int currentSpawnIndex = 0;
	/// <summary>
	/// Stays true until EnemyKilled clears the last wave; it is public so other components can read
	/// whether enemies remain.
	/// </summary>
	public bool bRemaningEnemy = true;


	public GameObject UIRoot;

	/// <summary>
	/// Gates Update. init sets it only outside arena matches, and ContinueNextWave sets it again.
	/// </summary>
	bool bStart = false;

	/// <summary>
	/// True for BT_Arena battles. Opponents then come from the PvP enemy team instead of waves, and
	/// enemy wave placement is skipped.
	/// </summary>
	bool bPVP_Match = false;


	/// <summary>
	/// Local scale applied to every health and speed bar after it is parented under UIRoot; the
	/// skill panel uses the smaller skillUIScale.
	/// </summary>
	Vector3 healthBarScale = new Vector3(0.9f,0.9f,0.9f);
	Vector3 skillUIScale = new Vector3(0.4f,0.4f,0.4f);


	//Allies
	
	public GameObject Ally_Point1;
	/// <summary>
	/// Ally spawn layouts, one per team size from 1 to 4 with the helper unit counted. Each holds
	/// child markers SpawnN_A (start) and SpawnN_B (end) for slot N.
	/// </summary>
	public GameObject Ally_Point2;
	public GameObject Ally_Point3;
	public GameObject Ally_Point4;

	/// <summary>
	/// Opponent layouts for arena matches, chosen by the opponent team size and using the same
	/// SpawnN_A and SpawnN_B markers.
	/// </summary>
	public GameObject AI_Point1;
	public GameObject AI_Point2;
	public GameObject AI_Point3;
	public GameObject AI_Point4;


	/// <summary>
	/// Activated only in arena matches.
	/// </summary>
	public GameObject container_PvP;
		

	/// <summary>
	/// Enemy layouts indexed by wave size minus one. Each holds markers named NA and NB for enemy
	/// N, for example 1A and 1B.
	/// </summary>
	public GameObject[] Enemy_Points;
	
	Player player;
	/// <summary>
	/// Last enemy and last ally moved by PlaceEnemies and PlaceAllies. PositionAllyEnemy_Tutorial
	/// later moves these two, so both placements must have run before it.
	/// </summary>
	GameObject	lastAddedEnemy;
	GameObject	lastAddedAlly;

	/// <summary>
	/// Empty; all setup happens in init, so nothing is spawned until init is called.
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// Builds the battle in a fixed order: allies first, so their mask element and rarity are in
	/// poolingEffects before the receive effects are created; then the enemies of the first wave;
	/// then the placement coroutines; and in arena matches the opponents.
	/// </summary>
	public void init(){


		healthBarScale = new Vector3(0.9f,0.9f,0.9f);
		skillUIScale = new Vector3(0.4f,0.4f,0.4f);
		// Finds the GameObject named Player and reads its current battle. Later lines call many
		// Player members, so that object must exist when init runs.
		player = GameObject.Find("Player").GetComponent("Player") as Player;
		battle = player.getCurrentBattle();

		Vector3 effectPos = new Vector3(-10,0,0);
		// Each of these attack effect prefabs is instantiated once at (-10,0,0), the same x that
		// AddAllyUnit gives new characters before they are placed.
		Instantiate(Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_HUMAN01_Activate_Slash"),effectPos,Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_DWARF01_Activate_Slash"),effectPos,Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_Activate_Stab"),effectPos,Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_Enemy_Tier2_Activate_Slash"),effectPos,Quaternion.identity);
		Instantiate(Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_ELF01_Activate_Shoot"),effectPos,Quaternion.identity);

        remainingAllies = 4;
        bPVP_Match = false;
        if ( player.GetBattleType() == BattleType.BT_Arena ) {
            bPVP_Match = true;
            remainingAllies = 3;
        }
		
		// With no battle and no battle type, nothing is spawned and Update stays idle.
		if ( battle == null && player.GetBattleType() == BattleType.BT_None ) {
			bStart = false;
			return;
		}

        if ( !bPVP_Match ) {
			bStart = true;
		}
		
		
		int teamSize = player.GetNofTeamUnits ();
		for ( int i = 0; i < teamSize; i++ ) {

			Unit unit = player.GetTeamUnit(i);
			// In the two tutorial battles only units of race 3 (HUMAN in the characterNames table
			// of AddAllyUnit) join, and each has its speed set to 277 through Interpreter_Battle;
			// other team members are skipped. Every team unit is still marked ET_ALLY.
			if(player.tutorialManager.bTutorial1_Battle || player.tutorialManager.bTutorial3_Battle2){
				if(unit.cUnit.race == 3){
					AddAllyUnit(unit,false);
					GameObject.Find("Manager").GetComponent<Interpreter_Battle>().UpdateCharacterSpeed(unit.Model3D_Object,277);
				}
			}else{
				AddAllyUnit(unit,false);
			}
            unit.SetAllyType(AllyType.ET_ALLY);
		}
		
		
		Unit allyUnit = player.GetAllyUnit ();
		// In the second tutorial the helper's mask is switched to stone with skill subtype 2
		// before AddAllyUnit runs, because AddAllyUnit reads the element to pick the mask prefab
		// and the skill frame sprite. The subtype is overwritten with 1 after the add.
		if(player.tutorialManager.bTutorial3_Battle2){


			allyUnit.mask.cBaseEquipment.element = (int)ElementType.ET_STONE;
			allyUnit.mask.skill.subType = 2;
		}
		if ( allyUnit != null ) {
			
			AddAllyUnit(allyUnit,false);


            // The helper is tagged friend or non-friend from the last selected friend's isFriend
            // flag, which must be exactly 1 to count as a friend.
            if ( player.lastSelectedFriend.isFriend == 1 ) {
                allyUnit.SetAllyType(AllyType.ET_FRIEND);
            } else {
                allyUnit.SetAllyType(AllyType.ET_NONFRIEND);
            }


			if(player.tutorialManager.bTutorial3_Battle2){

				allyUnit.mask.skill.type = SkillType.ST_MASK;
				allyUnit.mask.skill.subType = 1;
			}
		}
		
		// The first tutorial appends one wave with a single ET_T2_M1 enemy at level 1 and rarity 1
		// to the battle's waves.
		if(player.tutorialManager.bTutorial1_Battle){

			Wave wave1_ = new Wave();
			WaveEnemy waveEnemy1_ = new WaveEnemy();
			waveEnemy1_.enemyType = EnemyType.ET_T2_M1;
			waveEnemy1_.level = 1;
			waveEnemy1_.rarity = 1;
			wave1_.AddWaveEnemy(waveEnemy1_);
			battle.AddWave(wave1_);
		}
		
		if(player.tutorialManager.bTutorial3_Battle2){
			// The second tutorial replaces all waves with one wave of two ET_T2_M1 enemies;
			// CreateWaveEnemies later gives the first a water mask and the second a life mask.
			battle.ClearWaves();
			Wave wave1_ = new Wave();
			WaveEnemy waveEnemy1_ = new WaveEnemy();
			waveEnemy1_.enemyType = EnemyType.ET_T2_M1;
			waveEnemy1_.level = 1;
			waveEnemy1_.rarity = 1;
			wave1_.AddWaveEnemy(waveEnemy1_);
			
			waveEnemy1_ = new WaveEnemy();
			waveEnemy1_.enemyType = EnemyType.ET_T2_M1;
			waveEnemy1_.level = 1;
			waveEnemy1_.rarity = 1;
			wave1_.AddWaveEnemy(waveEnemy1_);
			battle.AddWave(wave1_);
		}
		
		// show wave 1
		Wave wave = battle.GetWave(currentWave);
		// Loads wave currentWave (0 on a fresh spawner) and creates its enemies at once. They are
		// only moved to their marks by the SendEnemiesToPosition coroutine.
		remainingEnemyWave = wave.enemies.Count;
		CreateWaveEnemies(wave);
		
		
		Vector3 tempPos = new Vector3(-13,0,0);
		string[] s_MaskElements =
		{
			null
			,"Fire"
			,"Water"
			,"Life"
			,"Stone"
		};
		// Each poolingEffects entry is element*10+rarity as text, so the digits are split back:
		// "23" gives rarity 3 and element 2, which loads the Water receive effect ending in L003.
		// One effect is instantiated per distinct combination, at (-13,0,0).
		foreach(string s in poolingEffects){
			int i = int.Parse(s);
			int rarity = i % 10;
			int element = i /10;
			Instantiate(Resources.Load("Prefabs/Effects/Elemental/"+s_MaskElements[element]+"/Elemental_"+s_MaskElements[element]+"_DWARF01_Recieve_L00"+rarity),tempPos,Quaternion.identity);
		}
		
		
		// Waves are not placed in arena matches, where the opponents are tweened directly below.
		// Allies are placed in both cases after a 0.4 second wait.
		if ( !bPVP_Match ) {
			StartCoroutine("SendEnemiesToPosition",0.4f);
		}
		StartCoroutine("SendAlliesToPosition",0.4f);


        // Arena opponents are built with AddAllyUnit like the team, then retagged Enemy and turned
        // to -90 degrees. The retag happens before the 0.4 second wait ends, so PlaceAllies'
        // search for the Ally tag skips them.
        if ( bPVP_Match ) {
            container_PvP.SetActive(true);
            PVPEnemy pvpenemy = player.GetPvpEnemy();
            int teamSize3 = pvpenemy.GetUnitsSize();
            GameObject pointObj = null;
            // Layout is chosen by opponent count, from 1 to 4.
            if ( teamSize3 == 1 ) {
                pointObj = AI_Point1;
            }
            if ( teamSize3 == 2 ) {
                pointObj = AI_Point2;
            }
            if ( teamSize3 == 3 ) {
                pointObj = AI_Point3;
            }
            if ( teamSize3 == 4 ) {
                pointObj = AI_Point4;
            }
            pointObj.SetActive(true);

            float duration_ = 0;
            float delay_ = 0;

            for ( int i = 0; i < teamSize3; i++ ) {
                Unit unit = pvpenemy.GetUnit(i);
                GameObject model3D = AddAllyUnit(unit,false);
                Vector3 pos = pointObj.transform.FindChild("Spawn"+(i+1)+"_A").localPosition;
                Vector3 endPos = pointObj.transform.FindChild("Spawn"+(i+1)+"_B").localPosition;
                endPos.y = pos.y;
                model3D.transform.localEulerAngles = new Vector3(0,-90,0);
                model3D.transform.position = pos;
                model3D.tag = "Enemy";

                TweenPosition tweenPos = model3D.GetComponent<TweenPosition>();
                tweenPos.enabled = false;
                tweenPos.from = pos;
                tweenPos.to = endPos;
                
                tweenPos.ResetToBeginning();
                tweenPos.enabled = true;
                // Each opponent overwrites these, so Enemies_Placed is scheduled after the last
                // opponent's tween duration plus delay.
                duration_ = tweenPos.duration;
                delay_ = tweenPos.delay;
                model3D.GetComponent<Char>().SetStartPos(endPos);
            }
            // Interpreter_Battle.init runs here for arena matches, and again from Enemies_Placed
            // on its first run because bOnce starts true.
            battleManager.GetComponent<Interpreter_Battle>().init();

            StartCoroutine("Enemies_Placed",(duration_+delay_));
        }
            
	}
	
	/// <summary>
	/// Coroutine started by name from init and ReviveCharacters; it waits, then places the allies.
	/// </summary>
	IEnumerator SendAlliesToPosition(float waitTime) {
		yield return new WaitForSeconds(waitTime);
        PlaceAllies ();
	}
	
	/// <summary>
	/// Reads currentWave only after the wait, so when EnemyKilled advances the wave first, the new
	/// wave's enemies are the ones placed.
	/// </summary>
	IEnumerator SendEnemiesToPosition(float waitTime) {
		yield return new WaitForSeconds(waitTime);
			Wave wave_ = battle.GetWave(currentWave);
			PlaceEnemies(wave_);
	}
	

	/// <summary>
	/// Recreates every team member and the helper as new characters, places them after 0.1 seconds
	/// and restarts Interpreter_Battle. Unlike init, it applies no tutorial filter and sets no ally
	/// type. Every model is appended to alliesAdded again, so the UI depth offsets keep growing.
	/// </summary>
	public void ReviveCharacters(){
		
		int teamSize = player.GetNofTeamUnits ();
		for ( int i = 0; i < teamSize; i++ ) {
			
			Unit unit = player.GetTeamUnit(i);
			AddAllyUnit(unit,false);
		}
		
		
		
		Unit allyUnit = player.GetAllyUnit ();
		
		if ( allyUnit != null ) {
			AddAllyUnit(allyUnit,false);
		}

		StartCoroutine("SendAlliesToPosition",0.1f);
		
		Interpreter_Battle interpreter =  battleManager.GetComponent<Interpreter_Battle>();
		interpreter.init();
	}


    /// <summary>
    /// Builds an arena character from the weapon category alone: sword and axe use the tank prefab,
    /// bow uses the ranged prefab, and any other category returns null. Only the sword branch binds
    /// the health bar to the model's HealthRef point.
    /// </summary>
    public GameObject AddAIUnit(Unit unit) {
        GameObject tmpModel = null;
        
        if ( unit.weapon.cBaseEquipment.category == EquipmentCategory.EC_SWORD ) {
			
            
            Vector3 vecBarScale = Vector3.zero;
            vecBarScale.y = 0.4f;
            tmpModel = (GameObject) Instantiate(Resources.Load("Prefabs/Character_PVP_Tank1"), Vector3.zero, Quaternion.identity);
            GameObject healthBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
            GameObject uiRef = tmpModel.transform.FindChild("HealthRef").gameObject;
            healthBar.GetComponent<OverlayUI>().SetSourceObject(uiRef);
            tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
            
            tmpModel.GetComponent<Char>().SetUnit(unit);
			tmpModel.transform.localEulerAngles = new Vector3(0,-90,0);

        } 
        if ( unit.weapon.cBaseEquipment.category == EquipmentCategory.EC_AXE ){
           
            Vector3 vecBarScale = Vector3.zero;
            vecBarScale.y = 0.4f;
            tmpModel = (GameObject) Instantiate(Resources.Load("Prefabs/Character_PVP_Tank1"), Vector3.zero, Quaternion.identity);
            GameObject healthBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
            tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
            
            tmpModel.GetComponent<Char>().SetUnit(unit);
			tmpModel.transform.localEulerAngles = new Vector3(0,-90,0);

        }
        if ( unit.weapon.cBaseEquipment.category == EquipmentCategory.EC_BOW ) {
			
          
			Vector3 vecBarScale = Vector3.zero;
			vecBarScale.y = 0.4f;
			tmpModel = (GameObject) Instantiate(Resources.Load("Prefabs/Character_PVP_Range1"), Vector3.zero, Quaternion.identity);
			GameObject healthBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
			tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
			
			tmpModel.GetComponent<Char>().SetUnit(unit);
			tmpModel.transform.localEulerAngles = new Vector3(0,-90,0);
			
        }
        return tmpModel;
    }


	/// <summary>
	/// Every model returned by AddAllyUnit, in order of creation. Its count sets the UI depth
	/// offsets, and AddEnemy averages the mask skill levels of the entries still alive.
	/// </summary>
	ArrayList alliesAdded = new ArrayList();
	
	/// <summary>
	/// Distinct mask keys of added allies, each element*10+rarity stored as a string; element 2
	/// with rarity 3 is stored as "23". init turns them into receive effects.
	/// </summary>
	ArrayList poolingEffects = new ArrayList();

	/// <summary>
	/// Builds one character: the body prefab by race, the bars and skill panel, the mask prefab by
	/// race, element and rarity, and weapon prefabs named from the equipment IDs. Races 2 and 3 get
	/// a right-hand weapon and a left-hand shield and are melee; race 1 gets a left-hand weapon and
	/// two shield pieces and is ranged. The name tables are indexed directly by race, element and
	/// rarity, with index 0 unused.
	/// </summary>
	public GameObject AddAllyUnit(Unit unit,bool bDuplicateHero) { 
       		
		
		
		GameObject tmpModel = null;
		string[] characterNames = {
			null
			,"ELF"
			,"DWARF"
			,"HUMAN"
		};
		string[] s_MaskElements =
		{
			null
			,"Fire"
			,"Water"
			,"Life"
			,"Stone"
		};
		string[] s_MaskRarities =
		{
			null
			,"CC"
			,"RR"
			,"SR"
		};
		//Allies
		tmpModel = (GameObject) Instantiate(Resources.Load("Prefabs/Characters/"+characterNames[unit.cUnit.race]+"01_Character01"), Vector3.zero, Quaternion.identity);
		GameObject healthBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
		GameObject speedBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Speed"), Vector3.zero, Quaternion.identity);
		GameObject skillUI = (GameObject) Instantiate(Resources.Load("Prefabs/Skill_UI"), Vector3.zero, Quaternion.identity);
		
		// A duplicate hero still gets its bars and skill panel, but they are hidden.
		if(bDuplicateHero){
			healthBar.SetActive(false);
			speedBar.SetActive(false);
			skillUI.SetActive(false);
		}
		
		GameObject uiRef = tmpModel.transform.FindChild("HealthRef").gameObject;
		healthBar.GetComponent<OverlayUI>().SetSourceObject(uiRef);
		
		
		
		
		Char charEntity = tmpModel.GetComponent<Char>();
		GameObject tmpMask = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/"+characterNames[unit.cUnit.race]+"01_Mask"+s_MaskElements[unit.mask.cBaseEquipment.element]+"001_"+s_MaskRarities[unit.mask.cBaseEquipment.rarity]+"001"), Vector3.zero, Quaternion.identity);
		tmpMask.transform.parent = charEntity.MaskReferencePoint.transform;
		tmpMask.transform.localPosition = Vector3.zero;
		charEntity.maskObject = tmpMask;
		
		if( unit.cUnit.race == 2 ){
			
			//--------------------------- DWARF WEAPONS ------
			int weaponId = unit.weapon.cBaseEquipment.equipmentID;
			int shieldId = unit.shield.cBaseEquipment.equipmentID;
			
			// Equipment IDs are cast to Equipment_SubType, and the enum name without its ES_
			// prefix is the weapon prefab's file name.
			Equipment_SubType wepType = (Equipment_SubType) weaponId;
			string weaponName = wepType.ToString ().Replace ("ES_", string.Empty);
			
			wepType = (Equipment_SubType) shieldId;
			string shieldName = wepType.ToString ().Replace ("ES_", string.Empty);
			
			
			
			GameObject weaponObj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+weaponName), Vector3.zero, Quaternion.identity);
			GameObject shieldObj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+shieldName), Vector3.zero, Quaternion.identity);
			
			weaponObj.transform.parent = charEntity.Rt_Weapon.transform;
			shieldObj.transform.parent = charEntity.Lf_Weapon.transform;
			
			weaponObj.transform.localPosition = Vector3.zero;
			weaponObj.transform.localEulerAngles = Vector3.zero;
			
			shieldObj.transform.localPosition = Vector3.zero;
			shieldObj.transform.localEulerAngles = Vector3.zero;
			
			
			
			
			//----------------------
			tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
			tmpModel.GetComponent<Char>().SpeedBar = speedBar;
			speedBar.transform.parent = this.UIRoot.transform;
			speedBar.transform.localScale = healthBarScale;
			
			tmpModel.GetComponent<Char>().SkillUI = skillUI;
			skillUI.transform.parent = this.UIRoot.transform;
			skillUI.transform.localScale = skillUIScale;
			
			
			
			// The frame sprite follows the mask element; an element matching none of the four
			// keeps the prefab's own sprite.
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_FIRE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeFireFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_WATER){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeWaterFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_STONE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeStoneFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_LIFE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeLifeFrame";
			}
			
			tmpModel.GetComponent<Char>().SetUnit(unit);
			// Allies face +90 degrees on y; enemies and arena opponents face -90.
			tmpModel.transform.localEulerAngles = new Vector3(0,90,0);
			tmpModel.GetComponent<Char_Ally>().init();
			
			charEntity.weaponObject = weaponObj;
			charEntity.shieldObject = shieldObj;
			charEntity.SetRanged(false);
		}
		
		if( unit.cUnit.race == 3 ){
			
			//--------------------------- HUMAN WEAPONS ------
			int weaponId = unit.weapon.cBaseEquipment.equipmentID;
			int shieldId = unit.shield.cBaseEquipment.equipmentID;
			
			Equipment_SubType wepType = (Equipment_SubType) weaponId;
			string weaponName = wepType.ToString ().Replace ("ES_", string.Empty);
			
			wepType = (Equipment_SubType) shieldId;
			string shieldName = wepType.ToString ().Replace ("ES_", string.Empty);
			
			
			
			GameObject weaponObj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+weaponName), Vector3.zero, Quaternion.identity);
			GameObject shieldObj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+shieldName), Vector3.zero, Quaternion.identity);
			
			weaponObj.transform.parent = charEntity.Rt_Weapon.transform;
			shieldObj.transform.parent = charEntity.Lf_Weapon.transform;
			
			weaponObj.transform.localPosition = Vector3.zero;
			weaponObj.transform.localEulerAngles = Vector3.zero;
			
			shieldObj.transform.localPosition = Vector3.zero;
			shieldObj.transform.localEulerAngles = Vector3.zero;
			
			
			
			
			//----------------------
			tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
			tmpModel.GetComponent<Char>().SpeedBar = speedBar;
			speedBar.transform.parent = this.UIRoot.transform;
			speedBar.transform.localScale = healthBarScale;
			
			tmpModel.GetComponent<Char>().SkillUI = skillUI;
			skillUI.transform.parent = this.UIRoot.transform;
			skillUI.transform.localScale = skillUIScale;
			
			
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_FIRE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeFireFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_WATER){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeWaterFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_STONE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeStoneFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_LIFE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeLifeFrame";
			}
			
			tmpModel.GetComponent<Char>().SetUnit(unit);
			tmpModel.transform.localEulerAngles = new Vector3(0,90,0);
			tmpModel.GetComponent<Char_Ally>().init();
			
			charEntity.weaponObject = weaponObj;
			charEntity.shieldObject = shieldObj;
			charEntity.SetRanged(false);
		}
		
		if ( unit.cUnit.race == 1 ) {
			
			//=========  ELF WEAPONS ==========
			int weaponId = unit.weapon.cBaseEquipment.equipmentID;
			int shieldId = unit.shield.cBaseEquipment.equipmentID;

			Equipment_SubType wepType = (Equipment_SubType) weaponId;
			string weaponName = wepType.ToString ().Replace ("ES_", string.Empty);
			
			wepType = (Equipment_SubType) shieldId;
			string shieldName = wepType.ToString ().Replace ("ES_", string.Empty);
			
            // The last three characters of each name are a number that is remapped: the weapon
            // becomes n*2-1, the first shield piece n*2-1 and the second n*2, each zero-padded
            // back to three digits. A shield name ending in 004 gives pieces ending in 007 and
            // 008, and a weapon ending in 002 becomes 003.
            string selectedId_Weapon = weaponName.Substring( weaponName.Length-3);
            string selectedWeapon = weaponName.Substring(0, weaponName.Length-3);
            string selectedId_Shield1,selectedId_Shield2;
            selectedId_Shield1 = shieldName.Substring( shieldName.Length-3);
            selectedId_Shield2 = shieldName.Substring(0, shieldName.Length-3);

            string selectedId_Shield1_a = selectedId_Shield1;
            int nextShieldId_ = int.Parse(selectedId_Shield1_a);
            nextShieldId_ = nextShieldId_*2-1;
            int charCount = nextShieldId_.ToString().Length;
            // Zero padding by digit count: 7 becomes 007, 15 becomes 015, and 123 stays 123.
            if(charCount==1){
                selectedId_Shield1_a = selectedId_Shield2+"00"+nextShieldId_;
            }
            if(charCount==2){
                selectedId_Shield1_a = selectedId_Shield2+"0"+nextShieldId_;
            }
            if(charCount==3){
                selectedId_Shield1_a = selectedId_Shield2+nextShieldId_;
            }

            int next_SelectedId = int.Parse(selectedId_Weapon);
            next_SelectedId = next_SelectedId*2-1;
            charCount = next_SelectedId.ToString().Length;
            if(charCount==1){
                selectedWeapon = selectedWeapon+"00"+next_SelectedId;
            }
            if(charCount==2){
                selectedWeapon = selectedWeapon+"0"+next_SelectedId;
            }
            if(charCount==3){
                selectedWeapon = selectedWeapon+next_SelectedId;
            }

            GameObject selectedWeaponObj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+selectedWeapon), Vector3.zero, Quaternion.identity);
            GameObject selectedShield1Obj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+selectedId_Shield1_a), Vector3.zero, Quaternion.identity);
            // The second shield piece takes the number after the first.
            nextShieldId_++;
            charCount = nextShieldId_.ToString().Length;
            if(charCount==1){
                selectedId_Shield2 = selectedId_Shield2+"00"+nextShieldId_;
            }
            if(charCount==2){
                selectedId_Shield2 = selectedId_Shield2+"0"+nextShieldId_;
            }
            if(charCount==3){
                selectedId_Shield2 = selectedId_Shield2+nextShieldId_;
            }

            GameObject selectedShield2Obj = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/"+selectedId_Shield2), Vector3.zero, Quaternion.identity);

            selectedWeaponObj.transform.parent = charEntity.Lf_Weapon.transform;
            selectedShield1Obj.transform.parent = charEntity.Lf_ElfShield1.transform;
            selectedShield2Obj.transform.parent = charEntity.Lf_ElfShield2.transform;
			
            selectedWeaponObj.transform.localPosition = Vector3.zero;
            selectedWeaponObj.transform.localEulerAngles = Vector3.zero;
			
            selectedShield1Obj.transform.localPosition = Vector3.zero;
            selectedShield1Obj.transform.localEulerAngles = Vector3.zero;
            selectedShield2Obj.transform.localPosition = Vector3.zero;
            selectedShield2Obj.transform.localEulerAngles = Vector3.zero;
			
			//----------------------
			tmpModel.GetComponent<Char>().HealthBar = healthBar;
			healthBar.transform.parent = this.UIRoot.transform;
			healthBar.transform.localScale = healthBarScale;
			tmpModel.GetComponent<Char>().SpeedBar = speedBar;
			speedBar.transform.parent = this.UIRoot.transform;
			speedBar.transform.localScale = healthBarScale;
			
			tmpModel.GetComponent<Char>().SkillUI = skillUI;
			skillUI.transform.parent = this.UIRoot.transform;
			skillUI.transform.localScale = skillUIScale;
			
			
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_FIRE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeFireFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_WATER){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeWaterFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_STONE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeStoneFrame";
			}
			
			if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_LIFE){
				skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeLifeFrame";
			}
			
			tmpModel.GetComponent<Char>().SetUnit(unit);
			tmpModel.transform.localEulerAngles = new Vector3(0,90,0);
			tmpModel.GetComponent<Char_Ally>().init();
			
			charEntity.weaponObject = selectedWeaponObj;
			charEntity.shieldObject = selectedShield1Obj;
			charEntity.SetRanged(true);

		} 
		
		
		// Every new character starts at local (-10,0,0) with scale 0.9 until PlaceAllies or the
		// arena code moves it.
		tmpModel.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
		tmpModel.transform.localPosition = new Vector3(-10,0,0);
		
		// The UI depth offset grows by 10 per character already added: the first gets 0 and the
		// third 20. In NGUI a higher depth draws on top, so each later character's bars and skill
		// panel draw over earlier ones. Only direct children of each UI object are shifted.
		int allyIndex = alliesAdded.Count;
		foreach (Transform child in healthBar.transform) {
			UISprite childSprite = child.GetComponent<UISprite>();
			if(childSprite != null){
				childSprite.depth+=allyIndex*10;
			}else{
				UILabel childLabel = child.GetComponent<UILabel>();
				if(childLabel != null){
					childLabel.depth+=allyIndex*10;;
				}
			}
		}
		foreach (Transform child in speedBar.transform) {
			UISprite childSprite = child.GetComponent<UISprite>();
			if(childSprite != null){
				childSprite.depth+=allyIndex*10;
			}else{
				UILabel childLabel = child.GetComponent<UILabel>();
				if(childLabel != null){
					childLabel.depth+=allyIndex*10;;
				}
			}
		}
		foreach (Transform child in skillUI.transform) {
			UISprite childSprite = child.GetComponent<UISprite>();
			if(childSprite != null){
				childSprite.depth+=allyIndex*10;
			}else{
				UILabel childLabel = child.GetComponent<UILabel>();
				if(childLabel != null){
					childLabel.depth+=allyIndex*10;;
				}
			}
		}
		
		
		// Records this unit's mask key before the model is stored.
		PopulatePoolingEffects(unit);
		
		alliesAdded.Add(tmpModel);
		return tmpModel;
	}
	
	/// <summary>
	/// Adds this unit's element*10+rarity key to poolingEffects unless it is already present;
	/// element 1 with rarity 2 gives "12". The key is computed inside the loop, so on an empty list
	/// the separate branch computes and adds it.
	/// </summary>
	public void PopulatePoolingEffects(Unit unit){
		
		bool bExists = false;
		int newIndex = 0;
		foreach(string s in poolingEffects){
			int newElement = (unit.mask.cBaseEquipment.element*10);
			int newRarity = unit.mask.cBaseEquipment.rarity;
			newIndex = newElement+newRarity;
			if(newIndex.ToString() == s ){
				bExists = true;
				break;
			}
		}
		if(poolingEffects.Count==0){
			int newElement2 = (unit.mask.cBaseEquipment.element*10);
			int newRarity2 = unit.mask.cBaseEquipment.rarity;
			newIndex = newElement2+newRarity2;
			poolingEffects.Add(newIndex.ToString());
			return;
		}
		if(!bExists){
			
			poolingEffects.Add(newIndex.ToString());
		}
	}
	
	
	/// <summary>
	/// Builds one enemy from its wave entry and Enemy data. It picks body, weapon and shield
	/// prefabs by class type, tier and a colour derived from the level, attaches a mask by tier,
	/// element and rarity, and links the bars and skill panel. It then chooses a mask skill and
	/// sets its level from the allies. pos is only the spawn point; the body is moved to local
	/// (10,0,0) before returning.
	/// </summary>
	public GameObject AddEnemy(Vector3 pos, WaveEnemy waveEnemy, Enemy unit) { 
		
		
		int colorIndex = 0;
		int subLevel = 0;
		
		// Level bands: tier 2 uses bands of 4 within 12 levels, tier 3 bands of 3 within 12, and
		// tier 4 bands of 2 within 8.
		int divideNum = 4;
		int checkForNum = 12;
		
		Char charEnemy = null;
		
		if(waveEnemy.enemyType == EnemyType.ET_T3_M1 || waveEnemy.enemyType == EnemyType.ET_T3_M2){
			divideNum = 3;
			checkForNum = 12;
		}
		if(waveEnemy.enemyType == EnemyType.ET_T4_M1){
			
			divideNum = 2;
			checkForNum = 8;
			
		}
		
		
		// subLevel runs from 1 to checkForNum and selects the colour band. Tier 2 level 5 gives
		// 5%12+1 = 6, which fails 6 < 5 and passes 6 < 9, so colour 2. With bands of 4 inside 12
		// levels, tier 2 never reaches colour 4; tiers 3 and 4 reach all four.
		subLevel = (waveEnemy.level%checkForNum)+1;
		
		if(subLevel < divideNum+1){
			colorIndex = 1;
		}
		else if(subLevel < 2*divideNum+1){
			colorIndex = 2;
		}
		else if(subLevel < 3*divideNum+1){
			colorIndex = 3;
		}
		else if(subLevel < 4*divideNum+1){
			colorIndex = 4;
		}
		
		int tierIndex = 0;
		// Every full block of checkForNum levels raises the tier index by one, capped at 5: tier 2
		// level 30 gives 30/12+1 = 3.
		tierIndex = (waveEnemy.level/checkForNum)+1;
		
		if(tierIndex>5){
			tierIndex = 5;
		}
		
		
		GameObject prefabCharacter = null;
		GameObject prefabWeapon = null;
		GameObject prefabShield = null;
		
		
		//Tier2
		if(unit.enemyClassType == EnemyClassType.ECT_T2_1_Axe_BigShield ||
		   unit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield){
			
			// The second variant of each class uses body numbers 6 to 10, so tier index 5 of the
			// second variant is body 10, which takes the unpadded name branch.
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Weapon01_Axe00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Shield01_BigShield00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			// The health bar anchor height is set per class, since the bar follows HealthRef.
			Vector3 healthRefPoint = prefabCharacter.transform.FindChild("HealthRef").transform.localPosition;
			healthRefPoint.y = 2.11f;
			prefabCharacter.transform.FindChild("HealthRef").transform.localPosition = healthRefPoint;
			
			// The body prefab carries both melee and ranged enemy components. The one this class
			// does not use is destroyed and the other is enabled before it is taken as charEnemy.
			Destroy(prefabCharacter.GetComponent<Char_Enemy_Ranged>());
			prefabCharacter.GetComponent<Char_Enemy_Melee>().enabled = true;
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			
			charEnemy.SetRanged(false);
		}
		//Tier2
		if(unit.enemyClassType == EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
		   unit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Weapon01_Bow00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Shield01_Gauntlet00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			Vector3 healthRefPoint = prefabCharacter.transform.FindChild("HealthRef").transform.localPosition;
			healthRefPoint.y = 2.11f;
			prefabCharacter.transform.FindChild("HealthRef").transform.localPosition = healthRefPoint;
			
			Destroy(prefabCharacter.GetComponent<Char_Enemy_Melee>());
			prefabCharacter.GetComponent<Char_Enemy_Ranged>().enabled = true;
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Ranged>();
			
			charEnemy.SetRanged(true);
			
		}
		//Tier2
		if(unit.enemyClassType == EnemyClassType.ECT_T2_1_Dagger_Dagger ||
		   unit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Weapon01_Dagger00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Shield01_Dagger00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			Vector3 healthRefPoint = prefabCharacter.transform.FindChild("HealthRef").transform.localPosition;
			healthRefPoint.y = 1.87f;
			prefabCharacter.transform.FindChild("HealthRef").transform.localPosition = healthRefPoint;
			
			Destroy(prefabCharacter.GetComponent<Char_Enemy_Ranged>());
			prefabCharacter.GetComponent<Char_Enemy_Melee>().enabled = true;
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			
			charEnemy.SetRanged(false);
		}
		//Tier2
		if(unit.enemyClassType == EnemyClassType.ECT_T2_1_Sword_RoundShield ||
		   unit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier2_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Weapon01_Sword00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier2_Shield01_RoundShield00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			Vector3 healthRefPoint = prefabCharacter.transform.FindChild("HealthRef").transform.localPosition;
			healthRefPoint.y = 2.26f;
			prefabCharacter.transform.FindChild("HealthRef").transform.localPosition = healthRefPoint;
			
			Destroy(prefabCharacter.GetComponent<Char_Enemy_Ranged>());
			prefabCharacter.GetComponent<Char_Enemy_Melee>().enabled = true;
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			
			charEnemy.SetRanged(false);
		}
		if(unit.enemyClassType == EnemyClassType.ECT_T3_1_Axe_BigShield1 ||
		   unit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Weapon01_Axe00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Shield01_BigShield00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			
			// Tier 3 and tier 4 bodies keep their components as they are and use the melee one.
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			charEnemy.SetRanged(false);
		}
		if(unit.enemyClassType == EnemyClassType.ECT_T3_1_Hammer_BigShield2 ||
		   unit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2){
				characterIndex += 5;
			}
			
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Weapon01_Hammer00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Shield02_BigShield00"+colorIndex), Vector3.zero, Quaternion.identity);
			
			
			
			
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			charEnemy.SetRanged(false);
		}
		if(unit.enemyClassType == EnemyClassType.ECT_T3_1_Sword_BigShield2 ||
		   unit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2){
			
			int characterIndex = tierIndex;
			if(unit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2){
				characterIndex += 5;
			}
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier3_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Weapon01_Sword00"+colorIndex), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier3_Shield02_BigShield00"+colorIndex), Vector3.zero, Quaternion.identity);

			
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			charEnemy.SetRanged(false);
		}
		
		
		if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1){
			
			// Tier 4 bodies wrap around four: tier index 4 becomes 1 and 5 becomes 2, while 1 to 3
			// become 2 to 4.
			tierIndex%=4;
			tierIndex++;
			int characterIndex = tierIndex;
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier4_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier4_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier4_Weapon01_OriginalA001"), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier4_Shield01_OriginalA001"), Vector3.zero, Quaternion.identity);
			
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			charEnemy.SetRanged(false);
		}
		if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2){
			
			tierIndex%=4;
			tierIndex++;
			int characterIndex = tierIndex;
			if(characterIndex<10){
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier4_Character0"+characterIndex), pos, Quaternion.identity);
			}else{
				prefabCharacter =  (GameObject) Instantiate(Resources.Load("Prefabs/Characters/ENEMY_Tier4_Character"+characterIndex), pos, Quaternion.identity);
			}
			prefabWeapon = (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier4_Weapon02_OriginalA001"), Vector3.zero, Quaternion.identity);
			prefabShield =  (GameObject) Instantiate(Resources.Load("Prefabs/Weapons/ENEMY_Tier4_Shield02_OriginalA001"), Vector3.zero, Quaternion.identity);
			
			charEnemy = prefabCharacter.GetComponent<Char_Enemy_Melee>();
			charEnemy.SetRanged(false);
		}
		
		int divideNum2 = 4;
		if(waveEnemy.enemyType == EnemyType.ET_T3_M1 || waveEnemy.enemyType == EnemyType.ET_T3_M2){
			divideNum2 = 3;
		}
		if(waveEnemy.enemyType == EnemyType.ET_T4_M1){
			divideNum2 = 2;
		}
		
		int subLevel_0 = 0;
		// The weapon type stored on the enemy is the level modulo the band size when the level
		// exceeds that size, else the level itself. Unlike CreateWaveEnemies, a zero remainder
		// stays zero here, so tier 2 level 8 stores 0.
		if(waveEnemy.level > divideNum2){
			subLevel_0 = waveEnemy.level%divideNum2;
		}else{
			subLevel_0 = waveEnemy.level;
		}
		
		GameObject healthBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Green"), Vector3.zero, Quaternion.identity);
		GameObject speedBar =  (GameObject) Instantiate(Resources.Load("Prefabs/HealthBar_Speed"), Vector3.zero, Quaternion.identity);
		GameObject skillUI =  (GameObject) Instantiate(Resources.Load("Prefabs/Skill_UI"), Vector3.zero, Quaternion.identity);
		
		GameObject uiRef = prefabCharacter.transform.FindChild("HealthRef").gameObject;
		healthBar.GetComponent<OverlayUI>().SetSourceObject(uiRef);
		
		Char_Enemy enemyEntity = prefabCharacter.GetComponent<Char_Enemy>();
		enemyEntity.weaponColor = colorIndex;
		enemyEntity.weaponsType = subLevel_0;
		
		// Tier 2 and tier 3 enemies hold the weapon on the right and the shield on the left; the
		// second tier 4 class uses the Lf_Weapon2 and Rt_Weapon2 points instead.
		if(prefabWeapon != null){
			if(unit.enemyType == EnemyType.ET_T2_M1 || 
			   unit.enemyType == EnemyType.ET_T2_M2 || 
			   unit.enemyType == EnemyType.ET_T3_M1 || 
			   unit.enemyType == EnemyType.ET_T3_M2){
				
				prefabWeapon.transform.parent = enemyEntity.Rt_Weapon.transform;
			}
			if(unit.enemyType == EnemyType.ET_T4_M1){
				
				if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1){
					
					prefabWeapon.transform.parent = enemyEntity.Rt_Weapon.transform;
				}
				if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2){
					
					prefabWeapon.transform.parent = enemyEntity.Lf_Weapon2.transform;
				}
			}
			
			
			prefabWeapon.transform.localPosition = Vector3.zero;
			prefabWeapon.transform.localEulerAngles = Vector3.zero;
		}
		if(prefabShield != null){
			if(unit.enemyType == EnemyType.ET_T2_M1 || 
			   unit.enemyType == EnemyType.ET_T2_M2 || 
			   unit.enemyType == EnemyType.ET_T3_M1 || 
			   unit.enemyType == EnemyType.ET_T3_M2){
				prefabShield.transform.parent = enemyEntity.Lf_Weapon.transform;
			}
			if(unit.enemyType == EnemyType.ET_T4_M1){
				
				if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1){
					
					prefabShield.transform.parent = enemyEntity.Lf_Weapon.transform;
				}
				if(unit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2){
					
					prefabShield.transform.parent = enemyEntity.Rt_Weapon2.transform;
				}
			}
			
			prefabShield.transform.localPosition = Vector3.zero;
			prefabShield.transform.localEulerAngles = Vector3.zero;
		}
		
		GameObject maskObj = null;
		
		// The mask prefab name defaults to Tier2, Fire and CC when the enemy type, element or
		// rarity matches none of the cases.
		string tierString = "Tier2";
		string maskElemString = "Fire";
		string maskRarity = "CC";
		if(unit.enemyType == EnemyType.ET_T3_M1 || unit.enemyType == EnemyType.ET_T3_M2){
			tierString = "Tier3";
		}
		if(unit.enemyType == EnemyType.ET_T4_M1){
			tierString = "Tier4";
		}
		if(unit.mask.cBaseEquipment.element==(int)ElementType.ET_FIRE){
			maskElemString = "Fire";
		}
		if(unit.mask.cBaseEquipment.element==(int)ElementType.ET_WATER){
			maskElemString = "Water";
		}
		if(unit.mask.cBaseEquipment.element==(int)ElementType.ET_LIFE){
			maskElemString = "Life";
		}
		if(unit.mask.cBaseEquipment.element==(int)ElementType.ET_STONE){
			maskElemString = "Stone";
		}
		if(unit.mask.cBaseEquipment.rarity==2){
			maskRarity = "RR";
		}
		if(unit.mask.cBaseEquipment.rarity==3){
			maskRarity = "SR";
		}
		
		maskObj = (GameObject) Instantiate(Resources.Load("Prefabs/Masks/ENEMY_"+tierString+"_Mask"+maskElemString+"001_"+maskRarity+"001"), Vector3.zero, Quaternion.identity);
		maskObj.transform.parent = enemyEntity.MaskReferencePoint.transform;
		maskObj.transform.localPosition = Vector3.zero;
		maskObj.transform.localEulerAngles = Vector3.zero;
		
		charEnemy.HealthBar = healthBar;
		healthBar.transform.parent = this.UIRoot.transform;
		healthBar.transform.localScale = healthBarScale;
		charEnemy.SpeedBar = speedBar;
		speedBar.transform.parent = this.UIRoot.transform;
		speedBar.transform.localScale = healthBarScale;
		charEnemy.SkillUI = skillUI;
		skillUI.transform.parent = this.UIRoot.transform;
		skillUI.transform.localScale = skillUIScale;
		
		prefabCharacter.transform.localEulerAngles = new Vector3(0,-90,0);
		if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_FIRE){
			skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeFireFrame";
		}
		
		if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_WATER){
			skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeWaterFrame";
		}
		
		if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_STONE){
			skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeStoneFrame";
		}
		
		if(unit.mask.cBaseEquipment.element == (int)ElementType.ET_LIFE){
			skillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().spriteName = "SkillLargeLifeFrame";
		}
		prefabCharacter.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
		prefabCharacter.transform.localPosition = new Vector3(10,0,0);
		
		
		// The enemy's mask skill level is the rounded average of the skill levels on the living
		// models in alliesAdded; destroyed entries fail Unity's null test and are skipped. Levels
		// 2, 3 and 3 give 8/3 = 2.67, which rounds to 3. A result of 0 is raised to 1.
		int totalLevel = 1;
		int total = 0;
		int counter = 0;
		foreach(GameObject characterObj in alliesAdded){
			if(characterObj){
				total+=characterObj.GetComponent<Char>().GetUnit().mask.cEquipment.skillLevel;
				counter++;
			}
		}
		float average = (float)total/(float)counter;
		totalLevel = Mathf.RoundToInt(average);
		if(totalLevel == 0){
			totalLevel = 1;
		}
		
		// A fresh skill replaces the enemy's mask skill, with a random subtype for its rarity.
		// Tier 3 and tier 4 enemies then redraw from fixed lists per rarity, tier 4 from shorter
		// lists. Random.Range with int bounds excludes the upper bound, so every drawn index is
		// valid.
		unit.mask.skill = new Skill();
		unit.mask.skill.subType = (int)Skill.GetRandomSkill((RARITY)unit.mask.cBaseEquipment.rarity);
		
		if(unit.enemyType == EnemyType.ET_T3_M1 || unit.enemyType == EnemyType.ET_T3_M2){
			
			int[] nastyOnesCC3 = {1,2,3,4,5,9,12,13,14,15,16,17,22,23};
			int[] nastyOnesRR3 = {39,40,41,42,43,44,45,48,49,50,51,54,59,60,73};
			int[] nastyOnesSR3 = {73,83,84,85,86,87,88,89,90,91,92,93,94,95,96,97,100,105};
			int tempRand = 0;
			
			
			if(unit.mask.cBaseEquipment.rarity==1){
				tempRand = UnityEngine.Random.Range(0,nastyOnesCC3.Length);
				unit.mask.skill.subType = nastyOnesCC3[tempRand];
			}
			if(unit.mask.cBaseEquipment.rarity==2){
				tempRand = UnityEngine.Random.Range(0,nastyOnesRR3.Length);
				unit.mask.skill.subType = nastyOnesRR3[tempRand];
			}
			if(unit.mask.cBaseEquipment.rarity==3){
				tempRand = UnityEngine.Random.Range(0,nastyOnesSR3.Length);
				unit.mask.skill.subType = nastyOnesSR3[tempRand];
			}
		}
		
		if(unit.enemyType == EnemyType.ET_T4_M1){
			int[] nastyOnesCC3 = {1,3,4,9,12,14,15,17,23};
			int[] nastyOnesRR3 = {39,41,42,43,44,45,49,51,54,60,73};
			int[] nastyOnesSR3 = {73,83,84,86,87,89,93,95,97,105};
			int tempRand = 0;
			
			
			
			if(unit.mask.cBaseEquipment.rarity==1){
				tempRand = UnityEngine.Random.Range(0,nastyOnesCC3.Length);
				unit.mask.skill.subType = nastyOnesCC3[tempRand];
			}
			if(unit.mask.cBaseEquipment.rarity==2){
				tempRand = UnityEngine.Random.Range(0,nastyOnesRR3.Length);
				unit.mask.skill.subType = nastyOnesRR3[tempRand];
			}
			if(unit.mask.cBaseEquipment.rarity==3){
				tempRand = UnityEngine.Random.Range(0,nastyOnesSR3.Length);
				unit.mask.skill.subType = nastyOnesSR3[tempRand];
			}
		}
		
		
		unit.mask.cEquipment.skillLevel = totalLevel;
		
		// The subtype is cast to SkillMaskType, and its enum name is what the localization manager
		// maps to the skill icon sprite.
		int maskTrait = unit.mask.skill.subType;
		SkillMaskType maskType1 = (SkillMaskType)maskTrait;
		
		skillUI.transform.FindChild("SpriteSkill").GetComponent<UISprite>().spriteName = player.localizationManager.GetSkillSpriteName(maskType1.ToString());
		
		
		// SetUnit runs last, after the skill and its level are set on the unit.
		charEnemy.SetUnit(unit);
		
		return prefabCharacter;
    }

	/// <summary>
	/// Moves the counters to the next wave and reloads remainingEnemyWave, but creates and places
	/// no enemies itself.
	/// </summary>
	public void ContinueNextWave(){
		
		bStart = true;
		currentWave++;
		totalOnScreen = 0;
		currentEnemy = 0;

		Wave wave = battle.GetWave(currentWave);
		remainingEnemyWave = wave.enemies.Count;
	}
	
	/// <summary>
	/// Moves allies from start markers to end markers. Team size counts the helper and picks the
	/// layout. The first teamSize-1 objects tagged Ally, or all of them when there is no helper,
	/// take slots 1 upward. The helper is taken as the last object of a second search and uses slot
	/// teamSize. Matching depends on the order FindGameObjectsWithTag returns.
	/// </summary>
	private void PlaceAllies () {


		GameObject pointObj = null;

        int teamSize = player.GetNofTeamUnits ();
        Unit allyUnit = player.GetAllyUnit ();
        if ( allyUnit != null ) {
            teamSize++;
        }

        if ( teamSize == 1 ) {
            pointObj = Ally_Point1;
        }
		if ( teamSize == 2 ) {
			pointObj = Ally_Point2;
        }
		if ( teamSize == 3 ) {
			pointObj = Ally_Point3;
		}
        if ( teamSize == 4 ) {
			pointObj = Ally_Point4;
        }

		// Tutorials override the layout: the first uses the one-slot layout, the second the
		// two-slot layout, and both then treat the team size as two.
		if(player.tutorialManager.bTutorial1_Battle){
			pointObj = Ally_Point1;
		}

		if(player.tutorialManager.bTutorial3_Battle2){
			pointObj = Ally_Point2;
		}

        pointObj.SetActive(true);

		float duration_ = 0;
		float delay_ = 0;
		
		if(player.tutorialManager.bTutorial1_Battle){
			teamSize++;
		}
		
		
		GameObject []gameobjects = GameObject.FindGameObjectsWithTag("Ally");
		if(player.tutorialManager.bTutorial1_Battle){
			teamSize = 2;
		}
		if(player.tutorialManager.bTutorial3_Battle2){
			teamSize = 2;
		}
		int nofPlaced = teamSize-1;
		// In the tutorials teamSize is forced to 2, so this loop places only the first Ally
		// object, with or without a helper.
		if ( allyUnit == null && !player.tutorialManager.bTutorial1_Battle && !player.tutorialManager.bTutorial3_Battle2 ) {
			nofPlaced = teamSize;
		}
		for ( int i = 0; i < nofPlaced; i++ ) {
			
			GameObject ally = gameobjects[i];
			Unit unit = player.GetTeamUnit(i);
			
			if ( ally == null ) {
				continue;
			}
			
			ally.GetComponent<Char>().UpdateBattleUnit();
			lastAddedAlly = ally;
			Vector3 pos = Vector3.zero;
            Vector3 endPos = Vector3.zero;
            pos = pointObj.transform.FindChild("Spawn"+(i+1)+"_A").localPosition;
            endPos = pointObj.transform.FindChild("Spawn"+(i+1)+"_B").localPosition;

			// In the first tutorial allies start 2 units further left and are not tweened;
			// PositionAllyEnemy_Tutorial moves them later.
			if(player.tutorialManager.bTutorial1_Battle){
				pos.x-=2;
            }

            // The end marker takes the start height, so the tween moves at a constant height.
            endPos.y = pos.y;
            ally.transform.position = pos;
			if(!player.tutorialManager.bTutorial1_Battle){
	            TweenPosition tweenPos = ally.GetComponent<TweenPosition>();
	            tweenPos.enabled = false;
	            tweenPos.from = pos;
	            tweenPos.to = endPos;

	            tweenPos.ResetToBeginning();
	            tweenPos.enabled = true;



	            // Each placed ally overwrites these, so Allies_Placed waits for the last tween's
	            // duration plus delay.
	            duration_ = tweenPos.duration;
	            delay_ = tweenPos.delay;
	            ally.GetComponent<Char>().SetStartPos(endPos);
            }
		}
		gameobjects = GameObject.FindGameObjectsWithTag("Ally");
		if ( allyUnit != null ) {
			
			GameObject ally = gameobjects [gameobjects.Length-1];
			
			ally.GetComponent<Char>().UpdateBattleUnit();
			// The slot number is teamSize, which counts the helper.
			Vector3 pos = pointObj.transform.FindChild("Spawn"+teamSize+"_A").localPosition;
            Vector3 endPos = pointObj.transform.FindChild("Spawn"+teamSize+"_B").localPosition;
            endPos.y = pos.y;
            ally.transform.position = pos;
			
			if(!player.tutorialManager.bTutorial1_Battle){
	            TweenPosition tweenPos = ally.GetComponent<TweenPosition>();
	            tweenPos.enabled = false;
	            tweenPos.from = pos;
	            tweenPos.to = endPos;

	            tweenPos.ResetToBeginning();
	            tweenPos.enabled = true;

	            duration_ = tweenPos.duration;
	            delay_ = tweenPos.delay;
	            ally.GetComponent<Char>().SetStartPos(endPos);
			}
		}

		StartCoroutine("Allies_Placed",(duration_+delay_));

	}



	/// <summary>
	/// Waits, then either starts the closing dialogue for map 1 in scene index 16, turning off the
	/// colliders, gauge and auto-attack first, or asks Manager_Battle to show the end container
	/// after one more second.
	/// </summary>
	IEnumerator ShowEndContainer_Coroutine(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		Map map = player.getCurrentMap();
		int levelIndex = Application.loadedLevel;
		
		Manager_Battle bManager = battleManager.GetComponent<Manager_Battle>();


			if ( map.cBaseMap.map == 1 && levelIndex == 16) {
				bManager.EnableBoxColliders(false);
				bManager.Container_Gauge.SetActive(false);
				bManager.EnableAutoAttackButton(false);
				player.dialogueManager.StartConversation("_End");
			} else {
				bManager.StartCoroutine("ShowEnd_Container",1.0f);
			}

		yield break;
	}
    /// <summary>
    /// After placement, tells every Ally-tagged character it has reached its start. It then shows
    /// the arrows except in the first tutorial and enables auto-attack outside both tutorials.
    /// </summary>
    private IEnumerator Allies_Placed(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		GameObject []gameobjects = GameObject.FindGameObjectsWithTag("Ally");				
		foreach (GameObject allyObj in gameobjects ) {
			
			allyObj.GetComponent<Char_Ally>().FinishedStartPosition();
		}
		
		if(!player.tutorialManager.bTutorial1_Battle){
			
			battleManager.GetComponent<Interpreter_Battle>().StartCoroutine("ShowArrows", 0);
		}
		if(!player.tutorialManager.bTutorial1_Battle && !player.tutorialManager.bTutorial3_Battle2){
			
			battleManager.GetComponent<Interpreter_Battle>().EnableAutoAttackButton(true);
		}
    }
	
	/// <summary>
	/// Pairs with the first tutorial path of PlaceAllies and PlaceEnemies, which skip tweening. It
	/// tweens the last placed enemy to marker 1B of the one-enemy layout and the last placed ally
	/// to Spawn1_B of the one-ally layout, each with the run animation. It then starts both placed
	/// coroutines with the tween durations, with no delay added.
	/// </summary>
	public void PositionAllyEnemy_Tutorial(){
		
		
		GameObject pointObj = null;
		
		
		
		pointObj = Enemy_Points[0];
		
		pointObj.SetActive(true);
		
		
		TweenPosition tweenPos = lastAddedEnemy.GetComponent<TweenPosition>();
		Vector3 endPos = pointObj.transform.FindChild(1+"B").localPosition;
		
		
		
		tweenPos.enabled = false;
		// The tween starts from where the character now stands rather than from a marker.
		tweenPos.from = lastAddedEnemy.transform.localPosition;
		tweenPos.to = endPos;
		
		tweenPos.ResetToBeginning();
		tweenPos.enabled = true;
		lastAddedEnemy.GetComponent<Char>().SetStartPos(endPos);
		lastAddedEnemy.animation.CrossFade("run");
		StartCoroutine("Enemies_Placed",tweenPos.duration);
		
		
		pointObj = null;
		
		
		
		pointObj = Ally_Point1;
		
		pointObj.SetActive(true);
		
		
		tweenPos = lastAddedAlly.GetComponent<TweenPosition>();
		endPos = pointObj.transform.FindChild("Spawn"+1+"_B").localPosition;
		
		
		
		tweenPos.enabled = false;
		tweenPos.from = lastAddedAlly.transform.localPosition;
		tweenPos.to = endPos;
		
		tweenPos.ResetToBeginning();
		tweenPos.enabled = true;
		lastAddedAlly.GetComponent<Char>().SetStartPos(endPos);
		lastAddedAlly.animation.CrossFade("run");
		StartCoroutine("Allies_Placed",tweenPos.duration);
	}
    /// <summary>
    /// Uses the layout for the wave size: a wave of three uses Enemy_Points[2] and markers 1A to
    /// 3B. Enemies are matched to markers by the order of the Enemy tag search. In the first
    /// tutorial the start is shifted 2 units right and no tween runs, but the end marker is still
    /// recorded with SetStartPos.
    /// </summary>
    private void PlaceEnemies (Wave wave) {
		
		
		
		GameObject pointObj = null;

		int numOfEnemies = wave.enemies.Count;
        pointObj = Enemy_Points [numOfEnemies-1];
		pointObj.SetActive(true);
		
		float duration_ = 0;
		float delay_ = 0;
		
		GameObject []gameobjects = GameObject.FindGameObjectsWithTag("Enemy");
		for ( int i = 0; i < numOfEnemies; i++ ) {
			
			Vector3 pos = pointObj.transform.FindChild(i+1+"A").localPosition;
			Vector3 endPos = pointObj.transform.FindChild(i+1+"B").localPosition;
			if(player.tutorialManager.bTutorial1_Battle){
				pos.x+=2;
			}
			
			GameObject enemy = gameobjects [i];
			lastAddedEnemy = enemy;
			endPos.y = pos.y;
			enemy.transform.position = pos;
			Char charEnemy = enemy.GetComponent<Char>();
			charEnemy.SetStartPos(endPos);
			
			if(!player.tutorialManager.bTutorial1_Battle){
				TweenPosition tweenPos = enemy.GetComponent<TweenPosition>();
					
				tweenPos.enabled = false;
				tweenPos.from = pos;
				tweenPos.to = endPos;
				
				tweenPos.ResetToBeginning();
				tweenPos.enabled = true;
				duration_ = tweenPos.duration;
				delay_ = tweenPos.delay;
			}
		}
		StartCoroutine("Enemies_Placed",(duration_+delay_));
	}
	
	
	/// <summary>
	/// Ends placement for every Enemy-tagged object: arena opponents, built with AddAllyUnit,
	/// report through Char_Ally, and wave enemies through Char_Enemy. Interpreter_Battle.init runs
	/// only on the first call, guarded by bOnce.
	/// </summary>
	private IEnumerator Enemies_Placed(float waitTime)
	{
		
		
		yield return new WaitForSeconds(waitTime);
		GameObject []gameobjects = GameObject.FindGameObjectsWithTag("Enemy");				
		foreach (GameObject enemyObj in gameobjects ) {
			Char character = enemyObj.GetComponent<Char>();
			if(character.CharType == Char_Types.CT_OPPONENT){
				enemyObj.GetComponent<Char_Ally>().FinishedStartPosition();
			}else{
				enemyObj.GetComponent<Char_Enemy>().FinishedStartPosition();
			}
		}


        if ( bOnce ) {
			battleManager.GetComponent<Interpreter_Battle>().init();
            bOnce = false;
		}
	}
	
	// Update is called once per frame
	
	bool bOnce = true;

	/// <summary>
	/// Does nothing beyond the bStart check.
	/// </summary>
	void Update () {
		if ( !bStart ) {
			return;
		}

		

	}

	/// <summary>
	/// Reads the wave count without changing it. If this death would leave zero enemies in the last
	/// wave, the kill counts toward achievements: the killing blow ones when the attacker's last
	/// action was a gauge attack, and another when the attacker is the helper unit.
	/// </summary>
	public void EnemyDieAnimStarted(GameObject enemy, GameObject attacker)
	{


		int remainEnemies_ = remainingEnemyWave;
		remainEnemies_--;
		if(remainEnemies_==0 && (currentWave+1>= battle.GetNumOfWaves())){
			Char attackerEntity = attacker.GetComponent<Char>();
			
			
			//ACHIEVEMENT KILLINGBLOW
			if(attackerEntity.lastActionType == ActionType.AT_GAUGE_ATTACK){
				player.achievementManager.SetAchievement(AchievementType.AT_Killingblow_I,1);
				player.achievementManager.SetAchievement(AchievementType.AT_Killingblow_II,1);
				player.achievementManager.SetAchievement(AchievementType.AT_Killingblow_III,1);
			}
			//ACHIEVEMENT KILLINGBLOW
			
			//ACHIEVEMENT ITSFRIENDSTURN
			if(attackerEntity.GetUnit() == player.GetAllyUnit()){
				player.achievementManager.SetAchievement(AchievementType.AT_Itsfriendsturn,1);
			}
			//ACHIEVEMENT ITSFRIENDSTURN
		}
		
	}
	
	
	/// <summary>
	/// Creates every enemy of a wave at once; placement happens later in PlaceEnemies.
	/// </summary>
	private void CreateWaveEnemies(Wave wave) {
			int remainingEnemies_ = wave.enemies.Count;

			// Tier 3 and tier 4 enemies are counted first, because a wave with more than one of a
			// tier shrinks those enemies to scale 0.8.
			int tier3s = 0;
			for ( int i = 0; i < remainingEnemies_; i++ ) {
				WaveEnemy tempWaveEnemy = (WaveEnemy)wave.enemies[i];
				if(tempWaveEnemy.enemyType == EnemyType.ET_T3_M1 ||
					tempWaveEnemy.enemyType == EnemyType.ET_T3_M2){
					tier3s++;
				}
			}
			int tier4s = 0;
			for ( int i = 0; i < remainingEnemies_; i++ ) {
				WaveEnemy tempWaveEnemy = (WaveEnemy)wave.enemies[i];
				if(tempWaveEnemy.enemyType == EnemyType.ET_T4_M1){
					tier4s++;
				}
			}
		
		
		
			for ( int i = 0; i < remainingEnemies_; i++ ) {
				
				WaveEnemy tempWaveEnemy = (WaveEnemy)wave.enemies[i];
				int subLevel_0 = 0;
		
				int divideNum = 4;
				if(tempWaveEnemy.enemyType == EnemyType.ET_T3_M1 || tempWaveEnemy.enemyType == EnemyType.ET_T3_M2){
					divideNum = 3;
				}
				if(tempWaveEnemy.enemyType == EnemyType.ET_T4_M1){
					divideNum = 2;
				}
				
		
				// The class type comes from the level's place in its band, with a zero remainder
				// mapped to the band size so the value runs from 1 to divideNum. Tier 2 level 6
				// gives 6%4 = 2, and level 8 gives 0, mapped to 4. Each enemy type then adds its
				// offset: 0, 4, 8, 11 or 14.
				if(tempWaveEnemy.level > divideNum){
					subLevel_0 = tempWaveEnemy.level%divideNum;
					if(subLevel_0 == 0){
						subLevel_0 = divideNum;
					}
				}else{
					subLevel_0 = tempWaveEnemy.level;
				}
				EnemyClassType tempClassType = EnemyClassType.ECT_T2_1_Axe_BigShield;
				if(tempWaveEnemy.enemyType == EnemyType.ET_T2_M1){
					tempClassType = (EnemyClassType)subLevel_0;
				}
				if(tempWaveEnemy.enemyType == EnemyType.ET_T2_M2){
					tempClassType = (EnemyClassType)subLevel_0+4;
				}
				
				if(tempWaveEnemy.enemyType == EnemyType.ET_T3_M1){
					tempClassType = (EnemyClassType)subLevel_0+8;
				}
				if(tempWaveEnemy.enemyType == EnemyType.ET_T3_M2){
					tempClassType = (EnemyClassType)subLevel_0+11;
				}
				if(tempWaveEnemy.enemyType == EnemyType.ET_T4_M1){
					tempClassType = (EnemyClassType)subLevel_0+14;
				}
				
				
				// The skill type arguments are enum defaults; AddEnemy later replaces the mask
				// skill.
				Enemy unit =  player.CreateEnemy(tempWaveEnemy.rarity,
												   tempClassType,
												   tempWaveEnemy.enemyType,
												   tempWaveEnemy.level, 
												   default(SkillMaskType), 
												   default(SkillWeaponType),
												   default(SkillShieldType));
				
				// Tutorial enemies get a fixed health of 130 and speed of 90.
				if(player.tutorialManager.bTutorial3_Battle2 || player.tutorialManager.bTutorial1_Battle){
					unit.mask.cEquipment.health = 130;
					unit.mask.cEquipment.speed = 90;
				}
				if(player.tutorialManager.bTutorial3_Battle2){
					
					if(i==0){
						unit.mask.cBaseEquipment.element = (int)ElementType.ET_WATER;
					}
					if(i==1){
						unit.mask.cBaseEquipment.element = (int)ElementType.ET_LIFE;
					}
				}
				GameObject tempObj = AddEnemy(Vector3.zero,tempWaveEnemy,unit);
				if(tier3s>1){
					if(tempWaveEnemy.enemyType == EnemyType.ET_T3_M1 || tempWaveEnemy.enemyType == EnemyType.ET_T3_M2){
						tempObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					}
				}
				if(tier4s>1){
					if(tempWaveEnemy.enemyType == EnemyType.ET_T4_M1){
						tempObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
					}
				}
				// Outside the first tutorial and the second tutorial quest, a receive effect for
				// the enemy's element and rarity is instantiated at (-9,0,0).
				if(!player.tutorialManager.bTutorial1_Battle && !player.tutorialManager.bTutorial2_Quest){
					
					Vector3 tempPos3 = new Vector3(-9,0,0);
					string[] s_MaskElements =
					{
						null
						,"Fire"
						,"Water"
						,"Life"
						,"Stone"
					};
					string tempString3 = "Prefabs/Effects/Elemental/"+s_MaskElements[unit.mask.cBaseEquipment.element]+"/Elemental_"+s_MaskElements[unit.mask.cBaseEquipment.element]+"_DWARF01_Recieve_L00"+unit.mask.cBaseEquipment.rarity;
					Instantiate(Resources.Load(tempString3),tempPos3,Quaternion.identity);
				}
			}
	
	}
	
	/// <summary>
	/// Plays the death sound and counts down the remaining allies; nothing further happens at zero.
	/// </summary>
	public void AllyKilled(Unit unit){
		player.GetSoundManager().PlaySound("Sound/Sfx/SE_03_Death.akb");
		remainingAllies--;
        if ( remainingAllies == 0 && player.GetBattleType() == BattleType.BT_Arena ) {
		}
	}

	/// <summary>
	/// Mean level over all enemies of all waves: levels 2, 4 and 6 give 4.0. With no enemies the
	/// float division is 0/0, which gives NaN.
	/// </summary>
	public float CalcAverageWaveLevel(){
		int num_waves = battle.GetNumOfWaves();
		int num_enemies = 0;
		int total_level = 0;
		for ( int i = 0; i < num_waves; i++ ) {
			Wave wave = battle.GetWave(i);
			for ( int j = 0; j < wave.enemies.Count; j++ ) {
				WaveEnemy waveEnemy = (WaveEnemy)wave.enemies[j];
				total_level+=waveEnemy.level;
				num_enemies++;
			}
		}
		return ((float)total_level)/((float)num_enemies);
	}
	
	
	/// <summary>
	/// Handles an enemy death and reports the outcome: 1 while the wave still has enemies, 2 after
	/// the next wave has been created and queued, and 3 after the last wave is cleared and the end
	/// screen is scheduled. Experience is looked up by enemy id and mask level and added to the
	/// battle total before the counts change.
	/// </summary>
	public int EnemyKilled(Unit unit){
		player.GetSoundManager().PlaySound("Sound/Sfx/SE_03_Death.akb");
		Enemy enemyUnit = (Enemy)unit;
		totalOnScreen--;
		int expReward = player.GetEnemyExperienceRewardByLevel(enemyUnit.cbaseEnemy.id,enemyUnit.mask.cEquipment.level);
		
		
		battleManager.GetComponent<Manager_Battle>().AddPlayerTotalXP(expReward);
		
		
		remainingEnemyWave--;
		player.achievementManager.SetAchievement(AchievementType.AT_Slayer_I,1);
		player.achievementManager.SetAchievement(AchievementType.AT_Slayer_II,1);
		player.achievementManager.SetAchievement(AchievementType.AT_Slayer_III,1);
		
		if ( remainingEnemyWave == 0 ) {
			// currentWave advances before SendEnemiesToPosition runs 2.4 seconds later, so that
			// coroutine places the new wave.
			currentWave++;
			if(currentWave >= battle.GetNumOfWaves()){
				
				bRemaningEnemy = false;
                BattleType battleType = player.GetBattleType();
                if ( battleType == BattleType.BT_Arena ) {
				}
				
				StartCoroutine("ShowEndContainer_Coroutine", 0.6f);
				return 3;
			}else {
				Wave wave = battle.GetWave(currentWave);
				remainingEnemyWave = wave.enemies.Count;
				
				CreateWaveEnemies(wave);
				StartCoroutine("SendEnemiesToPosition",2.4f);
				
				battleManager.GetComponent<Interpreter_Battle>().NewWaveArrived();
				remainingEnemyWave = wave.enemies.Count;
				return 2;
			}
		}

		return 1;
	}
}
