/*
 * Drives the shop's buttons. A press highlights the button. A release that did not follow a drag
 * opens a confirmation or notice in the shared MsgBox, chosen by tabIndex and buttonIndex, and
 * then acts on the GameObject name for the close, home and boost buttons. Each confirmation passes
 * this GameObject and a message string, and MessageBoxHandler switches on those same strings to
 * send the purchase request to the Player. Start caches the label gradients that SetButtonState
 * restores on release.
 */
using UnityEngine;
using System.Collections;
using GARNOREN.MotM;

public class ShopButtonsPressed : MonoBehaviour {
	public GameObject messageBox;
	/// <summary>
	/// Tab of the button: 1 gold, 2 silver, 3 inventory expansion, 4 boost. It decides which child
	/// objects Start and SetButtonState touch and which dialog a release opens.
	/// </summary>
	public int tabIndex;
	/// <summary>
	/// Picks the offer on tabs 3 and 4. On the coin tabs, the value 7 adds two extra glow sprites
	/// to the highlight.
	/// </summary>
	public int buttonIndex;
	/// <summary>
	/// Parsed with int.Parse in MessageBoxHandler, so it must hold a whole number when a coin
	/// purchase is confirmed.
	/// </summary>
	public string productID;
	/// <summary>
	/// Set during a drag so the release that ends a scroll opens no dialog. It is cleared on every
	/// release.
	/// </summary>
	private bool isDragged = false;
	/// <summary>
	/// White by default. Start replaces these with the Count or Caption label's own gradient, so
	/// the unpressed look can be restored.
	/// </summary>
	public Color gradientBottom = Color.white;
	public Color gradientTop = Color.white;

	private GARNOREN.MotM.Player player;
	
