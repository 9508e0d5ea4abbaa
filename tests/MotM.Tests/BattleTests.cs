using System.Collections.Generic;
using GARNOREN.MotM;
using UnityEngine;
using Xunit;

// The battle as the start runs it: a new player logs in, opens the maps with the debug tool, starts a map's battle with a
// helper as the quest screen does (InitiliaseMap loads the map's battle level) and plays it: auto attack to the win screen,
// an ally dragged onto an enemy, a gauge skill dragged onto the enemies, pause, the lose screen and its paid continue.
[Collection("PlayerLoop")]
public class BattleTests : GameTest
{
	readonly Player player;

	public BattleTests()
		: base("motm-battle-")
	{
		Login();
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	// Opens every map (the debug tool's unlock levels), then starts the map's battle with a helper, as the quest screen does.
	void StartBattle(string mapID)
	{
		// A one second wait lets the unlock take effect before the map is set from it.
		player.RequestUnlock(1);
		Run("wait 1");
		PlayerShortDesc helper = new PlayerShortDesc();
		helper.PlayerID = "helper1";
		helper.UserName = "Aldric";
		helper.loginTime = "0";
		helper.MaskLevel = 1;
		helper.MaskSkill = (int)SkillMaskType.SMT_MASK_AOE_ATK_CC;
		helper.equipmentSubType = Equipment_SubType.ES_HUMAN01_MaskLife001_CC001;
		player.lastSelectedFriend = helper;
		player.bPressedQUESTorPVP = BattleType.BT_Quest;
		player.SetMap(player.GetBaseMap(mapID));
		// A fixed seed before the map starts means the battle's random rolls begin from the same
		// state on every run.
		UnityEngine.Random.seed = 1;
		player.InitiliaseMap(mapID, helper.PlayerID);
		// Four seconds is the time given for the battle level to load; the assert below fails if
		// it has not.
		Run("wait 4");
		Assert.StartsWith("Battle_", Application.loadedLevelName);
	}

	static GameObject Manager()
	{
		return GameObject.Find("Manager");
	}

	static List<Char> Units(string tag)
	{
		List<Char> units = new List<Char>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			units.Add(go.GetComponent<Char>());
		}
		return units;
	}

	static float Health(Char unit)
	{
		return unit.GetUnit().mask.cEquipment.health;
	}

	// The ally whose turn it is, once the enemies have acted and it waits for the player's drag.
	GameObject AllyWaitingForTheDrag()
	{
		Interpreter_Battle interpreter = Manager().GetComponent<Interpreter_Battle>();
		// This waits at most ten times; if the turn never comes, the asserts below report it.
		for (int i = 0; i < 10 && !(interpreter.GetCurrentUnit().tag == "Ally" && interpreter.GetCurrentUnit().GetComponent<Char>().GetSelectable()); i++)
		{
			Run("wait 1");
		}
		Assert.Equal("Ally", interpreter.GetCurrentUnit().tag);
		Assert.True(interpreter.GetCurrentUnit().GetComponent<Char>().GetSelectable());
		return interpreter.GetCurrentUnit();
	}

	// The start's drag between two objects (the helper shares its name with the team's unit of its race): pointer down on
	// from, moved over a few frames onto to, released there.
	static void Drag(GameObject from, GameObject to)
	{
		Input.SetPointer(from.transform.position, from);
		Input.SetButton(true);
		PlayerLoop.Step();
		for (int i = 1; i <= 6; i++)
		{
			// The pointer moves through 1/7 to 6/7 of the way. It is reported over from for the
			// first three steps (3/7 ≈ 0.43) and over to from the fourth (4/7 ≈ 0.57), so the
			// hover changes near the middle.
			Input.SetPointer(Vector3.Lerp(from.transform.position, to.transform.position, i / 7f), i <= 3 ? from : to);
			PlayerLoop.Step();
		}
		Input.SetPointer(to.transform.position, to);
		Input.SetButton(false);
		PlayerLoop.Step();
	}

	static ActiveSkillBehaviour Behaviour(Char unit, SkillBehaviour skillBehaviour)
	{
		foreach (ActiveSkillBehaviour active in unit.activeSkillBehaviours)
		{
			if (active.skillBehaviour == skillBehaviour)
			{
				return active;
			}
		}
		// This gives null when the unit has no such behaviour, and the shield test relies on that
		// for the units without it.
		return null;
	}

