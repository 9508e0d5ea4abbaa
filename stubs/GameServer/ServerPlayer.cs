// Stand-in for the game server's player records: one JSON file per player under <dataDir>/players/.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

// A player as the server keeps it; the topic files add their fields as partial class parts.
public partial class ServerPlayer
{
	public string playerID;
	public string sessionID;
	public string authToken;
	public string userName;
}

public partial class GameServer
{
	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	private string PlayerPath(string id)
	{
		return Path.Combine(dataDir, "players", id + ".json");
	}

	// The stored player of that id, or null.
	public ServerPlayer Load(string id)
	{
		if (string.IsNullOrEmpty(id) || Path.GetFileName(id) != id || !File.Exists(PlayerPath(id)))
			return null;
		return JsonSerializer.Deserialize<ServerPlayer>(File.ReadAllText(PlayerPath(id)), jsonOptions);
	}

	public void Save(ServerPlayer player)
	{
		File.WriteAllText(PlayerPath(player.playerID), JsonSerializer.Serialize(player, jsonOptions));
	}

	public IEnumerable<ServerPlayer> AllPlayers()
	{
		foreach (string file in Directory.GetFiles(Path.Combine(dataDir, "players"), "*.json"))
			yield return Load(Path.GetFileNameWithoutExtension(file));
	}

	// The next player id: one more than the last one given (kept in <dataDir>/last_player_id, so removed ids are not given again).
	private string NewPlayerID()
	{
		string counter = Path.Combine(dataDir, "last_player_id");
		long last = File.Exists(counter) ? long.Parse(File.ReadAllText(counter)) : 0;
		File.WriteAllText(counter, (last + 1).ToString());
		return (last + 1).ToString();
	}
}
