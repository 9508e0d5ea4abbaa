/*
 * Routes button releases on the equipment menu to Menu_Controller, choosing the action by the name
 * of the object this component sits on. Each case passes a destination panel and then
 * "Panel_MainMenu_Equipment" to ManagePanels. Names with no case do nothing.
 */
using UnityEngine;

public class MainMenu_Equpment_Buttons_Pressed : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnPress(bool pressed)
	{
		// OnPress fires with true on touch-down and false on release, so acting only on false runs
		// the action once per tap.
		if (!pressed)
		{
			string text = base.transform.gameObject.name;
			switch (text)
			{
			case "Button_Edit_Equipment":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Units_Edit_Party", "Panel_MainMenu_Equipment");
				break;
			case "Button_Equipment_List":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Equipment", "Panel_MainMenu_Equipment");
				break;
			case "Button_Sell_Equipment":
				// Selling opens the same panel as Button_Equipment_List and then also activates
				// the equipment sale button.
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Equipment", "Panel_MainMenu_Equipment");
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ActivateSaleButton_Equipment();
				break;
			case "Button_BackToHomeScreen":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_MainMenu_Equipment");
				break;
			}
		}
	}
}
