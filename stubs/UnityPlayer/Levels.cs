// Stand-in for the game's build settings and scene files: the level table (names, build indices, the objects and scripts each level starts with).
using UnityEngine;

namespace UnityPlayer
{
	// Read off the scripts' own GameObject.Find("X").GetComponent<Y>() calls (reference/menus.md §0 and §(d), battle.md §0.1).
	// Scripts are named: a class that the game does not hold yet is skipped and listed in one debug line per level load.
	// Objects not listed here are made by the engine's scene rules when a script first asks for them.
	public static class Levels
	{
		public static readonly string[] Names = { "PlayerLogin", "MainMenu", "HomeMenu", "CraftEquipments", "Battle" };

		public static void Register()
		{
			PlayerLoop.AddLevel("PlayerLogin", 0, PlayerLogin);
			PlayerLoop.AddLevel("MainMenu", 1, MainMenu);
			// TutorialManager.OnLevelWasLoaded(2) looks up HomeMenu_Manager.
			PlayerLoop.AddLevel("HomeMenu", 2, HomeMenu);
			PlayerLoop.AddLevel("CraftEquipments", 3, CraftEquipments);
			// Below 6: Manager_Battle and Battle_Spawner treat 6..17 as the world-1 boss levels.
			PlayerLoop.AddLevel("Battle", 4, Battle);
		}

		static GameObject s_Player;

