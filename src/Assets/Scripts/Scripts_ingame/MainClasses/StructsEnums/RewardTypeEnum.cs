/*
 * Six reward kinds numbered 1 to 6; the enum itself is named RewardType.
 */
using UnityEngine;

public enum RewardType
{
	RT_SoftCurrency = 1,
	RT_HardCurrency = 2,
	RT_Sozai = 3,
	RT_ArenaTicket = 4,
	RT_ExperiencePoint = 5,
	RT_FriendPoint = 6,
}
