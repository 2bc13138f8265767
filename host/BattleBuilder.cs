// The two battle views as Unity would load them from the scene file: the HUDs inside the "Battle
// Adventure" and "Battle Dungeon" menus, the stage managers and spawners, and the battle camera.
// The managers sit on roots of their own, not inside the menus: ReturnToLobby starts the loading
// screen's coroutine on them and then hides the menu, and DamageCountController reads
// AdventureStageManager.instance in every battle, so they stay active. The prefabs that the
// battles load are in CharacterPrefabs.
using UnityEngine;
using UnityEngine.UI;

public static class BattleBuilder
{
	public static void Build(GameObject battleAdventure, GameObject battleDungeon, Transform canvas)
	{
		var lobbyBg = canvas.Find("Lobby Bg").gameObject;
		var skillIcon = CharacterPrefabs.BattleSkillIconPrefab();

		var cameraObj = new GameObject("Battle Camera");
		cameraObj.tag = "MainCamera";
		cameraObj.transform.position = new Vector3(0f, 1.5f, -10f);
		var camera = cameraObj.AddComponent<Camera>();
		cameraObj.AddComponent<CameraFollow>();

		var adventureUi = Ui.Add<AdventureBattleUIManager>(battleAdventure, c =>
		{
			var t = c.transform;
			c.lobbyBg = lobbyBg;
			c.battleSkillIcon = skillIcon;
			c.areaText = Ui.Text("areaText", t, "");
			c.stageText = Ui.Text("stageText", t, "");
			c.heroHpSlider = Ui.Make("heroHpSlider", t).AddComponent<Slider>();
			c.heroHpText = Value(t, "heroHpText", "HP");
			c.heroAdText = Value(t, "heroAdText", "AD");
			c.heroPDefText = Value(t, "heroPDefText", "P.DEF");
			c.heroAtkSpdText = Value(t, "heroAtkSpdText", "ATK SPD");
			c.heroCritProbText = Value(t, "heroCritProbText", "CRIT");
			c.heroCritDmgText = Value(t, "heroCritDmgText", "CRIT DMG");
			c.equipSkillTitle = Ui.Text("equipSkillTitle", t, "");
			c.equipSkillTrfLane1 = Ui.Make("equipSkillTrfLane1", t).transform;
			c.equipSkillTrfLane2 = Ui.Make("equipSkillTrfLane2", t).transform;
			c.pauseButton = Ui.Button("pauseButton", t, "Pause", null);
			c.gameSpeedUpBtn = Ui.Button("gameSpeedUpBtn", t, "x2", null);
			Ui.Call(c.gameSpeedUpBtn, c, "ChangeGameSpeed");
			c.skillAutoUseToggle = Ui.Make("skillAutoUseToggle", t).AddComponent<Toggle>();
			c.autoSkillText = Ui.Label(c.skillAutoUseToggle);
			Ui.Call(c.skillAutoUseToggle, c, "SetAutoUseOnOff");
		});
		// No placeholders here: player is a [HideInInspector] field that must start empty.
		var adventure = new GameObject("Adventure Stage");
		var stage = adventure.AddComponent<AdventureStageManager>();
		stage.battleCamera = camera;
		stage.playerStartPos = new Vector2(0f, 0f);
		stage.backgroundStartPos = new Vector2(0f, 2.5f);
		stage.platformStartPos = new Vector2(-14f, -0.5f);
		stage.battleSpeed = 1f;
		stage.gameSpeedUpBtn = adventureUi.gameSpeedUpBtn;
		adventure.AddComponent<AdventureEnemySpawner>().appearEnemyPosXFromPlayer = 6f;

		Ui.Add<DungeonBattleUIManager>(battleDungeon, c =>
		{
			var t = c.transform;
			c.lobbyBg = lobbyBg;
			c.propertyBar = canvas.Find("Property Bar").gameObject;
			c.battleSkillIcon = skillIcon;
			c.heroHpSlider = Ui.Make("heroHpSlider", t).AddComponent<Slider>();
			c.heroHpText = Value(t, "heroHpText", "HP");
			c.heroAdText = Value(t, "heroAdText", "AD");
			c.heroPDefText = Value(t, "heroPDefText", "P.DEF");
			c.heroAtkSpdText = Value(t, "heroAtkSpdText", "ATK SPD");
			c.heroCritProbText = Value(t, "heroCritProbText", "CRIT");
			c.heroCritDmgText = Value(t, "heroCritDmgText", "CRIT DMG");
			c.heroEquipSkillsTitle = Ui.Text("heroEquipSkillsTitle", t, "Skills");
			c.heroSkillsTransformLane1 = Ui.Make("heroSkillsTransformLane1", t).transform;
			c.heroSkillsTransformLane2 = Ui.Make("heroSkillsTransformLane2", t).transform;
			// The boss panel: hidden until SetEnemyUI shows it.
			c.enemyInfoObj = Ui.Make("enemyInfoObj", t, false);
			c.enemyName = Ui.Text("enemyName", c.enemyInfoObj.transform, "");
			c.enemyHpSlider = Ui.Make("enemyHpSlider", c.enemyInfoObj.transform).AddComponent<Slider>();
			c.enemyHpText = Ui.Text("enemyHpText", c.enemyHpSlider.transform, "");
			c.limitTimeText = Ui.Text("limitTimeText", t, "");
			c.pauseButton = Ui.Button("pauseButton", t, "Pause", null);
			c.gameSpeedUpBtn = Ui.Button("gameSpeedUpBtn", t, "x2", null);
			Ui.Call(c.gameSpeedUpBtn, c, "ChangeGameSpeed");
			c.skillAutoUseToggle = Ui.Make("skillAutoUseToggle", t).AddComponent<Toggle>();
			Ui.Label(c.skillAutoUseToggle).text = "Auto";
			Ui.Call(c.skillAutoUseToggle, c, "SetAutoUseOnOff");
		});
		var dungeon = new GameObject("Dungeon Stage");
		var manager = dungeon.AddComponent<DungeonManager>();
		manager.battleCamera = camera;
		manager.playerStartPos = new Vector2(0f, 0f);
		manager.backgroundStartPos = new Vector2(0f, 2.5f);
		manager.platformStartPos = new Vector2(-14f, -0.5f);
		dungeon.AddComponent<DungeonEnemySpawner>().appearEnemyPosXFromPlayer = 6f;
	}

	public static void RegisterPrefabs()
	{
		Resources.RegisterFactory("Prefabs/Characters/", path => CharacterPrefabs.Character(Name(path)));
		Resources.RegisterFactory("Prefabs/Bg/", path => CharacterPrefabs.Plain(Name(path)));
		Resources.RegisterFactory("Prefabs/Platform/", path => CharacterPrefabs.Plain(Name(path)));
		Resources.RegisterFactory("Prefabs/Fx/", path => CharacterPrefabs.Plain(Name(path)));
		Resources.RegisterFactory("Prefabs/Icon/Equipment Icon", path => CharacterPrefabs.EquipmentIconPrefab());
	}

	static string Name(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	// A value text under its caption, as the HUD shows it: "AD" with "12" beneath.
	static Text Value(Transform parent, string name, string caption)
	{
		return Ui.Text(name, Ui.Text(caption, parent, caption).transform, "");
	}
}
