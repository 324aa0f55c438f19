// The start: does Unity's part for the game's scripts (scenes, frames, input). Scene files are not
// here; each scene is the table entry below, its root components and the tagged objects it holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;

	// scene name -> root MonoBehaviour types, then tagged objects written as "#Tag".
	static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
	{
		{ "InitGameScene", new[] { "InitGame" } },
		{ "MenuScene", new[] { "#UIRoot", "#MainCamera" } },
	};

	static readonly Assembly GameAssembly = typeof(InitGame).Assembly;
	static Dictionary<string, string> shownLabels = new Dictionary<string, string>();

	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Game time moves only with `wait` and the dice are seeded, so a run is the same every time.
		UnityEngine.Random.seed = 1;
		Application.SceneLoader = BuildScene;
		Application.LoadLevel(args.Length > 0 ? args[0] : "InitGameScene");
		Frame(0f);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				continue;
			try
			{
				if (!Run(parts))
					return 0;
			}
			catch (Exception e)
			{
				Exception thrown = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Console.WriteLine("Error: " + thrown.GetType().Name + ": " + thrown.Message);
			}
		}
		return 0;
	}

	static bool Run(string[] parts)
	{
		switch (parts[0])
		{
			case "quit":
				return false;
			case "show":
				foreach (KeyValuePair<string, string> label in Labels())
					Console.WriteLine(label.Key + ": " + label.Value);
				break;
			case "wait":
				int frames = (int)Math.Ceiling(float.Parse(parts[1], CultureInfo.InvariantCulture) / FrameTime - 0.001f);
				for (int i = 0; i < frames; i++)
					Frame(FrameTime);
				return true;
			case "scene":
				Application.LoadLevel(parts[1]);
				break;
			case "click":
				string[] target = parts[1].Split('.');
				Component clicked = Find(target[0]);
				MethodInfo method = clicked.GetType().GetMethod(target[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
				if (method == null)
					throw new ArgumentException("no method " + parts[1]);
				method.Invoke(clicked, method.GetParameters().Length == 0 ? null : new object[] { clicked.gameObject });
				break;
			case "type":
				string[] field = parts[1].Split('.');
				Component owner = Find(field[0]);
				UIInput input = Member(owner, field[1]) as UIInput;
				if (input == null)
					throw new ArgumentException("no UIInput " + parts[1]);
				input.value = parts.Length > 2 ? parts[2] : "";
				break;
			default:
				Console.WriteLine("Commands: click Type.method | type Type.field text | wait seconds | show | scene name | quit");
				return true;
		}
		Frame(0f);
		return true;
	}

	// One frame, then as many more as a pending scene load needs, with no game time passing.
	static void Frame(float seconds)
	{
		Engine.Step(seconds);
		while (Application.isLoadingLevel)
			Engine.Step(0f);
		foreach (KeyValuePair<string, string> label in Labels())
		{
			string before;
			if (!shownLabels.TryGetValue(label.Key, out before) || before != label.Value)
				Console.WriteLine(label.Key + ": " + label.Value);
		}
		shownLabels = Labels();
	}

	static Dictionary<string, string> Labels()
	{
		Dictionary<string, string> labels = new Dictionary<string, string>();
		foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			UIInput input = go.GetComponent<UIInput>();
			if (label != null && label.enabled)
				labels[PathOf(go.transform)] = label.text;
			else if (input != null)
				labels[PathOf(go.transform)] = input.value;
		}
		return labels;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static Component Find(string typeName)
	{
		foreach (GameObject go in Engine.AllObjects().Where(o => o.activeInHierarchy))
			foreach (Component c in go.GetComponents<Component>())
				if (c.GetType().Name == typeName || c.GetType().FullName == typeName)
					return c;
		throw new ArgumentException("no active " + typeName);
	}

	static object Member(object owner, string name)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
		FieldInfo f = owner.GetType().GetField(name, all);
		if (f != null)
			return f.GetValue(owner);
		PropertyInfo p = owner.GetType().GetProperty(name, all);
		return p == null ? null : p.GetValue(owner);
	}

	// Creates a scene's root objects and fills each null public inspector field of a widget or
	// GameObject type with a blank child named after the field. Awake runs at the next frame.
	static void BuildScene(string scene)
	{
		Console.WriteLine("scene " + scene);
		string[] roots;
		if (!Scenes.TryGetValue(scene, out roots))
		{
			Debug.LogError("Scene not in the host's table: " + scene);
			return;
		}
		foreach (string root in roots)
		{
			if (root.StartsWith("#"))
			{
				GameObject tagged = new GameObject(root.Substring(1));
				tagged.tag = root.Substring(1);
				continue;
			}
			Type type = GameAssembly.GetType(root);
			GameObject go = new GameObject(type.Name);
			Fill(go.AddComponent(type));
		}
	}

	static void Fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.GetValue(component) != null)
				continue;
			if (field.FieldType == typeof(GameObject))
			{
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(component.transform);
				field.SetValue(component, child);
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType) && !field.FieldType.IsAbstract && field.FieldType.Assembly != GameAssembly)
			{
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(component.transform);
				field.SetValue(component, child.AddComponent(field.FieldType));
			}
		}
	}
}
