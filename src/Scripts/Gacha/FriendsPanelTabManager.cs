/*
 * Shows one of up to six tab contents at a time and opens or closes the whole friends panel.
 * changeTab checks the code against NumberOfTabs, closes the tab held in activeTab (which also
 * grays the tab buttons) and then shows the new tab. activeTab is the only state kept between
 * calls, and it starts at tab 1. EnableFriendPanel and DisableFriendPanel swap the friends and
 * home-menu panels in a coroutine and turn the 3D scene's BoxColliders off or on to match.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class FriendsPanelTabManager : MonoBehaviour {

	/// <summary>
	/// Count of tabs in use; changeTab rejects codes above it, and closeActiveTab skips them.
	/// </summary>
	public int NumberOfTabs;
	public GameObject TabButton1;
	public GameObject TabButton2;
	public GameObject TabButton3;
	public GameObject TabButton4;
	public GameObject TabButton5;
	public GameObject TabButton6;
	public GameObject Tab1;
	public GameObject Tab2;
	public GameObject Tab3;
	public GameObject Tab4;
	public GameObject Tab5;
	public GameObject Tab6;
	public GameObject panel_Black;
	public GameObject panel_HomeMenu;
	public GameObject scene3D;
	public GameObject panel_Friend;
	
	/// <summary>
	/// Assumes Tab1 is the visible tab at start, since the first switch to another tab closes Tab1.
	/// </summary>
	private int activeTab = 1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	//all buttons for each tab
	void ResetAllTabs(){
		// Grays the labels and hides the selection sprites of buttons 1 to 4 only. Those four
		// fields must be assigned, while TabButton5 and TabButton6 are never read here.
		TabButton1.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.gray;
		TabButton1.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.gray;
		
		TabButton2.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.gray;
		TabButton2.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.gray;
		
		TabButton3.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.gray;
		TabButton3.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.gray;
		
		TabButton4.transform.FindChild("Label").GetComponent<UILabel>().gradientTop = Color.gray;
		TabButton4.transform.FindChild("Label").GetComponent<UILabel>().gradientBottom = Color.gray;
		
		TabButton1.transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
		TabButton2.transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
		TabButton3.transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
		TabButton4.transform.FindChild("Sprite_TabSelected").gameObject.SetActive(false);
	}
	
	void closeActiveTab(int tabcode){
		// Runs even when tabcode is out of range, so every call clears all four button highlights.
		ResetAllTabs();
		
			if(tabcode <= NumberOfTabs) {
				switch(tabcode) {
				case 1:
					NGUITools.SetActive(Tab1, false);
					break;
				case 2:
					NGUITools.SetActive(Tab2, false);
					break;
				case 3:
					NGUITools.SetActive(Tab3, false);
					break;
				case 4:
					NGUITools.SetActive(Tab4, false);
					break;
				case 5:
					NGUITools.SetActive(Tab5, false);
					break;
				case 6:
					NGUITools.SetActive(Tab6, false);
					break;
				default:
					// Reached only for codes of 0 or below, since larger codes fail the
					// NumberOfTabs check. changeTab never passes such a value, because activeTab
					// is only ever set to a validated code.
					Tools.General.DebugLog("ERROR: Could not close Tab: " + tabcode + ".");
					break;
				}
			}
	}
	
	public void changeTab(int tabcode){
		if(tabcode <= NumberOfTabs && tabcode >= 1) {
			// Example: with activeTab 1, tabcode 3 and NumberOfTabs 4, this closes Tab1 and grays
			// the buttons, then sets activeTab to 3 and shows Tab3. A tabcode of 5 only logs the
			// warning below.
			if(activeTab != tabcode) {
				closeActiveTab(activeTab);
			}
			
			// Re-selecting the active tab returns here without closing anything, so its content
			// and highlight stay as they are.
			if(tabcode == activeTab){
				return;
			}
			
			activeTab = tabcode;
			
			switch(tabcode) {
			case 1:
				NGUITools.SetActive(Tab1, true);
				break;
			case 2:
				NGUITools.SetActive(Tab2, true);
				break;
			case 3:
				NGUITools.SetActive(Tab3, true);
				break;
			case 4:
				NGUITools.SetActive(Tab4, true);
				break;
			case 5:
				NGUITools.SetActive(Tab5, true);
				break;
			case 6:
				NGUITools.SetActive(Tab6, true);
				break;
			default:
				Tools.General.DebugLog("ERROR. Could not open tab: " + tabcode + ".");
				break;
			}
		} else {
			Tools.General.DebugLog("Warning: Invalid tab code: " + tabcode + ".");
		}
	}
	
	public void EnableFriendPanel()
	{
		// Init on the FriendsPanelManager that shares this GameObject runs at once, before the
		// panel swap done in the coroutine.
		gameObject.GetComponent<FriendsPanelManager>().Init();
		// Started by name with a zero delay, so the swap happens after the coroutine's wait rather
		// than inside this call.
		StartCoroutine("EnableFriendPanels", 0f);
	}
	
	//Delay Before Action
	IEnumerator EnableFriendPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		panel_Friend.SetActive(true);
		panel_HomeMenu.SetActive(false);
		// Needs active objects named HomeMenu_Manager and Friend_Manager, because GameObject.Find
		// skips inactive ones.
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		mainController.panel_LevelAndExperience.SetActive(false);
		
		FriendsPanelManager friendsManager = GameObject.Find("Friend_Manager").GetComponent<FriendsPanelManager>();
		// The friend, received and request lists are refreshed every time the panel opens.
		friendsManager.UpdateFriendList();
		friendsManager.UpdateFriendReceivedList();
		friendsManager.UpdateFriendRequestList();
		
		// Disables the BoxCollider of each active child under ScaleFix/ObjectsWithCollider while
		// the panel is shown, and leaves inactive children untouched. Every child there is assumed
		// to carry a BoxCollider.
		foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
			{
				child.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}
	
	public void DisableFriendPanel()
	{
		StartCoroutine("DisableFriendPanels", 0f);
	}
	
	//Delay Before Action
	IEnumerator DisableFriendPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		panel_Friend.SetActive(false);
		panel_HomeMenu.SetActive(true);
		MainMenu_Controller mainController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		mainController.panel_LevelAndExperience.SetActive(true);
		
		// Mirrors the loop in EnableFriendPanels, turning the colliders of the active children
		// back on.
		foreach (Transform child in scene3D.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform) 
		{
			if(child.gameObject.GetComponent<BoxCollider>().gameObject.activeSelf)
			{
				child.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
}
