/*
 * Defines the battle character for the player's allied units, and it also serves for opponents
 * when the object is tagged "Enemy". It extends the shared Char behaviour with an element-based
 * choice of target, visual feedback on hits and skill use, achievement tracking, and notices to
 * the battle manager, interpreter, spawner and tutorial. Start registers the unit with the battle
 * manager. MakeAttack chooses a target and hands it to Attack, which either starts the hit at once
 * or runs to the enemy. TakeDamage and Die report losses back to the battle manager and
 * interpreter.
 */
using UnityEngine;
using System.Collections;

public class Char_Ally : Char {
    /// <summary>
    /// Level passed to the most recent UseGaugeSkill call.
    /// </summary>
    protected int gaugeSkillUsed;

    public Char_Ally() {
    }

    /// <summary>
    /// Side defaults to ally; an object tagged "Enemy" becomes an opponent. Every instance is still
    /// added to the manager's ally list, whichever side it ends up on.
    /// </summary>
    public override void Start() {
        base.Start();

        CharType = Char_Types.CT_ALLY;
        if (tag == "Enemy") {
            CharType = Char_Types.CT_OPPONENT;
        }

        managerBattle.AddAllyToList(gameObject);
    }

    public void init() {
    }

    /// <summary>
    /// Switches to idle and stops the ground smoke only when an Animation component exists.
    /// </summary>
    public void FinishedStartPosition() {
        if (animation != null) {
            animation.CrossFade("idle");
            StopGroundSmoke();
        }
    }

    public override void PlayDefendAnimation(float time) {
        base.PlayDefendAnimation(time);
    }

    /// <summary>
    /// Cross-fades to "victory" for each state with that name. It then schedules the idle coroutine
    /// after that clip's length, so the follow-up lines up with the end of the clip.
    /// </summary>
    public void PlayAlliesVictoryAnim() {
        if (animation != null) {
            foreach (AnimationState state in animation) {
                if (state.name == "victory") {
                    animation.CrossFade("victory");

                    StartCoroutine("PlayAlliesIdleAnim", state.length);
                }
            }
        }
    }

    IEnumerator PlayAlliesIdleAnim(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        if (animation != null) {
            foreach (AnimationState state in animation) {
                if (state.name == "idle") {
                }
            }
        }
    }

    // Update is called once per frame
    public override void Update() {
        base.Update();
    }

    /// <summary>
    /// A unit whose "dead" animation is playing takes no further action. This assumes the Animation
    /// has a "dead" state.
    /// </summary>
    public override void StartAction() {
        if (animation["dead"].enabled) {
            return;
        }

        base.StartAction();
    }

    /// <summary>
    /// Mask parameters are refreshed before the base call, and capacity is read after it. Current
    /// equipment health therefore becomes the maximum HP.
    /// </summary>
    public override void SetUnit(Unit _unit) {
        _unit.mask.UpdateParams();
        base.SetUnit(_unit);
        HP_Capacity = unit.mask.cEquipment.health;
    }

    /// <summary>
    /// The target is stored so that manual-mode MakeAttack can use it later. The skill's category
    /// decides which achievement gets one point, and a category outside the four listed awards
    /// nothing.
    /// </summary>
    public override void UseGaugeSkill(int level, GameObject target) {
        maskSkillTarget = target;

        bGaugeSkill_Used = true;
        gaugeSkillUsed = level;

        SkillCategoryType type = managerBattle.player.localizationManager.GetSkillCategoryType(skillMaskType.ToString());
        if (type == SkillCategoryType.SCT_ATTACK) {
            managerBattle.player.achievementManager.SetAchievement(AchievementType.AT_Crush, 1);
        }
        if (type == SkillCategoryType.SCT_BUFF) {
            managerBattle.player.achievementManager.SetAchievement(AchievementType.AT_Helpfull, 1);
        }
        if (type == SkillCategoryType.SCT_DEBUFF) {
            managerBattle.player.achievementManager.SetAchievement(AchievementType.AT_Hatefull, 1);
        }
        if (type == SkillCategoryType.SCT_RECOVERY) {
            managerBattle.player.achievementManager.SetAchievement(AchievementType.AT_Faithfull, 1);
        }

        bSelectable = false;

        Vector3 position = gameObject.transform.position;
        position.y = 0.01f;

        GameObject skillActivate = null;

        // The activation effect path ends in the equipment rarity. For example, a human with
        // rarity 3 loads "..._HUMAN01_Activate_L003". A race other than the three listed spawns no
        // effect.
        if (unit.cUnit.race == (int)RaceType.RT_DWARF) {
            skillActivate = Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_DWARF01_Activate_L00" + unit.mask.cBaseEquipment.rarity), position, Quaternion.identity) as GameObject;
        }
        if (unit.cUnit.race == (int)RaceType.RT_ELF) {
            skillActivate = Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_ELF01_Activate_L00" + unit.mask.cBaseEquipment.rarity), position, Quaternion.identity) as GameObject;
        }
        if (unit.cUnit.race == (int)RaceType.RT_HUMAN) {
            skillActivate = Instantiate(Resources.Load("Prefabs/Effects/Activate/Status_General_HUMAN01_Activate_L00" + unit.mask.cBaseEquipment.rarity), position, Quaternion.identity) as GameObject;
        }

        base.UseGaugeSkill(level, target);
    }

