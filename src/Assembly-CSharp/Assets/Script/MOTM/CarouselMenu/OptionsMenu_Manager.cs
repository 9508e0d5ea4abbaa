/*
 * Runs the options panel. On start it loads saved volume and notification values into the sliders,
 * or writes defaults if no save exists, and builds the notification list from the player's news.
 * Button presses open or close the panel, swap the visible content container, request or confirm
 * device-transfer codes and open support pages. Volume changes go to the player's sound manager.
 * SaveSettings rebuilds the JSON saved under "Settings" from the sound manager's volumes and the
 * notification slider. Message box replies come back through MessageBoxHandler, carrying the tag
 * given when the box was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GARNOREN.MotM;
public class OptionsMenu_Manager : MonoBehaviour
{
	public UnityEngine.GameObject panelOptions;
	public UnityEngine.GameObject Scene3d;
	public UnityEngine.GameObject container_Notifications;
	public UnityEngine.GameObject container_Settings;
	public UnityEngine.GameObject container_DeviceChange;
	public UnityEngine.GameObject container_ULA;
	public UnityEngine.GameObject container_PrivacyPolicy;
	public UnityEngine.GameObject container_Help;
	public UnityEngine.GameObject container_Credits;
	
	public UnityEngine.GameObject container_DeviceChangeTop;
	public UnityEngine.GameObject container_DeviceChangeLearnMore;
	public UnityEngine.GameObject container_DeviceChangeGenerateKey;
	public UnityEngine.GameObject container_DeviceChangeTransferData;
	
	public UnityEngine.GameObject label_Generatedkey;
	
	public UnityEngine.GameObject sliderSound;
	public UnityEngine.GameObject sliderBGM;
	public UnityEngine.GameObject sliderNotification;
	public UnityEngine.GameObject spriteOn_Glow;
	public UnityEngine.GameObject spriteOff_Glow;
	public UnityEngine.GameObject transferCodeInput;
	
	public UnityEngine.GameObject messageBox;
	public UnityEngine.GameObject creditsScrollView;
	public UnityEngine.GameObject copyRight_1;
	public UnityEngine.GameObject copyRight_2;
	public UnityEngine.GameObject copyRight_3;
	public UnityEngine.GameObject copyRight_4;
	public UnityEngine.GameObject copyRight_5;
	
	
	
	/// <summary>
	/// Parsed settings from Start. Stays null when no settings file existed.
	/// </summary>
	private Hashto settingsObject;
	
	/// <summary>
	/// The container currently shown. Tab buttons hide it, then replace it. It starts as
	/// container_Settings. After Button_GenerateKey or Button_Transfer it points at the inner
	/// device-change view, so the next tab button hides only that inner view.
	/// </summary>
	private UnityEngine.GameObject currenctActiveContainer;
	
	private Player player;
	private static Dictionary<string, int> rx;
	
	private static Dictionary<string, int> ry;
	
	
	
	/// <summary>
	/// Needs a scene object named "Player" with a Player component, because most handlers below
	/// call through the cached player.
	/// </summary>
	void Start ()
	{
		player = GameObject.Find("Player").GetComponent<Player>();
		currenctActiveContainer = container_Settings;
		//read settings from persistant file
		String settingsString = Tools.General.ReadFile("Settings");
		//if new settings file update current settings
		if(settingsString == null)
		{
			// With no file, the defaults (full sound and music volume, notifications 0) are only
			// written. The sliders keep their scene values and settingsObject stays null.
			Hashtable serviceObject = new Hashtable();
			serviceObject.Add("soundVolume",1.0f);
			serviceObject.Add("backGroundVolume",1.0f);
			serviceObject.Add("notificationOnOff",0.0f);
		
			String serviceString = NGUIJson.jsonEncode(serviceObject);
			Tools.General.WriteFile("Settings",serviceString,false);
		}
		else
		{
			// An existing file must contain all three keys. Their float values are copied straight
			// into the matching sliders.
			settingsObject = new Hashto(settingsString);
			float soundVol = settingsObject["soundVolume"].f;
			float bckVol = settingsObject["backGroundVolume"].f;
			float notification = settingsObject["notificationOnOff"].f;
			sliderSound.GetComponent<UISlider>().value = soundVol;
			sliderBGM.GetComponent<UISlider>().value = bckVol;
			sliderNotification.GetComponent<UISlider>().value = notification;
		}
		
		// Notification entries are built once here. They are not rebuilt if the news list changes
		// later.
		SetNotificationsContainers();
		
		
		if(Application.platform == RuntimePlatform.Android)
		{
			copyRight_1.SetActive(true);
			copyRight_2.SetActive(true);
			copyRight_3.SetActive(true);
			copyRight_4.SetActive(true);
			copyRight_5.SetActive(true);
		}
	}
	
	/// <summary>
	/// Volumes are read back from the sound manager, not from the sliders. The notification value
	/// comes from its slider.
	/// </summary>
	void SaveSettings()
	{
		Hashtable serviceObject = new Hashtable();
			serviceObject.Add("soundVolume",player.GetSoundManager().GetVolume(SoundType.Sfx));
			serviceObject.Add("backGroundVolume",player.GetSoundManager().GetVolume(SoundType.Music));
			serviceObject.Add("notificationOnOff",sliderNotification.GetComponent<UISlider>().value);
		
			String serviceString = NGUIJson.jsonEncode(serviceObject);
			Tools.General.WriteFile("Settings",serviceString,false);
	}
	
	public void SetSoundVolume()
	{
		UISlider sSlider = sliderSound.GetComponent<UISlider>();
		float soundVol = sSlider.value;
		// This save runs before the new Sfx volume is applied, so the file holds the sound
		// manager's volume from before this call. BackButton's save later records the current one.
		SaveSettings();
	
		Tools.General.DebugLog("Sound : "+soundVol);
		player.GetSoundManager().SetVolume(SoundType.Sfx,soundVol);
	}
	
	/// <summary>
	/// Applies music volume without saving. The value reaches the file on the next SaveSettings,
	/// for example when BackButton closes the panel.
	/// </summary>
	public void SetBackGroundMusicVolume()
	{
		UISlider bSlider = sliderBGM.GetComponent<UISlider>();
			float bckVol = bSlider.value;
		Tools.General.DebugLog("BGM : "+bckVol);
		player.GetSoundManager().SetVolume(SoundType.Music,bckVol);
	}
	
	public void SetNotificationOnOff()
	{
		UISlider nSlider = sliderNotification.GetComponent<UISlider>();
		float notification = nSlider.value;
		// Only exact values 1 and 0 change the glow sprites and push availability. Any other
		// slider value is just logged. A value of 1 shows spriteOff_Glow and enables push
		// notifications.
		if(notification == 1)
		{
			spriteOff_Glow.SetActive(true);
			spriteOn_Glow.SetActive(false);
			player.pushNotificationManager.SetPushNotificationAvailibility(true);
		}
		else if(notification == 0)
		{
			spriteOff_Glow.SetActive(false);
			spriteOn_Glow.SetActive(true);
			player.pushNotificationManager.SetPushNotificationAvailibility(false);
		}
		Tools.General.DebugLog("Notification : "+notification);
	}
	
	public void SetNotificationsContainers()
	{
		// Adds one entry under the Grid of container_Notifications for each news item, in list
		// order. The prefab depends on the item's type.
		ArrayList newsList = player.GetNewsList();
		GameObject grid = container_Notifications.transform.FindChild("ScrollView_Help").FindChild("Grid").gameObject;
		for(int i = 0; i< newsList.Count;i++)
		{
			GameObject newsObject = null;
			News news = (News)newsList[i];
			if(news.type == NewsType.NT_News)
			{
				newsObject = NGUITools.AddChild(grid,(GameObject)Resources.Load("Prefabs/Notifications/Sprite_Notification_News"));
			}else if(news.type == NewsType.NT_Event)
			{
				newsObject = NGUITools.AddChild(grid,(GameObject)Resources.Load("Prefabs/Notifications/Sprite_Notification_Event"));
			}
			
			// news.date is seconds since 1970-01-01 00:00. For example, 86400 gives 2 Jan 1970,
			// formatted as a short date in the current culture.
			double doubleDate = System.Convert.ToDouble(news.date);
			DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			date = date.AddSeconds(doubleDate);
			string strNotificationDate = date.ToShortDateString();
			// Each entry is halved in scale, then its title, date and description labels are
			// filled by child name.
			newsObject.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			newsObject.transform.FindChild("Label_Title").GetComponent<UILabel>().text = news.title;
			newsObject.transform.FindChild("Label_Date").GetComponent<UILabel>().text = strNotificationDate;
			newsObject.transform.FindChild("Label_Text").GetComponent<UILabel>().text = news.desc;
			grid.GetComponent<UIGrid>().Reposition();
		}
	}
	
	/// <summary>
	/// Dispatches on the pressed button's name. Every branch except the plain link buttons first
	/// plays a forward or back sound effect.
	/// </summary>
	private void SimpleButtonEventHandler(SimpleButtonParams buttonParams)
	{
		switch(buttonParams.buttonName)
		{
		case "Button_Options":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			panelOptions.SetActive(true);
			panelOptions.GetComponent<TweenAlpha>().PlayForward();
			TweenPosition position = panelOptions.transform.FindChild("Anchor_Right").FindChild("ContainerOptions").gameObject.GetComponent<TweenPosition>();
			position.PlayForward();
			// Panel_Arrived runs when the slide-in finishes.
			position.SetOnFinished (Panel_Arrived);
	
			// Turns off the 3D scene's box colliders while the panel is open, so taps don't reach
			// scene objects. BackButton turns them back on.
			foreach(Transform child in Scene3d.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
			{
				if((child.gameObject.GetComponent<BoxCollider>()).gameObject.activeSelf){
					child.gameObject.GetComponent<BoxCollider>().enabled = false;
				}
			}
			break;
		case "BackButton":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_47_BackBtn.akb");
			// The fade-out callback is registered before reversing. tweenFinished then deactivates
			// the panel and unregisters itself.
			panelOptions.GetComponent<TweenAlpha>().SetOnFinished(tweenFinished);
			panelOptions.GetComponent<TweenAlpha>().PlayReverse();
			TweenPosition position2 = panelOptions.transform.FindChild("Anchor_Right").FindChild("ContainerOptions").gameObject.GetComponent<TweenPosition>();
			position2.PlayReverse();
			position2.SetOnFinished (Panel_Arrived_Back);
	
			foreach(Transform child in Scene3d.transform.FindChild("ScaleFix").transform.FindChild("ObjectsWithCollider").transform)
			{
				if((child.gameObject.GetComponent<BoxCollider>()).gameObject.activeSelf){
					child.gameObject.GetComponent<BoxCollider>().enabled = true;
				}
			}
			// Closing the panel is the point where current music and sound volumes are written to
			// the settings file.
			SaveSettings();
			break;
		case "Button_Notifications":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			// Tab buttons all follow the same pattern: hide the tracked container, show their own,
			// and track it.
			currenctActiveContainer.SetActive(false);
			container_Notifications.SetActive(true);
			currenctActiveContainer = container_Notifications;
			break;
		case "Button_Settings":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_Settings.SetActive(true);
			currenctActiveContainer = container_Settings;
			break;
		case "Button_DeviceChange":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_DeviceChange.SetActive(true);
			// Entering device change also shows its top view, so it opens on the choice between
			// generating a key and transferring.
			container_DeviceChangeTop.SetActive(true);
			currenctActiveContainer = container_DeviceChange;
			break;
		case "Button_ULA":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_ULA.SetActive(true);
			currenctActiveContainer = container_ULA;
			break;
		case "Button_PrivacyPolicy":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_PrivacyPolicy.SetActive(true);
			currenctActiveContainer = container_PrivacyPolicy;
			break;
		case "Button_Help":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_Help.SetActive(true);
			currenctActiveContainer = container_Help;
			break;
		case "Button_Credits":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			currenctActiveContainer.SetActive(false);
			container_Credits.SetActive(true);
			currenctActiveContainer = container_Credits;
			break;
		
		case "Button_LearnMore":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			break;
		case "Button_GenerateKey":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			// Generate-key and transfer views replace the top view inside the device-change
			// container. The outer container stays active.
			container_DeviceChangeTop.SetActive(false);
			container_DeviceChangeGenerateKey.SetActive(true);
			currenctActiveContainer = container_DeviceChangeGenerateKey;
			break;
		case "Button_Transfer":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			container_DeviceChangeTop.SetActive(false);
			container_DeviceChangeTransferData.SetActive(true);
			currenctActiveContainer = container_DeviceChangeTransferData;
			break;
		
		case "Button_Generate":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			player.RequestTransferCode();
			break;
		
		case "Button_Transfer_Confirm":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			// The "TransferOK" tag is passed back to MessageBoxHandler when the player answers.
			messageBox.GetComponent<MsgBox>().ShowMessageBox("TRANSFER CONFIRMATION","WOULD YOU LIKE TO TRANSFER YOUR OLD GAME DATA TO YOUR CURRENT DEVICE ?",MessageButtons.MB_OKCancel,this.gameObject,"TransferOK");
			break;
		
		case "Button_ContactUs_NA":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			
			// The byte array is read as UTF-8 text and Base64-decoded. The result is prefixed to
			// the player's nativeTag and MD5-hashed to form the k parameter.
			byte[] stringBuffer = new byte[] {0x55,0x30,0x46,0x4d,0x56,0x46,0x39,0x51,0x54,0x45,0x46,0x44,0x52,0x55,0x68,0x50,0x54,0x45,0x52,0x46,0x55,0x67,0x3d,0x3d};
			String playerNames = System.Text.Encoding.UTF8.GetString(stringBuffer);
			
			byte[] data = System.Convert.FromBase64String(playerNames);
			String decodedString = System.Text.Encoding.UTF8.GetString(data);
			String md5Hash = MD5Generator.CalculateMD5Hash(decodedString+player.GetCPlayer().nativeTag);
			
			
			String tagname = player.GetCPlayer().nativeTag;
			// With an empty nativeTag, the URL gets tagname "0" and an empty k instead of the
			// hash.
			if(player.GetCPlayer().nativeTag == String.Empty)
			{
				md5Hash = String.Empty;
				tagname = "0";
			}
			// The hash is lowercased before it is placed in the query string.
			md5Hash = md5Hash.ToLower();
			String urlString = "https://support.na.publisher.example/main.php?id=11501&la=1&tagname="+tagname+"&k="+md5Hash;
			
			
			Tools.General.DebugLog(urlString);
			Application.OpenURL(urlString);
			
			
			break;
		
		case "Button_ContactUs_EU":
			player.GetSoundManager().PlaySound("Sound/Sfx/SE_46_FrwdBtn.akb");
			
			// Uses the same hash derivation as the NA branch. Only the target page and its query
			// values differ.
			byte[] stringBuffer1 = new byte[] {0x55,0x30,0x46,0x4d,0x56,0x46,0x39,0x51,0x54,0x45,0x46,0x44,0x52,0x55,0x68,0x50,0x54,0x45,0x52,0x46,0x55,0x67,0x3d,0x3d};
			String playerNames1 = System.Text.Encoding.UTF8.GetString(stringBuffer1);
			
			byte[] data1 = System.Convert.FromBase64String(playerNames1);
			String decodedString1 = System.Text.Encoding.UTF8.GetString(data1);
			String md5Hash1 = MD5Generator.CalculateMD5Hash(decodedString1+player.GetCPlayer().nativeTag);
			
			String tagname1 = player.GetCPlayer().nativeTag;
			if(player.GetCPlayer().nativeTag == String.Empty)
			{
				md5Hash1 = String.Empty;
				tagname1 = "0";
			}
			md5Hash1 = md5Hash1.ToLower();
			String urlString1 = "https://support.eu.publisher.example/main.php?id=11502&la=2&tagname="+tagname1+"&k="+md5Hash1;
			
			Application.OpenURL(urlString1);
			
			break;
		
		case "Button_HelpLink":
			Application.OpenURL("http://support.na.publisher.example/main.php?id=11501&la=1");
			break;
			
		case "LabelJapaneeseLink":
			Application.OpenURL("http://www.jp.publisher.example/privacy/");
			break;
			
		case "LabelEnglishLink":
			Application.OpenURL("http://www.jp.publisher.example/privacy/index2_en.html");
			break;
		}
	}
	
	/// <summary>
	/// Looks up Player again instead of using the cached field. Only notifies the tutorial during
	/// its campfire-orientation step.
	/// </summary>
	public void Panel_Arrived()
	{
		Player player = GameObject.Find("Player").GetComponent<Player>();
		if(player.tutorialManager.bTutorial7_CampfireOrientation == true)
			player.tutorialManager.HelpMenu_Arrived();
	}
	
	public void Panel_Arrived_Back()
	{
		Player player = GameObject.Find("Player").GetComponent<Player>();
		if(player.tutorialManager.bTutorial7_CampfireOrientation == true)
			player.tutorialManager.HelpMenu_Closed();
	}
	
	public void tweenFinished()
	{
		 // Unregistering matters: otherwise the next PlayForward of the same TweenAlpha would hide
		 // the panel as soon as it finished fading in.
		 panelOptions.GetComponent<TweenAlpha>().RemoveOnFinished(new EventDelegate( tweenFinished ));
		panelOptions.SetActive(false);
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Only the key is displayed; the time argument is not shown.
	/// </summary>
	public void SetGeneretedKeyLabel(String _key, String _time)
	{
		label_Generatedkey.GetComponent<UILabel>().text = _key;
	}
	
	
	private void MessageBoxHandler(string message)
	{
		Player player = GameObject.Find("Player").GetComponent<Player>();
		
		GameObject.Find("Shop_Manager").GetComponent<ShopTabManager>().lastSelectedShopButton = this.gameObject;
		switch(message)
		{
		case "TransferOK":
			// The transfer code is the text currently in the input's label. Player carries it into
			// the next scene.
			player.transferCode = transferCodeInput.transform.FindChild("Label_PlayerName").GetComponent<UILabel>().text;
			// If the text still equals the prompt string, the input was not edited. An error box
			// is shown instead, and the return skips the final Close so that box stays open.
			if(player.transferCode == "ENTER PLAYER NAME HERE....")
			{
				messageBox.GetComponent<MsgBox>().ShowMessageBox("TRANSFER ERROR","TRANSFER CODE CAN NOT BE BLANK !",MessageButtons.MB_OKCancel,this.gameObject,"TransferBlank");
				return;
			}
			else
			{
				// Loads the PlayerLogin scene with player.transferCode already set.
				Application.LoadLevel("PlayerLogin");
			}
			
			break;
		case "OK" :
			messageBox.GetComponent<MsgBox>().Close();
			break;
		}
		
		// Every reply that reaches here closes the box, whether or not a case above matched its
		// tag.
		messageBox.GetComponent<MsgBox>().Close();
	}
}
