/*
 * Tracks two skill gauges in points, one for normal battles and one for PvP, each capped at 1220
 * and split into five tiers of 244 points. AddToGauge and useGaugeSkill change the battle gauge
 * through UpdateGauge. UpdateGauge lights a black marker for each reached tier, plays a tier's
 * sound once per climb, and animates the gauge sprite's width toward the point value. The PvP
 * methods only keep the number, with no sprite or sound. useGaugeSkill needs Manager_Battle and
 * Interpreter_Battle on the same GameObject, and UpdateGauge needs a TweenWidth and a UISprite on
 * gaugeSprite.
 */
using UnityEngine;
using GARNOREN.MotM;

public class Manager_Gauge : MonoBehaviour
{
	public GameObject skill1Sprite;
	public GameObject skill2Sprite;
	public GameObject skill3Sprite;
	public GameObject skill4Sprite;
	public GameObject skill5Sprite;
	public GameObject gaugeSprite;
	/// <summary>
	/// Battle gauge points, capped at 1220 by UpdateGauge and used directly as the target pixel
	/// width of gaugeSprite.
	/// </summary>
	float gaugePoint;
	/// <summary>
	/// PvP gauge points, capped at 1220 by UpdateGauge_PvP and never drawn by this class.
	/// </summary>
	float gaugePointPvP;

	/// <summary>
	/// One flag per tier, from index 0 for 244 up to index 4 for 1220. A 1 means that tier's sound
	/// may still play and a 0 means it already played; UpdateGauge re-arms higher tiers when the
	/// gauge goes down.
	/// </summary>
	int[] flagGaugeSound = { 1, 1, 1, 1, 1 };
	// Use this for initialization
	void Start ()
	{
		Player player = GameObject.Find("Player").GetComponent<Player>();
		// Both tutorial battles start with 300 points, which falls in the first tier (244 to 487),
		// so a level 1 skill is usable at once.
		if(player.tutorialManager.bTutorial1_Battle || player.tutorialManager.bTutorial3_Battle2){
			AddToGauge(300);
		}
	}

