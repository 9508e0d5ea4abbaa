/*
 * Builds and refreshes the friends screen: three NGUI grids of friend rows (accepted friends,
 * requests sent, requests received), their count labels and badge sprites, a search-by-ID flow and
 * the confirm panels for cancel, remove, deny and approve. Start must run first, because every
 * other method reads the Player component it caches. The Update*List methods rebuild a grid from
 * the matching Player list and then call UpdateFriendCounts, which reads the grids' child counts
 * rather than the lists. Row sprites carry SimpleButtons that report back to
 * SimpleButtonEventHandler with the row's FriendDesc, and the handler stores that desc in a field
 * so a later confirm click can act on it.
 */
using UnityEngine;
using System;
using GARNOREN.MotM;

public class FriendsPanelManager : MonoBehaviour {

	public GameObject friendSearchTab;
	public GameObject scrollViewFriendList;
	public GameObject panelFoundPlayer;
	/// <summary>
	/// Set by ShowPlayerFound; the FriendRequestButton case reads it, so that button only works
	/// after a search has shown a result.
	/// </summary>
	private PlayerShortDesc foundPlayerDesc = null;
	private Player player = null;

	public GameObject friendIDLabel;
	public GameObject gridFriends;
	public GameObject gridReceived;
	public GameObject gridRequested;
	public GameObject labelFriendListCount;
	public GameObject labelFriendListRemaning;
	public GameObject labelFriendRequestedCount;
	public GameObject labelYouHaveRequestCount;
	public GameObject panelCancelRequest;
	public GameObject panelRemoveFriend;

	public int nofFriends = 0;
	/// <summary>
	/// Remembered when a sent-request row's cancel sprite is pressed, and read when the cancel is
	/// confirmed or by PlayerNotFound; cleared once the delete request has gone out.
	/// </summary>
	private FriendDesc lastCancelPressed_friendesc = null;
	private GameObject lastCancelPressed_FriendInfoButtonItem = null;
	/// <summary>
	/// Holds the received request being denied between the Deny click and the "ConfirmDeny" reply
	/// from the message box.
	/// </summary>
	private FriendDesc lastDenyPressed_friendesc = null;
	/// <summary>
	/// Holds the friend chosen for removal between opening panelRemoveFriend and pressing its
	/// remove sprite.
	/// </summary>
	private FriendDesc lastRemovePressed_friendesc = null;

	/// <summary>
	/// Badge sprites for the three grids; each must have a child named "LabelCounter" that
	/// UpdateFriendCounts writes the count into.
	/// </summary>
	public GameObject ListCounter_Sprite;
	public GameObject ReceivedCounter_Sprite;
	public GameObject RequestCounter_Sprite;

