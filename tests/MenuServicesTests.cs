/*
 * Drives the menu's free-elixir panel, cloud save, leaderboards and store link through the host's
 * text commands. Each test starts from a new save folder through MenuTests.Save, presses buttons
 * by name and moves the clock with "wait". It then checks the live ZapisGry.zapisGry fields, the
 * XML file at ZapisGry.Plik, or the button labels and clickability read from scene objects.
 * Printed captures console output, so a test can check what a service reported, such as an ad
 * shown or a URL opened.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's services: free elixirs by an ad and by a post, the cloud save, leaderboards and links.</summary>
public class MenuServicesTests
{
	/// <summary>
	/// Runs each newline-separated command in order and returns everything written to the console
	/// meanwhile.
	/// </summary>
	static string Printed(string commands)
	{
		TextWriter was = Console.Out;
		StringWriter s = new StringWriter();
		Console.SetOut(s);
		// Console.Out is put back in finally, so a press that throws does not leave later output
		// going into this discarded writer.
		try { foreach (string c in commands.Split('\n')) Host.Execute(c); }
		finally { Console.SetOut(was); }
		return s.ToString();
	}

	/// <summary>
	/// Reads the Text component on the object named button + ".Text", for example
	/// "reklamaElixirPrzycisk.Text".
	/// </summary>
	static string Label(string button) { return GameObject.Find(button + ".Text").GetComponent<Text>().text; }
	static bool Clickable(string button) { return GameObject.Find(button).GetComponent<Button>().interactable; }

	static GameSave Written()
	{
		// Reads the file rather than the live save, so an assertion on it proves the value was
		// written and not only held in memory.
		using (FileStream f = File.OpenRead(ZapisGry.Plik)) return (GameSave)new XmlSerializer(typeof(GameSave)).Deserialize(f);
	}

	[Fact]
	public void AnAdGivesAnElixirUpToSix()
	{
		MenuTests.Save("menu");
		ZapisGry.zapisGry.zastrzykiIlosc = 5;
		Host.Execute("press DarmoweZastrzyki");
		// The wait gives the panel's scripts time to fill in the labels before they are read.
		Host.Execute("wait 0.5");
		Assert.Equal("WATCH AN AD: 1 ELIX.", Label("reklamaElixirPrzycisk"));
		Assert.True(Clickable("reklamaElixirPrzycisk"));

		Assert.Contains("Ad shown: rewardedVideoZone", Printed("press PokazReklameNagroda"));
		Assert.Equal(6, ZapisGry.zapisGry.zastrzykiIlosc);
		Assert.True(ZapisGry.zapisGry.reklamaBylaWSesji);
		Assert.Equal(6, Written().zastrzykiIlosc);
		Assert.Equal("YOU HAVE MAX OF 6 EL.", Label("reklamaElixirPrzycisk"));
		// At the cap of 6 the press is refused with an exception, and the count below stays at 6.
		Assert.Throws<InvalidOperationException>(() => Host.Execute("press PokazReklameNagroda"));
		Assert.Equal(6, ZapisGry.zapisGry.zastrzykiIlosc);
	}

	/// <summary>The panel's buttons can't be clicked while it is closed: the cap of 6 holds.</summary>
	[Fact]
	public void NoElixirWhileThePanelIsClosed()
	{
		MenuTests.Save("menu");
		ZapisGry.zapisGry.zastrzykiIlosc = 6;
		// Before DarmoweZastrzyki opens the panel, the ad button is hidden, and the host's refusal
		// message says so.
		Assert.Contains("is hidden", Assert.Throws<InvalidOperationException>(() => Host.Execute("press PokazReklameNagroda")).Message);
		Host.Execute("press DarmoweZastrzyki");
		Host.Execute("press WracajDoStart");
		Assert.Throws<InvalidOperationException>(() => Host.Execute("press PokazReklameNagroda"));
		Assert.Equal(6, ZapisGry.zapisGry.zastrzykiIlosc);
	}

	[Fact]
	public void APostGivesTwoElixirsThenWaitsFiveWaves()
	{
		MenuTests.Save("menu");
		ZapisGry.zapisGry.poziom = 10;
		Host.Execute("press DarmoweZastrzyki");
		Host.Execute("wait 0.5");
		Assert.Equal("FACEBOOK POST: 2 EL.", Label("fejsElixirPrzycisk"));

		Assert.Contains("OpenURL: http://www.facebook.com/dialog/feed?app_id=", Printed("press WyslijNaFejsa"));
		// The two elixirs arrive between 1.8 s and 2.1 s after the post: still 0 after 1.8 s, and
		// 2 after another 0.3 s.
		Host.Execute("wait 1.8");
		Assert.Equal(0, ZapisGry.zapisGry.zastrzykiIlosc);
		Host.Execute("wait 0.3");
		Assert.Equal(2, ZapisGry.zapisGry.zastrzykiIlosc);
		// The post records the level it was made at, 10 here; the post is offered again only from
		// level 15.
		Assert.Equal(10, ZapisGry.zapisGry.fejsBylPoziom);
		Assert.Equal(2, Written().zastrzykiIlosc);

		Host.Execute("wait 0.5");
		Assert.Equal("POSTED RECENTLY", Label("fejsElixirPrzycisk"));
		Assert.Throws<InvalidOperationException>(() => Host.Execute("press WyslijNaFejsa"));
		ZapisGry.zapisGry.poziom = 15;
		Host.Execute("wait 0.5");
		Assert.Equal("FACEBOOK POST: 2 EL.", Label("fejsElixirPrzycisk"));
		Assert.True(Clickable("fejsElixirPrzycisk"));
	}

	/// <summary>At 6 elixirs the post is not offered, also while the level is below the last post's
	/// (a new game stores 200).</summary>
	[Fact]
	public void AtSixElixirsNoPostIsOffered()
	{
		MenuTests.Save("menu");
		ZapisGry.zapisGry.zastrzykiIlosc = 6;
		// 200 is what a new game writes, which is above the level here; the label still shows the
		// cap and not "POSTED RECENTLY".
		ZapisGry.zapisGry.fejsBylPoziom = 200;
		Host.Execute("press DarmoweZastrzyki");
		Host.Execute("wait 0.5");
		Assert.Equal("YOU HAVE MAX OF 6 EL.", Label("fejsElixirPrzycisk"));
		Assert.False(Clickable("fejsElixirPrzycisk"));
	}

	[Fact]
	public void CloudButtonShowsOnceSignedInAndTheNoticeCloses()
	{
		MenuTests.Save("menu");
		Assert.NotNull(GameObject.Find("cloudSaveInfoTablica"));
		Assert.False(Social.localUser.authenticated);
		Host.Execute("press IdzCloudSave");
		// Pressing IdzCloudSave signs the local user in, and the cloud button then appears.
		Assert.True(Social.localUser.authenticated);
		Assert.NotNull(GameObject.Find("cloudPrzyc"));
		Host.Execute("press ZamknijCloudSaveInfo");
		Assert.Null(GameObject.Find("cloudSaveInfoTablica"));
	}

	/// <summary>A save written while signed in comes back through WpiszCloud after the local save
	/// changed while signed out; the load signs in first and writes the save.</summary>
	[Fact]
	public void CloudCopyComesBackOverTheLocalSave()
	{
		MenuTests.Save("menu");
		Host.Execute("press IdzCloudSave");
		ZapisGry.zapisGry.poziom = 7;
		// Level 7 is saved while signed in and level 3 after signing out; loading from the cloud
		// brings back 7, so the second write did not replace the cloud copy.
		ZapisGry.zapisGry.Zapisz();
		PlayGamesPlatform.Instance.SignOut();
		ZapisGry.zapisGry.poziom = 3;
		ZapisGry.zapisGry.Zapisz();
		Assert.Equal(3, Written().poziom);

		Host.Execute("press ZaladujCloud");
		Assert.Equal(7, ZapisGry.zapisGry.poziom);
		Assert.Equal(7, Written().poziom);
		Assert.NotNull(GameObject.Find("cloud1Przyc"));
		Host.Execute("wait 1");
		// After a second the menu's continue label shows the loaded level.
		Assert.Contains("continueText: CONTINUE: 7", Host.Execute("show"));
	}

	[Fact]
	public void LeaderboardsSignInAndOpen()
	{
		MenuTests.Save("menu");
		// The leaderboard press signs in on its own from a signed-out start.
		Assert.Contains("Leaderboard UI", Printed("press PokazLiderow"));
		Assert.True(Social.localUser.authenticated);
	}

	[Fact]
	public void LinkOpensItsAddress()
	{
		MenuTests.Save("menu");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Printed("press GrajWPajaka"));
	}
}