    public override float ComputeDamage(GameObject enemy) {
        return base.ComputeDamage(enemy);
    }

    /// <summary>
    /// Damage is applied by the base class first, so the health checks below see the new value.
    /// </summary>
    public override bool TakeDamage(GameObject enemy, float damage) {
        bool dead = base.TakeDamage(enemy, damage);

        // Adds two red materials next to the original first material for a brief flash.
        // RemoveRedMaterial puts back the single material after 0.4 seconds.
        Material[] mats = new Material[3];
        mats[0] = meshObject.renderer.materials[0];
        mats[1] = material_RedDamage1;
        mats[2] = material_RedDamage2;
        meshObject.renderer.materials = mats;

        StartCoroutine("RemoveRedMaterial", 0.4f);

        // Once this unit's health reaches about zero, it scans every object tagged "Ally". The
        // fail screen appears only if none of them has health above the threshold.
        if (unit.mask.cEquipment.health < 0.000001f) {
            bool allDead = true;
            GameObject[] allies = GameObject.FindGameObjectsWithTag("Ally");
            foreach (GameObject ally in allies) {
                if (ally.GetComponent<Char_Ally>().unit.mask.cEquipment.health > 0.000001f) {
                    allDead = false;
                }
            }

            if (allDead) {
                managerBattle.Show_FailContainer();
            }
        }

        // Hits from a gauge skill also spawn a receive effect at ground level, picked by the
        // attacker's element and rarity and by this unit's race. For example, a fire attacker of
        // rarity 2 against a dwarf loads "Elemental_Fire_DWARF01_Recieve_L002". A race outside the
        // three leaves the race part empty.
        Char enemyChar = enemy.GetComponent<Char>();
        if (enemyChar.bGaugeSkill_Used) {
            Vector3 position = gameObject.transform.position;
            position.y = 0.01f;

            string racestr = string.Empty;
            Unit myUnit = GetUnit();
            if (myUnit.cUnit.race == (int)RaceType.RT_DWARF) {
                racestr = "DWARF01";
            }
            if (myUnit.cUnit.race == (int)RaceType.RT_ELF) {
                racestr = "ELF01";
            }
            if (myUnit.cUnit.race == (int)RaceType.RT_HUMAN) {
                racestr = "HUMAN01";
            }

            if (enemyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_FIRE) {
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Fire/Elemental_Fire_" + racestr + "_Recieve_L00" + enemyChar.GetUnit().mask.cBaseEquipment.rarity), position, Quaternion.identity);
            }
            else if (enemyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_WATER) {
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Water/Elemental_Water_" + racestr + "_Recieve_L00" + enemyChar.GetUnit().mask.cBaseEquipment.rarity), position, Quaternion.identity);
            }
            else if (enemyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_LIFE) {
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Life/Elemental_Life_" + racestr + "_Recieve_L00" + enemyChar.GetUnit().mask.cBaseEquipment.rarity), position, Quaternion.identity);
            }
            else if (enemyChar.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_STONE) {
                Instantiate(Resources.Load("Prefabs/Effects/Elemental/Stone/Elemental_Stone_" + racestr + "_Recieve_L00" + enemyChar.GetUnit().mask.cBaseEquipment.rarity), position, Quaternion.identity);
            }
        }

        return dead;
    }

