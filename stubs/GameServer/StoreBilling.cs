// Stand-in for the store's billing (Google Play) that the server asks whether a real-money purchase was paid: nothing is ever paid,
// unless a test pays for it with Pay.
using System.Collections.Generic;

public static class StoreBilling
{
	private static readonly List<string> paid = new List<string>();

	// A test's own payment of that pack by that player, for the next purchase of it.
	public static void Pay(string playerID, int productID)
	{
		lock (paid)
			paid.Add(playerID + ":" + productID);
	}

	// True, once, when that purchase was paid.
	public static bool TakePayment(string playerID, int productID)
	{
		lock (paid)
			return paid.Remove(playerID + ":" + productID);
	}
}
