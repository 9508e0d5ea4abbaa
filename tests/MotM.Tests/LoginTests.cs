/*
 * Tests start at PlayerLogin without a login, type a name and press login, then compare the home
 * labels with the player the server stored.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The login as the start runs it: a name typed on PlayerLogin, Button_Login, and the home header from the server's data.
[Collection("PlayerLoop")]
public class LoginTests : GameTest
{
	/// <summary>
	/// No login in the constructor, so each test starts on the login level with no stored player.
	/// </summary>
	public LoginTests()
		: base("motm-login-")
	{
	}

	[Fact]
	public void TypedNameRegistersAndHomeHeaderShowsTheServersData()
	{
		string output = Run("type Input_LoginName Alice", "press Button_Login Login_Buttons_Pressed", "wait 3",
			"show Panel_LevelAndExperience", "show TopUIIcons_Currencies");

		CPlayer stored = Assert.Single(StoredPlayers()).cPlayer;
		Assert.Equal("HomeMenu", Application.loadedLevelName);
		// Typed "Alice" is expected back as "alice": the name is stored in lower case.
		Assert.Contains("/Label_PlayerName: alice\n", output);
		Assert.Contains("/Label_PlayerLevel: " + stored.level + "\n", output);
		Assert.Contains("/Label_Energy: " + stored.energy + " / " + stored.maxEnergy + "\n", output);
		Assert.Contains("/Label_HardCurrency: " + stored.hardCurrency + "\n", output);
		Assert.Contains("/Label_SoftCurrency: " + stored.resource + "\n", output);
	}

	[Fact]
	public void ResetAtHomeRemovesThePlayerAndANewNameRegistersANewOne()
	{
		Login();
		string removed = Stored().playerID;
		Run("press \"Button Reset\"", "wait 2");

		Assert.Empty(StoredPlayers());
		Assert.Equal("PlayerLogin", Application.loadedLevelName);
		Login("Bob");
		Assert.Equal("bob", Stored().userName);
		Assert.NotEqual(removed, Stored().playerID);
	}

	[Fact]
	public void EmptyNameRegistersNothing()
	{
		// A name made only of spaces is typed, and no player may be registered for it.
		Run("type Input_LoginName   ", "press Button_Login Login_Buttons_Pressed", "wait 3");

		Assert.Empty(StoredPlayers());
		Assert.Equal("PlayerLogin", Application.loadedLevelName);
	}

	[Fact]
	public void AFailedAutomaticLoginKeepsTheStoredAccountForTheNextStart()
	{
		Login();
		string file = Path.Combine(dir, "server", "players", Stored().playerID + ".json");
		// With the record file moved away, the server cannot find the account, so the automatic
		// login at the next start fails.
		File.Move(file, file + ".away");
		game.Stop();
		// Restarting on the same server directory keeps the client's stored account, which logs in
		// again once the file is back.
		game.Start(Path.Combine(dir, "server"));
		Run("wait 3");
		Assert.Equal("PlayerLogin", Application.loadedLevelName);

		File.Move(file + ".away", file);
		game.Stop();
		game.Start(Path.Combine(dir, "server"));
		Run("wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
	}
}
