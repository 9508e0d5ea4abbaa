// Stand-in for the game server's account requests: register, log in, remove.
using System.Collections;
using System.IO;
using System.Security.Cryptography;

public partial class GameServer
{
	// The new player's starting state (NewPlayer.cs).
	partial void SetUpNewPlayer(ServerPlayer player);

	[NoSession]
	private Hashtable RegisterNewPlayer(ServerPlayer player, Hashtable prms)
	{
		string name = prms["name"] as string;
		if (string.IsNullOrWhiteSpace(name))
			throw new ServerError("invalid_name");
		player = new ServerPlayer();
		player.playerID = NewPlayerID();
		player.sessionID = NewToken();
		player.authToken = NewToken();
		player.userName = name;
		SetUpNewPlayer(player);
		Save(player);
		return AccountIds(player);
	}

	// The next start logs in with the stored player_id and auth_token and gets a new session.
	[NoSession]
	private Hashtable LoginPlayer(ServerPlayer player, Hashtable prms)
	{
		player = Load(prms["player_id"] as string);
		if (player == null || player.authToken != prms["auth_token"] as string)
			throw new ServerError("login_failed");
		player.sessionID = NewToken();
		Save(player);
		return AccountIds(player);
	}

	private Hashtable RemovePlayer(ServerPlayer player, Hashtable prms)
	{
		File.Delete(PlayerPath(player.playerID));
		return new Hashtable();
	}

	private static string NewToken()
	{
		return RandomNumberGenerator.GetHexString(32, true);
	}

	private static Hashtable AccountIds(ServerPlayer player)
	{
		Hashtable answer = new Hashtable();
		answer["player_id"] = player.playerID;
		answer["session_id"] = player.sessionID;
		answer["auth_token"] = player.authToken;
		return answer;
	}
}