	[Fact]
	public void AutoAttackPlaysTheBattleWaveByWaveToTheWinScreen()
	{
		StartBattle("1,1,1,2");
		Battle battle = player.getCurrentBattle();
		Assert.Equal(2, battle.GetNumOfWaves());
		Assert.Equal(((Wave)battle.GetWave(0)).enemies.Count, Units("Enemy").Count);
		Assert.Equal(4, Units("Ally").Count);

		Run("press Button_AutoAttack Battle_ButtonMenu_Pressed");
		Manager_Battle manager = Manager().GetComponent<Manager_Battle>();
		Assert.True(Manager().GetComponent<Interpreter_Battle>().bAutoAttack);
		bool secondWaveCame = false;
		bool healthWentDown = false;
		// This runs at most 60 rounds of three seconds, which is 180 s of game time, before the
		// win screen is asserted.
		for (int i = 0; i < 60 && !manager.Container_Win.activeSelf; i++)
		{
			string output = Run("wait 3", "show");
			secondWaveCame |= Units("Enemy").Count == ((Wave)battle.GetWave(1)).enemies.Count;
			// A bar's line is read after its 38-character prefix, which is why that number is
			// used. Other lines leave health null.
			foreach (string line in output.Split('\n'))
			{
				// "UI Root/HealthBar_Green(Clone)/Label: now/full"
				string[] health = line.StartsWith("UI Root/HealthBar_Green(Clone)/Label: ") ? line.Substring(38).Split('/') : null;
				// A label like "7/12" counts as health gone down; "12/12" does not.
				healthWentDown |= health != null && int.Parse(health[0]) < int.Parse(health[1]);
			}
		}

		Assert.True(manager.Container_Win.activeSelf);
		Assert.False(manager.Container_Lose.activeSelf);
		Assert.True(secondWaveCame);
		Assert.True(healthWentDown);
		Assert.Empty(Units("Enemy"));
		// Each killed enemy's experience: (10 + level) * rarity, five level 1 commons.
		Assert.Equal(5 * 11, manager.playerTotalXp);
	}

	[Fact]
	public void DraggingTheAllyOntoAnEnemyTakesItsHealthDownByTheComputedDamage()
	{
		StartBattle("1,1,1,2");
		GameObject ally = AllyWaitingForTheDrag();
		Char enemy = Units("Enemy")[0];
		float before = Health(enemy);
		// The hit's damage rolls its critical chances: the same seed again at the drag gives the same roll.
		UnityEngine.Random.seed = 7;
		float damage = ally.GetComponent<Char>().ComputeDamage(enemy.gameObject);
		UnityEngine.Random.seed = 7;

		Run("drag " + ally.name + " " + enemy.name, "wait 3");

		// The values are compared to three decimal places, so float rounding in the health does
		// not fail the test.
		Assert.Equal(before - damage, Health(enemy), 3);
		Assert.True(damage > 0f);
		// The label shows health now rounded up over capacity rounded. For example, 20 before and
		// 4.3 damage gives 15.7, shown as "16/20".
		Assert.Equal((int)Mathf.Ceil(before - damage) + "/" + (int)Mathf.Round(enemy.HP_Capacity),
			enemy.HealthBar.transform.FindChild("Label").GetComponent<UILabel>().text);
		// Back at its place, the turn went on to the next unit.
		Assert.Equal(ally.GetComponent<Char>().GetStartPos(), ally.transform.position);
		Assert.NotEqual(ally, Manager().GetComponent<Interpreter_Battle>().GetCurrentUnit());
	}

	// Every hit and every damage taken fills the gauge: the unit attacks until it holds a skill and its turn comes.
	void FillTheGaugeFor(GameObject unit)
	{
		Manager_Gauge gauge = Manager().GetComponent<Manager_Gauge>();
		// AllyWaitingForTheDrag waits for an ally's turn on each check. The loop allows up to 30
		// attacks to fill the gauge.
		for (int i = 0; i < 30 && !(AllyWaitingForTheDrag() == unit && gauge.isSkillAvailable(1)); i++)
		{
			Drag(AllyWaitingForTheDrag(), Units("Enemy")[0].gameObject);
			Run("wait 2");
		}
		Assert.True(gauge.isSkillAvailable(1));
		Assert.Equal(unit, AllyWaitingForTheDrag());
	}

	// The first icon is dragged onto the target and let go there: Gauge_Pressed sees the release while it is still pressed.
	static void DragTheGaugeSkillOnto(GameObject target)
	{
		GameObject icon = GameObject.Find("UI Root/Container_Gauge/Anchor_Bottom/Gauge/Skill1_Sprite");
		Input.SetPointer(Vector3.zero, icon);
		Input.SetButton(true);
		icon.SendMessage("OnPress", true);
		PlayerLoop.Step();
		Input.SetPointer(new Vector3(5f, 0f, 0f), target);
		icon.SendMessage("OnDrag", new Vector2(5f, 0f));
		PlayerLoop.Step();
		Input.SetButton(false);
		PlayerLoop.Step();
		icon.SendMessage("OnPress", false);
	}

