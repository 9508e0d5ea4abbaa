using UnityEngine;
using UnityPlayer;
using Xunit;

// The older home layout (MainMenu level, Menu_Controller), which nothing a player sees loads, as the start's `level MainMenu`
// opens it: its equipment button opens the equipment panel, whose sell button opens the equipment list in sell mode.
[Collection("PlayerLoop")]
public class OtherVersionTests : GameTest
{
	public OtherVersionTests()
		: base("motm-otherversion-")
	{
	}

	[Fact]
	public void EquipmentButtonOfTheOlderHomeOpensTheEquipmentListForSale()
	{
		Login();
		// MainMenu is reached only by loading it directly after the login.
		Run("level MainMenu", "wait 1", "press MainMenu_Equipment_Button", "wait 1", "press Button_Sell_Equipment", "wait 1");

		// The equipment panel of the older home closes once the list opens.
		Assert.Null(Game.FindActive("Panel_MainMenu_Equipment"));
		GameObject sell = Game.FindActive("Panel_Equipment/Anchor_Center/Button_Sell/Background");
		// A red sell background marks sell mode.
		Assert.Equal(Color.red, sell.GetComponent<UISprite>().color);
		Assert.Equal("Panel_Equipment", GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().currentPanelName);
	}
}