		// "Player" (GARNOREN.MotM.Player with the WWWRequest it sends through) is made by the first level loaded and then kept
		// (Player.Awake calls DontDestroyOnLoad): later levels find it.
		static GameObject Player(LevelBuilder level)
		{
			if (s_Player == null)
			{
				s_Player = level.Root("Player", "ServerCom.WWWRequest", "GARNOREN.MotM.Player");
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

		// The older home layout of Ours/Menu (Menu_Controller's Panel_MainMenu_*), loaded only by WaveScreen_Pressed "Button End".
		static void MainMenu()
		{
			LevelBuilder level = new LevelBuilder("MainMenu");
			Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);
			level.Root("Timers", "Timers");
			level.Root("Menu_Controller", "Menu_Controller");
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

			// The header: name, level, experience, energy (MainMenu_Controller.SetMenu / UpdateEnergyBar).
			GameObject header = level.Child(uiRoot, "Panel_LevelAndExperience", "UIPanel");
			GameObject labelName = level.Child(header, "Label_PlayerName", "UILabel");
			GameObject labelLevel = level.Child(header, "Label_PlayerLevel", "UILabel");
			GameObject labelExperience = level.Child(header, "Label_Experience", "UILabel");
			GameObject experienceBar = level.Child(header, "Sprite_ExperienceBarBack", "UISprite");
			GameObject energyBarBack = level.Child(header, "Sprite_EnergyBarBack", "UISprite");
			GameObject energyBar = level.Child(energyBarBack, "Sprite_Energy_Red", "UISprite", "TweenWidth");
			GameObject labelEnergy = level.Child(energyBarBack, "Label_Energy", "UILabel");
			GameObject labelEnergyTime = level.Child(energyBarBack, "Sprite_Black_Slice/Label_EnergyRecoverTime", "UILabel");

			GameObject mainMenu = level.Child(uiRoot, "Panel_MainMenu", "UIPanel");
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

			// The ally list (MainMenu_Controller.PopulateFriendsList fills Scroll View/Grid with Prefabs/FriendInfoButtonItem).
			GameObject friendsPanel = level.Hidden(uiRoot, "Panel_Friends", "UIPanel");
			level.Child(friendsPanel, "Scroll View", "UIScrollView");
			level.Child(friendsPanel, "Scroll View/Grid", "UIGrid");
			level.Child(friendsPanel, "BackToQuestSelection_Button", "BoxCollider", "QuestMenu_Buttons_Pressed");

			GameObject blackPanel = level.Hidden(uiRoot, "Panel_Black", "UIPanel");
			GameObject materialAlert = level.Hidden(uiRoot, "Container_MaterialAlert");
			level.Child(materialAlert, "Label_NofCurrentMaterial", "UILabel");
			GameObject[] alertButtons =
			{
				level.Child(materialAlert, "Sprite_Button_ExpandMaterialSlots", "BoxCollider", "SimpleButton"),
				level.Child(materialAlert, "Sprite_Button_CreateMask", "BoxCollider", "SimpleButton"),
				level.Child(materialAlert, "Sprite_Button_CreateWeaponAndShield", "BoxCollider", "SimpleButton"),
				level.Child(materialAlert, "Sprite_Button_SellMaterials", "BoxCollider", "SimpleButton"),
				level.Child(materialAlert, "Sprite_Button_MaterialAlertClose", "BoxCollider", "SimpleButton"),
			};
			GameObject tutorialContainer = level.Hidden(uiRoot, "Container_Tutorial", "UIWidget", "TweenAlpha");
			GameObject arenaPanel = level.Hidden(uiRoot, "Panel_ArenaMenu", "UIPanel");
			GameObject battlePanel = level.Hidden(uiRoot, "Panel_Battle", "UIPanel");
			GameObject craftPanel = level.Hidden(uiRoot, "Panel_Craft", "UIPanel");
			GameObject partyPanel = level.Hidden(uiRoot, "Panel_Party", "UIPanel");
			GameObject shopPanel = level.Hidden(uiRoot, "Panel_Shop", "UIPanel");
			GameObject equipPartyPanel = level.Hidden(uiRoot, "Panel_EquipParty", "UIPanel");
			GameObject optionsPanel = level.Hidden(uiRoot, "Panel_Options", "UIPanel");

			// The managers, each on the object that the scripts find it by.
			GameObject home = level.Root("HomeMenu_Manager", "MainMenu_Controller");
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
			foreach (GameObject button in alertButtons)
			{
				level.Set(button, "SendMyNameTo", home);
			}

			GameObject quest = level.Root("QuestMenu_Manager", "QuestMenu_Controller");
			level.Set(quest, "Elements", elements);
			level.Set(quest, "ScrollViewMaps", mapScrollView);
			level.Set(quest, "mapScrollView", mapScrollView);
			level.Set(quest, "backtoHomeButton", backToHome);

			GameObject battle = level.Root("Battle_Manager", "Battle_Controller");
			level.Set(battle, "panel_Battle", battlePanel);

			GameObject equipParty = level.Root("EquipPartyMenu_Manager", "EquipPartyMenu_Manager");
			level.Set(equipParty, "panel_EquipUnit", equipPartyPanel);
			// mask, weapon, shield tabs; elf, dwarf, human scroll views; a filter row per tab.
			level.Set(equipParty, "equipmentTabs", level.Items(equipPartyPanel, "Tab{0}", 1, 3));
			level.Set(equipParty, "equipmentScrollViews", level.Items(equipPartyPanel, "ScrollView{0}", 1, 3, "UIScrollView"));
			level.Set(equipParty, "equipmentFilters", level.Items(equipPartyPanel, "Filters{0}", 1, 3));

			GameObject craft = level.Root("CraftEquipmentMenu_Manager", "CraftEquipmentMenu_Manager", "CraftRolette_Manager");
			level.Set(craft, "weaponAndShieldTabs", level.Items(craftPanel, "WeaponAndShieldTab{0}", 1, 2));
			// the eight roulette slots of CraftRolette_Manager.
			level.Set(craft, "skillSpirtes", level.Items(craftPanel, "Roulette/Skill{0}", 1, 8, "Skill_Information_Pressed"));
			level.Set(craft, "obtainedSkillSprites", level.Items(craftPanel, "Roulette/ObtainedSkill{0}", 1, 8));
			level.Set(craft, "obtainedSkillSlots", level.Items(craftPanel, "Roulette/ObtainedSkillSlot{0}", 1, 8));
			level.Set(craft, "skillArrows", level.Items(craftPanel, "Roulette/SkillArrow{0}", 1, 8));

			GameObject fuse = level.Root("FuseMaskMenu_Manager", "FuseMaskMenu_Manager");
			// one item per mask skill level 1..10.
			level.Set(fuse, "fuseMaskLevelItems", level.Items(fuse, "FuseMaskLevel{0}", 1, 10));

			GameObject listAndSell = level.Root("ListAndSell_Manager", "ListAndSell_Manager");
			// four tabs (equipmentGrids[0..3]), each with its grid and filter row.
			level.Set(listAndSell, "equipmentTabs", level.Items(listAndSell, "Tab{0}", 1, 4));
			level.Set(listAndSell, "equipmentGrids", level.Items(listAndSell, "Grid{0}", 1, 4, "UIGrid"));
			level.Set(listAndSell, "equipmentFilters", level.Items(listAndSell, "Filters{0}", 1, 4));

			level.Root("PresentBox_Manager", "PresentBox_Manager");
			// Two classes are found on this one name: FriendsPanelTabManager (menus) and FriendsPanelManager (lists, login times).
			level.Root("Friend_Manager", "FriendsPanelTabManager", "FriendsPanelManager");
			GameObject arena = level.Root("ArenaMenu_Manager", "ArenaMenu_Manager");
			GameObject shop = level.Root("Shop_Manager", "ShopTabManager");
			level.Set(shop, "panel_Shop", shopPanel);
			level.Root("Achievement_Manager", "Achievement_Controller");
			GameObject options = level.Root("OptionsMenu_Manager", "OptionsMenu_Manager");
			level.Set(options, "panelOptions", optionsPanel);
			level.Set(buttonOptions, "SendMyNameTo", options);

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

		// Loaded only by MainMenu_Home_Buttons_Pressed "MainMenu_Units_Button": the craft screens on their own.
		static void CraftEquipments()
		{
			LevelBuilder level = new LevelBuilder("CraftEquipments");
			Player(level);
			MainCamera(level);
			GameObject uiRoot = UIRoot(level);
			MsgBox(level, uiRoot);
			level.Root("Timers", "Timers");
			GameObject craft = level.Root("CraftEquipmentMenu_Manager", "CraftEquipmentMenu_Manager", "CraftRolette_Manager");
			level.Set(craft, "weaponAndShieldTabs", level.Items(craft, "WeaponAndShieldTab{0}", 1, 2));
			level.Set(craft, "skillSpirtes", level.Items(craft, "Roulette/Skill{0}", 1, 8, "Skill_Information_Pressed"));
			level.Set(craft, "obtainedSkillSprites", level.Items(craft, "Roulette/ObtainedSkill{0}", 1, 8));
			level.Set(craft, "obtainedSkillSlots", level.Items(craft, "Roulette/ObtainedSkillSlot{0}", 1, 8));
			level.Set(craft, "skillArrows", level.Items(craft, "Roulette/SkillArrow{0}", 1, 8));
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
			GameObject controls = level.Root("Controls", "LineRenderer", "Controls_Battle");

			GameObject gauge = level.Child(uiRoot, "Container_Gauge");
			GameObject score = level.Hidden(uiRoot, "Container_Score");
			level.Child(score, "Anchor_BottomRight/Button Victory", "BoxCollider", "WaveScreen_Pressed");
			GameObject rulet = level.Hidden(uiRoot, "Container_Rulet");
			level.Child(rulet, "Anchor_Right/Rulet/Rulet", "BoxCollider", "Rulet_Pressed");
			level.Child(uiRoot, "Button_Menu", "BoxCollider", "Battle_ButtonMenu_Pressed");
			GameObject autoAttack = level.Child(uiRoot, "Button_AutoAttack", "BoxCollider", "Battle_ButtonMenu_Pressed");
			GameObject pause = level.Child(uiRoot, "PauseSprite", "BoxCollider", "SimpleButton");
			level.Set(pause, "SendMyNameTo", manager);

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
			level.Finish();
		}
	}
}