	/// <summary>
	/// Only checks the PvP gauge and spends nothing. Each level costs 244 points, so level 3 needs
	/// 732; any level outside 1 to 5 returns false.
	/// </summary>
	public bool isSkillAvailable_PVP(int skillLevel)
	{
		if (skillLevel == 1 && gaugePointPvP >= 244)
		{
			return true;
		}
		else if (skillLevel == 2 && gaugePointPvP >= 488)
		{
			return true;
		}
		else if (skillLevel == 3 && gaugePointPvP >= 732)
		{
			return true;
		}
		else if (skillLevel == 4 && gaugePointPvP >= 976)
		{
			return true;
		}
		else if (skillLevel == 5 && gaugePointPvP >= 1220)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Same check on the battle gauge. For example, 800 points allows levels 1 to 3 but not level
	/// 4, which needs 976.
	/// </summary>
	public bool isSkillAvailable(int skillLevel)
	{
		if (skillLevel == 1 && gaugePoint >= 244)
		{
			return true;
		}
		else if (skillLevel == 2 && gaugePoint >= 488)
		{
			return true;
		}
		else if (skillLevel == 3 && gaugePoint >= 732)
		{
			return true;
		}
		else if (skillLevel == 4 && gaugePoint >= 976)
		{
			return true;
		}
		else if (skillLevel == 5 && gaugePoint >= 1220)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// If the PvP gauge holds enough points, spends 244 per level and returns true; otherwise
	/// nothing changes and it returns false.
	/// </summary>
	public bool useGaugeSkill_PvP(int skillLevel)
	{
		if (skillLevel == 1 && gaugePointPvP >= 244)
		{
			gaugePointPvP -= 244;
			UpdateGauge_PvP(gaugePointPvP);
			return true;
		}
		else if (skillLevel == 2 && gaugePointPvP >= 488)
		{
			gaugePointPvP -= 488;
			UpdateGauge_PvP(gaugePointPvP);
			return true;
		}
		else if (skillLevel == 3 && gaugePointPvP >= 732)
		{
			gaugePointPvP -= 732;
			UpdateGauge_PvP(gaugePointPvP);
			return true;
		}
		else if (skillLevel == 4 && gaugePointPvP >= 976)
		{
			gaugePointPvP -= 976;
			UpdateGauge_PvP(gaugePointPvP);
			return true;
		}
		else if (skillLevel == 5 && gaugePointPvP >= 1220)
		{
			gaugePointPvP -= 1220;
			UpdateGauge_PvP(gaugePointPvP);
			return true;
		}
		return false;
	}
	public bool useGaugeSkill(int skillLevel)
	{
		// The achievement progress and the used flag are recorded on every call before any check,
		// so they count even when no points are spent.
		Player player = base.gameObject.GetComponent<Manager_Battle>().player;
		player.achievementManager.SetAchievement(AchievementType.AT_MasteroftheMasks_I, 1);
		player.achievementManager.SetAchievement(AchievementType.AT_MasteroftheMasks_II, 1);
		player.achievementManager.SetAchievement(AchievementType.AT_MasteroftheMasks_III, 1);
		player.achievementManager.bGaugeSkill_Used = true;

		GameObject unit = base.gameObject.GetComponent<Interpreter_Battle>().GetCurrentUnit();
		Char cClass = unit.GetComponent<Char>();
		Unit CUnit = unit.GetComponent<Char>().GetUnit();
		// Both checks ask the localization manager whether the unit's mask type, as a string, has
		// a gauge-filling behaviour at the mask equipment's skill level. If either behaviour is
		// available, the call returns false with no points spent.
		bool isAvailable = player.localizationManager.IsBehaviourAvailable(cClass.GetSkillMaskType().ToString(), SkillBehaviour.SB_FILLGAUGE, CUnit.mask.cEquipment.skillLevel);
		if(isAvailable){return false;}

		bool isAvailable1 = player.localizationManager.IsBehaviourAvailable(cClass.GetSkillMaskType().ToString(), SkillBehaviour.SB_FILLGAUGE_PERCENT, CUnit.mask.cEquipment.skillLevel);
		if(isAvailable1){
			return false;
		}
		// Example: with 800 points and level 3, 800 >= 732, so 68 points remain and UpdateGauge
		// lights no tier.
		if (skillLevel == 1 && gaugePoint >= 244)
		{
			gaugePoint -= 244;
			UpdateGauge(gaugePoint);
			return true;
		}
		else if (skillLevel == 2 && gaugePoint >= 488)
		{
			gaugePoint -= 488;
			UpdateGauge(gaugePoint);
			return true;
		}
		else if (skillLevel == 3 && gaugePoint >= 732)
		{
			gaugePoint -= 732;
			UpdateGauge(gaugePoint);
			return true;
		}
		else if (skillLevel == 4 && gaugePoint >= 976)
		{
			gaugePoint -= 976;
			UpdateGauge(gaugePoint);
			return true;
		}
		else if (skillLevel == 5 && gaugePoint >= 1220)
		{
			gaugePoint -= 1220;
			UpdateGauge(gaugePoint);
			return true;
		}
		return false;
	}
	 
	/// <summary>
	/// Caps the value at 1220 and stores it, with no display work.
	/// </summary>
	public void UpdateGauge_PvP(float gaugePointPvP)
	{
		if (gaugePointPvP>1220)
		{
			gaugePointPvP = 1220;
		}
		this.gaugePointPvP = gaugePointPvP;
	}
	/// <summary>
	/// Caps the value at 1220 and stores it, then redraws everything. Tier markers are reset and
	/// the reached ones switched back on, sounds and flags are updated, and the width tween
	/// restarts from the current width.
	/// </summary>
	public void UpdateGauge(float gaugePoint)
	{
		if (gaugePoint>1220)
		{
			gaugePoint = 1220;
		}
		this.gaugePoint = gaugePoint;

		bool isGreaterThanBefore = true;
		TweenWidth tw = gaugeSprite.GetComponent<TweenWidth>();

		// Compares with the tween's from value, which the previous call set to the sprite width at
		// that moment, to tell a rise from a fall.
		if (gaugePoint > tw.from)
		{
			isGreaterThanBefore = true;
		}
		else {
			isGreaterThanBefore = false;	
		}
		
		// Turns all black markers off and all gray ones on first, so each branch below only has to
		// turn on the black markers of the tiers it reached.
		skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (false);
		skill2Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (false);
		skill3Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (false);
		skill4Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (false);
		skill5Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (false);

		skill1Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
		skill2Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
		skill3Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
		skill4Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
		skill5Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);

		// Reached only at exactly 1220, which includes any value clamped down from above.
		if (gaugePoint == 1220)
		{
			skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill2Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill3Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill4Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill5Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);

			GetComponent<Manager_Battle>().player.achievementManager.SetAchievement(AchievementType.AT_PowerOverwhelming, 1);	

			//Sound
			Player player = GetComponent<Manager_Battle>().player;
			// The sound plays and the flag is cleared, so staying in this tier stays silent until
			// a fall re-arms it.
			if (flagGaugeSound[4] == 1)
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_36_EXgageLv5.akb");
			if (flagGaugeSound[4] == 1)
				flagGaugeSound[4] = 0;
		}else if (gaugePoint < 1220 && gaugePoint >= 976)
		{
			skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill2Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill3Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill4Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill5Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			//Sound
			Player player = GetComponent<Manager_Battle>().player;
			if (flagGaugeSound[3] == 1)
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_35_EXgageLv4.akb");
			if (flagGaugeSound[3] == 1)
				flagGaugeSound[3] = 0;
			// On a fall into this tier, re-arms the sounds of the tiers above so that climbing
			// back into them plays them again.
			if (!isGreaterThanBefore)
			{
				flagGaugeSound[4] = 1;
			}
		}
		else if (gaugePoint < 976 && gaugePoint >= 732)
		{
			skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill2Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill3Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill4Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill5Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);

			//Sound
			Player player = GetComponent<Manager_Battle>().player;
			if (flagGaugeSound[2] == 1)
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_34_EXgageLv3.akb");
			if (flagGaugeSound[2] == 1)
				flagGaugeSound[2] = 0;
			if (!isGreaterThanBefore)
			{
				flagGaugeSound[3] = 1;
				flagGaugeSound[4] = 1;
			}
		}
		else if (gaugePoint < 732 && gaugePoint >= 488)
		{
			skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill2Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill3Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill4Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill5Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			//Sound
			Player player = GetComponent<Manager_Battle>().player;
			if(flagGaugeSound[1] == 1)
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_33_EXgageLv2.akb");
			if(flagGaugeSound[1] == 1)
				flagGaugeSound[1] = 0;
			if (!isGreaterThanBefore)
			{
				flagGaugeSound[2] = 1;
				flagGaugeSound[3] = 1;
				flagGaugeSound[4] = 1;
			}
		}
		else if (gaugePoint < 488 && gaugePoint >= 244)
		{
			skill1Sprite.transform.FindChild("BlackSprite").gameObject.SetActive (true);
			skill2Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill3Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill4Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			skill5Sprite.transform.FindChild("GraySprite").gameObject.SetActive (true);
			
			//Sound
			Player player = GetComponent<Manager_Battle>().player;
			if (flagGaugeSound[0] == 1)
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_32_EXgageLv1.akb");
			if (flagGaugeSound[0] == 1)
				flagGaugeSound[0] = 0;
			if (!isGreaterThanBefore)
			{
				flagGaugeSound[1] = 1;
				flagGaugeSound[2] = 1;
				flagGaugeSound[3] = 1;
				flagGaugeSound[4] = 1;
			}
		
		}else if(!isGreaterThanBefore){
			// Below 244 no marker is lit, and a fall to here re-arms every tier sound.
			flagGaugeSound[0] = 1;
			flagGaugeSound[1] = 1;
			flagGaugeSound[2] = 1;
			flagGaugeSound[3] = 1;
			flagGaugeSound[4] = 1;
		}