	// Use this for initialization
	void Start () {		
		// Coin tabs keep their colours on the Count label, and expansion and boost tabs keep
		// theirs on Caption. If that child is missing, the white defaults remain.
		if(tabIndex == 1 || tabIndex == 2)  //Gold or Silver
		{
			if(transform.FindChild ("Count") != null)
			{
				gradientTop = transform.FindChild ("Count").GetComponent<UILabel>().gradientTop;
				gradientBottom = transform.FindChild ("Count").GetComponent<UILabel>().gradientBottom;
			}
		}
		if(tabIndex == 3 || tabIndex == 4)   // Expand or Boost
		{
			if(transform.FindChild ("Caption") != null)
			{
				gradientTop = transform.FindChild ("Caption").GetComponent<UILabel>().gradientTop;
				gradientBottom = transform.FindChild ("Caption").GetComponent<UILabel>().gradientBottom;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDrag () {
		isDragged = true;
	}
	
	void ShowPurchaseBox (string caption, string message) {
		
	}
	
	//handler messages invoked from the yes/ok/no buttons on messagebox
	void MessageBoxHandler (string message)
	{
		// Receives the string given to ShowMessageBox. Each purchase case sends one request, and
		// the box is closed afterwards unless a case put an error box in its place.
		player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		
		bool error = false;
		// Records this button on the Shop_Manager before any request is sent.
		GameObject.Find ("Shop_Manager").GetComponent<ShopTabManager>().lastSelectedShopButton = gameObject;
		
		switch (message)
		{
		case "BuyProductSC":
			// Silver purchases cast the parsed number straight to ProductType, so productID holds
			// that enum's numeric value.
			int id = int.Parse (productID);
			player.RequestPurchaseProduct((ProductType)id);
			break;
			
		case "BuyProductHC":
			player.purchaseProduct_Android(int.Parse (productID));
			// Gold purchases put a loading panel on top. The coroutine, started by its name
			// string, removes the panel after 20 seconds, so Close_PanelLoading must keep that
			// name.
			StartCoroutine ("Close_PanelLoading", 20.0f);
			NGUITools.AddChild(GameObject.Find ("UI Root"), (GameObject) Resources.Load("Prefabs/PanelLoading"));
			break;
			
		case "BuyExpandOKMask":
			player.RequestPurchaseProduct(ProductType.PT_ExpandMaskInventory);
			break;
			
		case "BuyExpandOKWeapon":
			player.RequestPurchaseProduct(ProductType.PT_ExpandWeaponInventory);
			break;
			
		case "BuyExpandOKShield":
			player.RequestPurchaseProduct(ProductType.PT_ExpandShieldInventory);
			break;
			
		case "BuyExpandOKIngredient":
			player.RequestPurchaseProduct(ProductType.PT_ExpandIngredientInventory);
			break;
			
		case "BuyStaminaOK1":
			// If energy is already at or above the maximum, no request is sent. error stays true
			// so the closing step below keeps this new error box open.
			if (player.GetEnergy() >= player.GetMaxEnergy())
			{
				error = true;
				messageBox.GetComponent<MsgBox>().ShowMessageBox(
					"PURCHASE ERROR",
					"YOUR STAMINA IS ALREADY FULL",
					MessageButtons.MB_OK);
			}
			else
			{
				player.RequestPurchaseProduct(ProductType.PT_RestoreStamina);
			}
			break;
			
		case "OK":
			messageBox.GetComponent<MsgBox>().Close();
			break;
		}
		
		// Closes the box for every message without an error, including "OK" and strings no case
		// matches.
		if(!error) {
			messageBox.GetComponent<MsgBox>().Close();
		}
	}
	
	/// <summary>
	/// Finds the panel by "PanelLoading(Clone)", the name Unity gives an instantiated copy of the
	/// PanelLoading prefab.
	/// </summary>
	IEnumerator Close_PanelLoading(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		NGUITools.Destroy(GameObject.Find ("PanelLoading(Clone)"));
	}
	
	/// <summary>
	/// Works on this component's own children. Pressed shows the ButtonPressed child and turns text
	/// and icons white or gray. Released hides it and restores the gradients cached in Start along
	/// with fixed colours.
	/// </summary>
	void SetButtonState (Transform button, bool isPressed)
	{
		if (isPressed)
		{
			transform.FindChild("ButtonPressed").gameObject.SetActive (true);
			transform.FindChild("BackStar").GetComponent<UISprite>().color = Color.gray;
			transform.FindChild("LabelPrice").GetComponent<UILabel>().color = Color.white;
			
			if(tabIndex == 1 || tabIndex == 2)  //Gold or Silver
			{
				transform.FindChild("GoldIconGlow").gameObject.SetActive (true);
				// Only buttonIndex 7 carries the two extra glow sprites.
				if(buttonIndex == 7)
				{
					transform.FindChild("GoldIconGlow1").gameObject.SetActive (true);
					transform.FindChild("GoldIconGlow2").gameObject.SetActive (true);
				}
				transform.FindChild("Count").GetComponent<UILabel>().gradientTop = Color.white;
				transform.FindChild("Count").GetComponent<UILabel>().gradientBottom = Color.white;
				if(tabIndex == 2)
				{
					transform.FindChild("GoldIconX").GetComponent<UISprite>().color = Color.white;
				}
			}
			else if(tabIndex == 3 || tabIndex == 4)   // Expand or Boost
			{
				transform.FindChild("Caption").GetComponent<UILabel>().gradientTop = Color.white;
				transform.FindChild("Caption").GetComponent<UILabel>().gradientBottom = Color.white;
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				if(tabIndex == 3)
				{
					transform.FindChild("Limit").GetComponent<UILabel>().color = Color.white;
				}
				transform.FindChild("GoldIconX").GetComponent<UISprite>().color = Color.white;
			}
		}
		else
		{
			transform.FindChild("ButtonPressed").gameObject.SetActive (false);
			transform.FindChild("BackStar").GetComponent<UISprite>().color = Color.black;
			// The released price colour is a fixed green, not a value saved from the label.
			transform.FindChild("LabelPrice").GetComponent<UILabel>().color = new Color32(89,189,0,255);
			
			if(tabIndex == 1 || tabIndex == 2)  //Gold or Silver
			{
				transform.FindChild("GoldIconGlow").gameObject.SetActive (false);
				if(buttonIndex == 7)
				{
					transform.FindChild("GoldIconGlow1").gameObject.SetActive (false);
					transform.FindChild("GoldIconGlow2").gameObject.SetActive (false);
				}
				transform.FindChild("Count").GetComponent<UILabel>().gradientTop = gradientTop;
				transform.FindChild("Count").GetComponent<UILabel>().gradientBottom = gradientBottom;
				if(tabIndex == 2)
				{
					transform.FindChild("GoldIconX").GetComponent<UISprite>().color = new Color32(255, 250, 0, 255);
				}
			}
			else if(tabIndex == 3 || tabIndex == 4)   // Expand or Boost
			{
				transform.FindChild("Caption").GetComponent<UILabel>().gradientTop = gradientTop;
				transform.FindChild("Caption").GetComponent<UILabel>().gradientBottom = gradientBottom;
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				transform.FindChild("Description").GetComponent<UILabel>().color = Color.white;
				if(tabIndex == 3)
				{
					transform.FindChild("Limit").GetComponent<UILabel>().color = new Color32(27, 214, 28, 255);
				}
				transform.FindChild("GoldIconX").GetComponent<UISprite>().color = new Color32(255, 250, 0, 255);
			}
		}
	}
	
	void OnPress (bool pressed) {
		if(pressed)
		{
			// Only the names listed react to the press. ButtonItem to ButtonItem4 get the full
			// highlight, and the others just show their ButtonPressed child.
			switch (transform.name)
			{
			case "ButtonItem":
				SetButtonState (transform, true);
				break;
				
			case "ButtonItem1":
				SetButtonState (transform, true);
				break;
				
			case "ButtonItem2":
				SetButtonState (transform, true);
				break;
				
			case "ButtonItem3":
				SetButtonState (transform, true);
				break;
				
			case "ButtonItem4":
				SetButtonState (transform, true);
				break;
				
			case "ButtonClosePurchase":
				transform.FindChild("ButtonPressed").gameObject.SetActive (true);
				break;
				
			case "HomeMenuButton":
				transform.FindChild("ButtonPressed").gameObject.SetActive (true);
				break;
				
			case "ButtonOK":
				transform.FindChild("ButtonPressed").gameObject.SetActive (true);
				break;
			
			case "ButtonOKCenter":
				transform.FindChild("ButtonPressed").gameObject.SetActive (true);
				break;
				
			case "ButtonCancel":
				transform.FindChild("ButtonPressed").gameObject.SetActive (true);
				break;
			}
		}
		
		// A release after a drag skips this block, though the reset further down still runs.
		if (!pressed && !isDragged)
		{
			player = GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player>();
			
			// The coin tabs read the amount and price straight from the button's labels to build
			// the confirmation text.
			if(tabIndex == 1)  //Gold Coins
			{
				string count = transform.FindChild("Count").gameObject.GetComponent<UILabel>().text;
				string price = transform.FindChild("LabelPrice").gameObject.GetComponent<UILabel>().text;
				messageBox.GetComponent<MsgBox>().ShowMessageBox(
					"PURCHASE CONFIRMATION",
					"WOULD YOU LIKE TO PURCHASE "+count+" GOLD COINS WITH "+price+" ?",
					MessageButtons.MB_OKCancel,
					gameObject,
					"BuyProductHC");
			}
			else if(tabIndex == 2)  //Silver Coins
			{
				string count = transform.FindChild("Count").gameObject.GetComponent<UILabel>().text;
				string price = transform.FindChild("LabelPrice").gameObject.GetComponent<UILabel>().text;
				messageBox.GetComponent<MsgBox>().ShowMessageBox(
					"PURCHASE CONFIRMATION",
					"WOULD YOU LIKE TO PURCHASE "+count+" SILVER COINS WITH "+price+" GOLD COINS ?",
					MessageButtons.MB_OKCancel, 
					gameObject, 
					"BuyProductSC");
			}
			else if(tabIndex == 3)  //Expand
			{
				// Each inventory stops at 250. At 250 or more, an OK-only notice with no target
				// object is shown. Below that, the offer names the new limit, so a mask limit of
				// 245 is shown rising to 250.
				CPlayer pl=GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>().GetCPlayer();
				
				switch (buttonIndex)
				{
				case 1:if (pl.maxMaskLimit >= 250)
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"MAX LIMIT REACHED",
						"MASK INVENTORY HAS REACHED\nTO MAX LIMIT :"+pl.maxMaskLimit,
						MessageButtons.MB_OK,
						null,
						"");
					else
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"PURCHASE CONFIRMATION",
						"WOULD YOU LIKE TO EXPAND MASK INVENTORY\nTO "+(pl.maxMaskLimit+5)+" BY SPENDING GOLD COINS?\nCURRENT LIMIT : "+pl.maxMaskLimit,
						MessageButtons.MB_OKCancel,
						gameObject,
						"BuyExpandOKMask");
					break;
					
				case 2:if (pl.maxWeaponLimit >= 250)
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"MAX LIMIT REACHED",
						"WEAPON INVENTORY HAS REACHED\nTO MAX LIMIT :"+pl.maxWeaponLimit,
						MessageButtons.MB_OK,
						null,
						"");
					else
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"PURCHASE CONFIRMATION",
						"WOULD YOU LIKE TO EXPAND WEAPON INVENTORY\nTO "+(pl.maxWeaponLimit+5)+" BY SPENDING GOLD COINS?\nCURRENT LIMIT : "+pl.maxWeaponLimit,
						MessageButtons.MB_OKCancel,
						gameObject,
						"BuyExpandOKWeapon");
					break;
					
				case 3:if (pl.maxShieldLimit >= 250)
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"MAX LIMIT REACHED",
						"SHIELD INVENTORY HAS REACHED\nTO MAX LIMIT :"+pl.maxShieldLimit,
						MessageButtons.MB_OK,
						null,
						"");
					else
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"PURCHASE CONFIRMATION",
						"WOULD YOU LIKE TO EXPAND SHIELD INVENTORY\nTO "+(pl.maxShieldLimit+5)+" BY SPENDING GOLD COINS?\nCURRENT LIMIT : "+pl.maxShieldLimit,
						MessageButtons.MB_OKCancel,
						gameObject,
						"BuyExpandOKShield");
					break;
					
				// The material offer shows a step of 25, while the other three inventories show 5.
				case 4:if (pl.maxIngredientLimit >= 250)
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"MAX LIMIT REACHED",
						"MATERIAL INVENTORY HAS REACHED\nTO MAX LIMIT :"+pl.maxIngredientLimit,
						MessageButtons.MB_OK,
						null,
						"");
					else
						messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"PURCHASE CONFIRMATION",
						"WOULD YOU LIKE TO EXPAND MATERIAL INVENTORY\nTO "+(pl.maxIngredientLimit+25)+" BY SPENDING GOLD COINS?\nCURRENT LIMIT : "+pl.maxIngredientLimit,
						MessageButtons.MB_OKCancel,
						gameObject,
						"BuyExpandOKIngredient");
					break;
				}
			}
			else if(tabIndex == 4)  //Boost
			{
				// Only buttonIndex 1 opens a dialog on this tab, and its confirmation leads to the
				// stamina check in MessageBoxHandler.
				switch (buttonIndex)
				{
				case 1:
					messageBox.GetComponent<MsgBox>().ShowMessageBox(
						"PURCHASE CONFIRMATION",
						"WOULD YOU LIKE TO RESTORE STAMINA\nTO FULL BY SPENDING x5 GOLD COINS?",
						MessageButtons.MB_OKCancel,
						gameObject,
						"BuyStaminaOK1");
					break;
				case 2:
					break;
				case 3:
					break;
				case 4:
					break;
				}
			}
			
			
			// Acts by GameObject name after the tab dialogs. Item buttons lose the highlight, and
			// the close button hides PurchaseBox. The home button plays the back sound and closes
			// the shop panel, and Button_Yes_Boost sets the EP boost time.
			switch (transform.name)
			{
			case "ButtonItem":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem1":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem2":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem3":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem4":
				SetButtonState (transform, false);
				break;
				
			case "ButtonClosePurchase":
				transform.FindChild("ButtonPressed").gameObject.SetActive (false);
				GameObject.Find ("PurchaseBox").SetActive (false);
				break;
				
			case "HomeMenuButton":
				player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
				transform.FindChild("ButtonPressed").gameObject.SetActive (false);
				GameObject.Find ("Shop_Manager").GetComponent<ShopTabManager>().DisableShopPanel ();
				break;
			
			case "Button_Energy_Recovery":
				break;
				
			case "Button_EP_Boost":
				break;
				
			case "Button_Yes_Boost":
				GameObject.Find ("Player").GetComponent<GARNOREN.MotM.Player>().SetEPBoostRemainingTime();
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
		
		// Runs on every release, dragged or not, so an item button never stays highlighted after a
		// scroll. After a clean release the state is simply reset a second time.
		if(!pressed)
		{
			isDragged = false;
			
			switch (transform.name)
			{
			case "ButtonItem":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem1":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem2":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem3":
				SetButtonState (transform, false);
				break;
				
			case "ButtonItem4":
				SetButtonState (transform, false);
				break;
				
			default:
				break;
			}
		}
	}
}
