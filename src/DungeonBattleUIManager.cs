/*
 * Drives the dungeon battle HUD. While it is active it hides the lobby backdrop, shows the hero's
 * stats and HP, builds one skill icon per basic and equipped skill, and shows the boss name and HP
 * once the boss appears. It subscribes to each Stat's StatChange event, so the texts and sliders
 * refresh on every change. ExitDungeon must run before the next battle to unsubscribe those
 * handlers and destroy the icons. The double-speed button and Time.timeScale follow the ad data
 * controller's flags, and the auto-use toggle is pushed to every icon and saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class DungeonBattleUIManager : MonoBehaviour {

	/// <summary>
	/// Single shared instance; only the first Awake assigns it, and later copies leave it
	/// unchanged.
	/// </summary>
	public static DungeonBattleUIManager instance = null;

	public GameObject lobbyBg;
	public GameObject propertyBar;

	public Slider heroHpSlider;
	public Text heroHpText;

	public Text heroAdText;
	public Text heroPDefText;
	public Text heroAtkSpdText;
	public Text heroCritProbText;
	public Text heroCritDmgText;

	public Text heroEquipSkillsTitle;
	public Transform heroSkillsTransformLane1;
	public Transform heroSkillsTransformLane2;

	public Text enemyName;
	public Slider enemyHpSlider;
	public Text enemyHpText;

	public Button pauseButton;
	public Text limitTimeText;

	public Toggle skillAutoUseToggle;

	public GameObject enemyInfoObj;

	GameObject player;
	public GameObject battleSkillIcon;

	/// <summary>
	/// Icons created by SetHeroSkills; RunAutoUseOnOff walks this list and DestroySkillObject
	/// destroys its entries.
	/// </summary>
	List<GameObject> skillIcons = new List<GameObject>();

	Stat heroStat;
	Stat enemyStat;

	/// <summary>
	/// Mirrors the toggle; it is loaded from the skill data controller in SetHeroSkills and saved
	/// back on every change.
	/// </summary>
	bool isSkillAutoUse = false;

	private void Awake() {
		if (instance == null) {
			instance = this;
		}
	}

	/// <summary>
	/// The countdown text stays hidden until DungeonManager.StartLimitTime shows it when the boss
	/// appears.
	/// </summary>
	private void OnEnable() {
		lobbyBg.SetActive(false);
		limitTimeText.gameObject.SetActive(false);
	}

	private void OnDisable() {
		lobbyBg.SetActive(true);
	}

	public void SetDungeonUI() {
		propertyBar.SetActive(false);
		SetPauseButton();
	}

	public Button gameSpeedUpBtn;
	public Text gameSpeedUpBtxText;

	/// <summary>
	/// Re-checks the double-speed reward on every call. The remaining seconds are the ad time
	/// constant minus the seconds elapsed since the saved ad time; for example, a constant of 1800
	/// with 1900 s elapsed gives -100, which clears gameSpeedUp. While the reward lasts, the button
	/// is shown and the scale follows isGameSpeedUpEnabled; otherwise the button is hidden and the
	/// scale is reset to 1.
	/// </summary>
	public void SetGameSpeed() {
		DateTime dtAfterShowAdTime3 = SingletonComponent<AdDataController>.Instance.LoadAfterShowAdTime3();
		TimeSpan tsAfterShowAdTime3 = System.DateTime.Now - dtAfterShowAdTime3;
		int goodsTimeAfterShowAd3 = ConstantData.ad_goods_time_after_show3 - (int)tsAfterShowAdTime3.TotalSeconds;
		if (goodsTimeAfterShowAd3 <= 0) {
			SingletonComponent<AdDataController>.Instance.gameSpeedUp = false;
		}

		if (SingletonComponent<AdDataController>.Instance.gameSpeedUp) {
			gameSpeedUpBtn.gameObject.SetActive(true);
			if (SingletonComponent<AdDataController>.Instance.isGameSpeedUpEnabled) {
				Time.timeScale = 2;
			}
			else {
				Time.timeScale = 1;
			}
			gameSpeedUpBtxText.text = SingletonComponent<AdDataController>.Instance.isGameSpeedUpEnabled ? "x2" : "x1";

		}
		else {
			gameSpeedUpBtn.gameObject.SetActive(false);
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Flips between normal and double speed, keeping the label, the stored flag and Time.timeScale
	/// in step.
	/// </summary>
	public void ChangeGameSpeed() {
		if (SingletonComponent<AdDataController>.Instance.isGameSpeedUpEnabled) {
			gameSpeedUpBtxText.text = "x1";
			SingletonComponent<AdDataController>.Instance.isGameSpeedUpEnabled = false;
			Time.timeScale = 1;
		}
		else {
			gameSpeedUpBtxText.text = "x2";
			SingletonComponent<AdDataController>.Instance.isGameSpeedUpEnabled = true;
			Time.timeScale = 2;
		}
	}

	/// <summary>
	/// Called by DungeonManager after it assigns player, which SetHeroSkills needs for the
	/// SkillController. The first HeroStatChange call fills the texts before the subscription, so
	/// later stat changes keep them current.
	/// </summary>
	public void SetHeroUI(Stat heroStat) {
		player = DungeonManager.instance.player;
		this.heroStat = heroStat;
		int id = heroStat.id;
		int level = SingletonComponent<DataController>.Instance.LoadHiredHeroLevel(id);
		HeroStatChange();
		this.heroStat.StatChange += HeroStatChange;
		SetHeroSkills();
	}


	private void HeroStatChange() {
		SetHeroStatusInfo();
		SetHeroHpSliderInfo();
	}


	private void SetHeroStatusInfo() {
		heroAdText.text = FloatToString.GetN0(heroStat.ad);
		heroPDefText.text = FloatToString.GetN1(heroStat.p_def) + "%";
		heroAtkSpdText.text = FloatToString.GetN1(heroStat.atkSpd);
		heroCritProbText.text = FloatToString.GetN1(heroStat.crit_prob) + " %";
		heroCritDmgText.text = FloatToString.GetN1(heroStat.crit_dmg) + " %";
	}


	private void SetHeroHpSliderInfo() {
		// Fill is current HP over max HP; the text shows both as whole numbers.
		heroHpSlider.value = heroStat.currentHp / heroStat.maxHp;
		heroHpText.text = FloatToString.GetN0(heroStat.currentHp) + " / " + FloatToString.GetN0(heroStat.maxHp);
	}


	/// <summary>
	/// Rebuilds the icon list. Every basic skill goes to lane 1, then each equip slot not holding
	/// "empty" goes to lane 1 for slots 0 to 2 and to lane 2 from slot 3 on. Clear only drops the
	/// references; old icons are destroyed by DestroySkillObject.
	/// </summary>
	private void SetHeroSkills() {
		skillIcons.Clear();
		int heroId = SingletonComponent<DataController>.Instance.LoadCurrentParticipateHero();

		for (int i = 0; i < LoadCharacterData.instance.dicCharacters[heroId].basicSkill.Length; i++) {
			GameObject basicSkillIcon = Instantiate(battleSkillIcon, heroSkillsTransformLane1);
			basicSkillIcon.GetComponent<BattleSkillIcon>().id = LoadCharacterData.instance.dicCharacters[heroId].basicSkill[i];
			basicSkillIcon.GetComponent<BattleSkillIcon>().SetSkill(player.GetComponent<SkillController>());
			skillIcons.Add(basicSkillIcon);
		}
		for (int j = 0; j < ConstantData.equipSkillCount; j++) {
			if (SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(heroId, j) != "empty") {
				GameObject equipSkillIcon;
				if (j < 3) {
					equipSkillIcon = Instantiate(battleSkillIcon, heroSkillsTransformLane1);
				}
				else {
					equipSkillIcon = Instantiate(battleSkillIcon, heroSkillsTransformLane2);
				}
				equipSkillIcon.GetComponent<BattleSkillIcon>().id = SingletonComponent<SkillDataController>.Instance.LoadEquipSkill(heroId, j);
				equipSkillIcon.GetComponent<BattleSkillIcon>().SetSkill(player.GetComponent<SkillController>());
				skillIcons.Add(equipSkillIcon);
			}

		}
		// The saved auto-use state is restored only after the icons exist, so SetAutoUseOnOff can
		// apply it to all of them.
		isSkillAutoUse = SingletonComponent<SkillDataController>.Instance.LoadAutoUseCondition();
		skillAutoUseToggle.isOn = isSkillAutoUse;
		SetAutoUseOnOff();

	}

	/// <summary>
	/// Called by the spawner once the boss exists. It shows the name and HP widgets, which
	/// ExitDungeon hides again, and subscribes to the boss's StatChange.
	/// </summary>
	public void SetEnemyUI(Stat enemyStat) {
		this.enemyStat = enemyStat;
		int id = enemyStat.id;
		enemyName.gameObject.SetActive(true);
		enemyHpSlider.gameObject.SetActive(true);
		enemyName.text = LoadStringData.instance.LoadStringDataFromXML(LoadCharacterData.instance.dicCharacters[id].str_name);
		this.enemyStat.StatChange += EnemyStatChange;
		enemyInfoObj.SetActive(true);
		SetEnemySliderInfo();
	}


	private void EnemyStatChange() {
		SetEnemySliderInfo();
	}


	private void SetEnemySliderInfo() {
		enemyHpSlider.value = enemyStat.currentHp / enemyStat.maxHp;
		enemyHpText.text = FloatToString.GetN0(enemyStat.currentHp) + " / " + FloatToString.GetN0(enemyStat.maxHp);
	}


	/// <summary>
	/// Undoes SetHeroUI and SetEnemyUI: destroys the icons, unsubscribes the handlers (the enemy's
	/// only if a boss spawned, the hero's only if it spawned), hides the enemy widgets and shows the
	/// property bar again.
	/// </summary>
	public void ExitDungeon() {
		DestroySkillObject();
		if (heroStat != null) heroStat.StatChange -= HeroStatChange;
		if (enemyStat != null) enemyStat.StatChange -= EnemyStatChange;
		enemyName.gameObject.SetActive(false);
		enemyHpSlider.gameObject.SetActive(false);
		propertyBar.SetActive(true);
	}


	public void DestroySkillObject() {
		for (int i = 0; i < skillIcons.Count; i++) {
			Destroy(skillIcons[i]);
		}
	}

	/// <summary>
	/// Removing earlier listeners keeps repeat runs from stacking handlers; confirming the popup
	/// leaves through DungeonManager.ReturnToLobby.
	/// </summary>
	void SetPauseButton() {
		pauseButton.onClick.RemoveAllListeners();
		pauseButton.onClick.AddListener(() => {
			PopupManager.instance.OpenPopupConfirmAndCancel("str_title_dungeon_pause", "str_desc_dungeon_pause", () => {
				DungeonManager.instance.ReturnToLobby();
			});
		});
	}

	/// <summary>
	/// Formats whole seconds as mm:ss with leading zeros; for example, 125 gives minute 2 and
	/// second 5, shown as 02:05. Minutes from 100 up print with more digits.
	/// </summary>
	public void SetLimitTime(int time) {
		int minute = time / 60;
		int second = time - (minute * 60);
		string minuteString = minute.ToString();
		string secondString = second.ToString();

		if (minute < 10) minuteString = "0" + minute;
		if (second < 10) secondString = "0" + secondString;
		limitTimeText.text = minuteString + ":" + secondString;
	}

	/// <summary>
	/// Toggle handler, also called from SetHeroSkills after the saved state is placed on the
	/// toggle.
	/// </summary>
	public void SetAutoUseOnOff() {
		if (skillAutoUseToggle.isOn) {
			isSkillAutoUse = true;
		}
		else {
			isSkillAutoUse = false;
		}
		RunAutoUseOnOff();
	}

	/// <summary>
	/// Applies the state to every current icon, then saves it so the next battle starts with the
	/// same choice.
	/// </summary>
	void RunAutoUseOnOff() {
		foreach (GameObject skillObj in skillIcons) {
			skillObj.GetComponent<BattleSkillIcon>().ChangeAutoUse(isSkillAutoUse);
		}
		SingletonComponent<SkillDataController>.Instance.SaveAutoUseCondition(isSkillAutoUse);
	}
}
