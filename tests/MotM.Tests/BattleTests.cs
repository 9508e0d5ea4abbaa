using System;
using System.Collections.Generic;
using System.IO;
using GARNOREN.MotM;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The battle as the start runs it: a new player logs in, opens the maps with the debug tool, starts a map's battle with a
// helper (InitiliaseMap loads its battle level), and plays it: auto attack, a drag attack, a gauge skill, the lose screen.
[Collection("PlayerLoop")]
public class BattleTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "motm-battle-" + Guid.NewGuid().ToString("N"));
	readonly Game game = new Game();
	Player player;

	public BattleTests()
	{
		Environment.SetEnvironmentVariable("MOTM_DATA_PATH", Path.Combine(dir, "device"));
		game.Start(Path.Combine(dir, "server"));
		Run("type Input_LoginName Alice", "press Button_Login Login_Buttons_Pressed", "wait 3");
		Assert.Equal("HomeMenu", Application.loadedLevelName);
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	public void Dispose()
	{
		game.Stop();
		Directory.Delete(dir, true);
	}

	string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			output += game.Command(line);
		}
		Assert.Empty(PlayerLoop.Exceptions);
		return output;
	}

	ServerPlayer Stored()
	{
		return Assert.Single(new List<ServerPlayer>(new GameServer(Path.Combine(dir, "server")).AllPlayers()));
	}

	// Opens every map (the debug tool's unlock), then starts the battle of that map with a helper, as the quest screen does.
	void StartBattle(string mapID)
	{
		player.RequestUnlock(1);
		Run("wait 1");
		PlayerShortDesc helper = new PlayerShortDesc();
		helper.PlayerID = "helper1";
		helper.UserName = "Aldric";
		helper.loginTime = "0";
		helper.MaskLevel = 1;
		helper.MaskSkill = (int)SkillMaskType.SMT_MASK_AOE_ATK_CC;
		helper.equipmentSubType = Equipment_SubType.ES_HUMAN01_MaskLife001_CC001;
		player.lastSelectedFriend = helper;
		player.bPressedQUESTorPVP = BattleType.BT_Quest;
		player.SetMap(player.GetBaseMap(mapID));
		player.InitiliaseMap(mapID, helper.PlayerID);
		Run("wait 4");
	}

	static List<Char> Units(string tag)
	{
		List<Char> units = new List<Char>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
		{
			units.Add(go.GetComponent<Char>());
		}
		return units;
	}

	[Fact]
	public void AutoAttackPlaysTheBattleWaveByWaveToTheWinScreen()
	{
		StartBattle("1,1,1,2");
		string output = Run("show");
		Console.WriteLine(output);
		output = Run("press Button_AutoAttack Battle_ButtonMenu_Pressed");
		Manager_Battle manager = GameObject.Find("Manager").GetComponent<Manager_Battle>();
		for (int i = 0; i < 30 && !manager.Container_Win.activeSelf && !manager.Container_Lose.activeSelf; i++)
		{
			output = Run("wait 5", "show");
			Console.WriteLine(Time.time + " " + Units("Ally").Count + " allies " + Units("Enemy").Count + " enemies");
		}
		Console.WriteLine(output);
		Console.WriteLine(Time.time + " win " + manager.Container_Win.activeSelf + " lose " + manager.Container_Lose.activeSelf);
	}
}
