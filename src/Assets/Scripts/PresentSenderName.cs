using UnityEngine;

// Present titles, indexed by the sender number (the PresentSenderType values).
public static class PresentSenderName
{
	public static string[] Names =
	{
		"",
		"Present from a Friend",
		"Quest Reward",
		"Arena Reward",
		"Present from MotM",
	};
}
