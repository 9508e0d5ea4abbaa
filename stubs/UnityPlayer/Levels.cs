// Stand-in for the game's build settings and scene files: the level table (names, build indices, the objects and scripts each level starts with).
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
	// Read off the scripts' own GameObject.Find("X").GetComponent<Y>() calls (reference/menus.md §0 and §(d), battle.md §0.1).
	// Scripts are named: a class that the game does not hold yet is skipped and listed in one debug line per level load.
	// Objects not listed here are made by the engine's scene rules when a script first asks for them.
	public static class Levels
	{
		public static readonly string[] Names = { "PlayerLogin", "MainMenu", "HomeMenu", "CraftEquipments", "Battle",
			"Battle_1_1", "Battle_1_2", "Battle_1_3", "Battle_1_4", "Battle_2_1", "Battle_2_2", "Battle_2_3", "Battle_2_4",
			"Battle_3_1", "Battle_3_2", "Battle_3_3", "Battle_3_4" };

		public static void Register()
		{
			PlayerLoop.AddLevel("PlayerLogin", 0, PlayerLogin);
			PlayerLoop.AddLevel("MainMenu", 1, MainMenu);
			// TutorialManager.OnLevelWasLoaded(2) looks up HomeMenu_Manager.
			PlayerLoop.AddLevel("HomeMenu", 2, HomeMenu);
			PlayerLoop.AddLevel("CraftEquipments", 3, CraftEquipments);
			// Below 6: Manager_Battle and Battle_Spawner treat 6..17 as the world-1 boss levels.
			PlayerLoop.AddLevel("Battle", 4, Battle);
			// A quest map's battle level (Player.InitiliaseMap): one per world and area of World.MapData, 3 x 4 = the indices 6..17.
			for (int world = 1; world <= 3; world++)
			{
				for (int area = 1; area <= 4; area++)
				{
					// The quest battle levels take the indices 6..17 and "Battle" takes 4, so no
					// level here is registered at index 5; Unity's build list numbers its scenes
					// 0, 1, 2 and on, with no gap.
					PlayerLoop.AddLevel("Battle_" + world + "_" + area, 5 + (world - 1) * 4 + area, Battle);
				}
			}
		}

		static GameObject s_Player;

		// "Player" (GARNOREN.MotM.Player with the WWWRequest it sends through) is made by the first level loaded and then kept
		// (Player.Awake calls DontDestroyOnLoad): later levels find it.
		static GameObject Player(LevelBuilder level)
		{
			if (s_Player == null)
			{
				s_Player = level.Root("Player", "ServerCom.WWWRequest", "GARNOREN.MotM.Player");
				// Player.craftingManager: the crafting lines, found by the craft screens as "CraftingManager"; no slot shown yet.
				GameObject craftingManager = level.Child(s_Player, "CraftingManager", "CraftingManager");
				level.Set(s_Player, "craftingManager", craftingManager);
				level.Set(craftingManager, "currenctCraftingContainer", null);
				level.Set(craftingManager, "currenctWeaponAndShieldCraftingContainer", null);
			}
			return s_Player;
		}

		// The 3D camera (Camera.main).
		static GameObject MainCamera(LevelBuilder level)
		{
			GameObject mainCamera = level.Root("Main Camera", "Camera");
			mainCamera.tag = "MainCamera";
			return mainCamera;
		}

		// The NGUI root with its camera.
		static GameObject UIRoot(LevelBuilder level)
		{
			GameObject uiRoot = level.Root("UI Root", "UIRoot");
			level.Child(uiRoot, "Camera", "Camera", "UICamera");
			return uiRoot;
		}

		// MsgBox.ShowMessageBox fills PurchaseBox/Caption and /Message and opens it; MsgBoxButtonPressed answers on ButtonOK / ButtonCancel.
		static GameObject MsgBox(LevelBuilder level, GameObject uiRoot)
		{
			GameObject msgBox = level.Child(uiRoot, "MsgBox", "MsgBox");
			GameObject box = level.Hidden(msgBox, "PurchaseBox");
			level.Child(box, "Caption", "UILabel");
			level.Child(box, "Message", "UILabel");
			foreach (string button in new string[] { "ButtonOK", "ButtonCancel" })
			{
				GameObject go = level.Child(box, button, "BoxCollider", "MsgBoxButtonPressed");
				level.Child(go, "Label", "UILabel").GetComponent<UILabel>().text = button == "ButtonOK" ? "OK" : "CANCEL";
				level.Hidden(go, "ButtonPressed");
			}
			level.Set(msgBox, "purchaseBox", box);
			return msgBox;
		}

		static void PlayerLogin()
		{
			LevelBuilder level = new LevelBuilder("PlayerLogin");
			Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);

			GameObject login = level.Child(uiRoot, "Panel_Login", "UIPanel", "Login_Controller");
			GameObject input = level.Child(login, "Input_LoginName", "BoxCollider", "UIInput");
			GameObject inputLabel = level.Child(input, "Label", "UILabel");
			inputLabel.GetComponent<UILabel>().text = "Enter your name";
			level.Set(input, "label", inputLabel);
			level.Set(login, "input_LoginName", input);

			// Shown on Button_Login; with a transfer code it asks whether to take over that game (Button_Yes / Button_No).
			GameObject connect = level.Hidden(uiRoot, "Panel_Connect", "UIPanel");
			level.Child(connect, "Label", "UILabel").GetComponent<UILabel>().text = "CONNECTING...";

			GameObject[] buttons =
			{
				level.Child(login, "Button_Login", "BoxCollider", "Login_Buttons_Pressed"),
				level.Child(connect, "Button_Yes", "BoxCollider", "Login_Buttons_Pressed"),
				level.Child(connect, "Button_No", "BoxCollider", "Login_Buttons_Pressed"),
			};
			string[] captions = { "LOGIN", "YES", "NO" };
			for (int i = 0; i < buttons.Length; i++)
			{
				level.Child(buttons[i], "Label", "UILabel").GetComponent<UILabel>().text = captions[i];
				level.Set(buttons[i], "labelPlayerName", input);
				level.Set(buttons[i], "panelConnect", connect);
			}
			level.Finish();
		}

		// The older home layout of Ours/Menu (Menu_Controller's Panel_MainMenu_*), loaded only by WaveScreen_Pressed "Button End", on a
		// wave-end screen that nothing shows: only the start's `level MainMenu` opens it.
		static void MainMenu()
		{
			LevelBuilder level = new LevelBuilder("MainMenu");
			Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);
			level.Root("Timers", "Timers");
			GameObject menu = level.Root("Menu_Controller", "Menu_Controller");

			// The home panel shown first, with MainMenu_Equipment_Button (MainMenu_Home_Buttons_Pressed), which opens
			// Panel_MainMenu_Equipment: edit party, equipment list, sell (Panel_Equipment) and back (MainMenu_Equpment_Buttons_Pressed).
			GameObject home = level.Child(uiRoot, "Panel_MainMenu_Home", "UIPanel", "TweenAlpha");
			level.Child(home, "MainMenu_Equipment_Button", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			GameObject equipment = level.Hidden(uiRoot, "Panel_MainMenu_Equipment", "UIPanel", "TweenAlpha");
			foreach (string name in new string[] { "Button_Edit_Equipment", "Button_Equipment_List", "Button_Sell_Equipment", "Button_BackToHomeScreen" })
			{
				level.Child(equipment, name, "BoxCollider", "MainMenu_Equpment_Buttons_Pressed");
			}
			level.Set(menu, "panel_MainMenu_Home", home);
			level.Set(menu, "panel_MainMenu_Equipment", equipment);
			level.Set(menu, "panel_Equipment", level.Hidden(uiRoot, "Panel_Equipment", "UIPanel", "TweenAlpha"));
			level.Set(menu, "panel_Units_Edit_Party", level.Hidden(uiRoot, "Panel_Units_Edit_Party", "UIPanel", "TweenAlpha"));
			level.Finish();
		}

		static void HomeMenu()
		{
			LevelBuilder level = new LevelBuilder("HomeMenu");
			Player(level);
			GameObject mainCamera = MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			GameObject msgBox = MsgBox(level, uiRoot);
			level.Root("Timers", "Timers");
			level.Root("RenderToTextureManager", "RenderToTextureManager");

			// The 3D campfire scene: its objects are touched (OnMouseDown) and their colliders switched by the menus.
			GameObject scene3D = level.Root("3DScene");
			GameObject colliders = level.Child(scene3D, "ScaleFix/ObjectsWithCollider");
			foreach (string name in new string[] { "SELMETEC_CampfireScene_W1_01_campfire02", "geo_Quest", "geo_Arena", "geo_Shop",
				"geo_Craft", "geo_campfire", "geo_Friend", "geo_Unit_001", "geo_Unit_002", "geo_Unit_003" })
			{
				level.Child(colliders, name, "BoxCollider", "Animation", "MainMenu_Home_Buttons_Pressed");
			}
			GameObject shaman = level.Hidden(scene3D, "Shaman", "Animation");

			// HomeMenu_Manager (MainMenu_Controller) holds the home screen's own panels: the header and the main menu.
			GameObject home = level.Child(uiRoot, "HomeMenu_Manager", "MainMenu_Controller");
			// The header: name, level, experience, energy (MainMenu_Controller.SetMenu / UpdateEnergyBar).
			GameObject header = level.Child(home, "Panel_LevelAndExperience", "UIPanel");
			GameObject labelName = level.Child(header, "Label_PlayerName", "UILabel");
			GameObject labelLevel = level.Child(header, "Label_PlayerLevel", "UILabel");
			GameObject labelExperience = level.Child(header, "Label_Experience", "UILabel");
			GameObject experienceBar = level.Child(header, "Sprite_ExperienceBarBack", "UISprite");
			GameObject energyBarBack = level.Child(header, "Sprite_EnergyBarBack", "UISprite");
			GameObject energyBar = level.Child(energyBarBack, "Sprite_Energy_Red", "UISprite", "TweenWidth");
			GameObject labelEnergy = level.Child(energyBarBack, "Label_Energy", "UILabel");
			GameObject labelEnergyTime = level.Child(energyBarBack, "Sprite_Black_Slice/Label_EnergyRecoverTime", "UILabel");

			GameObject mainMenu = level.Child(home, "Panel_MainMenu", "UIPanel");
			level.Child(mainMenu, "Container_Menus");
			GameObject currencies = level.Child(mainMenu, "TopUIIcons_Currencies");
			GameObject labelHard = level.Child(currencies, "Button_HardCurrency", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			labelHard = level.Child(labelHard, "Label_HardCurrency", "UILabel");
			GameObject labelSoft = level.Child(currencies, "Button_SoftCurrency", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			labelSoft = level.Child(labelSoft, "Label_SoftCurrency", "UILabel");
			GameObject topIcons = level.Child(mainMenu, "TopUIIcons_Sell_Achievement_Present");
			level.Child(topIcons, "Button_ListAndSell", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			level.Child(topIcons, "Button_Achievement", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			GameObject gift = level.Child(topIcons, "Button_Gift", "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			GameObject presentNotifier = level.Hidden(gift, "PresentNotifier");
			level.Child(presentNotifier, "Label", "UILabel");
			GameObject buttonOptions = level.Child(mainMenu, "Button_Options", "BoxCollider", "SimpleButton");
			level.Child(mainMenu, "Button Reset", "BoxCollider", "MainMenu_Home_Buttons_Pressed");

			// The campfire view (MainMenu_Home_Buttons_Pressed: ButtonBack, Sprite_CreateMask, Sprite_FuseMask).
			GameObject shamanPanel = level.Hidden(uiRoot, "Shaman_Panel", "UIPanel");
			foreach (string name in new string[] { "ButtonBack", "Sprite_CreateMask", "Sprite_FuseMask" })
			{
				level.Child(shamanPanel, name, "BoxCollider", "MainMenu_Home_Buttons_Pressed");
			}

			// The quest map: the element icons that QuestMenu_Controller.Elements[] indexes by level number
			// (world-1)*20 + (area-1)*5 + element, 1..60 (World.MapData); the tutorial finds them under Anchor_Center/ScrollView/Panel.
			GameObject questMenu = level.Hidden(uiRoot, "Panel_QuestMenu", "UIPanel");
			GameObject elementPanel = level.Child(questMenu, "Anchor_Center/ScrollView/Panel");
			GameObject[] elements = level.Items(elementPanel, "Element{0}", 0, 60, "BoxCollider", "QuestMenu_Area_Pressed");
			for (int i = 0; i < elements.Length; i++)
			{
				level.Set(elements[i], "levelNO", i);
				level.Child(elements[i], "Sprite", "UISprite", "TweenScale");
				level.Hidden(elements[i], "Sprite/SpriteGlow", "UISprite");
				level.Child(elements[i], "Path", "UISprite");
				level.Child(elements[i], "SpriteUnlock", "UISprite");
			}
			elements[0].SetActive(false);
			GameObject backToHome = level.Child(questMenu, "HomeMenu_Button", "BoxCollider", "QuestMenu_Buttons_Pressed");
			level.Child(questMenu, "BackToWorldButton", "BoxCollider", "QuestMenu_Area_Pressed");

			// A level's map list (QuestMenu_Controller.initializeMapPanel fills Grid_Maps with Prefabs/SpriteMapButton).
			GameObject mapPanel = level.Hidden(uiRoot, "Panel_Map", "UIPanel");
			GameObject mapScrollView = level.Child(mapPanel, "Anchor_Right/Sprite_Back/ScrollView", "UIScrollView");
			level.Child(mapPanel, "Anchor_Right/Sprite_Back", "TweenPosition");
			level.Child(mapScrollView, "Grid_Maps", "UIGrid");
			level.Child(mapPanel, "Anchor_LeftDown/Text", "TweenPosition");
			level.Child(mapPanel, "Anchor_LeftDown/Text/SpriteText/Label", "UILabel");
			// Its slide-ins wait for OpenMapPanel to play them.
			foreach (UITweener tween in mapPanel.GetComponentsInChildren<UITweener>(true))
			{
				tween.enabled = false;
			}
			// Prefabs/SpriteMapButton, one map of the list (QuestMenu_Map_Pressed): its labels, the roulette's 8 material sprites,
			// the new/cleared marks, and SpriteBattle, whose SimpleButton reports to the map button.
			GameObject mapButton = level.Add((GameObject)Resources.Load("Prefabs/SpriteMapButton"), "BoxCollider", "QuestMenu_Map_Pressed");
			string[] mapButtonParts = { "labelTitle", "LabelTitle", "labelDesc", "LabelDesc", "labelNofWaves", "LabelWaves", "labelStaminaCost", "LabelCost" };
			for (int i = 0; i < mapButtonParts.Length; i += 2)
			{
				level.Set(mapButton, mapButtonParts[i], level.Child(mapButton, mapButtonParts[i + 1], "UILabel"));
			}
			level.Items(mapButton, "SpriteSozai{0}", 1, 8, "UISprite");
			level.Set(mapButton, "spriteNew", level.Child(mapButton, "SpriteNew", "UISprite"));
			level.Set(mapButton, "spriteCleared", level.Child(mapButton, "SpriteCleared", "UISprite"));
			level.Set(mapButton, "spriteNewWhite", level.Hidden(mapButton, "SpriteNewWhite", "UISprite"));
			level.Set(mapButton, "spriteClearedWhite", level.Hidden(mapButton, "SpriteClearedWhite", "UISprite"));
			level.Set(mapButton, "spriteBackWhite", level.Hidden(mapButton, "SpriteBackWhite", "UISprite"));
			level.Hidden(mapButton, "SpriteBack_Black", "UISprite");
			level.Button(mapButton, "SpriteBattle", mapButton).SetActive(false);

			// The ally list (MainMenu_Controller.PopulateFriendsList fills Scroll View/Grid with Prefabs/FriendInfoButtonItem).
			GameObject friendsPanel = level.Hidden(uiRoot, "Panel_Friends", "UIPanel");
			level.Child(friendsPanel, "Scroll View", "UIScrollView");
			level.Child(friendsPanel, "Scroll View/Grid", "UIGrid");
			level.Child(friendsPanel, "BackToQuestSelection_Button", "BoxCollider", "QuestMenu_Buttons_Pressed");

			GameObject blackPanel = level.Hidden(uiRoot, "Panel_Black", "UIPanel");
			GameObject materialAlert = level.Hidden(uiRoot, "Container_MaterialAlert");
			level.Child(materialAlert, "Label_NofCurrentMaterial", "UILabel");
			level.Button(materialAlert, "Sprite_Button_ExpandMaterialSlots", home);
			level.Button(materialAlert, "Sprite_Button_CreateMask", home);
			level.Button(materialAlert, "Sprite_Button_CreateWeaponAndShield", home);
			level.Button(materialAlert, "Sprite_Button_SellMaterials", home);
			level.Button(materialAlert, "Sprite_Button_MaterialAlertClose", home);
			GameObject tutorialContainer = level.Hidden(uiRoot, "Container_Tutorial", "UIWidget", "TweenAlpha");
			GameObject arenaPanel = level.Hidden(uiRoot, "Panel_ArenaMenu", "UIPanel");
			GameObject battlePanel = level.Hidden(uiRoot, "Panel_Battle", "UIPanel");
			GameObject craftPanel = level.Hidden(uiRoot, "Panel_Craft", "UIPanel");
			GameObject partyPanel = level.Hidden(uiRoot, "Panel_Party", "UIPanel");
			GameObject shopPanel = level.Hidden(uiRoot, "Panel_Shop", "UIPanel");
			GameObject equipPartyPanel = level.Hidden(uiRoot, "Panel_EquipParty", "UIPanel");
			GameObject optionsPanel = level.Hidden(uiRoot, "Panel_Options", "UIPanel");

			// The managers, each on the object that the scripts find it by (HomeMenu_Manager is made above).
			level.Set(home, "labelPlayerName", labelName);
			level.Set(home, "labelPlayerLevel", labelLevel);
			level.Set(home, "labelExperience", labelExperience);
			level.Set(home, "labelEnergy", labelEnergy);
			level.Set(home, "labelEnergyIncreaseTime", labelEnergyTime);
			level.Set(home, "labelHardCurrency", labelHard);
			level.Set(home, "labelSoftCurrency", labelSoft);
			level.Set(home, "spriteExperienceBarBack", experienceBar);
			level.Set(home, "spriteEnergyBarBack", energyBarBack);
			level.Set(home, "energyBar", energyBar);
			level.Set(home, "presentNotifier", presentNotifier);
			level.Set(home, "topUIIcons_Currencies", currencies);
			level.Set(home, "topUIIcons_Sell_Achievement_Present", topIcons);
			level.Set(home, "buttonSetting", buttonOptions);
			level.Set(home, "container_MaterialAlert", materialAlert);
			level.Set(home, "containerTutorial", tutorialContainer);
			level.Set(home, "panel_Batlle", battlePanel);
			level.Set(home, "panel_Craft", craftPanel);
			level.Set(home, "panel_Party", partyPanel);
			level.Set(home, "panel_EquipParty", equipPartyPanel);

			GameObject quest = level.Root("QuestMenu_Manager", "QuestMenu_Controller");
			level.Set(quest, "Elements", elements);
			level.Set(quest, "ScrollViewMaps", mapScrollView);
			level.Set(quest, "mapScrollView", mapScrollView);
			level.Set(quest, "backtoHomeButton", backToHome);

			GameObject battle = level.Root("Battle_Manager", "Battle_Controller");
			level.Set(battle, "panel_Battle", battlePanel);
			// Prefabs/LoadingPanel, shown while a battle is asked for (Battle_Controller.LoadMap): its full-screen picture for
			// 4:3 or 16:9 (TextureLoading) and a turning spinner (RotateZ).
			GameObject loading = (GameObject)Resources.Load("Prefabs/LoadingPanel");
			level.Child(loading, "Texture_Loading", "UITexture", "TextureLoading");
			level.Child(loading, "Sprite_Spinner", "UISprite", "RotateZ");

			EquipPartyScreen(level, equipPartyPanel, home);

			GameObject craft = CraftScreens(level, uiRoot);
			level.Set(craft, "PanelShaman", shamanPanel);

			FuseMaskScreen(level, uiRoot);
			ListAndSellScreen(level, uiRoot);

			PresentBoxScreen(level, uiRoot);
			// Two classes are found on this one name: FriendsPanelTabManager (menus) and FriendsPanelManager (lists, login times).
			FriendScreen(level, uiRoot);
			ArenaScreen(level, arenaPanel);
			ShopScreen(level, shopPanel);
			AchievementScreen(level, uiRoot);
			OptionsScreen(level, optionsPanel, buttonOptions);
			TutorialPrefabs(level);

			// One object for each of the names under which the scripts hold the shared panels.
			level.Share("scene", scene3D);
			level.Share("scene3D", scene3D);
			level.Share("Scene3d", scene3D);
			level.Share("containerMainMenu", home);
			level.Share("Shaman", shaman);
			level.Share("Shaman_Panel", shamanPanel);
			level.Share("panel_MainMenu", mainMenu);
			level.Share("panel_HomeMenu", mainMenu);
			level.Share("panel_LevelAndExperience", header);
			level.Share("panel_LevelAndEnergyBars", header);
			level.Share("panel_LevelAndEnergy", header);
			level.Share("panel_LevelAndEnergyBar", header);
			level.Share("label_LevelAndEnergyBars", header);
			level.Share("panel_QuestMenu", questMenu);
			level.Share("panel_Map", mapPanel);
			level.Share("mapPanel", mapPanel);
			level.Share("panel_Friends", friendsPanel);
			level.Share("panel_Friend_Selection", friendsPanel);
			level.Share("panel_ArenaMenu", arenaPanel);
			level.Share("panel_Shop", shopPanel);
			level.Share("panel_Black", blackPanel);
			level.Share("messageBox", msgBox);
			level.Share("mainCamera", mainCamera);
			level.Finish();
		}

		// The options on "OptionsMenu_Manager": Button_Options slides Panel_Options/Anchor_Right/ContainerOptions in; its tab buttons
		// switch the containers (settings with the three sliders, news, device change, ULA, privacy, help, credits). Every button
		// is a SimpleButton that reports to the manager; the sliders call its Set*Volume / SetNotificationOnOff on a change.
		static void OptionsScreen(LevelBuilder level, GameObject optionsPanel, GameObject buttonOptions)
		{
			GameObject options = level.Root("OptionsMenu_Manager", "OptionsMenu_Manager");
			level.Set(options, "panelOptions", optionsPanel);
			GameObject container = level.Child(optionsPanel, "Anchor_Right/ContainerOptions", "TweenPosition");
			level.Set(buttonOptions, "SendMyNameTo", options);
			foreach (string name in new string[] { "Button_Settings", "Button_Notifications", "Button_DeviceChange", "Button_ULA",
				"Button_PrivacyPolicy", "Button_Help", "Button_Credits", "BackButton" })
			{
				level.Button(container, name, options);
			}

			GameObject settings = level.Child(container, "Container_Settings");
			level.Set(options, "container_Settings", settings);
			string[] sliders = { "sliderSound", "sliderBGM", "sliderNotification" };
			EventDelegate.Callback[] onChange = { options.GetComponent<OptionsMenu_Manager>().SetSoundVolume,
				options.GetComponent<OptionsMenu_Manager>().SetBackGroundMusicVolume, options.GetComponent<OptionsMenu_Manager>().SetNotificationOnOff };
			for (int i = 0; i < sliders.Length; i++)
			{
				GameObject slider = level.Child(settings, "Slider_" + sliders[i].Substring(6), "BoxCollider", "UISprite", "UISlider");
				slider.GetComponent<UISlider>().onChange.Add(new EventDelegate(onChange[i]));
				level.Set(options, sliders[i], slider);
			}
			level.Set(options, "spriteOn_Glow", level.Child(settings, "Slider_Notification/Sprite_On_Glow", "UISprite"));
			level.Set(options, "spriteOff_Glow", level.Hidden(settings, "Slider_Notification/Sprite_Off_Glow", "UISprite"));

			GameObject notifications = level.Hidden(container, "Container_Notifications");
			level.Child(notifications, "ScrollView_Help", "UIScrollView");
			level.Child(notifications, "ScrollView_Help/Grid", "UIGrid");
			level.Set(options, "container_Notifications", notifications);
			// Prefabs/Notifications/Sprite_Notification_News and _Event: one news entry each.
			foreach (string kind in new string[] { "News", "Event" })
			{
				GameObject entry = (GameObject)Resources.Load("Prefabs/Notifications/Sprite_Notification_" + kind);
				level.Child(entry, "Label_Title", "UILabel");
				level.Child(entry, "Label_Date", "UILabel");
				level.Child(entry, "Label_Text", "UILabel");
			}

			// Device change: the top page, generate a transfer code (Label_GeneratedKey), or enter one to take an old game over.
			GameObject deviceChange = level.Hidden(container, "Container_DeviceChange");
			level.Set(options, "container_DeviceChange", deviceChange);
			GameObject top = level.Child(deviceChange, "Container_DeviceChangeTop");
			level.Set(options, "container_DeviceChangeTop", top);
			level.Set(options, "container_DeviceChangeLearnMore", level.Hidden(deviceChange, "Container_DeviceChangeLearnMore"));
			foreach (string name in new string[] { "Button_LearnMore", "Button_GenerateKey", "Button_Transfer" })
			{
				level.Button(top, name, options);
			}
			GameObject generate = level.Hidden(deviceChange, "Container_DeviceChangeGenerateKey");
			level.Set(options, "container_DeviceChangeGenerateKey", generate);
			level.Set(options, "label_Generatedkey", level.Child(generate, "Label_GeneratedKey", "UILabel"));
			level.Button(generate, "Button_Generate", options);
			GameObject transfer = level.Hidden(deviceChange, "Container_DeviceChangeTransferData");
			level.Set(options, "container_DeviceChangeTransferData", transfer);
			GameObject input = level.Child(transfer, "Input_TransferCode", "BoxCollider", "UIInput");
			GameObject inputLabel = level.Child(input, "Label_PlayerName", "UILabel");
			inputLabel.GetComponent<UILabel>().text = "ENTER PLAYER NAME HERE....";
			level.Set(input, "label", inputLabel);
			level.Set(options, "transferCodeInput", input);
			level.Button(transfer, "Button_Transfer_Confirm", options);

			level.Set(options, "container_ULA", level.Hidden(container, "Container_ULA"));
			GameObject privacy = level.Hidden(container, "Container_PrivacyPolicy");
			level.Set(options, "container_PrivacyPolicy", privacy);
			level.Button(privacy, "LabelJapaneeseLink", options);
			level.Button(privacy, "LabelEnglishLink", options);
			GameObject help = level.Hidden(container, "Container_Help");
			level.Set(options, "container_Help", help);
			foreach (string name in new string[] { "Button_HelpLink", "Button_ContactUs_NA", "Button_ContactUs_EU" })
			{
				level.Button(help, name, options);
			}
			GameObject credits = level.Hidden(container, "Container_Credits");
			level.Set(options, "container_Credits", credits);
			level.Set(options, "creditsScrollView", level.Child(credits, "ScrollView_Credits", "UIScrollView"));
			// The store copyrights, shown on Android.
			for (int i = 1; i <= 5; i++)
			{
				level.Set(options, "copyRight_" + i, level.Hidden(credits, "ScrollView_Credits/Label_CopyRight" + i, "UILabel"));
			}
		}

		// The dialogue prefabs that DialogueManager (Container_Dialogue) and TutorialManager (Container_DialogueTutorial) add under
		// UI Root: a Next Dialogue Button, and the Dialogue Background whose DialogueSkipManager clicks it on a touch; and the
		// tutorial's PanelTutorialItems: the arrow that CreateArrow copies (ArrowParent's child), the focus frame, hand and circle.
		static void TutorialPrefabs(LevelBuilder level)
		{
			foreach (string path in new string[] { "Prefabs/Tutorial/Container_Dialogue", "Prefabs/Tutorial/Container_DialogueTutorial" })
			{
				GameObject panel = level.Child((GameObject)Resources.Load(path), "Panel");
				level.Child(panel, "Texture_Dialogue/Label", "UILabel");
				GameObject next = level.Child(panel, "Next Dialogue Button", "BoxCollider", "UIButton");
				level.Child(next, "Background", "UISprite");
				level.Child(panel, "Dialogue Background", "BoxCollider", "DialogueSkipManager");
			}
			GameObject items = (GameObject)Resources.Load("Prefabs/Tutorial/PanelTutorialItems");
			level.Child(level.Hidden(items, "ArrowParent"), "Sprite_Arrow", "UISprite");
			level.Child(level.Hidden(items, "Container_Focus"), "Focus", "UITexture");
			level.Hidden(items, "Texture_Hand", "UITexture");
			level.Hidden(items, "Texture_Circle", "UITexture");
		}

		// The equip party screen on "EquipPartyMenu_Manager", in Panel_EquipParty: the unit's profile on the left, the selected item's
		// skill below it, on the right the mask / weapon / shield tabs over the elf, dwarf and human lists (items from the prefabs
		// Sprite_Equipment_Mask/Weapon/Shield), Apply and the filters; the arrows, Make leader and back; the drag boxes to swipe units.
		static void EquipPartyScreen(LevelBuilder level, GameObject panel, GameObject home)
		{
			GameObject equipParty = level.Root("EquipPartyMenu_Manager", "EquipPartyMenu_Manager");
			level.Set(equipParty, "panel_EquipUnit", panel);

			string[] kinds = { "Mask", "Weapon", "Shield" };
			foreach (string kind in kinds)
			{
				GameObject item = (GameObject)Resources.Load("Prefabs/EquipParty/Sprite_Equipment_" + kind);
				level.Add(item, "BoxCollider", "EquipPartyMenu_Buttons_Pressed");
				level.Hidden(item, "RenderToTexture", "UITexture", "RenderToTexture");
				level.Child(item, "Label_EquipmentName", "UILabel");
				level.Hidden(item, "Sprite_New", "UISprite");
				level.Hidden(item, "Sprite_Selected_Equiped_BAck", "UISprite");
				level.Hidden(item, "Sprite_EquipedTextBack", "UISprite");
				if (kind == "Mask")
				{
					foreach (string part in new string[] { "Sprite_Rarity", "Sprite_Element", "Sprite_Skill", "Sprite_Level" })
					{
						level.Hidden(level.Child(item, part, "UISprite"), "Sprite_Selected", "UISprite");
					}
					level.Child(item, "Sprite_Skill/Sprite_Skill_Icon", "UISprite");
					level.Child(item, "Sprite_Level/Label_Level", "UILabel");
				}
				else
				{
					level.Hidden(item, "Sprite_ParameterIncreaseBack/Sprite_IncreaseArrow", "UISprite");
					level.Child(item, "Sprite_ParameterIncreaseBack/Label_Increase", "UILabel");
				}
				level.Set(equipParty, "prefab_" + kind, item);
			}

			GameObject left = level.Child(panel, "Panel_Left", "UIPanel", "TweenPosition");
			level.Set(equipParty, "panel_Left", left);
			GameObject unitName = level.Child(left, "Label_UnitName", "UILabel");
			level.Hidden(unitName, "SpriteLeader", "UISprite");
			level.Set(equipParty, "label_UnitName", unitName);
			string[] stats = { "HP", "Attack", "Defence", "CritAtkRate", "CrifDefRate", "Faith", "Speed" };
			level.Set(equipParty, "label_ProfileLevel", level.Child(left, "Label_Level", "UILabel"));
			foreach (string stat in stats)
			{
				level.Set(equipParty, "label_Profile" + stat, level.Child(left, "Label_" + stat, "UILabel"));
				GameObject increase = level.Child(left, "Label_" + stat + "_Increase", "UILabel");
				level.Hidden(increase, "Sprite_Arrow", "UISprite");
				level.Set(equipParty, "label_Profile" + stat + "_Incresase", increase);
			}

			GameObject bottomLeft = level.Child(panel, "Panel_BottomLeft", "UIPanel", "TweenPosition");
			level.Set(equipParty, "panel_BottomLeft", bottomLeft);
			GameObject skillInfo = level.Child(bottomLeft, "Sprite_Skill_Info", "UISprite");
			foreach (string label in new string[] { "Label_SkillName", "Label_LVL_Title", "Label_LVL", "Label_Description" })
			{
				level.Child(skillInfo, label, "UILabel");
			}
			skillInfo.transform.FindChild("Label_LVL_Title").GetComponent<UILabel>().text = "LV";
			level.Child(skillInfo, "Sprite_Skill/Sprite_Skill_Icon", "UISprite");
			level.Set(equipParty, "Sprite_Skill_Info", skillInfo);

			GameObject right = level.Child(panel, "Panel_Right", "UIPanel", "TweenPosition");
			level.Set(equipParty, "panel_Right", right);
			string[] tabButtons = { "Sprite_MaskTabButton", "Sprite_WeaponTabButton", "Sprite_ShieldTabButton" };
			string[] captions = { "MASK", "WEAPON", "SHIELD" };
			GameObject[] tabs = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				tabs[i] = level.Child(right, tabButtons[i], "BoxCollider", "EquipPartyMenu_Buttons_Pressed");
				level.Child(tabs[i], "Label", "UILabel").GetComponent<UILabel>().text = captions[i];
				level.Child(tabs[i], "Sprite_Equipment", "UISprite");
				level.Child(tabs[i], "Sprite_TabSelected", "UISprite").SetActive(i == 0);
			}
			level.Set(equipParty, "equipmentTabs", tabs);
			// Elf, dwarf, human (RaceType - 1), each with the three lists; the weapons and shields are shown by their tabs.
			GameObject[] scrollViews = level.Items(right, "ScrollView_{0}", 1, 3, "UIScrollView");
			foreach (GameObject scrollView in scrollViews)
			{
				level.Child(scrollView, "Grid_Mask", "UIGrid");
				level.Hidden(scrollView, "Grid_Weapon", "UIGrid");
				level.Hidden(scrollView, "Grid_Shield", "UIGrid");
			}
			level.Set(equipParty, "equipmentScrollViews", scrollViews);
			GameObject back = level.Child(right, "Sprite_ApplyAndFilterBack", "UISprite");
			GameObject apply = level.Child(back, "Sprite_Apply", "BoxCollider", "EquipPartyMenu_Buttons_Pressed");
			level.Child(apply, "Sprite_ButtonBack", "UISprite").GetComponent<UISprite>().color = Color.green;
			level.Child(apply, "Label_ApplyText", "UILabel").GetComponent<UILabel>().text = "APPLY";
			level.Hidden(apply, "Sprite_Pressed", "UISprite");
			GameObject[] filters = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				filters[i] = level.Child(back, kinds[i] + "_Filters");
				filters[i].SetActive(i == 0);
				for (int j = 1; j <= 3; j++)
				{
					GameObject filter = level.Child(filters[i], kinds[i] + "_Filter_" + j, "BoxCollider", "EquipPartyMenu_Buttons_Pressed");
					level.Hidden(filter, "Sprite_Filter_Checked", "UISprite");
				}
			}
			level.Set(equipParty, "equipmentFilters", filters);

			foreach (string button in new string[] { "Sprite_LeftArrow", "Sprite_RightArrow", "Sprite_MakeLeader", "BackToHomeMenu_Button" })
			{
				level.Hidden(level.Child(panel, button, "BoxCollider", "EquipPartyMenu_Buttons_Pressed"), "Sprite_Pressed", "UISprite");
			}
			level.Set(home, "leftArrow", panel.transform.FindChild("Sprite_LeftArrow").gameObject);
			level.Set(home, "rightArrow", panel.transform.FindChild("Sprite_RightArrow").gameObject);
			// Over the dwarf, elf and human (geo_Unit_001..003): a touch there starts a swipe to the next or previous unit.
			for (int i = 1; i <= 3; i++)
			{
				level.Set(home, "DragBoxUnit" + i, level.Hidden(panel, "DragBoxUnit" + i, "BoxCollider", "SwipeHit_Pressed"));
			}
			// The buttons and items know their screen's manager.
			level.Share("equipManager", equipParty);
		}

		// The fuse mask screen on "FuseMaskMenu_Manager", Panel_FuseMask: the grid of masks with a skill (Prefabs/FuseMask/Sprite_Fuse_Mask),
		// its sort buttons, the source and ingredient slots, Fuse and the confirm page; Panel_FuseProcess plays the result level by level
		// (skill levels 1..10) and sums it up, one row per try.
		static void FuseMaskScreen(LevelBuilder level, GameObject uiRoot)
		{
			GameObject fuse = level.Root("FuseMaskMenu_Manager", "FuseMaskMenu_Manager");
			GameObject panel = level.Hidden(uiRoot, "Panel_FuseMask", "UIPanel");
			level.Set(fuse, "panel_FuseMaskMenu", panel);

			GameObject item = (GameObject)Resources.Load("Prefabs/FuseMask/Sprite_Fuse_Mask");
			level.Add(item, "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
			level.Hidden(item, "RenderToTexture", "UITexture", "RenderToTexture");
			level.Child(item, "Label_EquipmentName", "UILabel");
			level.Hidden(item, "Sprite_CheckMark", "UISprite");
			level.Hidden(item, "Sprite_New", "UISprite");
			level.Hidden(item, "Sprite_Selected_Equiped_BAck", "UISprite");
			level.Hidden(item, "Sprite_EquipedTextBack", "UISprite");
			level.Hidden(level.Child(item, "Sprite_Rarity", "UISprite"), "Sprite_Selected", "UISprite");
			level.Hidden(level.Child(item, "Sprite_Element", "UISprite"), "Sprite_Selected", "UISprite");
			level.Child(item, "Sprite_Skill/Sprite_Skill_Icon", "UISprite");
			level.Child(item, "Sprite_Level/Label_Level", "UILabel");

			// First in the panel, so that a touch by name finds the grid's masks before their copies in the slots.
			GameObject scrollView = level.Child(panel, "Container_FuseScrollView");
			level.Set(fuse, "container_FuseScrollVeiew", scrollView);
			level.Set(fuse, "grid_MaskList", level.Child(scrollView, "Scroll View/Grid_MaskList", "UIGrid"));
			GameObject filters = level.Child(panel, "Container_Filter", "TweenPosition");
			level.Set(fuse, "fuseMaskFilter", filters);
			for (int i = 1; i <= 4; i++)
			{
				GameObject filter = level.Child(filters, "Sprite_Filter_" + i, "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
				level.Child(filter, "Sprite_Filter_Checked", "UISprite").SetActive(i == 1);
				level.Set(fuse, "filterMaskList" + i, filter);
			}

			string[] slots = { "container_SourceMask", "container_IngrediantMask", "container_SourceMask_Tween", "container_IngrediantMask_Tween" };
			string[] slotNames = { "Sprite_MaskSlotSource", "Sprite_MaskSlotIngredient", "Sprite_MaskSlotSource", "Sprite_MaskSlotIngredient" };
			for (int i = 0; i < slots.Length; i++)
			{
				GameObject container = level.Child(panel, slots[i].Replace("container_", "Container_"), "TweenPosition");
				container.SetActive(i != 3);
				level.Child(container, slotNames[i], "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
				GameObject skillInfo = level.Child(container, "Sprite_SkillInfo");
				foreach (string label in new string[] { "Label_SkillName", "LabelLevelText", "Label_SkillLevel", "Label_SkillDescription" })
				{
					level.Child(skillInfo, label, "UILabel");
				}
				skillInfo.transform.FindChild("LabelLevelText").GetComponent<UILabel>().text = "LV";
				level.Child(skillInfo, "Sprite_Skill/Sprite", "UISprite");
				level.Set(fuse, slots[i], container);
			}

			GameObject fuseButton = level.Child(panel, "Sprite_FuseButton", "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
			level.Child(fuseButton, "Sprite_ButtonBack", "UISprite").GetComponent<UISprite>().color = Color.green;
			level.Child(fuseButton, "Label_FuseText", "UILabel").GetComponent<UILabel>().text = "FUSE";
			level.Hidden(fuseButton, "Sprite_Pressed", "UISprite");
			level.Set(fuse, "button_Fuse", fuseButton);
			level.Set(fuse, "label_FuseCost", level.Child(panel, "Label_FuseCost", "UILabel"));
			level.Set(fuse, "button_BackToHome", level.Child(panel, "Button_BackToHomeFromFuseMask", "BoxCollider", "FuseMaskMenu_Buttons_Pressed"));
			level.Set(fuse, "button_BackToFuseTop", level.Hidden(panel, "Button_BackToFuseTop", "BoxCollider", "FuseMaskMenu_Buttons_Pressed"));

			GameObject confirm = level.Hidden(panel, "Container_FuseConfirm", "TweenPosition");
			level.Child(confirm, "Label_Description", "UILabel");
			level.Child(confirm, "Sprite_Confirm/Label_Cost", "UILabel");
			GameObject confirmButton = level.Child(confirm, "Sprite_Confirm/Sprite_ConfirmButton", "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
			level.Child(confirmButton, "Label", "UILabel").GetComponent<UILabel>().text = "FUSE";
			level.Hidden(confirmButton, "Sprite_Pressed", "UISprite");
			level.Set(fuse, "container_FuseConfirm", confirm);

			GameObject process = level.Hidden(panel, "Panel_FuseProcess", "UIPanel");
			level.Set(fuse, "panel_FuseProcess", process);
			GameObject bar = level.Hidden(process, "FuseMaskBar", "TweenPosition");
			level.Set(fuse, "fuseMaskBar", bar);
			GameObject[] levelItems = level.Items(bar, "FuseMaskLevel{0}", 1, 10);
			foreach (GameObject levelItem in levelItems)
			{
				level.Hidden(levelItem, "Sprite", "UISprite", "TweenWidth");
				level.Hidden(levelItem, "Sprite_Highlight", "UISprite", "TweenAlpha");
			}
			level.Set(fuse, "fuseMaskLevelItems", levelItems);
			level.Set(fuse, "label_Success", level.Hidden(process, "Label_Success", "UILabel", "TweenAlpha"));
			level.Set(fuse, "label_Failed", level.Hidden(process, "Label_Failed", "UILabel", "TweenAlpha"));
			process.transform.FindChild("Label_Success").GetComponent<UILabel>().text = "SUCCESS";
			process.transform.FindChild("Label_Failed").GetComponent<UILabel>().text = "FAILED";
			GameObject skip = level.Hidden(process, "Sprite_SkipButton", "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
			level.Hidden(skip, "Sprite_Pressed", "UISprite");
			level.Set(fuse, "button_Skip", skip);
			GameObject summary = level.Hidden(process, "FuseSummary");
			// At most nine tries (levels 1 to 10).
			foreach (GameObject row in level.Items(summary, "Labels/Result{0}", 1, 9))
			{
				level.Child(row, "Label_Result", "UILabel");
				level.Child(row, "Label_Chance", "UILabel");
			}
			level.Set(fuse, "fuseSummary", summary);
			GameObject reset = level.Hidden(process, "Button_ResetToBack", "BoxCollider", "FuseMaskMenu_Buttons_Pressed");
			level.Set(fuse, "buttonReset", reset);
			level.Set(fuse, "Button_ResetToBack", reset);
		}

		// The list and sell screen on "ListAndSell_Manager", Panel_ListAndSell: mask, weapon, shield and material tabs, each with its
		// grid (items from Prefabs/ListAndSell/Sprite_*_ListItem) and its sort buttons; the selected item's name, figures, skill and
		// price; the material count (minus, plus); the totals and Sell.
		static void ListAndSellScreen(LevelBuilder level, GameObject uiRoot)
		{
			GameObject listAndSell = level.Root("ListAndSell_Manager", "ListAndSell_Manager");
			GameObject panel = level.Hidden(uiRoot, "Panel_ListAndSell", "UIPanel");
			level.Set(listAndSell, "panel_ListAndSell", panel);

			string[] kinds = { "Mask", "Weapon", "Shield", "Material" };
			// The sort buttons of each tab: masks by rarity, element, category, recent; weapons by ATK, crit, speed, recent;
			// shields by DEF, crit DEF, faith, recent; materials by price, element, category.
			int[] filterCounts = { 4, 4, 4, 3 };
			GameObject[] tabs = new GameObject[4];
			GameObject[] grids = new GameObject[4];
			GameObject[] filters = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject item = (GameObject)Resources.Load("Prefabs/ListAndSell/Sprite_" + kinds[i] + "_ListItem");
				level.Add(item, "BoxCollider", "ListAndSell_Buttons_Pressed");
				level.Hidden(item, "Sprite_Selected_Equiped_BAck", "UISprite");
				level.Child(item, i < 3 ? "Label_EquipmentName" : "Label_MaterialName", "UILabel");
				if (i < 3)
				{
					level.Hidden(item, "RenderToTexture", "UITexture", "RenderToTexture");
					level.Hidden(item, "Sprite_EquipedTextBack", "UISprite");
					level.Hidden(item, "Sprite_New", "UISprite");
					level.Hidden(level.Child(item, "Sprite_Rarity", "UISprite"), "Sprite_Selected", "UISprite");
					level.Hidden(level.Child(item, "Sprite_Element", "UISprite"), "Sprite_Selected", "UISprite");
				}
				else
				{
					level.Child(item, "Sprite_Material/Sprite", "UISprite");
					level.Child(item, "Label", "UILabel");
				}

				tabs[i] = level.Child(panel, "Sprite_" + kinds[i] + "Tab", "BoxCollider", "ListAndSell_Buttons_Pressed");
				level.Child(tabs[i], "Label", "UILabel").GetComponent<UILabel>().text = kinds[i].ToUpper();
				level.Child(tabs[i], "Sprite_Icon", "UISprite");
				level.Child(tabs[i], "Sprite_Pressed", "UISprite").SetActive(i == 0);
				grids[i] = level.Child(panel, "Scroll View/Grid_" + kinds[i], "UIGrid");
				grids[i].SetActive(i == 0);
				filters[i] = level.Child(panel, "Filters_" + kinds[i]);
				filters[i].SetActive(i == 0);
				for (int j = 1; j <= filterCounts[i]; j++)
				{
					GameObject filter = level.Child(filters[i], "Sprite_Filter_" + j, "BoxCollider", "ListAndSell_Buttons_Pressed");
					level.Hidden(filter, "Sprite_Filter_Checked", "UISprite");
				}
			}
			level.Set(listAndSell, "equipmentTabs", tabs);
			level.Set(listAndSell, "equipmentGrids", grids);
			level.Set(listAndSell, "equipmentFilters", filters);

			GameObject nameInfo = level.Hidden(panel, "Container_Name");
			level.Child(nameInfo, "Label", "UILabel");
			level.Child(nameInfo, "Sprite_Rarity", "UISprite");
			level.Child(nameInfo, "Sprite_Element", "UISprite");
			level.Set(listAndSell, "nameInfo", nameInfo);
			GameObject profileInfo = level.Hidden(panel, "Container_Profile");
			level.Set(listAndSell, "profileInfo", profileInfo);
			string[][] profileLabels =
			{
				new string[] { "Label_LVL", "Label_HP", "Label_ATK", "Label_DEF", "Label_CRIT_ATK_RATE", "Label_CRIT_DEF_RATE", "Label_FAITH", "Label_SPEED" },
				new string[] { "Label_ATK", "Label_CRIT_ATK_RATE", "Label_SPEED" },
				new string[] { "Label_DEF", "Label_CRIT_DEF_RATE", "Label_FAITH" },
			};
			string[] containers = { "maskLabelContainer", "weaponLabelContainer", "shieldLabelContainer" };
			for (int i = 0; i < 3; i++)
			{
				GameObject container = level.Hidden(profileInfo, kinds[i] + "Labels");
				foreach (string label in profileLabels[i])
				{
					level.Child(container, label, "UILabel");
				}
				level.Set(listAndSell, containers[i], container);
			}
			GameObject skillInfo = level.Hidden(panel, "Container_Skill");
			foreach (string label in new string[] { "Label_SkillName", "Label_LVL_Title", "Label_LVL", "Label_Description" })
			{
				level.Child(skillInfo, label, "UILabel");
			}
			skillInfo.transform.FindChild("Label_LVL_Title").GetComponent<UILabel>().text = "LV";
			level.Child(skillInfo, "Sprite_SkillFreme/Sprite_Skill", "UISprite");
			level.Set(listAndSell, "skillInfo", skillInfo);
			GameObject costInfo = level.Hidden(panel, "Container_Cost");
			level.Child(costInfo, "Label_Cost", "UILabel");
			level.Set(listAndSell, "costInfo", costInfo);

			GameObject materialInfo = level.Hidden(panel, "Container_Material");
			level.Child(materialInfo, "Sprite__MaterialStar/Sprite_Sozai/Sprite", "UISprite");
			level.Child(materialInfo, "Sprite__MaterialStar/Sprite_Count/Label_Count", "UILabel").GetComponent<UILabel>().text = "0";
			level.Hidden(level.Child(materialInfo, "Sprite_MinusBar", "BoxCollider", "ListAndSell_Buttons_Pressed"), "Sprite_Minus/Sprite_Pressed", "UISprite");
			level.Hidden(level.Child(materialInfo, "Sprite_PlusBar", "BoxCollider", "ListAndSell_Buttons_Pressed"), "Sprite_Plus/Sprite_Pressed", "UISprite");
			level.Set(listAndSell, "materialInfo", materialInfo);

			GameObject statusInfo = level.Child(panel, "Container_Status");
			foreach (string label in new string[] { "Label_Total_Selected", "Label_Total_Cost", "Label_Total_Possesion_Title", "Label_Total_Posseission" })
			{
				level.Child(statusInfo, label, "UILabel");
			}
			level.Set(listAndSell, "statusInfo", statusInfo);
			GameObject sell = level.Child(panel, "Sprite_Sell_Button", "BoxCollider", "ListAndSell_Buttons_Pressed");
			level.Child(sell, "Sprite_ButtonBack", "UISprite").GetComponent<UISprite>().color = Color.green;
			level.Child(sell, "Label_ApplyText", "UILabel").GetComponent<UILabel>().text = "SELL";
			level.Hidden(sell, "Sprite_Pressed", "UISprite");
			level.Set(listAndSell, "buttonSell", sell);
			level.Child(panel, "BackToHomeMenu", "BoxCollider", "ListAndSell_Buttons_Pressed");
		}

		// A player's card as the friend screens fill it (FriendsPanelManager, MainMenu_Controller.PopulateFriendsList,
		// Manager_Battle.ShowRulet); the picture at renderPath, switched on by the code once its equipment is set.
		static void PlayerCard(LevelBuilder level, GameObject card, string renderPath, bool renderShown)
		{
			GameObject render = level.Child(card, renderPath, "UITexture", "RenderToTexture");
			render.SetActive(renderShown);
			level.Child(card, "PlayerName", "UILabel");
			level.Child(card, "Level", "UILabel");
			level.Child(card, "LastLogin", "UILabel");
			level.Child(card, "Rarity", "UISprite");
			level.Child(card, "Element", "UISprite");
			level.Child(card, "SkillBorder/Sprite_Skill", "UISprite");
			level.Child(card, "SkillName", "UILabel");
		}

		// Friend_Manager holds FriendsPanelTabManager (tabs 1..4, open/close) and FriendsPanelManager (lists, search, requests):
		// Panel_Friend with the tab buttons, Tab1 friends, Tab2 requests received, Tab3 requests sent, Tab4 search.
		static void FriendScreen(LevelBuilder level, GameObject uiRoot)
		{
			GameObject friends = level.Root("Friend_Manager", "FriendsPanelTabManager", "FriendsPanelManager");
			GameObject panel = level.Hidden(uiRoot, "Panel_Friend", "UIPanel");
			level.Set(friends, "panel_Friend", panel);
			level.Set(friends, "NumberOfTabs", 4);

			// Prefabs/FriendInfoButtonItem: a card with the buttons that each list switches on.
			GameObject item = (GameObject)Resources.Load("Prefabs/FriendInfoButtonItem");
			PlayerCard(level, item, "RenderToTexture", false);
			level.Child(item, "Sprite_Friend", "UISprite");
			foreach (string button in new string[] { "SpriteRemove", "SpriteCancel", "SpriteApprove", "SpriteDeny" })
			{
				level.Hidden(item, button, "BoxCollider", "SimpleButton");
			}

			string[] tabButtons = { "Sprite_FriendListTabButton", "Sprite_RequestReceivedTabButton", "Sprite_FriendRequestTabButton", "Sprite_FriendSearchTabButton" };
			string[] captions = { "FRIENDS", "RECEIVED", "SENT", "SEARCH" };
			string[] counters = { "ListCounter_Sprite", "ReceivedCounter_Sprite", "RequestCounter_Sprite" };
			string[] grids = { "gridFriends", "gridReceived", "gridRequested" };
			for (int i = 0; i < tabButtons.Length; i++)
			{
				GameObject button = level.Child(panel, tabButtons[i], "BoxCollider", "FriendsPanelTabButtonPressed");
				level.Child(button, "Label", "UILabel").GetComponent<UILabel>().text = captions[i];
				level.Child(button, "Sprite_TabSelected", "UISprite").SetActive(i == 0);
				level.Set(button, "tabManager", friends);
				level.Set(button, "tabCode", i + 1);
				level.Set(friends, "TabButton" + (i + 1), button);
				GameObject tab = level.Child(panel, "Tab" + (i + 1));
				tab.SetActive(i == 0);
				level.Set(friends, "Tab" + (i + 1), tab);
				if (i < grids.Length)
				{
					GameObject counter = level.Hidden(button, counters[i], "UISprite");
					level.Child(counter, "LabelCounter", "UILabel");
					level.Set(friends, counters[i], counter);
					level.Set(friends, grids[i], level.Child(tab, "Scroll View/Grid", "UIGrid"));
				}
			}
			GameObject tab1 = panel.transform.FindChild("Tab1").gameObject;
			level.Set(friends, "labelFriendListCount", level.Child(tab1, "Label_FriendCount", "UILabel"));
			level.Set(friends, "labelFriendListRemaning", level.Child(tab1, "Label_FriendRemaining", "UILabel"));
			level.Set(friends, "labelYouHaveRequestCount", level.Child(panel, "Tab2/Label_RequestCount", "UILabel"));
			level.Set(friends, "labelFriendRequestedCount", level.Child(panel, "Tab3/Label_FriendCount", "UILabel"));

			// Search: the ID typed in InputFiendID, FriendSearchButton; the player found, FriendRequestButton sends the request.
			GameObject search = panel.transform.FindChild("Tab4").gameObject;
			level.Set(friends, "friendSearchTab", search);
			level.Set(friends, "friendIDLabel", level.Child(search, "Label_FriendID", "UILabel"));
			GameObject input = level.Child(search, "InputFiendID", "BoxCollider", "UIInput");
			level.Set(input, "label", level.Child(input, "Label", "UILabel"));
			GameObject found = level.Hidden(search, "Panel_FoundPlayer", "UIPanel");
			PlayerCard(level, level.Child(found, "FriendButtonItem"), "RenderToTexture", true);
			level.Set(friends, "panelFoundPlayer", found);

			// Cancel a sent request, remove a friend: each asks with the friend's card.
			GameObject cancel = level.Hidden(panel, "Panel_CancelRequest", "UIPanel");
			PlayerCard(level, level.Child(cancel, "FriendInfoButtonItem"), "PlayerUnit/RenderToTexture", false);
			level.Set(friends, "panelCancelRequest", cancel);
			GameObject remove = level.Hidden(panel, "Panel_RemoveFriend", "UIPanel");
			PlayerCard(level, level.Child(remove, "FriendInfoButtonItem"), "PlayerUnit/RenderToTexture", false);
			level.Set(friends, "panelRemoveFriend", remove);

			level.Button(search, "FriendSearchButton", friends);
			level.Button(found, "FriendRequestButton", friends);
			// ButtonClose closes its parent's parent.
			level.Button(found, "Buttons/ButtonClose", friends);
			level.Button(cancel, "Sprite_CancelRequest", friends);
			level.Button(cancel, "Sprite_Close", friends);
			level.Button(remove, "Sprite_RemoveFriend", friends);
			level.Button(remove, "Sprite_CloseFriend", friends);
			GameObject home = level.Child(panel, "HomeMenuButton", "BoxCollider", "FriendsPanelTabButtonPressed");
			level.Hidden(home, "ButtonPressed");
			level.Set(home, "tabManager", friends);
		}

		// ArenaMenu_Manager's panels under Panel_ArenaMenu, swapped with TweenAlpha: the top page with the three groups, the group
		// popup, the opponents (Prefabs/preFab_Friend_Button rows with Sprite_Battle), the battle confirmation, the reward pages.
		static void ArenaScreen(LevelBuilder level, GameObject arenaPanel)
		{
			GameObject arena = level.Root("ArenaMenu_Manager", "ArenaMenu_Manager");

			GameObject row = (GameObject)Resources.Load("Prefabs/preFab_Friend_Button");
			level.Child(row, "Label_PlayerName", "UILabel");
			level.Child(row, "Sprite_Battle", "BoxCollider", "ArenaMenu_Buttons_Pressed");
			level.Hidden(row, "Sprite_BattleLight", "UISprite");
			level.Hidden(row, "Sprite_BackLight", "UISprite");
			level.Set(arena, "preFab_Friend_Button", row);

			GameObject main = level.Child(arenaPanel, "Panel_ArenaMain", "UIPanel", "TweenAlpha");
			level.Child(main, "Button_Menu", "BoxCollider", "ArenaMenu_Buttons_Pressed");
			level.Set(arena, "label_SelectedArenaGroup", level.Child(main, "Label_SelectedArenaGroup", "UILabel"));

			GameObject top = level.Child(arenaPanel, "Panel_ArenaTopPage", "UIPanel", "TweenAlpha");
			string[] topButtons = { "Sprite_Rules", "Sprite_Ranking", "Sprite_Reward" };
			string[] topCaptions = { "RULES", "RANKING", "REWARD" };
			for (int i = 0; i < topButtons.Length; i++)
			{
				GameObject button = level.Child(top, topButtons[i], "BoxCollider", "ArenaMenu_Buttons_Pressed");
				level.Child(button, "Label", "UILabel").GetComponent<UILabel>().text = topCaptions[i];
				level.Hidden(button, "Sprite_Pressed", "UISprite");
			}
			GameObject groups = level.Child(top, "Scroll View", "UIScrollView");
			level.Hidden(groups, "Sprite_ArenaEasy_Pressed", "UISprite");
			foreach (string group in new string[] { "Easy", "Intermediate", "Hard" })
			{
				GameObject button = level.Child(groups, "ArenaEnterButton_" + group, "BoxCollider", "ArenaMenu_Buttons_Pressed");
				level.Child(button, "Label_Enter", "UILabel").GetComponent<UILabel>().text = "ENTER";
				level.Hidden(button, "Sprite_EnterButton_Pressed", "UISprite");
			}
			level.Set(arena, "panelArenaTopPage", top);
			level.Set(arena, "scrollViewArenas", groups);

			GameObject popup = level.Hidden(arenaPanel, "Popup_ArenaGroupSelect", "TweenScale");
			level.Child(popup, "Label_ArenaGroup", "UILabel");
			foreach (string button in new string[] { "Sprite_Popup_Button_OK", "Sprite_Popup_Button_CANCEL" })
			{
				level.Hidden(level.Child(popup, button, "BoxCollider", "ArenaMenu_Buttons_Pressed"), "Sprite_Pressed", "UISprite");
			}
			level.Set(arena, "popup_ArenaGroupSelect", popup);

			GameObject opponents = level.Hidden(arenaPanel, "Panel_OpponentChoose", "UIPanel", "TweenAlpha");
			level.Child(opponents, "Anchor_Right/Scroll View", "UIScrollView");
			level.Set(arena, "grid_FriendList", level.Child(opponents, "Anchor_Right/Scroll View/Grid", "UIGrid"));
			level.Child(opponents, "Button_BackToArenaTop", "BoxCollider", "ArenaMenu_Buttons_Pressed");
			level.Set(arena, "panel_OpponentChoose", opponents);

			GameObject confirm = level.Hidden(arenaPanel, "Panel_ArenaBattleConfirmation", "UIPanel", "TweenAlpha");
			GameObject information = level.Child(confirm, "Opponent_Information");
			level.Child(information, "Label_PlayerName", "UILabel");
			level.Child(information, "Label_PlayerLevel", "UILabel");
			level.Child(information, "Sprite_Left/Label_MaskLevel", "UILabel");
			level.Hidden(level.Child(confirm, "Sprite_BattleConfirm", "BoxCollider", "ArenaMenu_Buttons_Pressed"), "Sprite_Pressed", "UISprite");
			level.Child(confirm, "Button_BackToOpponentSelection", "BoxCollider", "ArenaMenu_Buttons_Pressed");
			level.Set(arena, "opponent_Information", information);
			level.Set(arena, "panel_ArenaBattleConfirmation", confirm);

			foreach (string rewards in new string[] { "Panel_RankingRewards", "Panel_PointRewards" })
			{
				GameObject page = level.Hidden(arenaPanel, rewards, "UIPanel", "TweenAlpha");
				level.Child(page, "Button_BackToArenaTop", "BoxCollider", "ArenaMenu_Buttons_Pressed");
				level.Set(arena, rewards.Replace("Panel_", "panel_"), page);
			}
			level.Set(arena, "panel_ArenaMain", main);
		}

		// The shop on "Shop_Manager" (ShopTabManager): four tabs, switched by their tab buttons (FriendsPanelTabButtonPressed, the game's
		// tab button: its MyClick on NGUI's click sends changeTab), holding the ShopButtonsPressed items; figures from the server's tables.
		static void ShopScreen(LevelBuilder level, GameObject shopPanel)
		{
			GameObject shop = level.Root("Shop_Manager", "ShopTabManager");
			level.Set(shop, "panel_Shop", shopPanel);
			string[] tabNames = { "Hard_Currency", "Soft_Currency", "Expansion", "Power_Up" };
			GameObject[] tabs = new GameObject[tabNames.Length];
			for (int i = 0; i < tabNames.Length; i++)
			{
				tabs[i] = level.Hidden(shopPanel, tabNames[i]);
				level.Set(shop, "Tab" + (i + 1), tabs[i]);
				GameObject tabButton = level.Child(shopPanel, "TabButton_" + tabNames[i], "BoxCollider", "UIButton", "FriendsPanelTabButtonPressed");
				level.Set(tabButton, "tabManager", shop);
				level.Set(tabButton, "tabCode", i + 1);
				tabButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(tabButton.GetComponent<FriendsPanelTabButtonPressed>().MyClick));
				level.Set(shop, "TabButton" + (i + 1), tabButton);
			}
			level.Child(shopPanel, "HomeMenuButton", "BoxCollider", "ShopButtonsPressed");

			// Gold coins for real money: count and store price.
			ProductType[] goldPacks = { ProductType.PT_HC10, ProductType.PT_HC30, ProductType.PT_HC50, ProductType.PT_HC100,
				ProductType.PT_HC330, ProductType.PT_HC600, ProductType.PT_HC1300 };
			string[] storePrices = { "$0.99", "$2.99", "$4.99", "$9.99", "$29.99", "$49.99", "$99.99" };
			for (int i = 0; i < goldPacks.Length; i++)
			{
				ShopItem(level, tabs[0], 1, i + 1, goldPacks[i], "Count", GameServer.HardCurrencyPacks[goldPacks[i]].ToString(), storePrices[i]);
			}
			// Silver coins for gold coins.
			ProductType[] silverPacks = { ProductType.PT_SC5000, ProductType.PT_SC10000, ProductType.PT_SC25000, ProductType.PT_SC50000,
				ProductType.PT_SC150000, ProductType.PT_SC200000 };
			for (int i = 0; i < silverPacks.Length; i++)
			{
				ShopItem(level, tabs[1], 2, i + 1, silverPacks[i], "Count", GameServer.SoftCurrencyPacks[silverPacks[i]].ToString(),
					GameServer.ProductPrices[silverPacks[i]].ToString());
			}
			// Inventory expansions, in ShopButtonsPressed's buttonIndex order: mask, weapon, shield, material.
			ProductType[] expansions = { ProductType.PT_ExpandMaskInventory, ProductType.PT_ExpandWeaponInventory,
				ProductType.PT_ExpandShieldInventory, ProductType.PT_ExpandIngredientInventory };
			string[] expansionCaptions = { "EXPAND MASK INVENTORY", "EXPAND WEAPON INVENTORY", "EXPAND SHIELD INVENTORY", "EXPAND MATERIAL INVENTORY" };
			for (int i = 0; i < expansions.Length; i++)
			{
				ShopItem(level, tabs[2], 3, i + 1, expansions[i], "Caption", expansionCaptions[i], GameServer.ProductPrices[expansions[i]].ToString());
			}
			// Power-up: the stamina restore, and the EP boost (Button_Yes_Boost starts it at once).
			ShopItem(level, tabs[3], 4, 1, ProductType.PT_RestoreStamina, "Caption", "RESTORE STAMINA",
				GameServer.ProductPrices[ProductType.PT_RestoreStamina].ToString());
			GameObject boost = level.Child(tabs[3], "Button_Yes_Boost", "BoxCollider", "ShopButtonsPressed");
			level.Child(boost, "Caption", "UILabel").GetComponent<UILabel>().text = "EP BOOST";
			level.Child(boost, "LabelPrice", "UILabel").GetComponent<UILabel>().text = GameServer.EPBoostPrice.ToString();
		}

		static void ShopItem(LevelBuilder level, GameObject tab, int tabIndex, int buttonIndex, ProductType product, string label, string text, string price)
		{
			GameObject item = level.Child(tab, "ButtonItem" + buttonIndex, "BoxCollider", "ShopButtonsPressed");
			level.Set(item, "tabIndex", tabIndex);
			level.Set(item, "buttonIndex", buttonIndex);
			level.Set(item, "productID", ((int)product).ToString());
			level.Child(item, label, "UILabel").GetComponent<UILabel>().text = text;
			level.Child(item, "LabelPrice", "UILabel").GetComponent<UILabel>().text = price;
		}

		// The present box on "PresentBox_Manager": the list page (its items are made from Prefabs/PresentBox/Sprite_PresentItem),
		// the detail page of one present with Claim / Cancel / OK, and Claim all. Its buttons are SimpleButtons that report to it.
		static void PresentBoxScreen(LevelBuilder level, GameObject uiRoot)
		{
			GameObject presentBox = level.Root("PresentBox_Manager", "PresentBox_Manager");
			GameObject panel = level.Hidden(uiRoot, "Panel_PresentBox", "UIPanel");
			GameObject top = level.Hidden(panel, "PresentBoxTop", "TweenScale");
			GameObject gifts = level.Hidden(panel, "PresentBoxGiftsRecieved", "TweenScale");
			GameObject empty = level.Hidden(panel, "PresentBoxEmpty");
			GameObject recieved = level.Child(gifts, "Sprite_Presents_Recieved");
			level.Child(recieved, "Label_PresentBox_Desc", "UILabel").GetComponent<UILabel>().text = "WOULD YOU LIKE TO CLAIM THIS PRESENT?";
			level.Hidden(recieved, "Label_PresentBox_Title_Recieved", "UILabel").GetComponent<UILabel>().text = "PRESENT RECEIVED!";
			level.Child(recieved, "Label_PresentBox_Desc2", "UILabel");
			GameObject claimAll = level.Button(top, "Sprite_ClaimAll", presentBox);
			level.Button(top, "Button_Present_Close", presentBox);
			level.Button(empty, "Button_Empty_Close", presentBox);
			level.Button(recieved, "Sprite_Claim", presentBox);
			level.Button(recieved, "Sprite_Cancel", presentBox);
			level.Button(recieved, "Sprite_OK", presentBox).SetActive(false);
			level.Set(presentBox, "panel_presentBox", panel);
			level.Set(presentBox, "presentBoxTop", top);
			level.Set(presentBox, "presentBoxGiftsRecieved", gifts);
			level.Set(presentBox, "presentBoxEmpty", empty);
			level.Set(presentBox, "gridPresents", level.Child(top, "Grid_Presents", "UIGrid"));
			level.Set(presentBox, "gridPresentItems", level.Child(recieved, "Grid_PresentItems", "UIGrid"));
			level.Set(presentBox, "claimAllButton", claimAll);
		}

		// The achievement panel on "Achievement_Manager" (Achievement_Controller fills its grid from Prefabs/Achievement/Sprite_AchievementItem).
		static void AchievementScreen(LevelBuilder level, GameObject uiRoot)
		{
			GameObject achievements = level.Root("Achievement_Manager", "Achievement_Controller");
			GameObject panel = level.Hidden(uiRoot, "Panel_Achievement", "UIPanel");
			level.Set(achievements, "panel_Achievement", panel);
			level.Set(achievements, "gridAchievements", level.Child(panel, "Grid_Achievements", "UIGrid"));
			level.Button(panel, "Button_Achievement_Close", achievements);
		}

		// The craft screens on "CraftEquipmentMenu_Manager" (with CraftRolette_Manager): Panel_CraftMask and Panel_CraftWeaponAndShield
		// (recipe grids, the selected recipe's figures, skills and four material rows with their buy buttons, the craft button,
		// four slots, the inventory alerts) and Panel_Roulette (the wheel, its eight skills and arrows, the won skills, the buttons);
		// the recipe buttons and slots are made from Prefabs/CraftEquipment/*.
		static GameObject CraftScreens(LevelBuilder level, GameObject uiRoot)
		{
			GameObject craft = level.Root("CraftEquipmentMenu_Manager", "CraftEquipmentMenu_Manager", "CraftRolette_Manager");
			foreach (string field in new string[] { "selectedMaskRecipeButton", "selectedWeaponRecipeButton", "selectedShieldRecipeButton", "enabledCraftPanel" })
			{
				level.Set(craft, field, null);
			}

			GameObject mask = level.Hidden(uiRoot, "Panel_CraftMask", "UIPanel");
			GameObject weapon = level.Hidden(uiRoot, "Panel_CraftWeaponAndShield", "UIPanel");
			level.Set(craft, "panel_CraftMask", mask);
			level.Set(craft, "panel_CraftWeaponandShield", weapon);
			level.Child(mask, "BackToHomeMenu_Button", "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed");
			level.Child(weapon, "BackToHomeMenu_WeaponAndShield_Button", "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed");
			level.Set(craft, "scrollView_RecipeListMask", level.Child(mask, "Anchor_Right/ScrollView_RecipeList", "UIScrollView"));
			level.Set(craft, "grid_MaskRecipeList", level.Child(mask, "Anchor_Right/ScrollView_RecipeList/Grid_MaskRecipes", "UIGrid"));
			level.Set(craft, "scrollView_RecipeListWeaponShield", level.Child(weapon, "Anchor_Right/ScrollView_RecipeList", "UIScrollView"));
			level.Set(craft, "grid_WeaponList", level.Child(weapon, "Anchor_Right/ScrollView_RecipeList/Grid_Weapons", "UIGrid"));
			level.Set(craft, "grid_ShieldList", level.Child(weapon, "Anchor_Right/ScrollView_RecipeList/Grid_Shields", "UIGrid"));
			foreach (string name in new string[] { "Level", "HP", "ATK", "Def", "CritATKRate", "CritDefRate", "Fate", "Speed", "CreationTime", "Title" })
			{
				level.Set(craft, "label_Mask" + name, level.Child(mask, "Label_Mask" + name, "UILabel"));
			}
			level.Set(craft, "sprite_RarityMaskTitle", level.Child(mask, "Sprite_RarityMaskTitle", "UISprite"));
			level.Set(craft, "sprite_ElementMaskTitle", level.Child(mask, "Sprite_ElementMaskTitle", "UISprite"));
			GameObject weaponProperties = level.Child(weapon, "Container_WeaponProperties");
			GameObject shieldProperties = level.Child(weapon, "Container_ShieldProperties");
			level.Set(craft, "container_WeaponProperties", weaponProperties);
			level.Set(craft, "container_ShieldProperties", shieldProperties);
			foreach (string name in new string[] { "ATK", "CritATKRate", "Speed" })
			{
				level.Set(craft, "label_Weapon" + name, level.Child(weaponProperties, "Label_Weapon" + name, "UILabel"));
			}
			foreach (string name in new string[] { "Def", "CritDefRate", "Speed" })
			{
				level.Set(craft, "label_Shield" + name, level.Child(shieldProperties, "Label_Shield" + name, "UILabel"));
			}
			level.Set(craft, "label_WeaponAndShieldCreationTime", level.Child(weapon, "Label_WeaponAndShieldCreationTime", "UILabel"));
			level.Set(craft, "label_ShieldAndWeaponTitle", level.Child(weapon, "Label_ShieldAndWeaponTitle", "UILabel"));
			GameObject blueprintTitle = level.Child(weapon, "Sprite_BlueprintTitle", "UISprite");
			level.Child(blueprintTitle, "Label_Title", "UILabel");
			level.Set(craft, "blueprientTitle", blueprintTitle);
			GameObject[] tabs = { level.Child(weapon, "Sprite_WeaponTab", "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed"),
				level.Child(weapon, "Sprite_ShieldTab", "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed") };
			foreach (GameObject tab in tabs)
			{
				level.Hidden(tab, "Sprite_Pressed", "UISprite");
				level.Child(tab, "Label", "UILabel").GetComponent<UILabel>().text = tab.name == "Sprite_WeaponTab" ? "WEAPON" : "SHIELD";
			}
			level.Set(craft, "weaponAndShieldTabs", tabs);
			level.Set(craft, "maskSkills", level.Items(mask, "Container_Skills/Skill{0}", 1, 3, "BoxCollider", "Skill_Information_Pressed"));
			level.Set(craft, "weaponSkills", level.Child(weapon, "Container_WeaponSkills"));
			level.Set(craft, "shieldSkills", level.Child(weapon, "Container_ShieldSkills"));
			GameObject weaponFilters = level.Child(weapon, "Container_WeaponFilters");
			GameObject shieldFilters = level.Child(weapon, "Container_ShieldFilters");
			level.Set(craft, "weaponFilters", weaponFilters);
			level.Set(craft, "shieldFilters", shieldFilters);
			for (int i = 1; i <= 4; i++)
			{
				string[] fields = { "filterMaskList", "filterWeaponList", "filterShieldList" };
				GameObject[] filters = { level.Child(mask, "Sprite_Filter_" + i, "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed"),
					level.Child(weaponFilters, "Sprite_WeaponAndShield_Filter_" + i, "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed"),
					level.Child(shieldFilters, "Sprite_WeaponAndShield_Filter_" + i, "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed") };
				for (int j = 0; j < filters.Length; j++)
				{
					level.Hidden(filters[j], "Sprite_Filter_Checked", "UISprite");
					level.Set(craft, fields[j] + i, filters[j]);
				}
			}

			// The craft button, the slots (each holding a Sprite_CraftEquipment_Empty at first) and the material rows of each panel.
			string[] craftButtons = { "Sprite_CraftButton", "Sprite_CraftWeaponAndShieldButton" };
			string[] slotFields = { "maskCreationButtonContainers", "weaponAndShiledCreationButtonContainers" };
			string[] materialFields = { "requiredSozaiContainers", "requiredSozaiContainersMaskAndShield" };
			GameObject[] panels = { mask, weapon };
			for (int p = 0; p < panels.Length; p++)
			{
				GameObject button = level.Child(panels[p], craftButtons[p], "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed");
				level.Child(button, "Sprite_ButtonBack", "UISprite");
				level.Hidden(button, "Sprite_Pressed", "UISprite");
				level.Child(button, "Label_ApplyText", "UILabel").GetComponent<UILabel>().text = "CRAFT";
				level.Child(button, "Label_X", "UILabel");
				level.Child(button, "Label_Cost", "UILabel");
				level.Set(craft, p == 0 ? "craftButton" : "craftWeaponAndShieldButton", button);
				GameObject[] slots = level.Items(panels[p], "Container_Slots/Slot{0}", 1, 4, "UIWidget");
				foreach (GameObject slot in slots)
				{
					level.Child(slot, "Sprite_CraftEquipment_Empty(Clone)", "UIWidget");
				}
				level.Set(craft, slotFields[p], slots);
				GameObject[] materials = level.Items(panels[p], "Container_Sozai{0}", 1, 4);
				foreach (GameObject material in materials)
				{
					level.Child(material, "Sprite", "UISprite");
					level.Child(material, "Label_Amount", "UILabel");
					GameObject buy = level.Button(material, "Sprite_BuyButton", craft);
					level.Child(buy, "Sprite_Back", "UISprite");
					level.Child(buy, "Label", "UILabel").GetComponent<UILabel>().text = "BUY";
					level.Child(buy, "Label_Cost", "UILabel");
				}
				level.Set(craft, materialFields[p], materials);
			}

			// The inventory alerts: the count, sell, expand (for gold) and close.
			string[] kinds = { "Mask", "Weapon", "Shield" };
			string[] counts = { "Label_NofCurrentMask", "Label_NofCurrentWeapon", "Label_NofCurrentShields" };
			for (int k = 0; k < kinds.Length; k++)
			{
				GameObject alert = level.Hidden(k == 0 ? mask : weapon, "Container_" + kinds[k] + "Alert");
				level.Child(alert, counts[k], "UILabel");
				foreach (string name in new string[] { "Sprite_Sell" + kinds[k] + "_Button", "Sprite_Increase" + kinds[k] + "_Button", "Sprite_Button_" + kinds[k] + "AlertClose" })
				{
					level.Hidden(level.Child(alert, name, "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed"), "Sprite_Pressed", "UISprite");
				}
				level.Set(craft, "container" + kinds[k] + "Alert", alert);
			}

			// The skill roulette: the wheel turns its eight skills under the arrows; the won skills are listed to choose from.
			GameObject roulette = level.Hidden(uiRoot, "Panel_Roulette", "UIPanel");
			level.Set(craft, "panel_Roulette", roulette);
			GameObject anchor = level.Child(roulette, "Container_Rulet/Anchor_Right");
			GameObject wheel = level.Child(anchor, "Rulet", "UISprite", "BoxCollider", "CraftRoulette_Buttons_Pressed");
			level.Set(craft, "SpinWheel", wheel);
			GameObject[] skills = level.Items(wheel, "Skill{0}", 1, 8, "BoxCollider", "Skill_Information_Pressed");
			foreach (GameObject skill in skills)
			{
				level.Child(skill, "Sprite", "UISprite");
			}
			level.Set(craft, "skillSpirtes", skills);
			level.Set(craft, "obtainedSkillSprites", level.Items(wheel, "ObtainedSkill{0}", 1, 8, "UISprite"));
			level.Set(craft, "skillArrows", level.Items(anchor, "SkillArrow{0}", 1, 8, "UISprite"));
			GameObject left = level.Child(roulette, "Container_Rulet/Anchor_Left");
			level.Set(craft, "label_SpinDesc", level.Child(left, "Label_SpinDesc", "UILabel"));
			level.Set(craft, "label_SkillObtained", level.Child(left, "Label_SkillObtained", "UILabel"));
			level.Set(craft, "labe_ChooseSkillDesc", level.Child(left, "Label_ChooseSkillDesc", "UILabel"));
			left.transform.FindChild("Label_SpinDesc").GetComponent<UILabel>().text = "TAP THE WHEEL TO SPIN";
			left.transform.FindChild("Label_SkillObtained").GetComponent<UILabel>().text = "SKILL OBTAINED";
			left.transform.FindChild("Label_ChooseSkillDesc").GetComponent<UILabel>().text = "CHOOSE A SKILL";
			GameObject scrollView = level.Child(left, "ScrollView_Skills", "UIScrollView");
			level.Set(craft, "scrollView", scrollView);
			GameObject[] slotsWon = level.Items(scrollView, "SpriteSKILLDesc{0}_Back", 1, 8, "BoxCollider", "CraftRoulette_Buttons_Pressed");
			foreach (GameObject slot in slotsWon)
			{
				level.Child(slot, "Label_SkillName", "UILabel");
				level.Child(slot, "Label_Desc", "UILabel");
				level.Child(slot, "Sprite_Skill_Border/Sprite", "UISprite");
				level.Hidden(slot, "Sprite_Select/Sprite_Selected", "UISprite");
				level.Hidden(slot, "Sprite_Selected", "UISprite");
			}
			level.Set(craft, "obtainedSkillSlots", slotsWon);
			GameObject buttons = level.Child(left, "Container_Buttons");
			GameObject addSkill = level.Child(buttons, "Button_ADDSKILL", "BoxCollider", "CraftRoulette_Buttons_Pressed");
			level.Child(addSkill, "Sprite", "UISprite");
			level.Child(addSkill, "Sprite/Label", "UILabel").GetComponent<UILabel>().text = "ADD SKILL";
			level.Hidden(addSkill, "Sprite_Pressed", "UISprite");
			level.Set(craft, "button_AddSkill", addSkill);
			GameObject spinAgain = level.Child(buttons, "Button_SPINAGAIN", "BoxCollider", "CraftRoulette_Buttons_Pressed");
			level.Child(spinAgain, "Sprite", "UISprite");
			level.Child(spinAgain, "Sprite/Label_TextUpperLane", "UILabel");
			level.Child(spinAgain, "Sprite/Label_TextBelowLane", "UILabel");
			level.Hidden(spinAgain, "Sprite_Pressed", "UISprite");
			level.Set(craft, "button_SpinAgain", spinAgain);
			level.Child(buttons, "BackFromRulet", "BoxCollider", "CraftRoulette_Buttons_Pressed");

			// The prefabs: a recipe button of each grid, and the slot of a crafting, waiting, completed or empty craft of each line.
			foreach (string kind in kinds)
			{
				GameObject recipe = (GameObject)Resources.Load("Prefabs/CraftEquipment/Sprite_Craft_Equipment_" + kind);
				level.Add(recipe, "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed");
				level.Child(recipe, "Label_EquipmentName", "UILabel");
				level.Hidden(recipe, "Sprite_New", "UISprite");
				level.Hidden(recipe, "Sprite_EquipedTextBack", "UISprite");
				level.Hidden(recipe, "Sprite_Selected_Equiped_BAck", "UISprite");
				level.Hidden(level.Child(recipe, "Sprite_Element", "UISprite"), "Sprite_Selected", "UISprite");
				level.Hidden(level.Child(recipe, "Sprite_Rarity", "UISprite"), "Sprite_Selected", "UISprite");
				level.Child(recipe, "Sprite_RecipeIcon", "UISprite");
			}
			level.Add((GameObject)Resources.Load("Prefabs/CraftEquipment/Sprite_CraftEquipment_Empty"), "UIWidget");
			string[] lines = { "Sprite_CraftEquipment_", "Sprite_CraftEquipmentWeaponShield_" };
			string[] completeButtons = { "Sprite_CompleteButton", "Sprite_CompleteButton_WeaponShield" };
			string[] skillButtons = { "Sprite_SkillAddButton", "Sprite_SkillWeaponAndShieldAddButton" };
			for (int l = 0; l < lines.Length; l++)
			{
				foreach (string state in new string[] { "Crafting", "Waiting", "Complete" })
				{
					GameObject slot = (GameObject)Resources.Load("Prefabs/CraftEquipment/" + lines[l] + state);
					level.Add(slot, "UIWidget", "CraftTimingItem");
					GameObject equipment = level.Child(slot, "Sprite_Equipment", "UISprite");
					level.Child(equipment, "Sprite_Element", "UISprite");
					level.Child(equipment, "Sprite_Rarity", "UISprite");
					level.Hidden(equipment, "RenderToTexture", "UITexture", "RenderToTexture");
					if (state == "Crafting")
					{
						level.Child(slot, "Label_RemainingTime", "UILabel");
						GameObject complete = level.Child(slot, "Sprite_CompleteBack/" + completeButtons[l], "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed");
						level.Child(complete, "Label_Cost", "UILabel");
						level.Hidden(complete, "Sprite_Pressed", "UISprite");
					}
					else if (state == "Complete")
					{
						level.Hidden(level.Child(slot, "Sprite_SkillAddBack/" + skillButtons[l], "BoxCollider", "CraftEquipmentMenu_Buttons_Pressed"), "Sprite_Pressed", "UISprite");
					}
				}
			}
			return craft;
		}

		// Loaded only by MainMenu_Home_Buttons_Pressed "MainMenu_Units_Button", which is on no level: the craft screens on their own,
		// opened by the start's `level CraftEquipments`.
		static void CraftEquipments()
		{
			LevelBuilder level = new LevelBuilder("CraftEquipments");
			Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);
			level.Root("Timers", "Timers");
			CraftScreens(level, uiRoot);
			level.Share("scene3D", level.Root("3DScene"));
			level.Finish();
		}

		// A quest or arena battle (battle.md §0.1): Manager, Spawner and Controls, the battle UI under UI Root.
		static void Battle()
		{
			LevelBuilder level = new LevelBuilder("Battle");
			GameObject player = Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);

			GameObject manager = level.Root("Manager", "Manager_Battle", "Interpreter_Battle", "Manager_Gauge", "DebugTool_Manager", "ShakeCamera");
			GameObject spawner = level.Root("Spawner", "Battle_Spawner");
			// The attack effects that Battle_Spawner.init plays once off screen: particle prefabs that remove themselves when done.
			foreach (string effect in new string[] { "HUMAN01_Activate_Slash", "DWARF01_Activate_Slash", "Activate_Stab", "Enemy_Tier2_Activate_Slash", "ELF01_Activate_Shoot" })
			{
				level.Add((GameObject)Resources.Load("Prefabs/Effects/AttackRegular/Attack_Regular_" + effect), "ParticleSystem", "CFX_AutoDestructShuriken");
			}
			GameObject controls = level.Root("Controls", "LineRenderer", "Controls_Battle");

			GameObject gauge = level.Child(uiRoot, "Container_Gauge");
			GameObject score = level.Hidden(uiRoot, "Container_Score");
			level.Child(score, "Anchor_BottomRight/Button Victory", "BoxCollider", "WaveScreen_Pressed");
			GameObject rulet = level.Hidden(uiRoot, "Container_Rulet");
			level.Child(rulet, "Anchor_Right/Rulet/Rulet", "BoxCollider", "Rulet_Pressed");
			level.Child(uiRoot, "Button_Menu", "BoxCollider", "Battle_ButtonMenu_Pressed");
			GameObject autoAttack = level.Child(uiRoot, "Button_AutoAttack", "BoxCollider", "Battle_ButtonMenu_Pressed");
			GameObject pause = level.Button(uiRoot, "PauseSprite", manager);

			level.Set(manager, "player", player);
			level.Set(manager, "UIRoot", uiRoot);
			level.Set(manager, "Controls", controls);
			level.Set(manager, "controlsManager", controls);
			level.Set(manager, "Container_Gauge", gauge);
			level.Set(manager, "containerGauge", gauge);
			level.Set(manager, "Container_Score", score);
			level.Set(manager, "Container_Rulet", rulet);
			level.Set(manager, "Container_Win", level.Hidden(uiRoot, "Container_Win"));
			level.Set(manager, "Container_Lose", level.Hidden(uiRoot, "Container_Lose"));
			level.Set(manager, "panel_paidContinue", level.Hidden(uiRoot, "Panel_PaidContinue"));
			level.Set(manager, "MsgBoxPause", level.Hidden(uiRoot, "MsgBoxPause"));
			level.Set(manager, "FriendRequestPanel", level.Hidden(uiRoot, "FriendRequestPanel"));
			level.Set(manager, "pauseButton", pause);
			level.Set(manager, "autoAttackBtn", autoAttack);
			// the result screen's three team units.
			level.Set(manager, "Units", level.Items(score, "Unit{0}", 1, 3));
			level.Set(spawner, "battleManager", manager);
			level.Set(spawner, "UIRoot", uiRoot);
			// the enemy formations for waves of 1..5 enemies.
			level.Set(spawner, "Enemy_Points", level.Items(spawner, "Enemy_Point{0}", 1, 5));
			level.Set(controls, "Battle_Manager", manager);
			TutorialPrefabs(level);
			BattleScreen(level, manager, spawner, controls, uiRoot);
			ResultScreen(level, manager, uiRoot);
			ArenaPoints(level, manager, spawner, uiRoot);
			level.Finish();
		}

		// An arena battle (Battle_Spawner.bPVP_Match): the opponent's team comes in from the right on AI_Point<n>, the formation
		// for n units, and Container_PvP shows. No unit holds the turn before the interpreter's first one (currentUnit).
		static void ArenaPoints(LevelBuilder level, GameObject manager, GameObject spawner, GameObject uiRoot)
		{
			for (int n = 1; n <= 4; n++)
			{
				GameObject point = level.Hidden(spawner, "AI_Point" + n);
				for (int i = 1; i <= n; i++)
				{
					float row = (i - (n + 1) * 0.5f) * 1.5f;
					level.Child(point, "Spawn" + i + "_A").transform.localPosition = new Vector3(12f, 0f, row);
					level.Child(point, "Spawn" + i + "_B").transform.localPosition = new Vector3(3f, 0f, row);
				}
				level.Set(spawner, "AI_Point" + n, point);
			}
			level.Set(spawner, "container_PvP", level.Hidden(uiRoot, "Container_PvP"));
			level.Set(manager, "currentUnit", null);
		}

		// The battle's own objects: the spawn points the units tween between (allies from the left, enemies from the right,
		// a row each), the skill gauge whose five icons are dragged onto a target, the side menu (Button_Menu) with the debug
		// tool, the auto attack button, the pause box and the paid continue panel; and the unit prefabs as the spawner expects them.
		static void BattleScreen(LevelBuilder level, GameObject manager, GameObject spawner, GameObject controls, GameObject uiRoot)
		{
			// Set while the battle runs: the unit whose turn it is (Interpreter_Battle), the tutorial of another version (unused).
			level.Set(manager, "currentUnit", null);
			level.Set(manager, "tutorial", null);
			for (int n = 1; n <= 5; n++)
			{
				GameObject enemyPoint = level.Hidden(spawner, "Enemy_Point" + n);
				GameObject allyPoint = n <= 4 ? level.Hidden(spawner, "Ally_Point" + n) : null;
				for (int i = 1; i <= n; i++)
				{
					float row = (i - (n + 1) * 0.5f) * 1.5f;
					level.Child(enemyPoint, i + "A").transform.localPosition = new Vector3(12f, 0f, row);
					level.Child(enemyPoint, i + "B").transform.localPosition = new Vector3(3f, 0f, row);
					if (allyPoint != null)
					{
						level.Child(allyPoint, "Spawn" + i + "_A").transform.localPosition = new Vector3(-12f, 0f, row);
						level.Child(allyPoint, "Spawn" + i + "_B").transform.localPosition = new Vector3(-3f, 0f, row);
					}
				}
				if (allyPoint != null)
				{
					level.Set(spawner, "Ally_Point" + n, allyPoint);
				}
			}

			// Container_Gauge/Anchor_Bottom/Gauge: the fill (0..1220 points) and the five skill icons (Gauge_Pressed, index 0..4).
			GameObject gauge = level.Child(uiRoot, "Container_Gauge", "TweenAlpha");
			GameObject bar = level.Child(gauge, "Anchor_Bottom/Gauge");
			level.Set(manager, "gaugeSprite", level.Child(bar, "GaugeFill", "UISprite", "TweenWidth"));
			level.Child(bar, "GaugeBack", "UISprite", "TweenWidth");
			level.Child(bar, "GaugeFill_BackTrans", "UISprite", "TweenWidth");
			for (int i = 1; i <= 5; i++)
			{
				GameObject skill = level.Child(bar, "Skill" + i + "_Sprite", "BoxCollider", "UISprite", "TweenAlpha", "TweenScale", "Gauge_Pressed");
				level.Hidden(skill, "BlackSprite", "UISprite");
				level.Child(skill, "GraySprite", "UISprite");
				level.Hidden(skill, "Orange", "UISprite");
				level.Set(skill, "index", i - 1);
				level.Set(skill, "Manager", manager);
				level.Set(manager, "skill" + i + "Sprite", skill);
			}

			// The side menu slides in over the battle (and pauses it): the currencies and tempo to save, and the debug tool.
			GameObject menu = level.Child(uiRoot, "Panel_Menu", "UIPanel", "TweenPosition");
			foreach (string name in new string[] { "Button_Menu", "Button_AutoAttack" })
			{
				GameObject button = level.Child(uiRoot, name, "BoxCollider", "UIImageButton", "Battle_ButtonMenu_Pressed");
				level.Child(button, "Sprite", "UISprite");
				level.Set(button, "panel", menu);
				level.Set(button, "BattleControl", controls);
				level.Set(button, "interpreter_Battle", manager);
			}
			// Auto attack is offered once the allies stand in their places (Battle_Spawner.Allies_Placed shows it).
			uiRoot.transform.FindChild("Button_AutoAttack").gameObject.SetActive(false);
			foreach (string input in new string[] { "inputSoft", "inputHard", "inputTempo" })
			{
				level.Set(manager, input, level.Child(menu, input, "BoxCollider", "UIInput"));
			}
			level.Set(level.Child(menu, "Button_SaveDebugTool", "BoxCollider", "Save_DebugTool_Pressed"), "manager", manager);
			GameObject debugPlayer = level.Hidden(menu, "Container_Player");
			foreach (string input in new string[] { "MoveSpeedFront_Input", "MoveSpeedBack_Input", "preAttackWait_Input", "postAttackWait_Input",
				"attackSpeed_Input", "skillActivateWait_Input", "attackInitiateDelay_Input" })
			{
				level.Set(manager, input, level.Child(debugPlayer, input, "BoxCollider", "UIInput"));
			}
			GameObject scrollView = level.Child(menu, "ScrollView_DebugTool", "UIScrollView");
			foreach (string name in new string[] { "Button_Player", "Button_PlayerSave", "Button_Acceleration", "Button_Win",
				"Button_UnlockLevels", "Button_AddAllReceipes", "Button_AddAllSkills", "Button_UnlimitedResource" })
			{
				GameObject button = level.Child(scrollView, name, "BoxCollider", "DebugTool_Pressed");
				level.Child(button, "Background", "UISprite");
				level.Child(button, "Label", "UILabel").GetComponent<UILabel>().text = name == "Button_Acceleration" ? "Acceleration\nDisabled" : name.Substring(7);
				level.Set(button, "containerPlayer", debugPlayer);
				level.Set(button, "scrollView", scrollView);
				level.Set(button, "manager", manager);
			}

			// PauseSprite opens MsgBoxPause; the lose screen opens Panel_PaidContinue after 3 s. Their buttons answer to the manager.
			string[][] boxes =
			{
				new string[] { "MsgBoxPause", "ButtonResume", "RESUME", "ButtonClosePause", "X", "ButtonRetreat", "RETREAT" },
				new string[] { "Panel_PaidContinue", "ReviveButton", "CONTINUE (" + GameServer.PaidContinuePrice + " GEMS)", "SurrenderButton", "SURRENDER" },
			};
			foreach (string[] box in boxes)
			{
				GameObject boxObject = level.Child(uiRoot, box[0]);
				for (int i = 1; i < box.Length; i += 2)
				{
					GameObject button = level.Button(boxObject, box[i], manager);
					level.Child(button, "Label", "UILabel").GetComponent<UILabel>().text = box[i + 1];
				}
			}

			// Health and speed bars: a label "now/full" over a 200 wide fill.
			foreach (string path in new string[] { "Prefabs/HealthBar_Green", "Prefabs/HealthBar_Speed" })
			{
				GameObject prefab = (GameObject)Resources.Load(path);
				level.Child(prefab, "Label", "UILabel");
				level.Child(prefab, "Sprite", "UISprite").GetComponent<UISprite>().width = 200;
				level.Child(prefab, "SpriteWhite", "UISprite").GetComponent<UISprite>().width = 200;
				level.Child(prefab, "Sprite Border", "UISprite");
			}
			// A skill's status icon over a unit (Char.AddStatusIcon sets its first child's sprite).
			level.Child((GameObject)Resources.Load("Prefabs/SkillRecieveIcon"), "Sprite_Status", "UISprite");
			// The units: tagged, touchable, with their (switched-off) tweens and their Char script. A tier-2 enemy holds both
			// enemy scripts switched off; the spawner keeps the one of its class and switches it on.
			foreach (string race in new string[] { "ELF", "DWARF", "HUMAN" })
			{
				UnitPrefab(level, "Prefabs/Characters/" + race + "01_Character01", "Ally", "Char_Ally");
			}
			for (int i = 1; i <= 10; i++)
			{
				GameObject tier2 = UnitPrefab(level, string.Format("Prefabs/Characters/ENEMY_Tier2_Character{0:00}", i), "Enemy", "Char_Enemy_Melee", "Char_Enemy_Ranged");
				tier2.GetComponent<Char_Enemy_Melee>().enabled = false;
				tier2.GetComponent<Char_Enemy_Ranged>().enabled = false;
				UnitPrefab(level, string.Format("Prefabs/Characters/ENEMY_Tier3_Character{0:00}", i), "Enemy", "Char_Enemy_Melee");
				if (i <= 4)
				{
					UnitPrefab(level, string.Format("Prefabs/Characters/ENEMY_Tier4_Character{0:00}", i), "Enemy", "Char_Enemy_Melee");
				}
			}
		}

		// After a won battle (Manager_Battle's win and score containers, then the reward roulette): the score screen with its
		// counters, stars, player level bar, bonus recipe and team units; the wheel of 8 material slices (Rulet_Init fills them,
		// Rulet_Pressed spins it; three slices fly to the loot slots), the respin and collect buttons; the helper's friend request.
		// Their tweens, counters and fills start switched off: the manager switches them on in turn.
		static void ResultScreen(LevelBuilder level, GameObject manager, GameObject uiRoot)
		{
			GameObject win = level.Hidden(uiRoot, "Container_Win");
			foreach (string name in new string[] { "Texture_Yellow", "Texture_Text", "Texture_Ray1", "Texture_Ray2", "Texture_Ray3", "Texture_Ray4" })
			{
				level.Child(win, name, "UITexture", "TweenAlpha");
			}

			GameObject score = level.Hidden(uiRoot, "Container_Score");
			level.Child(score, "Anchor_Top/Back", "UISprite", "TweenWidth");
			GameObject result = level.Hidden(score, "Anchor_Top/ResultSpriteBack", "UISprite");
			level.Child(result, "Sprite_LevelBack/Label_Level", "UILabel");
			level.Child(result, "Sprite_LevelBack/Sprite_ExperienceBar", "UISprite", "FillAmount");
			foreach (string name in new string[] { "LabelScoreData", "LabelSoftData", "LabelXPData" })
			{
				level.Child(result, name, "UILabel", "ScoreCounter", "TweenScale");
			}
			level.Items(result, "SpriteStar{0}", 1, 3, "UISprite", "TweenScale");
			GameObject recipe = level.Hidden(result, "Sprite_Equipment_Recipe");
			level.Child(recipe, "Sprite_ElementColorFrame/RecipeSprite", "UISprite");
			level.Child(recipe, "Sprite_Rarity", "UISprite");
			level.Child(recipe, "Sprite_Element", "UISprite");
			level.Child(recipe, "Label_RecipeName", "UILabel");
			level.Set(manager, "Sprite_BonusRecipe", recipe);
			foreach (GameObject unit in level.Items(score, "Unit{0}", 1, 3))
			{
				level.Child(unit, "HealthBar/Sprite Health", "UISprite");
				level.Child(unit, "Level/Label Level", "UILabel", "TweenScale");
				level.Child(unit, "Level/Sprite XP", "UISprite", "TweenWidth");
			}
			foreach (string path in new string[] { "Prefabs/Battle/Label_LevelUp", "Prefabs/Battle/Label_MaxReached" })
			{
				level.Add((GameObject)Resources.Load(path), "UILabel", "TweenPosition", "TweenAlpha");
			}
			level.Set(level.Hidden(score, "Anchor_BottomRight/Button Victory", "BoxCollider", "WaveScreen_Pressed"), "battle_manager", manager);

			GameObject rulet = level.Hidden(uiRoot, "Container_Rulet");
			GameObject anchor = level.Child(rulet, "Anchor_Right", "Rulet_Init");
			GameObject wheel = level.Child(anchor, "Rulet/Rulet", "BoxCollider", "UISprite", "Rulet_Pressed");
			GameObject[] slices = level.Items(wheel, "Sprite{0}", 1, 8, "UISprite", "TweenPosition", "TweenRotation");
			level.Set(anchor, "spriteItems", slices);
			level.Set(wheel, "sprites", slices);
			GameObject[] loots = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = level.Child(rulet, "Anchor_TopLeft/SpriteSOZAIDesc" + (i + 1) + "_Back", "UISprite");
				level.Child(slot, "Label", "UILabel");
				loots[i] = level.Child(slot, "SpriteSOZAI_BackBlack/SpriteSOZAI", "UISprite");
			}
			GameObject collect = level.Hidden(rulet, "Anchor_BottomRight/Button_Collect", "BoxCollider", "Rulet_Pressed");
			GameObject respin = level.Hidden(rulet, "Anchor_BottomRight/SpriteSpin", "BoxCollider", "Rulet_Pressed");
			foreach (GameObject button in new GameObject[] { wheel, collect, respin })
			{
				level.Set(button, "SpinWheel", wheel);
				level.Set(button, "Loot_Sprite_1", loots[0]);
				level.Set(button, "Loot_Sprite_2", loots[1]);
				level.Set(button, "Loot_Sprite_3", loots[2]);
				level.Set(button, "Collect_Button", collect);
				level.Hidden(button, "Pressed", "UISprite");
			}
			level.Set(manager, "respinButton", respin);

			// DuplicateHeroes takes the weapon and shield off the dwarf's copy by the bones they hang on.
			GameObject dwarf = (GameObject)Resources.Load("Prefabs/Characters/DWARF01_Character01");
			level.Set(dwarf, "Lf_Weapon", level.Child(dwarf, "DWARF01:Root/DWARF01:Lf_Weapon"));
			level.Set(dwarf, "Rt_Weapon", level.Child(dwarf, "DWARF01:Root/DWARF01:Rt_Weapon"));

			GameObject friendRequest = level.Hidden(uiRoot, "FriendRequestPanel");
			PlayerCard(level, level.Child(friendRequest, "Parent/FriendButtonItem"), "RenderToTexture", true);
			foreach (string name in new string[] { "FriendRequestButton", "ButtonClose" })
			{
				level.Button(friendRequest, name, manager);
			}

			foreach (GameObject container in new GameObject[] { win, score, rulet })
			{
				foreach (UITweener tween in container.GetComponentsInChildren<UITweener>(true))
				{
					tween.enabled = false;
				}
				foreach (ScoreCounter counter in container.GetComponentsInChildren<ScoreCounter>(true))
				{
					counter.enabled = false;
				}
				foreach (FillAmount fill in container.GetComponentsInChildren<FillAmount>(true))
				{
					fill.enabled = false;
				}
			}
		}

		static GameObject UnitPrefab(LevelBuilder level, string path, string tag, params string[] scripts)
		{
			GameObject prefab = (GameObject)Resources.Load(path);
			prefab.tag = tag;
			level.Add(prefab, "BoxCollider", "Animation", "TweenPosition", "TweenRotation", "TweenScale", "TweenColor");
			foreach (UITweener tween in prefab.GetComponentsInChildren<UITweener>(true))
			{
				tween.enabled = false;
			}
			level.Add(prefab, scripts);
			level.Child(prefab, "HealthRef");
			return prefab;
		}
	}
}
