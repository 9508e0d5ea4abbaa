using System;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The older home layout (MainMenu level, Menu_Controller) as the start reaches it: its equipment button opens the equipment
// panel, whose sell button opens the equipment list in sell mode.
[Collection("PlayerLoop")]
public class OtherVersionTests : IDisposable
{
	readonly string dir = Path.Combine(Path.GetTempPath(), "motm-otherversion-" + Guid.NewGuid().ToString("N"));
	readonly Game game = new Game();

	public OtherVersionTests()
	{
		Environment.SetEnvironmentVariable("MOTM_DATA_PATH", Path.Combine(dir, "device"));
		game.Start(Path.Combine(dir, "server"));
	}

	public void Dispose()
	{
		game.Stop();
		Directory.Delete(dir, true);
	}

	void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			game.Command(line);
		}
		Assert.Empty(PlayerLoop.Exceptions);
	}

	[Fact]
	public void EquipmentButtonOfTheOlderHomeOpensTheEquipmentListForSale()
	{
		Run("type Input_LoginName Alice", "press Button_Login Login_Buttons_Pressed", "wait 3", "level MainMenu", "wait 1",
			"press MainMenu_Equipment_Button", "wait 1", "press Button_Sell_Equipment", "wait 1");

		Assert.Null(Game.FindActive("Panel_MainMenu_Equipment"));
		GameObject sell = Game.FindActive("Panel_Equipment/Anchor_Center/Button_Sell/Background");
		Assert.Equal(Color.red, sell.GetComponent<UISprite>().color);
		Assert.Equal("Panel_Equipment", GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().currentPanelName);
	}
}
