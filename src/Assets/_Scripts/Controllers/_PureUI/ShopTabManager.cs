using UnityEngine;
using System.Collections;

// The shop panel on "Shop_Manager", opened from home (geo_Shop, the currency buttons) and closed by its HomeMenuButton.
// Its tabs as ShopButtonsPressed counts them (tabIndex): 1 gold coins, 2 silver coins, 3 inventory expansion, 4 power-up.
public class ShopTabManager : MonoBehaviour
{

	public GameObject TabButton1;
	public GameObject TabButton2;
	public GameObject TabButton3;
	public GameObject TabButton4;
	public GameObject Tab1;
	public GameObject Tab2;
	public GameObject Tab3;
	public GameObject Tab4;
	public GameObject panel_Shop;
	// The object whose message box asked for the purchase being answered: the purchase result box answers it.
	public GameObject lastSelectedShopButton;

	private int activeTab = 1;

	public void changeTab(int tabcode)
	{
		GameObject[] tabs = { Tab1, Tab2, Tab3, Tab4 };
		GameObject[] tabButtons = { TabButton1, TabButton2, TabButton3, TabButton4 };
		if (tabcode < 1 || tabcode > tabs.Length)
		{
			Tools.General.DebugLog("Warning: Invalid tab code: " + tabcode + ".");
			return;
		}
		activeTab = tabcode;
		for (int i = 0; i < tabs.Length; i++)
		{
			NGUITools.SetActive(tabs[i], i + 1 == tabcode);
			tabButtons[i].transform.FindChild("Sprite_TabSelected").gameObject.SetActive(i + 1 == tabcode);
		}
	}

	public void EnableShopPanel()
	{
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		mainController.EnableCampfireColliders(false);
		mainController.EnableShopPanel();
		changeTab(activeTab);
	}

	// The currency buttons open the shop at their tab: "Hard_Currency" or "Soft_Currency".
	public void EnableShopPanelFromCurrencies(string tab)
	{
		changeTab(tab == "Soft_Currency" ? 2 : 1);
		EnableShopPanel();
	}

	public void DisableShopPanel()
	{
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		panel_Shop.SetActive(false);
		mainController.currentPanel.SetActive(true);
		mainController.EnableCampfireColliders(true);
	}
}
