/*
 * Drives one pressable entry of the shop panel: on press it switches the entry to a highlighted
 * look, and on release it opens a confirmation dialog chosen by tabIndex and buttonIndex, then
 * restores the look or hides a panel based on the object's name. Dialogs go through the MsgBox
 * component on messageBox, each with this gameObject and a key string. MessageBoxHandler matches
 * those same keys: a confirmed purchase key becomes a completion notice keyed "OK", and "OK"
 * closes the box. Both indices are set per button in the scene, and the child objects looked up by
 * name must exist under it.
 */
using UnityEngine;
using GARNOREN.MotM;

public class FriendsPanelButtonsPressed : MonoBehaviour {
	/// <summary>
	/// Must carry a MsgBox component, since every dialog and close goes through it; left
	/// unassigned, the first release or message throws.
	/// </summary>
	public GameObject messageBox;

	/// <summary>
	/// Selects the shop tab: 1 and 2 are the currency tabs, 3 inventory expansion, 4 power ups. Any
	/// other value shows no dialog and changes no tab-specific visuals.
	/// </summary>
	public int tabIndex; 
	/// <summary>
	/// Position 1 to 4 within the tab; values outside that range open no dialog. On tabs 1 and 2,
	/// the value 4 also toggles two extra glow children.
	/// </summary>
	public int buttonIndex;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ShowPurchaseBox(string caption, string message)
	{ 
	} 
	
	/// <summary>
	/// Keys not listed here, such as one for a cancelled dialog, fall through and do nothing.
	/// </summary>
	void MessageBoxHandler(string message)
	{
		switch (message)
		{
		// Every confirmed purchase key leads to the same completion dialog, tagged "OK" so that
		// its button lands in the case below and closes the box.
		case "BuySoftOK5":
		case "BuySoftOK10":
		case "BuySoftOK30":
		case "BuySoftOK500":
		case "BuyHardOK10":
		case "BuyHardOK50":
		case "BuyHardOK100":
		case "BuyHardOK500":
		case "BuyExpandOK1":
		case "BuyExpandOK2":
		case "BuyExpandOK3":
		case "BuyExpandOK4":
		case "BuyStaminaOK1":
			messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE COMPLETED!", "YOUR PURCHASE WAS SUCCESSFUL.", MessageButtons.MB_OK, this.gameObject, "OK");
			break;

		case "OK":
			messageBox.GetComponent<MsgBox>().Close();		
			break;
		}
	}
	
