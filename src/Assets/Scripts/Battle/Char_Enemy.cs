/*
 * Runs one enemy fighter in battle. On start it registers itself with the battle manager. When its
 * turn comes, MakeAttack picks an ally target, using the AI mode that SetUnit rolled, and then
 * lets taunt, infection and group-attack behaviours override that choice before calling Attack.
 * When hit, it plays a defend clip for its class and briefly adds red damage materials;
 * DamageAnim_Finished later returns a living unit to its idle. The class-to-idle mapping appears
 * in PlayIdle, FinishedStartPosition and Enemy_Returned, so a new EnemyClassType has to be added
 * in all three.
 */
using UnityEngine;
using System.Collections;

public class Char_Enemy : Char
{
	public int weaponsType;
    /// <summary>
    /// Rolled once in SetUnit and read in MakeAttack to decide how the target is chosen.
    /// </summary>
    public Enemy_AI enemyAI;
    
    // Use this for initialization
	public override void Start ()
    {
        base.Start();
		// Assigned after base.Start so that this enemy type is the value left in place, whatever
		// the base class set.
		CharType=Char_Types.CA_ENEMY;
		
        // The GameObject must carry a TweenColor; its start colour is stored in firstColor, and a
        // missing component would throw here.
        TweenColor tweenColor = gameObject.GetComponent<TweenColor>();
        firstColor = tweenColor.from;
        
		// Registration puts this enemy in the battle manager's enemy list.
		managerBattle.AddEnemyToList(gameObject);

		
    }

	// Update is called once per frame
	public override void Update ()
    {
        base.Update();
    }