		// The tween starts from the width currently drawn, which may be mid-animation, and ends at
		// the point value cast to int, so 600.7 points gives a width of 600.
		int currentWidth = gaugeSprite.GetComponent<UISprite>().width;
		tw = gaugeSprite.GetComponent<TweenWidth> ();
		tw.enabled = false;
		tw.from = currentWidth;
		tw.to = (int)gaugePoint;
		tw.ResetToBeginning ();
		tw.enabled = true;
		
	}

	/// <summary>
	/// Adds to the PvP gauge; UpdateGauge_PvP caps the result at 1220.
	/// </summary>
	public void AddToGauge_PvP(float point)
	{
		float newGaugePointPvP = gaugePointPvP + point;
		UpdateGauge_PvP(newGaugePointPvP);
	}
	public void AddToGauge(float point)
	{
		

		float newGaugePoint = gaugePoint + point;
		UpdateGauge(newGaugePoint);

		// Sets the width tween again, from the sprite width read now to the new point value.
		int currentWidth = gaugeSprite.GetComponent<UISprite>().width;
		TweenWidth tw = gaugeSprite.GetComponent<TweenWidth> ();
		tw.enabled = false;
		tw.from = currentWidth;
		tw.to = (int)gaugePoint;
		tw.ResetToBeginning ();
		tw.enabled = true;
	}


	// Update is called once per frame
	void Update ()
	{
	
	}
}
