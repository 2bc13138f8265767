// The host's helpers for building what Unity would load from the scene and prefab files:
// GameObjects with UI parts, blank placeholders for unset inspector fields, prefabs, and the
// buttons' persistent calls.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Ui
{
	// A child GameObject (with a RectTransform) under parent; inactive if asked.
	public static GameObject Make(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (!active)
			go.SetActive(false);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		var c = go.AddComponent<T>();
		FillPlaceholders(c);
		return c;
	}

	// AddComponent, then the inspector values, then placeholders for what is still unset.
	public static T Add<T>(GameObject go, Action<T> set) where T : Component
	{
		var c = go.AddComponent<T>();
		set(c);
		FillPlaceholders(c);
		return c;
	}

	static readonly Type[] placeholderTypes =
	{
		typeof(Button), typeof(Toggle), typeof(Text), typeof(Image), typeof(Slider),
		typeof(GameObject), typeof(Transform), typeof(RectTransform)
	};

	// Every public or [SerializeField] instance field of a plain UI type that is unset gets a blank
	// child named after the field. Buttons and toggles come first, so that a Text field named after
	// one ("enterButtonText", "confirmBtxText", "listChangeText", "bgmOnOffText") is its label.
	public static void FillPlaceholders(Component c)
	{
		foreach (bool buttons in new[] { true, false })
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Selectable).IsAssignableFrom(f.FieldType) != buttons || Array.IndexOf(placeholderTypes, f.FieldType) < 0)
						continue;
					if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null)
						continue;
					if (f.GetValue(c) as UnityEngine.Object != null)
						continue;
					f.SetValue(c, (f.FieldType == typeof(Text) ? ButtonLabel(c, f.Name) : null) ?? Placeholder(f.FieldType, f.Name, c.transform));
				}
	}

	static Text ButtonLabel(Component c, string textField)
	{
		string name = textField.Replace("Btx", "Btn");
		foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType != typeof(Button) && f.FieldType != typeof(Toggle))
				continue;
			string stem = f.Name;
			foreach (string suffix in new[] { "Button", "Btn", "Toggle", "Tgl" })
				if (f.Name.EndsWith(suffix))
					stem = f.Name.Substring(0, f.Name.Length - suffix.Length);
			var b = f.GetValue(c) as Selectable;
			if (b != null && (name == f.Name + "Text" || name == stem + "Text"))
				return Label(b);
		}
		return null;
	}

	static object Placeholder(Type type, string name, Transform parent)
	{
		var go = Make(name, parent);
		if (type == typeof(GameObject))
			return go;
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return go.transform;
		if (type == typeof(Text))
			return go.AddComponent<Text>();
		if (type == typeof(Image))
			return go.AddComponent<Image>();
		if (type == typeof(Button))
		{
			go.AddComponent<Image>();
			var b = go.AddComponent<Button>();
			Text("Text", go.transform, Words(name));
			return b;
		}
		if (type == typeof(Toggle))
		{
			var toggle = go.AddComponent<Toggle>();
			Text("Text", go.transform, Words(name));
			return toggle;
		}
		return go.AddComponent<Slider>();
	}

	// A plain label from a field name: "goodsInfoButton" gives "goods info".
	public static string Words(string field)
	{
		foreach (string suffix in new[] { "Button", "Btn", "Toggle", "Tgl" })
			if (field.EndsWith(suffix) && field.Length > suffix.Length)
				field = field.Substring(0, field.Length - suffix.Length);
		return System.Text.RegularExpressions.Regex.Replace(field, "([a-z0-9])([A-Z])", "$1 $2").ToLowerInvariant();
	}

	// A prefab: kept under the engine's inactive holder, so it never runs.
	public static GameObject Prefab(string name)
	{
		return Make(name, Engine.PrefabRoot);
	}

	public static Button Button(string name, Transform parent, string label, UnityAction onClick)
	{
		var go = Make(name, parent);
		go.AddComponent<Image>();
		var b = go.AddComponent<Button>();
		Text("Text", go.transform, label);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	public static Text Text(string name, Transform parent, string text)
	{
		var t = Make(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// The label (the "Text" child) of a button or toggle, made if missing; an empty label shows
	// the object's name.
	public static Text Label(Selectable b)
	{
		var t = b.transform.Find("Text");
		return t != null && t.GetComponent<Text>() != null ? t.GetComponent<Text>() : Text("Text", b.transform, "");
	}

	public static Button Label(Button b, string label)
	{
		Label(b).text = label;
		return b;
	}

	// A persistent call as the inspector keeps it: a component's method, with a fixed string
	// argument or none. It sits on the button, so a clone of a prefab calls its own copy.
	public static void Call(Selectable s, Component target, string method, string argument = null)
	{
		var call = s.gameObject.AddComponent<PersistentCall>();
		call.target = target;
		call.method = method;
		call.argument = argument;
		if (s is Toggle toggle)
			toggle.onValueChanged.AddListener(call.Run);
		else
			((Button)s).onClick.AddListener(call.Run);
	}
}

public class PersistentCall : MonoBehaviour
{
	public Component target;
	public string method;
	public string argument;

	public void Run()
	{
		target.GetType().GetMethod(method).Invoke(target, argument == null ? null : new object[] { argument });
	}

	public void Run(bool on)
	{
		Run();
	}
}
