/*
 * A persistent component decodes JSON text assets into nested Hashtables and answers lookups keyed
 * by enum-name strings. Start fills every table except the skill-level table, which init fills
 * later from a supplied Hashtable or from the bundled asset. Getters therefore need Start to have
 * run, and the skill-level getters also need init. Most getters index straight into nested tables
 * without checks, so an unknown key throws NullReferenceException rather than returning a default.
 */
using UnityEngine;
using System.Collections;


public class LocalizationManager : MonoBehaviour {
    /// <summary>
    /// Each table maps a string key to a Hashtable of fields; a table stays null until Start or
    /// init has filled it.
    /// </summary>
    private Hashtable jsonSkillDefs;
    private Hashtable jsonRecipeSkills;
    private Hashtable jsonSkillLevels;
    private Hashtable jsonSkillBehaviours;
    private Hashtable jsonNames;
    private Hashtable jsonAchievements;
    private Hashtable jsonDialogues;

    public TextAsset jsonSkillDefs_Asset;
    public TextAsset jsonRecipeDefs_Asset;
    public TextAsset jsonSkillLevels_Asset;
    public TextAsset jsonSkillBehaviours_Asset;
    public TextAsset jsonNames_Asset;
    public TextAsset jsonAchievements_Asset;
    public TextAsset jsonDialogues_Asset;

    void Start() {
        // Keeping the GameObject across scene loads means the decoded tables are built once and
        // are not lost when a scene changes.
        DontDestroyOnLoad(this.gameObject);

        jsonSkillDefs = NGUIJson.jsonDecode(jsonSkillDefs_Asset.text) as Hashtable;
        jsonRecipeSkills = NGUIJson.jsonDecode(jsonRecipeDefs_Asset.text) as Hashtable;
        jsonSkillBehaviours = NGUIJson.jsonDecode(jsonSkillBehaviours_Asset.text) as Hashtable;
        jsonNames = NGUIJson.jsonDecode(jsonNames_Asset.text) as Hashtable;
        jsonAchievements = NGUIJson.jsonDecode(jsonAchievements_Asset.text) as Hashtable;
        jsonDialogues = NGUIJson.jsonDecode(jsonDialogues_Asset.text) as Hashtable;
    }

    /// <summary>
    /// Passing null makes init decode the bundled jsonSkillLevels_Asset; a non-null table is used
    /// as given.
    /// </summary>
    public void init(Hashtable jsonSkillLevels) {
        if (jsonSkillLevels != null) {
            this.jsonSkillLevels = jsonSkillLevels;
        } else {
            this.jsonSkillLevels = NGUIJson.jsonDecode(jsonSkillLevels_Asset.text) as Hashtable;
        }
    }

    /* Dialogues */
    public string GetDialogueString(string key) {
        Hashtable hash = jsonDialogues[key] as Hashtable;
        // One of the few getters that tolerates a missing key: it returns null instead of
        // throwing.
        if (hash == null) return null;

        string desc = hash["desc"] as string;
        return desc;
    }

    public string GetSkillBehaviorStatusSprite(string behaviourEnumName) {
        Hashtable hash = jsonSkillBehaviours[behaviourEnumName] as Hashtable;
        string sprite = hash["IconSpriteName"] as string;
        return sprite;
    }

    public string GetSkillBehaviorDescription(string behaviourEnumName) {
        Hashtable hash = jsonSkillBehaviours[behaviourEnumName] as Hashtable;
        string desc = hash["Description"] as string;
        return desc;
    }

    public SkillAttackType GetSkillAttackType(string skillEnumName) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        string type = hash["SkillAttackType"] as string;

