using UnityEngine;
using System.Collections;

// A present in the player's present box, as the server lists it: who sent it (a PresentSenderType number), when (unix time)
// and what it holds.
public class Present
{
	public string presentID;
	public string senderPlayerID;
	public long createTime;
	public ArrayList inBoxPresents = new ArrayList();
}

// One thing in a present: silver or gold coins, materials, ...
public class InBoxPresent
{
	public RewardType type;
	public int count;
}
