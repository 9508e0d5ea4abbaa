/*
 * Runs the present box screen. Start fills gridPresents with one button per present the player
 * holds, labelled with the sender name and received date. Button events reach
 * SimpleButtonEventHandler keyed by button object name. Picking a present stores selectedPresentID
 * and lists its contents on the confirm page, and Claim only sends a collect request.
 * PresentCollected switches the page to its done state, drops the entry from the grid and the
 * player's list, and refreshes the home notifier. Claim All asks through MsgBox, whose OK comes
 * back to MessageBoxHandler.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GARNOREN.MotM;

public class PresentBox_Manager : MonoBehaviour {
	
	public GameObject panel_HomeMenu;
	public GameObject scene3D;
	public GameObject panel_presentBox;
	public GameObject panel_Black;
	public GameObject presentBoxTop;
	public GameObject presentBoxGiftsRecieved;
	public GameObject presentBoxEmpty;
	public GameObject gridPresents;
	public GameObject gridPresentItems;
	public GameObject messageBox;
	public GameObject claimAllButton;
	/// <summary>
	/// Looked up by name in Start and used for every present lookup and device-scale choice below.
	/// </summary>
	private GARNOREN.MotM.Player player;
	/// <summary>
	/// Set when a present row is picked; ClaimPresents and PresentCollected both act on this ID, so
	/// a row must be chosen first.
	/// </summary>
	private string selectedPresentID;
	
	#region initialise
	void Start ()
	{
		player = GameObject.Find("Player").GetComponent<GARNOREN.MotM.Player>();
		InitiliazePresentBox();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void InitiliazePresentBox()
	{
		ArrayList presents = player.GetPresents();
		
		// Clears rows from any earlier fill before adding one row per present.
		foreach (Transform item in gridPresents.transform)
		{
			Destroy(item.gameObject);
		}
		
		
		for(int i = 0; i < presents.Count; i++)
		{			
			Present present = (Present)presents[i];
		
			GameObject presentObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_PresentItem"), Vector3.zero, Quaternion.identity);
			
			// assign button script 
			presentObj.GetComponent<SimpleButton>().Init();
			presentObj.GetComponent<SimpleButton>().SendMyNameTo = GameObject.Find("PresentBox_Manager");
			// The button ID holds the present ID; PresentCollected later matches rows against
			// selectedPresentID through GetButtonID.
			presentObj.GetComponent<SimpleButton>().SetButtonID(present.presentID);
			presentObj.GetComponent<SimpleButton>().SetButtonIndex(123);
			
			// present description
			presentObj.transform.FindChild("Label_Present_Title").GetComponent<UILabel>().text = PresentSenderName.Names[int.Parse(present.senderPlayerID)];
			
			// createTime is taken as seconds after 1 January 1970; for example 86400 adds one day
			// to that epoch, and ToShortDateString then formats it in the current culture.
			double createTimeSeconds = System.Convert.ToDouble(present.createTime);        
			
			System.DateTime createTimeUTC = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			createTimeUTC = createTimeUTC.AddSeconds(createTimeSeconds);
			
			string receivedDate = createTimeUTC.ToShortDateString();
			
			presentObj.transform.FindChild("Label_RecievedDate").GetComponent<UILabel>().text = receivedDate;

			// set parent to present grid			
			presentObj.transform.parent = gridPresents.transform;
			
			// default scale
			presentObj.transform.localScale = new Vector3(0.5f, 0.5f,0.5f);
		}
		
		// Lays out the new rows once all of them are parented.
		gridPresents.GetComponent<UIGrid>().Reposition();
	}
	#endregion
	
	#region show message boxes
	private void ShowClaimAllMessageBox()
	{
		// Passes this object and the reply string, so MsgBox.Response sends "ClaimAllPresentsOK"
		// to MessageBoxHandler here.
		messageBox.GetComponent<MsgBox>().ShowMessageBox(
			"PRESENT BOX", 
			"WOULD YOU LIKE TO COLLECT ALL GIFTS?",
			MessageButtons.MB_OKCancel,
			gameObject,
			"ClaimAllPresentsOK");
	}
	#endregion
	
	#region present confirmation page
	private void ShowClaimPresentConfirm(string _ID)
	{	
		ArrayList presents = player.GetPresents();
		
		// Swaps the list view for the confirm view, scaled to 0.8 on iPhone and 1.0 otherwise.
		presentBoxTop.SetActive(false);
		presentBoxGiftsRecieved.SetActive(true);
		if(player.isiPhone)
		{
			presentBoxGiftsRecieved.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else
		{
			presentBoxGiftsRecieved.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
		// destroy all previous presents text items
		foreach(Transform child in gridPresentItems.transform)
		{
			Destroy(child.gameObject);
		}	
		
		// find the selected present
		Present selectedPresent = null;
		// Linear search by ID; the first match wins.
		for (int i = 0; i < presents.Count; i++)
		{
			if (((Present)presents[i]).presentID == _ID)
			{
				selectedPresent = (Present)presents[i];
				break;
			}
		}
		
		// Adds one reward sprite per entry in the present. Silver and gold coin entries get their
		// own prefab and title; every other type uses the recipe prefab with an empty name label.
		for (int i = 0; i < selectedPresent.inBoxPresents.Count; i++)
		{
			InBoxPresent boxPresent;
			
			boxPresent = (InBoxPresent)selectedPresent.inBoxPresents[i];
			
			GameObject presentSpriteObj = null;
			string presentSpriteTitle = string.Empty;
			
			if(boxPresent.type == RewardType.RT_SoftCurrency)
			{
				presentSpriteObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_Reward_SoftCurrency"), Vector3.zero, Quaternion.identity);
				presentSpriteTitle = "Silver Coins";			
			}
			else if(boxPresent.type == RewardType.RT_HardCurrency)
			{
				presentSpriteObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_Reward_HardCurrency"), Vector3.zero, Quaternion.identity);
				presentSpriteTitle = "Gold Coins";
			}
			else if(boxPresent.type == RewardType.RT_ArenaTicket)
			{
				// grab the right sprite
				presentSpriteObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_Reward_Recipe"), Vector3.zero, Quaternion.identity);
			}
			else if(boxPresent.type == RewardType.RT_ExperiencePoint)
			{
				// grab the right sprite
				presentSpriteObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_Reward_Recipe"), Vector3.zero, Quaternion.identity);
			}
			else
			{
				// grab the right sprite
				presentSpriteObj = (GameObject)Instantiate(Resources.Load("Prefabs/PresentBox/Sprite_Reward_Recipe"), Vector3.zero, Quaternion.identity);
			}
			
			presentSpriteObj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = presentSpriteTitle;
			// The amount label shows the raw count, for example 500 for a 500-coin entry.
			presentSpriteObj.transform.FindChild("Label_Amount").GetComponent<UILabel>().text = boxPresent.count.ToString();
			
			presentSpriteObj.transform.parent = gridPresentItems.transform;
			presentSpriteObj.transform.localScale = new Vector3(0.5f, 0.5f,0.5f);
		}
		
		gridPresentItems.GetComponent<UIGrid>().Reposition();
	}
	
	private void ClaimPresents()
	{
		// Sends a one-element list holding a Present that carries only selectedPresentID; no local
		// state changes until PresentCollected runs.
		ArrayList presentsTaken = new ArrayList();
		
		Present presentTaken = new Present();
		presentTaken.presentID = selectedPresentID;
		
		presentsTaken.Add(presentTaken);
		
		player.RequestCollectPresents(presentsTaken);
	}
	
	public void PresentCollected()
	{
		// Switches the confirm page to its done state: Claim, Cancel and both descriptions are
		// hidden, and OK and the received title are shown. CancelClaimPresents reverses each of
		// these six toggles.
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_Claim").gameObject.SetActive(false);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_Cancel").gameObject.SetActive(false);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_OK").gameObject.SetActive(true);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Desc").gameObject.SetActive(false);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Desc2").gameObject.SetActive(false);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Title_Recieved").gameObject.SetActive(true);
		
		// animate
		TweenScale tweenScale = presentBoxGiftsRecieved.GetComponent<TweenScale>();
		
		tweenScale.enabled = false;
		tweenScale.from = new Vector3(0,0,0);
		if(player.isiPhone)
		{
			tweenScale.to = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else
		{
			tweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
		}
		tweenScale.ResetToBeginning();
		tweenScale.duration = 0.3f;
		tweenScale.enabled = true;
		
		// Compares each row's button ID with the selected present. The match is moved under UI
		// Root before Destroy so it leaves the grid at once, because Destroy waits until the end
		// of the frame.
		foreach (Transform item in gridPresents.transform)
		{
			string ID = item.gameObject.GetComponent<SimpleButton>().GetButtonID();
			if(selectedPresentID == ID)
			{
				item.parent = GameObject.Find("UI Root").transform;
				Destroy(item.gameObject);	
			}
			
			gridPresentItems.GetComponent<UIGrid>().Reposition();
		}
		gridPresentItems.GetComponent<UIGrid>().Reposition();
		
		// remove present from player
		ArrayList presents = player.GetPresents();
		// Removes the selected present from the player's list by ID.
		for (int i = 0; i < presents.Count; i++)
		{
			if (((Present)presents[i]).presentID == selectedPresentID)
			{
				presents.RemoveAt(i);
			}
		}
		
		// update present notifier on home screen
		GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdatePresentNotifier();
	}
	
	/// <summary>
	/// Also serves OK after a claim. It restores the six confirm-page toggles to the pre-claim
	/// state, returns to the list view with a scale-in tween, and hides Claim All when no presents
	/// remain.
	/// </summary>
	private void CancelClaimPresents()
	{
		ArrayList presents = player.GetPresents();
		
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_Claim").gameObject.SetActive(true);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_Cancel").gameObject.SetActive(true);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Sprite_OK").gameObject.SetActive(false);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Desc").gameObject.SetActive(true);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Desc2").gameObject.SetActive(true);
		presentBoxGiftsRecieved.transform.FindChild("Sprite_Presents_Recieved").FindChild("Label_PresentBox_Title_Recieved").gameObject.SetActive(false);
		
		presentBoxGiftsRecieved.SetActive(false);
		presentBoxTop.SetActive(true);
		presentBoxTop.SetActive(true);
		
		// animate
		TweenScale tweenScale = presentBoxTop.GetComponent<TweenScale>();
		
		tweenScale.enabled = false;
		tweenScale.from = new Vector3(0,0,0);
		if(player.isiPhone)
		{
			tweenScale.to = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else
		{
			tweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
		}
		tweenScale.ResetToBeginning();
		tweenScale.enabled = true;
		
		// disable button if items are zero
		if (presents.Count <= 0)
		{
			claimAllButton.SetActive(false);
		}
		
	}
	#endregion
	
	#region public functions
	public void EnablePresentBoxPanel()
	{
		// disable campfire and portal colliders	
		// find menu controller
		MainMenu_Controller menuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		menuController.EnableCampfireColliders(false);
		// Started by method name, so the string must match EnablePresentBoxPanels; with a zero
		// wait the panel setup still runs from the coroutine.
		StartCoroutine("EnablePresentBoxPanels", 0.0f);
	}
	
	private IEnumerator EnablePresentBoxPanels(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		panel_presentBox.SetActive(true);
		
		ArrayList presents = player.GetPresents();
		
		panel_presentBox.SetActive(true);
		presentBoxTop.SetActive(true);
		if(player.isiPhone)
		{
			presentBoxTop.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		else
		{
			presentBoxTop.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		
		// No method here re-enables claimAllButton, so once hidden it stays hidden for the life of
		// this object.
		if (presents.Count <= 0)
		{
			claimAllButton.SetActive(false);
		}
	}
	
	public void DisablePresentBoxPanel()
	{
		// find menu controller
		MainMenu_Controller menuController = GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>();
		menuController.EnableCampfireColliders(true);
		
		// disable present box panel
		panel_presentBox.SetActive(false);
		presentBoxTop.SetActive(false);
		presentBoxEmpty.SetActive(false);
		
	}
	
	/// <summary>
	/// Hides panel_Black after waitTime seconds when run as a coroutine.
	/// </summary>
	private IEnumerator DisableBlackScreenPanel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	
		panel_Black.SetActive(false);
		
	}
	#endregion
	
	#region boton events
	
	#region Message Box
			
	/// <summary>
	/// Removes every row from gridPresents, requests collection of the whole list, then empties
	/// that list and refreshes the home notifier.
	/// </summary>
	private void ClaimAllPresents()
	{
		ArrayList presents = player.GetPresents();
		
		// destroy all previous presents text items
		foreach(Transform child in gridPresents.transform)
		{
			Destroy(child.gameObject);
		}	
		
		player.RequestCollectPresents(presents);
		
		presents.Clear();			
		
		// update present notifier on home screen
		GameObject.Find("HomeMenu_Manager").GetComponent<MainMenu_Controller>().UpdatePresentNotifier();
	}
	
	/// <summary>
	/// Reached through SendMessage from MsgBox.Response. Only ClaimAllPresentsOK is handled: it
	/// claims all presents, hides Claim All and closes the box, since Response leaves closing to
	/// the receiver.
	/// </summary>
	private void MessageBoxHandler(string message)
	{
		switch (message){
			
			case "ClaimAllPresentsOK":
				ClaimAllPresents();
				claimAllButton.SetActive(false);
				messageBox.GetComponent<MsgBox>().Close();
				break;

			default:
				break;
		}
	}
	
	#endregion
	
	#region PresentBox button events
	/// <summary>
	/// Switches on the button object's name. Present rows match "Sprite_PresentItem(Clone)" because
	/// Unity appends (Clone) to instantiated prefabs, so renaming the prefab breaks row selection.
	/// </summary>
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch (buttonParams.buttonName){
			
			case "Sprite_ClaimAll":
				ShowClaimAllMessageBox();
				break;
			
			case "Sprite_PresentItem(Clone)":
				string ID = buttonParams.ID;
				selectedPresentID = ID;
				ShowClaimPresentConfirm(ID);
				break;
			
			case "Sprite_Claim":
				ClaimPresents();
				break;
			
			case "Sprite_Cancel":
				CancelClaimPresents();
				break;
			
			// OK after a claim reuses the cancel path to return to the list.
			case "Sprite_OK":
				CancelClaimPresents();
				break;
			
			case "Button_Empty_Close":
				DisablePresentBoxPanel();
				break;
			
			case "Button_Present_Close":
				DisablePresentBoxPanel();
				break;
			
			default:
				break;
		}
	}
	
	#endregion
	#endregion
}
