/*
 * Equipment pairs a base template (cBaseEquipment) with a per-instance stat block (cEquipment) and
 * rebuilds that block's stats from the instance's level. UpdateParams runs each stat through the
 * CalcParam level curve, scales it by an optional enemy multiplier, treats faith and speed by
 * equipment type, and finally applies the percentage in cEquipment.adjust. Both UpdateParams and
 * Copy read cBaseEquipment, and Copy also writes into the target's cBaseEquipment, so both must be
 * set before either is called.
 */
using UnityEngine;

public class Equipment {

    public CEquipment cEquipment = new CEquipment();

    public bool bFilled;
	public CBaseEquipment cBaseEquipment;
	public Skill skill;

    public Equipment() {
        bFilled = false;
    }

	/* instance function */
	public void Copy(Equipment equipment) {
		// Copies only the type and the filled flag; the target shares no other state with this
		// instance.
		equipment.cBaseEquipment.equipmentType = this.cBaseEquipment.equipmentType;
		equipment.bFilled = this.bFilled;
	}

	/* static function */
	public static float CalcParam(int nLevel, float fGrowFactor, float fMin, float fMax) {
        // Level 1 maps to fMin and level 60 maps to fMax; any level above 60 pushes the result
        // past fMax.
        int nMaxLevel = 60;
        // The normalised level (nLevel-1)/59 is raised to fGrowFactor, so factors above 1 grow
        // slowly at first and factors below 1 grow quickly at first. For example, level 30 with
        // factor 1 gives 29/59 ≈ 0.49, so a range of 10..100 yields about 54.2.
        float fGrowTemp = Mathf.Pow(((float)nLevel - 1.0f) / ((float)nMaxLevel - 1.0f), fGrowFactor);
        float fParam = fMin + ((fMax - fMin) * fGrowTemp);

        return fParam;
    }

    public void UpdateParams()
    {
        int level = this.cEquipment.level;
        float growFac = cBaseEquipment.growFac;
        // An enemy parameter block, when present, replaces the base growth factor and supplies a
        // multiplier for each stat; otherwise the multiplier is 1.
        if (cBaseEquipment.cBaseEnemyParam != null) {
            growFac = cBaseEquipment.cBaseEnemyParam.grow_fac;
        }

        cEquipment.health   = Equipment.CalcParam(level, growFac, cBaseEquipment.health, cBaseEquipment.healthMax) 
                            * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.health);
        cEquipment.attack   = Equipment.CalcParam(level, growFac, cBaseEquipment.attack, cBaseEquipment.attackMax)
                            * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.attack);
        cEquipment.defence  = Equipment.CalcParam(level, growFac, cBaseEquipment.defence, cBaseEquipment.defenceMax)
                            * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.defence);
        cEquipment.critAtk  = Equipment.CalcParam(level, growFac, cBaseEquipment.critAtk, cBaseEquipment.critAtkMax)
                            * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.crit_atk);
        cEquipment.critDef  = Equipment.CalcParam(level, growFac, cBaseEquipment.critDef, cBaseEquipment.critDefMax)
                            * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.crit_def);

        // Only masks scale faith and speed with level. Weapons take a flat base speed and no
        // faith, and shields take a flat base faith and no speed. Any other type keeps whatever
        // faith and speed cEquipment already holds.
        if (cBaseEquipment.equipmentType == (int)Equipment_Type.eET_Mask) {
            cEquipment.faith    = Equipment.CalcParam(level, growFac, cBaseEquipment.faith, cBaseEquipment.faithMax)
                                * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.fate);
            cEquipment.speed    = Equipment.CalcParam(level, growFac, cBaseEquipment.speed, cBaseEquipment.speedMax)
                                * ((cBaseEquipment.cBaseEnemyParam == null) ? 1.0f : cBaseEquipment.cBaseEnemyParam.speed);
        } else if (cBaseEquipment.equipmentType == (int)Equipment_Type.eET_Weapon) {
            cEquipment.faith = 0.0f;
            cEquipment.speed = cBaseEquipment.speed;
        } else if (cBaseEquipment.equipmentType == (int)Equipment_Type.eET_Shield) {
            cEquipment.faith = cBaseEquipment.faith;
            cEquipment.speed = 0.0f;
        }

        // adjust is a percentage bonus applied last, after the enemy multipliers; for example,
        // adjust 10 turns an attack of 50 into 55, and a negative adjust lowers the stat.
        cEquipment.health   = cEquipment.health + ((cEquipment.health * cEquipment.adjust) * 0.01f);
        cEquipment.attack   = cEquipment.attack + ((cEquipment.attack * cEquipment.adjust) * 0.01f);
        cEquipment.defence  = cEquipment.defence + ((cEquipment.defence * cEquipment.adjust) * 0.01f);
        cEquipment.critAtk  = cEquipment.critAtk + ((cEquipment.critAtk * cEquipment.adjust) * 0.01f);
        cEquipment.critDef  = cEquipment.critDef + ((cEquipment.critDef * cEquipment.adjust) * 0.01f);

        cEquipment.faith    = cEquipment.faith + ((cEquipment.faith * cEquipment.adjust) * 0.01f);
        cEquipment.speed    = cEquipment.speed + ((cEquipment.speed * cEquipment.adjust) * 0.01f);
    }
}
