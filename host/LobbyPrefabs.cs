// The lobby's prefabs, as Unity would load them from the prefab files: PopupManager's popups, back
// panel and caution bar, the opening, the chest, and the icons and bars that the lobby scripts
// instantiate, each with its component, its inspector values and the children found by name.
using System;
using UnityEngine;
using UnityEngine.UI;

static class LobbyPrefabs
{
	static GameObject Popup<T>(string name, Action<T> set = null) where T : Component
	{
		var p = Ui.Prefab(name);
		Ui.Add<T>(p, set ?? (c => { }));
		return p;
	}

	// A dialog that PopupManager fills by child name.
	static GameObject Dialog(Transform parent, string name, bool cancel)
	{
		var p = Ui.Make(name, parent);
		Ui.Text("Name", p.transform, "");
		Ui.Text("Description", p.transform, "");
		Ui.Button("Button Confirm", p.transform, "Confirm", null);
		if (cancel)
			Ui.Button("Button Cancel", p.transform, "Cancel", null);
		return p;
	}

	static Text[] Texts(Transform parent, string name, int count, bool value, bool active)
	{
		var texts = new Text[count];
		for (int i = 0; i < count; i++)
		{
			texts[i] = Ui.Text(name + " " + (i + 1), parent, "");
			if (value)
				Ui.Text("Value", texts[i].transform, "");
			texts[i].gameObject.SetActive(active);
		}
		return texts;
	}

