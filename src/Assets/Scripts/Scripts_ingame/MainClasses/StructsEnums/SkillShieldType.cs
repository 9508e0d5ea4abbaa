using UnityEngine;

// No member at 0: an empty shield slot prints as "0", which Char.CheckBehavioursAndActivate skips.
public enum SkillShieldType
{
	SST_INC_DEF = 1,
	SST_INC_CRITDEF = 2,
	SST_INC_TOTAL_HP = 3,
	SST_REFLECT = 4,
}
