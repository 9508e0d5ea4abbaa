using UnityEngine;

// An achievement's text, goal and reward, as LocalizationManager reads them from the achievements data.
public class AchievementDescription
{
	public string title;
	public string description;
	public int maxLimit;
	public Reward reward = new Reward();
}
