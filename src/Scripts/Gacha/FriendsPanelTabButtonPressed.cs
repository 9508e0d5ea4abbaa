/*
 * Routes NGUI press events from the friends screen's buttons by the GameObject's name. On release,
 * the four tab buttons switch the tab manager to tabs 1 to 4 and then light their own tab. The
 * close, home, OK/cancel and boost buttons hide panels or pressed sprites, or update the player.
 * MyClick is a second path that forwards the inspector-set tabCode to the tab manager by message.
 */
using UnityEngine;
using GARNOREN.MotM;

public class FriendsPanelTabButtonPressed : MonoBehaviour {

	/// <summary>
	/// Object carrying the FriendsPanelTabManager that the tab cases and MyClick talk to; it must
	/// be assigned for those paths.
	/// </summary>
	public GameObject tabManager;
	/// <summary>
	/// Tab number sent by MyClick; values outside 1 to 6 are dropped there.
	/// </summary>
	public int tabCode;
	Player player;
	/// <summary>
	/// Method name that MyClick invokes through SendMessage, so renaming
	/// FriendsPanelTabManager.changeTab breaks MyClick without a compile error.
	/// </summary>
	string functionName = "changeTab";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnPress(bool pressed)
	{
		// Looked up on every press and on every release, so the scene needs an active object named
		// Player with a Player component before any case runs.
		player = GameObject.Find("Player").GetComponent<Player>();
		
		if(pressed){
			
			switch(transform.name) {
				case "Sprite_FriendListTabButton":
				case "Sprite_RequestReceivedTabButton":
				case "Sprite_FriendRequestTabButton":
				case "Sprite_FriendSearchTabButton":
				break;
			}
		} 
		
		if(!pressed){
			switch(transform.name) {
				case "Sprite_FriendListTabButton":
					// changeTab runs first because it grays every tab label and hides every
					// selection sprite; lighting this button afterwards keeps its highlight.
					// Re-pressing the already active tab makes changeTab return without changes,
					// so this button simply stays lit.
					tabManager.GetComponent<FriendsPanelTabManager>().changeTab(1);
					transform.FindChild("Sprite_TabSelected").gameObject.SetActive(true);
					transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.white;
					transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.white;
				break;
					
				case "Sprite_RequestReceivedTabButton":
					tabManager.GetComponent<FriendsPanelTabManager>().changeTab(2);
					transform.FindChild("Sprite_TabSelected").gameObject.SetActive(true);
					transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.white;
					transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.white;
				break;
					
				case "Sprite_FriendRequestTabButton":
					tabManager.GetComponent<FriendsPanelTabManager>().changeTab(3);
					transform.FindChild("Sprite_TabSelected").gameObject.SetActive(true);
					transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.white;
					transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.white;
				break;
					
				case "Sprite_FriendSearchTabButton":
					tabManager.GetComponent<FriendsPanelTabManager>().changeTab(4);
					transform.FindChild("Sprite_TabSelected").gameObject.SetActive(true);
					transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.white;
					transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.white;
				break;
				case "ButtonClosePurchase":
					// GameObject.Find only returns active objects, so PurchaseBox has to be active
					// when this button is released.
					GameObject.Find("PurchaseBox").SetActive(false);
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
				case "HomeMenuButton":
					player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
					// Closes the friends panel through the tab manager on Friend_Manager, which
					// brings back the home menu and turns the 3D scene colliders back on.
					GameObject.Find("Friend_Manager").GetComponent<FriendsPanelTabManager>().DisableFriendPanel();
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
				case "ButtonOK":
				case "ButtonCancel":
					transform.FindChild("ButtonPressed").gameObject.SetActive(false);
					break;
					
				case "Button_Energy_Recovery":
					tabManager.GetComponent<FriendsPanelTabManager>().changeTab(1);
					break;
				case "Button_EP_Boost":
					break;
				case "Button_Yes_Boost":
					player.SetEPBoostRemainingTime();
					break;
				case "Button_No_Boost":
					break;
					
				case "Button_Yes":
					break;
				case "Button_No":
					break;
				case "Button_BackToHomeScreen":
					break;
				default: 
					break;
			}
		}
	}
	
	/// <summary>
	/// Forwards tabCode without the highlight step done in OnPress. The 1 to 6 range matches the
	/// six tab slots, and changeTab also rejects codes above NumberOfTabs.
	/// </summary>
	public void MyClick()
	{
		if(tabManager == null) return;
		if(tabCode < 1 || tabCode > 6) return;
		
		tabManager.SendMessage(functionName, tabCode);
	}
}
