/*
 * Drives the single-player wave scene (glowna) through host commands (tap, wait, press, signin)
 * and checks the scene objects, the save and the text board that Host.Show returns. Each test
 * first calls Fala, which writes a fresh save and starts the scene. Only after that do the lookup
 * helpers find anything, because they search the scene loaded last. Tests share one scene and one
 * clock, so the assembly runs them one at a time. Output captures what the host prints for ads,
 * links and leaderboards.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>The single-player wave (scene glowna): its start, eggs, chicks, fight, orders and end.</summary>
public class WaveTests
{
	/// <summary>A fresh save at that wave and experience (and what more sets), then the wave's scene.</summary>
	static void Fala(int poziom, int doswiadczenie = 0, Action<ZapisGry> more = null)
	{
		// The fields are set after this call, so the values passed in replace whatever the base
		// save held.
		MenuTests.Save("glowna");
		ZapisGry.zapisGry.poziom = poziom;
		ZapisGry.zapisGry.doswiadczenie = doswiadczenie;
		// This runs after poziom and doswiadczenie are set, so it can override them too, and
		// before Zapisz, so its changes are saved before the scene starts.
		if (more != null) more(ZapisGry.zapisGry);
		ZapisGry.zapisGry.Zapisz();
		Host.Start("glowna");
	}

	/// <summary>A scene object by name, shown or hidden.</summary>
	static GameObject Obj(string name) { return Engine.SceneObjects.First(o => o.name == name); }
	/// <summary>
	/// These are looked up again on every read, so after Fala or Host.Start reloads the scene they
	/// find the new objects rather than stale ones.
	/// </summary>
	static SterujacyProgram Ster { get { return Obj("podloga").GetComponent<SterujacyProgram>(); } }
	static SojuszRuchWalkaProgram Kura { get { return Obj("kura-moja").GetComponent<SojuszRuchWalkaProgram>(); } }
	/// <summary>
	/// Only zombies with the wrog tag are counted, so killed zombies drop out of this list.
	/// </summary>
	static GameObject[] Zombie { get { return GameObject.FindGameObjectsWithTag("wrog"); } }

	/// <summary>
	/// Commands are split on newlines, so "press NastepnyPoziom\nwait 0.1" runs two commands in
	/// order.
	/// </summary>
	static string Output(string commands)
	{
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// The finally block restores the console even if a command throws, so later tests still
		// print normally.
		try { foreach (string c in commands.Split('\n')) Host.Execute(c); }
		finally { Console.SetOut(was); }
		return w.ToString();
	}

	[Fact]
	public void StartShowsTheWavesTipNumberAndMusicAndTheButtonStartsIt()
	{
		Fala(3);
		string board = Host.Show();
		Assert.Contains("poziomText: 3", board);
		Assert.Contains("instrukcja: You can send your Hen Mama back", board);
		AudioSource muzyka = Obj("obiektyw").GetComponent<AudioSource>();
		Assert.True(muzyka.isPlaying);
		// The music for wave 3 is one of piosenka0 to piosenka5, so the test checks the pattern
		// rather than a single name.
		Assert.Matches("^piosenka[0-5]$", muzyka.clip.name);
		Host.Execute("press Zacznij");
		Assert.False(Obj("tablicaStartowa").activeSelf);
		Assert.True(Ster.zacznijGre && Kura.zaczete);

		Fala(1);
		// Wave 1 always plays piosenka4.
		Assert.Equal("piosenka4", Obj("obiektyw").GetComponent<AudioSource>().clip.name);
		// Wave 101 is the endless wave: the wave number shows as X, and the saved best score
		// appears on the board.
		Fala(101, 0, z => z.punktyWNieskonczonym = 40);
		board = Host.Show();
		Assert.Contains("poziomText: X", board);
		Assert.Contains("bestScoreEndless: BEST: 40", board);
		Assert.StartsWith("piosenkaOnline", Obj("obiektyw").GetComponent<AudioSource>().clip.name);

		// A new game from the menu reaches the wave, and Zacznij starts it there as well.
		MenuTests.Save("menu");
		Host.Execute("press GrajNowa");
		Host.Execute("press Zacznij");
		Assert.True(Ster.zacznijGre);
	}

	[Fact]
	public void FullScreenAdFromWave25OnceASessionAndNotAfterAPurchase()
	{
		Fala(25);
		// Loading wave 25 sets the flag. Winning and pressing NastepnyPoziom then shows no second
		// ad in the same session.
		Assert.True(ZapisGry.zapisGry.reklamaBylaWSesji);
		Host.Execute("press Zacznij");
		KillZombies();
		Host.Execute("wait 4");
		Assert.DoesNotContain("Ad shown", Output("press NastepnyPoziom\nwait 0.1"));
		Fala(24);
		Assert.False(ZapisGry.zapisGry.reklamaBylaWSesji);
		// Even at wave 30, a save with bezReklam set leaves the ad flag unset.
		Fala(30, 0, z => z.bezReklam = true);
		Assert.False(ZapisGry.zapisGry.reklamaBylaWSesji);
	}

	[Fact]
	public void TapRollsAnEggThatHatchesTheChosenChick()
	{
		Fala(5, 1410);
		// A tap before Zacznij lays nothing, so the hen is the only object tagged sojusz.
		Host.Execute("tap 0 0");
		Host.Execute("wait 1");
		Assert.Single(GameObject.FindGameObjectsWithTag("sojusz"));
		Host.Execute("press Zacznij");
		Host.Execute("press wybierzPisklak 3");
		Host.Execute("wait 1.1");
		Host.Execute("tap 0 0");
		// At 1410 experience the allowance is one type-3 egg, so one roll uses it up. The board
		// then counts the hen plus the egg.
		Assert.Equal(0, Ster.iloscJaj3);
		Assert.Contains("sojusz: 2", Host.Show());
		Host.Execute("wait 6");
		// After 6 s the egg has hatched, and the one sojusz object that is not the hen is the
		// chosen ninja chick.
		SojuszRuchWalkaProgram piskle = GameObject.FindGameObjectsWithTag("sojusz").Select(o => o.GetComponent<SojuszRuchWalkaProgram>()).Single(s => !s.matula);
		Assert.True(piskle.ninja && piskle.atakWPromieniu);
	}

	[Fact]
	public void EggAllowanceFollowsExperience()
	{
		Fala(5, 1000);
		Assert.Equal(new[] { 3, 5, 0, 0, 0, 0, 0, 0 }, new[] { Kura.maxJaj1, Kura.maxJaj2, Kura.maxJaj3, Kura.maxJaj4, Kura.maxJaj5, Kura.maxJaj6, Kura.maxJaj7, Kura.maxJaj8 });
		// The egg count text is read after a short wait, once the interface has updated.
		Host.Execute("wait 0.2");
		Assert.Equal("5", Obj("iloscJaj2text").GetComponent<Text>().text);
		Assert.True(Obj("piskle2Przycisk").activeSelf);
		Assert.False(Obj("piskle3Przycisk").activeSelf);
		Assert.Contains("infoSkrzynia: The Chemical Factory", Host.Show());
		// At 22060 experience every kind from 2 to 8 is unlocked, along with the elixir button.
		Fala(5, 22060);
		Assert.Equal(new[] { 3, 6, 6, 6, 6, 6, 6, 6 }, new[] { Kura.maxJaj1, Kura.maxJaj2, Kura.maxJaj3, Kura.maxJaj4, Kura.maxJaj5, Kura.maxJaj6, Kura.maxJaj7, Kura.maxJaj8 });
		Assert.True(Obj("zastrzykPrzycisk").activeSelf && Obj("piskle8Przycisk").activeSelf);
	}

	[Fact]
	public void ChicksAndZombiesFightAndKillsCount()
	{
		Fala(3, 220);
		Host.Execute("press Zacznij");
		// Three taps one second apart hatch three chicks. They kill all three zombies of wave 3,
		// and at 5 eggs a kill that gives +15.
		foreach (string x in new[] { "0", "1", "-1" }) { Host.Execute("tap " + x + " 2"); Host.Execute("wait 1"); }
		Host.Execute("wait 20");
		Assert.Equal(3, Ster.chiggenzUbitychTeraz);
		Assert.Equal(15, ZapisGry.zapisGry.tenPoziomDosw);
		Assert.Contains("eggzTeraz: +15", Host.Show());
		Assert.Empty(Zombie);
	}

	[Fact]
	public void EggStopsAtTheFirstZombieAndTheChickChasesTheNearest()
	{
		Fala(3, 60);
		Host.Execute("press Zacznij");
		Host.Execute("tap 0 20");
		Host.Execute("wait 1");
		// One second after Zacznij, the first zombie is already walking.
		Assert.True(Zombie[0].transform.FindChild("cialo").GetComponent<Animator>().GetBool("idz"));
		Host.Execute("wait 6");
		Transform piskle = GameObject.FindGameObjectsWithTag("sojusz").Single(o => o.name == "pisklak(Clone)").transform;
		// The egg tapped toward z 20 stops at the first zombie in its path, so the chick hatches
		// short of z 12.
		Assert.True(piskle.position.z < 12);
		GameObject najblizszy = Zombie.OrderBy(z => Vector3.Distance(z.transform.position, piskle.position)).First();
		Assert.True(Vector3.Distance(piskle.position, najblizszy.transform.position) < 1.5f);
		Host.Execute("wait 0.2");
		// A moment later, the chick's navigation target is the nearest zombie.
		Assert.True(Vector3.Distance(najblizszy.transform.position, piskle.GetComponent<NavMeshAgent>().destination) < 0.1f);

		// An egg still rolling when the last zombie falls rolls on and hatches its chick.
		Fala(3, 120);
		Host.Execute("press Zacznij");
		Host.Execute("tap 0 0");
		Host.Execute("wait 0.5");
		// The egg is still rolling when the last zombie dies, and it still hatches.
		KillZombies();
		Host.Execute("wait 6");
		Assert.Single(GameObject.FindGameObjectsWithTag("sojusz"), o => o.name == "pisklak(Clone)");
	}

	[Fact]
	public void HitsBelowZeroKillAndTheHensBarFollowsHerLife()
	{
		Fala(3, 220);
		Host.Execute("press Zacznij");
		WrogRuchWalkaProgram zombie = Zombie[0].GetComponent<WrogRuchWalkaProgram>();
		// A zombie starting at 5 life survives a hit of 5 (life 0). The extra 0.5 takes it below
		// zero, and only then does it die and count.
		zombie.zmniejszZycie(5);
		Host.Execute("wait 0.1");
		Assert.Equal(3, Zombie.Length);
		zombie.zmniejszZycie(0.5f);
		Host.Execute("wait 0.1");
		Assert.Equal(2, Zombie.Length);
		Assert.Equal(1, Ster.chiggenzUbitychTeraz);
		Assert.Equal(5, ZapisGry.zapisGry.tenPoziomDosw);

		// The hen starts at 30 life. A hit of 25 leaves 5, so her bar scales to 5/30 (about 0.167)
		// and turns red.
		Kura.zmniejszZycie(25);
		Host.Execute("wait 0.2");
		GameObject linia = Obj("zycieKuryLinia");
		Assert.Equal(5f / 30, linia.transform.localScale.x, 3);
		Assert.Equal(Color.red, linia.GetComponent<Image>().color);
		// A chick that hatched after another egg was laid still runs to the panic point when
		// the hen dies while that egg rolls.
		Host.Execute("tap 0 -10");
		Host.Execute("wait 1.1");
		Host.Execute("tap 0 10");
		Host.Execute("wait 3");
		Kura.zmniejszZycie(6);
		Host.Execute("wait 0.2");
		// With the hen dead, the bar is empty and agentKury is cleared. The chick follows the
		// panic point in her place.
		Assert.Equal(0, linia.transform.localScale.x);
		Assert.True(Ster.agentKury == null);
		SojuszRuchWalkaProgram piskle = GameObject.FindGameObjectsWithTag("sojusz").Single(o => o.name == "pisklak(Clone)").GetComponent<SojuszRuchWalkaProgram>();
		Assert.True(piskle.pisklakiDoKury);
		Assert.Same(Ster.punktPaniki, piskle.kura);
	}

	[Fact]
	public void OrdersSendTheHenHomeAndTheChicksBackForThreeSeconds()
	{
		Fala(3);
		Host.Execute("press Zacznij");
		Host.Execute("press KuraDoDomu");
		NavMeshAgent agent = Kura.GetComponent<NavMeshAgent>();
		Assert.True(Kura.biegDoDomu);
		// Sending the hen home switches her stopping distance to the fight value. It returns to
		// the wait value once the order ends.
		Assert.Equal(Kura.agentDystansWalka, agent.stoppingDistance);
		Host.Execute("press PisklakiDoKury");
		Host.Execute("wait 0.2");
		Assert.Equal(Color.grey, Obj("kuraDoDomuPrzycisk").GetComponent<Image>().color);
		Assert.Equal(Color.grey, Obj("pisklDoKuryPrzycisk").GetComponent<Image>().color);
		// While the chicks' order runs, exactly one of the button's child images is enabled.
		Assert.Single(Obj("pisklDoKuryPrzycisk").GetComponentsInChildren<Image>().Skip(1), i => i.enabled);
		// After 4 s, past the three-second order, both buttons are white again.
		Host.Execute("wait 4");
		Assert.False(Kura.biegDoDomu);
		Assert.Equal(Kura.agentDystansCzekaj, agent.stoppingDistance);
		Assert.Equal(Color.white, Obj("kuraDoDomuPrzycisk").GetComponent<Image>().color);
		Assert.Equal(Color.white, Obj("pisklDoKuryPrzycisk").GetComponent<Image>().color);

		// The button's animation flag clears within a second.
		Host.Execute("press GrajPisklPrzycisk");
		Assert.True(Ster.pisklPrzyciskAniGra);
		Host.Execute("wait 1");
		Assert.False(Ster.pisklPrzyciskAniGra);
	}

	[Fact]
	public void PauseStopsTimeLetsTheScreenSleepAfterAMinuteAndResumes()
	{
		Fala(3);
		Host.Execute("press Zacznij");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// Pausing sets the time scale to 0 and blocks egg rolling.
		Host.Execute("press Pauzuj");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Kura.moznaToczycJajo);
		Assert.Contains("tablicaPauza", Host.Show());
		// The screen is kept awake for the first 59 s of the pause and allowed to sleep after 61
		// s, even though the time scale is 0.
		Host.Execute("wait 59");
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Host.Execute("wait 2");
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Host.Execute("press Pauzuj");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.DoesNotContain("tablicaPauza", Host.Show());
	}

	[Fact]
	public void CameraMovesOnlyOnceTheWaveHasStarted()
	{
		Fala(3);
		Host.Execute("wait 1");
		Transform kamera = Camera.main.transform;
		obiektProgSP prog = kamera.GetComponent<obiektProgSP>();
		// Before the wave starts, DoGoryKam only sets centruj and does not move the camera.
		Host.Execute("press DoGoryKam");
		Assert.True(prog.centruj);
		Host.Execute("press Zacznij");
		float z = kamera.position.z;
		Host.Execute("press DoGoryKam");
		Assert.False(prog.centruj);
		Assert.True(kamera.position.z > z);
		Host.Execute("press NaDolKam");
		// Two presses down put the camera below where it started. It then stays put for a second
		// instead of drifting back.
		Host.Execute("press NaDolKam");
		float dol = kamera.position.z;
		Assert.True(dol < z);
		Host.Execute("wait 1");
		Assert.Equal(dol, kamera.position.z);
		Host.Execute("press Centruj");
		Host.Execute("wait 2");
		// Centruj brings the camera closer to the hen than where it was left.
		Assert.True(Math.Abs(kamera.position.z - Kura.transform.position.z) < Math.Abs(dol - Kura.transform.position.z));
	}

	[Fact]
	public void BoardButtonsSignInOrDeclineAndRate()
	{
		Fala(20);
		// Starts the menu with sign-in declined and presses GrajDalej. The login board must then
		// be showing.
		void Refused()
		{
			Host.Start("menu");
			Host.Execute("signin no");
			Host.Execute("press GrajDalej");
			Host.Execute("wait 0.5");
			Assert.True(Obj("loginTablica").activeSelf);
		}
		Refused();
		Host.Execute("press LogujSie");
		Assert.True(Obj("loginTablica").activeSelf);
		Host.Execute("signin yes");
		// A sign-in that succeeds hides the board, signs the user in and turns the start button
		// green.
		Host.Execute("press LogujSie");
		Assert.False(Obj("loginTablica").activeSelf);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(Color.green, Obj("zacznnijPrzycisk").GetComponent<Image>().color);
		Refused();
		// NieLoguj stores niePytajOcloud, hides the board and turns the start button yellow.
		Host.Execute("press NieLoguj");
		Assert.True(ZapisGry.zapisGry.niePytajOcloud);
		Assert.False(Obj("loginTablica").activeSelf);
		Assert.Equal(Color.yellow, Obj("zacznnijPrzycisk").GetComponent<Image>().color);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Output("press RateIt"));
	}

	/// <summary>Kills every zombie of the scene by the game's own hit.</summary>
	static void KillZombies() { foreach (GameObject z in Zombie) z.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(100); }

	[Fact]
	public void WinEndsTheWaveIntoTheSaveAndReportsTheMedal()
	{
		// Two earlier losses are stored so the test can check that a win resets the count to 0.
		Fala(4, 100, z => z.przegranePoKolei = 2);
		Host.Execute("press Zacznij");
		KillZombies();
		Host.Execute("wait 1.5");
		// The end board is not up 1.5 s after the last kill, but it is by 3 s.
		Assert.DoesNotContain("textKoncowy", Host.Show());
		Host.Execute("wait 1.5");
		string board = Host.Show();
		Assert.Contains("textKoncowy: WAVE 4 CLEARED!", board);
		Assert.Contains("eggzTeraz: +15", board);
		Assert.Contains("trofea: 3", board);
		Assert.Contains("fajerwerki", board);
		Assert.Equal(100.0, ((Local)Social.Active).achievements["ACHIEVEMENT_ID_4"]);

		Host.Start("glowna");
		ZapisGry z2 = ZapisGry.zapisGry;
		Assert.Equal(5, z2.poziom);
		// Reloading reads the save: wave 5, and experience 100 + 15 = 115 from the three kills.
		Assert.Equal(115, z2.doswiadczenie);
		Assert.Equal(3, z2.chiggenzUbitych);
		Assert.True(z2.poziomGrany[4]);
		Assert.Equal(0, z2.przegranePoKolei);
	}

	[Fact]
	public void LossCountsInARowAndTheThirdGivesAnElixirAtTheNextStart()
	{
		// With two stored losses, this loss is the third in a row (2 → 3), and the wave number
		// stays at 7.
		Fala(7, 0, z => z.przegranePoKolei = 2);
		Host.Execute("press Zacznij");
		Kura.zmniejszZycie(100);
		Host.Execute("wait 3");
		Assert.Contains("textKoncowy: WAVE 7 LOST!", Host.Show());
		Assert.Equal(7, ZapisGry.zapisGry.poziom);
		Assert.Equal(3, ZapisGry.zapisGry.przegranePoKolei);

		Host.Execute("press NastepnyPoziom");
		Host.Execute("wait 0.1");
		// The next start turns the third loss into one elixir, resets the loss count and announces
		// the elixir.
		Assert.Equal(1, ZapisGry.zapisGry.zastrzykiIlosc);
		Assert.Equal(0, ZapisGry.zapisGry.przegranePoKolei);
		Assert.Equal(1, Ster.iloscZastrzyk);
		Host.Execute("wait 1");
		Assert.Contains("infoSkrzynia: You found an ELIXIR!", Host.Show());
	}

	[Fact]
	public void NextLoadsTheSavedWaveAndTheShopOpens()
	{
		Fala(4);
		Host.Execute("press Zacznij");
		KillZombies();
		Host.Execute("wait 3");
		Host.Execute("press NastepnyPoziom");
		Host.Execute("wait 0.1");
		Assert.Equal("glowna", Engine.sceneName);
		Assert.Contains("poziomText: 5", Host.Show());
		Host.Execute("press Zacznij");
		KillZombies();
		Host.Execute("wait 4");
		Host.Execute("press IdzSklep");
		Assert.Equal("sklep", Engine.sceneName);
	}

	/// <summary>Each zombie's kind, as its flags and the kill count read them.</summary>
	static string Rodzaje()
	{
		// A zombie with several flags is named by the first flag that matches in this order. The
		// names are sorted so that spawn order does not matter.
		return string.Join(",", Zombie.Select(o => o.GetComponent<WrogRuchWalkaProgram>()).Select(w => w.smiercWybuch ? "deadboom" : w.plujekZomb ? "spitter"
			: w.rzygacz ? "vomitter" : w.granatZomb ? "boomspit" : w.infekcja ? "infectoid" : w.zBomba ? "bomba" : w.matula ? "deadmama" : "chiggen").OrderBy(r => r));
	}

	[Fact]
	public void TheWavesGroupGrowsWithItsNumberAndBringsTheKindsItsTipsIntroduce()
	{
		Fala(1);
		// No zombies appear before Zacznij, even after 5 s.
		Host.Execute("wait 5");
		Assert.Empty(Zombie);
		Host.Execute("press Zacznij");
		Assert.Equal("chiggen,chiggen,chiggen", Rodzaje());
		Fala(5);
		Host.Execute("press Zacznij");
		Assert.Equal("chiggen,deadboom,deadboom", Rodzaje());
		Fala(19);
		Host.Execute("press Zacznij");
		Assert.Equal("chiggen,deadboom,deadmama,spitter,vomitter", Rodzaje());
		Fala(37);
		Host.Execute("press Zacznij");
		// Wave 37 brings seven kinds, one of each except chiggen.
		Assert.Equal("bomba,boomspit,deadboom,deadmama,infectoid,spitter,vomitter", Rodzaje());
		Zombie.Select(o => o.GetComponent<WrogRuchWalkaProgram>()).First(w => w.zBomba).zmniejszZycie(100);
		// Killing the bomb zombie counts at once, without a wait, and adds 11 eggs.
		Assert.Equal(1, Ster.bombaUbitychTeraz);
		Assert.Equal(11, ZapisGry.zapisGry.tenPoziomDosw);
	}

	[Fact]
	public void EndlessWaveSendsANewGroupEachTimeOneIsGoneAndEndsWithTheChicks()
	{
		Fala(101, 0, z => z.punktyWNieskonczonym = 1);
		Assert.True(Obj("dymNieskonczony").activeSelf);
		Host.Execute("press Zacznij");
		int grupa = Zombie.Length;
		KillZombies();
		Host.Execute("wait 3");
		// In the endless wave, a new group of the same size replaces a destroyed one within 3 s,
		// and the wave does not end.
		Assert.Equal(grupa, Zombie.Length);
		Assert.DoesNotContain("textKoncowy", Host.Show());
		int wynik = ZapisGry.zapisGry.tenPoziomDosw;
		Kura.zmniejszZycie(100);
		Host.Execute("wait 3");
		string board = Host.Show();
		// The hen's death ends the endless wave. The score is the eggs earned; it beats the stored
		// best of 1, so it is saved and flagged as new, and poziom stays 101.
		Assert.Contains("textKoncowy: SCORE: " + wynik, board);
		Assert.Contains("bestScoreEndless: BEST: " + wynik, board);
		Assert.Contains("nowyLepszyWynik", board);
		Assert.Equal(wynik, ZapisGry.zapisGry.punktyWNieskonczonym);
		Assert.Equal(101, ZapisGry.zapisGry.poziom);
		Assert.Contains("Leaderboard UI: LEADERBOARD_ID", Output("press PokazLiderow"));

		// A stored best of 1000 is not beaten by 0, so it is kept and nothing is flagged.
		Fala(101, 0, z => z.punktyWNieskonczonym = 1000);
		Host.Execute("press Zacznij");
		Kura.zmniejszZycie(100);
		Host.Execute("wait 3");
		board = Host.Show();
		Assert.Contains("textKoncowy: SCORE: 0", board);
		Assert.DoesNotContain("nowyLepszyWynik", board);
		Assert.Equal(1000, ZapisGry.zapisGry.punktyWNieskonczonym);
	}

	[Fact]
	public void ElixirHatchesThreeChicksOrHealsTheHenInTheRedAndNoneLeftDoesNothing()
	{
		Fala(3, 22060, z => z.zastrzykiIlosc = 2);
		Host.Execute("press Zacznij");
		Host.Execute("press UzyjZastrzyk");
		// With the hen at full life, an elixir hatches three eggs. The count leaves out the hen
		// and can reach 6 when twins hatch in pairs.
		int piskleta = GameObject.FindGameObjectsWithTag("sojusz").Length - 1;
		Assert.InRange(piskleta, 3, 6); // a twin egg hatches its pair
		Host.Execute("wait 0.2");
		Assert.Contains("iloscZastrzykText: 1", Host.Show());
		// The used elixir is saved: after a reload, 1 is left.
		Host.Start("glowna");
		Assert.Equal(1, ZapisGry.zapisGry.zastrzykiIlosc);

		Host.Execute("press Zacznij");
		Kura.zmniejszZycie(25);
		Host.Execute("wait 0.2");
		Host.Execute("press UzyjZastrzyk");
		// With the hen in the red at 5 life, the elixir heals her to 30 and hatches no chicks.
		Assert.Equal(30, Kura.zycie);
		Assert.Single(GameObject.FindGameObjectsWithTag("sojusz"));
		Host.Execute("wait 1");
		Kura.zmniejszZycie(25);
		Host.Execute("wait 0.2");
		Host.Execute("press UzyjZastrzyk");
		// With no elixirs left, the press leaves the hen at 5.
		Assert.Equal(5, Kura.zycie);
		Assert.Equal(0, ZapisGry.zapisGry.zastrzykiIlosc);
	}

	[Fact]
	public void AttackOrderSendsTheHenToFightAndHomeBringsHerBack()
	{
		Fala(3);
		Host.Execute("press Zacznij");
		Host.Execute("wait 2");
		// At the start, the hen waits at about z -14.
		Assert.Equal(-14, Kura.transform.position.z, 1);
		Host.Execute("press KuraRuszaj");
		Host.Execute("wait 3");
		float z = Kura.transform.position.z;
		Assert.True(z > -9);
		Host.Execute("press KuraDoDomu");
		Host.Execute("wait 6");
		Assert.True(Kura.transform.position.z < z - 5);
		Assert.Equal(GameObject.Find("dom").transform.position, Kura.GetComponent<NavMeshAgent>().destination);

		Host.Execute("press KuraRuszaj");
		// Once ordered to attack, the hen and her fight clear all three zombies of wave 3 within
		// 20 s.
		Host.Execute("wait 20");
		Assert.Equal(3, Ster.chiggenzUbitychTeraz);
	}

	[Fact]
	public void WaveGoesOnWhenTheEmptySideFillsAgainWithinTheRecount()
	{
		Fala(7);
		Host.Execute("press Zacznij");
		KillZombies();
		Host.Execute("wait 1");
		// A zombie chick placed a second after the last kill refills the zombie side before the
		// recount, so the wave goes on.
		UnityEngine.Object.Instantiate(Resources.Load("pisklakWrog"), new Vector3(0, 1, 15), Quaternion.identity);
		Host.Execute("wait 3");
		Assert.DoesNotContain("textKoncowy", Host.Show());
		Assert.Equal(7, ZapisGry.zapisGry.poziom);
		KillZombies();
		Host.Execute("wait 3");
		// Once the new zombie is also killed, the wave ends as cleared.
		Assert.Contains("textKoncowy: WAVE 7 CLEARED!", Host.Show());
	}
}