        // Enum.Parse matches the stored name against the enum's member names and throws
        // ArgumentException on an unknown name.
        SkillAttackType result = (SkillAttackType)(int)System.Enum.Parse(typeof(SkillAttackType), type);
        return result;
    }

    public SkillTargetType GetSkillTargetType(string skillEnumName) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        // ToString is used here instead of an "as string" cast, so a JSON number is also accepted;
        // Enum.Parse reads numeric text as the enum's underlying value.
        string type = hash["SkillTargetType"].ToString();

        SkillTargetType result = (SkillTargetType)(int)System.Enum.Parse(typeof(SkillTargetType), type);
        return result;
    }

    public SkillCategoryType GetSkillCategoryType(string skillEnumName) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        string type = hash["SkillCategoryType"].ToString();

        SkillCategoryType result = (SkillCategoryType)(int)System.Enum.Parse(typeof(SkillCategoryType), type);
        return result;
    }

    /// <summary>
    /// Each item in a skill's Behaviours list is a comma-separated string: the behaviour name, the
    /// skill level at which it becomes active, and optionally an attack type.
    /// </summary>
    public int GetSkillBehaviourCount(string skillEnumName) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        int nNumBehaviour = behaviours.Count;
        return nNumBehaviour;
    }

    public SkillBehaviour GetSkillBehaviour(string skillEnumName, int index) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        // Only the first field is used; an entry such as "X,3" yields the behaviour named X.
        string skills = behaviours[index].ToString();
        string[] skillLists = skills.Split(',');
        string skill = skillLists[0];
        SkillBehaviour result = (SkillBehaviour)(int)System.Enum.Parse(typeof(SkillBehaviour), skill);
        return result;
    }

    public int GetSkillBehaviourActiveLevel(string skillEnumName, int index) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        string skills = behaviours[index].ToString();
        string[] skillLists = skills.Split(',');
        // Reads the activation level from the second field; an entry without a comma throws
        // IndexOutOfRangeException.
        string skill = skillLists[1];
        int level = int.Parse(skill);
        return level;
    }

    /// <summary>
    /// Returns true when any entry for this behaviour has an activation level at or below
    /// skillLevel; an entry "X,3" gives false at level 2 and true at level 3. The names are
    /// compared by their exact enum ToString text.
    /// </summary>
    public bool IsBehaviourAvailable(string skillEnumName, SkillBehaviour behaviour, int skillLevel) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        for (int i = 0; i < behaviours.Count; i++) {
            string[] skillLists = behaviours[i].ToString().Split(',');
            if (skillLists[0] == behaviour.ToString()) {
                int activateLevel = int.Parse(skillLists[1]);
                if (skillLevel >= activateLevel) {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reads the third field of the first entry that matches and is already active, and falls back
    /// to eBAT_Str when none qualifies.
    /// </summary>
    public BehaviourAttackType GetBehaviourAttackType(string skillEnumName, SkillBehaviour behaviour, int skillLevel) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        for (int i = 0; i < behaviours.Count; i++) {
            string[] skillLists = behaviours[i].ToString().Split(',');
            if (skillLists[0] == behaviour.ToString()) {
                int activateLevel = int.Parse(skillLists[1]);
                if (skillLevel >= activateLevel) {
                    string attack = skillLists[2];
                    BehaviourAttackType result = (BehaviourAttackType)(int)System.Enum.Parse(typeof(BehaviourAttackType), attack);
                    return result;
                }
            }
        }

        return BehaviourAttackType.eBAT_Str;
    }

    /// <summary>
    /// The behaviour's position in the Behaviours list picks the column in the comma-separated
    /// TurnValues for this strength and level. If the behaviour is not found, the position stays 0
    /// and the first column is used. With the behaviour at position 1 and TurnValues "2,3", the
    /// result is 3.
    /// </summary>
    public int GetSkillBehaviourNofTurns(string skillEnumName, SkillBehaviour behaviour, string strength, int level) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        int index = 0;
        for (int i = 0; i < behaviours.Count; i++) {
            string[] skillLists = behaviours[i].ToString().Split(',');
            if (skillLists[0] == behaviour.ToString()) {
                index = i;
                break;
            }
        }

        // An unknown strength name falls back to the "Medium" section.
        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null)
            strengths = hash["Medium"] as Hashtable;
        // Level sections are keyed "Lv" followed by the number, so level 2 reads "Lv2".
        Hashtable lvHash = strengths["Lv"+level] as Hashtable;
        string values = lvHash["TurnValues"].ToString();
        string[] valueList = values.Split(',');
        string turn = valueList[index];
        int nofTurns = int.Parse(turn);
        return nofTurns;
    }

    public float GetSkillBehaviourActivateRatio(string skillEnumName, string strength, int level) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;

        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null) {
            strengths = hash["Medium"] as Hashtable;
        }
        Hashtable lvHash = strengths["Lv"+level] as Hashtable;
        string ratio = lvHash["ActivateRate"].ToString();
        // InvariantCulture makes "0.5" parse the same on every device locale.
        float fRatio = float.Parse(ratio, System.Globalization.CultureInfo.InvariantCulture);
        return fRatio;
    }
    
    /// <summary>
    /// Checks only whether the skill has a section with this exact strength name. Unlike the other
    /// getters, it does not fall back to "Medium".
    /// </summary>
    public bool bSkillStrengthAvailable(string skillEnumName, SkillBehaviour behaviourSkill, string strength) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        int index = 0;
        for (int i = 0; i < behaviours.Count; i++) {
            string[] skillLists = behaviours[i].ToString().Split(',');
            if (skillLists[0] == behaviourSkill.ToString()) {
                index = i;
                break;
            }
        }

        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Looks up the value in two steps. The behaviour's position picks an entry in Index, and that
    /// entry, counted from 1, picks a value in Total; "NO" gives 0. With the behaviour at position
    /// 0, Index "2,NO" and Total "10,25.5", the entry "2" becomes 1 and the result is 25.5.
    /// </summary>
    public float GetSkillBehaviourParameter(string skillEnumName, SkillBehaviour behaviourSkill, string strength, int level) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;
        ArrayList behaviours = hash["Behaviours"] as ArrayList;

        int index = 0;
        for (int i = 0; i < behaviours.Count; i++) {
            string[] skillLists = behaviours[i].ToString().Split(',');
            if (skillLists[0] == behaviourSkill.ToString()) {
                index = i;
                break;
            }
        }

        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null) {
            strengths = hash["Medium"] as Hashtable;
        }
        Hashtable lvHash = strengths["Lv"+level] as Hashtable;
        string values = lvHash["Index"].ToString();
        string[] indexList = values.Split(',');
        string indexStr = indexList[index];
        if (indexStr == "NO") {
            return 0.0f;
        }
        int skillIndex = int.Parse(indexStr);
        skillIndex--;   // Assume that skill index was defined as start with 1
        
        string totalValue = lvHash["Total"].ToString();
        string[] totalList = totalValue.Split(',');
        string totalStr = totalList[skillIndex];
        float result = float.Parse(totalStr, System.Globalization.CultureInfo.InvariantCulture);
        return result;
    }

    /// <summary>
    /// Returns the whole comma-separated Total string without parsing it.
    /// </summary>
    public string GetSkillParameter(string skillEnumName, string strength, int level) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;

        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null) {
            strengths = hash["Medium"] as Hashtable;
        }
        Hashtable lvHash = strengths["Lv"+level] as Hashtable;
        string values = lvHash["Total"].ToString();
        return values;
    }

    /// <summary>
    /// Here behaviourIndex is a position in the Index list, not a behaviour name. A numeric entry n
    /// returns n-1. A "NO" entry is set to -1 and then decremented, so the method returns -2.
    /// </summary>
    public int GetSkillBehaviourIndex(string skillEnumName, int behaviourIndex, string strength, int level) {
        Hashtable hash = jsonSkillLevels[skillEnumName] as Hashtable;

        Hashtable strengths = hash[strength] as Hashtable;
        if (strengths == null) {
            strengths = hash["Medium"] as Hashtable;
        }

        Hashtable lvHash = strengths["Lv" + level] as Hashtable;
        string values = lvHash["Index"].ToString();
        string[] valueList = values.Split(',');
        string v = valueList[behaviourIndex];
        int index = 0;
        if (v == "NO") {
            index = -1;
        } else {
            index = int.Parse(v);
        }
        index--;
        return index;
    }

    public string GetSkillDesc(string skillEnumName) {
        Hashtable hash = jsonSkillDefs[skillEnumName] as Hashtable;
        string desc = hash["Def"] as string;
        return desc;
    }

    public string GetSkillLevelDesc(int levelIndex, string skillEnumName) {
        Hashtable hash = jsonSkillDefs[skillEnumName] as Hashtable;

        // The description is keyed "Lv" followed by the level index; a missing level key throws
        // NullReferenceException on ToString.
        string desc = hash["Lv" + levelIndex].ToString();
        return desc;
    }

    public string GetSkillName(string skillEnumName) {
        Hashtable hash = jsonSkillDefs[skillEnumName] as Hashtable;
        string name = hash["Name"] as string;
        return name;
    }

    /// <summary>
    /// For an unknown skill, this returns string.Empty rather than throwing.
    /// </summary>
    public string GetSkillSpriteName(string skillEnumName) {
        Hashtable hash = jsonSkillDefs[skillEnumName] as Hashtable;
        if (hash != null) {
            string name = hash["IconSpriteName"] as string;
            return name;
        } else {
            return string.Empty;
        }
    }

    /// <summary>
    /// Counts the skill names in a recipe's Skills list; GetRecipeSkill reads them by position in
    /// the same list.
    /// </summary>
    public int GetRecipeNofSkill(string recipeEnum) {
        Hashtable hash = jsonRecipeSkills[recipeEnum] as Hashtable;
        ArrayList skills = hash["Skills"] as ArrayList;
        int nNum = skills.Count;
        return nNum;
    }

    public string GetRecipeSkill(string recipeEnum, int skillIndex) {
        Hashtable hash = jsonRecipeSkills[recipeEnum] as Hashtable;
        ArrayList skills = hash["Skills"] as ArrayList;

        string name = skills[skillIndex].ToString();
        return name;
    }

    public string GetName(string nameEnum) {
        Hashtable hash = jsonNames[nameEnum] as Hashtable;
        string name = hash["Name"] as string;
        return name;
    }

    // AchievementDescriptions
    public AchievementDescription GetAchievementDescriptoin(AchievementType _achievementEnum) {
        // Achievements are keyed by the enum's member name.
        string achievementEnumName = _achievementEnum.ToString();

        AchievementDescription desc = new AchievementDescription();
        Hashtable hash = jsonAchievements[achievementEnumName] as Hashtable;
        desc.title = hash["Name"].ToString();
        string maxLimit = hash["Goal"].ToString();
        // Goal, Reward and RewardType are parsed with int.Parse, which throws on non-integer text.
        // RewardType holds the enum's integer value, not its name.
        desc.maxLimit = int.Parse(maxLimit);
        desc.description = hash["Desc"].ToString();
        string reward = hash["Reward"].ToString();
        desc.reward.value = int.Parse(reward);

        string type = hash["RewardType"].ToString();
        desc.reward.type = (RewardType)(int.Parse(type));
        return desc;
    }
    

    void Update() {

    }
}