	[Fact]
	public void AGaugeSkillDraggedOntoTheEnemiesSpendsTheGaugeAndTauntsThem()
	{
		StartBattle("1,1,1,2");
		Manager_Gauge gauge = Manager().GetComponent<Manager_Gauge>();
		Interpreter_Battle interpreter = Manager().GetComponent<Interpreter_Battle>();
		// The dwarf's skill is a taunt, a common mask's.
		GameObject dwarf = GameObject.Find("DWARF01_Character01(Clone)");
		FillTheGaugeFor(dwarf);
		TweenWidth fill = gauge.gaugeSprite.GetComponent<TweenWidth>();
		// The gauge's target width is read before the skill is spent, so the drop can be measured.
		int points = fill.to;

		DragTheGaugeSkillOnto(Units("Enemy")[0].gameObject);
		// A common mask's skill takes one level of the gauge (244 points) at once; the taunt comes with the skill's animation.
		Assert.Equal(points - 244, fill.to);
		Run("wait 3");

		foreach (Char enemy in Units("Enemy"))
		{
			Assert.Equal(dwarf, Behaviour(enemy, SkillBehaviour.SB_TAUNT).caster);
		}
		Assert.NotEqual(dwarf, interpreter.GetCurrentUnit());
	}

	// The damage labels shown so far: one for each hit.
	int Hits()
	{
		// Splitting on the label's text gives one more piece than there are labels. For example,
		// two labels give three pieces, so the count is 2.
		return Run("show").Split("/LabelDamage(Clone): -").Length - 1;
	}

	[Fact]
	public void TheHumansGroupAttackBringsOneTeamMateAndTheBattleGoesOn()
	{
		StartBattle("1,1,1,2");
		GameObject human = Units("Ally").Find(a => a.GetSkillMaskType() == SkillMaskType.SMT_MASK_AMBUSH_CC).gameObject;
		FillTheGaugeFor(human);
		List<Char> enemies = Units("Enemy");
		// Comparing y to x sorts by health from highest to lowest, so the target is the enemy with
		// the most health.
		enemies.Sort((x, y) => Health(y).CompareTo(Health(x)));
		Char target = enemies[0];
		int hits = Hits();

		DragTheGaugeSkillOnto(target.gameObject);
		// This waits at most 60 × 0.1 s = 6 s for the human's turn to end.
		for (int i = 0; i < 60 && Manager().GetComponent<Interpreter_Battle>().GetCurrentUnit() == human; i++)
		{
			Run("wait 0.1");
		}

		// When the turn passes on: the human's own hit and one team mate's, as the skill counts two attackers.
		Assert.NotEqual(human, Manager().GetComponent<Interpreter_Battle>().GetCurrentUnit());
		Assert.Equal(hits + 2, Hits());
		// A further drag still has to work after the group attack, since the battle goes on.
		Drag(AllyWaitingForTheDrag(), Units("Enemy")[0].gameObject);
		Run("wait 3");
	}

	[Fact]
	public void AShieldsRaiseDefenceSkillHoldsOnItsWearerFromItsSpawn()
	{
		// The skill a crafted shield carries (the roulette's); Char.Start checks it once, as its wearer spawns.
		Unit unit = player.GetTeamUnit(0);
		unit.shield.skill = new Skill();
		unit.shield.skill.subType = (int)SkillShieldType.SST_INC_DEF;
		// The battle starts only after the shield's skill is set, because the check happens once,
		// at the spawn.
		StartBattle("1,1,1,2");
		Char wearer = Units("Ally").Find(a => a.GetUnit() == unit);
		Assert.Equal(EquipmentType.ET_SHIELD, Behaviour(wearer, SkillBehaviour.SB_INC_DEF).equipmentType);
		Assert.Null(Behaviour(Units("Ally").Find(a => a.GetUnit() != unit), SkillBehaviour.SB_INC_DEF));
	}

	[Fact]
	public void TheEnemiesTakeTheMapsElement()
	{
		// Map 1,1,1,1 is one of fire.
		StartBattle("1,1,1,1");
		Assert.True(Units("Enemy").TrueForAll(e => e.GetUnit().mask.cBaseEquipment.element == (int)ElementType.ET_FIRE));
	}

