/*
 * Runs one unit of a turn-based battle: its floating health, speed and skill widgets, its movement
 * and hit sequence, the damage formula, and the skill behaviours it casts and carries. Every
 * effect is an ActiveSkillBehaviour listed twice, in the holder's activeSkillBehaviours and in the
 * caster's castedSkillBehaviours, and turns are counted down on the caster's side. A turn enters
 * at StartAction, which runs UpdateActiveBehaviours and then chooses UseGaugeSkill or MakeAttack.
 * A melee hit goes through RunToEnemy, StartHit, ComputeDamage, ApplySkillBehavioursAtHit and
 * TakeDamage, and ends in Ally_Returned or Enemy_Returned, which hand control back to
 * Interpreter_Battle. Skill data is read from the player's localizationManager, and the two sides
 * are found by the Ally and Enemy tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GARNOREN.MotM;

/// <summary>
/// MonoBehaviour for one battle unit. The virtual members MakeAttack, PlayDefendAnimation,
/// SkillUsed and Buff_AttackSpeed have empty bodies in this class, so a plain Char never starts a
/// normal attack by itself.
/// </summary>
public class Char : MonoBehaviour {
    
    /// <summary>
    /// Resting tint of the unit. Selected_By_User tweens from it to white, and UnSelected_By_User
    /// tweens from white back to it.
    /// </summary>
    public Color firstColor;
    /// <summary>
    /// True from Selected_By_User until UnSelected_By_User. Unselecting only tweens the colour back
    /// when a highlight was actually applied.
    /// </summary>
    private bool selected_Flag_Color;
    
    /// <summary>
    /// Current target. It is not always an opponent: StartAction points it at this unit or at an
    /// ally when the gauge skill targets self or allies. The reflect and counter paths also rewrite
    /// it on the other unit.
    /// </summary>
    protected GameObject enemy;
    /// <summary>
    /// Set on the target by Attack to the unit that is attacking it.
    /// </summary>
    protected GameObject enemyAttacked;
    
    protected Character_STATES currentState;
    protected Character_ACTIONS currentAction;
    public GameObject HealthBar;
    public GameObject SpeedBar;
    public GameObject SkillUI;

    /// <summary>
    /// Static, so it is shared by every Char in the scene. Start hands out its value as unitID and
    /// then increments it, so the first unit to start gets ID 0.
    /// </summary>
    protected static uint unitCounter = 0;

    public GameObject MaskLevelUI;

    /// <summary>
    /// Maximum health. Current health is not kept here; it lives in unit.mask.cEquipment.health,
    /// and the health bar shows the ratio between the two.
    /// </summary>
    public float HP_Capacity;
    /// <summary>
    /// Full pixel width of the health bar sprite, measured once in Start. Bar width is this value
    /// times health / HP_Capacity, so it must be read while the bar is still full.
    /// </summary>
    public float HealthBarScaleX;
    /// <summary>
    /// Full pixel width of the speed bar sprite, measured in Start the same way as the health bar
    /// width.
    /// </summary>
    public float SpeedBarMaxWidth;
    /// <summary>
    /// Identity used to lock attack slots on a target: RunToEnemy passes it to UnitLocked, and
    /// StartHit passes it to UnitUnLocked.
    /// </summary>
    protected uint unitID;
    public float damage;

    /// <summary>
    /// Cleared when a Move starts; set again in StartHit once the approach tween has had time to
    /// finish.
    /// </summary>
    protected bool bMoveArrived;
    protected bool bAttackbyUser;

    /// <summary>
    /// Data model of the unit: mask, weapon, shield and race. Start reads unit.mask when HealthBar
    /// is set, and Update does nothing while unit is null, so SetUnit has to run before Start.
    /// </summary>
    protected Unit unit;

    /// <summary>
    /// True when the current hit comes from a gauge skill. It switches ApplySkillBehavioursAtHit
    /// from weapon behaviours to mask behaviours and skips the per-hit gauge gain. It also makes
    /// StartHit shake the camera and makes the target's TakeDamage play the skill-hit sounds, and
    /// Attack skips the weapon roll while it is set.
    /// </summary>
    public bool bGaugeSkill_Used;
    /// <summary>
    /// Place the unit returns to after a melee hit; StartHit walks back here when the unit is more
    /// than 0.01 away from it.
    /// </summary>
    protected Vector3 startPosition;
    protected bool bSelectable;

    public float gaugeSkillDamageModifier;
    
    protected DebugTool_Manager managerDebugTool;
    protected Manager_Battle managerBattle;
    protected Battle_Spawner spawner;
    
    /// <summary>
    /// Effects that sit on this unit, whoever cast them. ComputeDamage, UpdateActiveBehaviours,
    /// StartAction and the Returned handlers all scan this list by SkillBehaviour value.
    /// </summary>
    public ArrayList activeSkillBehaviours;
    /// <summary>
    /// Effects this unit cast on others, or on itself. UpdateActiveBehaviours counts their turns
    /// down and removes expired ones from both lists.
    /// </summary>
    public ArrayList castedSkillBehaviours;

    protected GameObject skillTargetObject;
    protected GameObject UIRoot;

    /// <summary>
    /// Entries removed one by one from a list are always collected first and removed afterwards,
    /// because changing an ArrayList while a foreach walks it throws.
    /// </summary>
    protected GameObject maskSkillTarget;
    public GameObject meshObject;
    public GameObject weaponObject;
    public GameObject shieldObject;
    public GameObject maskObject;

    public GameObject MaskReferencePoint;
    public GameObject Lf_Weapon;
    public GameObject Rt_Weapon;

    public GameObject Lf_Weapon2;
    public GameObject Rt_Weapon2;

    public GameObject Lf_ElfShield1;
    public GameObject Lf_ElfShield2;

    public Material material_RedDamage1;
    public Material material_RedDamage2;

    /// <summary>
    /// Ranged units are not walked to their target by StartHit's approach. The reflect code in
    /// ApplySkillBehavioursAtHit and in the Returned handlers chooses how to strike back from this
    /// flag.
    /// </summary>
    public bool bRanged;
    /// <summary>
    /// Set by Die. Update stops moving the widgets once it is set, and StartHit will not call Die
    /// on a unit that already has it.
    /// </summary>
    public bool bDyingState;
    
    /// <summary>
    /// Keeps the ground-smoke coroutine rescheduling itself; StopGroundSmoke clears it.
    /// </summary>
    protected bool bSmokeUpdating;
    
    public Char_Types CharType;
    public int attackType;
    public int weaponColor;

    protected int enemyAttackIndex = -1;
    protected int prevEnemyAttackIndex = -1;
    protected Vector3 enemyAvailablePos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
    /// <summary>
    /// Makes sure a unit takes an ID from unitCounter only once, even if Start runs again.
    /// </summary>
    private bool bOnce = true;
    public float missPercantage = 100.0f;

    /// <summary>
    /// Mask skill subtype as an enum, copied from the unit in SetUnit. Its name string is the key
    /// for every localizationManager lookup on mask skills.
    /// </summary>
    protected SkillMaskType skillMaskType;
    /// <summary>
    /// Weapon skill subtype. It stays SWT_NONE when the weapon has no skill, and TryWeaponEffect
    /// rolls nothing in that case.
    /// </summary>
    protected SkillWeaponType skillWeaponType;
    /// <summary>
    /// Shield skill subtype. It defaults to value 0 when the shield has no skill.
    /// </summary>
    protected SkillShieldType skillShieldType;

    protected bool bAttackReady = true;

    /// <summary>
    /// Outcome of the last instant-kill roll in CheckBehavioursAndActivate. It stays set until the
    /// next roll.
    /// </summary>
    public bool bInstantKillHit;
    /// <summary>
    /// Set by UpdateActiveBehaviours while the unit carries SB_CURSE. StartAction then refuses the
    /// gauge skill.
    /// </summary>
    private bool bCurseApplied;

    /// <summary>
    /// Which kind of action StartAction chose last: a gauge skill or a normal attack.
    /// </summary>
    public ActionType lastActionType = ActionType.AT_NORMAL_ATTACK;
    
    public int actionPoint = 1;
    public int nofAttacks = 1;

    public float speedMagnitude;

    /// <summary>
    /// Capacity before the last total-HP buff. When the buff expires, UpdateActiveBehaviours
    /// restores HP_Capacity from here.
    /// </summary>
    public float HP_CapacityBuf;
    /// <summary>
    /// Damage of the last hit that went through TakeDamage. A reflect effect held by an attacker
    /// turns a share of it into the new damage.
    /// </summary>
    public float lastDamageTaken;

    /// <summary>
    /// When set on a target, the SB_REFLECT check in ApplySkillBehavioursAtHit on the attacker's
    /// side stops a second reflect from starting.
    /// </summary>
    public bool bReflectMeleeAttack;
    /// <summary>
    /// Set when this unit casts SB_REFLECT on itself and cleared by either Returned handler. While
    /// set, hits on it are not reflected back in that same action.
    /// </summary>
    public bool bReflectCasted;

    /// <summary>
    /// Set on a unit that is striking back because of a reflect. Its Returned handler clears the
    /// flag and returns early, so the turn order is not advanced twice.
    /// </summary>
    public bool bReflectAttacking;
    /// <summary>
    /// Set on the attacker when its hit triggered a reflect. If the target is ranged, the
    /// attacker's Returned handler starts the target's counter-attack.
    /// </summary>
    public bool bAttackingToReflectEnemy;

    /// <summary>
    /// Speed change fraction written by the speed behaviours (percent * 0.01). It is reset to 0
    /// when the effect expires.
    /// </summary>
    public float SpeedRatio;

    /// <summary>
    /// Selection ring made in Start. Update keeps it 0.01 above the unit's position.
    /// </summary>
    private GameObject circleWidget;

    /// <summary>
    /// Marks a unit pulled into another unit's group attack. Its Returned handler clears the flag
    /// and returns without handing the turn on.
    /// </summary>
    public bool bAmbushAttack;

    public bool bInConsecutiveATKMode;

    /// <summary>
    /// Index into activeSkillBehaviours for the icon cycle in UpdateActiveSkillIcons.
    /// </summary>
    private int activeMaskIcon_Ctr;

    /// <summary>
    /// Set when the last damage roll was critical. The target's TakeDamage reads it through the
    /// attacker, enlarges the pop-up, and clears it.
    /// </summary>
    private bool bCriticalHit_Label;

    /// <summary>
    /// Six standing spots around this unit for melee attackers, recomputed on each
    /// GetAvailableAttackPosition call.
    /// </summary>
    private Vector3[] attackPositions = new Vector3[6];
    /// <summary>
    /// Owner of each spot in attackPositions: the unitID of the attacker holding it, or 0 when the
    /// spot is free.
    /// </summary>
    private uint[] attackPoints = new uint[6];

    /// <summary>
    /// Set when TryWeaponEffect's roll succeeds. It allows weapon-skill behaviours in
    /// CheckBehavioursAndActivate and is cleared after the hit, together with the extra weapon
    /// material.
    /// </summary>
    private bool bWeaponSkillRolled;

    /// <summary>
    /// Target Euler angles for RotateToPosition. Only y is ever non-zero.
    /// </summary>
    private Vector3 directionVec;

    public Char() {
    }

    /// <summary>
    /// The lists are made in Awake, not Start, because SetUnit and other units' casts can add
    /// behaviours to this unit before its Start runs.
    /// </summary>
    public void Awake () {
        activeSkillBehaviours = new ArrayList();
        castedSkillBehaviours = new ArrayList();
    }
    public virtual void Start () {
        // Managers are found by scene object name. A scene without "Manager" or "Spawner" objects
        // fails here.
        managerBattle = GameObject.Find("Manager").GetComponent<Manager_Battle>();
        spawner = GameObject.Find("Spawner").GetComponent<Battle_Spawner>();
        managerDebugTool = GameObject.Find("Manager").GetComponent<DebugTool_Manager>();

        SetCurrentState(Character_STATES.CS_IDLE);

        // The bars are measured here as their full widths. The label starts as health/health
        // because the unit is taken to start at full health.
        if (HealthBar) {
            HealthBarScaleX = HealthBar.transform.FindChild("Sprite").GetComponent<UISprite>().width;
            SpeedBarMaxWidth = SpeedBar.transform.FindChild("Sprite").GetComponent<UISprite>().width;

            // Health is rounded to a whole number for the label; for example 99.6 shows as
            // 100/100.
            int integerPart = (int)Mathf.Round(unit.mask.cEquipment.health);
            HealthBar.transform.FindChild("Label").GetComponent<UILabel>().text = integerPart + "/" + integerPart;
        }
        
        // Assign the ID once; later Start calls keep the same ID.
        if(bOnce) {
            unitID = unitCounter;
            unitCounter++;

            bOnce = false;
        }

        // Parent for the damage, heal and status pop-ups.
        UIRoot = GameObject.Find("UI Root");

        Vector3 widgetPos = this.transform.position;
        widgetPos.y += 0.2f;
        // The selection ring is loaded from Resources, placed 0.2 above the unit, and kept hidden
        // until something activates it through GetCircleWidget.
        circleWidget = (GameObject)Instantiate(Resources.Load("Prefabs/Circle_SelectionBlue"), widgetPos, Quaternion.identity);
        circleWidget.SetActive(false);
    }
    public GameObject GetCircleWidget() {
        return circleWidget;
    }
    public SkillMaskType GetSkillMaskType() {
        return skillMaskType;
    }
    /// <summary>
    /// Records the effect on both sides at once: on this unit as the holder and on the caster's
    /// castedSkillBehaviours. A self-cast puts it in both lists of the same unit. Adding the same
    /// effect twice gives two entries.
    /// </summary>
    public void AddToActiveSkillBehaviours(ActiveSkillBehaviour activeSkillBehaviour) {
        activeSkillBehaviours.Add((object)activeSkillBehaviour);

        Char charEffect=activeSkillBehaviour.caster.GetComponent<Char>();
        charEffect.castedSkillBehaviours.Add((object)activeSkillBehaviour);
    }
    /// <summary>
    /// Records the effect on this unit's caster side only, without touching any holder.
    /// </summary>
    public void AddToCastedSkillBehaviours(ActiveSkillBehaviour activeSkillBehaviour) {
        castedSkillBehaviours.Add((object)activeSkillBehaviour);
    }
    /// <summary>
    /// Removes the effect from this unit only. The caster's castedSkillBehaviours keeps its entry,
    /// so the caster's turn countdown can still reach it.
    /// </summary>
    public void RemoveActiveSkillBehaviour(ActiveSkillBehaviour activeSkillBehaviour) {
        activeSkillBehaviours.Remove((object)activeSkillBehaviour);
    }
    /// <summary>
    /// Removes an effect this unit cast, together with the holder's copy of it. Each removal drops
    /// only the first matching entry of each list.
    /// </summary>
    public void RemoveCastedSkillBehaviour(ActiveSkillBehaviour activeSkillBehaviour) {
        castedSkillBehaviours.Remove((object)activeSkillBehaviour);

        if(activeSkillBehaviour.target!=null) {
            Char charEffect=activeSkillBehaviour.target.GetComponent<Char>();
            charEffect.activeSkillBehaviours.Remove((object)activeSkillBehaviour);
        }
    }
    public void SetRanged(bool bRanged) {
        this.bRanged = bRanged;
    }
    /// <summary>
    /// Drops every effect this unit cast from each holder's list, then empties its own cast list. A
    /// behaviour with no target only leaves the cast list.
    /// </summary>
    public void RemoveAllCastedSkillBehaviour() {
        for(int i=0;i<castedSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour activeSkillBehaviour=(ActiveSkillBehaviour)castedSkillBehaviours[i];
            
            if(activeSkillBehaviour.target!=null) {
                Char charEffect=activeSkillBehaviour.target.GetComponent<Char>();
                charEffect.activeSkillBehaviours.Remove((object)activeSkillBehaviour);
            }
        }
        castedSkillBehaviours.Clear();
    }
    public void SetSelectable(bool selectable) {
        bSelectable = selectable;
    }
    public bool GetSelectable() {
        return bSelectable;
    }
    public GameObject GetEnemy() {
        return enemy;
    }
    public void SetEnemy(GameObject enemy_) {
        enemy = enemy_;
    }
    public void SetStartPos(Vector3 startPos) {
        startPosition = startPos;
    }
    public Vector3 GetStartPos() {
        return startPosition;
    }
    /// <summary>
    /// Empty in this class. StartHit calls it on the target right after damage is applied.
    /// </summary>
    public virtual void PlayDefendAnimation(float time) {
 
    }
    /// <summary>
    /// Spawns the race's ground-movement effect at the unit's position after each wait, and
    /// schedules itself again while bSmokeUpdating is set. The flag is checked only after the wait,
    /// so StopGroundSmoke during a wait still lets one more effect appear.
    /// </summary>
    private IEnumerator UpdateGroundSmoke(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    
        Vector3 Pos = transform.position;  
        
        if (unit.cUnit.race == (int)RaceType.RT_DWARF) {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/GroundMovement/Ground_General_DWARF01_Activate"),Pos, Quaternion.identity);
        }
        if (unit.cUnit.race == (int)RaceType.RT_ELF) {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/GroundMovement/Ground_General_ELF01_Activate"),Pos, Quaternion.identity);
        }
        if (unit.cUnit.race == (int)RaceType.RT_HUMAN) {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Effects/GroundMovement/Ground_General_HUMAN01_Activate"),Pos, Quaternion.identity);
        }

        // Each pass starts a fresh coroutine instead of looping, so one chain yields one effect
        // per waitTime.
        if(bSmokeUpdating) {
            StartCoroutine(UpdateGroundSmoke(waitTime));
        }
    }
    public void StopGroundSmoke() {
        bSmokeUpdating = false;
    }
    /// <summary>
    /// The flag is set after the coroutine starts. That is still in time, because the coroutine
    /// only reads the flag after its first wait.
    /// </summary>
    public void StartGroundSmoke(float waitTime) {
        StartCoroutine(UpdateGroundSmoke(waitTime));

        bSmokeUpdating = true;
    }
    /// <summary>
    /// Every frame, the widgets follow the unit, and the NGUI depths are set from the unit's z so
    /// that nearer or farther units layer their bars correctly.
    /// </summary>
    public virtual void Update () {
        if(unit != null && !bDyingState) {
            Vector3 newPos = this.transform.position;
            newPos.y += 0.01f;
            circleWidget.transform.position = newPos;
        
            // The speed bar sits 14.5 units below the health bar, and the skill icon sits at a
            // fixed offset from it.
            Vector3 healtBarPosition = HealthBar.transform.localPosition;
            healtBarPosition.y -= 14.5f;
            SpeedBar.transform.localPosition = healtBarPosition;

            Vector3 skillIconPos = HealthBar.transform.localPosition;
            skillIconPos.x = skillIconPos.x - 3.0492706f;
            skillIconPos.y = skillIconPos.y - 7.320749f;
            SkillUI.transform.localPosition = skillIconPos;
        
            // The depth grows with the distance from z = -10. For z = 0 the skill back gets 400
            // and the icon 399; the health label gets 300 and its sprites 299, 298 and 297; the
            // speed bar gets 200 down to 197. Each widget's parts keep their order, and for z
            // above -10 a greater z draws on top.
            int depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 40.0f);

            SkillUI.transform.FindChild("SpriteBack").GetComponent<UISprite>().depth = depth;
            SkillUI.transform.FindChild("SpriteSkill").GetComponent<UISprite>().depth = depth - 1;

            HealthBar.transform.FindChild("Label").GetComponent<UILabel>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 30.0f);
            HealthBar.transform.FindChild("Sprite").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 30.0f) - 1;
            HealthBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 30.0f) - 2;
            HealthBar.transform.FindChild("Sprite Border").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 30.0f) - 3;
       
            SpeedBar.transform.FindChild("Label").GetComponent<UILabel>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 20.0f);
            SpeedBar.transform.FindChild("Sprite").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 20.0f) - 1;
            SpeedBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 20.0f) - 2;
            SpeedBar.transform.FindChild("Sprite Border").GetComponent<UISprite>().depth = (int) (Mathf.Abs(-10.0f-this.transform.position.z) * 20.0f) - 3;
        }
    }

    /// <summary>
    /// Restarts the TweenPosition from the current position to the given point and plays run with
    /// ground smoke every 0.2 s. The tween is disabled first so that ResetToBeginning takes the new
    /// from and to values. The duration is not set here; callers set it before calling Move.
    /// </summary>
    public virtual void Move(Vector3 position) {
        bMoveArrived = false;
        TweenPosition tP = GetComponent<TweenPosition>();
        tP.enabled = false;
        tP.from = transform.position;
        tP.to = position;
        tP.ResetToBeginning();
        tP.enabled = true;
        animation.CrossFade("run");
        StartGroundSmoke(0.2f);
    }
    // A melee attacker runs to a free attack position beside its target (kept for it there), then hits.
    protected void RunToEnemy() {
        // The slot is chosen and locked before moving, so a second attacker choosing at the same
        // time is sent to another spot.
        Char chr = enemy.GetComponent<Char>();
        int index = -1;
        Vector3 attackPosition = chr.GetAvailableAttackPosition(transform.position, ref index, unitID);
        chr.UnitLocked(index, unitID);
        TweenPosition tP = GetComponent<TweenPosition>();
        // Approach speed comes from the debug tool, and StartHit is timed to fire when the tween
        // ends: its delay plus its duration.
        tP.duration = managerDebugTool.movSpeedFront;
        Move(attackPosition);
        StartCoroutine("StartHit", tP.delay + tP.duration);
    }
    // The hit of an attack, once the attacker stands at its target (or at once, from its place): the damage with the
    // skill behaviours at hit (a skill's hit shakes the camera), a killed target out of the battle, back to the start
    // position, and the turn handed on. The debug tool's timings pace it.
    private IEnumerator StartHit(float waitTime) {
        // Wait for the approach tween, then stop the smoke, face the target and play attack before
        // the configured pre-attack pause.
        yield return new WaitForSeconds(waitTime);
        bMoveArrived = true;
        StopGroundSmoke();
        TurnToUnit(enemy);
        animation.CrossFade("attack");
        yield return new WaitForSeconds(managerDebugTool.preAttackWait);

        // The target may have been destroyed during the waits, in which case damage is skipped and
        // the unit only returns.
        if(enemy!=null) {
            Char chr = enemy.GetComponent<Char>();
            // The base damage is computed first. Hit-time behaviours can then change it through
            // the ref argument, for example a sacrifice share, a reflect, vampiric mind's -1,
            // crit, ratio or instant kill.
            float updatedDamage = ComputeDamage(enemy);
            ApplySkillBehavioursAtHit(enemy, ref updatedDamage);
            chr.TakeDamage(gameObject, updatedDamage);
            chr.PlayDefendAnimation(0.0f);
            // The target's slot is freed as soon as the hit lands, so the next attacker can use
            // it.
            chr.UnitUnLocked(unitID);
            if(bGaugeSkill_Used) {
                managerBattle.ShakeCamera(0.2f, 0.3f);
            }
            // A unit that hit itself with a skill is never killed here, and a unit already dying
            // is not killed twice. Health under 0.000001 counts as dead.
            if(chr!=this && !chr.bDyingState && chr.GetUnit().mask.cEquipment.health < 0.000001f) {
                chr.Die();
            }
        }
        yield return new WaitForSeconds(managerDebugTool.postAttackWait);

        // Units that attacked from where they stand, such as a reflect strike, skip the walk back
        // because they are still at the start position.
        if(Vector3.Distance(transform.position, startPosition) > 0.01f) {
            TweenPosition tP = GetComponent<TweenPosition>();
            tP.duration = managerDebugTool.movSpeedBack;
            Move(startPosition);
            yield return new WaitForSeconds(tP.delay + tP.duration);
            StopGroundSmoke();
        }
        // Allies report through Ally_Returned and every other type through Enemy_Returned. Both
        // end by handing the turn to Interpreter_Battle.
        if(CharType==Char_Types.CT_ALLY) {
            Ally_Returned();
        }
        else {
            Enemy_Returned();
        }
    }
    public virtual void SkillUsed(CBaseSkill cBaseSkill, GameObject selectedEnemy) {
    }
    /// <summary>
    /// Sets the NavMeshAgent speed to 0.1 at once and starts FinishSlow for the given number of
    /// seconds.
    /// </summary>
    public void Slow(float nofSecs) {
        StartCoroutine("FinishSlow", nofSecs);
        GetComponent<NavMeshAgent>().speed = 0.1f;
    }

    public void Buff_AttackSpeed(float nofSecs) {
    }
    /// <summary>
    /// Every 0.5 s, shows the next active behaviour's status sprite in the skill icon. After the
    /// last one it shows the mask skill's sprite again and starts over. It restarts itself by name
    /// so AddStatusIcon can stop it with StopCoroutine by the same name.
    /// </summary>
    private IEnumerator UpdateActiveSkillIcons(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        // Allies skip index 0. For an ally holding 3 behaviours, the icon shows entries 1 and 2,
        // then the mask sprite, then 1 again.
        if(CharType==Char_Types.CT_ALLY) {
            if(activeMaskIcon_Ctr==0) {
                activeMaskIcon_Ctr++;
            }
        }
        
        if(activeMaskIcon_Ctr<activeSkillBehaviours.Count) {
            ActiveSkillBehaviour activeSkillBehaviour = (ActiveSkillBehaviour)activeSkillBehaviours[activeMaskIcon_Ctr];
            string spriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(activeSkillBehaviour.skillBehaviour.ToString());
            SkillUI.transform.FindChild("SpriteSkill").GetComponent<UISprite>().spriteName = spriteName;
            activeMaskIcon_Ctr++;
        }
        else {
            int subType = unit.mask.skill.subType;
            SkillMaskType smt = (SkillMaskType)subType;
            SkillUI.transform.FindChild("SpriteSkill").GetComponent<UISprite>().spriteName = managerBattle.player.localizationManager.GetSkillSpriteName(smt.ToString());
            activeMaskIcon_Ctr = 0;
        }
        StartCoroutine("UpdateActiveSkillIcons",0.5f);
    }
    private IEnumerator FinishSlow(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    }
    private IEnumerator FinishBuf_AttackSpeed(float waitTime) {
        yield return new WaitForSeconds(waitTime);
    }
    
    /// <summary>
    /// Binds the data model to this object and caches the three skill subtypes. It must run before
    /// Start, since Start reads unit.
    /// </summary>
    public virtual void SetUnit(Unit _unit) {
        unit = _unit;

        unit.Model3D_Object = gameObject;
        
        skillWeaponType = SkillWeaponType.SWT_NONE;
        skillShieldType = (SkillShieldType)0;
        // The mask skill is read without a null check, so every unit passed here needs a mask
        // skill.
        skillMaskType = (SkillMaskType)unit.mask.skill.subType;
        
        if(unit.weapon.skill != null) {
            skillWeaponType = (SkillWeaponType)unit.weapon.skill.subType;
        }
        if(unit.shield.skill != null) {
            skillShieldType = (SkillShieldType)unit.shield.skill.subType;
        }
        

        // SetUnit can run before Start, so the battle manager and its player reference are looked
        // up here when Start has not run yet.
        if(managerBattle==null) {
            managerBattle = GameObject.Find("Manager").GetComponent<Manager_Battle>();
            managerBattle.player = GameObject.Find("Player").GetComponent<global::GARNOREN.MotM.Player>();
        }
        
        
        // The icon starts on the mask skill's sprite; UpdateActiveSkillIcons later cycles it
        // through active effects.
        if(unit.mask != null && unit.mask.skill != null) {
            int subType = unit.mask.skill.subType;
            SkillMaskType smt = (SkillMaskType)subType;
            SkillUI.transform.FindChild("SpriteSkill").GetComponent<UISprite>().spriteName = managerBattle.player.localizationManager.GetSkillSpriteName(smt.ToString());
        }

        float updatedDamage = 0.0f;
        // Activates the shield skill's behaviours whose trigger type is BAT_NONE, with this unit
        // as target. Shield effects never count down and show no status icon, so they last the
        // whole battle.
        CheckBehavioursAndActivate(BehaviourAttackType.BAT_NONE, gameObject, EquipmentType.ET_SHIELD, ref updatedDamage);
    }
    public Unit GetUnit() {
        return unit;
    }
    public void UpdateBattleUnit() {
    }
    /// <summary>
    /// Returns "High", "Medium" or "Low", the key that skill tables use for turn counts and
    /// parameters. The side is the targetType argument, not the units' real types. As enemies: Fire
    /// beats Life, Water beats Fire, Life beats Stone, Stone beats Water, and the reverse pairs
    /// give Low. As allies: only the same element gives High. For example, Water against Fire is
    /// High as CA_ENEMY but Medium as CT_ALLY. A null unit gives Medium.
    /// </summary>
    public string getElementalAdvantage(GameObject objCaster, GameObject objTarget, Char_Types targetType) {
        if(objCaster == null || objTarget == null) {
            return "Medium";
        }    

        ElementType eCaster = (ElementType)objCaster.GetComponent<Char>().GetUnit().mask.cBaseEquipment.element;
        ElementType eTarget = (ElementType)objTarget.GetComponent<Char>().GetUnit().mask.cBaseEquipment.element;
        
        string elementalStatus = "Medium";
        if(targetType==Char_Types.CA_ENEMY) {
            if((eCaster==ElementType.ET_FIRE && eTarget==ElementType.ET_LIFE) ||
                (eCaster==ElementType.ET_WATER && eTarget==ElementType.ET_FIRE) ||
                (eCaster==ElementType.ET_LIFE && eTarget==ElementType.ET_STONE) ||
                (eCaster==ElementType.ET_STONE && eTarget==ElementType.ET_WATER)) {
                elementalStatus = "High";
            }
            if((eCaster==ElementType.ET_LIFE && eTarget==ElementType.ET_FIRE) ||
                (eCaster==ElementType.ET_FIRE && eTarget==ElementType.ET_WATER) ||
                (eCaster==ElementType.ET_STONE && eTarget==ElementType.ET_LIFE) ||
                (eCaster==ElementType.ET_WATER && eTarget==ElementType.ET_STONE)) {
                elementalStatus = "Low";
            }
        }
        if(targetType==Char_Types.CT_ALLY) {
            if(eCaster==eTarget) {
                elementalStatus = "High";
            }
        }
        return elementalStatus;
    }
    /// <summary>
    /// Goes through every skill behaviour in a fixed order. For each one it asks the
    /// localizationManager whether the current skill has it at this level and whether its trigger
    /// type equals bat. Matching behaviours are created as ActiveSkillBehaviours on their targets,
    /// or applied at once. The damage-shaping blocks at the end act on updatedDamage by ref, so
    /// their order fixes the result. Several blocks overwrite target and chr inside loops, and
    /// every block after them then uses the last unit of that loop.
    /// </summary>
    public void CheckBehavioursAndActivate(BehaviourAttackType bat, GameObject target, EquipmentType equipmentType, ref float updatedDamage) {
        if(target==null) {
            return;
        }
        // chr is the Char on the target. Single-target behaviours put their effect on it.
        Char chr = target.GetComponent<Char>();
        Unit unitTarget = chr.unit;
        
        // The skill key is the subtype enum's name: mask by default, weapon or shield when asked.
        string subTypeStr = skillMaskType.ToString();
        
        if(equipmentType == EquipmentType.ET_WEAPON) {
            subTypeStr = skillWeaponType.ToString();
        }
        if(equipmentType == EquipmentType.ET_SHIELD) {
            subTypeStr = skillShieldType.ToString();
        }

        // Mask skills use the mask's skill level. Weapon and shield skills always look up level 1.
        int skillLevel = unit.mask.cEquipment.skillLevel;
        if(equipmentType == EquipmentType.ET_WEAPON) {
            skillLevel = 1;
        }
        if(equipmentType == EquipmentType.ET_SHIELD) {
            skillLevel = 1;
        }
        
        // An enum value without a name prints as its digits, so "0" means no skill of that kind is
        // set, and nothing is done.
        if(subTypeStr=="0") {
            return;
        }
        
        // Weapon skills only act when TryWeaponEffect's chance roll succeeded on this attack.
        if(equipmentType == EquipmentType.ET_WEAPON) {
            if(bWeaponSkillRolled == false) {
                return;
            }
        }
        
        // Attack-down on every unit of the opposing side. CA_ENEMY casters hit the Ally tag; every
        // other type hits the Enemy tag. Each unit gets its own turn count from its elemental
        // match.
        bool bAreaOfEffectDecAtk = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_ATK, skillLevel));
        if(bAreaOfEffectDecAtk) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DEC_ATK, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_ATK, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_ATK, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    // Shield-sourced effects stay silent: no receive effect and no status icon.
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_ATK.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }
        
        // Damage-down on every opposing unit. ComputeDamage multiplies each holder's outgoing
        // damage by (1 + percent / 100).
        bool bAreaOfEffectDecDmg = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_DMG, skillLevel));
        if(bAreaOfEffectDecDmg) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DEC_DMG, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_DMG, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_DMG, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_DMG.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }        
        
        // Vampiric mind on every opposing unit. When a holder hits, ApplySkillBehavioursAtHit
        // heals the target instead of harming it.
        bool bVampiricMind = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_VAMPIRIC_MIND, skillLevel));
        if(bVampiricMind) {
            BehaviourAttackType batVampiric = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_VAMPIRIC_MIND, skillLevel);
            if(batVampiric==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_VAMPIRIC_MIND, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_VAMPIRIC_MIND, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_VAMPIRIC_MIND.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }        
        
        // Faith-up on every unit of the caster's own side. The elemental key comes from the ally
        // rule, so a same-element unit gets the High entry.
        bool bAreaOfEffectIncFate = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_FATE, skillLevel));
        if(bAreaOfEffectIncFate) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_FATE, skillLevel);
            if(batInc==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);

                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_FATE, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_FATE, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_FATE.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }
        
        // Faith-down on the other side. The side test here is CT_ALLY, so a CT_OPPONENT caster
        // affects the Ally tag, while blocks that test CA_ENEMY send it to the Enemy tag.
        bool bAreaOfEffectDecFate = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_FATE, skillLevel));
        if(bAreaOfEffectDecFate) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DEC_FATE, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_FATE, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_FATE, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_FATE.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }

        // Elemental resist on the single target. While it is held, ComputeDamage caps the
        // elemental multiplier against the holder at 1.
        bool bElementalResist = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_ELEMENTAL_RESIST, skillLevel));
        if(bElementalResist) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_ELEMENTAL_RESIST, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_ELEMENTAL_RESIST, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_ELEMENTAL_RESIST, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_ELEMENTAL_RESIST.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }

            }
        }                
        // Defence-up on the single target. ComputeDamage adds its parameter to the holder's
        // defence.
        bool bIncDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_DEF, skillLevel));
        if(bIncDef) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_DEF, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_DEF, elementalStatus, skillLevel);

                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_DEF, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_DEF.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        
        // Crit-defence-up on the target. It adds to the chance that defence is multiplied by 1.5.
        bool bIncCritDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_CRITDEF, skillLevel));
        if(bIncCritDef) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_CRITDEF, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_CRITDEF, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_CRITDEF, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_CRITDEF.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }

        // Crit-defence-down on the target. The parameter is added to the target's crit-defence
        // chance.
        bool bDecCritDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_CRITDEF, skillLevel));
        if(bDecCritDef) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DEC_CRITDEF, skillLevel);
            if(batDec==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_CRITDEF, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_DEC_CRITDEF, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_CRITDEF.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }

        // Crit-defence-down on every opposing unit. The side test is on CT_ALLY.
        bool bAreaOfEffectDecCritDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRITDEF, skillLevel));
        if(bAreaOfEffectDecCritDef) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRITDEF, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);

                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRITDEF, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRITDEF, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_CRITDEF.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
       
        // Infection on the target. While it holds it, StartAction and PlayersTurn force a plain
        // MakeAttack. Its hits may pass a copy on through ApplySkillBehavioursAtHit.
        bool bInfectionAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INFECTION_ATK, skillLevel);
        if(bInfectionAtk) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INFECTION_ATK, skillLevel);
            if(batInfecAtk==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INFECTION_ATK, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INFECTION_ATK, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INFECTION_ATK.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }

        // Area vampiric on the caster's side. Each holder heals itself by the parameter's percent
        // of its capacity on every hit it lands.
        bool bAreaOfEffectVampiric = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_VAMPIRIC, skillLevel);
        if(bAreaOfEffectVampiric) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_VAMPIRIC, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_VAMPIRIC, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_VAMPIRIC, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_VAMPIRIC.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }

        // Damage reduction on every unit of the caster's side. From here on, target and chr hold
        // the last unit of that loop for every later block in this call.
        bool bDamageReduction = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, skillLevel);
        if(bDamageReduction) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, skillLevel);
            if(batInfecAtk==bat) {
                SkillTargetType stt = managerBattle.player.localizationManager.GetSkillTargetType(skillMaskType.ToString());
               
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    Char ally=go.GetComponent<Char>();
                    target = go;
                    chr=ally;

                    string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, elementalStatus, skillLevel);
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                    chr.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DMG_REDUCTION.ToString());
                        AddStatusIcon(target, statusSpriteName);
                    }
                }
            }
        }
        
        // Direct damage to each opposing unit from its own lost health, with no lasting effect.
        // For example, capacity 1000, health 400 and a parameter of 20 give 600 * 0.2 = 120
        // damage.
        bool bAoeAttackBasedOnLostHp = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_ATK_LOST_HP, skillLevel);
        if(bAoeAttackBasedOnLostHp) {
            BehaviourAttackType batBase = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_ATK_LOST_HP, skillLevel);
            if(batBase==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(this.gameObject, go, Char_Types.CA_ENEMY);
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_ATK_LOST_HP, elementalStatus, skillLevel);

                    Char targetAlly=go.GetComponent<Char>();
                    float lostHp = targetAlly.HP_Capacity - targetAlly.GetUnit().mask.cEquipment.health;
                    float lostHpDamage = lostHp * (percent*0.01f);
                    targetAlly.TakeDamage(this.gameObject, lostHpDamage);
                }
            }
        }

        // Attack-down on the target. ComputeDamage multiplies the holder's attack by (1 + percent
        // / 100), so the table value is meant to be negative for a decrease.
        bool bDecreaseAtk = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_ATK, skillLevel));
        if(bDecreaseAtk) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DEC_ATK, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_ATK, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_DEC_ATK, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_ATK.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }        
        }        
        
        // Attack-up on every unit of the caster's side. Each holder's attack is compounded by (1 +
        // percent / 100).
        bool bAreaOfEffectIncAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_ATK, skillLevel);
        if(bAreaOfEffectIncAtk) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_ATK, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_ATK, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_ATK, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_ATK.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Reflect is always cast on the caster itself. bReflectCasted then blocks a
        // counter-reflect against this unit until its Returned handler clears it.
        bool bReflect = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REFLECT, skillLevel));
        if(bReflect) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REFLECT, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, gameObject, Char_Types.CT_ALLY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_REFLECT, elementalStatus, skillLevel);
                
                Char char_ = this.gameObject.GetComponent<Char>();
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_REFLECT, nofTurns, skillLevel, gameObject, this.gameObject, equipmentType, elementalStatus);
                char_.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REFLECT.ToString());
                    AddStatusIcon(this.gameObject, statusSpriteName);
                }

                bReflectCasted = true;
            }        
        } 
        
        // Renew on the target. Each turn UpdateActiveBehaviours may add a turn to it and to every
        // damage reduction the holder carries.
        bool bRenewSkill = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_RENEW_SKILL, skillLevel));
        if(bRenewSkill) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_RENEW_SKILL, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_RENEW_SKILL, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_RENEW_SKILL, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_RENEW_SKILL.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }        
        }        
        
        // Crit-attack-up on the target. ComputeDamage adds the parameter straight to the holder's
        // crit chance.
        bool bIncAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_CRITATK, skillLevel);
        if(bIncAtk) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_CRITATK, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_CRITATK, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_CRITATK, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_CRITATK.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }

        // Crit-attack-up on every unit of the caster's side.
        bool bAreaOfEffectIncCritAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_CRITATK, skillLevel);
        if(bAreaOfEffectIncCritAtk) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_CRITATK, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_CRITATK, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_CRITATK, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_CRITATK.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Crit-attack-down on every opposing unit. The side test is on CT_ALLY.
        bool bAreaOfEffectDecCritAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRIT_ATK, skillLevel);
        if(bAreaOfEffectDecCritAtk) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRIT_ATK, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRIT_ATK, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_CRIT_ATK, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_CRIT_ATK.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Revive on the target. It is used up in TakeDamage the first time the holder drops to
        // zero.
        bool bRevive = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REVIVE, skillLevel);
        if(bRevive) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REVIVE, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_REVIVE, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_REVIVE, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REVIVE.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }        
        
        // Speed-up on the target. The new speed is (mask speed + weapon base speed) * (1 + percent
        // / 100); for example mask 10, weapon 5 and 20 give 15 + 3 = 18. When the effect expires,
        // the speed is reset to the mask speed only.
        bool bIncSpeed = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_SPEED, skillLevel));
        if(bIncSpeed) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_SPEED, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY); 
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_SPEED, elementalStatus, skillLevel);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_INC_SPEED, elementalStatus, skillLevel);

                target.GetComponent<Char>().SpeedRatio = (percent*0.01f);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_SPEED, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);

                float newSpeed = target.GetComponent<Char>().GetUnit().mask.cEquipment.speed;
                if(target.GetComponent<Char>().GetUnit().weapon!=null) {
                    newSpeed+=target.GetComponent<Char>().GetUnit().weapon.cBaseEquipment.speed;
                }
                newSpeed = newSpeed + newSpeed*percent*0.01f;
                
                managerBattle.GetComponent<Interpreter_Battle>().UpdateCharacterSpeed(target, newSpeed);

                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_SPEED.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        
        // Speed-down on the target with the same formula, so a negative parameter lowers speed;
        // for example -30 on 15 gives 10.5.
        bool bDecSpeed = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_SPEED, skillLevel));
        if(bDecSpeed) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DEC_SPEED, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY); 
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_SPEED, elementalStatus, skillLevel);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_DEC_SPEED, elementalStatus, skillLevel);

                target.GetComponent<Char>().SpeedRatio = (percent*0.01f);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_DEC_SPEED, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                
                float newSpeed = target.GetComponent<Char>().GetUnit().mask.cEquipment.speed;
                if(target.GetComponent<Char>().GetUnit().weapon!=null) {
                    newSpeed+=target.GetComponent<Char>().GetUnit().weapon.cBaseEquipment.speed;
                }
                newSpeed = newSpeed + newSpeed*percent*0.01f;
                
                managerBattle.GetComponent<Interpreter_Battle>().UpdateCharacterSpeed(target, newSpeed);
                
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_SPEED.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        } 
        
        // Crit-taken override on every opposing unit. ComputeDamage replaces the attacker's whole
        // crit chance with this parameter when the defender holds it.
        bool bAoeSetCritAtkTaken = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN, skillLevel);
        if(bAoeSetCritAtkTaken) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN, elementalStatus, skillLevel);

                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Despite the area name, this is placed only on the single target. ComputeDamage adds the
        // parameter to the crit chance of anyone hitting the holder.
        bool bAreaIncCritAtkTaken = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN, skillLevel);
        if(bAreaIncCritAtkTaken) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN, skillLevel);
            if(batInfecAtk==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN, elementalStatus, skillLevel);

                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        // Speed-up on every unit of the caster's side. Unlike the single-target version, it uses
        // the mask speed without the weapon speed.
        bool bAreaOfEffectIncSpeed = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_SPEED, skillLevel));
        if(bAreaOfEffectIncSpeed) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_SPEED, skillLevel);
            if(batInc==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);

                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_SPEED, elementalStatus, skillLevel);
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_INC_SPEED, elementalStatus, skillLevel);

                    go.GetComponent<Char>().SpeedRatio = (percent*0.01f);
                    Char char_ = go.GetComponent<Char>();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_SPEED, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);

                    float newSpeed = go.GetComponent<Char>().GetUnit().mask.cEquipment.speed;
                    newSpeed = newSpeed + newSpeed*percent*0.01f;
                    
                    managerBattle.GetComponent<Interpreter_Battle>().UpdateCharacterSpeed(go, newSpeed);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_SPEED.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Defence-up on every unit of the caster's side.
        bool bAreaIncDef = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_DEF, skillLevel);
        if(bAreaIncDef) {
            BehaviourAttackType batInfecAtk = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_DEF, skillLevel);
            if(batInfecAtk==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_DEF, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_DEF, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_DEF.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        // Raises capacity and current health together on every unit of the caster's side, and
        // keeps the old capacity in HP_CapacityBuf. For example, capacity 800 and 25% give +200:
        // capacity 1000 and health +200. On expiry UpdateActiveBehaviours takes the 200 back from
        // both.
        bool bIncTotalHp = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_TOTAL_HP, skillLevel);
        if(bIncTotalHp) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_TOTAL_HP, skillLevel);
            if(batInc==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_INC_TOTAL_HP, elementalStatus, skillLevel);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_TOTAL_HP, elementalStatus, skillLevel);
                    
                    Char charRecipient=go.GetComponent<Char>();
                    chr=charRecipient;
                    unitTarget=charRecipient.GetUnit();
                    target=go;

                    chr.HP_CapacityBuf=chr.HP_Capacity;
                    float updatedHealth = chr.HP_Capacity*percent*0.01f;
                    chr.HP_Capacity += updatedHealth;
                    unitTarget.mask.cEquipment.health += updatedHealth;
                    chr.UpdateHealthBar();

                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_INC_TOTAL_HP, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                    chr.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_TOTAL_HP.ToString());
                        AddStatusIcon(target, statusSpriteName);
                    }
                }
            }
        }         
        
        // Same total-health raise for the area version. Only the latest old capacity is kept in
        // HP_CapacityBuf.
        bool bAreaOfEffectIncTotalHp = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_INC_TOTAL_HP, skillLevel);
        if(bAreaOfEffectIncTotalHp) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_INC_TOTAL_HP, skillLevel);
            if(batInc==bat) {
                GameObject[] units = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_INC_TOTAL_HP, elementalStatus, skillLevel);
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_INC_TOTAL_HP, elementalStatus, skillLevel);
                    
                    Char char_ = go.GetComponent<Char>();
                    char_.HP_CapacityBuf=char_.HP_Capacity;
                    float updatedHealth = char_.HP_Capacity*percent*0.01f;
                    char_.HP_Capacity += updatedHealth;
                    char_.GetUnit().mask.cEquipment.health += updatedHealth;
                    char_.UpdateHealthBar();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_INC_TOTAL_HP, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_INC_TOTAL_HP.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        }
        
        
        
        // Sacrifice on the target. When a unit of the holder's side is hit, the holder takes the
        // parameter's share of the damage in its place.
        bool bSacrifice = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_SACRIFICE, skillLevel));
        if(bSacrifice) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_SACRIFICE, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_SACRIFICE, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_SACRIFICE, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_SACRIFICE.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }        
        }
        
        // Heal-over-time on the target only. Each of the holder's turns then heals the holder's
        // whole side.
        bool bAreaOfEffectHealOverTime = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME, skillLevel));
        if(bAreaOfEffectHealOverTime) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME, skillLevel);
            if(batDec==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME, elementalStatus, skillLevel);

                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_HEAL_OVER_TIME.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        
        // Heal-over-time with damage on the target. Each of the holder's turns heals its side and
        // damages the other side by the same percent of each unit's capacity.
        bool bAreaOfEffectHealOverTimeDamage = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE, skillLevel);
        if(bAreaOfEffectHealOverTimeDamage) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE, skillLevel);
            if(batDec==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);

                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE, elementalStatus, skillLevel);
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        
        
        // Taunt: every opposing unit gets a taunt cast by this unit. All taunts are then stripped
        // from the caster's own side, and the caster takes one lasting the longest turn count it
        // handed out. The self-taunt is added after the stripping, so it survives. Taunted units
        // are forced into plain attacks and cannot use the gauge skill.
        bool bTaunt = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_TAUNT, skillLevel);
        if(bTaunt) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_TAUNT, skillLevel);
            if(batInc==bat) {

                GameObject[] units = null;
                
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
             
                int nofTurns = 0;
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    int turn = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_TAUNT, elementalStatus, skillLevel);
                    
                    if(turn>nofTurns) {
                        nofTurns = turn;
                    }

                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    
                    asb.init(subTypeStr, SkillBehaviour.SB_TAUNT, turn, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                
                    // Taunt icons show even for shield-sourced taunts.
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_TAUNT.ToString());
                    AddStatusIcon(go, statusSpriteName);
                }

                GameObject[] masters = null;
                
                if(CharType==Char_Types.CT_ALLY) {
                    masters = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    masters = GameObject.FindGameObjectsWithTag("Enemy");
                }                
                
                foreach(GameObject master in masters) {
                    Char ch= master.GetComponent<Char>();
                    
                    ArrayList removeList = new ArrayList();
                    foreach(ActiveSkillBehaviour skillEffect in ch.activeSkillBehaviours) {
                        if(skillEffect.skillBehaviour==SkillBehaviour.SB_TAUNT) {
                            removeList.Add(skillEffect);
                        }
                    }
                    for(int i=0;i<removeList.Count;i++) {
                        ActiveSkillBehaviour skillEffect = (ActiveSkillBehaviour) removeList[i];
                        ch.activeSkillBehaviours.Remove((object)skillEffect);
                    }
                    
                    removeList.Clear();
                }
                
                ActiveSkillBehaviour asb2 = new ActiveSkillBehaviour();
                asb2.init(subTypeStr, SkillBehaviour.SB_TAUNT, nofTurns, skillLevel, gameObject, gameObject, equipmentType, "Medium");
                AddToActiveSkillBehaviours(asb2);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_TAUNT.ToString());
                    AddStatusIcon(gameObject, statusSpriteName);
                }
            }
        } 

        // Heal. Under auto-attack, or for an enemy caster, the recipient is chosen instead of
        // trusting the passed target. With several units on the side, the lowest health percentage
        // wins among those whose missing percentage exceeds their heal amount, capped at 50. For
        // example, units at 30% and 60% with a cap of 50: the first misses 70 and is picked, the
        // second misses only 40. If none qualifies, chr becomes null and nobody is healed.
        bool bHeal = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_HEAL, skillLevel));
        if(bHeal) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_HEAL, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_HEAL, elementalStatus, skillLevel);
                if(managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack || CharType==Char_Types.CA_ENEMY) {
                    GameObject[] units = null;
                    if(CharType==Char_Types.CA_ENEMY || CharType==Char_Types.CT_OPPONENT) {
                        units = GameObject.FindGameObjectsWithTag("Enemy");
                    }
                    if(CharType==Char_Types.CT_ALLY) {
                        units = GameObject.FindGameObjectsWithTag("Ally");
                    }
                    if(units.Length>1) {
                        Char ch=null;
                        float percentage = 200.0f;
                        GameObject go2=null;
                        
                        foreach(GameObject go in units) {
                            elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                            float percent2 = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_HEAL, elementalStatus, skillLevel);
                            if(percent2>50.0f) {
                                percent2=50.0f;
                            }
                            
                            Char character=go.GetComponent<Char>();
                            float healthChr = character.GetUnit().mask.cEquipment.health;
                            float percentChr = (healthChr/character.HP_Capacity)*100.0f;
                            if(percentChr<percentage) {
                                if(((100 - ((healthChr/character.HP_Capacity)*100)))>percent2) {
                                    percentage = percentChr;
                                    ch=character;
                                    go2=go;
                                    percent = percent2;
                                }
                            }
                        }

                        chr = ch;
                        target = go2;
                    }
                    else {
                        if((GetUnit().mask.cEquipment.health/HP_Capacity)*100.0f < 25.0f) {
                            chr = this.GetComponent<Char>();
                            target = this.gameObject;
                        }
                    }
                }
                if(chr!=null) {
                    chr.HealSelf(percent);
                }

                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_HEAL.ToString());
                    ShowStatusEffect(target, statusSpriteName);
                }
            }
        }

        // Heals this unit by the parameter's percent of its own capacity.
        bool bHealSelf = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_HEAL_SELF, skillLevel));
        if(bHealSelf) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_HEAL_SELF, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_HEAL_SELF, elementalStatus, skillLevel);

                gameObject.GetComponent<Char>().HealSelf(percent);
                
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_HEAL_SELF.ToString());
                    ShowStatusEffect(gameObject, statusSpriteName);
                }
            }
        }        
        
        // Clears damage-over-time from this unit's own list, not from the target's.
        bool bRemoveDot = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REMOVE_DOT, skillLevel));
        if(bRemoveDot) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REMOVE_DOT, skillLevel);
            if(batInc==bat) {
                
                ArrayList removeSkillBehaviours = new ArrayList();
                
                foreach(ActiveSkillBehaviour skillEffect in activeSkillBehaviours) {
                    if(skillEffect.skillBehaviour==SkillBehaviour.SB_AOE_DOT_HP) {
                        removeSkillBehaviours.Add(skillEffect);
                    }
                }
                for(int i=0;i<removeSkillBehaviours.Count;i++) {
                    ActiveSkillBehaviour skillEffect = (ActiveSkillBehaviour) removeSkillBehaviours[i];
                    activeSkillBehaviours.Remove((object)skillEffect);
                }
                removeSkillBehaviours.Clear();
                
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REMOVE_DOT.ToString());
                    ShowStatusEffect(gameObject, statusSpriteName);
                }
            }
        }
        
        // Clears stuns from chr. Which unit that is depends on any earlier loop that reassigned
        // it.
        bool bRemoveStun = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REMOVE_STUN, skillLevel));
        if(bRemoveStun) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REMOVE_STUN, skillLevel);
            if(batInc==bat) {
                
                ArrayList removeSkillBehaviours = new ArrayList();
                
                foreach(ActiveSkillBehaviour skillEffect in chr.activeSkillBehaviours) {
                    if(skillEffect.skillBehaviour==SkillBehaviour.SB_STUN || skillEffect.skillBehaviour==SkillBehaviour.SB_AOE_STUN) {
                        removeSkillBehaviours.Add(skillEffect);
                    }
                }
                for(int i=0;i<removeSkillBehaviours.Count;i++) {
                    ActiveSkillBehaviour skillEffect = (ActiveSkillBehaviour) removeSkillBehaviours[i];
                    chr.activeSkillBehaviours.Remove((object)skillEffect);
                }
                removeSkillBehaviours.Clear();
                
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REMOVE_STUN.ToString());
                    ShowStatusEffect(target, statusSpriteName);
                }
            }
        }

        // Clears curses from chr.
        bool bRemoveCurse = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REMOVECURSE, skillLevel));
        if(bRemoveCurse) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REMOVECURSE, skillLevel);
            if(batInc==bat) {
                
                ArrayList removeSkillBehaviours = new ArrayList();
                
                foreach(ActiveSkillBehaviour skillEffect in chr.activeSkillBehaviours) {
                    if(skillEffect.skillBehaviour==SkillBehaviour.SB_CURSE) {
                        removeSkillBehaviours.Add(skillEffect);
                    }
                }
                for(int i=0;i<removeSkillBehaviours.Count;i++) {
                    ActiveSkillBehaviour skillEffect = (ActiveSkillBehaviour) removeSkillBehaviours[i];
                    chr.activeSkillBehaviours.Remove((object)skillEffect);
                }
                removeSkillBehaviours.Clear();
                
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REMOVECURSE.ToString());
                    ShowStatusEffect(target, statusSpriteName);
                }
            }
        }
        
        // Gives the next turn to a unit of the caster's side. Availability alone enters this
        // block; the trigger type is only compared once a unit is chosen.
        bool bGiveTurn = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_GIVE_TURN, skillLevel));
        if(bGiveTurn) {
            GameObject[] units = null;
            if(CharType==Char_Types.CT_ALLY) {
                units = GameObject.FindGameObjectsWithTag("Ally");
            }
            else {
                units = GameObject.FindGameObjectsWithTag("Enemy");
            }

            GameObject givenUnit=null;
            // Under auto-attack, the side's unit with the highest computed damage against the
            // current target is chosen, and target becomes that unit. A unit needs more than 0
            // damage to be chosen.
            if(managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack) {
                float maxDamage = 0;
                foreach(GameObject go in units) {
                    Char char_ = go.GetComponent<Char>();
                    float updatedDmg = char_.ComputeDamage(target);
                    if(updatedDmg>maxDamage) {
                        maxDamage=updatedDmg;
                        givenUnit=go;
                        target=givenUnit;
                    }
                }
            }

            // A player-controlled ally gives the turn to the target the player picked.
            if(CharType==Char_Types.CT_ALLY && managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack==false) {
                givenUnit=target;
            }
            
            if(givenUnit!=null) {
                BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_GIVE_TURN, skillLevel);
                if(batInc==bat) {
                    managerBattle.GetComponent<Interpreter_Battle>().SetNextCurrentUnit(givenUnit);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_GIVE_TURN.ToString());
                        ShowStatusEffect(target, statusSpriteName);
                    }
                }
            }
        }
        
        bool bIncreaseAtk = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_ATK, skillLevel));
        if(bIncreaseAtk) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_ATK, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_ATK, elementalStatus, skillLevel);
                // When the caster also gives the turn to itself, its attack-up lasts one extra
                // turn, so the buff is not spent by the extra action.
                if(bGiveTurn && gameObject==target) {
                    nofTurns++;
                }
                
                Char char_ = target.GetComponent<Char>();
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_ATK, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                char_.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_ATK.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }
        
        // Attack-up always cast on the caster itself.
        bool bIncAtkSelf = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INC_ATK_SELF, skillLevel));
        if(bIncAtkSelf) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_INC_ATK_SELF, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, gameObject, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_INC_ATK_SELF, elementalStatus, skillLevel);
                
                Char char_ = gameObject.GetComponent<Char>();
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_INC_ATK_SELF, nofTurns, skillLevel, gameObject, gameObject, equipmentType, elementalStatus);
                char_.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INC_ATK_SELF.ToString());
                    AddStatusIcon(gameObject, statusSpriteName);
                }
            }
        }
        
        // Heals every unit of the side by the side's average health percentage of each unit's own
        // capacity. For example, units at 50% and 100% average 75, so each heals 75% of capacity,
        // clamped at full.
        bool bAreaOfEffectHealAverage = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL_AVERAGE, skillLevel);
        if(bAreaOfEffectHealAverage) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_HEAL_AVERAGE, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                float totalHealth=0;
                foreach(GameObject go in units) {
                    Char char_=go.GetComponent<Char>();
                    totalHealth+=char_.GetUnit().mask.cEquipment.health/char_.HP_Capacity;
                }
                // An empty side divides by zero here, but then the following loop has nothing to
                // heal.
                float percent = (totalHealth/units.Length) *100.0f;
                foreach(GameObject go in units) {
                    Char char_=go.GetComponent<Char>();
                    char_.HealSelf(percent);
                    
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_HEAL.ToString());
                        ShowStatusEffect(go, statusSpriteName);
                    }
                }
            }        
        }   
        
        // Heals every unit of the side by its own table percent.
        bool bAreaOfEffectHeal = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL, skillLevel);
        if(bAreaOfEffectHeal) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_HEAL, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    float percentage = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_HEAL, elementalStatus, skillLevel);
                    
                    Char char_=go.GetComponent<Char>();
                    char_.HealSelf(percentage);
                    
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_HEAL.ToString());
                        ShowStatusEffect(go, statusSpriteName);
                    }
                }
            }        
        }     
        
        // Heals only the unit with the lowest health percentage, using that unit's own table
        // percent. The effect shows even for shield skills.
        bool bAreaOfEffectHealLowest = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL_LOWEST, skillLevel);
        if(bAreaOfEffectHealLowest) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_HEAL_LOWEST, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                Char chr2=null;
                float percentage = 200.0f;
                GameObject go2=null;
                float percentage2=0;
                
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                    float percentage3 = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_HEAL_LOWEST, elementalStatus, skillLevel);
                    
                    Char character=go.GetComponent<Char>();
                    float healthChr = character.GetUnit().mask.cEquipment.health;
                    float percentChr = (healthChr/character.HP_Capacity)*100.0f;
                    if(percentChr<percentage) {
                        percentage = percentChr;
                        chr2=character;
                        go2=go;
                        percentage2=percentage3;
                    }
                }

                if(chr2!=null) {
                    chr2.HealSelf(percentage2);
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_HEAL_LOWEST.ToString());
                    ShowStatusEffect(go2, statusSpriteName);
                }
            }        
        }   
        
        // Strips debuffs from every unit of the caster's side. A behaviour counts as a debuff when
        // the category of its skill is SCT_DEBUFF, so all behaviours of a debuff skill go. Only
        // the holder's copy is removed; the caster's castedSkillBehaviours keep theirs.
        bool bRemoveDebuffs = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_REMOVE_DEBUFFS, skillLevel);
        if(bRemoveDebuffs) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_REMOVE_DEBUFFS, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    Char char_ = go.GetComponent<Char>();
                    ArrayList removeList = new ArrayList();
                    foreach(ActiveSkillBehaviour debuffEffect in char_.activeSkillBehaviours) {
                        SkillCategoryType sct = managerBattle.player.localizationManager.GetSkillCategoryType(debuffEffect.skillEquipmentType);
                        if(sct==SkillCategoryType.SCT_DEBUFF) {
                            removeList.Add(debuffEffect);
                        }
                    }
                    
                    foreach(ActiveSkillBehaviour debuffEffect in removeList) {
                        char_.RemoveActiveSkillBehaviour(debuffEffect);
                    }
                    
                    removeList.Clear();
                    
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_REMOVE_DEBUFFS.ToString());
                        ShowStatusEffect(go, statusSpriteName);
                    }
                }
            }        
        }             
        
        // Moves chr's debuffs to the other side. Each one is removed from chr and recreated on
        // every opposing unit, with the same skill and level, this unit as caster, and a fresh
        // turn count.
        bool bDebuffTransfer = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEBUFF_TRANSFER, skillLevel);
        if(bDebuffTransfer) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DEBUFF_TRANSFER, skillLevel);
            if(batDec==bat) {
                ArrayList removeList = new ArrayList();

                foreach(ActiveSkillBehaviour debuffEffect in chr.activeSkillBehaviours) {
                    SkillCategoryType sct = managerBattle.player.localizationManager.GetSkillCategoryType(debuffEffect.skillEquipmentType);
                    if(sct==SkillCategoryType.SCT_DEBUFF) {
                        removeList.Add(debuffEffect);
                    }
                }

                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(ActiveSkillBehaviour debuffEffect in removeList) {
                    chr.RemoveActiveSkillBehaviour(debuffEffect);

                    foreach(GameObject go in units) {
                        string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                        
                        int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(debuffEffect.skillEquipmentType, debuffEffect.skillBehaviour, elementalStatus, debuffEffect.skillLevel);
                        Char char_ = go.GetComponent<Char>();
                        
                        ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                        asb.init(debuffEffect.skillEquipmentType, debuffEffect.skillBehaviour, nofTurns, debuffEffect.skillLevel, gameObject, go, equipmentType, elementalStatus);
                        char_.AddToActiveSkillBehaviours(asb);
                        
                        if(equipmentType != EquipmentType.ET_SHIELD) {
                            string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(debuffEffect.skillBehaviour.ToString());
                            AddStatusIcon(go, statusSpriteName);
                        }
                    }
                }
                removeList.Clear();
            }        
        }    
        
        // Adds the percent of 244 to the side's gauge; for example 25 gives 61. Allies fill the
        // main gauge, CA_ENEMY fills the PvP gauge, and other types fill nothing.
        bool bFillGauge = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_FILLGAUGE, skillLevel);
        if(bFillGauge) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_FILLGAUGE, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                float percentage = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_FILLGAUGE, elementalStatus, skillLevel);
                
                float updatedGaugePoint = 244.0f*percentage*0.01f;
                if(CharType==Char_Types.CT_ALLY) {
                    managerBattle.GetComponent<Manager_Gauge>().AddToGauge(updatedGaugePoint);
                }
                else if(CharType==Char_Types.CA_ENEMY) {
                    managerBattle.GetComponent<Manager_Gauge>().AddToGauge_PvP(updatedGaugePoint);
                }
            }
        }              

        
        // Same gauge fill for the spend variant.
        bool bFillGaugeSpend = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_FILLGAUGE_SPEND, skillLevel);
        if(bFillGaugeSpend) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_FILLGAUGE_SPEND, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                float percentage = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_FILLGAUGE_SPEND, elementalStatus, skillLevel);
                float updatedGaugePoint = 244.0f*percentage*0.01f;
                
                if(CharType==Char_Types.CT_ALLY) {
                    managerBattle.GetComponent<Manager_Gauge>().AddToGauge(updatedGaugePoint);
                }
                else if(CharType==Char_Types.CA_ENEMY) {
                    managerBattle.GetComponent<Manager_Gauge>().AddToGauge_PvP(updatedGaugePoint);
                }
            }
        }         
        
        // Rolls an integer from 0 to 100 (101 values) and adds the full 244 when the roll is below
        // the parameter; a parameter of 50 succeeds on 50 of the 101 values.
        bool bFillGaugeProb = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_FILLGAUGE_PERCENT, skillLevel);
        if(bFillGaugeProb) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_FILLGAUGE_PERCENT, skillLevel);
            if(batInc==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CT_ALLY);
                
                float percentage = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_FILLGAUGE_PERCENT, elementalStatus, skillLevel);
                float updatedGaugePoint = 244.0f*1.0f;
                int random = UnityEngine.Random.Range(0,101);
                if(random<percentage) {
                    if(CharType==Char_Types.CT_ALLY) {
                        managerBattle.GetComponent<Manager_Gauge>().AddToGauge(updatedGaugePoint);
                    }
                    else if(CharType==Char_Types.CA_ENEMY) {
                        managerBattle.GetComponent<Manager_Gauge>().AddToGauge_PvP(updatedGaugePoint);
                    }
                }
            }
        }        

        bool bAreaOfEffectDotHp = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DOT_HP, skillLevel);
        if(bAreaOfEffectDotHp) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_AOE_DOT_HP, skillLevel);
            if(batDec==bat) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DOT_HP, elementalStatus, skillLevel);
                    Char char_ = go.GetComponent<Char>();
                    
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_DOT_HP, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DOT_HP.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }        
        }   
        
        bool bCounter = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_COUNTER, skillLevel);
        if(bCounter) {
            BehaviourAttackType batStand = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_COUNTER, skillLevel);
           
            if(batStand==bat) {
                string elementalStatus = getElementalAdvantage(this.gameObject, this.gameObject, Char_Types.CT_ALLY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_COUNTER, elementalStatus, skillLevel);

                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_COUNTER, nofTurns, skillLevel, gameObject, this.gameObject, equipmentType, elementalStatus);
                AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_COUNTER.ToString());
                    AddStatusIcon(this.gameObject, statusSpriteName);
                }
            }
        }        
        
        
        
        // Rolls like the gauge chance. On success, an ally starts the spawner's end-container
        // coroutine and an enemy shows the manager's fail container.
        bool bJoker = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_JOKER, skillLevel);
        if(bJoker) {
            BehaviourAttackType batJoker = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_JOKER, skillLevel);
            if(batJoker==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, gameObject, Char_Types.CT_ALLY);
                float percentage = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_JOKER, elementalStatus, skillLevel);
                int random = UnityEngine.Random.Range(0,101);
                if(random<percentage) {
                    if(CharType==Char_Types.CT_ALLY) {
                        spawner.StartCoroutine("ShowEndContainer_Coroutine", 0.0f);
                    }
                    if(CharType==Char_Types.CA_ENEMY) {
                        managerBattle.Show_FailContainer();
                    }
                }
            }
        }        
        
        // When the skill has critical attack, damage is multiplied by 1.5 on every call, whatever
        // the trigger type, and the crit label is set.
        bool bCriticalHit = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_CRITICAL_ATK, skillLevel));
        if(bCriticalHit) {
            bCriticalHit_Label = true;
            updatedDamage = updatedDamage*1.5f;
        }
        
        // Scales the damage to the parameter's percent; for example 150 turns 100 into 150.
        bool bDamageRatio = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DAMAGE_RATIO, skillLevel));
        if(bDamageRatio) {
            BehaviourAttackType batDec = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DAMAGE_RATIO, skillLevel);
            if(batDec==bat) {
                string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_DAMAGE_RATIO, elementalStatus, skillLevel);
                updatedDamage = updatedDamage*(percent*0.01f);
            }
        }
        
        // Rolls each call. On success the damage becomes the target's capacity + 5, which is more
        // than any health the target can have, so the hit is lethal unless a revive catches it.
        bool bInstantKill = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_INSTANT_KILL, skillLevel));
        if(bInstantKill) {
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_INSTANT_KILL, elementalStatus, skillLevel);
            int random = UnityEngine.Random.Range(0,101);
            if(random<percent) {
                bInstantKillHit = true;
            }
            else {
                bInstantKillHit = false;
            }
            if(bInstantKillHit) {
                updatedDamage = chr.HP_Capacity+5;
            }
        }
        
        // Splash to every opposing unit except the main target: damage + damage * percent / 100 *
        // distance from the main target, with the distance at least 1. For example, 100 damage, 10
        // and a distance of 3 give 130. It measures from the enemy field, not from target.
        bool bSonicAttack = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_SONIC_ATTACK, skillLevel));
        if(bSonicAttack) {
            GameObject[] units = null;
            if(CharType==Char_Types.CA_ENEMY) {
                units = GameObject.FindGameObjectsWithTag("Ally");
            }
            else {
                units = GameObject.FindGameObjectsWithTag("Enemy");
            }
            foreach(GameObject go in units) {
                float curDamage=updatedDamage;

                float dist = Vector3.Distance(enemy.transform.position, go.transform.position);
                if(dist<1.0f) {
                    dist=1.0f;
                }
                string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                            
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_SONIC_ATTACK, elementalStatus, skillLevel);
                curDamage+=(updatedDamage*(percent*0.01f) * dist);
                Char char_ = go.GetComponent<Char>();
                if(go!=enemy) {
                    char_.TakeDamage(gameObject, curDamage);
                }
            }
            
        }
        
        // On attack hits only, every other opposing unit takes the parameter's percent of the
        // current damage. The unit in chr is skipped because it takes the main hit.
        bool bAreaOfEffectAtk = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_ATK, skillLevel));
        if(bAreaOfEffectAtk) {
            if(bat==BehaviourAttackType.BAT_ATTACK) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                foreach(GameObject go in units) {
                    float curDamage=updatedDamage;
                    string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                    
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_ATK, elementalStatus, skillLevel);
                    curDamage = updatedDamage*(percent*0.01f);
                    Char char_ = go.GetComponent<Char>();
                    
                    if(char_!=chr) {
                        char_.TakeDamage(gameObject, curDamage);
                    }
                }
                
            }
        }
        
        // Stun rolls each call, whatever the trigger type. A stunned unit loses its turn in
        // UpdateActiveBehaviours.
        bool bStun = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_STUN, skillLevel);
        if(bStun) {
            
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_STUN, elementalStatus, skillLevel);
            int random = UnityEngine.Random.Range(0,101);
            if(random<percent) {
                elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_STUN, elementalStatus, skillLevel);

                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_STUN, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                chr.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_STUN.ToString());
                    AddStatusIcon(target, statusSpriteName);
                }
            }
        }        
        
        // Each opposing unit rolls its own stun chance.
        bool bAreaOfEffectStun = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_STUN, skillLevel));
        if(bAreaOfEffectStun) {
            GameObject[] units = null;
            if(CharType==Char_Types.CA_ENEMY) {
                units = GameObject.FindGameObjectsWithTag("Ally");
            }
            else {
                units = GameObject.FindGameObjectsWithTag("Enemy");
            }
            foreach(GameObject go in units) {
                string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_STUN, elementalStatus, skillLevel);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_AOE_STUN, elementalStatus, skillLevel);
                
                Char char_ = go.GetComponent<Char>();
                int random = UnityEngine.Random.Range(0,101);
                if(random<percent) {
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_AOE_STUN, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                    char_.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_STUN.ToString());
                        AddStatusIcon(go, statusSpriteName);
                    }
                }
            }
        } 
        
        // Curse only lands on attack hits. While held, it disables the ally gauge each turn and
        // blocks the gauge skill in StartAction.
        bool bCurse = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_CURSE, skillLevel));
        if(bCurse) {
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_CURSE, elementalStatus, skillLevel);
            float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(subTypeStr, SkillBehaviour.SB_CURSE, elementalStatus, skillLevel);
            if(bat==BehaviourAttackType.BAT_ATTACK) {
                int random = UnityEngine.Random.Range(0,101);
                if(random<percent) {
                    ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                    asb.init(subTypeStr, SkillBehaviour.SB_CURSE, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
                    chr.AddToActiveSkillBehaviours(asb);
                    if(equipmentType != EquipmentType.ET_SHIELD) {
                        string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_CURSE.ToString());
                        AddStatusIcon(target, statusSpriteName);
                    }
                }
            }
        }    
        
        
        // The last four behaviours apply whatever the trigger type.
        bool bDecCritAtk = managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_CRITATK, skillLevel);
        if(bDecCritAtk) {
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_CRITATK, elementalStatus, skillLevel);

            ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
            asb.init(subTypeStr, SkillBehaviour.SB_DEC_CRITATK, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
            chr.AddToActiveSkillBehaviours(asb);
            if(equipmentType != EquipmentType.ET_SHIELD) {
                string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_CRITATK.ToString());
                AddStatusIcon(target, statusSpriteName);
            }
        }        
        
        bool bDecDmg = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_DMG, skillLevel));
        if(bDecDmg) {
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_DMG, elementalStatus, skillLevel);

            ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
            asb.init(subTypeStr, SkillBehaviour.SB_DEC_DMG, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
            chr.AddToActiveSkillBehaviours(asb);
            if(equipmentType != EquipmentType.ET_SHIELD) {
                string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_DMG.ToString());
                AddStatusIcon(target, statusSpriteName);
            }
        }
        
        bool bDecDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DEC_DEF, skillLevel));
        if(bDecDef) {
            string elementalStatus = getElementalAdvantage(gameObject, target, Char_Types.CA_ENEMY);
            int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_DEC_DEF, elementalStatus, skillLevel);
            
            ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
            asb.init(subTypeStr, SkillBehaviour.SB_DEC_DEF, nofTurns, skillLevel, gameObject, target, equipmentType, elementalStatus);
            chr.AddToActiveSkillBehaviours(asb);
            if(equipmentType != EquipmentType.ET_SHIELD) {
                string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_DEC_DEF.ToString());
                AddStatusIcon(target, statusSpriteName);
            }
        }
        
        bool bAreaOfEffectDecDef = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_DEC_DEF, skillLevel));
        if(bAreaOfEffectDecDef) {
            GameObject[] units = null;
            if(CharType==Char_Types.CA_ENEMY) {
                units = GameObject.FindGameObjectsWithTag("Ally");
            }
            else {
                units = GameObject.FindGameObjectsWithTag("Enemy");
            }
            foreach(GameObject go in units) {
                string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CA_ENEMY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(subTypeStr, SkillBehaviour.SB_AOE_DEC_DEF, elementalStatus, skillLevel);
                
                Char char_ = go.GetComponent<Char>();
                
                ActiveSkillBehaviour asb = new ActiveSkillBehaviour();
                asb.init(subTypeStr, SkillBehaviour.SB_AOE_DEC_DEF, nofTurns, skillLevel, gameObject, go, equipmentType, elementalStatus);
                char_.AddToActiveSkillBehaviours(asb);
                if(equipmentType != EquipmentType.ET_SHIELD) {
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_AOE_DEC_DEF.ToString());
                    AddStatusIcon(go, statusSpriteName);
                }
            }
        }  
    }

    /// <summary>
    /// Waits for the activation animation, plays the buff sound for buff skills, and applies the
    /// skill's stand-type behaviours to the target. When asked, it then hands the turn on.
    /// </summary>
    private IEnumerator UseMaskSkill_STAND(float waitTime, GameObject target, bool bWillReturn) {
        yield return new WaitForSeconds(waitTime);
        
        SkillCategoryType sct = managerBattle.player.localizationManager.GetSkillCategoryType(skillMaskType.ToString());
        if(sct==SkillCategoryType.SCT_BUFF) {
            managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_08_BuffSkillLv1.akb");
        }
        
        float updatedDamage=0;
        CheckBehavioursAndActivate(BehaviourAttackType.BAT_STAND, target, EquipmentType.ET_MASK, ref updatedDamage);
        if(bWillReturn) {
            if(CharType==Char_Types.CT_ALLY) {
                bool bAutoAttack = managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack;
                
                // A player-controlled ally returns at once. Auto-attack allies and every other
                // type wait 1 s, so the effects can be seen.
                if(bAutoAttack==false) {
                    Ally_Returned();
                }
                else {
                    StartCoroutine("AllyReturnCoroutine", 1.0f);
                }
            }
            else {
                StartCoroutine("EnemyReturnCoroutine", 1.0f);
            }
        }
    }
    private IEnumerator AllyReturnCoroutine(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Ally_Returned();
    }
    private IEnumerator EnemyReturnCoroutine(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Enemy_Returned();
    }

    /// <summary>
    /// Computes the damage of this unit hitting enemy, without touching health. It is also used to
    /// rank units for the give-turn choice. Steps: attack with compounding percent mods, a crit
    /// roll, defence with flat mods, a crit-defence roll, the core formula clamped at 0, the
    /// elemental multiplier, outgoing damage mods and the defender's damage reduction. Every
    /// parameter lookup uses the effect's own caster, target and level.
    /// </summary>
    public virtual float ComputeDamage(GameObject enemy) {
        Char chr = enemy.GetComponent<Char>();
        Unit unitEnemy = chr.unit;
        
        float updatedDamage=0;
        
        float weaponAttack = 0.0f;
        if(unit.weapon !=null) {
            weaponAttack = unit.weapon.cBaseEquipment.attack;
        }
        float maskAttack = unit.mask.cEquipment.attack;
        
        float totalAttack = weaponAttack + maskAttack;
        
        updatedDamage = totalAttack;
        
        // Each attack mod compounds. For example, 100 with +20 then -10 gives 120, then 108.
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            
            if(asb.skillBehaviour==SkillBehaviour.SB_DEC_ATK || asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_ATK) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);

                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalAttack = totalAttack + totalAttack*(percent*0.01f);
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_INC_ATK || asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_ATK || asb.skillBehaviour==SkillBehaviour.SB_INC_ATK_SELF) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalAttack = totalAttack + totalAttack*(percent*0.01f);
            }
        }
        
        // 0.5 on a critical hit, which adds half the attack to the damage.
        float critAtk=0;
        
        float weaponCritAtk = 0.0f;
        if(unit.weapon !=null) {
            weaponCritAtk = unit.weapon.cBaseEquipment.critAtk;
        }
        float maskCritAtk = unit.mask.cEquipment.critAtk;
        
        float totalCritAtk = weaponCritAtk + maskCritAtk;
        
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            
            if(asb.skillBehaviour==SkillBehaviour.SB_DEC_CRITATK || asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_CRIT_ATK) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);

                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalCritAtk = totalCritAtk + percent;
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_INC_CRITATK || asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_CRITATK) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus,asb.skillLevel);
                
                totalCritAtk = totalCritAtk + percent;
            }
        }
        
        // Defender-held crit-taken effects act on the attacker's chance. A set effect replaces
        // everything counted so far, and a later increase in the list still adds on top.
        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];

            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_SET_CRIT_ATK_TAKEN) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                totalCritAtk = percent;
            }            
            
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_CRIT_ATK_TAKEN) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalCritAtk = totalCritAtk + percent;
            }
        }
        
        // The integer roll is from 0 to 99, so a chance of 30 crits on 30 of 100 values.
        int rand2 = UnityEngine.Random.Range(0,100);
        if(rand2 < totalCritAtk) {
            critAtk=0.5f;
            bCriticalHit_Label = true;
        }
        else {
            bCriticalHit_Label = false;
        }
        
        // The two tutorial battles never crit.
        if(managerBattle.player.tutorialManager.bTutorial1_Battle ||
            managerBattle.player.tutorialManager.bTutorial3_Battle2) {
            critAtk = 0;
            bCriticalHit_Label = false;
        }
        
        float shieldDefence = 0.0f;
        if(unitEnemy.shield !=null) {
            shieldDefence = unitEnemy.shield.cBaseEquipment.defence;
        }
        float maskDefence = unitEnemy.mask.cEquipment.defence;
        
        float totalDefence = shieldDefence + maskDefence;
        
        // Defence mods are added as flat points, not as percentages.
        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
            
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_DEF || asb.skillBehaviour==SkillBehaviour.SB_DEC_DEF) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);

                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalDefence = totalDefence + percent;
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_DEF || asb.skillBehaviour==SkillBehaviour.SB_INC_DEF) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalDefence = totalDefence + percent;
            }
        }
        float critDef=1.0f;
        float maskCritDef = unitEnemy.mask.cEquipment.critDef;
        float shieldCritDef=0.0f;
        if(unitEnemy.shield !=null) {
            shieldCritDef = unitEnemy.shield.cBaseEquipment.critDef;
        }
        
        float totalCritDef = maskCritDef + shieldCritDef;
        
        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
            
            if(asb.skillBehaviour==SkillBehaviour.SB_DEC_CRITDEF || asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_CRITDEF) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);

                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalCritDef = totalCritDef + percent;
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_INC_CRITDEF) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                totalCritDef = totalCritDef + percent;
            }
        }

        // The crit-defence roll is from 0 to 100, and success multiplies defence by 1.5 in the
        // formula below.
        int rand = UnityEngine.Random.Range(0,101);
        if(rand < totalCritDef) {
            critDef=1.5f;
        }
        
        // Damage = A - A * D * cd / 100 + A * crit. For A = 200 and D = 30: 140 plainly, 110 with
        // crit defence, and 240 with an attacker crit and no crit defence. Defence over 100 goes
        // negative and is clamped to 0.
        updatedDamage = totalAttack - totalAttack*((totalDefence*critDef)/100.0f) + totalAttack*(critAtk);
        if(updatedDamage<0.0f) {
            updatedDamage = 0.0f;
        }
        
        // The multiplier is 1.25 with elemental advantage and 0.75 against it, using the same
        // pairs as getElementalAdvantage's enemy rule.
        float elementalSituation = 1.0f;
        int attackerType = GetUnit().mask.cBaseEquipment.element;
        int defenderType = unitEnemy.mask.cBaseEquipment.element;
        
        // Attacker
        if(attackerType==(int)ElementType.ET_FIRE && defenderType==(int)ElementType.ET_LIFE) {
            elementalSituation = 1.25f;
        }
        if(attackerType==(int)ElementType.ET_WATER && defenderType==(int)ElementType.ET_FIRE) {
            elementalSituation = 1.25f;
        }
        if(attackerType==(int)ElementType.ET_STONE && defenderType==(int)ElementType.ET_WATER) {
            elementalSituation = 1.25f;
        }
        if(attackerType==(int)ElementType.ET_LIFE && defenderType==(int)ElementType.ET_STONE) {
            elementalSituation = 1.25f;
        }
        if(attackerType==(int)ElementType.ET_LIFE && defenderType==(int)ElementType.ET_FIRE) {
            elementalSituation = 0.75f;
        }
        if(attackerType==(int)ElementType.ET_WATER && defenderType==(int)ElementType.ET_STONE) {
            elementalSituation = 0.75f;
        }
        if(attackerType==(int)ElementType.ET_STONE && defenderType==(int)ElementType.ET_LIFE) {
            elementalSituation = 0.75f;
        }
        if(attackerType==(int)ElementType.ET_FIRE && defenderType==(int)ElementType.ET_WATER) {
            elementalSituation = 0.75f;
        }

        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_ELEMENTAL_RESIST) {
                if(elementalSituation>1.0f) {
                    elementalSituation=1.0f;
                }
            }
        }
        
        updatedDamage = updatedDamage*elementalSituation;
        
        // The attacker's damage-down effects compound as multipliers of (1 + percent / 100).
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_DMG || asb.skillBehaviour==SkillBehaviour.SB_DEC_DMG) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                updatedDamage = updatedDamage + updatedDamage*(percent*0.01f);
            }
        }
        
        //Dmg Reduction
        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_DMG_REDUCTION) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                updatedDamage = updatedDamage - updatedDamage*(percent*0.01f);
            }
        }        
        
        return updatedDamage;
    }
    
    /// <summary>
    /// True when the damage would leave the unit's health under 0.000001. It reads the current
    /// health and changes nothing.
    /// </summary>
    public bool CheckIfDamageKillsUnit(GameObject enemy, float updatedDmg) {
        Char chr = enemy.GetComponent<Char>();
        Unit unitEnemy = chr.unit;
        
        if((unitEnemy.mask.cEquipment.health-updatedDmg)<0.000001f) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Turns damage taken into gauge for the side that took it: the fraction of this unit's
    /// capacity, clamped to 0..1, times 244. For example, 300 damage on 1200 capacity gives 0.25,
    /// so 61 points. CT_OPPONENT adds to neither gauge.
    /// </summary>
    public void UpdateGaugePoints(float updatedDamage) {
        float damagePercentage = updatedDamage / HP_Capacity;
        if(damagePercentage>1.0f) {
            damagePercentage = 1.0f;
        }
        if(damagePercentage<0.0f) {
            damagePercentage = 0.0f;
        }
        
        float updatedGaugePoint = 244.0f*damagePercentage;
        
        if(CharType==Char_Types.CT_ALLY) {
            managerBattle.GetComponent<Manager_Gauge>().AddToGauge(updatedGaugePoint);
        }
        if(CharType==Char_Types.CA_ENEMY) {
            managerBattle.GetComponent<Manager_Gauge>().AddToGauge_PvP(updatedGaugePoint);
        }
    }
 
    /// <summary>
    /// Runs when a hit lands, after ComputeDamage and before TakeDamage: gauge gain, sacrifice
    /// shares, reflect, vampiric heals, infection spread, the target's reflect strike back,
    /// vampiric mind, and then the skill's attack-type behaviours. Several steps rewrite
    /// updatedDamage through ref, and their order decides the final value.
    /// </summary>
    public void ApplySkillBehavioursAtHit(GameObject enemy, ref float updatedDamage) {
        Char chr = enemy.GetComponent<Char>();
        Unit unitEnemy = chr.unit;
       
        bool bKillDamage = CheckIfDamageKillsUnit(enemy, updatedDamage);
        
        // Normal hits fill the gauge by 20, or 10 when the unit is not a friend, plus faith
        // percent of 244. For example, faith 5 gives 20 + 12.2 = 32.2.
        if(bGaugeSkill_Used==false) {
            float updatedGaugePoint=20.0f; //Default Gauge Point for each hit
            if(GetUnit().GetAllyType()==AllyType.ET_NONFRIEND) {
                updatedGaugePoint=10.0f;
            }
            float faith = GetUnit().mask.cEquipment.faith;
            // Allies and opponents add the shield's faith too; the shield is read without a null
            // check.
            if(CharType==Char_Types.CT_ALLY || CharType==Char_Types.CT_OPPONENT) {
                faith += GetUnit().shield.cBaseEquipment.faith;
            }
            
			// Faith mods from fate effects only count when the hit does not kill. Faith is floored
			// at 0 after each one.
			if(!bKillDamage) {
	            for(int i=0;i<activeSkillBehaviours.Count;i++) {
	                ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
	                if(asb.skillBehaviour==SkillBehaviour.SB_AOE_DEC_FATE) {
	                    string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
	                    
	                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
	                    
	                    faith = faith + percent;
	                    if(faith<0) {
	                        faith = 0.0f;
	                    }
	                }
	                
	                if(asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_FATE) {
	                    string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
	                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
	                    
	                    faith = faith + percent;
	                    if(faith<0) {
	                        faith = 0.0f;
	                    }
	                }
	            }
			}
            
            updatedGaugePoint = updatedGaugePoint + 244.0f*(faith*0.01f);
            
            if(CharType==Char_Types.CT_ALLY) {
                managerBattle.GetComponent<Manager_Gauge>().AddToGauge(updatedGaugePoint);
            }
            if(CharType==Char_Types.CA_ENEMY) {
                managerBattle.GetComponent<Manager_Gauge>().AddToGauge_PvP(updatedGaugePoint);
            }
        }
        
        // A killing blow drops the weapon glow material and clears the roll, so the effect does
        // not carry to the next attack.
        if(bKillDamage) {
            if(bWeaponSkillRolled) {
                Material[] mats = new Material[1];
                mats[0] = weaponObject.renderer.materials[0];
                weaponObject.renderer.materials = mats;
                bWeaponSkillRolled = false;
            }
        }
        
        GameObject[] masters = null;
        
        if(CharType==Char_Types.CA_ENEMY) {
            masters = GameObject.FindGameObjectsWithTag("Ally");
        }
        else {
            masters = GameObject.FindGameObjectsWithTag("Enemy");
        }                
        
        // Every unit on the defending side that holds sacrifice takes its share of the damage, and
        // the main target keeps the rest. For example, 100 damage and a 30 sacrifice leave 70 for
        // the target and 30 for the holder.
        foreach(GameObject master in masters) {
            Char ch= master.GetComponent<Char>();
            
            foreach(ActiveSkillBehaviour asb in ch.activeSkillBehaviours) {
                if(asb.skillBehaviour==SkillBehaviour.SB_SACRIFICE) {
                    string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
					float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
				    float damage = updatedDamage * (percent*0.01f);
                    updatedDamage = updatedDamage - damage;
                    ch.TakeDamage(this.gameObject, damage);
                }                    
            }
        }
        
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];

            if(asb.skillBehaviour==SkillBehaviour.SB_REFLECT) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                // An attacker holding a reflect cast by someone else sends back the parameter's
                // share of the last damage it took, instead of its own damage.
                if(asb.caster!=this.gameObject) {
                    updatedDamage = lastDamageTaken * (percent*0.01f);
                }
            }            
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_VAMPIRIC) {
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, "Medium", asb.skillLevel);
                
                HealSelf(percent);
            }            
        }
        
        // Only the first infection the attacker holds can spread, with one chance roll. The new
        // copy names this attacker as caster.
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_INFECTION_ATK) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
                
                int nofTurns = managerBattle.player.localizationManager.GetSkillBehaviourNofTurns(asb.skillEquipmentType, SkillBehaviour.SB_INFECTION_ATK, elementalStatus, asb.skillLevel);
                float chance = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_INFECTION_ATK, elementalStatus, asb.skillLevel);
                
                int random = UnityEngine.Random.Range(0,101);
                if(random<chance) {
                
                    ActiveSkillBehaviour asb2 = new ActiveSkillBehaviour();
                    asb2.init(asb.skillEquipmentType, SkillBehaviour.SB_INFECTION_ATK, nofTurns, asb.skillLevel, gameObject, enemy, asb.equipmentType, elementalStatus);
                    chr.AddToActiveSkillBehaviours(asb2);
                
                    string statusSpriteName = managerBattle.player.localizationManager.GetSkillBehaviorStatusSprite(SkillBehaviour.SB_INFECTION_ATK.ToString());
                    AddStatusIcon(enemy, statusSpriteName);
                }
                break;
            }
        }
        
        // Reflective
        for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_REFLECT && bKillDamage==false && enemy!=gameObject && bReflectAttacking==false && nofAttacks==1 && chr.bReflectAttacking==false && chr.bReflectCasted==false) {
                bAttackingToReflectEnemy=true;
                chr.enemy = gameObject;
                chr.bReflectAttacking=true;
                if(chr.bRanged==false && bRanged==false) {
                    chr.StartCoroutine("StartHit", 0.0f);
                }
                if(chr.bRanged==false && bRanged==true) {
                    chr.Attack(this.gameObject, false);
                }
            }
        }
        
        // Vampiric mind heals the target by the parameter's percent. It sets the damage to -1,
        // which TakeDamage ignores.
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_VAMPIRIC_MIND) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, asb.skillBehaviour, elementalStatus, asb.skillLevel);
                
                enemy.GetComponent<Char>().HealSelf(percent);
                updatedDamage =-1;
            }
        }

        
        
        // Gauge skills fire the mask's attack-type behaviours. Normal hits fire the weapon's,
        // which only act after a successful roll, and then the glow is cleared.
        if(bGaugeSkill_Used==true) {
            CheckBehavioursAndActivate(BehaviourAttackType.BAT_ATTACK, enemy, EquipmentType.ET_MASK, ref updatedDamage);
        }
        else {
            CheckBehavioursAndActivate(BehaviourAttackType.BAT_ATTACK, enemy, EquipmentType.ET_WEAPON, ref updatedDamage);
            if(bWeaponSkillRolled) {
                Material[] mats = new Material[1];
                mats[0] = weaponObject.renderer.materials[0];
                weaponObject.renderer.materials = mats;
                bWeaponSkillRolled = false;
            }
        }
    }

    /// <summary>
    /// Adds percent of this unit's capacity to health, clamped at capacity. It updates the label,
    /// bar and a green "+N" pop-up. The pop-up shows the requested amount even when clamping cut
    /// it. For example, 20% of 500 at 450 health shows "+100" but only adds 50. It always returns
    /// false.
    /// </summary>
    public bool HealSelf(float percent) {
        float percentageValue = this.HP_Capacity*percent * (0.01f);
        this.unit.mask.cEquipment.health += percentageValue;
        if(this.unit.mask.cEquipment.health > this.HP_Capacity) {
            this.unit.mask.cEquipment.health = this.HP_Capacity;
        }
        
        int integerPart = (int)Mathf.Round(this.unit.mask.cEquipment.health);
        int integerPart2 = (int)Mathf.Round(this.HP_Capacity);
        this.HealthBar.transform.FindChild("Label").GetComponent<UILabel>().text = integerPart + "/" + integerPart2;
        Vector3 popText_Position = transform.position;
        popText_Position.y += 1.5f;
        GameObject go = NGUITools.AddChild(this.UIRoot, (GameObject)Resources.Load("Prefabs/LabelDamage"));
        NGUIMath.OverlayPosition(go.transform, popText_Position, Camera.main, UICamera.mainCamera);
        // Colour components are given as hex over 255; green is full.
        go.GetComponent<UILabel>().color = new Color((float)0xBA/(float)0xFF, 1.0f, 0);
        go.GetComponent<UILabel>().text = "+" + ((int)percentageValue).ToString();
        go.transform.localScale = new Vector3(1,1,1);
        // The pop-up floats from 50 to 170 units above its overlay position.
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.enabled = false; 
        tp.from = go.transform.localPosition + new Vector3(0,50,0);
        tp.to = go.transform.localPosition + new Vector3(0,170,0);
        tp.ResetToBeginning();
        tp.enabled = true;
        
        // change local scale
        float updatedScaleX = this.HealthBarScaleX * (this.unit.mask.cEquipment.health / this.HP_Capacity);
        this.HealthBar.transform.FindChild("Sprite").GetComponent<UISprite>().width = (int) updatedScaleX;
        
        TweenWidth tw = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<TweenWidth>();
        tw.enabled = false;
        tw.from = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().width;
        tw.to = (int)updatedScaleX;
        tw.ResetToBeginning();
        tw.enabled = true;
        
        return false;
    }
    
    /// <summary>
    /// Sets health to value, clamped to 0..capacity, and pops up the difference from the old
    /// health. The difference is taken before clamping. A gain gets a "+" and the green colour; a
    /// loss or no change shows the plain signed number. It always returns false.
    /// </summary>
    public bool HealSet(float value) {
        float valueDifference = value - unit.mask.cEquipment.health;
        
        float fullHealth = value;
        
        this.unit.mask.cEquipment.health = fullHealth;
        
        bool bPositive=true;
        if(valueDifference>0) {
            bPositive=true;
        }
        else {
            bPositive=false;
        }
        
        if(this.unit.mask.cEquipment.health > this.HP_Capacity) {
            this.unit.mask.cEquipment.health = this.HP_Capacity;
        }
        if(this.unit.mask.cEquipment.health < 0.000001f) {
            this.unit.mask.cEquipment.health = 0.0f;
        }
        
        int integerPart = (int)Mathf.Round(this.unit.mask.cEquipment.health);
        int integerPart2 = (int)Mathf.Round(this.HP_Capacity);
        this.HealthBar.transform.FindChild("Label").GetComponent<UILabel>().text = integerPart + "/" + integerPart2;
        Vector3 popText_Position = transform.position;
        popText_Position.y += 1.5f;
        GameObject go = NGUITools.AddChild(this.UIRoot, (GameObject)Resources.Load("Prefabs/LabelDamage"));
        NGUIMath.OverlayPosition(go.transform, popText_Position, Camera.main, UICamera.mainCamera);
        if(bPositive==true) {
            go.GetComponent<UILabel>().color = new Color((float)0xBA/(float)0xFF, 1.0f, 0);
            go.GetComponent<UILabel>().text = "+" + ((int)valueDifference).ToString();
        }
        else {
            go.GetComponent<UILabel>().text = ((int)valueDifference).ToString();
        }
        go.transform.localScale = new Vector3(1,1,1);
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.enabled = false; 
        tp.from = go.transform.localPosition + new Vector3(0,50,0);
        tp.to = go.transform.localPosition + new Vector3(0,170,0);
        tp.ResetToBeginning();
        tp.enabled = true;
        
        // change local scale
        float updatedScaleX = this.HealthBarScaleX * (this.unit.mask.cEquipment.health / this.HP_Capacity);
        this.HealthBar.transform.FindChild("Sprite").GetComponent<UISprite>().width = (int) updatedScaleX;
        
        TweenWidth tw = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<TweenWidth>();
        tw.enabled = false;
        tw.from = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().width;
        tw.to = (int)updatedScaleX;
        tw.ResetToBeginning();
        tw.enabled = true;
        
        
        return false;
    }
    /// <summary>
    /// Applies damage to this unit. Negative damage, such as vampiric mind's -1, is ignored. It
    /// fills this side's gauge first, subtracts health, plays the hit sound, handles death cleanup
    /// and revive, and shows the pop-up. It never calls Die; callers such as StartHit check the
    /// health afterwards. It always returns false.
    /// </summary>
    public virtual bool TakeDamage(GameObject enemy, float updatedDamage) {
        if(updatedDamage<0){
            return false;
        }
        
        UpdateGaugePoints(updatedDamage);
        
        Char chr = enemy.GetComponent<Char>();
        
        this.unit.mask.cEquipment.health -= updatedDamage;
        
        float ceilIntegerHealth = Mathf.Ceil(this.unit.mask.cEquipment.health);
        
        // Sound follows the attacker: a gauge skill plays the skill hit plus its element sound,
        // and normal hits play a sound chosen by this unit's race or enemy class.
        if(chr.bGaugeSkill_Used==true) {
            managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_05_SkillHitLv1.akb");
            if(chr.GetUnit().mask.cBaseEquipment.element==(int)ElementType.ET_FIRE) {
                managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_11_FireLv1.akb");
            }
            if(chr.GetUnit().mask.cBaseEquipment.element==(int)ElementType.ET_STONE) {
                managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_14_StoneLv1.akb");
            }
            if(chr.GetUnit().mask.cBaseEquipment.element==(int)ElementType.ET_LIFE) {
                managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_17_LifeLv1.akb");
            }
            if(chr.GetUnit().mask.cBaseEquipment.element==(int)ElementType.ET_WATER) {
                managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_20_WaterLv1.akb");
            }
        }
        else {
            if(CharType==Char_Types.CT_ALLY) {
                if(unit.cUnit.race==(int)RaceType.RT_DWARF) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_27_Dmg_BigShld.akb");
                }
                if(unit.cUnit.race==(int)RaceType.RT_HUMAN) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_28_Dmg_RondShld.akb");
                }
                if(unit.cUnit.race==(int)RaceType.RT_ELF) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_29_Dmg_Dagg.akb");
                }
            }            
            if(CharType==Char_Types.CA_ENEMY) {
                // An enemy unit is cast to Enemy to read its class, so every CA_ENEMY unit must
                // hold an Enemy.
                Enemy enemy_ = (Enemy) GetUnit();
                if(enemy_.enemyClassType==EnemyClassType.ECT_T2_1_Axe_BigShield ||
                    enemy_.enemyClassType==EnemyClassType.ECT_T2_2_Axe_BigShield) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_27_Dmg_BigShld.akb");
                }
                if(enemy_.enemyClassType==EnemyClassType.ECT_T2_1_Sword_RoundShield ||
                    enemy_.enemyClassType==EnemyClassType.ECT_T2_2_Sword_RoundShield) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_28_Dmg_RondShld.akb");
                }
                if(enemy_.enemyClassType==EnemyClassType.ECT_T2_1_Dagger_Dagger ||
                    enemy_.enemyClassType==EnemyClassType.ECT_T2_2_Dagger_Dagger) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_29_Dmg_Dagg.akb");
                }
                if(enemy_.enemyClassType==EnemyClassType.ECT_T2_1_Bow_Gauntlet ||
                    enemy_.enemyClassType==EnemyClassType.ECT_T2_2_Bow_Gauntlet) {
                    managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_29_Dmg_Dagg.akb");
                }
            }
        }
        // At zero health, links are cut before anything else. Tweens stop, holders lose effects
        // this unit cast, and casters lose the entries for effects this unit held. Matches are
        // collected first, because the lists cannot change while a foreach walks them.
        if(this.unit.mask.cEquipment.health < 0.0001f) {
            TweenPosition tP = GetComponent<TweenPosition>();
            if(tP != null) {
                tP.enabled = false;
            }
            ArrayList removeLater = new ArrayList();
            foreach(ActiveSkillBehaviour asb in activeSkillBehaviours) { 
                if(asb.caster==null) {
                    continue;
                }
                Char charEffect=asb.caster.GetComponent<Char>();
                ArrayList tempSkAl = charEffect.castedSkillBehaviours;
                foreach(ActiveSkillBehaviour tempSkill in tempSkAl) {
                    if(tempSkill==asb) {
                        removeLater.Add(tempSkill);
                    }
                }
            }

            foreach(ActiveSkillBehaviour castedSkill in castedSkillBehaviours) {
                ArrayList targetSkills=castedSkill.target.GetComponent<Char>().activeSkillBehaviours;
                ArrayList removeLater2 = new ArrayList();
                foreach(ActiveSkillBehaviour tempSkill2 in targetSkills) {
                    if(tempSkill2.caster==this.gameObject) {
                        removeLater2.Add(tempSkill2);
                    }
                }
                foreach(ActiveSkillBehaviour tempSkill2 in removeLater2) {
                    targetSkills.Remove((object)tempSkill2);
                }
            }
            
            foreach(ActiveSkillBehaviour asb in activeSkillBehaviours) {
                if(asb.caster==null) {
                    continue;
                }
                Char charEffect=asb.caster.GetComponent<Char>();
                ArrayList tempSkAl = charEffect.castedSkillBehaviours;
                
                foreach(ActiveSkillBehaviour tempSkill in removeLater) {
                    tempSkAl.Remove((object)tempSkill);
                }
            }

            // A held revive brings the unit back: health is set to 0 and then healed by the revive
            // percent, and the revive is used up. The method returns before the damage pop-up,
            // since HealSelf already updated the label and bar.
            ArrayList killSkills = new ArrayList();
            for(int i=0;i<activeSkillBehaviours.Count;i++) {
                ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
                if(asb.skillBehaviour==SkillBehaviour.SB_REVIVE) {
                    string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                    
                    float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_REVIVE, elementalStatus, asb.skillLevel);
                    unit.mask.cEquipment.health = 0.0f;
                    HealSelf(percent);
                    killSkills.Add((object)asb);
                }
            }
            if(killSkills.Count>0) {
                foreach(ActiveSkillBehaviour ki in killSkills) {
                    RemoveActiveSkillBehaviour(ki);
                }
                killSkills.Clear();
                
                return false;
            }
        }
        
        
        if(this.unit.mask.cEquipment.health < 0.0f) {
            this.unit.mask.cEquipment.health = 0.0f;
        }
        
        Vector3 popText_Position = transform.position;
        popText_Position.y += 2.0f;

        GameObject go = NGUITools.AddChild(this.UIRoot, (GameObject)Resources.Load("Prefabs/LabelDamage"));
        NGUIMath.OverlayPosition(go.transform, popText_Position, Camera.main, UICamera.mainCamera);
        
        // The pop-up shows the whole-number damage. An attacker crit doubles its scale and adds
        // "!", and the attacker's crit label is cleared afterwards.
        go.GetComponent<UILabel>().text = "-" + ((int)updatedDamage).ToString();
        if(chr.bCriticalHit_Label==false) {
            go.transform.localScale = new Vector3(1,1,1);
        }
        else {
            go.transform.localScale = new Vector3(2,2,2);
            go.GetComponent<UILabel>().text += "!";
        }
        
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.enabled = false; 
        tp.from = go.transform.localPosition + new Vector3(0,50,0);
        tp.to = go.transform.localPosition + new Vector3(0,170,0);
        tp.ResetToBeginning();
        tp.enabled = true;
        
        UpdateHealthBar();
        
        chr.bCriticalHit_Label = false;
        // Kept for a reflect effect on this unit, which turns a share of it into its next outgoing
        // damage.
        lastDamageTaken=updatedDamage;
        
        return false;
    }
    /// <summary>
    /// Redraws the label and bar from current health. Ceil makes a unit with 0.3 health show
    /// "1/500" instead of 0. The white sprite tweens from its current width to the new one, so the
    /// lost part trails behind.
    /// </summary>
    private void UpdateHealthBar() {
        int integerPart = (int) Mathf.Ceil(unit.mask.cEquipment.health);
        int integerPart2 = (int) Mathf.Round(HP_Capacity);

        this.HealthBar.transform.FindChild("Label").GetComponent<UILabel>().text = integerPart + "/" + integerPart2;

        float updatedScaleX = HealthBarScaleX*(unit.mask.cEquipment.health / HP_Capacity);
    
        this.HealthBar.transform.FindChild("Sprite").GetComponent<UISprite>().width = (int) updatedScaleX;
        
        TweenWidth tw = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<TweenWidth>();
        tw.enabled = false;
        tw.from = this.HealthBar.transform.FindChild("SpriteWhite").GetComponent<UISprite>().width;
        tw.to = (int) updatedScaleX;
        tw.ResetToBeginning();
        tw.enabled = true;
    }

    /// <summary>
    /// Records the target on both sides and rolls the weapon effect for normal attacks. This
    /// version starts no movement.
    /// </summary>
    public virtual void Attack(GameObject enemy, bool bAttackbyUser) {
        enemy.GetComponent<Char>().enemyAttacked = gameObject;
        
        this.bAttackbyUser = bAttackbyUser;
        this.enemy = enemy;
        
        if(bGaugeSkill_Used==false) {
            TryWeaponEffect();
        }
    }
    
    /// <summary>
    /// Ends an ally's action. Each early return leaves the turn with someone else: group-attack
    /// helpers and reflect strikers return silently, and a counter-attack is started instead of
    /// advancing. Only the final line hands this unit's turn to Interpreter_Battle.
    /// </summary>
    public virtual void Ally_Returned() {
        bReflectCasted=false;
        if(bAmbushAttack) {
            bAmbushAttack=false;
            return;
        }
        if(enemy!=null) {
            if(bReflectAttacking) {
                bReflectAttacking=false;
                return;
            }
            // If the target holds counter and is still alive, it attacks back, and its own return
            // continues the flow.
            Char chr = enemy.GetComponent<Char>();
            for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
                ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
                if(asb.skillBehaviour==SkillBehaviour.SB_COUNTER) {
                    if(enemy.GetComponent<Char>().GetUnit().mask.cEquipment.health > 0.000001f) { 
                        enemy.GetComponent<Char>().Attack(this.gameObject, false);
                    }
                    return;
                }
            }
        }
        // A unit holding counter that is not the interpreter's current unit is finishing a
        // counter-attack. The return is reported for the other side, naming the unit it countered.
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_COUNTER) {
                GameObject unit = managerBattle.GetComponent<Interpreter_Battle>().GetCurrentUnit();
                if(unit!=gameObject) {
                    if(CharType==Char_Types.CT_ALLY) {
                        managerBattle.GetComponent<Interpreter_Battle>().Enemy_Returned(enemy);
                    }
                    else {
                        managerBattle.GetComponent<Interpreter_Battle>().Ally_Returned(enemy);
                    }
                    return;
                }
            }
            // A cursed ally turns the gauge back on once its action ends.
            if(asb.skillBehaviour==SkillBehaviour.SB_CURSE) {
                if(CharType==Char_Types.CT_ALLY) {
                    managerBattle.EnableGauge(true);
                }
            }
        }
        if(enemy!=null) {
            Char chr = enemy.GetComponent<Char>();
            // If this unit hit a reflecting target that is ranged, that target fires back now,
            // after the attacker is home.
            if(bAttackingToReflectEnemy && chr.bRanged) {
                chr.enemy = gameObject;
                chr.Attack(gameObject, false);
                chr.bReflectAttacking=true;
            }
        }
        bAttackingToReflectEnemy=false;
        managerBattle.GetComponent<Interpreter_Battle>().Ally_Returned(gameObject);
    }

    /// <summary>
    /// Enemy-side version of Ally_Returned. Here the checks for this unit's own counter and curse
    /// run only when it has a target.
    /// </summary>
    public virtual void Enemy_Returned() {
        bReflectCasted=false;
        if(bAmbushAttack) {
            bAmbushAttack=false;
            return;
        }
        if(enemy!=null) {
            if(bReflectAttacking) {
                bReflectAttacking=false;
                return;
            }
            Char chr = enemy.GetComponent<Char>();
            for(int i=0;i<chr.activeSkillBehaviours.Count;i++) {
                ActiveSkillBehaviour asb=(ActiveSkillBehaviour)chr.activeSkillBehaviours[i];
                if(asb.skillBehaviour==SkillBehaviour.SB_COUNTER) {
                    if(enemy.GetComponent<Char>().GetUnit().mask.cEquipment.health > 0.000001f) { 
                        enemy.GetComponent<Char>().Attack(this.gameObject, false);
                    }
                    return;
                }
            }
            for(int i=0;i<activeSkillBehaviours.Count;i++) {
                ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
                if(asb.skillBehaviour==SkillBehaviour.SB_COUNTER) {
                    GameObject unit = managerBattle.GetComponent<Interpreter_Battle>().GetCurrentUnit();
                    if(unit!=gameObject) {
                        if(CharType==Char_Types.CT_ALLY) {
                            managerBattle.GetComponent<Interpreter_Battle>().Enemy_Returned(enemy);
                        }
                        else {
                            managerBattle.GetComponent<Interpreter_Battle>().Ally_Returned(enemy);
                        }
                        return;
                    }
                }
                if(asb.skillBehaviour==SkillBehaviour.SB_CURSE) {
                    if(CharType==Char_Types.CT_ALLY) {
                        managerBattle.EnableGauge(true);
                    }
                }
            }
        }
        if(enemy!=null) {
            Char chr = enemy.GetComponent<Char>();
            if(bAttackingToReflectEnemy && chr.bRanged) {
                chr.enemy = gameObject;
                chr.Attack(gameObject, false);
                chr.bReflectAttacking=true;
            }
        }
        bAttackingToReflectEnemy=false;
        managerBattle.GetComponent<Interpreter_Battle>().Enemy_Returned(gameObject);
    }
    
    public virtual void MakeAttack() {

    }
    
    /// <summary>
    /// Applies held effects at the start of this unit's turn and counts down the ones it cast.
    /// Returns false when the unit cannot act: it died from damage over time or it is stunned.
    /// Returns true when it may act. An effect lasts for a number of the caster's turns, not the
    /// holder's.
    /// </summary>
    public bool UpdateActiveBehaviours() {
        bCurseApplied=false;
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            // Damage over time costs the parameter's percent of this unit's capacity each turn. A
            // death here schedules the return after 1.2 s and skips the countdown below.
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_DOT_HP) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CA_ENEMY);

                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_AOE_DOT_HP, elementalStatus, asb.skillLevel);
                float dotTakeDamageOverTime = this.HP_Capacity * (percent*0.01f);
                
                TakeDamage(asb.GetCaster(), dotTakeDamageOverTime);
                
                if(this.GetUnit().mask.cEquipment.health < 0.0001f) {
                    if(CharType==Char_Types.CT_ALLY) {
                        StartCoroutine("AllyReturnCoroutine", 1.2f);
                    }
                    if(CharType==Char_Types.CA_ENEMY) {
                        StartCoroutine("EnemyReturnCoroutine", 1.2f);
                    }
                    return false;
                }
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_CURSE) {
                bCurseApplied=true;
                if(CharType==Char_Types.CT_ALLY) {
                    managerBattle.EnableGauge(false);
                }
            }
            
            // Renew may add a turn back to itself and to every damage reduction this unit holds.
            if(asb.skillBehaviour==SkillBehaviour.SB_RENEW_SKILL) {
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_RENEW_SKILL, elementalStatus, asb.skillLevel);
                
                int random = UnityEngine.Random.Range(0,101);
                if(random<percent) {
                    asb.IncrementTurn();
                    for(int j=0;j<activeSkillBehaviours.Count;j++) {
                        ActiveSkillBehaviour asb2=(ActiveSkillBehaviour)activeSkillBehaviours[j];
                        if(asb2.skillBehaviour==SkillBehaviour.SB_DMG_REDUCTION) {
                            asb2.IncrementTurn();
                        }
                    }
                }
            }
            
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_HEAL_OVER_TIME) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_AOE_HEAL_OVER_TIME, elementalStatus, asb.skillLevel);
                foreach(GameObject go in units) {
                    Char char_ = go.GetComponent<Char>();
                    char_.HealSelf(percent);
                }
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE) {
                GameObject[] units = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                GameObject[] units2 = null;
                if(CharType==Char_Types.CT_ALLY) {
                    units2 = GameObject.FindGameObjectsWithTag("Enemy");
                }
                else {
                    units2 = GameObject.FindGameObjectsWithTag("Ally");
                }
                string elementalStatus = getElementalAdvantage(asb.caster, asb.target, Char_Types.CT_ALLY);
                float percent = managerBattle.player.localizationManager.GetSkillBehaviourParameter(asb.skillEquipmentType, SkillBehaviour.SB_AOE_HEAL_OVER_TIME_DAMAGE, elementalStatus, asb.skillLevel);
                foreach(GameObject go in units) {
                    Char char_ = go.GetComponent<Char>();
                    char_.HealSelf(percent);
                }
                
                foreach(GameObject go in units2) {
                    Char char_ = go.GetComponent<Char>();
                    float hpDamage = char_.HP_Capacity * percent*0.01f;
                    char_.TakeDamage(gameObject, hpDamage);
                }
            }
        }
        
        ArrayList removeList = new ArrayList();
        for(int i=0;i<castedSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)castedSkillBehaviours[i];
            // Shield-sourced effects never count down, so they last until something removes them.
            if(asb.equipmentType!=EquipmentType.ET_SHIELD) {
                asb.DecrementTurn();
            }
            int val = asb.GetTurnCounter();
            
            // On expiry, speed effects reset the holder to its mask speed. Total-health buffs give
            // back their capacity and remove the same health, with a holder pushed below 0 kept at
            // 1. The entry is then removed from both lists.
            if(val==0) {
                if(asb.skillBehaviour==SkillBehaviour.SB_INC_SPEED || asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_SPEED || asb.skillBehaviour==SkillBehaviour.SB_DEC_SPEED) {
                    float speed = asb.target.GetComponent<Char>().GetUnit().mask.cEquipment.speed;
                    managerBattle.GetComponent<Interpreter_Battle>().UpdateCharacterSpeed(asb.target, speed);
                    asb.target.GetComponent<Char>().SpeedRatio = 0.0f;
                }

                if(asb.skillBehaviour==SkillBehaviour.SB_INC_TOTAL_HP || asb.skillBehaviour==SkillBehaviour.SB_AOE_INC_TOTAL_HP) {
                    Char chrChr = asb.target.GetComponent<Char>();
                    Unit unitUnit=chrChr.GetUnit();
                    
                    float difference = chrChr.HP_Capacity  - chrChr.HP_CapacityBuf;
                    chrChr.HP_Capacity = chrChr.HP_CapacityBuf;
                    unitUnit.mask.cEquipment.health-= difference;
                    if(unitUnit.mask.cEquipment.health<0) {
                        unitUnit.mask.cEquipment.health=1.0f;
                    }
                    chrChr.UpdateHealthBar();
                }
                
                removeList.Add((object)asb);
            }
        }
        foreach(ActiveSkillBehaviour asb in removeList) {
            RemoveCastedSkillBehaviour(asb);
        }
        removeList.Clear();
        
        // A stun makes the unit unselectable and returns its turn at once, without acting.
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_STUN || asb.skillBehaviour==SkillBehaviour.SB_AOE_STUN) {
                SetSelectable(false);
                if(CharType==Char_Types.CT_ALLY) {
                    Ally_Returned();
                }
                else {
                    Enemy_Returned();
                }
                return false;
            }
        }
        
        return true;
    }
    /// <summary>
    /// Sets the gauge button for the interpreter's current unit by its rarity. A unit taunted by
    /// another, or infected, is forced into a plain attack before any behaviour updates. Otherwise
    /// it updates its behaviours.
    /// </summary>
    public void PlayersTurn() {
        Interpreter_Battle ib = managerBattle.GetComponent<Interpreter_Battle>();
        GameObject unit = ib.GetCurrentUnit();
        int rarity = unit.GetComponent<Char>().GetUnit().mask.cBaseEquipment.rarity;
        bool b = managerBattle.GetComponent<Manager_Gauge>().isSkillAvailable(rarity);
        if(b) {
            ib.EnableGauge(true);
        }
        else {
            ib.EnableGauge(false);
        }
        
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb = (ActiveSkillBehaviour) activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_TAUNT) {
                if(asb.caster!=this.gameObject) {
                    MakeAttack();
                    return;
                }
            }
            if(asb.skillBehaviour==SkillBehaviour.SB_INFECTION_ATK) {
                MakeAttack();
                return;
            }
        }
        bool attackCalled = UpdateActiveBehaviours();
    }
    
    /// <summary>
    /// Chooses this unit's action. Held effects are updated first and may end the turn. Infection
    /// forces a plain attack. Then the gauge skill is used only when it is ready, the unit is not
    /// cursed or taunted, is alive, and the heal or damage-reduction checks allow it; otherwise the
    /// unit attacks normally while alive.
    /// </summary>
    public virtual void StartAction() {
        bool bCon = UpdateActiveBehaviours();
        
        if(bCon==false) {
            return;
        }

        bool bGaugeSkill_Ready = false;
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_INFECTION_ATK) {
                MakeAttack();
                managerBattle.GetComponent<Interpreter_Battle>().EnableGauge(false);
                return;
            }
        }
        
        // Readiness is checked against the mask's rarity: allies on the main gauge, opponents and
        // enemies on the PvP gauge. Enemies never use it in the first tutorial battle.
        int rarity = GetUnit().mask.cBaseEquipment.rarity;
        if(CharType==Char_Types.CT_ALLY) {
            bGaugeSkill_Ready = managerBattle.GetComponent<Manager_Gauge>().isSkillAvailable(rarity);
        }
        if(CharType==Char_Types.CT_OPPONENT) {
            bGaugeSkill_Ready = managerBattle.GetComponent<Manager_Gauge>().isSkillAvailable_PVP(rarity);
        }
        if(CharType==Char_Types.CA_ENEMY) {
            bGaugeSkill_Ready = managerBattle.GetComponent<Manager_Gauge>().isSkillAvailable_PVP(rarity);
            if(managerBattle.player.tutorialManager.bTutorial1_Battle) {
                bGaugeSkill_Ready = false;
            }
        }

        bool bHealthAvailable=true;
        if(GetUnit().mask.cEquipment.health < 0.000001f) {
            bHealthAvailable=false;
        }
        
        bool bTaunted = false;
        for(int i=0;i<activeSkillBehaviours.Count;i++) {
            ActiveSkillBehaviour asb=(ActiveSkillBehaviour)activeSkillBehaviours[i];
            if(asb.skillBehaviour==SkillBehaviour.SB_TAUNT) {
                if(asb.caster!=this.gameObject) {
                    bTaunted=true;
                }
            }
        }

        bool bForceAction = true;
        BehaviourAttackType bat = BehaviourAttackType.BAT_STAND;
        EquipmentType equipmentType = EquipmentType.ET_MASK;
        
        string subTypeStr = skillMaskType.ToString();
        
        if(equipmentType == EquipmentType.ET_WEAPON) {
            subTypeStr = skillWeaponType.ToString();
        }
        if(equipmentType == EquipmentType.ET_SHIELD) {
            subTypeStr = skillShieldType.ToString();
        }
        
        int skillLevel = unit.mask.cEquipment.skillLevel;
        if(equipmentType == EquipmentType.ET_WEAPON) {
            skillLevel = 1;
        }
        if(equipmentType == EquipmentType.ET_SHIELD) {
            skillLevel = 1;
        }
        
        // With no mask skill set, the action ends here without attacking.
        if(subTypeStr=="0") {
            return;
        }
        
        if(equipmentType == EquipmentType.ET_WEAPON) {
            if(bWeaponSkillRolled == false) {
                return;
            }
        }
        
        // An enemy with a stand-type damage-reduction skill only uses it when it is worth it. With
        // several enemies, one without a reduction must be missing more than 50% health. A lone
        // enemy must be below 25%.
        bool bAvailableHpReduction = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, skillLevel));
        if(bAvailableHpReduction) {
            BehaviourAttackType batDmgReduction = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_DMG_REDUCTION, skillLevel);
            
            if(batDmgReduction==bat) {
                if(CharType==Char_Types.CA_ENEMY) {
                
							GameObject[] enemyArray=GameObject.FindGameObjectsWithTag("Enemy");
							if(enemyArray.Length>1) {
								Char selectedChr = null;
								float hpRatioMin = 101.0f;
								GameObject go2=null;
								foreach(GameObject go in enemyArray) {
									Char chr=go.GetComponent<Char>();
									float currentHealth = chr.GetUnit().mask.cEquipment.health;
									float hpRatio = (currentHealth/chr.HP_Capacity)*100.0f;

									bool bEffectFound=false;
									foreach(ActiveSkillBehaviour asb in chr.activeSkillBehaviours) {
										if(asb.skillBehaviour==SkillBehaviour.SB_DMG_REDUCTION) {
											bEffectFound=true;
											break;
										}
									}
									if(bEffectFound==true) {
										continue;
									}

									if(hpRatio<hpRatioMin && ((100.0f-((currentHealth/chr.HP_Capacity)*100.0f))>50.0f)) {
										hpRatioMin = hpRatio;
										selectedChr=chr;
										go2=go;
									}
								}
						
								if(selectedChr==null) {
									bForceAction=false;
								}
								else {
									bForceAction=true;
								}
							}
							else {
							    if((GetUnit().mask.cEquipment.health/HP_Capacity)*100.0f < 25.0f) {
                                	bForceAction=true;
                            	}
                            	else {
                                	bForceAction=false;
                            	}
                        	}
					}
            }
        }
        
        // Heal skills gate the gauge skill the same way under auto-attack or for enemies. One unit
        // of the side must be missing more than 50%, or a lone unit must be below 25%. This result
        // replaces the damage-reduction one. For example, allies at 40% and 90% allow it, since
        // 40% misses 60.
        bool bAvailableHeal = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_HEAL, skillLevel));
        bool bAvailableHealAoe = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL, skillLevel));
        bool bAvailableHealAverage = (managerBattle.player.localizationManager.IsBehaviourAvailable(subTypeStr, SkillBehaviour.SB_AOE_HEAL_AVERAGE, skillLevel));
        
        if(bAvailableHeal || bAvailableHealAoe || bAvailableHealAverage) {
            BehaviourAttackType batInc = managerBattle.player.localizationManager.GetBehaviourAttackType(subTypeStr, SkillBehaviour.SB_HEAL, skillLevel);
            
            if(managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack || CharType==Char_Types.CA_ENEMY) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY || CharType==Char_Types.CT_OPPONENT) {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                if(CharType==Char_Types.CT_ALLY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
             
                if(units.Length>1) {
                    Char selectedChr = null;
                    float hpMin = 100000000.0f;
                    GameObject go2=null;
                    
                    foreach(GameObject go in units) {
                        string elementalStatus = getElementalAdvantage(gameObject, go, Char_Types.CT_ALLY);
                        
                        float percentHeal = 50.0f;
                        
                        Char chr=go.GetComponent<Char>();
                        float currentHealth = chr.GetUnit().mask.cEquipment.health;
                        
                        if(currentHealth<hpMin && ((100.0f-((currentHealth/chr.HP_Capacity)*100.0f))>percentHeal)) {
                            hpMin = currentHealth;
                            selectedChr=chr;
                            go2=go;
                        }
                    }
                    
                    if(selectedChr==null) {
                        bForceAction=false;
                    }
                    else {
                        bForceAction=true;
                    }
                }
                else {
                    if((GetUnit().mask.cEquipment.health/HP_Capacity)*100.0f < 25.0f) {
                        bForceAction=true;
                    }
                    else {
                        bForceAction=false;
                    }
                }
            }
        }
        
        // Spends the gauge for this side, then picks the skill target from the skill's target
        // type.
        if(bGaugeSkill_Ready && bCurseApplied==false && bTaunted==false && bHealthAvailable && bForceAction==true) {
            if(CharType==Char_Types.CT_ALLY) {
                managerBattle.GetComponent<Manager_Gauge>().useGaugeSkill(rarity);
            }
            if(CharType==Char_Types.CT_OPPONENT) {
                managerBattle.GetComponent<Manager_Gauge>().useGaugeSkill_PvP(rarity);
            }
            if(CharType==Char_Types.CA_ENEMY) {
                managerBattle.GetComponent<Manager_Gauge>().useGaugeSkill_PvP(rarity);
            }
            
            SkillTargetType stt = managerBattle.player.localizationManager.GetSkillTargetType(skillMaskType.ToString());
            
            if(stt==SkillTargetType.STT_SELF) {
                enemy = this.gameObject;
            }
            
            // Offensive skills target a random opposing unit. With none left, the previous target
            // is kept.
            if(stt==SkillTargetType.STT_ENEMY) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                
                if(units.Length>0) {
                    int index = UnityEngine.Random.Range(0,units.Length);
                    enemy = units[index];
                }
                
            }
            // Ally skills start from a random unit of the side. A heal behaviour moves to the unit
            // with the lowest absolute health. A remove-stun behaviour moves to a stunned unit,
            // the last one found in tag order.
            if(stt==SkillTargetType.STT_ALLY || stt==SkillTargetType.STT_ALLIES) {
                GameObject[] units = null;
                if(CharType==Char_Types.CA_ENEMY) {
                    units = GameObject.FindGameObjectsWithTag("Enemy");
                }
                else {
                    units = GameObject.FindGameObjectsWithTag("Ally");
                }
                
                if(units.Length>0) {
                    int index = UnityEngine.Random.Range(0,units.Length);
                    enemy = units[index];
                }
                
                int maxIndex = managerBattle.player.localizationManager.GetSkillBehaviourCount(skillMaskType.ToString());
                for(int i=0;i<maxIndex;i++) {
                    SkillBehaviour sb  = managerBattle.player.localizationManager.GetSkillBehaviour(skillMaskType.ToString(), i);
                    
                    if(sb==SkillBehaviour.SB_HEAL) {
                        float minHealth = 100000000;
                        GameObject go2 = null;
                        
                        foreach(GameObject go in units) {
                            Char chr=go.GetComponent<Char>();
                            if(chr.GetUnit().mask.cEquipment.health < minHealth) {
                                minHealth = chr.GetUnit().mask.cEquipment.health;
                                go2=go;
                            }
                        }
                        enemy = go2;
                    }
                    
                    if(sb==SkillBehaviour.SB_REMOVE_STUN) {
                        foreach(GameObject go in units) {
                            Char chr=go.GetComponent<Char>();
                            
                            foreach(ActiveSkillBehaviour asb in chr.activeSkillBehaviours) {
                                if(asb.skillBehaviour==SkillBehaviour.SB_STUN || asb.skillBehaviour==SkillBehaviour.SB_AOE_STUN) {
                                    enemy = go;
                                    break;
                                }
                            }
                            
                        }
                    }
                }
            }
            
            lastActionType=ActionType.AT_GAUGE_ATTACK;
            
            UseGaugeSkill(1, enemy);
        }
        else if(bHealthAvailable) {
            lastActionType=ActionType.AT_NORMAL_ATTACK;
            
            MakeAttack();
        }
    }
    /// <summary>
    /// For allies with a weapon skill, rolls an integer from 1 to 100 against the activate ratio.
    /// For example, a ratio of 30 succeeds on rolls 1 to 29. Success adds the manager's weapon
    /// effect material as a second material and allows weapon behaviours on this hit.
    /// </summary>
    public void TryWeaponEffect() {
        if(CharType==Char_Types.CT_ALLY) {
            if(GetUnit().weapon!=null && skillWeaponType!=SkillWeaponType.SWT_NONE) {
                float percentage = managerBattle.player.localizationManager.GetSkillBehaviourActivateRatio(skillWeaponType.ToString(), "Medium", 1);
                int random = UnityEngine.Random.Range(1,101);
                if(random<percentage) {
                    bWeaponSkillRolled=true;
                    Material[] mats = new Material[2];
                    mats[0] = weaponObject.renderer.materials[0];
                    mats[1] = managerBattle.WeaponFX_Mat;
                    weaponObject.renderer.materials = mats;
                }
            }
        }
    }
    
    /// <summary>
    /// Starts the gauge skill: sound, gauge off and activation animation. An optional group attack
    /// comes next, and then the skill runs by its attack type once the animation's length has
    /// passed.
    /// </summary>
    public virtual void UseGaugeSkill(int level, GameObject target) {
        managerBattle.player.GetSoundManager().PlaySound("Sound/Sfx/SE_04_GenSkillActv.akb");
        managerBattle.EnableGauge(false);
		animation.CrossFade("skillActivation");
		
		int m_SkillLevel = unit.mask.cEquipment.skillLevel;
		// Group attack sends the skill's parameter minus one other units of the side that are not
		// already ambushing. Each is marked bAmbushAttack, so its return does not advance the
		// turn.
		bool bGroupAttack = (managerBattle.player.localizationManager.IsBehaviourAvailable(skillMaskType.ToString(), SkillBehaviour.SB_GROUP_ATTACK, m_SkillLevel));
		if(bGroupAttack) {
			int nofUnits = (int) managerBattle.player.localizationManager.GetSkillBehaviourParameter(skillMaskType.ToString(), SkillBehaviour.SB_GROUP_ATTACK, "Medium", m_SkillLevel);
			nofUnits--;
			GameObject[] masters = null;
			if(CharType==Char_Types.CT_ALLY) {
				masters = GameObject.FindGameObjectsWithTag("Ally");
			}
			else {
				masters = GameObject.FindGameObjectsWithTag("Enemy");
			}        
			for(int i2=0;i2<nofUnits;i2++) {
				Char chr2 = null;
				foreach(GameObject go in masters) {
					Char chr = go.GetComponent<Char>();
					if(chr!=this && chr.bAmbushAttack==false) {
						chr2=chr;
						break;
					}
				}
				if(chr2!=null && target!=null) {
					chr2.Attack(target, false);
					chr2.bAmbushAttack=true;
				}
			}
		}
		
		// A stand skill applies its behaviours and then returns. A run skill only attacks. A
		// skill-then-run applies the behaviours without returning, because the attack's own return
		// ends the turn.
		SkillAttackType sat = managerBattle.player.localizationManager.GetSkillAttackType(skillMaskType.ToString());
		if(sat==SkillAttackType.SAT_STAND) {
            StartCoroutine(UseMaskSkill_STAND(animation["skillActivation"].length, target, true));
        }
		if(sat==SkillAttackType.SAT_RUN_SKILLUSE) {
			StartCoroutine("Coroutine_MakeAttack",animation["skillActivation"].length);
		}
		if(sat==SkillAttackType.SAT_SKILLUSE_RUN) {
			StartCoroutine(UseMaskSkill_STAND(animation["skillActivation"].length, target, false));
			StartCoroutine("Coroutine_MakeAttack",animation["skillActivation"].length);
		}
    }
    
    private IEnumerator Ally_Returned_Delayed(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Ally_Returned();
    }
    private IEnumerator Enemy_Returned_Delayed(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Enemy_Returned();
    }
    
    
    private IEnumerator Coroutine_MakeAttack(float waitTime) {
        
        yield return new WaitForSeconds(waitTime);
        MakeAttack();
    }   
    
    
    
    /// <summary>
    /// Plays the general receive effect on the ground under a unit and puts the status sprite icon
    /// 3 units above it. Used for instant effects such as heals and cleanses.
    /// </summary>
    private void ShowStatusEffect(GameObject enemy, string statusSpriteName) {
        if(enemy==null) {
            return;
        }

        Vector3 iVec = enemy.transform.position;
        iVec.y = 0.01f;

        GameObject go = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/Recieve/Status_General_HUMAN01_Recieve_L001"),iVec, Quaternion.identity);

        Vector3 popText_Position = enemy.transform.position;
        popText_Position.y += 3.0f;
        
        GameObject go2 = NGUITools.AddChild(this.UIRoot, (GameObject)Resources.Load("Prefabs/SkillRecieveIcon"));
        Vector3 pos = NGUIMath.OverlayPosition_LAS(go2.transform, popText_Position, Camera.main, UICamera.mainCamera);
        go2.transform.GetChild(0).GetComponent<UISprite>().spriteName = statusSpriteName;
        go2.transform.localPosition = pos;
    }           
    
    /// <summary>
    /// Plays a receive effect chosen by side, race or enemy tier and rarity, and shows the status
    /// icon above the unit. It then restarts the target's icon cycle, so the new effect enters the
    /// rotation from the start.
    /// </summary>
    protected void AddStatusIcon(GameObject enemy, string statusSpriteName) {
        Char chr = enemy.GetComponent<Char>();
        
        string icon_name = string.Empty;
        int icon_val = 0;
        
        if(chr.CharType==Char_Types.CT_ALLY) {
            icon_val = chr.GetUnit().mask.cBaseEquipment.rarity;
            if(chr.GetUnit().cUnit.race==(int)RaceType.RT_DWARF) {
                icon_name = "HUMAN01";
            }
            if(chr.GetUnit().cUnit.race==(int)RaceType.RT_ELF) {
                icon_name = "ELF01";
            }
            if(chr.GetUnit().cUnit.race==(int)RaceType.RT_HUMAN) {
                icon_name = "DWARF01";
            }            
        }
        if(chr.CharType==Char_Types.CA_ENEMY) { // Enemy
            Enemy enemy_ = (Enemy) chr.GetUnit();
            icon_val = chr.GetUnit().mask.cBaseEquipment.rarity;
            
            if(enemy_.enemyType==EnemyType.ET_T2_M1 || enemy_.enemyType==EnemyType.ET_T2_M2) {
                icon_name = "Enemy_Tier2";
            }
            if(enemy_.enemyType==EnemyType.ET_T3_M1 || enemy_.enemyType==EnemyType.ET_T3_M2) {
                icon_name = "Enemy_Tier3";
            }
            if(enemy_.enemyType==EnemyType.ET_T4_M1) {
                icon_name = "Enemy_Tier4";
            }
        }
        Vector3 iVec = enemy.transform.position;
        // The prefab name ends in "L00" plus the rarity number; for example rarity 3 gives
        // "..._Recieve_L003".
        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Effects/Recieve/Status_General_" + icon_name + "_Recieve_L00" + icon_val),iVec, Quaternion.identity);
        
        Vector3 popText_Position = enemy.transform.position;
        popText_Position.y += 3.0f;
        
        GameObject go2 = NGUITools.AddChild(this.UIRoot, (GameObject)Resources.Load("Prefabs/SkillRecieveIcon"));
        Vector3 pos = NGUIMath.OverlayPosition_LAS(go2.transform, popText_Position, Camera.main, UICamera.mainCamera);
        go2.transform.GetChild(0).GetComponent<UISprite>().spriteName = statusSpriteName;
        go2.transform.localPosition = pos;
        enemy.GetComponent<Char>().StopCoroutine("UpdateActiveSkillIcons");
        enemy.GetComponent<Char>().StartCoroutine("UpdateActiveSkillIcons", 0.5f);
    }

    /// <summary>
    /// Chooses the slot for an attacker at pos, accepting a slot that is free or already held by
    /// this same attacker. The side slots come first: the nearer of 1 and 4, then the other one
    /// when the nearer is held by someone else. After that, the nearest allowed slot of all six is
    /// taken. Returns -1 when every slot is held by others.
    /// </summary>
    public int GetNeareastPointIndex(Vector3 pos, uint enemyID) {
        float minValue=float.MaxValue;
        int index = -1;
        
        float distToMiddle = Vector3.Distance(attackPositions[1], pos);
        float distToMiddle2 = Vector3.Distance(attackPositions[4], pos);
        
        if(distToMiddle<distToMiddle2) {
            if(attackPoints[1]==0 || attackPoints[1]==enemyID) {
                index = 1;
                return index;
            }
        }
        if(distToMiddle2<distToMiddle) {
            if(attackPoints[4]==0 || attackPoints[4]==enemyID) {
                index = 4;
                return index;
            }
        }
        // Reached when the nearer side slot was taken, or when both are equally far. A side slot
        // still free is used.
        if(attackPoints[1]>0 && attackPoints[4]==0) {
            index = 4;
            return index;
        }
        if(attackPoints[4]>0 && attackPoints[1]==0) {
            index = 1;
            return index;
        }
        
        for(int i=0;i<attackPositions.Length;i++) {
            float dist = Vector3.Distance(attackPositions[i], pos);
            if(dist<minValue) {
                if(attackPoints[i]==0 || attackPoints[i]==enemyID) {
                    minValue=dist;
                    index = i;
                }
            }
        }
        
        return index;
    }    
    
    /// <summary>
    /// Recomputes the six slots around this unit's current position in the XZ plane, each 1 unit
    /// away. Slot 1 is at -x and slot 4 at +x. Slots 0 and 2 are the left diagonals at +z and -z,
    /// and slots 3 and 5 are the right diagonals at -z and +z; 0.7071067 is about the square root
    /// of 2 over 2, which keeps the diagonals at distance 1. It writes the chosen index back
    /// through ref.
    /// </summary>
    public Vector3 GetAvailableAttackPosition(Vector3 heroPos, ref int index, uint enemyID) {
        Vector3 vecPos = this.transform.position;
        
        attackPositions[0] = vecPos;
        attackPositions[0].x += -0.7071067f;
        attackPositions[0].z += 0.7071067f;
        
        attackPositions[1] = vecPos;
        attackPositions[1].x += -1.0f;
        
        attackPositions[2] = vecPos;
        attackPositions[2].x += -0.7071067f;
        attackPositions[2].z += -0.7071067f;
        
        attackPositions[3] = vecPos;
        attackPositions[3].x += 0.7071067f;
        attackPositions[3].z += -0.7071067f;
        
        attackPositions[4] = vecPos;
        attackPositions[4].x += 1.0f;
        
        attackPositions[5] = vecPos;
        attackPositions[5].x += 0.7071067f;
        attackPositions[5].z += 0.7071067f;
        
        index = GetNeareastPointIndex(heroPos, enemyID);
        
        vecPos = attackPositions[index];
        return vecPos;
    }  
    /// <summary>
    /// Claims a slot for an attacker, overwriting any previous owner.
    /// </summary>
    public virtual void UnitLocked(int attackIndex, uint UnitID) {
        attackPoints[attackIndex] = UnitID;
    }  
    /// <summary>
    /// Frees every slot held by that attacker, so a unit holding more than one loses them all.
    /// </summary>
    public virtual void UnitUnLocked(uint UnitID) {
        for(int i=0;i<attackPoints.Length;i++) {
            if(attackPoints[i]==UnitID) {
                attackPoints[i] = 0;
            }
        }
    }
    /// <summary>
    /// Turns the unit to face left or right only, toward the enemy field. The argument is only
    /// checked for null.
    /// </summary>
    public void TurnToUnit(GameObject unit) {
        if(unit==null) {
            return;
        }
        if(enemy==null) {
            return;
        }
        Vector3 newPos = this.transform.position;
        if(enemy.transform.position.x>this.transform.position.x) {
            newPos.x = this.transform.position.x+1.0f;
        }
        else {
            newPos.x = this.transform.position.x-1.0f;
        }
        RotateToPosition(newPos);
    }    
    
    /// <summary>
    /// Tweens the yaw so the unit faces pos. The angle to +x becomes 90 - angle when pos lies
    /// toward +z, and 90 + angle otherwise. For example, a point at +x gives 90, a point at -x
    /// gives 270, and a point at +z gives 0.
    /// </summary>
    public void RotateToPosition(Vector3 pos) {
        TweenRotation tR = GetComponent<TweenRotation>();
        tR.enabled=false;
        directionVec.x = 0;
        directionVec.z = 0;
        tR.from = this.transform.localEulerAngles;
        Vector3 dirVec = pos - this.transform.position;
        dirVec.Normalize();
        float angle = Vector3.Angle(Vector3.right, dirVec);
        if(dirVec.z > 0.0f) {
            directionVec.y = -angle + 90;
        }
        else {
            directionVec.y = angle + 90;
        }
        tR.to=directionVec;
        tR.ResetToBeginning();
        tR.enabled=true;
    }    
    
    /// <summary>
    /// Tweens the tint from firstColor to white and remembers that the highlight is on.
    /// </summary>
    public virtual void Selected_By_User() {
        TweenColor tC = GetComponent<TweenColor>();
        tC.enabled = false; 
        tC.from = firstColor;
        tC.to = Color.white;
        tC.ResetToBeginning();
        tC.enabled = true;
        
        selected_Flag_Color=true;
    }
 
    public virtual void UnSelected_By_User() {
        
        if(selected_Flag_Color) {
            TweenColor tC = GetComponent<TweenColor>();
            tC.enabled = false; 
            tC.to = firstColor;
            tC.from = UnityEngine.Color.white;
            tC.ResetToBeginning();
            tC.enabled = true;
        }
        selected_Flag_Color=false;
    }    
    /// <summary>
    /// Sets the material colour to the tween's end colour.
    /// </summary>
    public void Selected_By_User_Completed() {
        TweenColor tC = GetComponent<TweenColor>();
        renderer.material.color = tC.to;
    } 
    
    /// <summary>
    /// Destroys the health, speed and skill widgets that exist, then the unit's own object.
    /// </summary>
    public void Destroy() {
        if(HealthBar) {
            UnityEngine.Object.Destroy(HealthBar);
        }
        if(SpeedBar) {
            UnityEngine.Object.Destroy(SpeedBar);
        }
        if(SkillUI) {
            UnityEngine.Object.Destroy(SkillUI);
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
    /// <summary>
    /// Marks the unit as dying before destroying it, so Update stops touching its widgets.
    /// </summary>
    public virtual void Die() {
        bDyingState = true;
        Destroy();
    }
    public void SetCurrentAction(Character_ACTIONS actions) {
        currentAction = actions;
    }
    public Character_ACTIONS GetCurrentAction() {
        return currentAction;
    }
    public void SetCurrentState(Character_STATES state) {
        currentState = state;
    }
    public Character_STATES GetCurrentState() {
        return currentState;
    }

}
