/*
 * Drives the intro, the main menu, the options, the online gate, the encyclopedia and the save's
 * life through the host. Save points the data and cloud paths at a new temporary folder through
 * environment variables and starts a scene. The other test classes call it too, so every test
 * begins with no save file. Progress edits the live save, writes it and restarts the host, so the
 * scene reads that progress from disk. Most checks match "name: value" lines in the text that
 * Host.Show returns.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start, the intro, the menu and the encyclopedia, driven as the host drives them.</summary>
public class MenuTests
{
	/// <summary>Starts the host at the scene with a fresh save folder (and cloud folder); returns the folder.</summary>
	public static string Save(string scene)
	{
		// An "N" GUID gives a folder of its own on each call, so no test sees another test's save.
		string dir = Path.Combine(Path.GetTempPath(), "gametests", System.Guid.NewGuid().ToString("N"));
		// Both variables are set before Host.Start; the save file then appears as GameSave.xml
		// inside this folder.
		System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
		System.Environment.SetEnvironmentVariable("GAME_CLOUD_PATH", Path.Combine(dir, "cloud"));
		Host.Start(scene);
		return dir;
	}

	/// <summary>Writes a save with progress, then starts the host again so that it loads it.</summary>
	static void Progress(string scene, int poziom, int doswiadczenie)
	{
		ZapisGry.zapisGry.poziom = poziom;
		ZapisGry.zapisGry.doswiadczenie = doswiadczenie;
		// The kill count is fixed at 7 so that the menu board can be checked for
		// "chiggenTrofIlosc: 7".
		ZapisGry.zapisGry.chiggenzUbitych = 7;
		ZapisGry.zapisGry.Zapisz();
		Host.Start(scene);
	}

	[Fact]
	public void IntroEndsInTheMenuOnItsOwnOrOnSkip()
	{
		Save(Host.Intro);
		// The intro is still running at 40 s and has passed to the menu by 50 s.
		Host.Execute("wait 40");
		Assert.Equal(Host.Intro, Engine.sceneName);
		Host.Execute("wait 10");
		Assert.Equal("menu", Engine.sceneName);
		Host.Start(Host.Intro);
		Host.Execute("press Skip");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Fact]
	public void MenuBoardShowsTheSave()
	{
		Save("menu");
		Host.Execute("wait 1");
		string fresh = Host.Show();
		// A fresh save shows 60 eggs to the next level and the cloud-save notice, and no continue
		// label.
		Assert.Contains("eggzDoNastepnego: 60", fresh);
		Assert.Contains("shown: cloudSaveInfoTablica", fresh);
		Assert.DoesNotContain("CONTINUE", fresh);

		Progress("menu", 5, 100);
		Host.Execute("wait 1");
		string board = Host.Show();
		Assert.Contains("continueText: CONTINUE: 5", board);
		Assert.Contains("eggzWszystkie: 100", board);
		Assert.Contains("chiggenTrofIlosc: 7", board);
		Assert.DoesNotContain("cloudSaveInfoTablica", board);

		// Past level 100 the continue label reads ENDLESS instead of a wave number.
		Progress("menu", 101, 100);
		Host.Execute("wait 1");
		Assert.Contains("continueText: ENDLESS", Host.Show());
	}

	[Fact]
	public void NewGameStartsAtOnceOnAFreshSaveAndAfterTwoConfirmationsOtherwise()
	{
		Save("menu");
		Host.Execute("press GrajNowa");
		Assert.Equal("glowna", Engine.sceneName);

		// The new game above left the host in glowna, so the menu is started again before the
		// progress is written.
		Host.Start("menu");
		Progress("menu", 12, 500);
		Host.Execute("press GrajNowa");
		Assert.Equal("menu", Engine.sceneName);
		Host.Execute("press PierwszeTakGrajNowa");
		Host.Execute("wait 1.1");
		Assert.Contains("takUsun2Przycisk", Host.Show());
		Host.Execute("press TakGrajNowa");
		Assert.Equal("glowna", Engine.sceneName);
		// The restart reloads from the file, so these values prove that the reset was written:
		// level 1, no eggs, no kills, and 200 for the last post's level.
		Host.Start("menu");
		Assert.Equal(1, ZapisGry.zapisGry.poziom);
		Assert.Equal(0, ZapisGry.zapisGry.doswiadczenie);
		Assert.Equal(0, ZapisGry.zapisGry.chiggenzUbitych);
		Assert.Equal(200, ZapisGry.zapisGry.fejsBylPoziom);
	}

	/// <summary>A press on a button that the scripts hide does nothing until they show it.</summary>
	[Fact]
	public void HiddenButtonsRefuseTheirPressUntilShownAndContinueGoesToTheWave()
	{
		Save("menu");
		// On a fresh save the continue button is hidden.
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press GrajDalej"));
		Progress("menu", 12, 500);
		Host.Execute("press GrajNowa");
		Host.Execute("press PierwszeTakGrajNowa");
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press TakGrajNowa"));
		Assert.Equal(12, ZapisGry.zapisGry.poziom);
		Host.Execute("press GrajDalej");
		Assert.Equal("glowna", Engine.sceneName);
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press RateIt"));
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press wybierzPisklak 5"));
		Host.Start("encyklopedia");
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press Strona1"));
	}

	[Fact]
	public void OptionsTurnTheirSwitchesAndAreWritten()
	{
		Save("menu");
		Host.Execute("press IdzOpcje");
		// Each press toggles its switch; music and sound start on, so one press turns each off,
		// and the press at 277 turns music back on.
		Host.Execute("press wlaczMuzyke");
		Host.Execute("press wlaczDzwiek");
		Host.Execute("press wlaczWidok2");
		Host.Execute("press CreditsOn");
		Assert.Contains("creditsPanel", Host.Show());
		Host.Execute("press CreditsOff");
		Host.Execute("press WracajDoStart");
		Assert.Contains("shown: tablicaMenu", Host.Show());

		Host.Start("menu");
		Assert.False(ZapisGry.zapisGry.musicOn);
		Assert.False(ZapisGry.zapisGry.soundOn);
		Assert.True(ZapisGry.zapisGry.widok2);
		Host.Execute("press wlaczMuzyke");
		Host.Start("menu");
		Assert.True(ZapisGry.zapisGry.musicOn);
	}

	[Fact]
	public void OnlineOpensAfterWave30OrWithTheUnlock()
	{
		Save("menu");
		// Below 30 waves the press shows FINISH 30 WAVES and leaves the scene at menu.
		Host.Execute("press GrajWSieci");
		Assert.Contains("tekstSiec: FINISH 30 WAVES", Host.Show());
		ZapisGry.zapisGry.otwarteOnline = true;
		Host.Execute("press GrajWSieci");
		Assert.Equal("multi", Engine.sceneName);
		Progress("menu", 31, 0);
		Host.Execute("press GrajWSieci");
		Assert.Equal("multi", Engine.sceneName);
	}

	[Fact]
	public void EncyclopediaTurnsItsPagesAndGoesBack()
	{
		Save("menu");
		// The encyclopedia button opens at 17610 eggs: with 17609 it is hidden and the press
		// throws.
		Progress("menu", 5, 17609);
		Host.Execute("wait 1");
		Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press OtworzEncy"));
		Assert.Equal("menu", Engine.sceneName);
		Progress("menu", 5, 17610);
		Host.Execute("wait 1");
		Host.Execute("press OtworzEncy");
		Assert.Equal("encyklopedia", Engine.sceneName);
		Host.Execute("press Strona2");
		Assert.Contains("Strona2obiekty", Host.Show());
		Host.Execute("press Strona1");
		// Going back to page 1 shows the page 2 button again and hides the page 2 objects.
		Assert.Contains("Strona2Btn", Host.Show());
		Assert.DoesNotContain("Strona2obiekty", Host.Show());
		Host.Execute("press IdzMenu");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Fact]
	public void SaveStartsFreshLoadsWhatWasWrittenAndKeepsOneInstance()
	{
		string dir = Save("menu");
		ZapisGry z = ZapisGry.zapisGry;
		Assert.Equal(1, z.poziom);
		Assert.True(z.soundOn && z.musicOn);
		Assert.Equal(102, z.poziomGrany.Length);
		// No file exists until the first Zapisz.
		Assert.False(File.Exists(ZapisGry.Plik));

		z.zastrzykiIlosc = 4; z.poziomGrany[3] = true; z.niePytajOcloud = true; z.tenPoziomDosw = 9;
		z.Zapisz();
		// The file's root element is MonsterCollection.
		Assert.Contains("<MonsterCollection", File.ReadAllText(Path.Combine(dir, "GameSave.xml")));
		Host.Start("menu");
		Assert.NotSame(z, ZapisGry.zapisGry);
		Assert.Equal(4, ZapisGry.zapisGry.zastrzykiIlosc);
		Assert.True(ZapisGry.zapisGry.poziomGrany[3]);
		// niePytajOcloud and tenPoziomDosw come back false and 0 after the reload, although they
		// were set before the write.
		Assert.False(ZapisGry.zapisGry.niePytajOcloud);
		Assert.Equal(0, ZapisGry.zapisGry.tenPoziomDosw);

		ZapisGry first = ZapisGry.zapisGry;
		// A second ZapisGry is added; after the next scene change the first instance is still
		// current, and only one object holding ZapisGry is left.
		new GameObject("ZapisGry").AddComponent<ZapisGry>();
		Host.Execute("press OtworzSklep");
		Assert.Same(first, ZapisGry.zapisGry);
		Assert.Single(Engine.SceneObjects, o => o.GetComponent<ZapisGry>() != null);
	}
}