	// Use this for initialization
	void Start () {
		// Caches the scene object named "Player"; a missing object or component makes every later
		// method fail on a null reference.
		player = GameObject.Find ("Player").GetComponent <Player>();
		friendIDLabel.GetComponent<UILabel>().text = player.GetPlayerFriendID ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Refreshes all count labels and badges from the current child counts of the three grids, so
	/// it must run after a grid has been rebuilt to show fresh numbers.
	/// </summary>
	public void UpdateFriendCounts() {
		int nofgFriends = gridFriends.transform.childCount;
		int nofgRequested = gridRequested.transform.childCount;
		// Only accepted friends and sent requests use up capacity; received requests do not count
		// until approved.
		int nofFriends = nofgFriends + nofgRequested;

		// Capacity grows by two per level above 1: level 1 gives 10, level 5 gives (4*2)+10 = 18.
		int suppFriends = (((player.GetCPlayer().level -1) * 2)) + 10; // Get the number of friends supported by Level

		labelFriendListCount.GetComponent<UILabel>().text = nofFriends + "/" + suppFriends;
		
		// With exactly zero left the "maximum" text is shown, with one left the singular form, and
		// any other difference gets the plural form; for example 18 - 15 = 3 reads "YOU CAN ADD 3
		// MORE FRIENDS".
		if ((suppFriends - nofFriends) == 0) {
			labelFriendListRemaning.GetComponent<UILabel>().text = "[FF9000]YOU HAVE REACHED YOUR MAXIMUM FRIEND LIST CAPACITY";
		} else if ((suppFriends - nofFriends) == 1) {
			labelFriendListRemaning.GetComponent<UILabel>().text = "[FF9000]YOU CAN ADD [FFFF00]" + (suppFriends - nofFriends) + "[-] MORE FRIEND";
		} else {
			labelFriendListRemaning.GetComponent<UILabel>().text = "[FF9000]YOU CAN ADD [FFFF00]" + (suppFriends - nofFriends) + "[-] MORE FRIENDS";
		}
		labelFriendRequestedCount.GetComponent<UILabel>().text = nofFriends + "/" + suppFriends;
		
		// Zero and two or more requests both use the plural "REQUESTS", and only exactly one gets
		// the singular.
		if (gridReceived.transform.childCount == 0) {
			labelYouHaveRequestCount.GetComponent<UILabel>().text = "[FF9000]YOU HAVE [FFFF00]" + gridReceived.transform.childCount +"[-] FRIEND REQUESTS!";
		} else if (gridReceived.transform.childCount == 1) {
			labelYouHaveRequestCount.GetComponent<UILabel>().text = "[FF9000]YOU HAVE [FFFF00]" + gridReceived.transform.childCount +"[-] FRIEND REQUEST!";
		} else {
			labelYouHaveRequestCount.GetComponent<UILabel>().text = "[FF9000]YOU HAVE [FFFF00]" + gridReceived.transform.childCount +"[-] FRIEND REQUESTS!";
		}
		
		// Each badge is shown only when its grid has rows and then displays that grid's own count;
		// an empty grid hides the badge.
		if (gridFriends.transform.childCount > 0) {
			ListCounter_Sprite.SetActive(true);
			ListCounter_Sprite.transform.FindChild("LabelCounter").GetComponent<UILabel>().text = gridFriends.transform.childCount.ToString();
		} else {
			ListCounter_Sprite.SetActive(false);
		}
		
		if (gridReceived.transform.childCount > 0) {
			ReceivedCounter_Sprite.SetActive(true);
			ReceivedCounter_Sprite.transform.FindChild("LabelCounter").GetComponent<UILabel>().text = gridReceived.transform.childCount.ToString();
		} else {
			ReceivedCounter_Sprite.SetActive(false);
		}
		
		if (gridRequested.transform.childCount > 0) {
			RequestCounter_Sprite.SetActive(true);
			RequestCounter_Sprite.transform.FindChild("LabelCounter").GetComponent<UILabel>().text = gridRequested.transform.childCount.ToString();
		} else {
			RequestCounter_Sprite.SetActive(false);
		}
	}

	/// <summary>
	/// Clears gridFriends, adds one row per entry of the player's friends list, fills each row from
	/// its FriendDesc, updates the friend-list achievements and finally refreshes the counts.
	/// </summary>
	public void UpdateFriendList() {
		// The loop only ends because NGUITools.Destroy detaches the child from its parent before
		// destroying it, so childCount drops immediately; with a deferred destroy that kept the
		// parent, childCount would not fall and the loop would not end.
		while (gridFriends.transform.childCount > 0) {
			NGUITools.Destroy(gridFriends.transform.GetChild(0).gameObject);
		}
        GameObject achievementManager = GameObject.Find("Achievement_Manager");

		Friends friendsList = player.GetFriendsList();

		for (int i = 0; i < friendsList.GetNumOfFriends(); i++) {
			FriendDesc friend = friendsList.GetFriend(i);
			// The row prefab is loaded from Resources on every iteration and parented under the
			// grid by NGUITools.AddChild.
			GameObject go = NGUITools.AddChild(gridFriends, (GameObject)Resources.Load("Prefabs/FriendInfoButtonItem"));
			// The prefab's QuestMenu_Buttons_Pressed component is removed, so the row acts only
			// through the SimpleButton sprites wired below.
			QuestMenu_Buttons_Pressed button = go.GetComponent <QuestMenu_Buttons_Pressed>();
			NGUITools.Destroy(button);
			go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			GameObject go2 = go.transform.FindChild("SpriteRemove").gameObject;
			go2.SetActive(true);
			SimpleButton sb = go2.GetComponent <SimpleButton>();
			sb.Init();
			sb.SendMyNameTo = this.gameObject;
			// Data order matters: data[0] is the FriendDesc, which the handler casts on click, and
			// data[1] is the row object.
			sb.AddDataItem(friend);
			sb.AddDataItem(go);

			// loginTime is a numeric string of seconds; ParseLastLoginTime turns it into a short
			// "N Days/Hours/Mins/Secs" text.
			string lastLoggedInString = ParseLastLoginTime(friend.loginTime);
			// The row's portrait, rarity and element sprites all come from the base equipment
			// looked up by the friend's equipmentSubType.
			CBaseEquipment equipment = player.GetBaseEquipment(friend.equipmentSubType);
			RenderToTexture rtt = go.transform.FindChild("RenderToTexture").GetComponent <RenderToTexture>();
			rtt.SetBaseEquipment(equipment);
			go.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			go.transform.FindChild("PlayerName").GetComponent <UILabel>().text = friend.userName;
			go.transform.FindChild("Level").GetComponent <UILabel>().text = "LVL: " + friend.maskLevel;
			go.transform.FindChild("LastLogin").GetComponent <UILabel>().text = "LAST LOGIN: " + lastLoggedInString;
			string spriteName = Equipment_Rarity_Sprite_Names.GetName (equipment.rarity);
			go.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = spriteName;
			spriteName = Equipment_Element_Sprite_Names.GetName (equipment.element);
			go.transform.FindChild("Element").GetComponent<UISprite>().spriteName = spriteName;

			SkillMaskType maskSkill = friend.maskSkill;
			// The skill enum's name is the key for both the sprite name and the localized skill
			// name.
			spriteName = player.localizationManager.GetSkillSpriteName(maskSkill.ToString());
			go.transform.FindChild("SkillBorder").transform.GetChild (0).GetComponent <UISprite>().spriteName = spriteName;
			string skillname = player.localizationManager.GetSkillName(maskSkill.ToString());
			go.transform.FindChild("SkillName").GetComponent <UILabel>().text = skillname;

            //friendlist achievement
            if (i+1 > player.achievementManager.GetAchievement(AchievementType.AT_FriendsinHighPlaces_I))
            {
                // For each row i, the achievement is set to 1 whenever the 1-based position i+1 is
                // greater than the stored value; with a stored value of 0 the first row (i = 0)
                // sets it to 1.
                player.achievementManager.SetAchievement(AchievementType.AT_FriendsinHighPlaces_I, 1);
            }
            if (i+1 > player.achievementManager.GetAchievement(AchievementType.AT_FriendsinHighPlaces_II))
            {
                player.achievementManager.SetAchievement(AchievementType.AT_FriendsinHighPlaces_II, 1);
            }
            if (i+1 > player.achievementManager.GetAchievement(AchievementType.AT_FriendsinHighPlaces_III))
            {
				player.achievementManager.SetAchievement(AchievementType.AT_FriendsinHighPlaces_III, 1);
            }
			// The achievement update is sent once per friend row, not once after the loop.
			player.achievementManager.SendAchievement();
        }
		// Reposition lays the new rows out now, and repositionNow asks the grid to lay them out
		// again on its next update.
		gridFriends.GetComponent<UIGrid>().Reposition();
		gridFriends.GetComponent<UIGrid>().repositionNow = true;
		// The counts must be read after the rebuild, since they come from the grid children just
		// created.
		UpdateFriendCounts ();
	}

	/// <summary>
	/// Rebuilds gridRequested from the list of requests the player has sent, in the same way as the
	/// friend list but with a cancel sprite instead of remove and no achievement updates.
	/// </summary>
	public void UpdateFriendRequestList() {
		while (gridRequested.transform.childCount > 0) {
			NGUITools.Destroy(gridRequested.transform.GetChild(0).gameObject);
		}
		
		Friends friendssentList = player.GetFriendsRequestSentList();

		for (int i = 0; i < friendssentList.GetNumOfFriends(); i++) {
			FriendDesc friend = friendssentList.GetFriend(i);
			CBaseEquipment equipment = player.GetBaseEquipment(friend.equipmentSubType);
			GameObject go = NGUITools.AddChild(gridRequested, (GameObject)Resources.Load("Prefabs/FriendInfoButtonItem"));
			RenderToTexture rtt = go.transform.FindChild("RenderToTexture").GetComponent <RenderToTexture>();
			rtt.SetBaseEquipment(equipment);
			go.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			QuestMenu_Buttons_Pressed button = go.GetComponent <QuestMenu_Buttons_Pressed>();
			NGUITools.Destroy(button);
			go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			// Only the cancel sprite is enabled here; pressing it arrives as the "SpriteCancel"
			// case and opens panelCancelRequest for this friend.
			go.transform.FindChild("SpriteCancel").gameObject.SetActive(true);
			SimpleButton sb = go.transform.FindChild("SpriteCancel").GetComponent <SimpleButton>();
			sb.Init();
			sb.SendMyNameTo = this.gameObject;
			sb.AddDataItem(friend);
			sb.AddDataItem(go);		

			string lastLoggedInString = ParseLastLoginTime(friend.loginTime);

			go.transform.FindChild("PlayerName").GetComponent <UILabel>().text = friend.userName;
			go.transform.FindChild("Level").GetComponent <UILabel>().text = "LVL: " + friend.maskLevel;
			go.transform.FindChild("LastLogin").GetComponent <UILabel>().text = "LAST LOGIN: " + lastLoggedInString;
			// Sprite_Friend is hidden on pending rows; accepted-friend rows leave it as the prefab
			// sets it.
			go.transform.FindChild("Sprite_Friend").gameObject.SetActive(false);
			string spriteName = Equipment_Rarity_Sprite_Names.GetName (equipment.rarity);
			go.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = spriteName;
			spriteName = Equipment_Element_Sprite_Names.GetName (equipment.element);
			go.transform.FindChild("Element").GetComponent<UISprite>().spriteName = spriteName;
			
			SkillMaskType maskSkill = friend.maskSkill;
			spriteName = player.localizationManager.GetSkillSpriteName(maskSkill.ToString());
			go.transform.FindChild("SkillBorder").transform.GetChild (0).GetComponent <UISprite>().spriteName = spriteName;
			string skillname = player.localizationManager.GetSkillName(maskSkill.ToString());
			go.transform.FindChild("SkillName").GetComponent <UILabel>().text = skillname;
		}
		gridRequested.GetComponent<UIGrid>().Reposition();
		gridRequested.GetComponent<UIGrid>().repositionNow = true;
		UpdateFriendCounts ();
	}

	/// <summary>
	/// Rebuilds gridReceived from the requests other players have sent to this player; each row
	/// gets both Approve and Deny sprites.
	/// </summary>
	public void UpdateFriendReceivedList() {
		while (gridReceived.transform.childCount > 0) {
			NGUITools.Destroy(gridReceived.transform.GetChild(0).gameObject);
		}
		
		Friends friendsreceivedList = player.GetFriendsRequestRecievedList();
		
		for (int i = 0; i < friendsreceivedList.GetNumOfFriends(); i++) {
			FriendDesc friend = friendsreceivedList.GetFriend(i);
			CBaseEquipment equipment = player.GetBaseEquipment(friend.equipmentSubType);
			GameObject go = NGUITools.AddChild(gridReceived, (GameObject)Resources.Load("Prefabs/FriendInfoButtonItem"));
			RenderToTexture rtt = go.transform.FindChild("RenderToTexture").GetComponent <RenderToTexture>();
			rtt.SetBaseEquipment(equipment);
			go.transform.FindChild("RenderToTexture").gameObject.SetActive(true);
			QuestMenu_Buttons_Pressed button = go.GetComponent <QuestMenu_Buttons_Pressed>();
			NGUITools.Destroy(button);
			go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			// Both buttons get the same two data items, so either case can read the request's
			// FriendDesc from data[0].
			go.transform.FindChild("SpriteApprove").gameObject.SetActive(true);
			go.transform.FindChild("SpriteDeny").gameObject.SetActive(true);
			go.transform.FindChild("Sprite_Friend").gameObject.SetActive(false);
			SimpleButton sbApprove = go.transform.FindChild("SpriteApprove").GetComponent <SimpleButton>();
			sbApprove.Init();
			sbApprove.SendMyNameTo = this.gameObject;
			sbApprove.AddDataItem(friend);
			sbApprove.AddDataItem(go);		
			SimpleButton sbDeny = go.transform.FindChild("SpriteDeny").GetComponent <SimpleButton>();
			sbDeny.Init();
			sbDeny.SendMyNameTo = this.gameObject;
			sbDeny.AddDataItem(friend);
			sbDeny.AddDataItem(go);		
			string lastLoggedInString = ParseLastLoginTime(friend.loginTime);
			
			go.transform.FindChild("PlayerName").GetComponent <UILabel>().text = friend.userName;
			go.transform.FindChild("Level").GetComponent <UILabel>().text = "LVL: " + friend.maskLevel;
			go.transform.FindChild("LastLogin").GetComponent <UILabel>().text = "LAST LOGIN: " + lastLoggedInString; 
			string spriteName = Equipment_Rarity_Sprite_Names.GetName (equipment.rarity);
			go.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = spriteName;
			spriteName = Equipment_Element_Sprite_Names.GetName (equipment.element);
			go.transform.FindChild("Element").GetComponent<UISprite>().spriteName = spriteName;
			SkillMaskType maskSkill = friend.maskSkill;
			spriteName = player.localizationManager.GetSkillSpriteName(maskSkill.ToString());
			go.transform.FindChild("SkillBorder").transform.GetChild (0).GetComponent <UISprite>().spriteName = spriteName;
			string skillname = player.localizationManager.GetSkillName(maskSkill.ToString());
			go.transform.FindChild("SkillName").GetComponent <UILabel>().text = skillname;
		}
		gridReceived.GetComponent<UIGrid>().Reposition();
		gridReceived.GetComponent<UIGrid>().repositionNow = true;
		UpdateFriendCounts ();
	}

	/// <summary>
	/// Receives the tag passed to ShowMessageBox; only "ConfirmDeny" is handled, and it deletes the
	/// request stored by the SpriteDeny case before closing the box.
	/// </summary>
	void MessageBoxHandler(string message) {
		switch (message) {
		case "ConfirmDeny":
			// Relies on lastDenyPressed_friendesc being set by the preceding SpriteDeny click.
			player.RequestDeleteFriend(lastDenyPressed_friendesc.playerID);
			panelCancelRequest.SetActive(false);
			GameObject.Find("MsgBox").GetComponent <MsgBox>().Close();
			break;
		}
	}

	/// <summary>
	/// Dispatches on the clicked SimpleButton's name; the case names match the child names wired in
	/// the list builders and panels.
	/// </summary>
	void SimpleButtonEventHandler(SimpleButtonParams buttonParams) {
		switch (buttonParams.buttonName) {
			case "FriendSearchButton":
				// Reads the text currently shown by the search input's Label child, not a separate
				// input value.
				string friendname = friendSearchTab.transform.FindChild("InputFiendID").transform.FindChild ("Label").GetComponent <UILabel>().text;
				int id = 0;
				try {
					// int.Parse throws on text such as "12a" or on values beyond int range, and
					// the outer catch turns either into the "valid user ID" message; parsing "007"
					// and sending id.ToString() sends "7".
					id = int.Parse(friendname);
					try {
						Friends fl = player.GetFriendsList();
						int nof = fl.GetNumOfFriends();
						// This check uses a fixed count of more than 50 accepted friends, separate
						// from the level-based capacity used elsewhere; failures inside this inner
						// block are only logged.
						if (nof > 50) {
							ShowReachedMaxFriend();
						} else {
							player.RequestSearchFriend(id.ToString());
						}
					} catch (Exception e) {
						Tools.General.DebugLog(e.Message);
					}
				} catch (Exception) {
					// Reached only when parsing fails, because the inner try catches everything
					// raised after a successful parse.
					GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("SEARCH RESULT", "PLEASE ENTER A VALID USER ID.", MessageButtons.MB_OK, null, string.Empty);
				}
				break;

			case "FriendRequestButton":
				// Check if player is already a friend/requested...
				bool playerFound = false;
				// Scans friends, received and sent lists for the found player's ID; a match in any
				// of them blocks a new request.
				for (int i=0; i<player.GetFriendsList().GetNumOfFriends(); i++) {
					FriendDesc fd = player.GetFriendsList().GetFriend(i);
					if (fd.playerID == foundPlayerDesc.PlayerID) { playerFound = true; }
				}
				for (int i=0; i<player.GetFriendsRequestRecievedList().GetNumOfFriends(); i++) {
					FriendDesc fd = player.GetFriendsRequestRecievedList().GetFriend(i);
					if (fd.playerID == foundPlayerDesc.PlayerID) { playerFound = true; }
				}
				for (int i=0; i<player.GetFriendsRequestSentList().GetNumOfFriends(); i++) {
					FriendDesc fd = player.GetFriendsRequestSentList().GetFriend(i);
					if (fd.playerID == foundPlayerDesc.PlayerID) { playerFound = true; }
				}

				// Same capacity rule as UpdateFriendCounts, tested before the duplicate check, so
				// a full list shows the limit message even for a player already listed.
				int suppFriends = (((player.GetCPlayer().level -1) * 2)) + 10; // Get the number of friends supported by Level
				int nofgFriendss = gridFriends.transform.childCount;
				int nofgRequestedd = gridRequested.transform.childCount;

				// At level 1 with 6 friends and 4 sent requests, 10 >= 10 blocks sending.
				if ((nofgRequestedd + nofgFriendss) >= suppFriends) {
					GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("MAX FRIEND REQUEST REACHED", "You have reached the maximum number of friends and friend requests.", MessageButtons.MB_OK, null, string.Empty);
				} else {
					if (playerFound != true) {
						player.RequestSendFriendRequest(foundPlayerDesc.PlayerID);
					} else {
						panelFoundPlayer.SetActive(false);
						GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("FRIEND REQUEST", "You already have this friend in your list.", MessageButtons.MB_OK, null, string.Empty);
					}
				}
				break;

			case "ButtonClose":
				// Closes the panel two levels above the pressed button, so the button must sit at
				// that depth inside the panel it closes.
				buttonParams.buttonSelf.transform.parent.parent.gameObject.SetActive(false);
				break;
			
			case "SpriteCancel":
				panelCancelRequest.SetActive(true);
				// The desc is kept for the later "Sprite_CancelRequest" click, and the panel is
				// filled with the same friend's details.
				lastCancelPressed_friendesc = (FriendDesc)buttonParams.data[0];
				SetFriendInfoButtons(panelCancelRequest, (FriendDesc)buttonParams.data[0]);
				break;

			case "Sprite_CancelRequest":
				// Cancelling a sent request uses the same delete call as removing a friend or
				// denying a request.
				player.RequestDeleteFriend(lastCancelPressed_friendesc.playerID);
				lastCancelPressed_friendesc = null;
				panelCancelRequest.SetActive(false);
				break;

			case "Sprite_Close":
				panelCancelRequest.SetActive(false);
				break;

			case "Sprite_CloseFriend":
				panelRemoveFriend.SetActive(false);
				break;

			case "Sprite_RemoveFriend":
				// Acts on the desc saved by the last "SpriteRemove" click.
				player.RequestDeleteFriend(lastRemovePressed_friendesc.playerID);
				panelRemoveFriend.SetActive(false);
				break;

			case "SpriteDeny":
				lastDenyPressed_friendesc = (FriendDesc)buttonParams.data[0];
				// Passes this object and the tag "ConfirmDeny", so the OK reply comes back through
				// MessageBoxHandler.
				GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("DENY FRIEND REQUEST", "ARE YOU SURE YOU WANT TO DENY FRIEND REQUEST FROM " + lastDenyPressed_friendesc.userName + " ?", MessageButtons.MB_OKCancel, this.gameObject, "ConfirmDeny");
				break;
			
			case "SpriteApprove":
				// Approving is blocked by the same friends-plus-sent-requests capacity that limits
				// sending.
				int maxFriends = (((player.GetCPlayer().level -1) * 2)) + 10; // Get the number of friends supported by Level
							
				int nofgFriendsss = gridFriends.transform.childCount;
				int nofgRequestedss = gridRequested.transform.childCount;

				if ((nofgFriendsss + nofgRequestedss) >= maxFriends) {
					GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("CANNOT APPROVE FRIEND REQUEST", "YOU HAVE REACHED YOUR FRIEND LIMIT.", MessageButtons.MB_OK, null, string.Empty);
				} else {
					FriendDesc friendesc = (FriendDesc)buttonParams.data[0];
					player.RequestAcceptFriend(friendesc.playerID);
					panelCancelRequest.SetActive(false);
					// After the accept request, the file named "friendsList" is removed through
					// Tools.General.
					Tools.General.RemoveAFile("friendsList");
				}
				break;

			case "SpriteRemove":
				// Stores the friend for "Sprite_RemoveFriend" and shows their details in
				// panelRemoveFriend before asking for confirmation.
				lastRemovePressed_friendesc = (FriendDesc)buttonParams.data[0];
				panelRemoveFriend.SetActive(true);
				SetFriendInfoButtons(panelRemoveFriend, (FriendDesc)buttonParams.data[0]);
				break;
		}
	}

	/// <summary>
	/// Fills the "FriendInfoButtonItem" child of a confirm panel with one friend's details, using
	/// the same fields and lookups as the grid rows.
	/// </summary>
	public void SetFriendInfoButtons(GameObject _panel, FriendDesc _desc) {
		GameObject go = _panel.transform.FindChild ("FriendInfoButtonItem").gameObject;
		FriendDesc friend = _desc;
		CBaseEquipment equipment = player.GetBaseEquipment(friend.equipmentSubType);
		// Inside the panels the render texture sits under a "PlayerUnit" child, unlike the grid
		// rows where it is a direct child.
		RenderToTexture rtt = go.transform.FindChild ("PlayerUnit").FindChild("RenderToTexture").GetComponent <RenderToTexture>();
		rtt.SetBaseEquipment(equipment);
		go.transform.FindChild("PlayerUnit").FindChild("RenderToTexture").gameObject.SetActive(true);
		string lastLoggedInString = ParseLastLoginTime(friend.loginTime);
		go.transform.FindChild("PlayerName").GetComponent <UILabel>().text = friend.userName;
		go.transform.FindChild("Level").GetComponent <UILabel>().text = "LVL: " + friend.maskLevel;
		go.transform.FindChild("LastLogin").GetComponent <UILabel>().text = "LAST LOGIN: " + lastLoggedInString;
		string spriteName = Equipment_Rarity_Sprite_Names.GetName (equipment.rarity);
		go.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = spriteName;
		spriteName = Equipment_Element_Sprite_Names.GetName (equipment.element);
		go.transform.FindChild("Element").GetComponent<UISprite>().spriteName = spriteName;
		
		SkillMaskType maskSkill = friend.maskSkill;
		spriteName = player.localizationManager.GetSkillSpriteName(maskSkill.ToString());
		go.transform.FindChild("SkillBorder").transform.GetChild (0).GetComponent <UISprite>().spriteName = spriteName;
		string skillname = player.localizationManager.GetSkillName(maskSkill.ToString());
		go.transform.FindChild("SkillName").GetComponent <UILabel>().text = skillname;
	}


	// Remove it from friends request sent list...
	// Update friends request list...
	// Update Counter...
	public void PlayerNotFound() {
		NGUITools.Destroy(lastCancelPressed_FriendInfoButtonItem);
		Friends friendssentList = player.GetFriendsRequestSentList();
		// Removes the entry matching the last cancel-pressed desc from the sent list, then
		// rebuilds the sent-request grid from it and refreshes the counts.
		friendssentList.RemoveFriend(lastCancelPressed_friendesc.playerID);
		UpdateFriendRequestList();
		UpdateFriendCounts();
	}

	/// <summary>
	/// Fills a separate scroll-view grid with only those friends whose status is FS_Friend, showing
	/// just the name on each row.
	/// </summary>
	public void Init() {
		foreach (Transform mychild in scrollViewFriendList.transform.FindChild ("Grid").transform){
			// Object.Destroy takes effect after the current frame, so destroying children while
			// iterating the transform does not disturb the loop.
			GameObject.Destroy (mychild.gameObject);
		}
		Friends friendlist = player.GetFriendsList ();
		for (int i = 0; i < friendlist.GetNumOfFriends(); i++) {
			FriendDesc desc = friendlist.GetFriend(i);
			// Entries with any other status are skipped here, while UpdateFriendList shows every
			// entry in the list.
			if (desc.status == FriendStatus.FS_Friend) {
				GameObject myfriend = ((GameObject)Instantiate(Resources.Load("Prefabs/FriendInfoButtonItem"), Vector3.zero, Quaternion.identity));
				QuestMenu_Buttons_Pressed button = myfriend.GetComponent <QuestMenu_Buttons_Pressed>();
				NGUITools.Destroy(button);
				myfriend.transform.FindChild ("PlayerName").GetComponent <UILabel>().text = desc.userName;
				// The row is instantiated unparented and then attached to the grid, so the 0.5
				// scale and fixed position are set in the grid's local space; the grid's
				// Reposition call below then lays the rows out.
				myfriend.transform.parent = scrollViewFriendList.transform.FindChild ("Grid").transform;
				myfriend.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
				myfriend.transform.localPosition = new Vector3(-56f, 155f, 0f);
			}
		}
		scrollViewFriendList.transform.FindChild ("Grid").GetComponent <UIGrid>().Reposition();
	}

	/// <summary>
	/// Fills panelFoundPlayer from a search result and shows it; the stored desc is what the
	/// "FriendRequestButton" case later sends a request to.
	/// </summary>
	public void ShowPlayerFound(PlayerShortDesc playerDesc) {
		CBaseEquipment equipment = player.GetBaseEquipment(playerDesc.equipmentSubType);
		RenderToTexture rtt = panelFoundPlayer.transform.FindChild("FriendButtonItem").FindChild ("RenderToTexture").GetComponent <RenderToTexture>();
		rtt.SetBaseEquipment(equipment);
		// Stored before the labels are filled, so the request button uses this exact result.
		foundPlayerDesc = playerDesc;
		Transform go = panelFoundPlayer.transform.FindChild("FriendButtonItem");
		string lastLoggedInString = ParseLastLoginTime(foundPlayerDesc.loginTime);
		go.transform.FindChild("PlayerName").GetComponent <UILabel>().text = foundPlayerDesc.UserName;
		go.transform.FindChild("Level").GetComponent <UILabel>().text = "LVL: " + foundPlayerDesc.MaskLevel;
		go.transform.FindChild("LastLogin").GetComponent <UILabel>().text = "LAST LOGIN: " + lastLoggedInString; 
		string spriteName = Equipment_Rarity_Sprite_Names.GetName (equipment.rarity);
		go.transform.FindChild("Rarity").GetComponent<UISprite>().spriteName = spriteName;
		spriteName = Equipment_Element_Sprite_Names.GetName (equipment.element);
		go.transform.FindChild("Element").GetComponent<UISprite>().spriteName = spriteName;
		
		// MaskSkill is cast to SkillMaskType here, whereas FriendDesc.maskSkill is read directly.
		SkillMaskType maskSkill = (SkillMaskType)playerDesc.MaskSkill;
		spriteName = player.localizationManager.GetSkillSpriteName(maskSkill.ToString());
		go.transform.FindChild("SkillBorder").transform.GetChild (0).GetComponent <UISprite>().spriteName = spriteName;
		string skillname = player.localizationManager.GetSkillName(maskSkill.ToString());
		go.transform.FindChild("SkillName").GetComponent <UILabel>().text = skillname;

		panelFoundPlayer.SetActive (true);
	}

	/// <summary>
	/// Adds the given seconds to 1970-01-01 and reads the calendar parts of that date, reporting
	/// only the largest non-zero unit.
	/// </summary>
	public string ParseLastLoginTime(string _timeStamp) {
		double seconds = Convert.ToDouble(_timeStamp);
		DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		date = date.AddSeconds (seconds);
		int day =  date.Day;
		// The day of the month starts at 1, so one is subtracted: 90061 seconds gives 1970-01-02
		// 01:01:01, day 1, and the result "1 Day".
		day -= 1;
		int hours =  date.Hour;
		int mins =  date.Minute;
		int secs =  date.Second;
		string finalTime = string.Empty;
		// Units are checked from days down to seconds and smaller units are dropped: 3700 seconds
		// gives "1 Hour"; zero seconds leaves every part at 0 and returns an empty string.
		if (day != 0) {
			finalTime = day + " Days"; 
			if (day == 1) {
				finalTime = day + " Day"; 
			}
		} else if (hours != 0) {
			finalTime = hours + " Hours";
			if (hours == 1) {
				finalTime = hours + " Hour"; 
			}
		} else if (mins != 0) {
			finalTime = mins + " Mins";
			if (mins == 1) {
				finalTime = mins + " Min"; 
			}
		} else if (secs != 0) {
			finalTime = secs + " Secs";
			if (secs == 1) {
				finalTime = secs + " Sec"; 
			}
		}
		return finalTime;
	}

	/// <summary>
	/// Hides the search result panel and confirms the request, showing the player name in the
	/// message.
	/// </summary>
	public void ShowFriendRequestSent(string playername) {
		panelFoundPlayer.SetActive (false);
		GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("FRIEND REQUEST SENT", "FRIEND REQUEST SENT TO [FF9000]" + playername + "[-] FRIEND REQUEST WILL BE DELETED AUTOMATICALLY IF NOT APPROVED WITHIN 5 DAYS.", MessageButtons.MB_OK, null, string.Empty);
	}

	/// <summary>
	/// Used by the search flow when the friends list holds more than 50 entries.
	/// </summary>
	public void ShowReachedMaxFriend() {
		GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("CANNOT SEND FRIEND REQUEST", "YOU HAVE REACHED YOUR FRIEND LIMIT.", MessageButtons.MB_OK, null, string.Empty);
	}


	/// <summary>
	/// Shows the not-found message box; the stored cancel and search state are left unchanged.
	/// </summary>
	public void ShowPlayerNotFound() {
		GameObject.Find("MsgBox").GetComponent <MsgBox>().ShowMessageBox("SEARCH RESULT", "PLAYER WITH ENTERED ID DOES NOT EXIST. PLEASE CONFIRM PLAYER ID AND TRY AGAIN.", MessageButtons.MB_OK, null, string.Empty);
	}
}
