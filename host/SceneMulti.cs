// The online battle's scene ("multi") and its network prefabs, built in code with what the scripts
// look up; and the host's commands for what the player and the other client do there.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>The countries of the picker; index 0 is none (no flag).</summary>
	public static readonly string[] Kraje = { "NONE", "POLAND", "GERMANY", "FRANCE", "SPAIN", "ITALY", "UK", "USA" };

	static readonly string[] PrefabyMP = { "kura-moja-start", "kura-wrog-start", "pisklakMPsojusz", "pisklakMPwrog", "jajoMP", "slinaMP",
		"wybuchGranatuMP", "pisklakSmiercMP", "kuraSmiercMP", "krzykMP", "ogienZrodloMP" };

	/// <summary>The field: the floor (its top, where eggs roll, at y = 1) with the controller, homes, obstacles, the cameras of both
	/// players, and the opponent's hen, an object of the room that this client (the master) runs
	/// and the other player steers through RPCs.</summary>
	[Scene("multi")]
	static void Multi()
	{
		// The prefabs first: a prefab's parts are named after its fields, as the units' are in the scene.
		foreach (string prefab in PrefabyMP) Resources.Load(prefab);
		Place("dom", new Type[0], go => go.transform.position = new Vector3(0, 1, -25));
		Place("domWrog", new Type[0], go => go.transform.position = new Vector3(0, 1, 15));
		foreach (float x in new[] { -15f, 15f })
			Place("przeszkoda", new Type[0], go => { go.tag = "przeszkoda"; go.transform.position = new Vector3(x, 1, -5); });

		// The picker's countries are the scene's own, there before its scripts wake.
		new GameObject("comboBox").AddComponent<StyledComboBox>().AddItems(Kraje);
		string[] pola = typeof(SterProgMP).GetFields().Where(f => f.FieldType == typeof(GameObject) || f.FieldType == typeof(Text)
			|| f.FieldType == typeof(Texture[]) || f.FieldType == typeof(StyledComboBox)).Select(f => f.Name).ToArray();
		GameObject podloga = Place("podloga", new[] { typeof(SterProgMP), typeof(BoxCollider) },
			go => go.GetComponent<BoxCollider>().size = new Vector3(60, 2, 140), pola);
		SterProgMP ster = podloga.GetComponent<SterProgMP>();
		foreach (FieldInfo f in typeof(SterProgMP).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name != "piskle1przycisk"))
			Hide((GameObject)f.GetValue(ster));
		for (int i = 1; i <= 8; i++) Buttons["wybierzPisklak " + i] = "piskle" + i + "przycisk";

		UnityEngine.Object.Instantiate(Resources.Load("kura-wrog-start"), new Vector3(0, 1, 15), Quaternion.Euler(0, 180, 0));

		// Each player's camera hangs under a rig that scrolls along z: this player's is the main one.
		Kamera("obiektyw", typeof(ObiektywProgram), new Vector3(0.3f, 41.6f, -20), 0).tag = "MainCamera";
		Kamera("obiektywWrog", typeof(obiektWrogProgMP), new Vector3(-0.4f, 41.6f, 15), 180);
	}

	static GameObject Kamera(string rig, Type skrypt, Vector3 miejsce, float obrot)
	{
		GameObject go = Place(rig, new[] { skrypt }, g => { g.transform.position = miejsce; g.transform.rotation = Quaternion.Euler(0, obrot, 0); });
		GameObject kamera = new GameObject(rig + "Kamera", typeof(Camera));
		kamera.transform.SetParent(go.transform, false);
		kamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
		return kamera;
	}

	/// <summary>What the scene holds switched off until a script shows it.</summary>
	static void Hide(GameObject go)
	{
		go.SetActive(false);
		go.setActive = null;
	}

	/// <summary>A hen or chick of either side, with the inspector's values: health, strength,
	/// reach, the enemies' tag, the egg speed; its decor parts hidden, its flag off.</summary>
	static GameObject Jednostka(string name, Type skrypt, bool matula)
	{
		bool sojusz = skrypt == typeof(SojuszRuchProgMP);
		GameObject go = Prefab(name, new[] { skrypt, typeof(PhotonView), typeof(NavMeshAgent), typeof(CapsuleCollider), typeof(SphereCollider) }, g =>
		{
			g.tag = sojusz ? "sojusz" : "wrog";
			Set(g, skrypt, "etykietaPrzeciwnika", sojusz ? "wrog" : "sojusz");
			Set(g, skrypt, "szybkoscRolowaniaJaj", 0.1f);
			Set(g, skrypt, "matula", matula);
			Set(g, skrypt, "zycie", matula ? 10f : 5f);
			Set(g, skrypt, "sila", matula ? 2f : 1f);
			Set(g, skrypt, "promienAtaku", 0.5f);
			Set(g, skrypt, "agentDystansCzekaj", 1f);
			Set(g, skrypt, "agentDystansWalka", 0.5f);
		}, "kraj");
		foreach (string czesc in new[] { "ogon", "ogienZrodlo", "grzebien1", "grzebien2" }) Hide(go.transform.Find(czesc).gameObject);
		go.transform.Find("flaga").GetComponent<Renderer>().enabled = false;
		return go;
	}

	static void Set(GameObject go, Type skrypt, string pole, object v)
	{
		skrypt.GetField(pole, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(go.GetComponent(skrypt), v);
	}

	[Prefab("kura-moja-start")] static GameObject KuraMoja() { return Jednostka("kura-moja-start", typeof(SojuszRuchProgMP), true); }
	[Prefab("kura-wrog-start")] static GameObject KuraWrog() { return Jednostka("kura-wrog-start", typeof(WrogRuchProgMP), true); }
	[Prefab("pisklakMPsojusz")] static GameObject PisklakSojusz() { return Jednostka("pisklakMPsojusz", typeof(SojuszRuchProgMP), false); }
	[Prefab("pisklakMPwrog")] static GameObject PisklakWrog() { return Jednostka("pisklakMPwrog", typeof(WrogRuchProgMP), false); }

	[Prefab("jajoMP")] static GameObject JajoMP() { return Prefab("jajoMP", new[] { typeof(jajoRuchMP), typeof(PhotonView), typeof(SphereCollider) }); }
	[Prefab("slinaMP")] static GameObject SlinaMP() { return Prefab("slinaMP", new[] { typeof(SamoZniszczenieMP), typeof(PhotonView) }); }
	[Prefab("wybuchGranatuMP")] static GameObject WybuchGranatuMP() { return Prefab("wybuchGranatuMP", new[] { typeof(wybuchGranatuMP), typeof(PhotonView) }); }

	/// <summary>Effects that sound once and go: deaths, the shriek, the flame.</summary>
	[Prefab("pisklakSmiercMP", "kuraSmiercMP", "krzykMP", "ogienZrodloMP")]
	static GameObject EfektMP(string name) { return Prefab(name, new[] { typeof(ZniszczSieMP), typeof(PhotonView) }); }

	/// <summary>`pick N`: the player chooses item N of the scene's country picker.</summary>
	[Command("pick")]
	static string Pick(string[] w, string line)
	{
		UnityEngine.Object.FindObjectOfType<StyledComboBox>().SelectedIndex = int.Parse(w[1]);
		return "";
	}

	/// <summary>`opponent X Z [TYPE]`: the other player taps the ground at (X, 0, Z): its client sends
	/// the roll of an egg (of TYPE, 1 by default) to the opponent's hen, which this client runs.</summary>
	[Command("opponent")]
	static string Opponent(string[] w, string line)
	{
		GameObject kura = GameObject.Find("kura-wrog-start(Clone)");
		if (kura == null) throw new ArgumentException("the opponent's hen is not here");
		kura.GetComponent<PhotonView>().Receive("ToczJajoWrog_RPC", new Vector3(F(w[1]), 1, F(w[2])), w.Length > 3 ? int.Parse(w[3]) : 1);
		Engine.Step();
		return "";
	}

	/// <summary>The running battle's figures: each active script's public int fields named *Teraz
	/// (the eggs won and the kill counts).</summary>
	[Command("show")]
	static string ShowTeraz(string[] w, string line)
	{
		StringBuilder s = new StringBuilder();
		foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy).ToArray())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				FieldInfo[] teraz = mb.GetType().GetFields().Where(f => f.FieldType == typeof(int) && f.Name.EndsWith("Teraz")).ToArray();
				if (teraz.Length > 0) s.AppendLine(mb.GetType().Name + ": " + string.Join(", ", teraz.Select(f => f.Name + "=" + f.GetValue(mb))));
			}
		return s.ToString();
	}
}
