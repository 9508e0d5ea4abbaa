/*
 * Runs the skill roulette for a piece of equipment being crafted. InitRoulette loads the
 * equipment's comma-separated roulette string into eight wheel icons and shows one arrow per
 * indicatorCount. A spin sets a target angle, Update eases the wheel toward it, and once the wheel
 * settles ShowCollectables turns the final angle into the wheel positions under each arrow and
 * fills the description slots. The player picks a slot with SelectSkill, and AssignSkill passes
 * that slot's skill sub-type to CraftEquipmentMenu_Manager. InitRoulette must run before any spin,
 * because every later step reads the stored equipment, indicatorCount and ruletIndices.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class CraftRolette_Manager : MonoBehaviour
{
    /// <summary>
    /// The wheel whose z rotation is animated; its BoxCollider is turned off while spinning and
    /// turned on again by AssignSkill.
    /// </summary>
    public GameObject SpinWheel;

    /// <summary>
    /// Eight wheel icons, where icon i shows the skill at position i of the roulette string.
    /// </summary>
    public GameObject[] skillSpirtes;
    /// <summary>
    /// One highlight per wheel position, lit for each position that ends up under an arrow.
    /// </summary>
    public GameObject[] obtainedSkillSprites;
    /// <summary>
    /// Eight description slots, filled in order with the non-empty skills won. Each slot's
    /// CraftRoulette_Buttons_Pressed stores the skill sub-type it shows.
    /// </summary>
    public GameObject[] obtainedSkillSlots;
    /// <summary>
    /// Only the first indicatorCount arrows are shown.
    /// </summary>
    public GameObject[] skillArrows;

    public GameObject label_SkillObtained;
    public GameObject label_SpinDesc;
    public GameObject labe_ChooseSkillDesc;
    

    public GameObject panel_Black;
    
    public GameObject panel_Roulette;
    public GameObject label_LevelAndEnergyBars;
    public GameObject panel_HomeMenu;

    public GameObject button_AddSkill;
    public GameObject button_SpinAgain;

    public GameObject scrollView;

    /// <summary>
    /// True while Update is animating the wheel toward end.
    /// </summary>
    private bool bRuletUpdate = false;
    private bool bLockRullet = false;

    private bool bRuletCompleted = false;

    /// <summary>
    /// Blocks SelectSkill from a spin's start until the wheel settles.
    /// </summary>
    private bool bReadyToAssignSkill = false;

    /// <summary>
    /// Current and target wheel angles in degrees. end is negative, so the angle falls as the wheel
    /// turns.
    /// </summary>
    private float start;
    private float end = -1000f;

    /// <summary>
    /// Number of arrows, which is how many wheel positions yield a skill.
    /// </summary>
    private int indicatorCount = 1;
    
    /// <summary>
    /// After a spin, entry i is the wheel position under arrow i. Start allocates it with size 8.
    /// </summary>
    private int[] ruletIndices;

    private GameObject prevPanel = null;

    private GameObject completedEquipment = null;

    /// <summary>
    /// Crafted container that AssignSkill passes to CreateWeaponShield on the non-mask path.
    /// </summary>
    private GameObject completedWeaponAndShieldEquipment = null;

    private int skillSubType = 0;

    /// <summary>
    /// Cleared when a spin starts. It is set only when a single arrow lands on an empty (0)
    /// position, which keeps Add Skill clickable with no slot to select. Otherwise Update greys the
    /// button out until SelectSkill.
    /// </summary>
    private bool emptySkill = true;

    private Equipment equipment = null;

    /// <summary>
    /// Enabled colour of the Add Skill sprite, restored whenever the button becomes clickable
    /// again.
    /// </summary>
    private Color beforeColorAssignBtn = new Color(39f/255f, 69f/255f, 10f/255f);

    /// <summary>
    /// Counts finished spins during the mask-creation tutorial so the first spin and a respin
    /// report different tutorial steps.
    /// </summary>
    private int tutorialCtr = 0;

    void Start()
    {
        ruletIndices = new int[8];
    }

    /// <summary>
    /// Scans the first indicatorCount slots for an active Sprite_Selected marker and returns that
    /// slot's stored sub-type. It returns 0 when nothing is selected, and AssignSkill passes that 0
    /// on unchanged.
    /// </summary>
    public int GetSelectedBaseSkillSubType()
    {
        for (int i = 0; i < indicatorCount; i++)
        {
            GameObject eachObj = obtainedSkillSlots[i];
            GameObject selectedSprite = eachObj.transform.FindChild("Sprite_Select").FindChild("Sprite_Selected").gameObject;
            if (selectedSprite.activeSelf)
            {
                int selectedType = eachObj.GetComponent<CraftRoulette_Buttons_Pressed>().GetBaseSkillSubType();
                return selectedType;
            }
        }

        return 0;
    }

    /// <summary>
    /// For each arrow i, reads the skill at wheel position ruletIndices[i]. Each non-zero skill
    /// fills the next free slot, so the slots stay packed. Example: roulette "3,0,…" with two
    /// arrows and no rotation reads positions 0 and 1, so skill 3 goes in slot 0 and the empty
    /// position adds nothing.
    /// </summary>
    private void UpdateObtainedSkillItems()
    {
        Player player = GameObject.Find("Player").GetComponent<Player>();
        // Needs at least eight entries; int.Parse throws on a value that is not a number.
        string[] obtainedSkills = equipment.cEquipment.roulette.Split(',');

        int obtainedCtr = 0;

        for (int i = 0; i < indicatorCount; i++)
        {
            int obtainedOrder = ruletIndices[i];

            int skillType = 0;

            skillType = int.Parse(obtainedSkills[obtainedOrder]);

            if (skillType != 0)
            {
                obtainedSkillSlots[obtainedCtr].SetActive(true);

                SkillMaskType maskType;
                SkillWeaponType weaponType;
                SkillShieldType shieldType;

                string description = string.Empty;
                string displayName = string.Empty;
                string spriteName = string.Empty;

                string paramStr = string.Empty;

                GameObject objSlot = obtainedSkillSlots[obtainedCtr];

                // The equipment type picks which enum names the skill, and that name is the lookup
                // key for text and sprite. If no type matches, the strings stay empty and the slot
                // shows blank.
                if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_MASK)
                {
                    maskType = (SkillMaskType)skillType;
                    description = player.localizationManager.GetSkillDesc(maskType.ToString());
                    displayName = player.localizationManager.GetSkillName(maskType.ToString());
                    spriteName = player.localizationManager.GetSkillSpriteName(maskType.ToString());
                    paramStr = player.localizationManager.GetSkillParameter(maskType.ToString(), "Medium", 1);
                }
                else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_WEAPON)
                {
                    weaponType = (SkillWeaponType)skillType;
                    description = player.localizationManager.GetSkillDesc(weaponType.ToString());
                    displayName = player.localizationManager.GetSkillName(weaponType.ToString());
                    spriteName = player.localizationManager.GetSkillSpriteName(weaponType.ToString());
                    paramStr = player.localizationManager.GetSkillParameter(weaponType.ToString(), "Medium", 1);
                }
                else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_SHIELD)
                {
                    shieldType = (SkillShieldType)skillType;
                    description = player.localizationManager.GetSkillDesc(shieldType.ToString());
                    displayName = player.localizationManager.GetSkillName(shieldType.ToString());
                    spriteName = player.localizationManager.GetSkillSpriteName(shieldType.ToString());
                    paramStr = player.localizationManager.GetSkillParameter(shieldType.ToString(), "Medium", 1);
                }

                // The parameter string is comma-separated, and its k-th value replaces placeholder
                // (p k+1) in the description. Example: "10,3" turns "Deal (p1) for (p2)s" into
                // "Deal 10 for 3s".
                string[] eachSkillParam = paramStr.Split(',');

                for (int k = 0; k < eachSkillParam.Length; k++)
                {
                    string pCode = "(p" + (k + 1) + ")";

                    if (description.Contains(pCode))
                    {
                        description = description.Replace(pCode, eachSkillParam[k]);
                    }
                }
            
                objSlot.transform.FindChild("Label_Desc").GetComponent<UILabel>().text = description;
                objSlot.transform.FindChild("Label_SkillName").GetComponent<UILabel>().text = displayName;
                objSlot.transform.FindChild("Sprite_Skill_Border").FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;

                // Clears both selection markers so a fresh result starts with nothing chosen.
                objSlot.transform.FindChild("Sprite_Select").transform.FindChild("Sprite_Selected").gameObject.SetActive(false);
                objSlot.transform.FindChild("Sprite_Selected").gameObject.SetActive(false);

                // GetSelectedBaseSkillSubType later reads this value back from the slot.
                objSlot.GetComponent<CraftRoulette_Buttons_Pressed>().SetBaseSkillSubType(skillType);

                obtainedCtr++;
            }
        }

        // When one arrow lands on an empty position, no slot appears, so the Add Skill button is
        // kept enabled. This runs inside ShowCollectables, before Update checks emptySkill, so
        // Update then skips greying the button out.
        if (indicatorCount == 1)
        {
            int obtainedOrder = ruletIndices[0];
            int skillType = int.Parse(obtainedSkills[obtainedOrder]);

            if (skillType == 0)
            {
                emptySkill = true;
                button_AddSkill.transform.FindChild("Sprite").GetComponent<UISprite>().color = beforeColorAssignBtn;
                button_AddSkill.transform.FindChild("Sprite").FindChild("Label").GetComponent<UILabel>().color = Color.white;
                button_AddSkill.transform.GetComponent<BoxCollider>().enabled = true;
            }
        }

        // Scrolls the slot list back to its start for the new result.
        scrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    /// <summary>
    /// Puts the wheel back to 0 degrees, stores the equipment and hides all result UI. Masks show
    /// an icon at every position, including 0, and set up Skill_Information_Pressed. Weapons and
    /// shields hide empty (0) positions. The loops expect every array to hold eight entries and
    /// indicatorCount to be at most 8.
    /// </summary>
    public void InitRoulette( Equipment _equipment)
    {
        SpinWheel.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

        equipment = _equipment;

        indicatorCount = equipment.cEquipment.indicatorCount;

        button_AddSkill.SetActive(false);
        button_SpinAgain.SetActive(false);
        label_SkillObtained.SetActive(false);
        labe_ChooseSkillDesc.SetActive(false);

        label_SpinDesc.SetActive(true);

        for (int i = 0; i < 8; i ++)
        {
            obtainedSkillSlots[i].SetActive(false);
        }

        for (int i = 0; i < 8; i++)
        {
            skillArrows[i].SetActive(false);
        }

        for (int i = 0; i < indicatorCount; i++)
        {
            skillArrows[i].SetActive(true);
        }

        for (int i = 0; i < 8; i++)
        {
            obtainedSkillSprites[i].SetActive(false);
        }

        string[] skills = equipment.cEquipment.roulette.Split(',');

        Player player = GameObject.Find("Player").GetComponent<Player>();
        for (int i = 0; i < 8; i++)
        {
            int skillType = int.Parse(skills[i]);
            // Each branch casts the same integer to a different enum, so the icon name depends on
            // the equipment type.
            if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_MASK)
            {
                SkillMaskType maskType = (SkillMaskType)skillType;

                string spriteName =  player.localizationManager.GetSkillSpriteName( maskType.ToString() );

                skillSpirtes[i].SetActive(true);
                skillSpirtes[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;

                skillSpirtes[i].GetComponent<Skill_Information_Pressed>().weaponShieldSkillType = string.Empty;
                skillSpirtes[i].GetComponent<Skill_Information_Pressed>().Init(equipment.cBaseEquipment.equipmentType, (int)maskType);
            }
            else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_WEAPON)
            {
                SkillWeaponType weaponType = (SkillWeaponType)skillType;
                
                if (skillType != 0)
                {
                     string spriteName =  player.localizationManager.GetSkillSpriteName( weaponType.ToString() );

                     skillSpirtes[i].SetActive(true);

                     skillSpirtes[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;

                      skillSpirtes[i].GetComponent<Skill_Information_Pressed>().weaponShieldSkillType = weaponType.ToString();
                }
                else
                {
                    skillSpirtes[i].SetActive(false);
                }

            }
            else if (equipment.cBaseEquipment.equipmentType == (int)EquipmentOption.EQO_LAYER_SHIELD)
            {
                SkillShieldType shieldType = (SkillShieldType)skillType;
                
                if (skillType != 0)
                {
                    string spriteName =  player.localizationManager.GetSkillSpriteName( shieldType.ToString() );

                    skillSpirtes[i].SetActive(true);

                     skillSpirtes[i].transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = spriteName;

                      skillSpirtes[i].GetComponent<Skill_Information_Pressed>().weaponShieldSkillType = shieldType.ToString();
                }
                else
                {
                    skillSpirtes[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each frame of a spin, SmoothDamp moves start toward end with a smooth time of 0.15 s.
    /// velocity starts at 0 every frame, so after the call it holds only this frame's speed.
    /// </summary>
    void Update()
    {
        if (bRuletUpdate)
        {
            float velocity = 0f;
            start = Mathf.SmoothDamp(start, end, ref velocity, 0.15f);
            SpinWheel.GetComponent<UISprite>().transform.localEulerAngles = new Vector3(0f, 0f, start);

            // The wheel moves in the negative direction, so velocity is negative while it turns.
            // The spin counts as done once velocity rises above -1.2, when the wheel is close to
            // end.
            if (velocity > -1.2f)
            {
                bRuletUpdate = false;
                bRuletCompleted = true;

                // ShowCollectables reads the wheel angle, which Unity reports in the range 0 to
                // 360, so a target such as -3870 reads as 90.
                ShowCollectables();

                bReadyToAssignSkill = true;

                button_AddSkill.SetActive(true);

                // Unless the single-arrow empty case set emptySkill, Add Skill stays grey and
                // unclickable until a slot is selected.
                if (!emptySkill)
                {
                    button_AddSkill.transform.GetComponent<BoxCollider>().enabled  = false;
                    button_AddSkill.transform.FindChild("Sprite").GetComponent<UISprite>().color = Color.gray;
                    button_AddSkill.transform.FindChild("Sprite").FindChild("Label").GetComponent<UILabel>().color = Color.black;
                }

                Player player = GameObject.Find("Player").GetComponent<Player>();
                // If an object named SpriteArrow2 exists, tutorialCtr is forced to 1 so the respin
                // step is reported. Otherwise the first spin reports the plain finish step.
                if(player.tutorialManager.bTutorial4_MaskCreation)
                {
                    GameObject objSelectSpin = GameObject.Find("SpriteArrow2");
                    if(objSelectSpin != null)
                    {
                        tutorialCtr = 1;
                    }

                    if(tutorialCtr == 0)
                    {
                        player.tutorialManager.SkillRoulette_Finished();
                    }

                    if(tutorialCtr == 1)
                    {
                        player.tutorialManager.SkillRouletteRespin_Finished();
                    }

                    tutorialCtr++;
                }
            }
        }
    }
    /// <summary>
    /// Clears the stored sub-type on every slot so a choice from an earlier spin cannot be
    /// assigned, and turns off the wheel collider so it cannot be pressed again mid-spin.
    /// </summary>
    public void StartSpinRoulette_Pressed()
    {
        //  initialize selected baseSkillSubTypes
        for (int i = 0; i < obtainedSkillSlots.Length; i++)
        {
            GameObject objSkillSlots = obtainedSkillSlots[i];

            objSkillSlots.GetComponent<CraftRoulette_Buttons_Pressed>().SetBaseSkillSubType(0);
        }

        SpinWheel.GetComponent<BoxCollider>().enabled = false;

        int indicator = equipment.cEquipment.indicator;

        bLockRullet = false;
        StartSpinRoulette( indicator );

        Player player = GameObject.Find("Player").GetComponent<Player>();
    }

    /// <summary>
    /// The target is ten full turns plus an offset p. For indicator 1, p is 0. Otherwise p = (10 -
    /// indicator - 1) * 45. Example: indicator 3 gives p = 270 and end = -3870, which reads as 90°.
    /// That falls in ShowCollectables' 65–110 band, so arrow 0 sits on position 2, which is
    /// indicator - 1.
    /// </summary>
    public void StartSpinRoulette(int indicator)
    {
        emptySkill = false;
        float p = 0f;
        int n = 0;
        if (indicator == 1)
        {
            p = 0f;
        }
        else
        {
            n = 10 - indicator;
            p = (n - 1) * 45f;
        }

        start = 0f;
        end = -(360f * 10 + p);

        bReadyToAssignSkill = false;

        // Hides the BackFromRulet sibling of the Add Skill button while the wheel spins.
        button_AddSkill.transform.parent.FindChild("BackFromRulet").gameObject.SetActive(false);

        bRuletUpdate = true;
        bLockRullet = true;

        label_SpinDesc.SetActive(false);


        Player player = GameObject.Find("Player").GetComponent<Player>();
        player.GetSoundManager().PlaySound("Sound/Sfx/SE_49_RouletSpin_loop_b.akb");

        // Stops any pending coroutine on this component, including an earlier sound coroutine, so
        // a respin's loop sound is not cut short by the old timer.
        StopAllCoroutines();
        StartCoroutine("RouletteSpinCoroutine", 1.3f);

        if (player.tutorialManager.bTutorial4_MaskCreation)
        {
            player.tutorialManager.SkillRoulette_Started();
        }
    }


    /// <summary>
    /// Swaps the spin loop sound for the end sound after waitTime. This timing is separate from
    /// Update's stop check.
    /// </summary>
    public IEnumerator RouletteSpinCoroutine(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Player player = GameObject.Find("Player").GetComponent<Player>();
        player.GetSoundManager().StopSound("Sound/Sfx/SE_49_RouletSpin_loop_b.akb");
        player.GetSoundManager().PlaySound("Sound/Sfx/SE_49_RouletEnd.akb");
    }

    /// <summary>
    /// Maps the settled angle into eight bands about 45° wide. Band k sets ruletIndices[i] = (k +
    /// i) % 8, so each arrow reads the next position along. Example: 95° falls in band 2, so arrows
    /// 0 to 2 read positions 2, 3 and 4.
    /// </summary>
    private void ShowCollectables()
    {
        float currentAngle = SpinWheel.GetComponent<UISprite>().transform.localEulerAngles.z;

        // The first band wraps through 0°, covering 335° to 360° and 0° to 20°.
        if (currentAngle >= 335f || currentAngle < 20)
        {
            ruletIndices[0] = 0;
            ruletIndices[1] = 1;
            ruletIndices[2] = 2;
            ruletIndices[3] = 3;
            ruletIndices[4] = 4;
            ruletIndices[5] = 5;
            ruletIndices[6] = 6;
            ruletIndices[7] = 7;
        }
        else if (currentAngle >= 20 && currentAngle < 65)
        {
            ruletIndices[0] = 1;
            ruletIndices[1] = 2;
            ruletIndices[2] = 3;
            ruletIndices[3] = 4;
            ruletIndices[4] = 5;
            ruletIndices[5] = 6;
            ruletIndices[6] = 7;
            ruletIndices[7] = 0;
        }
        else if (currentAngle >= 65 && currentAngle < 110)
        {
            ruletIndices[0] = 2;
            ruletIndices[1] = 3;
            ruletIndices[2] = 4;
            ruletIndices[3] = 5;
            ruletIndices[4] = 6;
            ruletIndices[5] = 7;
            ruletIndices[6] = 0;
            ruletIndices[7] = 1;
        }
        else if (currentAngle >= 110 && currentAngle < 154)
        {
            ruletIndices[0] = 3;
            ruletIndices[1] = 4;
            ruletIndices[2] = 5;
            ruletIndices[3] = 6;
            ruletIndices[4] = 7;
            ruletIndices[5] = 0;
            ruletIndices[6] = 1;
            ruletIndices[7] = 2;
        }
        else if (currentAngle >= 154 && currentAngle < 199)
        {
            ruletIndices[0] = 4;
            ruletIndices[1] = 5;
            ruletIndices[2] = 6;
            ruletIndices[3] = 7;
            ruletIndices[4] = 0;
            ruletIndices[5] = 1;
            ruletIndices[6] = 2;
            ruletIndices[7] = 3;
        }
        else if (currentAngle >= 199 && currentAngle < 244)
        {
            ruletIndices[0] = 5;
            ruletIndices[1] = 6;
            ruletIndices[2] = 7;
            ruletIndices[3] = 0;
            ruletIndices[4] = 1;
            ruletIndices[5] = 2;
            ruletIndices[6] = 3;
            ruletIndices[7] = 4;
        }
        else if (currentAngle >= 244 && currentAngle < 290)
        {
            ruletIndices[0] = 6;
            ruletIndices[1] = 7;
            ruletIndices[2] = 0;
            ruletIndices[3] = 1;
            ruletIndices[4] = 2;
            ruletIndices[5] = 3;
            ruletIndices[6] = 4;
            ruletIndices[7] = 5;
        }
        else if (currentAngle >= 290 && currentAngle < 335)
        {
            ruletIndices[0] = 7;
            ruletIndices[1] = 0;
            ruletIndices[2] = 1;
            ruletIndices[3] = 2;
            ruletIndices[4] = 3;
            ruletIndices[5] = 4;
            ruletIndices[6] = 5;
            ruletIndices[7] = 6;
        }

        for (int i = 0; i < 8; i++)
        {
            obtainedSkillSlots[i].SetActive(false);
        }

       

        // Arrow i lights the wheel position it landed on.
        for (int i = 0; i < indicatorCount; i++)
        {
            int index = ruletIndices[i];
            GameObject obj = obtainedSkillSprites[index];
            obj.SetActive(true);
        }

        label_SkillObtained.SetActive(true);

        labe_ChooseSkillDesc.SetActive(true);

        // A respin is offered while fewer than eight arrows are shown. The table is indexed by the
        // current count. Example: with 4 arrows, the label reads 60 and the text says "INCREASE 2
        // ARROW AND".
        if (indicatorCount <= 7)
        {
            int[] indicators = { 0, 15, 30, 40, 60, 60, 35, 35 };
            button_SpinAgain.SetActive(true);
            string newIndicatorStr = indicators[indicatorCount].ToString();

            button_SpinAgain.transform.FindChild("Sprite").FindChild("Label_TextBelowLane").GetComponent<UILabel>().text = newIndicatorStr.ToString();
           
            string incr = "1";
            if (indicatorCount >= 4)
                incr = "2";

            button_SpinAgain.transform.FindChild("Sprite").FindChild("Label_TextUpperLane").GetComponent<UILabel>().text = "INCREASE " + incr + " ARROW AND";
        }

        UpdateObtainedSkillItems();
    }

    /// <summary>
    /// Works only after a spin has settled. It clears both markers on every slot, marks slot
    /// _index, and makes Add Skill clickable with its normal colours.
    /// </summary>
    public void SelectSkill(int _index)
    {
        if (bReadyToAssignSkill)
        {
            for (int i = 0; i < obtainedSkillSlots.Length; i++)
            {
                obtainedSkillSlots[i].transform.FindChild("Sprite_Select").transform.FindChild("Sprite_Selected").gameObject.SetActive(false);
                obtainedSkillSlots[i].transform.FindChild("Sprite_Selected").gameObject.SetActive(false);                
            }

            obtainedSkillSlots[_index].transform.FindChild("Sprite_Select").transform.FindChild("Sprite_Selected").gameObject.SetActive(true);
            obtainedSkillSlots[_index].transform.FindChild("Sprite_Selected").gameObject.SetActive(true); 
           
            button_AddSkill.transform.FindChild("Sprite").GetComponent<UISprite>().color = beforeColorAssignBtn;
            button_AddSkill.transform.FindChild("Sprite").FindChild("Label").GetComponent<UILabel>().color = Color.white;
            button_AddSkill.transform.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Writes the new indicator and arrow count into both this field and the equipment, then
    /// rebuilds the wheel from 0° and spins to the new indicator.
    /// </summary>
    public void On_ServerCallback_Respin( int equipmentID, int _indicator, int _indicatorCount )
    {
        indicatorCount = _indicatorCount;
        equipment.cEquipment.indicatorCount = _indicatorCount;
        equipment.cEquipment.indicator = _indicator;

        InitRoulette(equipment);
        StartSpinRoulette( equipment.cEquipment.indicator );
    }

    /// <summary>
    /// Changes no local state. The new indicator values are applied when On_ServerCallback_Respin
    /// is called.
    /// </summary>
    public void RequestSpin()
    {
        Player player = GameObject.Find("Player").GetComponent<Player>();

        player.RequestSpinEquipmentRoulette(equipment.cEquipment.equipmentID);
    }

    /// <summary>
    /// Stores the container only when its crafted Equipment matches the one on the wheel, compared
    /// with ==. If no equipment is loaded, nothing is stored.
    /// </summary>
    public void SetCurrrentEquipmentContainerIfAnItemCrafted(GameObject container)
    {
        if (equipment != null && equipment == container.GetComponent<CraftTimingItem>().equipment_Crafted)
        {
            completedWeaponAndShieldEquipment = container;
        }
    }

    /// <summary>
    /// If the enabled craft panel is named Panel_CraftMask, the chosen sub-type goes to
    /// CreateEquipment, and 0 goes through when nothing is selected. Otherwise it goes to
    /// CreateWeaponShield, and both the container and equipment are cleared, so InitRoulette must
    /// run again before the next spin.
    /// </summary>
    public void AssignSkill()
    {
        int skill = GetSelectedBaseSkillSubType();

        CraftEquipmentMenu_Manager ceMgr = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>();

        if (ceMgr.enabledCraftPanel.transform.name == "Panel_CraftMask")
            ceMgr.CreateEquipment(equipment, skill);
        else
        {
            ceMgr.CreateWeaponShield(completedWeaponAndShieldEquipment, skill);
            completedWeaponAndShieldEquipment = null;
            equipment = null;
        }

        SpinWheel.GetComponent<BoxCollider>().enabled = true;
        BackFromRulet();
    }

    /// <summary>
    /// Returns to whichever craft panel is enabled, chosen by its name.
    /// </summary>
    public void BackFromRulet()
    {
        CraftEquipmentMenu_Manager ceMgr = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftEquipmentMenu_Manager>();

        if (ceMgr.enabledCraftPanel.transform.name == "Panel_CraftMask")
            ceMgr.EnableCraftMaskPanel();
        else
            ceMgr.EnableCraftWeaponAndShieldPanel();
    }
    

    public void SetCompletedBaseSkillSubType(int _skillSubType)
    {
        skillSubType = _skillSubType;
    }

    public void SetCompletedEquipment(GameObject _equipment)
    {
        completedEquipment = _equipment;
    }

    public void SetCompletedWeaponAndShieldEquipment(GameObject _equipment)
    {
        completedWeaponAndShieldEquipment = _equipment;
    }

    /// <summary>
    /// Shows or hides the child named Sprite_Pressed under the given transform.
    /// </summary>
    public void EnablePressedSprite(Transform _transform, bool _pressed)
    {
        _transform.FindChild("Sprite_Pressed").gameObject.SetActive(_pressed);
    }

    /// <summary>
    /// Stores prevPanel, which DisableCraftMaskPanels restores later. The coroutine yields once
    /// before switching panels.
    /// </summary>
    public void EnableRoulettePanel(GameObject _prevPanel)
    {
        label_LevelAndEnergyBars.SetActive(false);
        prevPanel = _prevPanel;
        StartCoroutine("EnableRoulettePanels", 0f);
        bLockRullet = false;
    }

    /// <summary>
    /// Shows the roulette panel, hides the previous panel and the home menu, and reports the
    /// tutorial step while the mask tutorial is active.
    /// </summary>
    IEnumerator EnableRoulettePanels(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        panel_Roulette.SetActive(true);
        prevPanel.SetActive(false);
        panel_HomeMenu.SetActive(false);
       

        Player player = GameObject.Find("Player").GetComponent<Player>();
        if(player.tutorialManager.bTutorial4_MaskCreation)
        {
            player.tutorialManager.AddSkillPanel_Opened();
        }
    }
    
    /// <summary>
    /// Reverses EnableRoulettePanel. prevPanel must have been set by that method first, or the
    /// coroutine fails on null.
    /// </summary>
    public void DisableCraftMaskPanel()
    {
        StartCoroutine("DisableCraftMaskPanels", 0f);
    }

    IEnumerator DisableCraftMaskPanels(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        panel_Roulette.SetActive(false);
        prevPanel.SetActive(true);
        panel_HomeMenu.SetActive(true);
    }
}
