/*
 * Runs the turn order of a battle. Units found by the Ally and Enemy tags get turn times from the
 * inverse of their mask-plus-weapon speed, and the unit with the lowest time acts next. init and
 * StartNextWave build the sequence and pick the first unit. StartNextUnit starts that unit's
 * action or hands the turn to the player. When an action ends, Enemy_Returned and Ally_Returned
 * remove dead units, advance the sequence and start the next unit. The class also manages the
 * acting ally's circle, the target rings shown during gauge drags, the speed bars, and the skill
 * gauge's visibility and colliders, much of it depending on bAutoAttack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq; 
using GARNOREN.MotM;

public class Interpreter_Battle : MonoBehaviour
{
	public GameObject controlsManager;

    ArrayList arrows = new ArrayList();
    /// <summary>
    /// Circle widget last fetched from a current unit. ActivateGaugeFeetColors and
    /// CancelGaugeFeetColors use it without fetching again, so ClearArrows, GetCircleBlue or
    /// ShowArrows must have set it first.
    /// </summary>
    GameObject circleBlue;
	public bool bAutoAttack = false;

    bool waveCompleted = false;
    bool isPlaying = false;
    bool isAllyPlaying;
	bool bGaugeLocked;
	public GameObject containerGauge;
	/// <summary>
	/// True when a drag targets allies or self, false when it targets enemies. Gauge_Pressed reads
	/// it to decide which tag counts as a target.
	/// </summary>
	public bool bAlliesFeetColored;
	
	public GameObject autoAttackBtn;
	
	public GameObject currentUnit;
	/// <summary>
	/// When set, the next IterateSequence returns nextUnit once and advances no turn time.
	/// </summary>
	bool bNextUnitSet = false;
	GameObject nextUnit;
	
	/// <summary>
	/// Units in the sequence. EnemyDied and AllyDied remove the dead ones.
	/// </summary>
	ArrayList alliesEnemies = new ArrayList();
	ArrayList gaugeFeetColors = new ArrayList();
	/// <summary>
	/// Sum of every unit's mask speed plus weapon speed, computed in InitSequence and adjusted by
	/// UpdateCharacterSpeed.
	/// </summary>
	float totalSpeed = 0;
	
	/// <summary>
	/// Maps each unit to the time of its next turn. The lowest value acts next.
	/// </summary>
	Dictionary<GameObject, float> dictionary = new Dictionary<GameObject, float>();

	public void Start()
	{
        Vector3 position = new Vector3();
	}
	
	/// <summary>
	/// Requires a current unit. It also refreshes circleBlue, so later hide and show calls affect
	/// this unit's widget.
	/// </summary>
	void ClearArrows()
	{
		circleBlue =  currentUnit.GetComponent<Char>().GetCircleWidget();
		circleBlue.SetActive(false);
	}
	
	GameObject GetCircleBlue()
	{
		Vector3 position = new Vector3();
		circleBlue =  currentUnit.GetComponent<Char>().GetCircleWidget();
		return circleBlue;
	}
	
	public void EnableAutoAttackButton(bool enable)
	{
		autoAttackBtn.SetActive(enable);
	}
	
	/// <summary>
	/// Run as a coroutine. After the wait, only an acting ally gets its circle: placed at its start
	/// position just above the floor (y 0.01), tinted with the controls' blue, with its scale tween
	/// started.
	/// </summary>
	IEnumerator ShowArrows(float waitTime) 
	{
        yield return new WaitForSeconds(waitTime);

		if (currentUnit != null)
        {
            if (currentUnit.GetComponent<Char>().CharType == Char_Types.CT_ALLY)
            {
        		circleBlue =  currentUnit.GetComponent<Char>().GetCircleWidget();
        		circleBlue.SetActive(true);

        		Vector3 pos = currentUnit.GetComponent<Char>().GetStartPos();
        		pos.y = 0.01f;
				
        		circleBlue.transform.position = pos;
        		Color blueColor = controlsManager.GetComponent<Controls_Battle>().blueColor;
        		circleBlue.renderer.material.SetColor("_Color", blueColor);
        		circleBlue.GetComponent<TweenScale>().enabled = true;			
            }
		}
	}
	
	/**************************************************
	This is where the next unit is determined
	***************************************************/
	public void init()
	{
		// The list is rebuilt from the scene tags, so the sequence contains exactly the tagged
		// units present now.
		alliesEnemies.Clear();
		AddAlliesToList();
		AddEnemiesToList();
		
		InitSequence();
		if (currentUnit != null)
		{
			GameObject circleWidget = currentUnit.GetComponent<Char>().GetCircleWidget();
			circleWidget.SetActive(false);
		}
			
		currentUnit = IterateSequence();
		currentUnit.GetComponent<Char>().SetSelectable(true);
		
		UpdateSpeedBarValues();
		
		// The gauge is shown only if the skill matching the new unit's mask rarity is available.
		// For enemies and opponents it is hidden again below, and they act at once.
		int rarity = currentUnit.GetComponent<Char>().GetUnit().mask.cBaseEquipment.rarity;
        bool bAvailable = GetComponent<Manager_Gauge>().isSkillAvailable(rarity);
        if (bAvailable)
        {
            EnableGauge(true);
        }
        else
        {
            EnableGauge(false);
        }
		Char unit = currentUnit.GetComponent<Char>();
		

		
		isPlaying = false;
		if(unit.CharType == Char_Types.CA_ENEMY || unit.CharType == Char_Types.CT_OPPONENT)
		{
			EnableGauge(false);
			StartNextUnit();
		}
	}
	
	public void SetNextCurrentUnit(GameObject gameobject)
	{
		bNextUnitSet = true;
		nextUnit = gameobject;
	}

	/// <summary>
	/// Hides the acting unit's circle and spawns a ring prefab under each valid target. Red rings
	/// go under every Enemy, green under every Ally, or one green ring under the acting unit for
	/// self skills. The rings are kept in gaugeFeetColors until DestroyGaugeFeetColors.
	/// </summary>
	public void ActivateGaugeFeetColors(SkillTargetType skillTargetType)
	{
		GameObject[] characters;
		circleBlue.SetActive(false);
		
		Char currentChar = currentUnit.GetComponent<Char>();
		
		bool bEnemyFeetColored = false;
		bool bAllyFeetColored = false;
		bool bSelfFeetColored = false;

		// STT_ALLY and STT_ALLIES both ring every Ally. Any other target type spawns no rings and
		// leaves bAlliesFeetColored unchanged.
		if (skillTargetType == SkillTargetType.STT_ALLY || skillTargetType == SkillTargetType.STT_ALLIES)
		{
			bAllyFeetColored = true;
		}
		if (skillTargetType == SkillTargetType.STT_ENEMY)
		{
			bEnemyFeetColored = true;
		}
		if(skillTargetType == SkillTargetType.STT_SELF)
		{
			bSelfFeetColored = true;
		}
		
		if (bEnemyFeetColored)
        {
			bAlliesFeetColored = false;
            characters = GameObject.FindGameObjectsWithTag("Enemy");
			
            for (int i = 0; i < characters.Length; i++)
            {
				GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Circle_SelectionBlue"), Vector3.zero, Quaternion.identity);
				go.renderer.material.SetColor("_Color", Color.red);
				Vector3 position = characters[i].transform.position;
				position.y = 0.01f;
				go.transform.position = position;
				gaugeFeetColors.Add(go);
            }
        }
		if (bAllyFeetColored)
        {
			bAlliesFeetColored = true;
            characters = GameObject.FindGameObjectsWithTag("Ally");
			
            for (int i = 0; i < characters.Length; i++)
            {
				GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Circle_SelectionBlue"), Vector3.zero, Quaternion.identity);
				go.renderer.material.SetColor("_Color", Color.green);
				Vector3 position = characters[i].transform.position;	
				position.y = 0.01f;
				go.transform.position = position;
				gaugeFeetColors.Add(go);
            }
        }
		if(bSelfFeetColored)
		{
			bAlliesFeetColored = true; //using this to determine effectTarget
			GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Circle_SelectionBlue"), Vector3.zero, Quaternion.identity);
			go.renderer.material.SetColor("_Color", Color.green);
			// The self ring uses the unit's own position as is, without the 0.01 ground height
			// used for the other rings.
			go.transform.position = currentUnit.transform.position;
			gaugeFeetColors.Add(go);
		}
	}
	
	/// <summary>
	/// Called by Gauge_Pressed at mouse release. It brings back the circle that
	/// ActivateGaugeFeetColors hid.
	/// </summary>
	public void CancelGaugeFeetColors()
	{
		DestroyGaugeFeetColors();
		circleBlue.SetActive(true);
	}
	
	public void DestroyGaugeFeetColors()
	{
		foreach (GameObject foot in gaugeFeetColors)
		{
			Destroy(foot);
		}
		gaugeFeetColors.Clear();
	}
	
	/**************************************************
	This updates the speed bars on top of each units
	***************************************************/
	public void UpdateSpeedBarValues()
	{
		// Current widths are the tween start points, so each bar animates from where it is.
		foreach(GameObject character in alliesEnemies)
		{
			int nextTurn = FindNextSelf(character);

			Char charScript = character.GetComponent<Char>();
			
			float barWidth = 0;
			if (character == currentUnit)
			{
				barWidth = 200;
			}
			else
			{
				// A unit whose next turn is k of N gets 200/N*(N-k). With 4 units, turn 1 gives
				// 150 and turn 4 gives 0. The acting unit is always full width.
				barWidth = (200.0f / alliesEnemies.Count) * (alliesEnemies.Count - nextTurn);
			}

			
			int to = (int)System.Math.Round(barWidth, 0);
			int from = charScript.SpeedBar.transform.FindChild("Sprite").GetComponent<UISprite>().width;
			int fromWhite = charScript.SpeedBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().width;
				
			TweenWidth tween = charScript.SpeedBar.transform.FindChild("Sprite").GetComponent<TweenWidth>();
			tween.enabled = false;
			tween.from = from;
			tween.to = to;
			tween.ResetToBeginning();
			tween.enabled = true;
				
			tween = charScript.SpeedBar.transform.FindChild("SpriteWhite").GetComponent<TweenWidth>();
			tween.enabled = false;
			tween.from = fromWhite;
			tween.to = to;
			tween.ResetToBeginning();
			tween.enabled = true;
				
			Unit unit = charScript.GetUnit();
			float speed = unit.mask.cEquipment.speed;
			float speedW = 0;
			if (unit.weapon != null)
			{
				speedW = unit.weapon.cBaseEquipment.speed;
			}
			
			speed = speed + speedW;
			// SpeedRatio scales the displayed speed. For example, 40 with a ratio of 0.25 shows
			// 50. The turn sequence itself uses only mask and weapon speed.
			speed = speed + (speed * charScript.SpeedRatio);
			
			
			
			float ratio = barWidth/200;
			float damageAmount = 0;
			if (ratio > 0)
			{
				// The label shows the speed scaled by the bar's fraction over the full speed.
				// Speed 40 with a 150-wide bar gives "30/40".
				damageAmount = (int)(speed * ratio);
			}
			string message = damageAmount + "/" + (int)speed;
				
			charScript.SpeedBar.transform.FindChild("Label").GetComponent<UILabel>().text = message;
		}
	}
	
	public GameObject GetCurrentUnit()
	{
		return currentUnit;
	}

	public void AddAlliesToList()
	{
		GameObject[] characters = GameObject.FindGameObjectsWithTag("Ally");
        for (int i = 0; i < characters.Length; i++)
        {
			alliesEnemies.Add(characters[i]);
        }
    }
	
	public void AddEnemiesToList()
	{
		GameObject[] characters = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < characters.Length; i++)
        {
			GameObject character = characters[i];
			Char characterScript = character.GetComponent<Char>();
			Unit unit = characterScript.GetUnit();
			
			alliesEnemies.Add(characters[i]);
        }
    }
	
	public void ResetSequence()
	{
	}
	
	/// <summary>
	/// Each unit's magnitude is totalSpeed divided by its own speed, so faster units get smaller
	/// turn steps. The first loop sums all speeds, the second derives magnitudes, and the third
	/// seeds each unit's first turn time at one magnitude. Destroyed entries are skipped in every
	/// pass.
	/// </summary>
	public void InitSequence()
	{
		totalSpeed = 0f;
		for (int i = 0; i < alliesEnemies.Count; i++)
        {
			GameObject unit = (GameObject)alliesEnemies[i];
			if (!unit)
			{
				continue;
			}
			Unit u = unit.GetComponent<Char>().GetUnit();
			float speedM = u.mask.cEquipment.speed;
			float speedW = 0;
			if (u.weapon != null)
			{
				speedW = u.weapon.cBaseEquipment.speed;
			}
			
			totalSpeed = totalSpeed + speedM + speedW;
        }
		
		for (int i = 0; i < alliesEnemies.Count; i++)
        {
			GameObject unit = (GameObject)alliesEnemies[i];
			
			if (!unit)
			{
				continue;
			}
			
			float speedM = unit.GetComponent<Char>().GetUnit().mask.cEquipment.speed;
			float speedW = 0;
			
			Unit u = unit.GetComponent<Char>().GetUnit();
			if (u.weapon != null)
			{
				speedW = u.weapon.cBaseEquipment.speed;
			}
			speedM = speedM + speedW;
			
			// Example: speeds 20 and 30 give a total of 50 and magnitudes 2.5 and 1.67.
			unit.GetComponent<Char>().speedMagnitude = (totalSpeed / speedM);
        }
		
		dictionary.Clear();
		
		for (int i = 0; i < alliesEnemies.Count; i++)
        {
			GameObject unit = (GameObject)alliesEnemies[i];
			if (!unit)
			{
				continue;
			}
			
			float speedM = unit.GetComponent<Char>().speedMagnitude;
			dictionary.Add(unit, speedM);
		}
	}
	
	// Function to find keys by value
	public GameObject FindKeyInDictionary(Dictionary<GameObject, float> dictionary, float value)
	{
		foreach (var kvp in dictionary)
		{
			if (Mathf.Abs(kvp.Value-value) < 0.000001f)
			{
				return kvp.Key;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Recovers the old speed as totalSpeed/magnitude, then shifts the total by the change.
	/// Example: total 50, magnitude 2.5 (speed 20) to newSpeed 30 gives delta 10, total 60 and
	/// magnitude 2. Other units' magnitudes and all turn times are left as they were. Units not in
	/// the dictionary are ignored.
	/// </summary>
	public void UpdateCharacterSpeed(GameObject gameObject, float newSpeed)
	{
		if (dictionary.ContainsKey(gameObject))
		{
			float delta = newSpeed - (totalSpeed/gameObject.GetComponent<Char>().speedMagnitude);
			totalSpeed = totalSpeed + delta;
			gameObject.GetComponent<Char>().speedMagnitude = (totalSpeed/newSpeed);
		}
	}
	
	/// <summary>
	/// Returns the unit with the lowest turn time and advances that time by the unit's magnitude.
	/// With magnitudes 2.5 and 1.67, the order runs 1.67 (fast unit), 2.5 (slow unit), 3.33 (fast
	/// unit). A dictionary with no entries leaves nothing to pick.
	/// </summary>
	public GameObject IterateSequence()
	{
		if (bNextUnitSet)
		{
			bNextUnitSet = false;
			return nextUnit;
		}
		
		List<float> unitTurnList = dictionary.Values.ToList();
        unitTurnList.Sort();
		GameObject key = FindKeyInDictionary(dictionary, unitTurnList.First());
		KeyValuePair<GameObject, float> kvp = new KeyValuePair<GameObject, float>(key, unitTurnList.First());
		
		foreach(var value in unitTurnList)
		{
			if (Mathf.Abs(kvp.Value-value) < 0.000001f)
			{
				GameObject go = FindKeyInDictionary(dictionary, value);
				if (kvp.Key.GetComponent<Char>().speedMagnitude > go.GetComponent<Char>().speedMagnitude)
				{
					kvp = new KeyValuePair<GameObject, float>(go, value);
				}
			}
		}
		
		float magnitude = kvp.Key.GetComponent<Char>().speedMagnitude;
		float newTurn = kvp.Value + magnitude;
		dictionary[kvp.Key] = newTurn;
		return kvp.Key;
	}
	
	/// <summary>
	/// Replays IterateSequence on a copy of the turn times and counts how many turns pass until
	/// gameObject is at the front, starting at 1 for the next turn. The loop ends only when
	/// gameObject reaches the front, so it must be a key of the dictionary.
	/// </summary>
	public int FindNextSelf(GameObject gameObject)
	{
		Dictionary<GameObject, float> tempDictionary = new Dictionary<GameObject, float>(dictionary);
		int count = 1;
		
		List<float> unitTurnList = tempDictionary.Values.ToList();
        unitTurnList.Sort();
		GameObject key = FindKeyInDictionary(tempDictionary, unitTurnList.First());
		KeyValuePair<GameObject, float> kvp = new KeyValuePair<GameObject, float>(key, unitTurnList.First());
		
		while(true)
		{
			if (gameObject == kvp.Key)
			{
				tempDictionary.Clear();
				return count;
			}
			float newTurn = kvp.Value + kvp.Key.GetComponent<Char>().speedMagnitude;
			tempDictionary[kvp.Key] = newTurn;
			
			unitTurnList = tempDictionary.Values.ToList();
			unitTurnList.Sort();
			GameObject nextKey = FindKeyInDictionary(tempDictionary, unitTurnList.First());
			kvp = new KeyValuePair<GameObject, float>(nextKey, unitTurnList.First());
			count++;
		}
	}
	
	/// <summary>
	/// Sets isPlaying so AutoAttack_Enabled does not start a second unit. In manual mode, the gauge
	/// is unlocked for allies and locked for enemies and opponents. With auto attack every unit
	/// runs StartAction. Otherwise enemies and opponents act and allies get PlayersTurn.
	/// </summary>
	public void StartNextUnit()
    {
        isPlaying = true;
        if(currentUnit.GetComponent<Char>().CharType == Char_Types.CT_ALLY)
        {
			isAllyPlaying = true;
        }
		
		if(currentUnit.GetComponent<Char>().CharType == Char_Types.CA_ENEMY)
    	{
			isAllyPlaying = false;
    	}
    	if(currentUnit.GetComponent<Char>().CharType == Char_Types.CT_OPPONENT)
    	{
			isAllyPlaying = false;
    	}
		

		if (isAllyPlaying)
		{
			if (!bAutoAttack)
			{
				bGaugeLocked = false;
				EnableGauge(true);
			}
		}
		else
		{
			if (!bAutoAttack)
			{
				bGaugeLocked = true;
				EnableGauge(false);
			}
		}
		
		if (bAutoAttack)
		{
			currentUnit.GetComponent<Char>().StartAction();
			currentUnit.GetComponent<Char>().SetSelectable(false);
			
			if (isAllyPlaying)
			{
				StartCoroutine("ShowArrows", 0);
			}
		}
		else
		{
			Char srcUnit = currentUnit.GetComponent<Char>();
			if (srcUnit.CharType == Char_Types.CA_ENEMY || srcUnit.CharType == Char_Types.CT_OPPONENT)
			{
				srcUnit.StartAction();
				srcUnit.SetSelectable(false);
			}
			else
			{
				srcUnit.PlayersTurn();
			}
		}
    }
	
	/// <summary>
	/// Only clears the flag and shows the circle again. The gauge is changed by the following
	/// StartNextUnit or return handler.
	/// </summary>
	public void AutoAttack_Disabled()
	{
		bAutoAttack = false;
		StartCoroutine("ShowArrows", 0);
	}
	
	/// <summary>
	/// Starts the current unit only when no action is running, then hides its circle and the gauge.
	/// </summary>
	public void AutoAttack_Enabled()
	{
		bAutoAttack = true;
		if(!isPlaying)
		{
			StartNextUnit();
		}
		ClearArrows();
			
		EnableGauge(false);
	}
	
	/// <summary>
	/// Fades the gauge container in or out with its TweenAlpha. It also toggles the colliders of
	/// the five Skill sprites, so a hidden gauge receives no press or drag.
	/// </summary>
	public void EnableGauge(bool enable)
	{
		if (enable == false)
		{
			containerGauge.GetComponent<TweenAlpha>().PlayReverse();
			Transform gauge = containerGauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge");
			gauge.FindChild("Skill1_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
			gauge.FindChild("Skill2_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
			gauge.FindChild("Skill3_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
			gauge.FindChild("Skill4_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
			gauge.FindChild("Skill5_Sprite").gameObject.GetComponent<BoxCollider>().enabled = false;
			
		}
		else
		{
			containerGauge.GetComponent<TweenAlpha>().PlayForward();
			Transform gauge = containerGauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge");
			gauge.FindChild("Skill1_Sprite").gameObject.GetComponent<BoxCollider>().enabled = true;
			gauge.FindChild("Skill2_Sprite").gameObject.GetComponent<BoxCollider>().enabled = true;
			gauge.FindChild("Skill3_Sprite").gameObject.GetComponent<BoxCollider>().enabled = true;
			gauge.FindChild("Skill4_Sprite").gameObject.GetComponent<BoxCollider>().enabled = true;
			gauge.FindChild("Skill5_Sprite").gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	public void GaugeUsed()
	{
		if (!bAutoAttack)
		{
			bGaugeLocked = true;
			EnableGauge(false);
		}
	}
	
	/// <summary>
	/// src must carry Char_Ally. Setting isPlaying stops AutoAttack_Enabled from starting another
	/// unit mid-attack.
	/// </summary>
	public void Attack(GameObject src, GameObject target, bool byUserInteraction)
    {
		if (!bAutoAttack)
		{
			bGaugeLocked = true;
			EnableGauge(false);
		}
		
        isPlaying = true;
		
		src.GetComponent<Char_Ally>().SetSelectable(false);
		src.GetComponent<Char_Ally>().Attack(target, true);
		
        if (circleBlue != null)
        {
        	circleBlue.SetActive(false);
        }
    }
	
	/// <summary>
	/// gaugeIndex is zero-based, and both the unit and Manager_Gauge receive gaugeIndex+1.
	/// </summary>
	public void CurrentUnit_UseMaskSkill(GameObject target, int gaugeIndex)
	{
		if (GetComponent<Manager_Battle>().player.tutorialManager.bTutorial3_Battle2)
		{
			GetComponent<Manager_Battle>().player.tutorialManager.EnableHand(false, false);
		}
	
		currentUnit.GetComponent<Char>().UseGaugeSkill(gaugeIndex+1, target);
        GetComponent<Manager_Gauge>().useGaugeSkill(gaugeIndex+1);
	}
	
    /// <summary>
    /// waveCompleted makes Ally_Returned stop before picking a unit. StartNextWave then rebuilds
    /// the sequence after 4.2 seconds.
    /// </summary>
    public void NewWaveArrived()
    {
		if (!bAutoAttack)
		{
	        GameObject[] characters = GameObject.FindGameObjectsWithTag("Ally");
	        foreach (GameObject character in characters)
	        {
	            character.GetComponent<Char>().SetSelectable(false);
	        }
		}
		
        ClearArrows();

        waveCompleted = true;
        StartCoroutine("StartNextWave", 4.2f);
    }
	
    /// <summary>
    /// Rebuilds the sequence like init, but always starts the chosen unit and shows the circle only
    /// in manual mode.
    /// </summary>
    IEnumerator StartNextWave(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
		alliesEnemies.Clear();
		AddAlliesToList();
		AddEnemiesToList();
		ResetSequence();
		InitSequence();
		
        if (currentUnit != null)
        {
            GameObject circleWidget = currentUnit.GetComponent<Char>().GetCircleWidget();
            circleWidget.SetActive(false);
        }

        currentUnit = IterateSequence();

		UpdateSpeedBarValues();

        if (!bAutoAttack)
        {
            currentUnit.GetComponent<Char>().SetSelectable(true);
            StartCoroutine("ShowArrows", 0);
        }
        waveCompleted = false;
        StartNextUnit();
    }
	
	// Before the next turn, the units that the action left without health die (Char.Die takes them out of the sequence).
	void RemoveDeadUnits()
	{
		// Iterates a snapshot because Die removes units from alliesEnemies during the loop. Null
		// entries and units already dying are skipped. Any health below 1e-6, including negative
		// values, counts as dead.
		foreach (GameObject unit in alliesEnemies.ToArray(typeof(GameObject)))
		{
			Char chr = unit ? unit.GetComponent<Char>() : null;
			if (chr != null && !chr.bDyingState && chr.GetUnit().mask.cEquipment.health < 0.000001f)
			{
				chr.Die();
			}
		}
	}
	
	/// <summary>
	/// Removing the unit from both the list and the dictionary keeps it out of IterateSequence,
	/// FindNextSelf and the speed bars.
	/// </summary>
	public void EnemyDied(GameObject gameObject)
	{
		alliesEnemies.Remove(gameObject);
		dictionary.Remove(gameObject);
		Char deadUnit = gameObject.GetComponent<Char>();
		deadUnit.RemoveAllCastedSkillBehaviour();
	}
	
	public void AllyDied(GameObject gameObject)
	{
		alliesEnemies.Remove(gameObject);
		dictionary.Remove(gameObject);
		Char deadUnit = gameObject.GetComponent<Char>();
		deadUnit.RemoveAllCastedSkillBehaviour();
	}
	
    /// <summary>
    /// Runs after an enemy or opponent action. It hides the previous circle and advances the
    /// sequence. Enemies, opponents and allies under auto attack start at once. In manual mode an
    /// ally becomes selectable, gets its circle and gauge, and receives PlayersTurn.
    /// </summary>
    public void Enemy_Returned(GameObject enemy)
    {
		RemoveDeadUnits();
    	isPlaying = false;
    	if (currentUnit != null)
    	{
    		GameObject circleWidget = currentUnit.GetComponent<Char>().GetCircleWidget();
			circleWidget.SetActive(false);
    	}
        currentUnit = IterateSequence();
    	Char_Types unitType = currentUnit.GetComponent<Char>().CharType;


    	if(unitType == Char_Types.CT_OPPONENT)
    	{
			StartNextUnit();
    	}
    	if(unitType == Char_Types.CA_ENEMY)
    	{
			StartNextUnit();
    	}
        if(unitType == Char_Types.CT_ALLY && bAutoAttack)
		{
			StartNextUnit();
			
			if (!bAutoAttack)
			{
				bGaugeLocked = false;
				EnableGauge(true);
			}
		}
    	if(unitType == Char_Types.CT_ALLY && !bAutoAttack)
		{
			currentUnit.GetComponent<Char>().SetSelectable(true);
			StartCoroutine("ShowArrows", 0);
			if (!bAutoAttack)
			{
				bGaugeLocked = false;
				EnableGauge(true);
			}
			currentUnit.GetComponent<Char>().PlayersTurn();
		}

		// The circle is hidden again right after the ally branch requested it. ShowArrows is a
		// coroutine, so the circle appears again once that coroutine runs.
		if(circleBlue != null)
		{
			circleBlue.SetActive(false);
		}
		UpdateSpeedBarValues();
    }
    
	/// <summary>
	/// Stops without choosing a unit when no Enemy-tagged object remains or a wave change is
	/// pending. isPlaying is cleared so enabling auto attack can restart play.
	/// </summary>
	public void Ally_Returned(GameObject ally)
    {
		RemoveDeadUnits();
    	GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemies.Length == 0 || waveCompleted)
        {
        	isPlaying = false;
            return;
        }

		
        isPlaying = false;
		
        if (currentUnit != null)
        {
            GameObject circleWidget = currentUnit.GetComponent<Char>().GetCircleWidget();
			circleWidget.SetActive(false);
        }
		
        currentUnit = IterateSequence();
        Char_Types unitType = currentUnit.GetComponent<Char>().CharType;


    	if(unitType == Char_Types.CT_OPPONENT)
    	{
			StartNextUnit();
    	}
    	if(unitType == Char_Types.CA_ENEMY)
    	{
			StartNextUnit();
    	}
        if(unitType == Char_Types.CT_ALLY && bAutoAttack)
		{
			StartNextUnit();
		}
    	if(unitType == Char_Types.CT_ALLY && !bAutoAttack)
		{
			currentUnit.GetComponent<Char>().SetSelectable(true);
			// The circle is shown only while a unit of type CA_ENEMY remains in the sequence.
			bool enemyAlive = false;
			for (int i = 0; i < alliesEnemies.Count; i++)
			{
				GameObject obj = (GameObject)alliesEnemies[i];
				if(obj.GetComponent<Char>().CharType == Char_Types.CA_ENEMY)
				{
					enemyAlive = true;
				}
			}
			
			if (enemyAlive)
			{
				StartCoroutine("ShowArrows", 0);
			}
			currentUnit.GetComponent<Char>().PlayersTurn();
		}
		
		UpdateSpeedBarValues();
    }
    
    void Update()
    {
    }
    
    IEnumerator Action_Ended(float waitTime)
    {
		yield return new WaitForSeconds(waitTime);
    }
}
