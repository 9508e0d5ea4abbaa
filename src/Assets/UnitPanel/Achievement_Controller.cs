/*
 * Lists every achievement on opening: the home campfire colliders are turned off, the grid's old
 * items are removed, and one item is built for each AchievementType value from the player's
 * localized description and current count. Closing hides the panel and turns the colliders back
 * on. The close button reaches it through SimpleButtonEventHandler, the message SimpleButton
 * sends.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

// The achievement panel on "Achievement_Manager" (home's Button_Achievement): every achievement with its goal, the player's
// count and its reward, which the server gives when the count reaches the goal (AchievementManager.SendAchievement).
public class Achievement_Controller : MonoBehaviour
{

	public GameObject panel_Achievement;
	public GameObject gridAchievements;
	private Player player;

	public void EnableAchievementPanel()
	{
		player = GameObject.Find("Player").GetComponent<Player>();
		GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().EnableCampfireColliders(false);
		panel_Achievement.SetActive(true);

		// Runs backwards so that removing a child keeps the lower indices valid. Unparenting first
		// takes each item out of the grid at once, because Destroy only happens at frame end and
		// Reposition would still place it.
		for (int i = gridAchievements.transform.childCount - 1; i >= 0; i--)
		{
			Transform item = gridAchievements.transform.GetChild(i);
			item.parent = null;
			Destroy(item.gameObject);
		}
		foreach (AchievementType type in System.Enum.GetValues(typeof(AchievementType)))
		{
			AchievementDescription description = player.localizationManager.GetAchievementDescriptoin(type);
			int count = player.achievementManager.GetAchievement(type);

			GameObject item = NGUITools.AddChild(gridAchievements, (GameObject)Resources.Load("Prefabs/Achievement/Sprite_AchievementItem"));
			item.name = type.ToString();
			item.transform.FindChild("Label_Title").GetComponent<UILabel>().text = description.title;
			item.transform.FindChild("Label_Description").GetComponent<UILabel>().text = description.description;
			// Progress is capped at the goal: a count of 12 with a goal of 10 shows "10 / 10".
			item.transform.FindChild("Label_Progress").GetComponent<UILabel>().text = System.Math.Min(count, description.maxLimit) + " / " + description.maxLimit;
			// Any reward type other than hard currency is labelled silver.
			item.transform.FindChild("Label_Reward").GetComponent<UILabel>().text = "x" + description.reward.value
				+ (description.reward.type == RewardType.RT_HardCurrency ? " GOLD COINS" : " SILVER COINS");
			item.transform.FindChild("Sprite_Rewarded").gameObject.SetActive(count >= description.maxLimit);
		}
		gridAchievements.GetComponent<UIGrid>().Reposition();
	}

	public void DisableAchievementPanel()
	{
		panel_Achievement.SetActive(false);
		GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().EnableCampfireColliders(true);
	}

	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch (buttonParams.buttonName)
		{
		case "Button_Achievement_Close":
			DisableAchievementPanel();
			break;
		}
	}
}