    IEnumerator RemoveRedMaterial(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        // Keeps only the first material, which drops the red overlays added in TakeDamage.
        Material[] mats = new Material[1];
        mats[0] = meshObject.renderer.materials[0];
        meshObject.renderer.materials = mats;
    }

    /// <summary>
    /// The opposing side is found by tag, relative to this unit's CharType.
    /// </summary>
    public override void MakeAttack() {
        GameObject[] oppos = null;

        if (CharType == Char_Types.CT_ALLY) {
            oppos = GameObject.FindGameObjectsWithTag("Enemy");
        }
        if (CharType == Char_Types.CT_OPPONENT) {
            oppos = GameObject.FindGameObjectsWithTag("Ally");
        }

        int myElementType = GetUnit().mask.cBaseEquipment.element;

        GameObject target = null;
        // Dead opponents are skipped. A favoured pairing (fire→life, water→fire, life→stone,
        // stone→water) or a same/neutral pairing stops the scan at the first such opponent. A
        // disfavoured pairing (fire→water, water→stone, life→fire, stone→life) is only remembered,
        // and the scan goes on. For example, a fire unit facing [Water, Stone, Life] records
        // Water, then stops on Stone, and never reaches Life.
        foreach (GameObject opponent in oppos) {
            if (opponent.GetComponent<Char>().GetUnit().mask.cEquipment.health < 0.00001f) {
                continue;
            }

            int opElementType = opponent.GetComponent<Char>().GetUnit().mask.cBaseEquipment.element;

            if (myElementType == (int)ElementType.ET_FIRE && opElementType == (int)ElementType.ET_LIFE) {
                target = opponent;
                break;
            }
            else if (myElementType == (int)ElementType.ET_WATER && opElementType == (int)ElementType.ET_FIRE) {
                target = opponent;
                break;
            }
            else if (myElementType == (int)ElementType.ET_LIFE && opElementType == (int)ElementType.ET_STONE) {
                target = opponent;
                break;
            }
            else if (myElementType == (int)ElementType.ET_STONE && opElementType == (int)ElementType.ET_WATER) {
                target = opponent;
                break;
            }
            else if (myElementType == (int)ElementType.ET_FIRE) {
                if (opElementType == (int)ElementType.ET_FIRE || opElementType == (int)ElementType.ET_STONE) {
                    target = opponent;
                    break;
                }
            }
            else if (myElementType == (int)ElementType.ET_WATER) {
                if (opElementType == (int)ElementType.ET_WATER || opElementType == (int)ElementType.ET_LIFE) {
                    target = opponent;
                    break;
                }
            }
            else if (myElementType == (int)ElementType.ET_LIFE) {
                if (opElementType == (int)ElementType.ET_LIFE || opElementType == (int)ElementType.ET_WATER) {
                    target = opponent;
                    break;
                }
            }
            if (myElementType == (int)ElementType.ET_STONE) {
                if (opElementType == (int)ElementType.ET_STONE || opElementType == (int)ElementType.ET_FIRE) {
                    target = opponent;
                    break;
                }
            }

            if (myElementType == (int)ElementType.ET_FIRE && opElementType == (int)ElementType.ET_WATER) {
                target = opponent;
            }
            else if (myElementType == (int)ElementType.ET_WATER && opElementType == (int)ElementType.ET_STONE) {
                target = opponent;
            }
            else if (myElementType == (int)ElementType.ET_LIFE && opElementType == (int)ElementType.ET_FIRE) {
                target = opponent;
            }
            else if (myElementType == (int)ElementType.ET_STONE && opElementType == (int)ElementType.ET_LIFE) {
                target = opponent;
            }
        }

        // In manual mode, an ally attacks the target set by UseGaugeSkill and ignores the
        // element-based choice.
        if (!managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack && CharType == Char_Types.CT_ALLY) {
            target = maskSkillTarget;
        }
        // Taunt takes precedence over earlier choices. If several taunts are active, the last
        // one's caster wins.
        for (int i = 0; i < activeSkillBehaviours.Count; i++) {
            ActiveSkillBehaviour asb = (ActiveSkillBehaviour)activeSkillBehaviours[i];
            if (asb.skillBehaviour == SkillBehaviour.SB_TAUNT) {
                target = asb.caster;
            }
        }

        for (int i = 0; i < activeSkillBehaviours.Count; i++) {
            ActiveSkillBehaviour asb = (ActiveSkillBehaviour)activeSkillBehaviours[i];
            if (asb.skillBehaviour == SkillBehaviour.SB_TAUNT) {
                target = asb.caster;
            }
            // Infection makes the unit unselectable and turns it on a random living ally other
            // than itself. With no such ally, it schedules its return and exits without attacking.
            if (asb.skillBehaviour == SkillBehaviour.SB_INFECTION_ATK) {
                SetSelectable(false);

                GameObject[] allys = GameObject.FindGameObjectsWithTag("Ally");
                ArrayList copyAllys = new ArrayList();
                foreach (GameObject ally in allys) {
                    Char charAlly = ally.GetComponent<Char>();
                    if (charAlly.GetUnit().mask.cEquipment.health > 0.000001f) {
                        if (charAlly != this) {
                            copyAllys.Add(ally);
                        }
                    }
                }

                if (copyAllys.Count > 0) {
                    int index = Random.Range(0, copyAllys.Count);
                    target = (GameObject)copyAllys[index];
                }
                else {
                    StartCoroutine("AllyReturnCoroutine", 1.0f);
                    return;
                }
            }
        }

        // In auto mode, a mask skill with group attack at the current skill level goes back to the
        // inherited enemy field when it is set. This replaces every choice above.
        if (managerBattle.GetComponent<Interpreter_Battle>().bAutoAttack) {
            int level = unit.mask.cEquipment.skillLevel;
            bool isGroupAttack = managerBattle.player.localizationManager.IsBehaviourAvailable(skillMaskType.ToString(), SkillBehaviour.SB_GROUP_ATTACK, level);
            if (isGroupAttack) {
                if (enemy != null) {
                    target = enemy;
                }
            }
        }

        // No attack happens if nothing was chosen, for example when every opponent is dead.
        if (target != null) {
            Attack(target, false);
        }
    }

