using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online battle (scene multi): its start, rolling and hatching, the fight and its
/// scoring, and the rules they rest on, driven as the host drives them.</summary>
public class MultiTests
{
	/// <summary>A save with that experience and country (and the online unlock), then the host at the scene.</summary>
	static SterProgMP Start(int doswiadczenie, int kraj = 0)
	{
		MenuTests.Save("multi");
		ZapisGry.zapisGry.doswiadczenie = doswiadczenie;
		ZapisGry.zapisGry.kraj = kraj;
		ZapisGry.zapisGry.poziom = 31;
		ZapisGry.zapisGry.Zapisz();
		Host.Start("multi");
		return Ster();
	}

	static SterProgMP Ster() { return GameObject.Find("podloga").GetComponent<SterProgMP>(); }

	[Fact]
	public void StartPutsBothHensInAndShowsTheCountryPicked()
	{
		SterProgMP ster = Start(0);
		Host.Execute("pick 2");
		Host.Execute("wait 1");
		GameObject kura = GameObject.Find("kura-moja-start(Clone)");
		Assert.True(kura.GetComponent<PhotonView>().isMine);
		Assert.True(kura.GetComponent<SojuszRuchProgMP>().zaczete);
		Assert.NotNull(GameObject.Find("kura-wrog-start(Clone)"));
		Assert.True(ster.zacznijGre && ster.graczSojusz && ster.agentKury != null && ster.agentKuryWrog != null);
		// The camera follows this player's hen (at z -25), not the opponent's.
		Assert.True(GameObject.Find("obiektyw").transform.position.z < -21);
		Assert.Contains("kraj: GERMANY", Host.Show());
		Renderer flaga = kura.transform.Find("flaga").GetComponent<Renderer>();
		Assert.True(flaga.enabled);
		Assert.Same(ster.flagi[2], flaga.material.mainTexture);

		// Item 0 of the picker is no country: its name, and no flag.
		Start(0);
		Host.Execute("wait 1");
		Assert.Contains("kraj: NONE", Host.Show());
		Assert.False(GameObject.Find("kura-moja-start(Clone)").transform.Find("flaga").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void TheCountryIsKeptInTheSave()
	{
		Start(0, 3);
		Host.Execute("wait 1");
		Assert.Contains("kraj: FRANCE", Host.Show());
		Host.Start("menu");
		Host.Execute("press GrajWSieci");
		Host.Execute("pick 2");
		Host.Execute("wait 1");
		Assert.Contains("kraj: GERMANY", Host.Show());
		Host.Start("multi");
		Assert.Equal(2, ZapisGry.zapisGry.kraj);
	}

	[Fact]
	public void TheEggsWonAreCreditedWhenTheBattleEnds()
	{
		Start(0);
		ZapisGry.zapisGry.doswiadczenieOnline = 40;
		Host.Execute("wait 1");
		GameObject.Find("kura-wrog-start(Clone)").GetComponent<WrogRuchProgMP>().zmniejszZycie(100);
		Host.Execute("wait 61");
		Assert.Contains("iEggzIlosc: 55", Host.Show());
		Host.Start("menu");
		Assert.Equal(55, ZapisGry.zapisGry.doswiadczenieOnline);
	}

	[Fact]
	public void TapRollsAnEggThatHatchesTheChosenChick()
	{
		SterProgMP ster = Start(2000);
		Host.Execute("wait 1");
		Assert.Equal(3, ster.iloscJaj3);
		Host.Execute("press wybierzPisklak 3");
		Host.Execute("wait 1");
		Host.Execute("tap 0 -12");
		Assert.Equal(2, ster.iloscJaj3);
		GameObject jajo = GameObject.Find("jajoMP(Clone)");
		Assert.Equal("sojusz", jajo.tag);
		Host.Execute("wait 6");
		Assert.Null(GameObject.Find("jajoMP(Clone)"));
		SojuszRuchProgMP pisklak = GameObject.Find("pisklakMPsojusz(Clone)").GetComponent<SojuszRuchProgMP>();
		Assert.True(pisklak.ninja && pisklak.atakWPromieniu);
		Assert.True(pisklak.GetComponent<PhotonView>().isMine);
	}

	[Fact]
	public void ChicksFightAndKillsAddToTheEggsWon()
	{
		SterProgMP ster = Start(1000);
		Host.Execute("wait 1");
		Host.Execute("tap 0 -12");
		Host.Execute("wait 3.2");
		Host.Execute("tap 2 -12");
		Host.Execute("opponent 0 -8");
		Host.Execute("wait 15");
		Assert.Equal(1, ster.chicUbitychTeraz);
		Assert.Equal(5, ster.iEggzTeraz);
		Host.Execute("wait 15");
		string show = Host.Show();
		Assert.Contains("iEggzTerazText: 20", show);
		Assert.Contains("mamaUbitychTeraz=1", show);
		Assert.Contains("wrog: 0", show);
	}

	[Fact]
	public void EggsComeFromExperienceAndUnlockButtonsAndCrates()
	{
		SterProgMP ster = Start(0);
		Host.Execute("wait 1");
		Host.Execute("tap 0 -12");
		Assert.Null(GameObject.Find("jajoMP(Clone)"));
		Assert.DoesNotContain("piskle2przycisk", Host.Show());

		ster = Start(1000);
		Host.Execute("wait 1");
		Assert.Equal(new[] { 3, 5, 0 }, new[] { ster.iloscJaj1, ster.iloscJaj2, ster.iloscJaj3 });
		Assert.True(ster.piskle2przycisk.activeSelf && ster.skrzynia2.activeSelf);
		Assert.False(ster.piskle3przycisk.activeSelf || ster.skrzynia3.activeSelf);
	}

	[Fact]
	public void RollRules()
	{
		SterProgMP ster = Start(1000);
		Host.Execute("wait 1");
		// The chosen type out of eggs: the next type with eggs rolls.
		ster.iloscJaj1 = 0;
		GameObject.Find("kura-moja-start(Clone)").GetComponent<SojuszRuchProgMP>().maxJaj1 = 0;
		Host.Execute("tap 0 -12");
		Assert.Equal(4, ster.iloscJaj2);
		// Within the 3 s after a roll, and while a button plays, a tap rolls nothing.
		Host.Execute("wait 1");
		Host.Execute("tap 0 -12");
		Assert.Equal(4, ster.iloscJaj2);
		Host.Execute("wait 2.5");
		Host.Execute("press wybierzPisklak 1");
		Host.Execute("tap 0 -12");
		Assert.Equal(4, ster.iloscJaj2);
		// A tap on a unit (this player's hen), not the floor, rolls nothing.
		Host.Execute("wait 1");
		Host.Execute("tap 0 -25");
		Assert.Equal(4, ster.iloscJaj2);
		Host.Execute("wait 3.5");
		Host.Execute("tap 0 -12");
		Assert.Equal(3, ster.iloscJaj2);
	}

	[Fact]
	public void EggsStopAtTheirTargetOrAnObstacleNotAtTheirOwnSide()
	{
		Start(1000);
		Host.Execute("wait 1");
		// Toward a point past the obstacle at (15, -5): the egg hatches within 0.8 of the obstacle.
		Host.Execute("tap 18 -1");
		Vector3 p = Vector3.zero;
		for (int i = 0; i < 100 && GameObject.Find("pisklakMPsojusz(Clone)") == null; i++)
		{
			p = GameObject.Find("jajoMP(Clone)").transform.position;
			Host.Execute("wait 0.1");
		}
		Assert.InRange(Vector3.Distance(p, new Vector3(15, 1, -5)), 0.6f, 0.81f);
		// The opponent's egg rolls on past its own hen toward the point tapped.
		Host.Execute("opponent -10 5");
		Host.Execute("wait 3");
		Assert.True(GameObject.Find("jajoMP(Clone)").transform.position.z < 10);
	}

	[Fact]
	public void EachKindOfKillScoresItsOwnAndOwnLossesScoreNothing()
	{
		SterProgMP ster = Start(0);
		Host.Execute("wait 1");
		for (int typ = 1; typ <= 8; typ++) Host.Execute("opponent " + (typ * 2 - 9) + " 10 " + typ);
		Host.Execute("wait 3");
		WrogRuchProgMP[] wrogowie = Engine.SceneObjects.Select(o => o.GetComponent<WrogRuchProgMP>()).Where(w => w != null).ToArray();
		Assert.Equal(10, wrogowie.Length);
		foreach (WrogRuchProgMP w in wrogowie) w.zmniejszZycie(100);
		Host.Execute("wait 0.1");
		// Chick 5, two twins 4 each, ninja 6, spitter 7, shrieker 8, grenadier 9, fire 10, flyer 11, hen 15.
		Assert.Equal(5 + 8 + 6 + 7 + 8 + 9 + 10 + 11 + 15, ster.iEggzTeraz);
		Assert.Equal(new[] { 1, 2, 1, 1, 1, 1, 1, 1, 1 }, new[] { ster.chicUbitychTeraz, ster.blizniakUbitychTeraz, ster.ninjaUbitychTeraz,
			ster.plujekUbitychTeraz, ster.empUbitychTeraz, ster.granatUbitychTeraz, ster.ogienUbitychTeraz, ster.latajacyUbitychTeraz, ster.mamaUbitychTeraz });
		Assert.Empty(GameObject.FindGameObjectsWithTag("wrog"));

		// This player's hen dies only below zero, and its death scores for the opponent, not here.
		SojuszRuchProgMP kura = GameObject.Find("kura-moja-start(Clone)").GetComponent<SojuszRuchProgMP>();
		kura.zmniejszZycie(kura.zycie);
		Host.Execute("wait 0.1");
		Assert.NotNull(GameObject.Find("kura-moja-start(Clone)"));
		kura.zmniejszZycie(1);
		Host.Execute("wait 0.1");
		Assert.Null(GameObject.Find("kura-moja-start(Clone)"));
		Assert.NotNull(GameObject.Find("kuraSmiercMP(Clone)"));
		Assert.Equal(79, ster.iEggzTeraz);
	}

	[Fact]
	public void AMinuteWithoutFightingEndsTheBattleAfterACountdown()
	{
		Start(0);
		Host.Execute("wait 55.5");
		Assert.Contains("licznikAkcjiText: 5", Host.Show());
		// A hit starts the minute again.
		GameObject.Find("kura-wrog-start(Clone)").GetComponent<WrogRuchProgMP>().zmniejszZycie(1);
		Host.Execute("wait 0.1");
		Assert.Contains("licznikAkcjiText: \n", Host.Show().Replace("\r", ""));
		Host.Execute("wait 50");
		Assert.Equal("multi", Engine.sceneName);
		Host.Execute("wait 10.5");
		Assert.Equal("menu", Engine.sceneName);
	}
}
