/*
 * Tests the shop scene reached from the menu: its counters and greyed offers as shown by
 * Host.Show, and its purchase buttons. SoomlaStore's static paid flag decides whether a press
 * completes a purchase. Unpaid presses leave the save and its file untouched, and paid ones credit
 * a field, set bezReklam and write the save. Written reads the saved XML and Line picks one "name:
 * value" line out of the shown text.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>The shop: what it shows, what it asks the store for, and what a paid purchase gives.</summary>
public class ShopTests
{
	static GameSave Written()
	{
		using (FileStream f = File.OpenRead(ZapisGry.Plik)) return (GameSave)new XmlSerializer(typeof(GameSave)).Deserialize(f);
	}

	static string Line(string show, string name)
	{
		// Lines are split on \n and have a trailing \r trimmed; the text after "name: " is
		// returned, so "greyed: " gives "". First throws if no line has that name.
		return show.Split('\n').Select(l => l.TrimEnd('\r')).First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2);
	}

	[Fact]
	public void ShopShowsTheSaveAsksTheStoreUnpaidAndGoesBack()
	{
		MenuTests.Save("menu");
		ZapisGry.zapisGry.doswiadczenie = 500;
		ZapisGry.zapisGry.chiggenzUbitych = 3;
		ZapisGry.zapisGry.doswiadczenieOnline = 40;
		Host.Execute("press OtworzSklep");
		Host.Execute("wait 1");
		string show = Host.Execute("show");
		Assert.Equal("sklep", Line(show, "scene"));
		Assert.Equal("3", Line(show, "chiggenTrofIlosc"));
		Assert.Equal("500", Line(show, "eggzWszystkie"));
		// With 500 eggs, 110 eggs are left to the next level.
		Assert.Equal("110", Line(show, "eggzDoNastepnego"));
		Assert.Equal("40", Line(show, "iEggzIlosc"));
		Assert.Equal("0", Line(show, "zastrzykIlosc"));
		Assert.Equal("", Line(show, "greyed"));

		foreach (string kup in new[] { "Kup1000eggz", "Kup5000eggz", "Kup10000eggz", "Kup6elixirs", "Kup10waves", "OtworzOnline" })
			Host.Execute("press " + kup);
		Host.Execute("wait 1");
		ZapisGry z = ZapisGry.zapisGry;
		Assert.Equal(new object[] { 500, 0, 1, false, false }, new object[] { z.doswiadczenie, z.zastrzykiIlosc, z.poziom, z.otwarteOnline, z.bezReklam });
		// Nothing was bought, so the shop never wrote a save file.
		Assert.False(File.Exists(ZapisGry.Plik));

		Host.Execute("press Wracaj");
		Assert.Equal("menu", Engine.sceneName);
	}

	[Theory]
	[InlineData("Kup1000eggz", "doswiadczenie", 1100)]
	[InlineData("Kup6elixirs", "zastrzykiIlosc", 6)]
	[InlineData("Kup10waves", "poziom", 12)]
	[InlineData("OtworzOnline", "otwarteOnline", true)]
	public void PaidPurchaseCreditsTheSaveAndWritesIt(string kup, string field, object expected)
	{
		MenuTests.Save("sklep");
		ZapisGry.zapisGry.doswiadczenie = 100;
		ZapisGry.zapisGry.poziom = 2;
		// paid is reset in finally so that it cannot carry over to later tests, which share this
		// static state and run one at a time.
		SoomlaStore.paid = true;
		try { Host.Execute("press " + kup); }
		finally { SoomlaStore.paid = false; }
		// The field is looked up by the name in the test data; for example, 100 eggs plus 1000
		// gives 1100, and level 2 plus 10 waves gives 12.
		Assert.Equal(expected, typeof(ZapisGry).GetField(field).GetValue(ZapisGry.zapisGry));
		// Every paid purchase also turns on bezReklam, both in the live save and in the file.
		Assert.True(ZapisGry.zapisGry.bezReklam);
		GameSave written = Written();
		Assert.Equal(expected, typeof(GameSave).GetField(field).GetValue(written));
		Assert.True(written.bezReklam);
	}

	/// <summary>SklepProg greys an offer out just above its threshold, and a greyed offer's click asks
	/// the store for nothing; the eggs to the next level count to the next threshold, then MAX.</summary>
	[Theory]
	[InlineData(14000, 30, 0, false, "", "410")]
	[InlineData(14001, 1, 0, false, "eggz10000Btn", "409")]
	[InlineData(19001, 1, 0, false, "eggz10000Btn eggz5000Btn", "329")]
	[InlineData(22000, 99, 0, false, "eggz10000Btn eggz5000Btn unlockOnlineBtn", "60")]
	[InlineData(22060, 1, 0, false, "eggz10000Btn eggz1000Btn eggz5000Btn", "MAX")]
	[InlineData(0, 100, 1, false, "elix6Btn skip10Btn unlockOnlineBtn", "60")]
	[InlineData(0, 1, 0, true, "unlockOnlineBtn", "60")]
	public void OffersGreyOutAboveTheirThresholds(int eggs, int poziom, int elixirs, bool online, string greyed, string next)
	{
		MenuTests.Save("menu");
		ZapisGry z = ZapisGry.zapisGry;
		z.doswiadczenie = eggs; z.poziom = poziom; z.zastrzykiIlosc = elixirs; z.otwarteOnline = online;
		Host.Execute("press OtworzSklep");
		Host.Execute("wait 1");
		string show = Host.Execute("show");
		// The greyed line is comma-separated; its names are sorted ordinally and joined by spaces,
		// so they match the expected text in any order.
		Assert.Equal(greyed, string.Join(" ", Line(show, "greyed").Split(new[] { ", " }, System.StringSplitOptions.RemoveEmptyEntries).OrderBy(n => n, System.StringComparer.Ordinal)));
		Assert.Equal(next, Line(show, "eggzDoNastepnego"));
		SoomlaStore.paid = true;
		try
		{
			// Host.Buttons maps press names to button names; each greyed offer's press must throw
			// even while paid is true.
			foreach (string kup in Host.Buttons.Where(b => greyed.Split(' ').Contains(b.Value)).Select(b => b.Key))
				Assert.Throws<System.InvalidOperationException>(() => Host.Execute("press " + kup));
		}
		finally { SoomlaStore.paid = false; }
		// bezReklam stays false, which shows that no greyed press completed a purchase.
		Assert.False(z.bezReklam);
	}
}
