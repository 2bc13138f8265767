// The one scene, built in code as Unity would load it from the scene file: a GameObject per scene
// script with its inspector values, the lobby menus, the battle views (BattleBuilder), the dialog
// canvas, and the buttons' persistent calls. The prefabs are in LobbyPrefabs.
using System;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
	public static void Register()
	{
		Engine.RegisterScene(0, Build);
		BattleBuilder.RegisterPrefabs();
	}

	static void Build()
	{
		// Roots in the order the scene lists them: the first wake first.
		var data = Ui.Make("Data Manager", null);
		var game = Ui.Make("Game Manager", null);
		var canvas = Ui.Make("Canvas", null).transform;
		var dialog = Ui.Make("Dialog Canvas", null).transform;
		var backPanel2 = Ui.Make("Popup Back Panel2", dialog, false);
		backPanel2.AddComponent<Image>();
		var popups = Ui.Make("Popups", dialog).transform;

		// The sixteen tables; each loads itself in Awake.
		data.AddComponent<LoadStringData>();
		data.AddComponent<LoadCharacterData>();
		data.AddComponent<LoadSkillData>();
		data.AddComponent<LoadSkillGoodsData>();
		data.AddComponent<LoadEquipmentData>();
		data.AddComponent<LoadEquipmentGoodsData>();
		data.AddComponent<LoadEquipmentUpgradeData>();
		data.AddComponent<LoadAdventureEpisodeData>();
		data.AddComponent<LoadAdventureAreaData>();
		data.AddComponent<LoadDungeonData>();
		data.AddComponent<LoadDungeonLevelData>();
		data.AddComponent<LoadMagiciteGoodsData>();
		data.AddComponent<LoadRewardData>();
		data.AddComponent<LoadLotteryData>();
		data.AddComponent<LoadArchievementData>();
		Ui.Add<LoadFxData>(data, c => c.dialogCanvas = dialog);

		// The managers.
		var pm = Ui.Add<PopupManager>(game, c =>
		{
			c.popupParent = popups;
			LobbyPrefabs.Popups(c);
		});
		var gm = Ui.Add<GameManager>(game, c =>
		{
			c.basicBgms = new[] { "bgm_lobby" };
			c.openingObj = LobbyPrefabs.Opening();
			c.dialogTrf = dialog;
		});
		Ui.Add<GooglePlayServiceManager>(game);
		Ui.Add<GoogleAdsmobController>(game);
		Ui.Add<GoogleAdsmobRewardAdController>(game);
		Ui.Add<SoundManager>(game, c =>
		{
			c.bgmPlayer = Ui.Make("BGM Player", game.transform).AddComponent<AudioSource>();
			c.sfxPlayer = Ui.Make("SFX Player", game.transform).AddComponent<AudioSource>();
		});
		Ui.Add<BackKeyManager>(game);
		Ui.Add<RewardDirectionManager>(game, c =>
		{
			c.dialogTrf = dialog;
			c.backPanel = backPanel2;
			c.chestObj = LobbyPrefabs.Chest();
		});
		Ui.Add<BattleManager>(game);
		Ui.Add<EquipmentController>(game);
		var loading = Ui.Make("Loading", dialog, false);
		loading.AddComponent<Image>();
		Ui.Add<LoadingTextController>(loading);
		Ui.Add<LoadingDirectionManager>(game, c => c.loadingObj = loading);

		// The lobby: background, property bar, the menus, the bottom menu.
		var lobbyBg = Ui.Make("Lobby Bg", canvas);
		lobbyBg.AddComponent<Image>();
		var propertyBar = Ui.Make("Property Bar", canvas);
		Ui.Add<PropertyController>(propertyBar, c =>
		{
			c.goldText = Ui.Text("goldText", Ui.Text("Gold", propertyBar.transform, "Gold").transform, "");
			c.crystalText = Ui.Text("crystalText", Ui.Text("Crystal", propertyBar.transform, "Crystal").transform, "");
			c.magiciteText = Ui.Text("magiciteText", Ui.Text("Magicite", propertyBar.transform, "Magicite").transform, "");
		});
		var menus = new GameObject[7];
		var lobby = Ui.Add<LobbyManager>(canvas.gameObject, c => c.lobbyMenuObjs = menus);
		for (int i = 0; i < menus.Length; i++)
			menus[i] = Ui.Make(lobby.lobbyMenu[i], canvas, i == 0);
		// Under the lobby background, which the battle views hide.
		var bottom = Ui.Make("Bottom Menu", lobbyBg.transform);

		Home(menus[0], pm, gm, lobbyBg);
		Skill(menus[1], propertyBar, bottom);
		Equipment(menus[2]);
		Adventure(menus[3], pm);
		Dungeon(menus[4]);
		BattleBuilder.Build(menus[5], menus[6], canvas);

		var tabs = new Button[5];
		string[] names = { "Skill", "Equipment", "Home", "Adventure", "Dungeon" };
		for (int i = 0; i < tabs.Length; i++)
		{
			tabs[i] = Ui.Button(names[i], bottom.transform, names[i], null);
			Ui.Call(tabs[i], lobby, "SelectMenuOn", names[i]);
		}
		Ui.Add<BottomMenu>(bottom, c =>
		{
			c.skillBtnText = Ui.Label(tabs[0]);
			c.equipmentBtnText = Ui.Label(tabs[1]);
			c.lobbyBtnText = Ui.Label(tabs[2]);
			c.adventureBtnText = Ui.Label(tabs[3]);
			c.dungeonBtnText = Ui.Label(tabs[4]);
		});
	}

	static void Home(GameObject home, PopupManager pm, GameManager gm, GameObject lobbyBg)
	{
		var t = home.transform;
		Ui.Button("Setting", t, "Setting", pm.OpenPopupSetting);
		Ui.Button("Achievement", t, "Achievements", pm.OpenPopupArchievement);
		Ui.Button("Pvp", t, "PvP", pm.OpenPvpPopup);
		Ui.Button("Cheat", t, "Cheat", gm.Cheat);
		Ui.Add<LobbyTapManager>(Ui.Make("Lobby Hero Status", t));
		Ui.Add<HeroTapManager>(Ui.Make("Hero Board", t), c =>
		{
			var board = c.transform;
			// The display model stands on the lobby background, so the home and adventure tabs both show it.
			c.heroModelTransform = Ui.Make("heroModelTransform", lobbyBg.transform).transform;
			c.leftArrow = Ui.Button("leftArrow", board, "< Hero", c.ClickLeftArrow);
			c.rightArrow = Ui.Button("rightArrow", board, "Hero >", c.ClickRightArrow);
			c.hireButton = Ui.Button("hireButton", board, "Hire", c.HireHero);
			Ui.Text("Cost", c.hireButton.transform, "");
			// Its price is shown on the level-up button, as the hire price is on the hire button.
			c.levelupButton = Ui.Button("levelupButton", board, "Level up", null);
			c.levelupCostText = Ui.Text("levelupCostText", c.levelupButton.transform, "");
			c.participationButton = Ui.Button("participationButton", board, "Participate", c.ParticipateHero);
			c.participationRibbon = Ui.Make("participationRibbon", board).AddComponent<Image>();
			c.participationText = Ui.Text("participationText", c.participationRibbon.transform, "");
			c.skillBoard = Ui.Make("skillBoard", board);
			c.skillIcon = new GameObject[Most("character_data", row => row["camp"].InnerText == "hero" ? row["basicSkill"].InnerText.Split(',', '|').Length : 0)];
			for (int i = 0; i < c.skillIcon.Length; i++)
			{
				var icon = Ui.Button("Skill Icon " + (i + 1), c.skillBoard.transform, "Basic skill " + (i + 1), null);
				Ui.Make("Slot", icon.transform).AddComponent<Image>();
				Ui.Make("Icon", icon.transform).AddComponent<Image>();
				Ui.Make("Image", Ui.Make("Condition Icon", icon.transform).transform).AddComponent<Image>();
				c.skillIcon[i] = icon.gameObject;
			}
			c.lotteryShopText = Ui.Label(Ui.Button("Lottery Shop", board, "Lottery shop", pm.OpenPopupLotteryShop));
			c.skillShopText = Ui.Label(Ui.Button("Skill Shop", board, "Skill shop", pm.OpenPopupSkillShop));
			c.equipmentShopText = Ui.Label(Ui.Button("Equipment Shop", board, "Equipment shop", pm.OpenPopupEquipmentShop));
		});
	}

	static void Skill(GameObject menu, GameObject propertyBar, GameObject bottom)
	{
		Ui.Add<SkillTapManager>(menu, c =>
		{
			foreach (string type in Enum.GetNames(typeof(SkillTapManager.SkillType)))
				Ui.Call(Ui.Button("Filter " + type, menu.transform, "Show " + Ui.Words(type), null), c, "SelectSkillTyp", type);
			c.equippedSkillList = Ui.Make("equippedSkillList", menu.transform);
			for (int i = 0; i < ConstantData.equipSkillCount; i++)
			{
				var slot = Ui.Button("Equip Skill " + (i + 1), c.equippedSkillList.transform, "Skill slot " + (i + 1), null);
				Ui.Add<EquipSkillIcon>(slot.gameObject, s =>
				{
					s.equipSkillNumber = i;
					s.equipSkillBtn = slot;
					s.conditionIcon = LobbyPrefabs.ConditionIcon(slot.transform);
				});
				c.equipSkillList.Add(slot.gameObject);
			}
			c.equipSkillModePanel = Ui.Make("equipSkillModePanel", menu.transform, false);
			c.equipModeText = Ui.Text("equipModeText", c.equipSkillModePanel.transform, "");
			c.equipSkillModeCancelButton = Ui.Button("equipSkillModeCancelButton", c.equipSkillModePanel.transform, "Cancel", null);
			c.lobbyPropertyBar = propertyBar;
			c.lobbyBottomMenu = bottom;
			c.skillIcon = LobbyPrefabs.SkillIcon();
			c.startSkillIconPosX = 100;
			c.startSkillIconPosY = -100;
			c.skillIconBetweenPosX = 180;
			c.skillIconBetweenPosY = -180;
			c.oneLineSkillIconCount = 4;
			c.contentLength = 180;
		});
	}

	static void Equipment(GameObject menu)
	{
		Ui.Add<EquipmentTapManager>(menu, c =>
		{
			foreach (string type in new[] { "all", "weapon", "helmet", "armor", "amulet", "ring" })
				Ui.Call(Ui.Button("Filter " + type, menu.transform, "Show " + type, null), c, "SetPossessEquipmentSortType", type);
			c.weaponIconEquipmentScript = Slot(menu.transform, "Weapon", out c.weaponIconBtn);
			c.helmetIconEquipmentScript = Slot(menu.transform, "Helmet", out c.helmetIconBtn);
			c.armorIconEquipmentScript = Slot(menu.transform, "Armor", out c.armorIconBtn);
			c.amuletIconEquipmentScript = Slot(menu.transform, "Amulet", out c.amuletIconBtn);
			c.ringIconEquipmentScript = Slot(menu.transform, "Ring", out c.ringIconBtn);
			c.iconsSortStartPos = new Vector2(100, -100);
			c.iconsSortPos = new Vector2(200, -220);
		});
	}

	static EquipmentIcon Slot(Transform parent, string part, out Button button)
	{
		var b = Ui.Button(part, parent, part + " slot", null);
		button = b;
		return Ui.Add<EquipmentIcon>(b.gameObject, c => c.button = b);
	}

	static void Adventure(GameObject menu, PopupManager pm)
	{
		Ui.Add<AdventureTapManager>(menu, c =>
		{
			Ui.Button("Episode Left", menu.transform, "< Episode", c.MinusEpisodeNumber);
			Ui.Button("Episode Right", menu.transform, "Episode >", c.PlusEpisodeNumber);
			Ui.Button("Choose Episode", menu.transform, "Choose episode", pm.OpenPopupAdventure);
			c.areaButtons = new GameObject[Most("adventure_area_data", row => int.Parse(row["area"].InnerText))];
			for (int i = 0; i < c.areaButtons.Length; i++)
			{
				var b = Ui.Button("Area " + (i + 1), menu.transform, "Area " + (i + 1), null);
				Ui.Add<AreaIcon>(b.gameObject, a =>
				{
					a.areaButton = b;
					a.areaText = Ui.Label(b);
				});
				c.areaButtons[i] = b.gameObject;
			}
		});
	}

	static void Dungeon(GameObject menu)
	{
		var shop = Ui.Make("Dungeon Shop", menu.transform, false);
		Ui.Add<DungeonShop>(shop, c =>
		{
			c.dungeonShop = shop;
			c.magiciteGoodsIcon = LobbyPrefabs.MagiciteGoodsIcon();
			Ui.Button("Step Left", shop.transform, "< Step", c.MinusDungeonShopStep);
			Ui.Button("Step Right", shop.transform, "Step >", c.PlusDungeonShopStep);
		});
		Ui.Add<DungeonTapManager>(menu, c =>
		{
			c.dungeonShop = shop;
			c.dungeonList = LobbyPrefabs.DungeonListBar();
			c.dungeonShopButton = Ui.Button("dungeonShopButton", menu.transform, "Dungeon shop", null);
			Ui.Button("Ticket Plus", menu.transform, "+ Ticket", c.ClickDungeonTicketPlusButton);
		});
		shop.transform.SetAsLastSibling();
	}

	// The largest count over the rows of a data table, for the slots that the code indexes.
	public static int Most(string table, Func<XmlElement, int> count)
	{
		var doc = new XmlDocument();
		doc.LoadXml(((TextAsset)Resources.Load("DataTables/" + table)).text);
		int most = 0;
		foreach (XmlElement row in doc.GetElementsByTagName("row"))
			most = Math.Max(most, count(row));
		return most;
	}
}