	public static void Popups(PopupManager pm)
	{
		var back = Ui.Prefab("Popup Back Panel");
		back.AddComponent<Image>();
		Ui.Label(back.AddComponent<Button>(), "Close (back panel)");
		pm.popupBackPanel = back;

		pm.popupPurchaseByProperty = Dialog(Engine.PrefabRoot, "Popup Purchase By Property", true);
		var property = Ui.Make("Property", pm.popupPurchaseByProperty.transform);
		Ui.Make("Icon", property.transform).AddComponent<Image>();
		Ui.Text("Value", property.transform, "");
		pm.popupOnlyConfirm = Dialog(Engine.PrefabRoot, "Popup Only Confirm", false);
		pm.popupOnlyConfirmNoBackPanel = Ui.Prefab("Popup Only Confirm No Back Panel");
		Dialog(pm.popupOnlyConfirmNoBackPanel.transform, "Popup Confirm", false);
		pm.popupConfirmAndCancel = Dialog(Engine.PrefabRoot, "Popup Confirm And Cancel", true);
		pm.basicSkillDetailPopup = Dialog(Engine.PrefabRoot, "Basic Skill Detail Popup", false);
		Ui.Text("Condition Description", pm.basicSkillDetailPopup.transform, "");
		var icon = Ui.Make("Icon", pm.basicSkillDetailPopup.transform);
		Ui.Make("Image", icon.transform).AddComponent<Image>();
		Ui.Make("Slot", icon.transform).AddComponent<Image>();
		pm.popupArchievement = Ui.Prefab("Popup Archievement");
		Ui.Text("Title", pm.popupArchievement.transform, "Achievements");

		pm.popupPurchaseByProperty2 = Popup<PopupPurchaseByProperty2>("Popup Purchase By Property2");
		pm.skillDetailPopup = Popup<PopupSkillDetail>("Skill Detail Popup");
		pm.skillDetailOnAdventure = Popup<SkillDetailOnAdventure>("Skill Detail On Adventure");
		pm.equipmentGoodsDetailPopup = Popup<PopupEquipmentGoodsDetail>("Equipment Goods Detail Popup", c =>
		{
			c.equipmentStatText = Texts(c.transform, "equipmentStatText", 17, true, false);
			c.associateSkillPanel = Ui.Make("associateSkillPanel", c.transform);
			c.associateSkillDesc = Texts(c.associateSkillPanel.transform, "associateSkillDesc", AssociateSkillTypes, false, true);
		});
		pm.equipmentDetailPopup = Popup<PopupEquipmentDetail>("Equipment Detail Popup", c =>
		{
			c.equipmentStatText = Texts(c.transform, "equipmentStatText", 17, true, false);
			c.associateSkillPanel = Ui.Make("associateSkillPanel", c.transform);
			c.associateSkillDesc = Texts(c.associateSkillPanel.transform, "associateSkillDesc", AssociateSkillTypes, false, true);
		});
		pm.equipmentUpgradePopup = Popup<PopupEquipmentUpgrade>("Equipment Upgrade Popup");
		pm.equipmentSellPopup = Popup<PopupEquipmentSell>("Equipment Sell Popup");
		pm.skillRewardIcon = Popup<SkillRewardIcon>("Skill Reward Icon");
		var propertyRewardIcon = Popup<PropertyRewardIconController>("Property Reward Icon");
		var equipmentRewardIcon = Popup<EquipmentRewardIcon>("Equipment Reward Icon");
		pm.clearAdventurePopup = Popup<PopupClearAdventure>("Clear Adventure Popup", c =>
		{
			c.popupTitle = Texts(c.transform, "popupTitle", 1, false, false);
			c.getGoldObj = Ui.Make("getGoldObj", c.transform, false);
			c.goldIconImg = Ui.Make("goldIconImg", c.getGoldObj.transform).AddComponent<Image>();
			c.getGoldText = Ui.Text("getGoldText", c.getGoldObj.transform, "");
			c.getGoldValue = Ui.Text("getGoldValue", c.getGoldObj.transform, "");
			c.getBootyObj = Ui.Make("getBootyObj", c.transform, false);
			c.bootyTitle = Ui.Text("bootyTitle", c.getBootyObj.transform, "");
			c.bootyList = Ui.Make("bootyList", c.getBootyObj.transform).transform;
			c.equipmentRewardIcon = equipmentRewardIcon;
			c.propertyRewardIcon = propertyRewardIcon;
		});
		pm.clearDungeonPopup = Popup<PopupClearDungeon>("Clear Dungeon Popup", c =>
		{
			c.popupTitle = Texts(c.transform, "popupTitle", 1, false, false);
			c.getBootyObj = Ui.Make("getBootyObj", c.transform, false);
			c.bootyTitle = Ui.Text("bootyTitle", c.getBootyObj.transform, "");
			c.bootyList = Ui.Make("bootyList", c.getBootyObj.transform).transform;
			c.equipmentRewardIcon = equipmentRewardIcon;
			c.propertyRewardIcon = propertyRewardIcon;
		});
		pm.dungeonDetailPopup = Popup<PopupDungeonDetail>("Dungeon Detail Popup", c =>
			c.dungeonDetailListBar = Popup<DungeonDetailListBar>("Dungeon Detail List Bar"));
		pm.dungeonEnemyInfoPopup = Popup<PopupDungeonEnemyInfo>("Dungeon Enemy Info Popup", c =>
		{
			c.skills = new GameObject[0];
			c.rewards = new GameObject[SceneBuilder.Most("dungeon_data", row => row["reward_id"].InnerText.Split('|').Length)];
			for (int i = 0; i < c.rewards.Length; i++)
			{
				c.rewards[i] = Ui.Make("Reward " + (i + 1), c.transform, false);
				Ui.Make("Image", Ui.Make("Icon", c.rewards[i].transform).transform).AddComponent<Image>();
				Ui.Text("Description", c.rewards[i].transform, "");
			}
		});
		pm.popupAdventure = PopupAdventure();
		pm.popupSetting = Popup<PopupSetting>("Popup Setting", c =>
		{
			var t = c.transform;
			c.bgmOnOffTgl = Ui.Make("bgmOnOffTgl", t).AddComponent<Toggle>();
			Ui.Call(c.bgmOnOffTgl, c, "BgmOnOff");
			c.sfxOnOffTgl = Ui.Make("sfxOnOffTgl", t).AddComponent<Toggle>();
			Ui.Call(c.sfxOnOffTgl, c, "SfxOnOff");
			c.googlePlaySignInBtn = Ui.Button("googlePlaySignInBtn", t, "Google Play sign in", c.RunGooglePlaySignIn);
			c.googlePlayArchievementBtn = Ui.Button("googlePlayArchievementBtn", t, "Google Play achievements", c.RunGooglePlayArchievement);
			c.googlePlayLeaderBoardBtn = Ui.Button("googlePlayLeaderBoardBtn", t, "Google Play leaderboard", c.RunGooglePlayLeaderBoard);
			c.appraisalBtn = Ui.Button("appraisalBtn", t, "Rate the game", c.RunAppraisal);
			c.languageBtn = Ui.Button("languageBtn", t, "Language", c.OpenLanguagePopup);
		});
		pm.popupChooseLanguage = Popup<ChooseLanguage>("Popup Choose Language", c =>
		{
			foreach (string language in Enum.GetNames(typeof(LoadStringData.Language)))
			{
				var b = Ui.Button(language, c.transform, language, null);
				c.languageBtns.Add(b);
				c.languageBtnTexts.Add(Ui.Label(b));
			}
		});
		pm.popupLotteryShop = Popup<PopupLotteryShop>("Popup Lottery Shop", c =>
		{
			c.popupTitle = Ui.Text("popupTitle", c.transform, "");
			c.goodsBars = new GoodsBar[4];
			for (int i = 0; i < c.goodsBars.Length; i++)
				c.goodsBars[i] = Ui.Add<GoodsBar>(Ui.Make("Goods Bar " + (i + 1), c.transform), b =>
				{
					b.goodsImg = Ui.Make("goodsImg", b.transform).AddComponent<Image>();
					b.goodsTitle = Ui.Text("goodsTitle", b.transform, "");
					b.goodsDesc = Ui.Text("goodsDesc", b.transform, "");
					// The price, or the time left while the button is off, is shown on the button.
					var button = Ui.Make("purchaseButton", b.transform);
					button.AddComponent<Image>();
					b.purchaseButton = button.AddComponent<Button>();
					b.goodsCostIcon = Ui.Make("goodsCostIcon", button.transform).AddComponent<Image>();
					b.goodsCostValue = Ui.Text("goodsCostValue", button.transform, "");
					b.timeText = Ui.Text("timeText", button.transform, "");
				});
		});
		pm.popupSkillShop = Popup<PopupSkillShop>("Popup Skill Shop", c =>
		{
			foreach (string type in Enum.GetNames(typeof(PopupSkillShop.Type)))
				Ui.Call(Ui.Button("Sort " + type, c.transform, "Show " + Ui.Words(type), null), c, "SortIcons", type);
			c.skillGoodsIcon = Popup<SkillGoodsIcon>("Skill Goods Icon");
		});
		pm.popupEquipmentShop = Popup<PopupEquipmentShop>("Popup Equipment Shop", c =>
		{
			foreach (string type in Enum.GetNames(typeof(PopupEquipmentShop.Type)))
				Ui.Call(Ui.Button("Sort " + type, c.transform, "Show " + Ui.Words(type), null), c, "SortIcons", type);
			c.listChangeBtn = Ui.Button("listChangeBtn", c.transform, "Change list", c.ChangeList);
			// The sold mark is hidden until a purchase shows it; its picture is stood in for by a caption.
			c.goodsIcon = Popup<EquipmentGoodsIcon>("Equipment Goods Icon", g =>
			{
				g.lockedImg = Ui.Make("lockedImg", g.transform, false).AddComponent<Image>();
				Ui.Text("Text", g.lockedImg.transform, "Sold");
			});
		});
		pm.popupPurchaseGoods = Popup<PopupPurchaseGoods>("Popup Purchase Goods");
		pm.cautionBar = Ui.Prefab("Caution Bar");
		pm.cautionBar.AddComponent<Image>();
		Ui.Text("Text", pm.cautionBar.transform, "");
	}

