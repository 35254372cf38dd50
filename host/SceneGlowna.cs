// The single-player wave (scene "glowna") and the prefabs its scripts load by name, built in code:
// the objects the scripts look up, the boards and buttons their fields name, and the inspector
// values (speeds, health, ranges) that the scripts read and never set. No behaviour of the game.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Host
{
	/// <summary>The ground's height: eggs roll and chicks hatch at y 1, so the floor's top is there.</summary>
	const float Ziemia = 1;

	/// <summary>Sets a script's fields by name (private serialized ones too): pairs of name and value.</summary>
	static void Set(Component c, params object[] pairs)
	{
		for (int i = 0; i < pairs.Length; i += 2)
			Engine.AllFields(c.GetType()).First(f => f.Name == (string)pairs[i]).SetValue(c, pairs[i + 1]);
	}

	/// <summary>Children of the object named after the script's fields (body parts), set into those fields.</summary>
	static void Parts(Component c, params string[] fields)
	{
		foreach (string f in fields)
		{
			GameObject part = new GameObject(f);
			part.transform.SetParent(c.transform, false);
			Set(c, f, part);
		}
	}

	/// <summary>A scene object at a place, with children of the given names.</summary>
	static GameObject Obj(string name, Vector3 at, params string[] children)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		foreach (string c in children) new GameObject(c).transform.SetParent(go.transform, false);
		return go;
	}

	/// <summary>A button whose click animation shows its hidden images over1..over7 in turn.</summary>
	static void AnimatedButton(string name)
	{
		GameObject b = Obj(name, Vector3.zero, Enumerable.Range(1, 7).Select(i => "over" + i).ToArray());
		foreach (Transform over in b.transform) over.gameObject.AddComponent<Image>().enabled = false;
		b.AddComponent<Image>();
	}

	static AudioClip[] Clips(string name, int n)
	{
		return Enumerable.Range(0, n).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	[Scene("glowna")]
	static void Glowna()
	{
		// The boards and buttons that the scripts' fields name; Fill finds them by name.
		Obj("tablicaStartowa", Vector3.zero, "zacznnijPrzycisk", "reklamaElixirPrzycisk", "loginTablica", "instrukcja", "poziomText",
			"rateNowBtn");
		GameObject.Find("zacznnijPrzycisk").AddComponent<Text>().text = "START";
		GameObject.Find("reklamaElixirPrzycisk").AddComponent<Text>();
		Obj("tablicaKoncowa", Vector3.zero, "textKoncowy", "textDoswiadczenieCale", "trofea", "nowyLepszyWynik", "leadersBtn", "fajerwerki",
			"nastepnyPoziomPrzycisk", "sklepPrzycisk");
		Buttons["RateIt"] = "rateNowBtn";
		Buttons["NieLoguj"] = Buttons["LogujSie"] = "loginTablica";
		Buttons["NastepnyPoziom"] = "nastepnyPoziomPrzycisk";
		Buttons["IdzSklep"] = "sklepPrzycisk";
		Buttons["PokazLiderow"] = "leadersBtn";
		for (int i = 1; i <= 8; i++)
		{
			AnimatedButton("piskle" + i + "Przycisk");
			Buttons["wybierzPisklak " + i] = "piskle" + i + "Przycisk";
		}
		AnimatedButton("kuraDoDomuPrzycisk");
		AnimatedButton("pisklDoKuryPrzycisk");
		AnimatedButton("zastrzykPrzycisk");
		Buttons["UzyjZastrzyk"] = "zastrzykPrzycisk";
		Buttons["KuraRuszaj"] = "kuraRuszajPrzycisk";

		Obj("dom", new Vector3(0, Ziemia, -18));
		Obj("domWrog", new Vector3(0, Ziemia, 20));
		Obj("budaZomb", new Vector3(0, Ziemia, 14));
		Obj("punktPaniki", new Vector3(0, Ziemia, -20));
		Obj("przeszkoda1", new Vector3(-12, Ziemia, 0)).tag = "przeszkoda";
		Obj("przeszkoda2", new Vector3(12, Ziemia, 0)).tag = "przeszkoda";

		GameObject kura = Place("kura-moja", new[] { typeof(SojuszRuchWalkaProgram), typeof(NavMeshAgent) }, go =>
		{
			go.tag = "sojusz";
			go.transform.position = new Vector3(0, Ziemia, -14);
			SojuszRuchWalkaProgram s = go.GetComponent<SojuszRuchWalkaProgram>();
			s.matula = true; s.zycie = 30; s.sila = 2; s.promienAtaku = 0.5f;
			s.agentDystansCzekaj = 1; s.agentDystansWalka = 0.3f;
			Set(s, "etykietaPrzeciwnika", "wrog", "szybkoscRolowaniaJaj", 0.1f);
			Parts(s, "cialo", "dziob", "ogienCentrum", "ogienZrodlo", "cialoSkora", "krzyk", "ogon", "grzebien1", "grzebien2");
			NavMeshAgent a = go.GetComponent<NavMeshAgent>();
			a.speed = 2; a.stoppingDistance = 1;
		});

		Place("podloga", new[] { typeof(SterujacyProgram), typeof(BoxCollider) }, go =>
		{
			BoxCollider b = go.GetComponent<BoxCollider>();
			b.center = new Vector3(0, Ziemia - 0.05f, 0);
			b.size = new Vector3(30, 0.1f, 100);
			SterujacyProgram s = go.GetComponent<SterujacyProgram>();
			s.punktPaniki = GameObject.Find("punktPaniki");
			Set(s, "kura", kura, "piosenki", Clips("piosenka", 10), "piosenkiOnline", Clips("piosenkaOnline", 6));
		});

		GameObject kamera = PlaceCamera(typeof(obiektProgSP));
		kamera.GetComponent<obiektProgSP>().kuraSojusz = kura.transform;

		// What the scene holds hidden until a script shows it.
		foreach (string n in new[] { "nowyLepszyWynik", "leadersBtn", "fajerwerki", "tablicaKoncowa", "tablicaPauza", "loginTablica",
			"rateNowBtn", "tablicaNowaSkrzynia", "zastrzykPrzycisk", "strzalka1", "strzalka2", "strzalka3", "strzalka4", "strzalka5",
			"strzalka6", "zastrzykObraz", "dymNieskonczony" }
			.Concat(Enumerable.Range(2, 7).SelectMany(i => new[] { "piskle" + i + "Przycisk", "skrzynia" + i, "skrzynia" + i + "obraz" })))
			GameObject.Find(n).SetActive(false);
	}

	/// <summary>The allied egg (tag sojusz) and the enemy egg (tag wrog).</summary>
	[Prefab("jajo", "jajoWrog")]
	static GameObject Jajo(string name)
	{
		bool wrog = name == "jajoWrog";
		return Prefab(name, new[] { wrog ? typeof(JajoRuchWrogProgram) : typeof(JajoRuchProgram) }, go => go.tag = wrog ? "wrog" : "sojusz");
	}

	/// <summary>The chick that an allied egg hatches.</summary>
	[Prefab("pisklak")]
	static GameObject Pisklak()
	{
		return Prefab("pisklak", new[] { typeof(SojuszRuchWalkaProgram), typeof(NavMeshAgent) }, go =>
		{
			go.tag = "sojusz";
			SojuszRuchWalkaProgram s = go.GetComponent<SojuszRuchWalkaProgram>();
			s.zycie = 8; s.sila = 1; s.promienAtaku = 0.6f;
			Set(s, "etykietaPrzeciwnika", "wrog");
			Parts(s, "cialo", "dziob", "ogienCentrum", "ogienZrodlo", "cialoSkora", "krzyk", "ogon", "grzebien1", "grzebien2");
			NavMeshAgent a = go.GetComponent<NavMeshAgent>();
			a.speed = 3; a.stoppingDistance = 0.4f;
		});
	}

	/// <summary>The zombies: the common chick, the bomb chick and the deadmama.</summary>
	[Prefab("pisklakWrog", "pisklakBomba", "kura-wrog")]
	static GameObject Wrog(string name)
	{
		return Prefab(name, new[] { typeof(WrogRuchWalkaProgram), typeof(NavMeshAgent) }, go =>
		{
			go.tag = "wrog";
			WrogRuchWalkaProgram w = go.GetComponent<WrogRuchWalkaProgram>();
			Parts(w, "cialo", "dziob", "grzebien", "rzygiCentrum", "rzygiZrodlo", "cialoSkoraWrog", "ogon", "opis");
			w.promienAtaku = 0.6f;
			Set(w, "etykietaPrzeciwnika", "sojusz", "zycie", 5f, "sila", 1f, "szybkosc", 1.5f, "szybkoscRolowaniaJaj", 0.1f,
				"agentDystansCzekaj", 1f, "agentDystansWalka", 0.3f);
			NavMeshAgent a = go.GetComponent<NavMeshAgent>();
			a.speed = 1.5f; a.stoppingDistance = 0.4f;
			if (name == "pisklakBomba")
			{
				w.zBomba = true; w.atakWPromieniu = true; w.promienAtaku = 2;
				Set(w, "sila", 3f);
			}
			if (name == "kura-wrog")
			{
				w.matula = true; w.maxJaj = 3;
				Set(w, "zycie", 15f, "sila", 2f);
			}
		});
	}

	/// <summary>The spit and grenade of spitting chicks and zombies.</summary>
	[Prefab("slina")]
	static GameObject Slina()
	{
		return Prefab("slina", new[] { typeof(samoZniszczenie) });
	}

	/// <summary>Effects that sound and go: deaths, explosions, the elixir's flash.</summary>
	[Prefab("kuraSmierc", "pisklSmierc", "kuraWrogSmierc", "pisklWrogSmierc", "zastrzykSP", "wybuchGranatu", "wybuchJadu", "wybuchJaduBomba")]
	static GameObject Efekt(string name)
	{
		if (name == "wybuchGranatu") return Prefab(name, new[] { typeof(wybuchGranatu) });
		if (name.StartsWith("wybuchJadu")) return Prefab(name, new[] { typeof(wybuchJaduProgram) }, go => Set(go.GetComponent<wybuchJaduProgram>(), "czas", 1.5f));
		return Prefab(name, new[] { typeof(zniszczSie) });
	}
}
