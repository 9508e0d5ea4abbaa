/*
 * Exercises shared game code directly, without a server or login: LocalizationManager's tables,
 * ScoreCounter's frame-driven label and Equipment.UpdateParams. Each test starts from a reset
 * player loop and ends by checking that the loop recorded no exception.
 */
using UnityEngine;
using Xunit;

// The game's own shared pieces on the engine stand-in: the localization tables, a score label over frames, equipment stats.
[Collection("PlayerLoop")]
public class FoundationTests
{
	public FoundationTests()
	{
		// Clears what earlier tests in the collection left in the player loop, so Exceptions
		// reflects only this test.
		PlayerLoop.Reset();
	}

	[Fact]
	public void LocalizationManagerReadsItsShippedTables()
	{
		LocalizationManager localization = new GameObject("Localization").GetComponent<LocalizationManager>();
		localization.init(null);

		Assert.Equal("Stun", localization.GetSkillName("SMT_MASK_STUN_CC"));
		Assert.Equal(SkillTargetType.STT_ENEMY, localization.GetSkillTargetType("SMT_MASK_STUN_CC"));
		Assert.True(localization.IsBehaviourAvailable("SMT_MASK_STUN_CC", SkillBehaviour.SB_STUN, 1));
		Assert.False(localization.IsBehaviourAvailable("SMT_MASK_STUN_CC", SkillBehaviour.SB_HEAL, 10));
		AchievementDescription slayer = localization.GetAchievementDescriptoin(AchievementType.AT_Slayer_I);
		Assert.Equal(10, slayer.maxLimit);
		Assert.Equal(RewardType.RT_HardCurrency, slayer.reward.type);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void ScoreCounterCountsItsLabelUpOverFramesThenFinishes()
	{
		GameObject score = new GameObject("Score");
		// Kept inactive while value, duration and onFinish are set, so the counting starts only
		// when the object is activated.
		score.SetActive(false);
		ScoreCounter counter = score.GetComponent<ScoreCounter>();
		counter.value = 100;
		counter.animationDuration = 1f;
		bool finished = false;
		counter.onFinish = delegate { finished = true; };
		score.SetActive(true);

		PlayerLoop.Run(0.5f);
		// Substring(2) drops the "x " prefix, and the wide range allows for a count that does not
		// grow linearly.
		int halfway = int.Parse(score.GetComponent<UILabel>().text.Substring(2));
		Assert.InRange(halfway, 30, 70);
		Assert.False(finished);

		PlayerLoop.Run(1f);
		Assert.Equal("x 100", score.GetComponent<UILabel>().text);
		Assert.True(finished);
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void EquipmentParamsGrowWithLevelAndAdjustAndFollowTheType()
	{
		CBaseEquipment weaponBase = new CBaseEquipment();
		weaponBase.equipmentType = (int)Equipment_Type.eET_Weapon;
		weaponBase.attack = 10; weaponBase.attackMax = 69;
		weaponBase.faith = 5; weaponBase.faithMax = 50; weaponBase.speed = 7;
		weaponBase.growFac = 1;
		Equipment weapon = new Equipment();
		weapon.cBaseEquipment = weaponBase;
		weapon.cEquipment.level = 30;
		weapon.cEquipment.adjust = 10;
		weapon.UpdateParams();

		// Attack is 10 + 59 * 29 / 59 = 39, and an adjust of 10 multiplies it by 1.1 to give 42.9.
		// Speed is likewise 7 * 1.1.
		Assert.Equal((10f + 59f * 29f / 59f) * 1.1f, weapon.cEquipment.attack, 3);
		Assert.Equal(0f, weapon.cEquipment.faith);
		Assert.Equal(7f * 1.1f, weapon.cEquipment.speed, 3);

		weaponBase.equipmentType = (int)Equipment_Type.eET_Mask;
		weapon.cEquipment.level = 60;
		weapon.cEquipment.adjust = 0;
		weapon.UpdateParams();
		// Typed as a mask at level 60 with no adjust, attack reaches its max of 69 and faith is no
		// longer zero but 50.
		Assert.Equal(69f, weapon.cEquipment.attack, 3);
		Assert.Equal(50f, weapon.cEquipment.faith, 3);
	}
}