    /// <summary>
    /// After the delay, the return is routed by side: allies call Ally_Returned, and enemies are
    /// reported to the interpreter.
    /// </summary>
    IEnumerator Ally_Returned_Coroutine(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        if (CharType == Char_Types.CT_ALLY) {
            Ally_Returned();
        }
        if (CharType == Char_Types.CA_ENEMY) {
            managerBattle.GetComponent<Interpreter_Battle>().Enemy_Returned(gameObject);
        }
    }

    /// <summary>
    /// Goes back to idle and runs the base return. It then notifies the tutorial and clears the
    /// gauge-skill flag, so the next received hit is not treated as a skill hit.
    /// </summary>
    public override void Ally_Returned() {
        animation.CrossFade("idle");

        base.Ally_Returned();
        managerBattle.player.tutorialManager.Ally_Returned();

        if (bGaugeSkill_Used) {
            bGaugeSkill_Used = false;
        }
    }

    /// <summary>
    /// Each tween is disabled, reset and enabled again, so the scale and color pulse replays from
    /// the start even if it is already running.
    /// </summary>
    public override void Selected_By_User() {
        TweenScale tScale = GetComponent<TweenScale>();
        tScale.enabled = false;
        tScale.ResetToBeginning();
        tScale.enabled = true;

        TweenColor tColor = meshObject.GetComponent<TweenColor>();
        tColor.enabled = false;
        tColor.ResetToBeginning();
        tColor.enabled = true;
    }

    public override void Move(Vector3 position) {
        base.Move(position);
    }

    /// <summary>
    /// Ranged units start the hit coroutine with no delay, while melee units first run to the
    /// enemy.
    /// </summary>
    public override void Attack(GameObject enemy, bool bAttackbyUser) {
        base.Attack(enemy, bAttackbyUser);
        if (bRanged) {
            StartCoroutine("StartHit", 0.0f);
        }
        else {
            RunToEnemy();
        }
    }

    /// <summary>
    /// The interpreter and spawner are told before the base Die runs.
    /// </summary>
    public override void Die() {
        managerBattle.GetComponent<Interpreter_Battle>().AllyDied(gameObject);
        spawner.AllyKilled(unit);
        base.Die();
    }

    /// <summary>
    /// Calls Ally_Returned after the given delay.
    /// </summary>
    IEnumerator delayed_Ally_Returned(float waitTime) {
        yield return new WaitForSeconds(waitTime);

        Ally_Returned();
    }
}
