using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The tutorial as a new device plays it from the start: the first battle's tutorial after the registration, its end at home
// with the quest tutorial on, the progress read back from TutorialManager's files at the next start, and the element lesson
// of the second battle advancing when the ally returns from its attack.
[Collection("PlayerLoop")]
public class TutorialTests : GameTest
{
	public TutorialTests()
		: base("motm-tutorial-", false)
	{
		// The player registers on a new device and lands in Battle_1_1.
		StartOn("device", true);
		Run("type Input_LoginName Alice", "press Button_Login Login_Buttons_Pressed", "wait 3");
	}

	static TutorialManager Tutorial()
	{
		return GameObject.Find("Player").GetComponent<Player>().tutorialManager;
	}

	// A new start on this device: the stored player logs in, with the tutorial's progress read from its files.
	void Restart()
	{
		// The old game is stopped first. The new one keeps only what the files and the server
		// hold.
		game.Stop();
		game = new Game();
		StartOn("device", true);
		Run("wait 3");
	}

	// Presses the dialogue box's next button while a box of that name is open.
	void ReadDialogue(string box)
	{
		// At most 10 presses, so a box that never closes cannot hang the test.
		for (int i = 0; i < 10 && Game.FindActive(box) != null; i++)
		{
			Run("press Next Dialogue Button", "wait 1");
		}
	}

	// The ally whose turn it is drags onto the enemy until the wave is cleared.
	void AttackUntilTheEnemiesFall(string ally)
	{
		// At most 12 attacks, so the loop ends even if the wave never clears.
		for (int i = 0; i < 12 && Game.FindActive("ENEMY_Tier2_Character01(Clone)") != null; i++)
		{
			Run("drag " + ally + " ENEMY_Tier2_Character01(Clone)", "wait 6");
		}
	}

	[Fact]
	public void NewPlayerPlaysTheFirstBattleTutorialAndTheQuestTutorialFollowsAtTheNextStart()
	{
		Assert.Equal("Battle_1_1", Application.loadedLevelName);
		Assert.True(Tutorial().bTutorial1_Battle);
		ReadDialogue("Container_Dialogue(Clone)");
		AttackUntilTheEnemiesFall("HUMAN01_Character01(Clone)");
		string score = Run("wait 10", "show Container_Score");
		Run("press Next Dialogue Button", "wait 2", "press Next Dialogue Button", "wait 2", "press Rulet/Rulet", "wait 8",
			"press Next Dialogue Button", "wait 1", "press SpriteSpin", "wait 8", "press Next Dialogue Button", "wait 1",
			"press Button_Collect", "wait 3");

		Assert.Contains("/LabelXPData: x 100\n", score);
		Assert.Equal("HomeMenu", Application.loadedLevelName);
		// The progress is stored in a file named after the flag, with the value "Finished".
		Assert.Equal("Finished", Tools.General.ReadFile("bTutorial1_Battle"));
		Assert.False(Tutorial().bTutorial1_Battle);
		Assert.True(Tutorial().bTutorial2_Quest);
		// Played without the server: no battle was started, no energy taken.
		Assert.Null(Stored().battleMapID);
		Assert.Equal(20, Stored().cPlayer.energy);

		Restart();
		Run("press Element1", "wait 2");

		Assert.Equal("HomeMenu", Application.loadedLevelName);
		Assert.False(Tutorial().bTutorial1_Battle);
		Assert.True(Tutorial().bTutorial2_Quest);
		Assert.Contains("/Label: Every quest costs energy. It comes back over time.\n", Run("show Container_DialogueTutorial(Clone)"));
	}

	[Fact]
	public void ElementLessonGoesOnWhenTheAllyReturnsFromItsAttack()
	{
		// Marking the first battle finished in its file makes the restart go straight to the quest
		// tutorial.
		Tools.General.WriteFile("bTutorial1_Battle", "Finished", false);
		Restart();
		Run("press Element1", "wait 2");
		ReadDialogue("Container_DialogueTutorial(Clone)");
		Run("press 0", "wait 1", "press SpriteBattle", "wait 2", "press Next Dialogue Button", "wait 1",
			"press FriendInfoButtonItem(Clone)", "wait 6");
		ReadDialogue("Container_Dialogue(Clone)");
		Run("wait 3");
		Assert.True(Tutorial().bTutorial3_Battle2);
		Assert.Equal("Dialogue1_2_Fire_1_Elements1", Tutorial().GetCurrentKeyDialogue());

		Run("press Next Dialogue Button", "wait 1", "drag HUMAN01_Character01(Clone) ENEMY_Tier2_Character01(Clone)", "wait 5");

		Assert.Equal("Dialogue1_2_Fire_1_Elements2", Tutorial().GetCurrentKeyDialogue());
		Assert.Contains("/Label: Pick masks whose element beats the enemy.\n", Run("show Container_DialogueTutorial(Clone)"));
		// The game stays paused while the lesson's dialogue is shown.
		Assert.Equal(0f, Time.timeScale);
	}
}
