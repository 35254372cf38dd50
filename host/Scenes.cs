// The scene and prefab builders: the scene files are not written, so each scene and prefab is built
// here in code with only what the scripts look up. No behaviour of the game is here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string name;
	public SceneAttribute(string name) { this.name = name; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PrefabAttribute : Attribute
{
	public readonly string[] names;
	public PrefabAttribute(params string[] names) { this.names = names; }
}

public static partial class Host
{
	static MethodInfo Builder<T>(Func<T, bool> fits) where T : Attribute
	{
		return typeof(Host).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.GetCustomAttributes<T>().Any(fits));
	}

	static void BuildScene(string name)
	{
		MethodInfo m = Builder<SceneAttribute>(a => a.name == name);
		Buttons.Clear();
		if (m == null) { Console.WriteLine("Scene '" + name + "' is not built yet"); return; }
		m.Invoke(null, null);
	}

	static GameObject BuildPrefab(string path)
	{
		MethodInfo m = Builder<PrefabAttribute>(a => a.names.Contains(path));
		return m == null ? null : (GameObject)m.Invoke(null, m.GetParameters().Length == 0 ? null : new object[] { path });
	}

	/// <summary>An object with its scripts: made inactive, its scripts' serialized fields filled, then
	/// turned on (which wakes the scripts). Extra public fields to fill are named in publicFields.</summary>
	public static GameObject Place(string name, Type[] scripts, Action<GameObject> setup = null, params string[] publicFields)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (Type t in scripts) go.AddComponent(t);
		if (setup != null) setup(go);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Fill(mb, go, publicFields);
		go.SetActive(true);
		go.setActive = null;
		return go;
	}

	public static GameObject Place(string name, params Type[] scripts) { return Place(name, scripts, null); }

	/// <summary>The camera, tagged MainCamera, looking down at the ground from above.</summary>
	public static GameObject PlaceCamera(params Type[] scripts)
	{
		return Place("Main Camera", new[] { typeof(Camera) }.Concat(scripts).ToArray(), go =>
		{
			go.tag = "MainCamera";
			go.transform.position = new Vector3(0, 20, -10);
			go.transform.rotation = Quaternion.Euler(60, 0, 0);
		});
	}

	/// <summary>Each serialized field that is empty gets a fresh object named after the field: the
	/// scene's object of that name where there is one, else a new one carrying the field's type. In a
	/// prefab the new objects are its children, so that copies carry their own.</summary>
	public static void Fill(MonoBehaviour mb, GameObject owner, params string[] publicFields)
	{
		foreach (FieldInfo f in Engine.AllFields(mb.GetType()))
		{
			if (f.IsStatic || !(f.IsDefined(typeof(SerializeField)) || f.IsPublic && publicFields.Contains(f.Name))) continue;
			object v = f.GetValue(mb);
			Type t = f.FieldType;
			if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType()) && (v == null || ((Array)v).Length == 0))
			{
				Array a = Array.CreateInstance(t.GetElementType(), 8);
				for (int i = 0; i < a.Length; i++) a.SetValue(Fresh(t.GetElementType(), f.Name + i, owner), i);
				f.SetValue(mb, a);
			}
			else if (typeof(UnityEngine.Object).IsAssignableFrom(t) && (UnityEngine.Object)v == null)
				f.SetValue(mb, Fresh(t, f.Name, owner));
		}
	}

	static UnityEngine.Object Fresh(Type t, string name, GameObject owner)
	{
		if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
		{
			GameObject go = owner.transform.root.gameObject.name == name ? owner : GameObject.Find(name);
			if (go == null)
			{
				go = new GameObject(name);
				if (IsPrefab(owner)) go.transform.SetParent(owner.transform, false);
			}
			if (t == typeof(GameObject)) return go;
			if (t == typeof(Transform)) return go.transform;
			return go.GetComponent(t) ?? go.AddComponent(t);
		}
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t, true);
		o.name = name;
		return o;
	}

	static bool IsPrefab(GameObject go) { return !Engine.SceneObjects.Contains(go.transform.root.gameObject); }

	/// <summary>A prefab: an object that is not in the scene, with its scripts and their fields filled.</summary>
	public static GameObject Prefab(string name, Type[] scripts, Action<GameObject> setup = null, params string[] publicFields)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) go.AddComponent(t);
		if (setup != null) setup(go);
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Fill(mb, go, publicFields);
		return go;
	}

	[Scene(Intro)]
	static void Wejscie()
	{
		PlaceCamera(typeof(proporcjeEkranu));
		Place("WejscieProg", typeof(WejscieProg));
	}

	[Scene("menu")]
	static void Menu()
	{
		PlaceCamera(typeof(proporcjeEkranu));
		GameObject panel = MenuServices();
		// The encyclopedia's button, greyed until MenuProg opens it at 17610 eggs.
		new GameObject("encyPrzyc").AddComponent<UnityEngine.UI.Button>().interactable = false;
		Buttons["OtworzEncy"] = "encyPrzyc";
		// The boards and buttons that MenuProg shows: the new game's two confirmations, continue, the cloud load.
		GameObject[] ukryte = { Obj("tablicaUsunGre", Vector3.zero, "takUsun1Przycisk", "takUsun2Przycisk"), Obj("grajDalejPrzycisk", Vector3.zero),
			Obj("cloudPrzyc", Vector3.zero), panel };
		Buttons["PierwszeTakGrajNowa"] = "takUsun1Przycisk";
		Buttons["TakGrajNowa"] = "takUsun2Przycisk";
		Buttons["GrajDalej"] = "grajDalejPrzycisk";
		Buttons["ZaladujCloud"] = "cloudPrzyc";
		Place("MenuProg", typeof(MenuProg));
		foreach (GameObject go in ukryte) Hide(go);
		Place("zoom", typeof(Zoomuj));
	}

	[Scene("encyklopedia")]
	static void Encyklopedia()
	{
		PlaceCamera(typeof(proporcjeEkranu));
		// Page 2's objects, hidden until Strona2, hold the button back to page 1.
		GameObject strona2 = Obj("Strona2obiekty", Vector3.zero, "Strona1Btn");
		Buttons["Strona1"] = "Strona1Btn";
		Buttons["Strona2"] = "Strona2Btn";
		Place("EncyProg", typeof(EncyProg));
		Hide(strona2);
	}
}
