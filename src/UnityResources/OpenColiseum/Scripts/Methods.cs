/*
 * Holds the numbers of the server requests, plus two enums that name the stages of a request and
 * the states of the request system.
 */
namespace ServerCom
{
	// The server requests of GARNOREN.MotM.Player; the number is the "method" that manager.php reads.
	public enum Methods
	{
		/// <summary>
		/// The numbers are set by hand and run from 1 to 35 with no gaps; changing one sends that
		/// request to another server method.
		/// </summary>
		RegisterNewPlayer = 1,
		LoginPlayer = 2,
		GetPlayerData = 3,
		ResolveAnotherGame = 4,
		RemovePlayer = 5,
		RequestTransferCode = 6,
		GetActionPointFromServer = 7,
		RequestFriendsList = 8,
		RequestGetRandomAllies = 9,
		RequestGetRandomPlayers = 10,
		RequestPVPEnemy = 11,
		RequestSearchFriend = 12,
		RequestSendFriendRequest = 13,
		RequestAcceptFriend = 14,
		RequestDeleteFriend = 15,
		InitiliaseMap = 16,
		Send_EndBattle = 17,
		RequestSpinBattleRoulette = 18,
		RequestPaidContinueQuest = 19,
		RequestUnlock = 20,
		SetUnitEquipment = 21,
		RequestSetLeader = 22,
		SellEquipments = 23,
		RequestSellIngredients = 24,
		RequestComposeMask = 25,
		Send_CraftNewEquipment = 26,
		RequestCompleteCraftImmediately = 27,
		RequestBuyIngredient = 28,
		RequestSpinEquipmentRoulette = 29,
		RequestSetEquipmentSkill = 30,
		RequestPurchaseProduct = 31,
		purchaseProduct_Android = 32,
		RequestCollectPresents = 33,
		SendAchievement = 34,
		SetEPBoostRemainingTime = 35
	}

	public enum RequestState
	{
		/// <summary>
		/// No values are given here, so Started is 0 and each member after it is one more.
		/// </summary>
		Started,
		Executing,
		Finished,
		NextRequest
	}

	public enum WWWSystemState
	{
		RequestStarted,
		RequestFinished,
		RequestTimedOut,
		SessionExpired
	}
}
