/*
 * Holds one SkillMaskType value, starting as SMT_MASK_AMBUSH_CC, which callers set and only the
 * class itself reads back.
 */
using UnityEngine;

public class Skill_Buttons_Pressed : MonoBehaviour
{
    private SkillMaskType maskType = SkillMaskType.SMT_MASK_AMBUSH_CC;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetSkillType(SkillMaskType type)
    {
        maskType = type;
    }
    private SkillMaskType GetSkillType()
    {
        return maskType;
    }

}