	/// <summary>
	/// Finds children on this component's own transform by name. FindChild yields null for a
	/// missing child, so each name used for the current tab must exist or the call throws. The
	/// pressed and released branches touch the same children, so a child added to one needs the
	/// matching reset in the other.
	/// </summary>
	void SetButtonState(Transform button, bool isPressed)
	{
		if (isPressed)
		{
			transform.FindChild("ButtonPressed").gameObject.SetActive(true);
			transform.FindChild("BackStar").GetComponent<UISprite>().color = Color.gray;
			transform.FindChild("LabelPrice").GetComponent<UILabel>().color = Color.white;
			
			// Currency tabs: the glow and the Count gradient change, and only tab 2 also tints a
			// GoldIconX sprite.
			if (tabIndex == 1 || tabIndex == 2)
			{
				transform.FindChild("GoldIconGlow").gameObject.SetActive(true);
				
				if (buttonIndex == 4)
				{
					transform.FindChild("GoldIconGlow1").gameObject.SetActive(true);
					transform.FindChild("GoldIconGlow2").gameObject.SetActive(true);
				}
				
				transform.FindChild("Count").GetComponent<UILabel>().gradientTop = Color.white;
				transform.FindChild("Count").GetComponent<UILabel>().gradientBottom = Color.white;
				
				if (tabIndex == 2) transform.FindChild("GoldIconX").GetComponent<UISprite>().color = Color.white;
			}
			else if (tabIndex == 3 || tabIndex == 4)
			{
     		    // Tabs 3 and 4 recolour caption text; only tab 3 has a Limit label.
     		    transform.FindChild("Caption").GetComponent<UILabel>().gradientTop = Color.white;
				transform.FindChild("Caption").GetComponent<UILabel>().gradientBottom = Color.white;	
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;	
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				
				if (tabIndex == 3) transform.FindChild("Limit").GetComponent<UILabel>().color = Color.white;
				
				transform.FindChild("GoldIconX").GetComponent<UISprite>().color = Color.white;				
			}
		}
		else
		{
			// Released look: hides the pressed overlay and puts back the idle colours for the same
			// children the pressed branch changed.
			transform.FindChild("ButtonPressed").gameObject.SetActive(false);			
			transform.FindChild("BackStar").GetComponent<UISprite>().color = Color.black;
            transform.FindChild("LabelPrice").GetComponent<UILabel>().color = new Color32(89, 189, 0, 255);
						
			if (tabIndex == 1 || tabIndex == 2)
			{
				transform.FindChild("GoldIconGlow").gameObject.SetActive(false);
				
				if (buttonIndex == 4)
				{
					transform.FindChild("GoldIconGlow1").gameObject.SetActive(false);
					transform.FindChild("GoldIconGlow2").gameObject.SetActive(false);
				}

				transform.FindChild("Count").GetComponent<UILabel>().gradientTop = new Color32(255, 120, 2, 255);
				transform.FindChild("Count").GetComponent<UILabel>().gradientBottom = new Color32(255, 250, 0, 255);
				
				if (tabIndex == 2) transform.FindChild("GoldIconX").GetComponent<UISprite>().color = new Color32(255, 250, 0, 255);
			}
			else if (tabIndex == 3 || tabIndex == 4)
			{
     		    transform.FindChild("Caption").GetComponent<UILabel>().gradientTop = new Color32(255, 120, 2, 255);
				transform.FindChild("Caption").GetComponent<UILabel>().gradientBottom = new Color32(255, 250, 0, 255);	
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;	
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				
				if (tabIndex == 3) transform.FindChild("Limit").GetComponent<UILabel>().color = new Color32(27, 214, 28, 255);
				
				transform.FindChild("GoldIconX").GetComponent<UISprite>().color = new Color32(255, 250, 0, 255);
			}
		}
	}
	
