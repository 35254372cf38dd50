// The start: a console program that does the engine's part. It makes the save, builds the first
// scene, runs frames and reads commands, one a line, from standard input (README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Host
{
	/// <summary>The first scene, as the shipped game starts.</summary>
	public const string Intro = "wejscie";

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : Intro);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			Console.WriteLine("> " + line);
			try { Console.Write(Execute(line)); }
			catch (Exception e) { Console.WriteLine("Error: " + Unwrap(e).Message); }
		}
	}

	/// <summary>A fresh engine: the save first, then the scene, then one frame.</summary>
	public static void Start(string scene)
	{
		Engine.Reset();
		Engine.SceneBuilder = BuildScene;
		Engine.PrefabBuilder = BuildPrefab;
		ZapisGry.zapisGry = null;
		Social.Active = new UnityEngine.SocialPlatforms.Local();
		new GameObject("ZapisGry").AddComponent<ZapisGry>();
		Engine.LoadScene(scene);
		Engine.Step();
	}

	public static Exception Unwrap(Exception e)
	{
		while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
		return e;
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Execute(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0])
		{
			case "press": Press(w[1], w.Length > 2 ? (int?)int.Parse(w[2]) : null); Engine.Step(); return "";
			case "tap": Tap(F(w[1]), F(w[2])); return "";
			case "wait": Engine.Run(F(w[1])); return "";
			case "show": return Show();
		}
		string more;
		if (Command(w, line, out more)) return more;
		throw new ArgumentException("unknown command: " + w[0]);
	}

	/// <summary>The scenes' own commands, and what they add to show.</summary>
	static IEnumerable<MethodInfo> Commands(string name)
	{
		return typeof(Host).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.GetCustomAttributes<CommandAttribute>().Any(c => c.name == name));
	}

	static bool Command(string[] words, string line, out string output)
	{
		MethodInfo m = Commands(words[0]).FirstOrDefault();
		output = m == null ? null : (string)m.Invoke(null, new object[] { words, line }) ?? "";
		return m != null;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The button that a method's click comes from (by the method's name, or its name and
	/// argument), where a script hides that button or greys it out (Button.interactable): set by the
	/// scene builders, as the scene holds its buttons' clicks.</summary>
	public static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>();

	/// <summary>What a button's click does: the public method on the first active script of the scene
	/// that has it, after the scene's scripts have started. A greyed-out or hidden button's click
	/// does nothing.</summary>
	public static void Press(string method, int? arg = null)
	{
		Engine.StartScripts();
		string name;
		GameObject button = null;
		if ((Buttons.TryGetValue(method + " " + arg, out name) || Buttons.TryGetValue(method, out name)) && (button = GameObject.Find(name)) == null)
			throw new InvalidOperationException(name + " is hidden: " + method + " is not called");
		if (button != null && button.GetComponents<UnityEngine.UI.Button>().Any(b => !b.interactable))
			throw new InvalidOperationException(name + " is greyed out: " + method + " is not called");
		foreach (GameObject go in Engine.SceneObjects.ToArray())
		{
			if (!go.activeInHierarchy) continue;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg.HasValue ? 1 : 0));
				if (m == null || !mb.enabled) continue;
				object r = m.Invoke(mb, arg.HasValue ? new object[] { arg.Value } : null);
				if (r is System.Collections.IEnumerator) mb.StartCoroutine((System.Collections.IEnumerator)r);
				return;
			}
		}
		throw new ArgumentException("no active script has " + method);
	}

	/// <summary>`signin no` (or `yes`, the default): the player refuses (or takes) the sign-in on the
	/// service's own screen, so the sign-ins that follow fail (or succeed).</summary>
	[Command("signin")]
	static string SignIn(string[] w, string line)
	{
		if (w.Length < 2 || w[1] != "yes" && w[1] != "no") throw new ArgumentException("signin yes|no");
		((UnityEngine.SocialPlatforms.LocalUser)Social.localUser).refuses = w[1] == "no";
		return "";
	}

	/// <summary>A touch on the ground at (x, 0, z): the mouse button down for one frame there.</summary>
	public static void Tap(float x, float z)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
		Input.SetMouseButton(0, true);
		Engine.Step();
		Input.SetMouseButton(0, false);
		Engine.Step();
	}

	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene: " + Engine.sceneName);
		foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy))
			foreach (Component c in go.GetComponents<Component>())
			{
				string text = c is UnityEngine.UI.Text ? ((UnityEngine.UI.Text)c).text : c is TextMesh ? ((TextMesh)c).text : null;
				if (text != null) s.AppendLine(go.name + ": " + text.Replace("\n", "\\n"));
			}
		s.AppendLine("shown: " + string.Join(", ", Engine.SceneObjects.Where(o => o.setActive == true && o.activeInHierarchy).Select(o => o.name)));
		s.AppendLine("greyed: " + string.Join(", ", Engine.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponents<UnityEngine.UI.Button>().Any(b => !b.interactable)).Select(o => o.name)));
		s.AppendLine("wrog: " + GameObject.FindGameObjectsWithTag("wrog").Length + ", sojusz: " + GameObject.FindGameObjectsWithTag("sojusz").Length);
		ZapisGry z = ZapisGry.zapisGry;
		s.AppendLine("save: " + string.Join(", ", typeof(ZapisGry).GetFields().Where(f => !f.IsStatic && !f.FieldType.IsArray && f.FieldType != typeof(string))
			.Select(f => f.Name + "=" + f.GetValue(z))));
		foreach (MethodInfo m in Commands("show")) s.Append((string)m.Invoke(null, new object[] { new[] { "show" }, "show" }));
		return s.ToString();
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class CommandAttribute : Attribute
{
	public readonly string name;
	public CommandAttribute(string name) { this.name = name; }
}
