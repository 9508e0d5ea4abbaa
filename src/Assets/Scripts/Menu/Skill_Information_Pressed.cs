/*
 * Shows a skill information popup while a skill icon is held and destroys it on release. If
 * weaponShieldSkillType is empty, the mask variant is shown and filled from the type and subtype
 * stored by Init; otherwise the weapon and shield variant is filled from that skill name.
 */
using UnityEngine;

public class Skill_Information_Pressed : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	private int equipmentType;
	private int equipmentSubType;
	
	private bool isDragged;
	
	/// <summary>
	/// An empty value makes ButtonPressed open the mask popup.
	/// </summary>
	public string weaponShieldSkillType = string.Empty;
	
	
	private GameObject skillInfoObj;
	
	public void Init(int type, int subType)
	{
		equipmentType = type;
		equipmentSubType = subType;
	}
	
	
	private void OnDrag()
	{
		isDragged = true;
	}
	
	private void OnPress(bool pressed)
	{
		if(pressed){
			// The flag is cleared before ButtonPressed runs, so a press always opens the popup;
			// the drag check there only stops calls made after a drag with no new press.
			isDragged = false;
			ButtonPressed();
			Tools.General.DebugLog("true");
		}
		if(!pressed){
			if(skillInfoObj != null) NGUITools.Destroy(skillInfoObj);
			Tools.General.DebugLog("false");	
		}
	}
	
	public void ButtonPressed()
	{
		
		if(isDragged) return;
		
		if(weaponShieldSkillType == string.Empty)
		{
			skillInfoObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("Prefabs/CraftEquipment/Skill_Information_Popup") as GameObject);
			// Level 0 is outside the listed levels 2 to 10, so no level line is highlighted.
			skillInfoObj.transform.GetComponent<Skill_Information>().SetSkillInformations(equipmentType,equipmentSubType,0);
			// Placed at the centre of UI Root at half scale.
			skillInfoObj.transform.localPosition = new Vector3(0,0,0);
			skillInfoObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			
			isDragged = false;
			
			GameObject p = null;
		
			GameObject Player = GameObject.Find("Player");
			GARNOREN.MotM.Player pManager = Player.GetComponent<GARNOREN.MotM.Player>();
			
			if( pManager.tutorialManager.bTutorial4_MaskCreation == true )
			{
				pManager.tutorialManager.AddSkill_LongPressed(p);
			}			
		}
		if(weaponShieldSkillType != string.Empty)
		{
			skillInfoObj = NGUITools.AddChild(GameObject.Find("UI Root"), Resources.Load("Prefabs/CraftEquipment/Skill_Information_Popup_WeaponAndShield") as GameObject);
			skillInfoObj.transform.GetComponent<Skill_Information>().SetWeaponAndShiledSkillInformation(weaponShieldSkillType);
			skillInfoObj.transform.localPosition = new Vector3(0,0,0);
			skillInfoObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			
			isDragged = false;
			
		}
	}
}