	[Fact]
	public void PauseStopsTheBattleAndResumeGoesOn()
	{
		StartBattle("1,1,1,2");
		Run("press Button_AutoAttack Battle_ButtonMenu_Pressed", "wait 2", "press PauseSprite");
		Manager_Battle manager = Manager().GetComponent<Manager_Battle>();
		Assert.True(manager.MsgBoxPause.activeSelf);
		// A time scale of zero is why ten seconds of waiting below must leave every enemy's health
		// unchanged.
		Assert.Equal(0f, Time.timeScale);
		float[] health = Units("Enemy").ConvertAll(Health).ToArray();
		Run("wait 10");
		Assert.Equal(health, Units("Enemy").ConvertAll(Health).ToArray());

		Run("press ButtonResume", "wait 10");
		Assert.False(manager.MsgBoxPause.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(health, Units("Enemy").ConvertAll(Health).ToArray());
	}

	// A level 1 team against level 59 enemies: the lose screen, then the paid continue after 3 s.
	void LoseTheBattle()
	{
		StartBattle("3,4,5,5");
		Run("press Button_AutoAttack Battle_ButtonMenu_Pressed");
		Manager_Battle manager = Manager().GetComponent<Manager_Battle>();
		for (int i = 0; i < 40 && !manager.Container_Lose.activeSelf; i++)
		{
			Run("wait 2");
		}
		Assert.True(manager.Container_Lose.activeSelf);
		Assert.False(manager.panel_paidContinue.activeSelf);
		// The wait of four seconds is longer than the 3 s before the paid continue appears.
		Run("wait 4");
		Assert.True(manager.panel_paidContinue.activeSelf);
		Assert.Empty(Units("Ally"));
	}

	[Fact]
	public void LosingOffersThePaidContinueWhichTakesHardCurrencyAndRevivesTheTeam()
	{
		LoseTheBattle();
		// The hard currency is read after the loss and before the revive, so only the continue's
		// price is measured.
		int hardCurrency = Stored().cPlayer.hardCurrency;

		Run("press ReviveButton", "wait 0.5");

		Manager_Battle manager = Manager().GetComponent<Manager_Battle>();
		Assert.Equal(hardCurrency - GameServer.PaidContinuePrice, Stored().cPlayer.hardCurrency);
		// The client's count must match the stored one after the purchase.
		Assert.Equal(Stored().cPlayer.hardCurrency, player.GetHardCurrency());
		Assert.False(manager.Container_Lose.activeSelf);
		Assert.False(manager.panel_paidContinue.activeSelf);
		Assert.True(manager.Container_Gauge.activeSelf);
		List<Char> allies = Units("Ally");
		Assert.Equal(4, allies.Count);
		Assert.True(allies.TrueForAll(a => Health(a) == a.HP_Capacity && Health(a) > 0f));
	}

	[Fact]
	public void PaidContinueWithoutEnoughHardCurrencyTakesNothingAndSaysSo()
	{
		LoseTheBattle();
		GameServer server = Server();
		ServerPlayer stored = Stored();
		// Both the currency and its free part are set one short of the price and saved, so the
		// server holds too little.
		stored.cPlayer.hardCurrency = GameServer.PaidContinuePrice - 1;
		stored.cPlayer.hardCurrencyFree = GameServer.PaidContinuePrice - 1;
		server.Save(stored);

		string output = Run("press ReviveButton", "wait 2", "show MsgBox");

		Assert.Equal(GameServer.PaidContinuePrice - 1, Stored().cPlayer.hardCurrency);
		Assert.Contains("NOT ENOUGH GEMS", output);
		Assert.True(Manager().GetComponent<Manager_Battle>().panel_paidContinue.activeSelf);
		Assert.Empty(Units("Ally"));
	}

	[Fact]
	public void SurrenderGoesHome()
	{
		LoseTheBattle();
		Run("press SurrenderButton", "wait 2");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheDebugToolsButtonsUnlockOnTheServer()
	{
		StartBattle("1,1,1,2");
		// The count is taken before the buttons are pressed, so the rise can be checked.
		int recipes = Stored().recipes.Count;
		Run("press Button_Menu", "press Button_AddAllReceipes", "press Button_AddAllSkills", "press Button_UnlimitedResource", "wait 2");

		ServerPlayer stored = Stored();
		Assert.Equal("3,4,5,6", stored.cPlayer.lastMapID);
		Assert.Equal(96, stored.recipes.Count);
		Assert.True(recipes < stored.recipes.Count);
		Assert.True(stored.equipments.FindAll(e => e.equipmentType == (int)EquipmentType.ET_MASK && e.baseSkillID > 0)
			.TrueForAll(e => e.skillLevel == 10));
		Assert.Equal(9999999, stored.cPlayer.hardCurrency);
		Assert.Equal(9999999, player.GetHardCurrency());
		Assert.Equal(9999999, player.GetSoftCurrency());
		Assert.Equal(10, player.GetTeamUnit(0).mask.cEquipment.skillLevel);
	}
}
