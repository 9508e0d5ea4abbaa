/*
 * Routes button releases on the unit menu to Menu_Controller by the pressed object's name. Most
 * cases switch panels by passing a destination panel and "Panel_MainMenu_Unit" to ManagePanels,
 * while the AI button calls Pressed_AI.
 */
using UnityEngine;

public class MainMenu_Unit_Buttons_Pressed : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnPress(bool pressed)
	{
		if (!pressed)
		{
			string text = base.transform.gameObject.name;
			switch (text)
			{
			case "Button_AI_Party":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().Pressed_AI();
				break;
			case "Button_BackToHomeScreen":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_MainMenu_Home", "Panel_MainMenu_Unit");
				break;
			case "Button_Edit_Party":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Units_Edit_Party", "Panel_MainMenu_Unit");
				break;
			case "Button_Unit_Scout":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Units_Scout_Units", "Panel_MainMenu_Unit");
				break;
			case "Button_Heal_Units":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Units_Unit_List", "Panel_MainMenu_Unit");
				// Heal and list both open the unit list panel. Heal assigns previousPanelName
				// after the switch, so this value replaces anything ManagePanels stored there.
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().previousPanelName = "Panel_Units_Heal_Unit";
				break;
			case "Button_Unit_List":
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ManagePanels("Panel_Units_Unit_List", "Panel_MainMenu_Unit");
				// Unlike the heal case, previousPanelName isn't overridden here, and the
				// controller's back-to-unit-list button name is changed instead.
				GameObject.Find("Menu_Controller").GetComponent<Menu_Controller>().ChangeName_Button_BackToUnitList();
				break;
			}
		}
	}
}
