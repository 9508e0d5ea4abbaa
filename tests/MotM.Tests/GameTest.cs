using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The set-up of the tests that run the game: a temp folder with the device and the server, the game started on them, commands.
public abstract class GameTest : IDisposable
{
	protected readonly string dir;
	protected Game game = new Game();

	// A new temp folder named from the prefix; unless start is false, the game starts on its device and server.
	protected GameTest(string prefix, bool start = true)
	{
		// A unique folder per test, so tests never share device or server files.
		dir = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
		if (start)
		{
			StartOn("device");
		}
	}

	// Starts the game on that device folder and the server; unless the tutorial is to be played, the device is one that
	// finished it (TutorialManager's file of each step reads "Finished"), so that a login goes home.
	protected void StartOn(string device, bool playTutorial = false)
	{
		device = Path.Combine(dir, device);
		if (!playTutorial)
		{
			Directory.CreateDirectory(device);
			foreach (string step in GARNOREN.MotM.Player.TutorialSteps)
			{
				File.WriteAllText(Path.Combine(device, step), "Finished");
			}
		}
		// The game takes its device folder from MOTM_DATA_PATH, so this must be set before Start.
		Environment.SetEnvironmentVariable("MOTM_DATA_PATH", device);
		game.Start(Path.Combine(dir, "server"));
	}

	public void Dispose()
	{
		game.Stop();
		// Stop comes first; then the folder is removed with the device and server in it.
		Directory.Delete(dir, true);
	}

	// The commands' output, once none of them raised an exception in the player loop.
	protected string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			output += game.Command(line);
		}
		// Exceptions are checked once after all the commands, so any command's exception fails the
		// call.
		Assert.Empty(PlayerLoop.Exceptions);
		return output;
	}

	// The name typed on PlayerLogin, Button_Login, and home reached.
	protected void Login(string name = "Alice")
	{
		Run("type Input_LoginName " + name, "press Button_Login Login_Buttons_Pressed", "wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
	}

	protected GameServer Server()
	{
		return new GameServer(Path.Combine(dir, "server"));
	}

	protected List<ServerPlayer> StoredPlayers()
	{
		return new List<ServerPlayer>(Server().AllPlayers());
	}

	// The only player the server keeps.
	protected ServerPlayer Stored()
	{
		// Fails when the server holds no players or more than one.
		return Assert.Single(StoredPlayers());
	}
}