	/// <summary>
	/// NGUI sends OnPress(true) when the touch or click goes down and OnPress(false) on release;
	/// the dialog opens only on release.
	/// </summary>
	void OnPress(bool pressed) 
	{
		if (pressed)
		{
			// Only these names get a pressed look; any other named object still reaches the
			// release logic below.
			switch (transform.name)
			{
			case "ButtonItem":
				SetButtonState(transform, (pressed ? true : false));
				break;

			case "HomeMenuButton":
			case "ButtonClosePurchase":
			case "ButtonOK":
			case "ButtonOKCenter":
			case "ButtonCancel":
				// The release switch below hides this overlay again only for ButtonClosePurchase
				// and HomeMenuButton.
				transform.FindChild("ButtonPressed").gameObject.SetActive(true);
				break;
			}
		}
		
		if (!pressed)
		{
			// The dialog depends only on the two indices, not on the object's name, so any object
			// with tabIndex 1 to 4 and buttonIndex 1 to 4 opens one. The last argument is the key
			// MessageBoxHandler matches; for example, tab 1 button 2 passes "BuyHardOK50".
			if (tabIndex == 1) //HARD EC
			{
				switch (buttonIndex)
				{	
				case 1:  // "Purchase X10 for $0.99"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X10 WITH $0.99 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuyHardOK10");					
					break;
				
				case 2:  // "Purchase X50 for $4.99"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X50 WITH $4.99 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuyHardOK50");
					break;
					
				case 3:  // "Purchase X100 for $9.99"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X100 WITH $9.99 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuyHardOK100");
					break;
						
				case 4:  //"Purchase X500 for $49.99"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X500 WITH $49.99 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuyHardOK500");	
					break;						
				}
			}
			else if (tabIndex == 2) //SOFT EC
			{
				switch (buttonIndex)
				{	
				case 1:  // "Purchase X500 for X5"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X500 WITH X5 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuySoftOK5");
					break;
				
				case 2:  // "Purchase X1000 for X10"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X1000 WITH X10 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuySoftOK10");
					break;
					
				case 3:  // "Purchase X3000 for X30"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X3000 WITH X30 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuySoftOK30");
					break;
						
				case 4:  //"Purchase X5000 for X500"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO PURCHASE X5000 WITH X500 ?", MessageButtons.MB_OKCancel, this.gameObject, "BuySoftOK500");	
					break;						
				}			
			}
			else if (tabIndex == 3) //EXPAND INVENTORY
			{
				switch (buttonIndex)
				{	
				case 1:
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND MASK INVENTORY\nTO 105 BY SPENDING GOLD COINS ?\nCURRENT LIMIT : 100", MessageButtons.MB_OKCancel, this.gameObject, "BuyExpandOK1");
					break;
				
				case 2:
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND WEAPON INVENTORY\nTO 105 BY SPENDING GOLD COINS ?\nCURRENT LIMIT : 100", MessageButtons.MB_OKCancel, this.gameObject, "BuyExpandOK2");
					break;
					
				case 3:
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND SHIELD INVENTORY\nTO 105 BY SPENDING GOLD COINS ?\nCURRENT LIMIT : 100", MessageButtons.MB_OKCancel, this.gameObject, "BuyExpandOK3");
					break;
						
				case 4:
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO EXPAND MATERIAL INVENTORY\nTO 105 BY SPENDING GOLD COINS ?\nCURRENT LIMIT : 100", MessageButtons.MB_OKCancel, this.gameObject, "BuyExpandOK4");	
					break;						
				}
			}
			else if (tabIndex == 4) //POWER UP
			{
				// Only button 1 on this tab opens a dialog; buttons 2 to 4 do nothing here.
				switch (buttonIndex)
				{	
				case 1:  //"Replenish Energy"
					messageBox.GetComponent<MsgBox>().ShowMessageBox("PURCHASE CONFIRMATION", "WOULD YOU LIKE TO RESTORE STAMINA\nTO FULL BY SPENDING x5 GOLD COINS?", MessageButtons.MB_OKCancel, this.gameObject, "BuyStaminaOK1");	
					break;
				
				case 2:  // "BOOST"
					break;
					
				case 3: 
					break;
						
				case 4: 
					break;					
				}
			}
			
			
			// Runs after the dialog call, so a release on an item both opens its confirmation and
			// drops the highlighted look.
			switch (transform.name)
			{
			// Always passes false, returning the item to its idle look.
			case "ButtonItem":
				SetButtonState(transform, (pressed ? false : false));
				break;
					
			case "ButtonClosePurchase":	
				transform.FindChild("ButtonPressed").gameObject.SetActive(false);
				// GameObject.Find only returns active objects, so PurchaseBox must be active when
				// this runs or the SetActive call throws.
				GameObject.Find("PurchaseBox").SetActive(false);
				break;
					
			case "HomeMenuButton":
				transform.FindChild("ButtonPressed").gameObject.SetActive(false);						
				// Same lookup rule as above: PanelShop must be active to be found.
				GameObject.Find("PanelShop").SetActive(false);		
				break;
				
			case "Button_Energy_Recovery":
				break;
				
			case "Button_EP_Boost":
				break;			
				
			case "Button_Yes_Boost":
				
				// The Player object must be active and carry a Player component; the boost time
				// itself is set there.
				GameObject.Find("Player").GetComponent<Player>().SetEPBoostRemainingTime();
				break;			
				
			case "Button_No_Boost":
				break;				
				
			case "Button_Yes":
				break;
															
					
			case "Button_No":
				break;			
						
			case "Button_BackToHomeScreen":
				break;							
			}			
		}
	}
}
