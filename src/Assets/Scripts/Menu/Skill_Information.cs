/*
 * Fills a skill information popup from localized text. The skill key is the name of a mask, weapon
 * or shield skill enum value, and the name, description, icon and, for masks, a per-level list are
 * looked up by that key. Placeholders of the form (pN) in descriptions are replaced with the
 * comma-separated values from the skill's "Medium" parameter row. The popup also holds skill
 * effect items under a SkillEffectItems child, and its Border sprite is stretched to fit how many
 * there are. The close button destroys the popup's parent.
 */
using UnityEngine;

public class Skill_Information : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	#region Object
	public GameObject label_SkillName;
	public GameObject label_Level;
	public GameObject labe_Description;
	public UILabel[] labels_skillDefs;
	
	public GameObject Sprite_Skill;
	#endregion
	
	/// <summary>
	/// Receives the multi-line level list built for mask skills.
	/// </summary>
	public UILabel label_skillDefs;
	
	/// <summary>
	/// type decides which skill enum subType is read as; if it matches none of the three, the key
	/// stays empty.
	/// </summary>
	public void SetSkillInformations(int type,int subType, int level)
	{
		string Type = string.Empty;
		if(type == (int)EquipType.EQUIP_TYPE_MASK ){ // mask
			Type = ((SkillMaskType)subType).ToString();
		}
		if(type == (int)EquipType.EQUIP_TYPE_WEAPON ){ // weapon
			Type = ((SkillWeaponType)subType).ToString();
		}
		if(type == (int)EquipType.EQUIP_TYPE_SHIELD ){ // shield
			Type = ((SkillShieldType)subType).ToString();
		}
		
		GameObject Player = GameObject.Find("Player");
		GARNOREN.MotM.Player pManager = Player.GetComponent<GARNOREN.MotM.Player>();
		string sName = pManager.localizationManager.GetSkillName(Type);		
		string sDescription = pManager.localizationManager.GetSkillDesc(Type);		
		string sSpriteName = pManager.localizationManager.GetSkillSpriteName(Type);		
		
		
		/*
		 * Skill Level Information
		 * 
		 * */
		// 스킬 레벨 정보 출력
		if(type == (int)EquipType.EQUIP_TYPE_MASK){
			string lvDefineString = string.Empty;
			// Lists levels 2 through 10. The line for the given level is tinted orange and the
			// rest white, so a level outside that range highlights no line.
			for(int i = 2; i < 11; ++i)
			{
				string hex = "[FFFFFF]";
				if(level == i) hex = "[FF9000]";
				
				string LvDescription = pManager.localizationManager.GetSkillLevelDesc(i, Type);		
				
				string param = pManager.localizationManager.GetSkillParameter(Type,"Medium",i);
				// Value N fills (pN): with a row of "15,3", (p1) becomes 15 and (p2) becomes 3,
				// and a placeholder with no value left stays as it is.
				string[] parameters = param.Split(',');
				
				for(int s = 0; s < parameters.Length; ++s)
				{				
					string replaceString = "(p"+(s+1)+")";
					
					if(LvDescription.Contains(replaceString))
					{
						LvDescription = LvDescription.Replace(replaceString,parameters[s]);
					}
				}
				
				
				string lvDefine = hex + "Lv"+i+": "+ LvDescription+"[-]";
				// The last line, level 10, gets no trailing newline.
				if(i<10)
					lvDefineString = lvDefineString + lvDefine +"\n";
				else
					lvDefineString = lvDefineString + lvDefine;
				
				
			}
			label_skillDefs.text = lvDefineString;
			
			
			label_Level.GetComponent<UILabel>().text = level + "/10";
		}
		else{
			// Weapon and shield skills have no level display, so the label is hidden.
			label_Level.SetActive(false);
		}
		
		
		// The main description always uses the level 1 parameter row.
		string param1 = pManager.localizationManager.GetSkillParameter(Type.ToString(),"Medium",1);
		string[] parameters1 = param1.Split(',');
		
		for(int s = 0; s < parameters1.Length; ++s)
		{
			string replaceString = "(p"+(s+1)+")";
			
			if(sDescription.Contains(replaceString))
			{
				sDescription = sDescription.Replace(replaceString,parameters1[s]);
			}
		}
		
	
		labe_Description.GetComponent<UILabel>().text = sDescription;
		label_SkillName.GetComponent<UILabel>().text = sName;
		UISprite sprite = Sprite_Skill.transform.FindChild("Sprite").GetComponent<UISprite>();
		sprite.spriteName = sSpriteName;
	}
	
	/// <summary>
	/// Does the same lookup and placeholder fill as SetSkillInformations, but keyed by a given
	/// skill name and with no level list.
	/// </summary>
	public void SetWeaponAndShiledSkillInformation(string _type)
	{
		GameObject Player = GameObject.Find("Player");
		GARNOREN.MotM.Player pManager = Player.GetComponent<GARNOREN.MotM.Player>();
		string sName = pManager.localizationManager.GetSkillName(_type);		
		string sDescription = pManager.localizationManager.GetSkillDesc(_type);		
		string sSpriteName = pManager.localizationManager.GetSkillSpriteName(_type);		
		
		
		string param1 = pManager.localizationManager.GetSkillParameter(_type.ToString(),"Medium",1);
		string[] parameters1 = param1.Split(',');
		
		for(int s = 0; s < parameters1.Length; ++s)
		{
			string replaceString = "(p"+(s+1)+")";
			
			if(sDescription.Contains(replaceString))
			{
				sDescription = sDescription.Replace(replaceString,parameters1[s]);
			}
		}
		
		
		labe_Description.GetComponent<UILabel>().text = sDescription;
		label_SkillName.GetComponent<UILabel>().text = sName;
		UISprite sprite = Sprite_Skill.transform.FindChild("Sprite").GetComponent<UISprite>();
		sprite.spriteName = sSpriteName;
		
	}
	
	public void UpdateBorder()
	{
		int count = transform.FindChild("SkillEffectItems").childCount;
		GameObject border = transform.FindChild("Border").GetComponent<UISprite>().gameObject;
		// Each effect item adds 70 units below a base of 20, so with three items the border's
		// bottom anchor sits at -230.
		border.GetComponent<UISprite>().bottomAnchor.absolute = (-20) - count*70;
		
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount still counts these children
	/// until then.
	/// </summary>
	public void DeleteSkillEffects()
	{
		GameObject ef = transform.FindChild("SkillEffectItems").gameObject;

		foreach(Transform child in ef.transform)
		{
			Destroy(child.gameObject);
		}
	}
	
	public GameObject CreateSkillEffect_Item(string iconSpriteName, string description)
	{
		GameObject parent =transform.FindChild("SkillEffectItems").gameObject;
		// Loads the prefab from Resources on each call and parents it under SkillEffectItems; the
		// border is then resized to include it.
		GameObject skillEffect = NGUITools.AddChild( parent, Resources.Load("Prefabs/CraftEquipment/SkillEffect_Item") as GameObject );
		skillEffect.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = iconSpriteName;
		skillEffect.transform.FindChild("Desc").GetComponent<UILabel>().text = description;
		
		
		UpdateBorder();
		return skillEffect;
	}
	
	
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch(buttonParams.buttonName)
		{			
			case "Sprite_Close" : 
				
					// Destroys the popup's parent; because Destroy is deferred, the tutorial check
					// below still runs.
					Destroy(transform.parent.gameObject);
				
				
				GameObject Player = GameObject.Find("Player");
				GARNOREN.MotM.Player pManager = Player.GetComponent<GARNOREN.MotM.Player>();
				
				if( pManager.tutorialManager.bTutorial4_MaskCreation == true )
				{
					pManager.tutorialManager.ClosesAddSkill_LongPressMenu();
				}
				break;
		}
	}
}