	static int AssociateSkillTypes { get { return Enum.GetNames(typeof(Equipment.AssociateSkillType)).Length; } }

	// A condition icon, whose child "Image" the skill icons set.
	public static Image ConditionIcon(Transform parent)
	{
		var icon = Ui.Make("conditionIcon", parent).AddComponent<Image>();
		Ui.Make("Image", icon.transform).AddComponent<Image>();
		return icon;
	}

	// The opening texts: their string keys and the wait before each.
	public static GameObject Opening()
	{
		string[] keys = { "opening_text_1", "opening_text_2", "opening_text_3" };
		return Popup<OpeningTextController>("Opening", c =>
		{
			c.gameObject.AddComponent<Image>();
			c.openingText = Texts(c.transform, "openingText", keys.Length, false, false);
			c.openingTextStr = keys;
			c.openingTextTime = new float[] { 1f, 1f, 1f };
			c.skipButton = Ui.Button("skipButton", c.transform, "Skip", null);
		});
	}

	public static GameObject Chest()
	{
		return Popup<Chest>("Chest", c =>
		{
			c.chestAnimator = c.gameObject.AddComponent<Animator>();
			c.chestBtn = Ui.Button("chestBtn", c.transform, "Open the chest", null);
			c.receivePanel = Ui.Make("receivePanel", c.transform, false);
			c.rewardsListLane1 = Ui.Make("rewardsListLane1", c.receivePanel.transform);
			c.rewardsListLane2 = Ui.Make("rewardsListLane2", c.receivePanel.transform);
			c.rewardIcon = Popup<PropertyRewardIconController>("Property Reward Icon");
			c.confirmBtn = Ui.Button("confirmBtn", c.transform, "Confirm", null);
			c.confirmBtn.gameObject.SetActive(false);
		});
	}

	public static GameObject SkillIcon()
	{
		return Popup<SkillIconController>("Skill Icon", c =>
		{
			c.lockedSkillImgColor = new Color(0.3f, 0.3f, 0.3f, 1f);
			c.skillDetailPopup = Ui.Button("skillDetailPopup", c.transform, "Skill icon", null);
			// The ribbon's picture, in words.
			c.equippedRibbon = Ui.Text("equippedRibbon", c.transform, "Equipped").gameObject;
			c.conditionIcon = ConditionIcon(c.transform);
		});
	}

	public static GameObject PopupAdventure()
	{
		return Popup<PopupAdventure>("Popup Adventure", c =>
		{
			var t = c.transform;
			c.epiLeftArrow = Ui.Button("epiLeftArrow", t, "< Episode", c.ClickEpiLeftArrow);
			c.epiRightArrow = Ui.Button("epiRightArrow", t, "Episode >", c.ClickEpiRightArrow);
			c.areaLeftArrow = Ui.Button("areaLeftArrow", t, "< Area", c.ClickAreaLeftArrow);
			c.areaRightArrow = Ui.Button("areaRightArrow", t, "Area >", c.ClickAreaRightArrow);
			c.enterButton = Ui.Button("enterButton", t, "Enter", c.ClickEnterButton);
			c.exitButton = Ui.Button("exitButton", t, "Exit", c.ClickExitButton);
		});
	}

	public static GameObject MagiciteGoodsIcon()
	{
		return Popup<MagiciteGoodsIcon>("Magicite Goods Icon");
	}

	public static GameObject DungeonListBar()
	{
		return Popup<DungeonListBar>("Dungeon List Bar");
	}
}
