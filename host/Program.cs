/*
 * The host: does the engine's part for the game's scripts over the engine stand-in. It makes the
 * data folder, registers the eight scenes (Scenes.cs), loads scene 0 and reads typed commands, one a
 * line, until quit, the end of the input or Application.Quit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "data", Console.Out);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && Run(line)) { }
		PlayerPrefs.Save();
	}

	public static void Start(string datafolder, TextWriter output)
	{
		Directory.CreateDirectory(datafolder);
		Engine.output = output;
		Engine.Reset(Path.GetFullPath(datafolder));
		Scenes.Register();
		Engine.Load(0);
	}

	/// <summary>Runs one command and prints what it did; false once the game should end.</summary>
	public static bool Run(string line)
	{
		string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return true;
		try
		{
			switch (a[0])
			{
				case "quit":
					return false;
				case "frames":
					Engine.Frames(int.Parse(a[1]));
					Say("frames " + a[1]);
					break;
				case "call":
					Call(a[1], a[2], a.Skip(3).ToArray());
					break;
				case "click":
					Button button = Named<Button>(a[1], a.Length > 2 ? int.Parse(a[2]) : 0);
					if (!button.enabled || !button.interactable) throw new InvalidOperationException("button " + a[1] + " is disabled");
					button.onClick.Invoke();
					Say("clicked " + a[1]);
					break;
				case "toggle":
					Named<Toggle>(a[1], 0).isOn = a[2] == "on";
					Say("toggle " + a[1] + " " + a[2]);
					break;
				case "canvas":
					Named<Canvas>(a[1], 0).enabled = a[2] == "on";
					Say("canvas " + a[1] + " " + a[2]);
					break;
				case "down":
				case "up":
					GameObject target = Named<Transform>(a[1], 0).gameObject;
					PointerEventData data = new PointerEventData(EventSystem.current);
					foreach (Component c in target.GetComponents<Component>())
					{
						if (a[0] == "down" && c is IPointerDownHandler d) d.OnPointerDown(data);
						if (a[0] == "up" && c is IPointerUpHandler u) u.OnPointerUp(data);
					}
					Say(a[0] + " " + a[1]);
					break;
				case "tap":
					Engine.mouse = true;
					Engine.Frame();
					Engine.mouse = false;
					Engine.Frame();
					Say("tap");
					break;
				case "drag":
					Drag(float.Parse(a[1]), float.Parse(a[2]));
					Say("drag " + a[1] + " " + a[2]);
					break;
				case "key":
					Engine.key = a[1];
					Engine.Frame();
					Engine.key = "";
					Say("key " + a[1]);
					break;
				case "network":
					Application.internetReachability = a[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					Say("network " + a[1]);
					break;
				case "show":
					Show();
					break;
				default:
					Say("error: unknown command " + a[0]);
					break;
			}
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Say("error: " + e.GetType().Name + ": " + e.Message);
		}
		return !Engine.quit;
	}

	static void Say(string s) { Engine.output.WriteLine(s); }

	/// <summary>The n-th active object of that name that has a component of type T.</summary>
	static T Named<T>(string name, int n)
	{
		List<T> found = Engine.Active().Where(g => g.name == name && g.GetComponent<T>() != null).Select(g => g.GetComponent<T>()).ToList();
		if (n >= found.Count) throw new ArgumentException("no active " + typeof(T).Name + " named " + name + (n > 0 ? " #" + n : ""));
		return found[n];
	}

	/// <summary>What a wired button does: a public method of the first active component of that type.</summary>
	static void Call(string type, string method, string[] args)
	{
		Component target = Engine.Active().SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);
		if (target == null) throw new ArgumentException("no active " + type);
		MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		if (m == null) throw new ArgumentException(type + " has no public " + method + " taking " + args.Length);
		object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		m.Invoke(target, values);
		Say("called " + type + "." + method + (args.Length > 0 ? " " + string.Join(" ", args) : ""));
	}

	/// <summary>The button held while the pointer moves from x1 to x2 over ten frames, then released.</summary>
	static void Drag(float x1, float x2)
	{
		Engine.mouse = true;
		for (int i = 0; i <= 10; i++)
		{
			Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10f, Screen.height / 2f, 0f);
			Engine.Frame();
		}
		Engine.mouse = false;
		Engine.Frame();
	}

	static void Show()
	{
		Say("scene " + Engine.scene + " " + Engine.SceneName(Engine.scene));
		foreach (GameObject g in Engine.Active())
		{
			foreach (Canvas c in g.GetComponents<Component>().OfType<Canvas>()) Say("canvas " + g.name + " " + (c.enabled ? "on" : "off"));
			foreach (Text t in g.GetComponents<Component>().OfType<Text>()) if (t.enabled && t.text != "") Say("text " + g.name + ": " + t.text.Replace("\n", " / "));
		}
	}
}
