// The prefabs of the battles and of the equipment tab, as Unity would load them from the prefab
// files: one character prefab used for every model, plain scenery and effect objects, the battle
// skill icon and the equipment icon. Each is kept under the engine's inactive prefab holder.
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

static class CharacterPrefabs
{
	// A world object (plain Transform): backgrounds, platforms and effects need nothing more.
	public static GameObject Plain(string name)
	{
		return Child(name, Engine.PrefabRoot).gameObject;
	}

	static Transform Child(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go.transform;
	}

	// A character one unit wide and 1.5 high, standing on its position and facing right.
	public static GameObject Character(string model)
	{
		var go = Plain(model);
		var box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(1f, 1.5f);
		box.offset = new Vector2(0f, 0.75f);
		var anim = go.AddComponent<Animator>();
		go.AddComponent<Controller2D>();
		go.AddComponent<CharacterMove>();
		go.AddComponent<SkillController>().animator = anim;
		go.AddComponent<BuffController>();
		go.AddComponent<CharacterFsm>().anim = anim;
		go.AddComponent<SearchTarget>();
		go.AddComponent<Stat>();

		// The world-space canvas over the head: the hp bar and the floating damage numbers
		// (100 canvas units rise one world unit).
		var ui = Ui.Make("Ui", go.transform).transform;
		ui.localPosition = new Vector2(0f, 1.8f);
		ui.localScale = new Vector3(0.01f, 0.01f, 1f);
		go.AddComponent<HpBarController>().hpBarSlider = Ui.Make("Hp Bar", ui).AddComponent<Slider>();
		var counter = go.AddComponent<DamageCountController>();
		counter.damageCountText = new Text[5];
		for (int i = 0; i < counter.damageCountText.Length; i++)
			counter.damageCountText[i] = Ui.Text("Damage Count " + (i + 1), ui, "");
		counter.curve = AnimationCurve.Linear(0f, 0f, 2f, 1f);

		// The points that LoadFxData binds effects to: one for each spawnAnchor in fx_data.
		var anchor = Child("anchor", go.transform);
		var fx = new XmlDocument();
		fx.LoadXml(((TextAsset)Resources.Load("DataTables/fx_data")).text);
		foreach (XmlNode node in fx.GetElementsByTagName("spawnAnchor"))
			if (anchor.Find(node.InnerText) == null)
				Child(node.InnerText, anchor).localPosition = new Vector2(0f, node.InnerText == "head" ? 1.5f : node.InnerText == "foot" ? 0f : 0.75f);
		return go;
	}

	// AdventureBattleUIManager's and DungeonBattleUIManager's battleSkillIcon: the icon is the button.
	public static GameObject BattleSkillIconPrefab()
	{
		var b = Ui.Button("Battle Skill Icon", Engine.PrefabRoot, "", null);
		Ui.Add<BattleSkillIcon>(b.gameObject, c =>
		{
			c.button = b;
			c.skillImageColorOnCooldown = new Color(0.4f, 0.4f, 0.4f, 1f);
		});
		return b.gameObject;
	}

	// Prefabs/Icon/Equipment Icon, which EquipmentTapManager lists the possessed equipment with.
	public static GameObject EquipmentIconPrefab()
	{
		var b = Ui.Button("Equipment Icon", Engine.PrefabRoot, "Item", null);
		Ui.Add<EquipmentIcon>(b.gameObject, c => c.button = b);
		return b.gameObject;
	}
}
