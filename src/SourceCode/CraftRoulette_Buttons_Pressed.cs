/*
 * Receives press and drag events on roulette UI objects and acts according to the object's name.
 * Actions go to the CraftRolette_Manager found on the CraftEquipmentMenu_Manager object. The same
 * component also holds the skill sub-type shown in a description slot. A drag sets isDragged,
 * which swallows the next release's button action.
 */
using UnityEngine;
using GARNOREN.MotM;

public class CraftRoulette_Buttons_Pressed : MonoBehaviour 
{
    /// <summary>
    /// Set by OnDrag and cleared on the next press event that reaches the else branch.
    /// </summary>
    private bool isDragged = false;
    /// <summary>
    /// Written by the manager and read back when a skill is assigned; 0 means no skill.
    /// </summary>
    private int skillSubType = 0;

    private Player player;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnDrag()
    {
        isDragged = true;
    }

    public void SetBaseSkillSubType( int _skillSubType)
    {
        skillSubType = _skillSubType;
    }

    public int GetBaseSkillSubType()
    {
        return skillSubType;
    }


    void OnPress(bool pressed)
    {
        // Player and manager are looked up by object name on every press.
        player = GameObject.Find("Player").GetComponent<Player>();
        CraftRolette_Manager crm = GameObject.Find("CraftEquipmentMenu_Manager").GetComponent<CraftRolette_Manager>();

        // Rulet spins on any release, even after a drag, because this check ignores isDragged.
        if (!pressed)
        {
            switch (this.transform.name)
            {
                case "Rulet":
                    crm.StartSpinRoulette_Pressed();
                    break;
            }
        }

        // A release with no drag triggers the button action. The eight description slots map to
        // indices 0 to 7.
        if (!pressed && !isDragged)
        {
            switch (this.transform.name)
            {

                case "BackFromRulet":
                    crm.BackFromRulet();
                    break;
                case "SpriteSKILLDesc1_Back":
                    crm.SelectSkill(0);
                    if(player.tutorialManager.bTutorial4_MaskCreation)
                    {
                        player.tutorialManager.AddSkill_SelectedFromLeft();
                    }
                    break;
                case "SpriteSKILLDesc2_Back":
                    crm.SelectSkill(1);
                    break;
                case "SpriteSKILLDesc3_Back":
                    crm.SelectSkill(2);
                    break;
                case "SpriteSKILLDesc4_Back":
                    crm.SelectSkill(3);
                    break;
                case "SpriteSKILLDesc5_Back":
                    crm.SelectSkill(4);
                    break;
                case "SpriteSKILLDesc6_Back":
                    crm.SelectSkill(5);
                    break;
                case "SpriteSKILLDesc7_Back":
                    crm.SelectSkill(6);
                    break;
                case "SpriteSKILLDesc8_Back":
                    crm.SelectSkill(7);
                    break;

                case "Button_ADDSKILL":
                    player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                    if (player.tutorialManager.bTutorial4_MaskCreation)
                    {
                        player.tutorialManager.AssignSkillButton_Pressed();
                    }

                    crm.EnablePressedSprite(this.transform, false);
                    crm.AssignSkill();
                    break;

                case "Button_SPINAGAIN":
                    player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");

                    if (player.tutorialManager.bTutorial4_MaskCreation)
                    {
                        player.tutorialManager.SkillSpinAgain_Pressed();
                    }

                    crm.EnablePressedSprite(this.transform, false);
                    crm.RequestSpin();
                    break;

                default:
                    break;
            }
        }
        else
        {
            // This branch also runs on press-down, so each new press clears a stale drag flag. The
            // pressed sprite hidden here is shown again by the block below when pressed is true.
            isDragged = false;

            switch(this.transform.name)
            {
                case "Button_ADDSKILL":
                    crm.EnablePressedSprite(this.transform, false);
                    break;

                case "Button_SPINAGAIN":
                     crm.EnablePressedSprite(this.transform, false);
                    break;

                case "Rulet":
                    break;

                default:
                    break;
            }
        }

        // Shows pressed feedback on Add Skill and Spin Again while they are held down.
        if (pressed)
        {
            switch (this.transform.name)
            {
                case "Button_ADDSKILL":
                     crm.EnablePressedSprite(this.transform, true);
                    break;

                case "Button_SPINAGAIN":
                     crm.EnablePressedSprite(this.transform, true);
                    break;
                    

                default:
                    break;
            }
        }
    }
}