    public override void StartAction()
    {
        // A unit whose "dead" clip is running skips its turn. The Animation component must contain
        // a state named "dead" for this lookup to work.
        if (animation["dead"].enabled)
            return;

        base.StartAction();
    }
	public override void PlayDefendAnimation(float time)
    {
        base.PlayDefendAnimation(time);
        if(animation!=null){
            Enemy enemyUnit = (Enemy)unit;
                string animationName=string.Empty;
            // Each class maps to exactly one clip, so at most one of these checks assigns
            // animationName. Dagger_Dagger classes reuse the round-shield clip, the same one
            // Sword_RoundShield uses.
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Axe_BigShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield)
                animationName = "defendBigShield";
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet)
                animationName = "defendGauntlet";
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Dagger_Dagger ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger)
                animationName = "defendRoundShield";
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Sword_RoundShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield)
                animationName = "defendRoundShield";
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Hammer_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Sword_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2)
                animationName = "defendBigShield";
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1)
                animationName = "shieldDefend1";
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2)
                animationName = "shieldDefend2";
            if(!bDyingState){
            // Setting time starts the clip partway through, at the offset the caller passes in.
            animation[animationName].time = time;
            animation.CrossFade(animationName);
            // Idle is queued 0.3 s before the clip ends. For example, a 1.2 s clip schedules
            // DamageAnim_Finished after 0.9 s, so the crossfade back to idle overlaps the clip's
            // tail.
            StartCoroutine( "DamageAnim_Finished", animation[animationName].length - 0.3f);
            }
        }        
    }
	
	public void PlayIdle(){
		
		Enemy enemyUnit = (Enemy)unit;
		// Only units with health left go back to idle; a unit at zero health keeps its current
		// animation.
		if(GetUnit().mask.cEquipment.health>0){
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Axe_BigShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Dagger_Dagger ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger)
                animation.CrossFade("idle2");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Sword_RoundShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield)
                animation.CrossFade("idle3");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Hammer_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Sword_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2)
                animation.CrossFade("idle2");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2)
                animation.CrossFade("idle2");
		}
	}

    /// <summary>
    /// Started by name from PlayDefendAnimation, so renaming this method breaks that StartCoroutine
    /// call.
    /// </summary>
    IEnumerator DamageAnim_Finished(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        
        // Dying is checked again after the wait because death can begin while the defend clip is
        // still playing.
        if(bDyingState)
            yield break;
        
        PlayIdle();
    }

    public void FinishedStartPosition()
    {
        if (animation != null)
        {
            Enemy enemyUnit = (Enemy)unit;
            // Same class-to-idle mapping as PlayIdle, with an extra check here for a missing
            // Animation component.
            if(GetUnit().mask.cEquipment.health>0){
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Axe_BigShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Dagger_Dagger ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger)
                animation.CrossFade("idle2");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Sword_RoundShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield)
                animation.CrossFade("idle3");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Hammer_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Sword_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2)
                animation.CrossFade("idle2");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2)
                animation.CrossFade("idle2");
            }
        }
    }
    
	public override void SetUnit(Unit _unit)
    {
        base.SetUnit(_unit);
		
        // Attack and health are copied from the unit's current equipment values at assignment
        // time.
        damage = unit.mask.cEquipment.attack;
        HP_Capacity = unit.mask.cEquipment.health; 

        // Random.Range with int arguments excludes the upper bound, so it yields 0, 1 or 2. Only 0
        // picks the randomizer, which gives roughly a one-in-three chance of random targeting and
        // two-in-three of wise targeting.
        int numRandom = Random.Range(0, 3);
        if (numRandom == 0)
            enemyAI = Enemy_AI.EA_RANDOMIZER;
        else 
            enemyAI = Enemy_AI.EA_WISE;
    }

    public override void UseGaugeSkill(int level, GameObject target)
    {
        maskSkillTarget = target;

        // The flag stays set until Enemy_Returned clears it. While it is set, this character's
        // hits spawn elemental receive effects on enemies in TakeDamage.
        bGaugeSkill_Used = true;

        Enemy enemy = (Enemy)GetUnit();
        EnemyType enemyType = enemy.enemyType;

        GameObject gaugeSkillEffect = null;
        Vector3 pos = gameObject.transform.position;
        // The effect spawns under the character at a fixed height of 0.01, whatever the
        // character's own height.
        pos.y = 0.01f;
        if (enemyType == EnemyType.ET_T2_M1 ||
            enemyType == EnemyType.ET_T2_M2)
			gaugeSkillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_Enemy_Tier2_Activate_L00" + unit.mask.cBaseEquipment.rarity), pos, Quaternion.identity);

        if (enemyType == EnemyType.ET_T3_M1 ||
            enemyType == EnemyType.ET_T3_M2)
			gaugeSkillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_Enemy_Tier3_Activate_L00" + unit.mask.cBaseEquipment.rarity), pos, Quaternion.identity);

        // Only the M1 variant has a tier-4 effect; any enemy type not listed here spawns no
        // activation effect.
        if (enemyType == EnemyType.ET_T4_M1)
			gaugeSkillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_Enemy_Tier4_Activate_L00" + unit.mask.cBaseEquipment.rarity), pos, Quaternion.identity);

        // The visual effect is spawned before the base gauge-skill logic runs.
        base.UseGaugeSkill(level, target);
    }

    public override void Enemy_Returned()
    {
		Enemy enemyUnit = (Enemy)unit;
		// The idle is restored before base.Enemy_Returned runs, and only for units with health
		// above zero.
		if(GetUnit().mask.cEquipment.health>0){
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Axe_BigShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Axe_BigShield)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Bow_Gauntlet)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Dagger_Dagger ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Dagger_Dagger)
                animation.CrossFade("idle2");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T2_1_Sword_RoundShield ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T2_2_Sword_RoundShield)
                animation.CrossFade("idle3");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Hammer_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Axe_BigShield1 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Hammer_BigShield2)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T3_1_Sword_BigShield2 ||
               enemyUnit.enemyClassType == EnemyClassType.ECT_T3_2_Sword_BigShield2)
                animation.CrossFade("idle2");
            
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon1_Shield1)
                animation.CrossFade("idle1");
            if(enemyUnit.enemyClassType == EnemyClassType.ECT_T4_1_Weapon2_Shield2)
                animation.CrossFade("idle2");
		}
		
        base.Enemy_Returned();

        // The gauge-skill flag is cleared only after the base return logic, so that logic still
        // sees it set.
        if (bGaugeSkill_Used)
        {
            bGaugeSkill_Used = false;
        }
    }
    
	public virtual void Ally_TookDamage(GameObject ally)
    {
        
    }

    /// <summary>
    /// The body is empty, so the base class's SkillUsed handling never runs for enemies.
    /// </summary>
    public override void SkillUsed(CBaseSkill cBaseSkill, GameObject selectedEnemy)
    {
		
    }
	
	public override void Move(Vector3 position)
	{
		base.Move(position);
	}

	public override void Attack(GameObject enemy,bool bAttackbyUser)
	{
        base.Attack(enemy,bAttackbyUser);
	}

    public override float ComputeDamage(GameObject enemy)
    {
        return base.ComputeDamage(enemy);
    }

    public override bool TakeDamage(GameObject enemy, float damage)
    {
        // Base damage handling runs first, and its result is returned unchanged after the visual
        // feedback below.
        bool damageMade = base.TakeDamage(enemy, damage);
        // The first material is kept and two red damage materials are appended. Any original
        // materials after index 0 are dropped and are not restored by RemoveRedMaterial.
        Material[] mats = new Material[3];
        mats[0] = meshObject.renderer.materials[0];
        mats[1] = material_RedDamage1;
        mats[2] = material_RedDamage2;
        meshObject.renderer.materials = mats;

        // After 0.4 s the renderer is cut back to its single first material.
        StartCoroutine( "RemoveRedMaterial", 0.4f);

        // The enemy parameter is the attacker, which must have a Char component.
        Char allyChar = enemy.GetComponent<Char>();
        // The elemental receive effect appears only while the attacker's gauge skill is active.
        if (allyChar.bGaugeSkill_Used)
        {
            Vector3 pos = gameObject.transform.position;
            pos.y = 0.01f;
            string tierType = "Tier2";
            Enemy e = (Enemy)GetUnit();
            // Tier is chosen by enum order. Types from ET_T3_M1 to ET_T3_M2 count as Tier3,
            // anything from ET_T4_M1 up counts as Tier4, and everything below stays Tier2, so new
            // enum values must keep this order.
            if ((e.enemyType >= EnemyType.ET_T3_M1) &&
                (e.enemyType <= EnemyType.ET_T3_M2))
                tierType = "Tier3";
            if ((e.enemyType >= EnemyType.ET_T4_M1))
                tierType = "Tier4";

            // The attacker's element picks the folder and its rarity picks the suffix. For
            // example, a fire attacker with rarity 1 hitting a tier-3 enemy loads
            // "Elemental_Fire_ENEMY_Tier3_Recieve_L001".
            if (allyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_FIRE)
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Fire/Elemental_Fire_ENEMY_" + tierType + "_Recieve_L00" + allyChar.GetUnit().mask.cBaseEquipment.rarity), pos, Quaternion.identity);
            if (allyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_WATER)
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Water/Elemental_Water_ENEMY_" + tierType + "_Recieve_L00" + allyChar.GetUnit().mask.cBaseEquipment.rarity), pos, Quaternion.identity);
            if (allyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_LIFE)
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Life/Elemental_Life_ENEMY_" + tierType + "_Recieve_L00" + allyChar.GetUnit().mask.cBaseEquipment.rarity), pos, Quaternion.identity);
            if (allyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_STONE)
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Stone/Elemental_Stone_ENEMY_" + tierType + "_Recieve_L00" + allyChar.GetUnit().mask.cBaseEquipment.rarity), pos, Quaternion.identity);
        }

        return damageMade;
    }

    IEnumerator RemoveRedMaterial(float waitTime)
    {

        yield return new WaitForSeconds(waitTime);
        
        Material[] mats = new Material[1];
        // Keeping only index 0 undoes the two red materials that TakeDamage added.
        mats[0] = meshObject.renderer.materials[0];
        meshObject.renderer.materials = mats;
    }

    /// <summary>
    /// Returns the first living ally, in FindGameObjectsWithTag order, that this enemy could kill
    /// in one hit, or null if none qualifies.
    /// </summary>
    public GameObject CalculateIfCanKill()
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Ally");
        foreach (GameObject ally in objects)
        {

            Char charAlly = ally.GetComponent<Char>();
            float damage = ComputeDamage(ally);
            // The comparison is strict. For example, a predicted 30 damage against 30 health does
            // not count as a kill.
            if (!charAlly.bDyingState && damage > charAlly.GetUnit().mask.cEquipment.health)
            {
                return ally;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the ally that would take the highest predicted damage, and null when there are no
    /// allies.
    /// </summary>
    public GameObject CalculateMostDamaged()
    {
        // Starting below zero lets the first ally win even when its predicted damage is 0. Ties
        // keep the earlier ally, and dying allies are not skipped here.
        float maxDamage = -1.0f;
        GameObject damaged = null;
        GameObject[] objects = GameObject.FindGameObjectsWithTag("Ally");
        foreach (GameObject ally in objects)
        {
            float damage = ComputeDamage(ally);
            if (damage > maxDamage)
            {
                maxDamage = damage;
                damaged = ally;
            }
        }
        return damaged;
    }

    public override void MakeAttack()
    {
        GameObject _enemy = null;
        

        // Wise mode prefers a killable target and falls back to the ally that would take the most
        // damage.
        if (enemyAI == Enemy_AI.EA_WISE)
        {
            _enemy = CalculateIfCanKill();
            if (_enemy == null)
            {
                _enemy = CalculateMostDamaged();
            }
        }

        if (enemyAI == Enemy_AI.EA_RANDOMIZER)
        {
            GameObject[] objects = GameObject.FindGameObjectsWithTag("Ally");
            ArrayList enemies = new ArrayList();

            foreach (GameObject alObject in objects)
            {
                Char al = alObject.GetComponent<Char>();

                if (!al.bDyingState)
                    enemies.Add(alObject);
            }

            // With an empty list, Random.Range(0, 0) returns 0, so the count check below is what
            // prevents an out-of-range index.
            int numRandom = Random.Range(0, enemies.Count);

            if (enemies.Count > 0)
            {
                _enemy = (GameObject)enemies[numRandom];
            }

            enemies.Clear();
        }

        // Behaviours are applied in list order and each one overwrites _enemy, so a later taunt or
        // infection wins over an earlier one.
        for (int i = 0; i < activeSkillBehaviours.Count; i++)
        {
            ActiveSkillBehaviour skillBehaviour = (ActiveSkillBehaviour)activeSkillBehaviours[i];

            if (skillBehaviour.skillBehaviour == SkillBehaviour.SB_TAUNT)
            {
                // A taunt forces this enemy to attack the unit that cast the taunt.
                _enemy = skillBehaviour.caster;
            }

            // An infected enemy turns on a random living fellow enemy other than itself, counting
            // any health above 0.000001 as alive.
            if (skillBehaviour.skillBehaviour == SkillBehaviour.SB_INFECTION_ATK)
            {
                GameObject[] objects = GameObject.FindGameObjectsWithTag("Enemy");
                ArrayList SelectableEnemies = new ArrayList();

                foreach (GameObject enObject in objects)
                {
                    Char en = enObject.GetComponent<Char>();
                    if (en.GetUnit().mask.cEquipment.health > 0.000001f &&
                        en != this)
                    {
                        SelectableEnemies.Add(enObject);
                    }
                }

                // Select a random enemy
                if (SelectableEnemies.Count > 0)
                {
                    int numRandom = Random.Range(0, SelectableEnemies.Count);

                    GameObject selectedEnemy = (GameObject)SelectableEnemies[numRandom];

                    _enemy = selectedEnemy;
                }

                // Returns if there isn't left any other enemies
                else
                {
                    // With no other living enemy to hit, the turn ends through
                    // EnemyReturnCoroutine after 1 s and no attack is made.
                    StartCoroutine("EnemyReturnCoroutine", 1.0f);
                    return;
                }
            }
        }

        int skillLevel = unit.mask.cEquipment.skillLevel;
        // Group-attack availability is looked up from this character's skill mask type and the
        // equipment's skill level.
        bool bGroupAttack = managerBattle.player.localizationManager.IsBehaviourAvailable(
            skillMaskType.ToString(),
            SkillBehaviour.SB_GROUP_ATTACK,
            skillLevel);
        if (bGroupAttack)
        {
            // When group attack is available and the inherited enemy field is set, that field
            // replaces every target chosen above, including a taunt target.
            if (enemy != null)
            {
                _enemy = enemy;
            }
        }

        // A null target means no attack this turn, for example in randomizer mode when every ally
        // is dying.
        if (_enemy != null)
        {
            Attack(_enemy,false);
        }
    }
    
	public override void Die()
    {
        // The battle manager must carry an Interpreter_Battle.
        Interpreter_Battle interpreter = managerBattle.GetComponent<Interpreter_Battle>();
        // Notifications go out in a fixed order: the spawner hears that the death animation
        // started, then the interpreter, then the spawner gets the kill, and base.Die runs last.
        spawner.EnemyDieAnimStarted(gameObject, interpreter.GetCurrentUnit());
        interpreter.EnemyDied(gameObject);
        spawner.EnemyKilled(unit);
        base.Die();
    }
}
