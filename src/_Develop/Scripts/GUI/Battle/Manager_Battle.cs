/*
 * Drives the battle scene around the fight itself: setup of music, tutorial tweaks and boss
 * dialogue when the scene loads, pausing, button handling, and the wave-end and loss panels. A win
 * runs a chain of timed coroutines: the banner, posed copies of the team for the result cameras,
 * XP, level-ups and achievements, then the result screen in five phases (score, stars, player XP
 * bar, soft currency, unit XP), each starting the next. Each phase flags its runningAnims slot
 * while active, and Update shortens the flagged phase on a click. Several methods share result
 * state held in fields such as starRatio, nofLevelups and rewardXP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_Battle : MonoBehaviour 
{
	/// <summary>
	/// One flag per result-screen phase: 0 score counter, 1 stars, 2 player XP bar, 3 soft
	/// currency, 4 XP label. The RunningAnim*_Started and *_Finished coroutines set and clear them,
	/// and Update reads them to decide which phase a click should speed up.
	/// </summary>
	public bool[] runningAnims = new bool[5];
	public GARNOREN.MotM.Player player;
	public Tutorial tutorial;

	//References
	public GameObject UIRoot;
	public GameObject Controls;
	public GameObject[] Skills;
	public GameObject Container_WaveEnd;
	public GameObject Label_WaveCompleted;
	
	public GameObject Label_SoftCurrencyCollected;
	public GameObject Label_SoftCurTotal;
	public GameObject Container_Score;
	public GameObject Container_Rulet;
	public GameObject Container_Gauge;
	public GameObject Container_Win;
	public GameObject Container_Lose;
	public GameObject panel_paidContinue;
	public GameObject tutorialContainer;
	public GameObject MsgBoxPause;

	/// <summary>
	/// Soft currency gathered in the battle so far. AddToSoftCurrency raises it,
	/// SetTotalSoftCurrency replaces it and ShowWaveEnd_Container credits it to the player.
	/// </summary>
	public int totalSoftCurrency = 0;
	public int playerTotalXp = 0;
	
	/// <summary>
	/// Filled through AddAllyToList and AddEnemyToList. The getters hand out these same list
	/// objects, so callers share them.
	/// </summary>
	ArrayList allies = new ArrayList();
	ArrayList enemies = new ArrayList();
	
	/// <summary>
	/// Result-screen unit panels, indexed like the team. ContainerWin_Close uses Units[i] for team
	/// unit i, so it needs at least as many entries as there are team units.
	/// </summary>
	public GameObject[] Units;
	public GameObject[] End_Player_Label;
	public GameObject[] End_Player_Sprite;
	public GameObject Sprite_BonusRecipe;
	private Recipe bonusRecipe;

	public GameObject inputSoft;
	public GameObject inputHard;
	public GameObject inputTempo;

	public GameObject FriendRequestPanel;
	
	/// <summary>
	/// Click speed-up factor. Update multiplies the running phase's durations by it, so a 2 s
	/// counter becomes 0.2 s.
	/// </summary>
	float pressFactor = 0.1f;
	
	public GameObject Camera_ELF;
	public GameObject Camera_DWARF;
	public GameObject Camera_HUMAN;
	public GameObject Camera_FRIEND;

	public Material RT_DWARF_Material;
	public Material RT_HUMAN_Material;
	public Material RT_ELF_Material;

	public GameObject TransBack;
	
	public GameObject respinButton;
	public Material WeaponFX_Mat;
	public GameObject pauseButton;

	/// <summary>
	/// Set in OnLevelWasLoaded and read by CalculateXpPerUnit for the average wave level.
	/// </summary>
	private Battle_Spawner spawner;
	public float someValue;
	/// <summary>
	/// Player level-ups and bar fractions computed in EnableScoreItems. They are kept for
	/// AnimatePlayerLevel and for the click speed-up in Update, which both run later.
	/// </summary>
	int nofLevelups;
	float startXpPercent;
	float remainingXpPercent;
	/// <summary>
	/// Surviving team health over full health. It is set in ContainerWin_Close and read by
	/// GetNofStars and ShowStars.
	/// </summary>
	float starRatio;
	/// <summary>
	/// XP reward of the current map, set in ContainerWin_Close. StartXPAnim reads its value, so
	/// ContainerWin_Close must have run first.
	/// </summary>
	Reward rewardXP;

	/// <summary>
	/// Resolves the Player object and clears the phase flags. When the Player component is enabled,
	/// it also fills the debug inputs with soft currency, hard currency and battle tempo. Clearing
	/// bGaugeSkill_Used here lets ContainerWin_Close award the gauge-skill-free achievement, unless
	/// something sets the flag again during the battle.
	/// </summary>
	public void Start()
	{
		GameObject _player = GameObject.Find("Player");
		player = _player.GetComponent<GARNOREN.MotM.Player>();

		runningAnims[0] = false;
		runningAnims[1] = false;
		runningAnims[2] = false;
		runningAnims[3] = false;
		runningAnims[4] = false;
		
		if(player.enabled)
		{
			inputSoft.GetComponent<UIInput>().value = player.GetCPlayer().resource.ToString();
			inputHard.GetComponent<UIInput>().value = player.GetCPlayer().hardCurrency.ToString();
			inputTempo.GetComponent<UIInput>().value = player.GetBattleTempo().ToString();
		}

		player.achievementManager.bGaugeSkill_Used = false;

		// In this tutorial the gauge starts hidden and its bar tweens are cut to 0.25 s with no
		// delay. The five skill icons, Skill1_Sprite to Skill5_Sprite (hence i from 1 to 5), fade
		// instantly. Dialogue_Finished applies the same bar timings again.
		if(player.tutorialManager.bTutorial3_Battle2)
		{
			Container_Gauge.SetActive(false);

			GameObject c_gaugeBack = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").FindChild("GaugeBack").gameObject;
			GameObject c_gaugeFill = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").FindChild("GaugeFill_BackTrans").gameObject;

			//Change the progress and hp bar animation time
			c_gaugeBack.GetComponent<TweenWidth>().delay = 0.0f;
			c_gaugeBack.GetComponent<TweenWidth>().duration = 0.25f;
			c_gaugeFill.GetComponent<TweenWidth>().delay = 0.0f;
			c_gaugeFill.GetComponent<TweenWidth>().duration = 0.25f;
			
			//Change the animation time for the skill icons
			for(int i = 1; i < 6; i++)
			{
				GameObject currentSkill = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").FindChild("Skill" + i + "_Sprite").gameObject;
				currentSkill.GetComponent<TweenAlpha>().delay = 0.0f;
				currentSkill.GetComponent<TweenAlpha>().duration = 0.0f;
			}
		}		
	}

	public void SetkilledEnemies_Achievement()
	{
	}

	/// <summary>
	/// Unity calls this after a scene loads. It initialises the spawner, stops the map music, then
	/// picks how the battle opens: the intro dialogue in the first tutorial, a "_Start"
	/// conversation on boss scenes with base map 1, or one of two battle tracks at random.
	/// Dialogue_Finished undoes the dialogue setup.
	/// </summary>
	void OnLevelWasLoaded(int levelIndex)
	{
		spawner = GameObject.Find("Spawner").GetComponent<Battle_Spawner>();
		spawner.init();

		GameObject _player = GameObject.Find("Player");
		player = _player.GetComponent<GARNOREN.MotM.Player>();
		player.GetSoundManager().StopSound("Map.akb");

		Map currentMap = player.getCurrentMap();
		
		if(player.tutorialManager.bTutorial1_Battle)
		{
			player.dialogueManager.StartIntro();
		}
		else
		{
			//isFinalBossMap
			bool isWorld1Boss = levelIndex >= 6 && levelIndex <= 16; //levels 6 ~ 16
			// Scene index 17 joins the 6 to 16 range. Within these scenes only base map 1 opens
			// with dialogue; other maps just get battle music.
			if(isWorld1Boss || levelIndex == 17)
			{
				if(currentMap.cBaseMap.map == 1)
				{
					EnableBoxColliders(false);
					Container_Gauge.SetActive(false);
					
					EnableAutoAttackButton(false);
					
					player.dialogueManager.StartConversation("_Start");
					// timeScale 0 freezes gameplay and any scaled-time waits while the
					// conversation runs. Colliders, gauge and auto-attack are already off, so the
					// fight cannot be touched behind the dialogue.
					Time.timeScale = 0;
					
					// The found sprite is kept in the pauseButton field before being hidden,
					// because GameObject.Find does not return inactive objects afterwards.
					GameObject pauseButton = GameObject.Find("PauseSprite");
					this.pauseButton = pauseButton;
					if(pauseButton != null)
					{
						GameObject.Find("PauseSprite").SetActive(false);
					}
					player.GetSoundManager().PlaySound("Upbeat.akb");
				}
				else
				{
					// Random.Range with int arguments excludes the upper bound, so rnd is 0 or 1
					// and each track has an even chance.
					int rnd = Random.Range(0,2);
					if(rnd == 0)
					{
						player.GetSoundManager().PlaySound("Battle1_A.akb");
					}
					else
					{
						player.GetSoundManager().PlaySound("Battle1_B.akb");
					}
				}
			}
			else
			{
				int rnd = Random.Range(0,2);
				if(rnd == 0)
				{
					player.GetSoundManager().PlaySound("Battle1_A.akb");
				}
				else
				{
					player.GetSoundManager().PlaySound("Battle1_B.akb");
				}
			}
		}
		
		if(player.tutorialManager.bTutorial3_Battle2)
		{
			player.tutorialManager.Start_Tutorial3_Battle2();
		}
	}
	
	public ArrayList GetAllyList()
	{
		return allies;
	}
	public void AddAllyToList(GameObject ally)
	{
		allies.Add(ally);
	}
	
	public ArrayList GetEnemyList()
	{
		return enemies;
	}
	public void AddEnemyToList(GameObject enemy)
	{
		enemies.Add(enemy);
	}

	public void ShakeCamera(float magnitude, float duration)
	{
		GetComponent<ShakeCamera>().SetShakeValue(magnitude, duration);
	}

	/// <summary>
	/// Writes the three debug inputs back to the player. int.Parse and float.Parse throw on text
	/// that is not a number, which leaves the later fields unwritten. It then sends a release press
	/// to Button_Menu.
	/// </summary>
	public void SaveDebugTool()
	{

		player.GetCPlayer().resource = int.Parse(inputSoft.GetComponent<UIInput>().value);
		player.GetCPlayer().hardCurrency = int.Parse(inputHard.GetComponent<UIInput>().value);
		player.SetBattleTempo(float.Parse(inputTempo.GetComponent<UIInput>().value));

		GameObject.Find("Button_Menu").GetComponent<Battle_ButtonMenu_Pressed>().OnPress(false);
	}

	public void AddPlayerTotalXP(int totalXp)
	{
		playerTotalXp += totalXp;
	}

	/// <summary>
	/// Hides the wave-end panel and tells the spawner to go on, looking the spawner up again
	/// instead of using the cached field.
	/// </summary>
	public void ContinueToNextWave()
	{
		Container_WaveEnd.SetActive(false);
		GameObject.Find("Spawner").GetComponent<Battle_Spawner>().ContinueNextWave();
	}

	/// <summary>
	/// Shows the roulette panel with the bonus recipe sprite hidden. Outside the first tutorial it
	/// fills the friend request panel from lastSelectedFriend when isFriend is 0. The panel gets
	/// the name, mask level, time since last login, the base equipment's rarity and element
	/// sprites, the mask skill and a rendered preview. Any other isFriend value hides the panel.
	/// </summary>
	public void ShowRulet()
	{
		Container_Rulet.SetActive(true);
		Sprite_BonusRecipe.SetActive(false);

		if(player.tutorialManager.bTutorial1_Battle)
		{
			return;
		}

		CBaseMap currentMap = player.getCurrentMap().cBaseMap;
		Friends currentFriendsList = player.GetFriendsList();
		FriendDesc fd = currentFriendsList.GetFriend(player.lastSelectedFriend.PlayerID);
		if(player.lastSelectedFriend.isFriend == 0)
		{
			var shortDesc = player.lastSelectedFriend;
			var friend = FriendRequestPanel.transform.FindChild("Parent").FindChild("FriendButtonItem").gameObject;
			var time = ParseLastLoginTime(shortDesc.loginTime);
			var equip = player.GetBaseEquipment(shortDesc.equipmentSubType);
			friend.transform.FindChild("PlayerName").GetComponent<UILabel>().text = shortDesc.UserName;
			friend.transform.FindChild("Level").GetComponent<UILabel>().text = "LVL: " + shortDesc.MaskLevel;
			friend.transform.FindChild("LastLogin").GetComponent<UILabel>().text = "LAST LOGIN: " + time;
			var rareName = Equipment_Rarity_Sprite_Names.GetName(equip.rarity);
			friend.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = rareName;
			var elemental = Equipment_Element_Sprite_Names.GetName(equip.element);
			friend.transform.FindChild("Element").GetComponent<UISprite>().spriteName = elemental;
			// The numeric mask skill is cast to SkillMaskType, and its enum name is the key for
			// both the skill sprite and the localized skill name.
			SkillMaskType skillmask1 = (SkillMaskType)shortDesc.MaskSkill;
			var skillSpriteName = player.localizationManager.GetSkillSpriteName(skillmask1.ToString());
			friend.transform.FindChild("SkillBorder").GetChild(0).GetComponent<UISprite>().spriteName = skillSpriteName;
			var skillName = player.localizationManager.GetSkillName(skillmask1.ToString());
			friend.transform.FindChild("SkillName").GetComponent<UILabel>().text = skillName;
			var renderer = friend.transform.FindChild("RenderToTexture").GetComponent<RenderToTexture>();
			renderer.SetBaseEquipment(equip);
			FriendRequestPanel.SetActive(true);
		}
		else
		{
			FriendRequestPanel.SetActive(false);
		}
	}

	public string ParseLastLoginTime(string _timeStamp)
	{
		double d = System.Convert.ToDouble(_timeStamp);
		System.DateTime dt = new System.DateTime(1970,1,1,0,0,0,0);
		dt = dt.AddSeconds(d);
		int days = dt.Day;
		days = days - 1;
		int hours = dt.Hour;
		int mins = dt.Minute;
		int secs = dt.Second;
		string timeSinceLogIn = string.Empty;
		// Singular and plural differ only at exactly 1: 2 gives "2 Days" and 1 gives "1 Day".
		if(days != 0)
		{
			timeSinceLogIn = string.Format(days + " Days");
			if(days == 1)
			{
				timeSinceLogIn = string.Format(days + " Day");
			}
		}
		else if (hours != 0)
		{
			timeSinceLogIn = string.Format(hours + " Hours");
			if(hours == 1)
			{
				timeSinceLogIn = string.Format(hours + " Hour");
			}
		}
		else if (mins != 0)
		{
			timeSinceLogIn = string.Format(mins + " Mins");
			if(mins == 1)
			{
				timeSinceLogIn = string.Format(mins + " Min");
			}
		}
		else if(secs != 0)
		{
			timeSinceLogIn = string.Format(secs + " Secs");
			if(secs == 1)
			{
				timeSinceLogIn = string.Format(secs + " Sec");
			}
		}
		return timeSinceLogIn;
	}

	/// <summary>
	/// Dispatches UI buttons by their name; names not listed are ignored. Surrender and Retreat
	/// both stop the two battle tracks before loading HomeMenu. Retreat also resets timeScale
	/// through PauseBattle, since timeScale carries over into the next scene.
	/// </summary>
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch(buttonParams.buttonName)
		{
		case "ReviveButton":
			player.RequestPaidContinueQuest();
			break;

		case "SurrenderButton":
			//go back to the home screen
			player.GetSoundManager().StopSound("Battle1_A.akb");
			player.GetSoundManager().StopSound("Battle1_B.akb");
			panel_paidContinue.SetActive(false);
			Application.LoadLevel("HomeMenu");
			break;
		case "ButtonClose":
			FriendRequestPanel.SetActive(false);
			break;
		case "FriendRequestButton":
			{
				// The friend cap is 10 plus 2 per level above 1, counted over friends and pending
				// sent requests together. At level 5 the cap is 18, so 12 friends plus 6 sent
				// requests already block a new request. The panel closes either way.
				int numberOfFriends = player.GetFriendsList().GetNumOfFriends();
				int numberOfFriendsAllow = ((player.GetCPlayer().level - 1) * 2) + 10;
				int numberOfRequestsSent = player.GetFriendsRequestSentList().GetNumOfFriends();
				if((numberOfRequestsSent + numberOfFriends) >= numberOfFriendsAllow)
				{
					GameObject.Find("MsgBox").GetComponent<MsgBox>().ShowMessageBox("MAX FRIEND REQUEST REACHED", "You have reached the maximum number of friends and friend requests.", MessageButtons.MB_OK, null, string.Empty);
				}
				else
				{
					player.RequestSendFriendRequest(player.lastSelectedFriend.PlayerID);

					// Each of the three tiers is set with 1 when a request is sent.
					player.achievementManager.SetAchievement(AchievementType.AT_FriendorFoe_I, 1);
					player.achievementManager.SetAchievement(AchievementType.AT_FriendorFoe_II, 1);
					player.achievementManager.SetAchievement(AchievementType.AT_FriendorFoe_III, 1);
				}
				FriendRequestPanel.SetActive(false);
			}
			break;
		case "PauseSprite":
			MsgBoxPause.SetActive(true);
			MsgBoxPause.SetActive(false);
			MsgBoxPause.SetActive(true);
			PauseBattle(true);
			break;
		case "ButtonResume":
			PauseBattle(false);
			MsgBoxPause.SetActive(false);
			break;
		case "ButtonClosePause":
			PauseBattle(false);
			MsgBoxPause.SetActive(false);
			break;
		case "ButtonRetreat":
			//go back to home screen
			player.GetSoundManager().StopSound("Battle1_A.akb");
			player.GetSoundManager().StopSound("Battle1_B.akb");
			PauseBattle(false);
			Application.LoadLevel("HomeMenu");
			break;
		}
	}

	/// <summary>
	/// Pausing sets timeScale to 0 and turns off unit and gauge-skill colliders, so nothing in the
	/// fight can be tapped. Resuming sets timeScale to 1, not to any earlier value, and turns the
	/// colliders back on.
	/// </summary>
	public void PauseBattle(bool enable)
	{
		if(enable)	Time.timeScale = 0;
		else	Time.timeScale = 1;

		EnableBoxColliders(!enable);
		EnableGaugeCollider(!enable);
	}

	public Recipe GetBonusRecipe()
	{
		return bonusRecipe;
	}

	public void LevelCompleted()
	{
		
	}
	
	public void HideEnd_Container()
	{
		Container_Score.SetActive(false);
	}

	/// <summary>
	/// After waitTime, restarts the width tween from 323 times the start fraction to 323 times the
	/// end fraction over one second. A start of 0.25 and an end of 1.0 give 80 to 323. Disabling
	/// the tween before editing it and calling ResetToBeginning make it replay from the new values.
	/// </summary>
	IEnumerator AnimateXpBar_Coroutine(TweenWidth tweenWidth, float startXPPercent, float remainingXpPercent, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		tweenWidth.enabled = false;
		tweenWidth.delay = 0;
		tweenWidth.duration = 1.0f;

		tweenWidth.from = (int)(323 * startXPPercent);
		tweenWidth.to = (int)(323 * remainingXpPercent);
		tweenWidth.ResetToBeginning();
		tweenWidth.enabled = true;
	}

	/// <summary>
	/// Returns a posed copy to "idle" once its clamped victory clip has played.
	/// </summary>
	IEnumerator VictoryDuplicate_Finished(GameObject character, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		character.animation.CrossFade("idle", 0.3f);
	}

	/// <summary>
	/// After waitTime, plays the victory clip on the "dummy" copy under the camera that matches the
	/// mask's category; DuplicateHeroes sets those names. It then pops the unit's level label, adds
	/// a Label_LevelUp effect to it and raises the mask's equipment level by one.
	/// ContainerWin_Close schedules one call per level gained, so the level grows step by step in
	/// time with the bar.
	/// </summary>
	IEnumerator UnitLevelUp_Coroutine(GameObject unitSprite, Mask mask, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		//Victory pose
		if(mask.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
		{
			GameObject dwarfGameObject = Camera_DWARF.transform.FindChild("Position").FindChild("dummy").gameObject;
			// ClampForever holds the last victory frame until VictoryDuplicate_Finished
			// cross-fades to idle. That happens 0.2 s after the clip ends here and for the elf,
			// and 1.0 s after it for the human copy.
			dwarfGameObject.animation["DWARF01_victory_resultScreen"].wrapMode = WrapMode.ClampForever;
			dwarfGameObject.animation.CrossFade("DWARF01_victory_resultScreen", 0.0f);
			StartCoroutine(VictoryDuplicate_Finished(dwarfGameObject, dwarfGameObject.animation["DWARF01_victory_resultScreen"].length + 0.2f));
		}
		
		if(mask.cBaseEquipment.category == EquipmentCategory.EC_ELF)
		{
			GameObject elfGameObject = Camera_ELF.transform.FindChild("Position").FindChild("dummy").gameObject;
			elfGameObject.animation["victory"].wrapMode = WrapMode.ClampForever;
			elfGameObject.animation.CrossFade("victory", 0.0f);
			StartCoroutine(VictoryDuplicate_Finished(elfGameObject, elfGameObject.animation["victory"].length + 0.20f));
		}
		
		if(mask.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
		{
			GameObject humanGameObject = Camera_HUMAN.transform.FindChild("Position").FindChild("dummy").gameObject;
			humanGameObject.animation["victory"].wrapMode = WrapMode.ClampForever;
			humanGameObject.animation.CrossFade("victory", 0.0f);
			StartCoroutine(VictoryDuplicate_Finished(humanGameObject, humanGameObject.animation["victory"].length + 1.0f));
		}
		
		unitSprite.transform.FindChild("Level").FindChild("Label Level").GetComponent<TweenScale>().enabled = false;
		unitSprite.transform.FindChild("Level").FindChild("Label Level").GetComponent<TweenScale>().ResetToBeginning();
		unitSprite.transform.FindChild("Level").FindChild("Label Level").GetComponent<TweenScale>().enabled = true;

		GameObject levelupSprite = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/Label_LevelUp"), Vector3.zero, Quaternion.identity);
		levelupSprite.transform.parent = unitSprite.transform.FindChild("Level").FindChild("Label Level").transform;
		levelupSprite.transform.localPosition = Vector3.zero;
		levelupSprite.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		levelupSprite.GetComponent<TweenPosition>().enabled = true;
		levelupSprite.GetComponent<TweenAlpha>().enabled = true;
		
		mask.cEquipment.level++;
		unitSprite.transform.FindChild("Level").FindChild("Label Level").GetComponent<UILabel>().text = "LVL " + mask.cEquipment.level.ToString();
	}

	/// <summary>
	/// Waits for the score panel's "Back" width tween (its delay plus duration) before
	/// EnableScoreItems shows the result block and books the player's XP.
	/// </summary>
	public void PlayerLevelUp(float xpGained)
	{
		float duration = Container_Score.transform.FindChild("Anchor_Top").FindChild("Back").GetComponent<TweenWidth>().duration;
		float delay = Container_Score.transform.FindChild("Anchor_Top").FindChild("Back").GetComponent<TweenWidth>().delay;
		StartCoroutine(EnableScoreItems(duration + delay, xpGained));
	}

	/// <summary>
	/// Level-ups are counted before the player's level and total XP change, because GetNofLevelUps
	/// reads both. The label keeps the old level so UpdateXpBarPlayer can count it upward one step
	/// per level. The PathofGlory tiers are set when at least one level was gained, and both
	/// branches set the same three tiers.
	/// </summary>
	IEnumerator EnableScoreItems(float waitTime, float xpGained)
	{
		yield return new WaitForSeconds(waitTime);
		GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
		resultSpriteBack.SetActive(true);
		
		CPlayer cplayer = player.GetCPlayer();
		nofLevelups = GetNofLevelUps(cplayer, xpGained, out startXpPercent, out remainingXpPercent);
		
		GameObject levelLabel = resultSpriteBack.transform.FindChild("Sprite_LevelBack").FindChild("Label_Level").gameObject;
		levelLabel.GetComponent<UILabel>().text = cplayer.level.ToString();

		cplayer.level += nofLevelups;	
		// Mathf.Round rounds halves to even, so 10.5 XP is stored as 10.
		cplayer.totalXp += (int)Mathf.Round(xpGained);

		if(nofLevelups >= 1)
		{
			if(cplayer.level == 2)
			{
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_I, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_II, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_III, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_I, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_II, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_III, 1);
			}
			else
			{
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_I, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_II, 1);
				player.achievementManager.SetAchievement(AchievementType.AT_PathofGlory_III, 1);
			}
		}
	}
	
	/// <summary>
	/// Phase 2 of the result screen, reached from the last star tween. With level-ups the
	/// experience bar first fills from 0 to 1 in one second, then UpdateXpBarPlayer takes over.
	/// Without level-ups the bar fills from the stored start fraction to the remaining one. The
	/// soft-currency phase starts after (level-ups + 1) bar durations: with 2 level-ups and a 1 s
	/// bar, that is 3 s.
	/// </summary>
	public void AnimatePlayerLevel()
	{
		GameObject m_FillAmount = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("Sprite_LevelBack").FindChild("Sprite_ExperienceBar").gameObject;
		GameObject levelLabel = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("Sprite_LevelBack").FindChild("Label_Level").gameObject;
		
		m_FillAmount.GetComponent<FillAmount>().delayTime = 0;
		// These are started by name so Update can stop and restart them. StopCoroutine(string)
		// only reaches coroutines that were started with a string.
		StartCoroutine("RunningAnim2_Started", 0);
		// The finish time uses the bar duration as it stands before the level-up branch below sets
		// it to 1 s.
		StartCoroutine("RunningAnim2_Finished", 0.0f + m_FillAmount.GetComponent<FillAmount>().myAnimationDuration);
		
		if(nofLevelups > 0)
		{
			m_FillAmount.GetComponent<FillAmount>().myAnimationDuration = 1.0f;
			m_FillAmount.GetComponent<FillAmount>().fillStart = 0.0f;
			m_FillAmount.GetComponent<FillAmount>().fillFinish = 1.0f;
			m_FillAmount.GetComponent<FillAmount>().enabled = true;
			
			float nextAnimationStartTime = m_FillAmount.GetComponent<FillAmount>().delayTime + m_FillAmount.GetComponent<FillAmount>().myAnimationDuration;
			StartCoroutine(UpdateXpBarPlayer(nextAnimationStartTime, nofLevelups, startXpPercent, remainingXpPercent, m_FillAmount, levelLabel));
		}
		else
		{
			m_FillAmount.GetComponent<FillAmount>().enabled = false;
			m_FillAmount.GetComponent<FillAmount>().fillStart = startXpPercent;
			m_FillAmount.GetComponent<FillAmount>().fillFinish = remainingXpPercent;
			m_FillAmount.GetComponent<FillAmount>().enabled = true;
		}
		StartCoroutine("StartSoftAnim", (nofLevelups+1) * m_FillAmount.GetComponent<FillAmount>().myAnimationDuration);
	}

	/// <summary>
	/// Handles one level-up per call. It counts down, raises the level label by one from its
	/// current text and adds a Label_Level_Effect under the bar's parent. On the last level it runs
	/// the final partial fill; otherwise it runs another full fill and calls itself again after one
	/// bar duration. With 2 level-ups the label goes L, L+1, L+2, and the bar fills fully twice
	/// before the partial fill.
	/// </summary>
	IEnumerator UpdateXpBarPlayer(float waitTime, int nofLevelups, float fillStart, float fillFinish, GameObject experienceBar, GameObject levelLabel)
	{
		yield return new WaitForSeconds(waitTime);
		nofLevelups--;

		//UPDATE LEVEL LABEL
		int currentLevel = int.Parse(levelLabel.GetComponent<UILabel>().text);
		++currentLevel;
		levelLabel.GetComponent<UILabel>().text = currentLevel.ToString();
		
		GameObject experienceBarParent = experienceBar.transform.parent.gameObject;
		GameObject effectLabel = NGUITools.AddChild(experienceBarParent ,(GameObject)Resources.Load("Prefabs/Battle/Label_Level_Effect"));
		effectLabel.GetComponent<UILabel>().text = currentLevel.ToString();
		
		//UPDATE XP BAR
		if(nofLevelups == 0)
		{
			experienceBar.GetComponent<FillAmount>().delayTime = 0; 
			experienceBar.GetComponent<FillAmount>().enabled = false;
			experienceBar.GetComponent<FillAmount>().fillStart = fillStart;
			experienceBar.GetComponent<FillAmount>().fillFinish = fillFinish;
			experienceBar.GetComponent<FillAmount>().enabled = true;
		}
		else
		{
			experienceBar.GetComponent<FillAmount>().enabled = false;
			experienceBar.GetComponent<FillAmount>().fillStart = 0.0f;
			experienceBar.GetComponent<FillAmount>().fillFinish = 1.0f;
			experienceBar.GetComponent<FillAmount>().enabled = true;	
			
			StartCoroutine(UpdateXpBarPlayer(experienceBar.GetComponent<FillAmount>().myAnimationDuration, nofLevelups, fillStart, fillFinish, experienceBar, levelLabel));
		}
	}

	/// <summary>
	/// Phase 3 counts LabelSoftData up to the map's soft-currency reward and pops the label. It
	/// marks the phase as running and chains StartXPAnim after the counter's duration.
	/// </summary>
	IEnumerator StartSoftAnim(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
		UILabel labelSoftData = resultSpriteBack.transform.FindChild("LabelSoftData").GetComponent<UILabel>();
		
		Map map = player.getCurrentMap();
		Reward softCurrencyReward = map.GetReward(RewardType.RT_SoftCurrency);

		labelSoftData.GetComponent<ScoreCounter>().delayTime = 0;
		labelSoftData.GetComponent<ScoreCounter>().value = softCurrencyReward.value;
		labelSoftData.GetComponent<ScoreCounter>().enabled = true;

		TweenScale tweenScale = labelSoftData.GetComponent<TweenScale>();
		tweenScale.delay = labelSoftData.GetComponent<ScoreCounter>().delayTime;
		tweenScale.enabled = true;

		StartCoroutine("RunningAnim3_Started", labelSoftData.GetComponent<ScoreCounter>().delayTime);
		StartCoroutine("RunningAnim3_Finished", labelSoftData.GetComponent<ScoreCounter>().delayTime + labelSoftData.GetComponent<ScoreCounter>().animationDuration);

		StartCoroutine("StartXPAnim", labelSoftData.GetComponent<ScoreCounter>().animationDuration);
	}

	/// <summary>
	/// Phase 4 uses the same pattern for LabelXPData with the XP reward value. It then shows the
	/// victory button after the counter's duration through EnableNextButton_Coroutine.
	/// </summary>
	IEnumerator StartXPAnim(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
		UILabel labelXPData = resultSpriteBack.transform.FindChild("LabelXPData").GetComponent<UILabel>();
		
		labelXPData.GetComponent<ScoreCounter>().delayTime = 0;
		labelXPData.GetComponent<ScoreCounter>().value = rewardXP.value;
		labelXPData.GetComponent<ScoreCounter>().enabled = true;
		
		TweenScale tweenScale = labelXPData.GetComponent<TweenScale>();
		tweenScale.delay = labelXPData.GetComponent<ScoreCounter>().delayTime;
		tweenScale.enabled = true;
		
		StartCoroutine("RunningAnim4_Started", labelXPData.GetComponent<ScoreCounter>().delayTime);
		StartCoroutine("RunningAnim4_Finished", labelXPData.GetComponent<ScoreCounter>().delayTime + labelXPData.GetComponent<ScoreCounter>().animationDuration);

		StartCoroutine("EnableNextButton_Coroutine", labelXPData.GetComponent<ScoreCounter>().animationDuration);
	}

	IEnumerator EnableNextButton_Coroutine(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);

		GameObject labelNext = Container_Score.transform.FindChild("Anchor_BottomRight").FindChild("Button Victory").gameObject;
		labelNext.SetActive(true);
	}
	
	/// <summary>
	/// Maps starRatio to stars: above 0.666666 gives 3, above 0.333333 gives 2, anything else gives
	/// 1. A ratio of 0.7 gives 3, 0.5 gives 2 and 0.2 gives 1. A NaN ratio fails both tests and
	/// gives 1.
	/// </summary>
	public int GetNofStars()
	{
		if(starRatio > 0.666666f)
		{
			return 3;
		}
		if(starRatio > 0.333333f)
		{
			return 2;
		}
		return 1;
	}
	
	/// <summary>
	/// Plays as many star tweens as GetNofStars returns, staggered at 0, 0.5 and 1.0 s. It hooks
	/// AnimatePlayerLevel to the last star's finish so the player XP phase follows. Only the
	/// three-star branch marks phase 1 as running, so only there can a click shorten the stars.
	/// </summary>
	public void ShowStars()
	{
		GameObject star1Sprite, star2Sprite, star3Sprite;
		TweenScale star1Sprite_TweenScale;
		TweenScale star2Sprite_TweenScale;
		TweenScale star3Sprite_TweenScale;
		
		if(starRatio > 0.666666f)
		{
			star1Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar1").gameObject;
			star2Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar2").gameObject;
			star3Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar3").gameObject;
			
			star1Sprite_TweenScale = star1Sprite.GetComponent<TweenScale>();
			star2Sprite_TweenScale = star2Sprite.GetComponent<TweenScale>();
			star3Sprite_TweenScale = star3Sprite.GetComponent<TweenScale>();
			
			star1Sprite_TweenScale.delay = 0.0f;	
			star2Sprite_TweenScale.delay = 0.5f;	
			star3Sprite_TweenScale.delay = 1.0f;	
			
			star1Sprite_TweenScale.enabled = true;
			star2Sprite_TweenScale.enabled = true;
			star3Sprite_TweenScale.enabled = true;
			
			StartCoroutine("RunningAnim1_Started", star1Sprite_TweenScale.delay);
			StartCoroutine("RunningAnim1_Finished", star3Sprite_TweenScale.delay + star3Sprite_TweenScale.duration);
			star3Sprite_TweenScale.SetOnFinished(this.AnimatePlayerLevel);
			
		}
		else if(starRatio > 0.333333f)
		{
			star1Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar1").gameObject;
			star2Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar2").gameObject;
			
			star1Sprite_TweenScale = star1Sprite.GetComponent<TweenScale>();
			star2Sprite_TweenScale = star2Sprite.GetComponent<TweenScale>();
			
			star1Sprite_TweenScale.delay = 0.0f;	
			star2Sprite_TweenScale.delay = 0.5f;	
			
			star1Sprite_TweenScale.enabled = true;
			star2Sprite_TweenScale.enabled = true;
			
			star2Sprite_TweenScale.SetOnFinished(this.AnimatePlayerLevel);
		}
		else
		{
			star1Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar1").gameObject;
			star1Sprite.GetComponent<TweenScale>().enabled = true;
			
			star1Sprite_TweenScale = star1Sprite.GetComponent<TweenScale>();
			
			star1Sprite_TweenScale.delay = 0.0f;
			star1Sprite_TweenScale.enabled = true;
			
			star1Sprite_TweenScale.SetOnFinished(this.AnimatePlayerLevel);
		}
	}

	/// <summary>
	/// The true argument includes inactive children, so every part of the model, hidden or not,
	/// moves to the given layer.
	/// </summary>
	private static void SetLayerOnAll (GameObject obj, int layer)
	{		
		foreach (Transform trans in obj.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// Spawns a second copy of each team unit and of the friend unit for the result screen. Each
	/// copy is untagged, so "Ally" tag searches skip it. It gets the render-texture material for
	/// its category, is parented to that category's camera at the origin, turned -45 degrees and
	/// moved to layer 10. Its Char_Ally component is removed and an idle clip plays. Team copies
	/// are named "dummy" so UnitLevelUp_Coroutine can find them. A category other than dwarf, elf
	/// or human leaves cameraPosition null, and the parenting step throws.
	/// </summary>
	public void DuplicateHeroes()
	{
		Camera_ELF.SetActive(true);
		Camera_DWARF.SetActive(true);
		Camera_HUMAN.SetActive(true);
		Camera_FRIEND.SetActive(true);

		Battle_Spawner spawner = GameObject.Find("Spawner").GetComponent<Battle_Spawner>();

		//TEAM
		int count = player.GetNofTeamUnits();
		for(int i = 0; i < count; ++i)
		{
			Unit unit = player.GetTeamUnit(i);
			GameObject gameObject = spawner.AddAllyUnit(unit, true);
			gameObject.tag = "Untagged";
			gameObject.name = "dummy";

			GameObject cameraPosition = null;
			
			if(unit.mask.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
			{
				cameraPosition = Camera_DWARF.transform.FindChild("Position").gameObject;
				gameObject.GetComponent<Char>().meshObject.renderer.material = RT_DWARF_Material;		

				// The dwarf's shield and sword are the first children of its weapon bones, and
				// they are removed from the copy.
				GameObject shield = gameObject.transform.FindChild("DWARF01:Root").FindChild("DWARF01:Lf_Weapon").GetChild(0).gameObject;
				GameObject sword = gameObject.transform.FindChild("DWARF01:Root").FindChild("DWARF01:Rt_Weapon").GetChild(0).gameObject;
				Destroy(shield);
				Destroy(sword);
			}
			
			if(unit.mask.cBaseEquipment.category == EquipmentCategory.EC_ELF)
			{
				cameraPosition = Camera_ELF.transform.FindChild("Position").gameObject;
				gameObject.GetComponent<Char>().meshObject.renderer.material = RT_ELF_Material;
			}
			
			if(unit.mask.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
			{
				cameraPosition = Camera_HUMAN.transform.FindChild("Position").gameObject;
				gameObject.GetComponent<Char>().meshObject.renderer.material = RT_HUMAN_Material;
			}

			gameObject.transform.parent = cameraPosition.transform;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localEulerAngles = new Vector3(0.0f,-45.0F,0.0f);
			gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			SetLayerOnAll (gameObject, 10);
			Destroy (gameObject.GetComponent<Char_Ally> ());
			if (unit.mask.cBaseEquipment.category == EquipmentCategory.EC_DWARF) {
				gameObject.animation.Play ("DWARF01_idle01_resultScreen");
			} else {
				gameObject.animation.Play ("idle");
			}
		}
		
		//FRIEND
		Unit friendUnit = player.GetAllyUnit();
		if(friendUnit  != null)
		{
			GameObject gameUnit = spawner.AddAllyUnit(friendUnit, true);
			gameUnit.tag = "Untagged";
			
			GameObject cameraPosition = null;
			cameraPosition = Camera_FRIEND.transform.FindChild("Position").gameObject;
			
			if(friendUnit.mask.cBaseEquipment.category == EquipmentCategory.EC_DWARF)
			{
				gameUnit.GetComponent<Char>().meshObject.renderer.material = RT_DWARF_Material;
				GameObject shield = gameUnit.transform.FindChild("DWARF01:Root").FindChild("DWARF01:Lf_Weapon").GetChild(0).gameObject;
				GameObject sword = gameUnit.transform.FindChild("DWARF01:Root").FindChild("DWARF01:Rt_Weapon").GetChild(0).gameObject;
				Destroy(shield);
				Destroy(sword);
			}
			
			if(friendUnit.mask.cBaseEquipment.category == EquipmentCategory.EC_ELF)
			{
				gameUnit.GetComponent<Char>().meshObject.renderer.material = RT_ELF_Material;
			}

			if(friendUnit.mask.cBaseEquipment.category == EquipmentCategory.EC_HUMAN)
			{
				gameUnit.GetComponent<Char>().meshObject.renderer.material = RT_HUMAN_Material;
			}

			gameUnit.transform.parent = cameraPosition.transform;
			gameUnit.transform.localPosition = Vector3.zero;
			gameUnit.transform.localEulerAngles = new Vector3(0.0f, -45.0F,0.0f);
			gameUnit.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			SetLayerOnAll(gameUnit, 10);
			Destroy (gameUnit.GetComponent<Char_Ally>());
			if (friendUnit.mask.cBaseEquipment.category == EquipmentCategory.EC_DWARF) {
				gameUnit.animation.Play ("DWARF01_idle01_resultScreen");
			} else {
				gameUnit.animation.Play ("idle");
			}
		}
	}

	/// <summary>
	/// Scales the unit's share of XP by how far its level, times a rarity multiplier, sits from the
	/// spawner's average wave level, rounded to a whole step. Higher units lose 10, 30, 50, 70 or
	/// 90 percent, lower units gain 10 to 50 percent, and a difference of 0 leaves the XP
	/// unchanged. Example: level 12, rarity 1 and average 10 give a difference of 2, so 90 XP
	/// becomes 63. Math.Round rounds halves to even, so 2.5 counts as 2.
	/// </summary>
	private float CalculateXpPerUnit(Unit unit, float xp)
	{
		// Indexed by rarity. Rarity 0 maps to 0, which makes the unit's level count as 0 so it
		// gains XP against any positive wave level. A rarity above 3 throws.
		var equipmentRarityMuliplier = new float[]{ 0f, 1f, 1f, 1f };

		var averageWaveLevel = spawner.CalcAverageWaveLevel();
		var rarityScale = equipmentRarityMuliplier [unit.mask.cBaseEquipment.rarity];
		var levelDifference = (unit.mask.cEquipment.level * rarityScale) - averageWaveLevel;
		var roundedDif = (int)System.Math.Round(levelDifference);

		/* calculate modifier xp given xp */
		if(roundedDif == 1)
		{
			xp -= (xp * 0.10f);
		}
		else if (roundedDif == 2)
		{
			xp -= (xp * 0.30f);
		}
		else if (roundedDif == 3)
		{
			xp -= (xp * 0.50f);
		}
		else if (roundedDif == 4)
		{
			xp -= (xp * 0.70f);
		}
		else if (roundedDif >= 5)
		{
			xp -= (xp * 0.90f);
		}
		else if (roundedDif == -1)
		{
			xp += (xp * 0.10f);
		}
		else if (roundedDif == -2)
		{
			xp += (xp * 0.20f);
		}
		else if (roundedDif == -3)
		{
			xp += (xp * 0.30f);
		}
		else if (roundedDif == -4)
		{
			xp += (xp * 0.40f);
		}
		else if (roundedDif <= -5)
		{
			xp += (xp * 0.50f);
		}

		return xp;
	}
	
	/// <summary>
	/// Builds the victory result screen, 0.75 s after the banner starts fading. In order it hides
	/// pause, awards unharmed-unit achievements, creates the posed copies and sets the clear
	/// achievements. Then either a tutorial shortcut runs, or the full result does: per-unit XP and
	/// level-up animations, the score counter that starts the phase chain, the bonus recipe card,
	/// the star ratio, and the map and team achievements.
	/// </summary>
	IEnumerator ContainerWin_Close(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		GameObject pauseSprite = GameObject.Find("PauseSprite");
		{
			if(pauseSprite != null)
			{
				GameObject.Find("PauseSprite").SetActive(false);
			}			
		}
		// Scenes with elementType 4 swap the main directional light for the gray one on the result
		// screen.
		if(player.getCurrentMap().cBaseMap.elementType == 4)
		{
			GameObject.Find("Generic Directional light").SetActive(false);
			GameObject.Find("DirectionalLight_Gray").GetComponent<Light>().enabled = true;
		}

		//ACHIEVEMENT FOR UNHARMED UNITS
		GameObject[] allies = GameObject.FindGameObjectsWithTag("Ally");
		int fullHealthCtr = 0;
		foreach( GameObject ally in allies )
		{

			Char_Ally allyChar = ally.GetComponent<Char_Ally>();
			Unit unit = allyChar.GetUnit();
			if(unit == player.GetAllyUnit())
			{	
				continue;
			}


			if(allyChar.HP_Capacity - unit.mask.cEquipment.health < 0.000001f)
			{
				if(unit.cUnit.race == 2)
				{
					player.achievementManager.SetAchievement(AchievementType.AT_WithoutaScratchDwarf, 1);
					fullHealthCtr++;
				}
				if(unit.cUnit.race == 1)
				{
					player.achievementManager.SetAchievement(AchievementType.AT_WithoutaScratchElf, 1);
					fullHealthCtr++;
				}
				if(unit.cUnit.race == 3)
				{
					player.achievementManager.SetAchievement(AchievementType.AT_WithoutaScratchHuman, 1);
					fullHealthCtr++;

				}
			}
		}

		if(fullHealthCtr == 3)
		{
			player.achievementManager.SetAchievement(AchievementType.AT_WithoutaScratchTeam, 1);
		}

		DuplicateHeroes();

		player.achievementManager.SetAchievement(AchievementType.AT_Pasha_I, 1);
		player.achievementManager.SetAchievement(AchievementType.AT_Pasha_II, 1);
		player.achievementManager.SetAchievement(AchievementType.AT_Pasha_III, 1);

		// bGaugeSkill_Used was cleared in Start, so this holds when no gauge skill was flagged
		// during the battle.
		if(!player.achievementManager.bGaugeSkill_Used)
		{
			player.achievementManager.SetAchievement(AchievementType.AT_MostCompleteFighter, 1);
		}

		Container_Win.SetActive(false);
		Container_Score.SetActive(true);
		
		// In the second tutorial this ends the tutorial and returns home without a result screen.
		// In the first tutorial it hides the portraits, books 20 player XP and shows fixed values
		// of 100 with all three stars, then hands over to the tutorial dialogue. Neither branch
		// runs the per-unit XP below.
		if(player.tutorialManager.bTutorial3_Battle2)
		{
			player.tutorialManager.End_Tutorial3_Battle2();
			Application.LoadLevel("HomeMenu");
			yield break;
		} else if(player.tutorialManager.bTutorial1_Battle)
		{
			Container_Score.transform.FindChild("dwarf2D").gameObject.SetActive(false);
			Container_Score.transform.FindChild("elf2D").gameObject.SetActive(false);
			Container_Score.transform.FindChild("human2D").gameObject.SetActive(false);
			Container_Score.transform.FindChild("friend").gameObject.SetActive(false);
			PlayerLevelUp(20.0f);

			GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
			UILabel labelScoreTut = resultSpriteBack.transform.FindChild("LabelScoreData").GetComponent<UILabel>();
			labelScoreTut.GetComponent<ScoreCounter>().value = 100;
			labelScoreTut.GetComponent<ScoreCounter>().enabled = true;

			GameObject star1Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar1").gameObject;
			GameObject star2Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar2").gameObject;
			GameObject star3Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar3").gameObject;

			star1Sprite.GetComponent<TweenScale>().enabled = true;
			star2Sprite.GetComponent<TweenScale>().enabled = true;
			star3Sprite.GetComponent<TweenScale>().enabled = true;

			UILabel labelXPData = resultSpriteBack.transform.FindChild("LabelXPData").GetComponent<UILabel>();
			UILabel labelSoftData = resultSpriteBack.transform.FindChild("LabelSoftData").GetComponent<UILabel>();
			
			labelXPData.GetComponent<ScoreCounter>().value = 100;
			labelXPData.GetComponent<ScoreCounter>().enabled = true;
			
			TweenScale tweenScale = labelXPData.GetComponent<TweenScale>();
			tweenScale.delay = labelXPData.GetComponent<ScoreCounter>().delayTime;
			tweenScale.enabled = true;
			
			labelSoftData.GetComponent<ScoreCounter>().value = 100;
			labelSoftData.GetComponent<ScoreCounter>().enabled = true;
			
			tweenScale = labelSoftData.GetComponent<TweenScale>();
			tweenScale.delay = labelSoftData.GetComponent<ScoreCounter>().delayTime;
			tweenScale.enabled = true;
			

		    player.tutorialManager.StartDialogue1_1_Fire_5_ClearScore1();
			
			yield break;
		}
		int totalRemainingHealth=0;
		float totalFullHealth=0;
	
		Map map = player.getCurrentMap();
		
		rewardXP = map.GetReward(RewardType.RT_ExperiencePoint);
		float xpPointReward = 0.0f;
		// A third of the map's XP goes to each living team unit before scaling, and a ninth goes
		// to the player. A reward of 90 gives 30 per unit and 10 to the player. Without an XP
		// reward, units get 0 and the player level-up phase is not scheduled.
		if(rewardXP != null)
		{
			xpPointReward = rewardXP.value / 3;
			PlayerLevelUp(rewardXP.value / 9);
		}
		
		for(int i = 0; i < player.GetNofTeamUnits(); ++i)
		{
			Unit unit = player.GetTeamUnit(i);

			//dont give exp if dead unit
			if(unit.mask.cEquipment.health < 0.000001f)
				continue;

			float gainedXP = xpPointReward;
			//ADJUST XP GAINED ACCORDING TO UNIT LEVEL RELATIVE TO WAVE LEVEL
			gainedXP = CalculateXpPerUnit(unit, gainedXP);
			totalRemainingHealth +=(int)unit.mask.cEquipment.health;

			float totalHealth = 0.0f;
			if(unit.Model3D_Object)
			{
				totalHealth = unit.Model3D_Object.GetComponent<Char>().HP_Capacity;
			}

			totalFullHealth +=totalHealth;
			
			float remainingXpPercent = 0;
			float startXPPercent = 0;
			// Level-ups are counted from the mask's current level and XP. The level rises later,
			// one step per UnitLevelUp_Coroutine, while totalXp is added at the end of this loop
			// body.
			int nofLevels = GetNofLevelUps(unit.mask, gainedXP, out startXPPercent, out remainingXpPercent);
			
			GameObject unitSprite = Units[i];

			// The health bar width is 313 times the remaining health fraction, so half health
			// gives 156.
			unitSprite.transform.FindChild("HealthBar").FindChild("Sprite Health").GetComponent<UISprite>().width = (int) ( (unit.mask.cEquipment.health / unit.Model3D_Object.GetComponent<Char>().HP_Capacity) * 313 );
			unitSprite.transform.FindChild("Level").FindChild("Label Level").GetComponent<UILabel>().text = "LVL " + unit.mask.cEquipment.level;

			TweenWidth tweenWidth = unitSprite.transform.FindChild("Level").FindChild("Sprite XP").GetComponent<TweenWidth>();
			
			// Rarity caps the level at 20, 40 or 60. When the gain would pass the cap, the bar
			// ends full, a Max Reached label is scheduled and the level-ups are cut to what
			// remains. Level 19 with rarity 1 and 3 level-ups becomes 1 level-up. A unit already
			// at its cap gains none.
			if(unit.mask.cBaseEquipment.rarity == 1) //Level Limit for Common level 20
			{
				if(unit.mask.cEquipment.level + nofLevels > 20)
				{
					if(nofLevels > 0)
					{
						remainingXpPercent = 1;
						StartCoroutine(Max_ReachedCoroutine(tweenWidth.duration + tweenWidth.delay, unitSprite));
					}
					nofLevels = Mathf.Max(0, 20 - unit.mask.cEquipment.level);
				}
			}
			else if(unit.mask.cBaseEquipment.rarity == 2) //Level Limit for Rare level 40
			{
				if(unit.mask.cEquipment.level + nofLevels > 40)
				{
					if(nofLevels > 0)
					{
						remainingXpPercent = 1;
						StartCoroutine(Max_ReachedCoroutine(tweenWidth.duration + tweenWidth.delay, unitSprite));
					}
					nofLevels = Mathf.Max(0, 40 - unit.mask.cEquipment.level);
				}
			}
			else if(unit.mask.cBaseEquipment.rarity == 3) //Level Limit for Super Rare level 60
			{
				if(unit.mask.cEquipment.level + nofLevels > 60)
				{
					if(nofLevels > 0)
					{
						remainingXpPercent = 1;
						StartCoroutine(Max_ReachedCoroutine(tweenWidth.duration + tweenWidth.delay, unitSprite));
					}
					nofLevels = Mathf.Max(0, 60 - unit.mask.cEquipment.level);
				}
			}
			
			
			if(nofLevels == 0)
			{
				tweenWidth.enabled = false;
				tweenWidth.delay = 0;
				tweenWidth.duration = 1.0f;
				
				tweenWidth.from = (int)(323 * startXPPercent);
				tweenWidth.to = (int)(323 * remainingXpPercent);
				tweenWidth.ResetToBeginning();
				tweenWidth.enabled = true;
			}
			else
			{
				// For n level-ups the bar fills from startXPPercent to full at 1, 2, up to n
				// seconds, and each level-up lands one second after its fill starts. The last
				// tween runs from 0 to the remaining fraction at n+1 s. With n = 2: fills at 1 and
				// 2 s, level-ups at 2 and 3 s, and the final fill at 3 s.
				int m = 1;
				for(m = 1; m < nofLevels+1; m++)
				{
					StartCoroutine(AnimateXpBar_Coroutine(tweenWidth, startXPPercent, 1.0f, 1.0f * m));
					StartCoroutine(UnitLevelUp_Coroutine(unitSprite, unit.mask,1.0f * m + 1.0f));
				}
				StartCoroutine(AnimateXpBar_Coroutine(tweenWidth, 0f, remainingXpPercent, 1.0f * m));
			}
			
			// Mathf.RoundToInt also rounds halves to even when the unit's XP is booked.
			unit.mask.cEquipment.totalXp += Mathf.RoundToInt(gainedXP);
		}
		
		UILabel labelScore = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("LabelScoreData").GetComponent<UILabel>();
		
		labelScore.GetComponent<ScoreCounter>().value = 100;
		labelScore.GetComponent<ScoreCounter>().enabled = true;
		// The score counter's finish starts ShowStars, the head of the result phase chain. Phase 0
		// is marked running at once and cleared after the counter's delay plus duration.
		labelScore.GetComponent<ScoreCounter>().onFinish += this.ShowStars;
		runningAnims[0]=true;
		StartCoroutine("RunningAnim0_Finished", labelScore.GetComponent<ScoreCounter>().delayTime+labelScore.GetComponent<ScoreCounter>().animationDuration);
		
		Reward softCurrencyReward = map.GetReward(RewardType.RT_SoftCurrency);

		// The bonus recipe comes from the Map that SetMap returns for the current base map.
		// Element 2, 3 and 4 read as Water, Life and Stone, and anything else as Fire. Rarity 2
		// and 3 read as Rare and SuperRare, and anything else as Common. Equipment type 1 shows
		// rarity and element sprites; types 2 and 3 hide them and use the weapon or shield recipe
		// sprite.
		Map mapReciped = player.SetMap(map.cBaseMap);
	
		Recipe recipe = mapReciped.GetRecipe();
	
		if(recipe != null)
		{
			GameObject recipeSprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("Sprite_Equipment_Recipe").gameObject;
			string recipeName = string.Empty;
			string recipeRarity = "Common";
			string recipeElement = "Fire";

			if(recipe.cBaseEquipment.element == 3)
			{
				recipeElement = "Life";
			}
			if(recipe.cBaseEquipment.element == 4)
			{
				recipeElement = "Stone";
			}
			if(recipe.cBaseEquipment.element == 2)
			{
				recipeElement = "Water";
			}
			if(recipe.cBaseEquipment.rarity == 2)
			{
				recipeRarity = "Rare";
			}
			if(recipe.cBaseEquipment.rarity == 3)
			{
				recipeRarity = "SuperRare";
			}
			
			if(recipe.cBaseEquipment.equipmentType == 1)
			{
				recipeSprite.transform.FindChild("Sprite_ElementColorFrame").FindChild("RecipeSprite").GetComponent<UISprite>().spriteName = "recipe_" + recipeRarity;
				recipeSprite.transform.FindChild("Sprite_Rarity").GetComponent<UISprite>().spriteName = "Rarity" + recipeRarity;
				recipeSprite.transform.FindChild("Sprite_Element").GetComponent<UISprite>().spriteName = "Element" + recipeElement;
			}
			else
			{
				recipeSprite.transform.FindChild("Sprite_Rarity").gameObject.SetActive(false);
				recipeSprite.transform.FindChild("Sprite_Element").gameObject.SetActive(false);
				if(recipe.cBaseEquipment.equipmentType == 2)
				{
					recipeSprite.transform.FindChild("Sprite_ElementColorFrame").FindChild("RecipeSprite").GetComponent<UISprite>().spriteName = "recipe_Weapon";
				}
				if(recipe.cBaseEquipment.equipmentType == 3)
				{
					recipeSprite.transform.FindChild("Sprite_ElementColorFrame").FindChild("RecipeSprite").GetComponent<UISprite>().spriteName = "recipe_Shield";
				}
			}
			recipeName = player.localizationManager.GetName(recipe.cBaseEquipment.equipmentSubType.ToString());
			recipeSprite.transform.FindChild("Label_RecipeName").GetComponent<UILabel>().text = recipeName;
			recipeSprite.SetActive(true);
		}
		
		// totalRemainingHealth is an int and totalFullHealth a float, so this is a float division:
		// 150 of 300 gives 0.5 and two stars.
		starRatio = totalRemainingHealth / totalFullHealth;
		
		// Each elemental clear achievement needs both the element type and the exact map ID.
		if(map.cBaseMap.elementType == 1 && map.cBaseMap.mapID == "1,1,1,3")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_FightFirewithFire, 1 );
		}
		if(map.cBaseMap.elementType == 2 && map.cBaseMap.mapID == "1,1,2,3")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_CthulhuisSafe, 1);
		}
		if(map.cBaseMap.elementType == 3 && map.cBaseMap.mapID == "1,1,3,3")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_ForestandElvesnowsecure, 1);
		}
		if(map.cBaseMap.elementType == 4 && map.cBaseMap.mapID == "1,1,4,3")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_StoneHearth, 1);
		}
		
		CBaseMap lastMap = player.GetLastMap();
		
		if(map.cBaseMap.mapID == "1,4,5,4")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_LordoftheMasks, 1);
		}
		
		var currentTeam = player.GetTeamUnits();
		var currentFriend = player.GetAllyUnit();
		// The team checks read three team units by index, so they need at least three. The friend
		// unit must exist for any of these checks to pass.
		var unit1 = (Unit)currentTeam[0];
		var unit2 = (Unit)currentTeam[1];
		var unit3 = (Unit)currentTeam[2];

			
		// Colorfull needs the elements of the three team units and the friend to be pairwise
		// different.
		if((unit1.mask.cBaseEquipment.element != unit2.mask.cBaseEquipment.element) && (unit1.mask.cBaseEquipment.element != unit3.mask.cBaseEquipment.element) && 
		   currentFriend != null && (unit1.mask.cBaseEquipment.element != currentFriend.mask.cBaseEquipment.element) &&
		   (unit2.mask.cBaseEquipment.element != unit3.mask.cBaseEquipment.element) && (unit2.mask.cBaseEquipment.element != currentFriend.mask.cBaseEquipment.element) &&
		   (unit3.mask.cBaseEquipment.element != currentFriend.mask.cBaseEquipment.element))
		{
			player.achievementManager.SetAchievement(AchievementType.AT_Colorfull, 1);
		}

		if(unit1.mask.cBaseEquipment.rarity == 2 && unit2.mask.cBaseEquipment.rarity == 2 && 
			unit3.mask.cBaseEquipment.rarity == 2 && currentFriend != null && currentFriend.mask.cBaseEquipment.rarity == 2 )
		{
			player.achievementManager.SetAchievement(AchievementType.AT_RareTeam, 1);
		}

		if(unit1.mask.cBaseEquipment.rarity == 3 && unit2.mask.cBaseEquipment.rarity == 3 && 
			unit3.mask.cBaseEquipment.rarity == 3 && currentFriend != null && currentFriend.mask.cBaseEquipment.rarity == 3 )
		{
			player.achievementManager.SetAchievement(AchievementType.AT_SuperRareTeam, 1);
		}

		// Each alliance achievement needs all four units to share the map's element type.
		if(map.cBaseMap.elementType == 3)
		{
			if(unit1.mask.cBaseEquipment.element == 3 &&
				unit2.mask.cBaseEquipment.element == 3 &&
				unit3.mask.cBaseEquipment.element == 3 &&
				currentFriend != null && currentFriend.mask.cBaseEquipment.element == 3)
			{
				player.achievementManager.SetAchievement(AchievementType.AT_MaskallianceLife, 1);
			}
		}

		if(map.cBaseMap.elementType == 1)
		{
			if(unit1.mask.cBaseEquipment.element == 1 &&
				unit2.mask.cBaseEquipment.element == 1 &&
				unit3.mask.cBaseEquipment.element == 1 &&
				currentFriend != null && currentFriend.mask.cBaseEquipment.element == 1)
			{
				player.achievementManager.SetAchievement(AchievementType.AT_MaskallianceFire, 1);
			}
		}

		if(map.cBaseMap.elementType == 2)
		{
			if(unit1.mask.cBaseEquipment.element == 2 &&
				unit2.mask.cBaseEquipment.element == 2 &&
				unit3.mask.cBaseEquipment.element == 2 &&
				currentFriend != null && currentFriend.mask.cBaseEquipment.element == 2)
			{
				player.achievementManager.SetAchievement(AchievementType.AT_MaskallianceWater, 1);
			}
		}

		if(map.cBaseMap.elementType == 4)
		{
			if(unit1.mask.cBaseEquipment.element == 4 &&
				unit2.mask.cBaseEquipment.element == 4 &&
				unit3.mask.cBaseEquipment.element == 4 &&
				currentFriend != null && currentFriend.mask.cBaseEquipment.element == 4)
			{
				player.achievementManager.SetAchievement(AchievementType.AT_MaskallianceStone, 1);
			}
		}


		if(map.cBaseMap.mapID == "1,1,5,4")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_HerooftheGatherford, 1);
		}
		
		if(map.cBaseMap.mapID == "1,2,5,4")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_HerooftheWestronHighroad, 1);
		}

		if(map.cBaseMap.mapID == "1,3,5,4")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_HerooftheQuryanRuins, 1);
		}

		if(map.cBaseMap.mapID == "1,4,5,4")
		{
			player.achievementManager.SetAchievement(AchievementType.AT_HerooftheVesterheimBorder, 1);
		}

		// check which leader they are playing with
		string leaderID = player.GetLeaderUnit();
		bool bContains = player.achievementManager.playedDifferentLeaderIDs.Contains(leaderID);
		if(bContains == false)
		{
			player.achievementManager.playedDifferentLeaderIDs.Add(leaderID);
		}

		if(player.achievementManager.playedDifferentLeaderIDs.Count == 3)
		{
			player.achievementManager.SetAchievement(AchievementType.AT_Leaderrole, 1);
		}

	}
	
	/// <summary>
	/// After the unit bar's own tween time, adds a Label_MaxReached effect under the unit's level
	/// label, placed and scaled like the level-up label.
	/// </summary>
	IEnumerator Max_ReachedCoroutine(float waitTime, GameObject unitSprite)
	{	
		yield return new WaitForSeconds(waitTime);
		
		GameObject levelupSprite = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/Label_MaxReached"), Vector3.zero, Quaternion.identity);
		levelupSprite.transform.parent = unitSprite.transform.FindChild("Level").FindChild("Label Level").transform;
		levelupSprite.transform.localPosition = Vector3.zero;
		levelupSprite.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		levelupSprite.GetComponent<TweenPosition>().enabled = true;
		levelupSprite.GetComponent<TweenAlpha>().enabled = true;
	}

	IEnumerator RunningAnim0_Started(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[0]=true;
	}
	
	public void enableSpinButton(bool enable)
	{
		respinButton.SetActive(enable);
	}

	/// <summary>
	/// Each of these timers waits, then sets or clears one runningAnims slot. They are started by
	/// name so Update can cancel and reschedule them.
	/// </summary>
	IEnumerator RunningAnim0_Finished(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[0]=false;
	}
	IEnumerator RunningAnim1_Started(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[1]=true;
	}
	IEnumerator RunningAnim1_Finished(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[1]=false;
	}
	IEnumerator RunningAnim2_Started(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[2]=true;
	}
	IEnumerator RunningAnim2_Finished(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[2]=false;
	}
	IEnumerator RunningAnim3_Started(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[3]=true;
	}
	IEnumerator RunningAnim3_Finished(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[3]=false;
	}
	IEnumerator RunningAnim4_Started(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[4]=true;
	}
	IEnumerator RunningAnim4_Finished(float waitTime)
	{		
		yield return new WaitForSeconds(waitTime);
		runningAnims[4]=false;
	}

	/// <summary>
	/// Three seconds after the win banner appears, reverses its six alpha tweens and schedules
	/// ContainerWin_Close 0.75 s later.
	/// </summary>
	IEnumerator ContainerWin_End(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		GameObject Texture_Yellow = Container_Win.transform.FindChild("Texture_Yellow").gameObject;
		GameObject Texture_Text = Container_Win.transform.FindChild("Texture_Text").gameObject;
		GameObject Texture_Ray1 = Container_Win.transform.FindChild("Texture_Ray1").gameObject;
		GameObject Texture_Ray2 = Container_Win.transform.FindChild("Texture_Ray2").gameObject;
		GameObject Texture_Ray3 = Container_Win.transform.FindChild("Texture_Ray3").gameObject;
		GameObject Texture_Ray4 = Container_Win.transform.FindChild("Texture_Ray4").gameObject;

		TweenAlpha tween1 = Texture_Yellow.GetComponent<TweenAlpha>();
		TweenAlpha tween2 = Texture_Text.GetComponent<TweenAlpha>();
		TweenAlpha tween3 = Texture_Ray1.GetComponent<TweenAlpha>();
		TweenAlpha tween4 = Texture_Ray2.GetComponent<TweenAlpha>();
		TweenAlpha tween5 = Texture_Ray3.GetComponent<TweenAlpha>();
		TweenAlpha tween6 = Texture_Ray4.GetComponent<TweenAlpha>();

		tween1.PlayReverse();
		tween2.PlayReverse();
		tween3.PlayReverse();
		tween4.PlayReverse();
		tween5.PlayReverse();
		tween6.PlayReverse();

		StartCoroutine("ContainerWin_Close", 0.75f);
	}
	
	/// <summary>
	/// Swaps the battle music for the win sound, locks unit colliders, hides auto-attack and the
	/// gauge, and shows the win banner. One specific world, area, element and map combination sets
	/// bWorld3Quests_Finished. It then starts the ContainerWin_End and ContainerWin_Close chain.
	/// </summary>
	IEnumerator ShowEnd_Container(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		player.GetSoundManager().StopSound("Battle1_A.akb");
		player.GetSoundManager().StopSound("Battle1_B.akb");

		player.GetSoundManager().PlaySound("Win.akb");
		
		EnableBoxColliders(false);

		GameObject autoAttackBtn = GameObject.Find("Button_AutoAttack");
		// SetActive(false) hides the button entirely, whereas EnableAutoAttackButton only toggles
		// its collider.
		if(autoAttackBtn) autoAttackBtn.SetActive(false);
		
		Container_Gauge.SetActive(false);
		
		Container_Win.SetActive(true);
		Map map = player.getCurrentMap();
		if(map.cBaseMap.world == 3 && map.cBaseMap.area == 4 && map.cBaseMap.elementType == 5 && map.cBaseMap.map == 6)
		{
			player.bWorld3Quests_Finished = true;
		}
		
		StartCoroutine("ContainerWin_End", 3.0f);
	}
	
	public void EnableAutoAttackButton(bool enable)
	{
		GameObject autoAttackBtn = GameObject.Find("Button_AutoAttack");
		if(autoAttackBtn != null)
		{
			autoAttackBtn.GetComponent<BoxCollider>().enabled = enable;
		}
	}
	

	/// <summary>
	/// Undoes the dialogue setup from OnLevelWasLoaded. Colliders, the gauge (or, in the second
	/// tutorial, its short tween timings) and auto-attack come back, and the conversation music
	/// stops. On base map 1 in scene 16, after the "_End" conversation, the win sequence starts 1 s
	/// later; otherwise a battle track plays.
	/// </summary>
	public void Dialogue_Finished()
	{
		EnableBoxColliders(true);
		if(player.tutorialManager.bTutorial3_Battle2)
		{
			GameObject c_gaugeBack = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").FindChild("GaugeBack").gameObject;
			GameObject c_gaugeFill = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").FindChild("GaugeFill_BackTrans").gameObject;
			//Change the progress and hp bar animation time
			c_gaugeBack.GetComponent<TweenWidth>().delay = 0.0f;
			c_gaugeBack.GetComponent<TweenWidth>().duration = 0.25f;
			c_gaugeFill.GetComponent<TweenWidth>().delay = 0.0f;
			c_gaugeFill.GetComponent<TweenWidth>().duration = 0.25f;
		}
		else
		{
			Container_Gauge.SetActive(true);
		}


		EnableAutoAttackButton(true);

		Map map = player.getCurrentMap();
		int currentLevel = Application.loadedLevel;
		
		player.GetSoundManager().StopSound("Upbeat.akb");
		
		//isFinalBossMap
		if(map.cBaseMap.map == 1 && currentLevel == 16 && player.dialogueManager.dialogueString == "_End")
		{
			StartCoroutine("ShowEnd_Container", 1.0f);	
		}
		else
		{
			int rnd = Random.Range(0, 2);
			if(rnd == 0)
			{
				player.GetSoundManager().PlaySound("Battle1_A.akb");
			}
			else
			{
				player.GetSoundManager().PlaySound("Battle1_B.akb");
			}
		}
	}
	
	/// <summary>
	/// Toggles the BoxCollider of every active object tagged Ally or Enemy. FindGameObjectsWithTag
	/// skips inactive objects, and each tagged object must carry a BoxCollider.
	/// </summary>
	public void EnableBoxColliders(bool enable)
	{
		GameObject[] units = GameObject.FindGameObjectsWithTag("Ally");
		foreach(GameObject unit in units)
		{
			BoxCollider _collider = unit.GetComponent<BoxCollider>();
			_collider.enabled = enable;
		}
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach(GameObject enemy in enemies)
		{
			BoxCollider _collider = enemy.GetComponent<BoxCollider>();
			_collider.enabled = enable;
		}
	}

	/// <summary>
	/// Toggles only the five skill icon colliders. EnableGauge does the same and also fades the
	/// whole gauge in or out.
	/// </summary>
	public void EnableGaugeCollider(bool enable)
	{
		GameObject gaugeAnchor = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge").gameObject;
		GameObject skill;
		skill = gaugeAnchor.transform.FindChild("Skill1_Sprite").gameObject;
		skill.GetComponent<BoxCollider>().enabled = enable;
		skill = gaugeAnchor.transform.FindChild("Skill2_Sprite").gameObject;
		skill.GetComponent<BoxCollider>().enabled = enable;
		skill = gaugeAnchor.transform.FindChild("Skill3_Sprite").gameObject;
		skill.GetComponent<BoxCollider>().enabled = enable;
		skill = gaugeAnchor.transform.FindChild("Skill4_Sprite").gameObject;
		skill.GetComponent<BoxCollider>().enabled = enable;
		skill = gaugeAnchor.transform.FindChild("Skill5_Sprite").gameObject;
		skill.GetComponent<BoxCollider>().enabled = enable;
	}
	
	public void EnableGauge(bool enable)
	{
		if(!enable)
		{
			Container_Gauge.GetComponent<TweenAlpha>().PlayReverse();
			
			Transform gaugeAnchor = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge");
			
			GameObject skill;
			
			skill = gaugeAnchor.FindChild("Skill1_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = false;
			skill = gaugeAnchor.FindChild("Skill2_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = false;
			skill = gaugeAnchor.FindChild("Skill3_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = false;
			skill = gaugeAnchor.FindChild("Skill4_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = false;
			skill = gaugeAnchor.FindChild("Skill5_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			Container_Gauge.GetComponent<TweenAlpha>().PlayForward();
			
			Transform gaugeAnchor = Container_Gauge.transform.FindChild("Anchor_Bottom").FindChild("Gauge");
			
			GameObject skill;
			
			skill = gaugeAnchor.FindChild("Skill1_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = true;
			skill = gaugeAnchor.FindChild("Skill2_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = true;
			skill = gaugeAnchor.FindChild("Skill3_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = true;
			skill = gaugeAnchor.FindChild("Skill4_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = true;
			skill = gaugeAnchor.FindChild("Skill5_Sprite").gameObject;
			skill.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Swaps the battle music for the lose sound and disables auto-attack through
	/// Interpreter_Battle on this GameObject. It hides the gauge and replays the lose banner tweens
	/// from the start; the paid-continue panel follows after 3 s.
	/// </summary>
	public void Show_FailContainer()
	{
		player.GetSoundManager().StopSound("Battle1_A.akb");
		player.GetSoundManager().StopSound("Battle1_B.akb");
		player.GetSoundManager().PlaySound("Lose.akb");

		GetComponent<Interpreter_Battle>().EnableAutoAttackButton(false);
		Container_Gauge.SetActive(false);
		Container_Lose.SetActive(true);
		
		Container_Lose.transform.FindChild("Texture_Blue").GetComponent<TweenAlpha>().ResetToBeginning();
		Container_Lose.transform.FindChild("Texture_Blue").GetComponent<TweenAlpha>().PlayForward();
		Container_Lose.transform.FindChild("Texture_Blue").GetComponent<TweenScale>().ResetToBeginning();
		Container_Lose.transform.FindChild("Texture_Blue").GetComponent<TweenScale>().PlayForward();
		
		Container_Lose.transform.FindChild("Texture_Text").GetComponent<TweenAlpha>().ResetToBeginning();
		Container_Lose.transform.FindChild("Texture_Text").GetComponent<TweenAlpha>().PlayForward();
		
		Container_Lose.transform.FindChild("Texture_Back").GetComponent<TweenAlpha>().ResetToBeginning();
		Container_Lose.transform.FindChild("Texture_Back").GetComponent<TweenAlpha>().PlayForward();
		
		StartCoroutine("Show_PaidContinue", 3.0f);
	}
	
	IEnumerator Show_PaidContinue(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		panel_paidContinue.SetActive(true);
	}
	
	/// <summary>
	/// Reverses Show_FailContainer: hides both lose panels, restores the gauge, calls
	/// Manager_Gauge.UpdateGauge with 732 and re-enables auto-attack.
	/// </summary>
	public void Close_PaidPanel()
	{
		Container_Lose.SetActive(false);
		
		panel_paidContinue.SetActive(false);
		
		Container_Gauge.SetActive(true);
		
		GetComponent<Manager_Gauge>().UpdateGauge(732);
		GetComponent<Interpreter_Battle>().EnableAutoAttackButton(true);
    }
	
	/// <summary>
	/// Walks the player's cumulative XP table, treating GetCumulativeXP(n) as the XP total at which
	/// level n begins. startXPPercent is the bar fraction within the current level. The loop counts
	/// each further threshold that total plus gained XP reaches, then gives the fraction inside the
	/// level where it stops. Example: thresholds 100, 200 and 350 for levels 3 to 5, level 3 with
	/// 150 XP and 100 gained. That gives start 0.5, one level-up, and remaining (250 - 200) / 150 =
	/// 0.33.
	/// </summary>
	private int GetNofLevelUps(Mask mask, float gainedXP, out float startXPPercent, out float remainingXPPercent)
	{
		int levels = 0;
		int levelIndex = 0;
		float minSummedXP = player.GetCumulativeXP(mask.cEquipment.level);
		float maxSummedXP = player.GetCumulativeXP(mask.cEquipment.level + 1);
		float totalXpValue = maxSummedXP - minSummedXP;
		
		startXPPercent = 1.0f / totalXpValue * (mask.cEquipment.totalXp - minSummedXP);

		// The loop ends at the first threshold not reached, so it needs GetCumulativeXP to rise
		// past the new total.
		while(true)
		{
			levelIndex++;
			int sumXP = player.GetCumulativeXP(mask.cEquipment.level + levelIndex);
			
			if(mask.cEquipment.totalXp + gainedXP >= sumXP)
			{
				levels++;
			}
			else
			{
				minSummedXP = player.GetCumulativeXP(mask.cEquipment.level + levelIndex - 1);
				totalXpValue = sumXP - minSummedXP;
				remainingXPPercent = 1.0f / totalXpValue * (mask.cEquipment.totalXp + gainedXP - minSummedXP);
				
				break;
			}
		}
		
		return levels;
	}
	
	/// <summary>
	/// Walks the table the same way for the player's level and total XP. Here startXPPercent is
	/// reset to 0 once any level is gained, so the final fill in UpdateXpBarPlayer starts from an
	/// empty bar.
	/// </summary>
	private int GetNofLevelUps(CPlayer cPlayer, float gainedXP, out float startXPPercent, out float remainingXPPercent)
	{
		int levels = 0;
		int levelIndex = 0;
		float minSummedXP = player.GetCumulativeXP(cPlayer.level);
		float maxSummedXP = player.GetCumulativeXP(cPlayer.level + 1);
		float totalXpValue = maxSummedXP - minSummedXP;
		
		startXPPercent = 1.0f / totalXpValue * (cPlayer.totalXp - minSummedXP);
		
		while(true)
		{
			levelIndex++;
			int sumXP = player.GetCumulativeXP(cPlayer.level + levelIndex);
			
			if(cPlayer.totalXp + gainedXP >= sumXP)
			{
				levels++;
				startXPPercent = 0f;
			}
			else
			{
				minSummedXP = player.GetCumulativeXP(cPlayer.level + levelIndex - 1);
				totalXpValue = sumXP - minSummedXP;
				remainingXPPercent = 1.0f / totalXpValue * (cPlayer.totalXp + gainedXP - minSummedXP);
				
				break;
			}
		}
		
		return levels;
	}
	
	/// <summary>
	/// Credits the running soft-currency total to the player's resource, then shows wave progress,
	/// the amount and the new balance. A resource of 500 and a total of 40 show "40" and "540". The
	/// total itself is not cleared here.
	/// </summary>
	public void ShowWaveEnd_Container(int currentWave, int totalWave)
	{
		CPlayer cplayer = player.GetCPlayer();
		Container_WaveEnd.SetActive(true);
		cplayer.resource += totalSoftCurrency;
		Label_WaveCompleted.GetComponent<UILabel>().text = "Wave " + currentWave + "/" + totalWave;
		Label_SoftCurrencyCollected.GetComponent<UILabel>().text= totalSoftCurrency.ToString();
		Label_SoftCurTotal.GetComponent<UILabel>().text = cplayer.resource.ToString();
	}

	public void AddToSoftCurrency(int add)
	{
		totalSoftCurrency += add;
	}
	
	public void SetTotalSoftCurrency(int softCurrency)
	{
		totalSoftCurrency = softCurrency;
	}
	
	public void HideWaveEnd_Container()
	{
		Container_WaveEnd.SetActive(false);
	}
	
	/// <summary>
	/// Applies a skill from the selected ally to the selected enemy, both read from
	/// Controls_Battle. An ally must be selected, since its Char component is read directly.
	/// </summary>
	public void SkillUsed(CBaseSkill cBaseSkill)
	{
		Controls_Battle cBattle = Controls.GetComponent<Controls_Battle>();
		GameObject ally = cBattle.getSelectedChar();
		Char char_Ally = ally.GetComponent<Char>();
		GameObject selectedEnemy = cBattle.getSelectedEnemy();
		char_Ally.SkillUsed(cBaseSkill, selectedEnemy);
	}
	
	/// <summary>
	/// Finds the ally object whose Char holds this Unit, compared with ==, and refreshes it.
	/// Untagged result-screen copies are not searched.
	/// </summary>
	public void UpdateBattleUnit(Unit unit)
	{
		GameObject[] units = GameObject.FindGameObjectsWithTag("Ally");
		foreach(GameObject allyUnit in units)
		{
			Char char_Ally = allyUnit.GetComponent<Char>();
			if(char_Ally.GetUnit() == unit)
			{
				char_Ally.UpdateBattleUnit();
			}
		}
	}

	/// <summary>
	/// Clears the control selection before destroying the matching ally, and stops at the first
	/// match.
	/// </summary>
	public void RemoveUnit(Unit unit)
	{
		GameObject[] units = GameObject.FindGameObjectsWithTag("Ally");
		foreach(GameObject allyUnit in units)
		{
			if(allyUnit.GetComponent<Char>().GetUnit() == unit)
			{
				Controls.GetComponent<Controls_Battle>().setSelectedChar(null);
				allyUnit.GetComponent<Char>().Destroy();
				break;
			}
		}
	}

	/// <summary>
	/// A left click speeds up each result phase whose runningAnims flag is set. It stops that
	/// phase's named timer coroutines and multiplies its durations (and delays) by pressFactor. It
	/// then restarts the counters or tweens and reschedules the timers and the next phase from the
	/// shortened values. With pressFactor 0.1, the star delays become 0, 0.05 and 0.1 s.
	/// </summary>
	void Update()
	{
		//ANIMATIONS SKIP WHEN BUTTON IS PRESSED DOWN 
		if(Input.GetMouseButtonDown(0))
		{
			for(int i = 0;i < runningAnims.Length;i++)
			{
				if(runningAnims[i]==true)
				{
					if(i==0)
					{
						StopCoroutine("RunningAnim0_Finished");
						UILabel labelScoreTut = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("LabelScoreData").GetComponent<UILabel>();
						// The counter's duration is shortened in place, so each further click
						// during phase 0 cuts it by another factor of 10.
						labelScoreTut.GetComponent<ScoreCounter>().animationDuration*=pressFactor;
						StartCoroutine("RunningAnim0_Finished", labelScoreTut.GetComponent<ScoreCounter>().delayTime+labelScoreTut.GetComponent<ScoreCounter>().animationDuration);
					}
					if(i==1)
					{
						StopCoroutine("RunningAnim1_Started");
						StopCoroutine("RunningAnim1_Finished");
						GameObject star1Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar1").gameObject;
						GameObject star2Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar2").gameObject;
						GameObject star3Sprite = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("SpriteStar3").gameObject;
						
						TweenScale star1Sprite_TweenScale;
						TweenScale star2Sprite_TweenScale;
						TweenScale star3Sprite_TweenScale;
						
						star1Sprite_TweenScale = star1Sprite.GetComponent<TweenScale>();
						star2Sprite_TweenScale = star2Sprite.GetComponent<TweenScale>();
						star3Sprite_TweenScale = star3Sprite.GetComponent<TweenScale>();
						
						star1Sprite_TweenScale.delay = 0.0f;	
						star1Sprite_TweenScale.duration*=pressFactor;
						star2Sprite_TweenScale.delay = 0.5f*pressFactor;	
						star2Sprite_TweenScale.duration*=pressFactor;
						star3Sprite_TweenScale.delay = 1.0f*pressFactor;
						star3Sprite_TweenScale.duration*=pressFactor;
						star1Sprite_TweenScale.enabled = false;
						star1Sprite_TweenScale.enabled = true;
						star2Sprite_TweenScale.enabled = false;
						star2Sprite_TweenScale.enabled = true;
						star3Sprite_TweenScale.enabled = false;
						star3Sprite_TweenScale.enabled = true;
						
						StartCoroutine("RunningAnim1_Started", star1Sprite_TweenScale.delay);
						StartCoroutine("RunningAnim1_Finished", star3Sprite_TweenScale.delay + star3Sprite_TweenScale.duration);
					}
					if(i==2)
					{
						StopCoroutine("RunningAnim2_Started");
						StopCoroutine("RunningAnim2_Finished");
						
						GameObject m_FillAmount = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").FindChild("Sprite_LevelBack").FindChild("Sprite_ExperienceBar").gameObject;
						m_FillAmount.GetComponent<FillAmount>().delayTime = 0.0f;
						m_FillAmount.GetComponent<FillAmount>().ScaleAnimationDuration(pressFactor);
						// The soft-currency phase and the phase 2 timers are rescheduled from the
						// scaled bar duration, still counting one bar per level-up plus one.
						StartCoroutine("StartSoftAnim", (nofLevelups+1) * m_FillAmount.GetComponent<FillAmount>().myAnimationDuration);
						StartCoroutine("RunningAnim2_Started", m_FillAmount.GetComponent<FillAmount>().delayTime);
						StartCoroutine("RunningAnim2_Finished", (nofLevelups+1) * m_FillAmount.GetComponent<FillAmount>().myAnimationDuration + m_FillAmount.GetComponent<FillAmount>().delayTime);
					}
					if(i==3)
					{
						StopCoroutine("RunningAnim3_Started");
						StopCoroutine("RunningAnim3_Finished");
						GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
						UILabel labelSoftData = resultSpriteBack.transform.FindChild("LabelSoftData").GetComponent<UILabel>();
						labelSoftData.GetComponent<ScoreCounter>().delayTime = 0;
						labelSoftData.GetComponent<ScoreCounter>().animationDuration*=pressFactor;
						labelSoftData.GetComponent<ScoreCounter>().enabled = false;
						labelSoftData.GetComponent<ScoreCounter>().enabled = true;
						StartCoroutine("RunningAnim3_Started", labelSoftData.GetComponent<ScoreCounter>().delayTime);
						StartCoroutine("RunningAnim3_Finished", labelSoftData.GetComponent<ScoreCounter>().delayTime + labelSoftData.GetComponent<ScoreCounter>().animationDuration);
						StartCoroutine("StartXPAnim", labelSoftData.GetComponent<ScoreCounter>().animationDuration);
					}
					if(i==4)
					{
						StopCoroutine("RunningAnim4_Started");
						StopCoroutine("RunningAnim4_Finished");
						GameObject resultSpriteBack = Container_Score.transform.FindChild("Anchor_Top").FindChild("ResultSpriteBack").gameObject;
						UILabel labelXPData = resultSpriteBack.transform.FindChild("LabelXPData").GetComponent<UILabel>();
						labelXPData.GetComponent<ScoreCounter>().delayTime = 0;
						labelXPData.GetComponent<ScoreCounter>().animationDuration*=pressFactor;
						labelXPData.GetComponent<ScoreCounter>().enabled = false;
						labelXPData.GetComponent<ScoreCounter>().enabled = true;
						StartCoroutine("RunningAnim4_Started", labelXPData.GetComponent<ScoreCounter>().delayTime);
						StartCoroutine("RunningAnim4_Finished", labelXPData.GetComponent<ScoreCounter>().delayTime + labelXPData.GetComponent<ScoreCounter>().animationDuration);
						StartCoroutine("EnableNextButton_Coroutine", labelXPData.GetComponent<ScoreCounter>().animationDuration);
					}
				}
			}
		}
		
	}
}
