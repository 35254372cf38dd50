using UnityEngine;
using System.IO;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Reflection;
using System.Xml.Serialization;
using System.Collections.Generic;
using Soomla.Store;
using Soomla.Store.Sklep;

/// <summary>
/// The save: one instance, made before the first scene and kept across scene loads. Awake loads
/// the GameSave file from Application.persistentDataPath; Zapisz writes it back. The fields that
/// GameSave does not hold (niePytajOcloud, reklamaBylaWSesji, tenPoziomDosw) last for the session.
/// </summary>
public class ZapisGry : MonoBehaviour {

	public static ZapisGry zapisGry;

	public int doswiadczenie, punktyWNieskonczonym, doswiadczenieOnline, poziom = 1;
	public string imieOnline, nazwaPokoju;
	public int kraj;
	public bool soundOn = true, musicOn = true;
	public bool skrzynia2pokazana, skrzynia3pokazana, skrzynia4pokazana, skrzynia5pokazana,
	skrzynia6pokazana, skrzynia7pokazana, skrzynia8pokazana;
	public int przegranePoKolei, zastrzykiIlosc;
	public int chiggenzUbitych, deadboomzUbitych, spitterUbitych, vomitterUbitych, boomspitUbitych,
	infectoidUbitych, bombaUbitych, deadmamazUbitych;
	public int fejsBylPoziom;
	public bool bezReklam, widok2, otwarteOnline;
	public bool[] poziomGrany = new bool[102];

	public bool niePytajOcloud, reklamaBylaWSesji;
	public int tenPoziomDosw;

	public static string Plik { get { return Path.Combine (Application.persistentDataPath, "GameSave.xml"); } }

	private void Awake()
	{
		if (zapisGry != null && zapisGry != this)
		{
			Destroy (gameObject);
			return;
		}
		zapisGry = this;
		DontDestroyOnLoad (gameObject);
		Wczytaj ();
		// The shop's catalogue is registered once, with the save. The handler is static, so a save
		// made again in the same run doesn't subscribe it twice.
		SoomlaStore.Initialize (new JalvizoAssets ());
		StoreEvents.OnMarketPurchase -= Kupiono;
		StoreEvents.OnMarketPurchase += Kupiono;
	}

	/// <summary>
	/// Credits a paid purchase: the eggs, elixirs, waves or the online unlock it stands for. Any
	/// purchase also turns the ads off. Then the save is written.
	/// </summary>
	private static void Kupiono(PurchasableVirtualItem towar, string payload, Dictionary<string, string> dodatki)
	{
		switch (towar.ItemId)
		{
		case JalvizoAssets.EGGZ_1000_ID:
			zapisGry.doswiadczenie += 1000;
			break;
		case JalvizoAssets.EGGZ_5000_ID:
			zapisGry.doswiadczenie += 5000;
			break;
		case JalvizoAssets.EGGZ_10000_ID:
			zapisGry.doswiadczenie += 10000;
			break;
		case JalvizoAssets.ELIXIRS_6_ID:
			zapisGry.zastrzykiIlosc += 6;
			break;
		case JalvizoAssets.SKIP_10_WAVES_ID:
			zapisGry.poziom += 10;
			break;
		case JalvizoAssets.UNLOCKING_ONLINE_ID:
			zapisGry.otwarteOnline = true;
			break;
		}
		zapisGry.bezReklam = true;
		zapisGry.Zapisz ();
	}

	/// <summary>
	/// No file means a fresh game: the fields keep their starting values.
	/// </summary>
	public void Wczytaj()
	{
		if (!File.Exists (Plik))
		{
			return;
		}
		using (FileStream plik = File.OpenRead (Plik))
		{
			Wpisz ((GameSave)new XmlSerializer (typeof(GameSave)).Deserialize (plik));
		}
	}

	/// <summary>
	/// Writes the save, and its cloud copy too while a user is signed in.
	/// </summary>
	public void Zapisz()
	{
		MemoryStream dane = new MemoryStream ();
		new XmlSerializer (typeof(GameSave)).Serialize (dane, Zrob ());
		File.WriteAllBytes (Plik, dane.ToArray ());
		if (Social.localUser.authenticated)
		{
			ISavedGameClient chmura = PlayGamesPlatform.Instance.SavedGame;
			chmura.OpenWithAutomaticConflictResolution ("GameSave", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime,
			(status, plik) => {
				if (status == SavedGameRequestStatus.Success)
				{
					chmura.CommitUpdate (plik, new SavedGameMetadataUpdate.Builder ().Build (), dane.ToArray (), (s, p) => {});
				}
			});
		}
	}

	/// <summary>
	/// Replaces the save with its cloud copy, if there is one, and writes it.
	/// </summary>
	public void WpiszCloud()
	{
		ISavedGameClient chmura = PlayGamesPlatform.Instance.SavedGame;
		chmura.OpenWithAutomaticConflictResolution ("GameSave", DataSource.ReadNetworkOnly, ConflictResolutionStrategy.UseLongestPlaytime,
		(status, plik) => {
			if (status != SavedGameRequestStatus.Success)
			{
				return;
			}
			chmura.ReadBinaryData (plik, (s, dane) => {
				if (s == SavedGameRequestStatus.Success && dane.Length > 0)
				{
					Wpisz ((GameSave)new XmlSerializer (typeof(GameSave)).Deserialize (new MemoryStream (dane)));
					Zapisz ();
				}
			});
		});
	}

	/// <summary>
	/// GameSave's fields and the save's share their names.
	/// </summary>
	private GameSave Zrob()
	{
		GameSave zapis = new GameSave ();
		foreach (FieldInfo pole in typeof(GameSave).GetFields ())
		{
			pole.SetValue (zapis, typeof(ZapisGry).GetField (pole.Name).GetValue (this));
		}
		return zapis;
	}

	private void Wpisz(GameSave zapis)
	{
		foreach (FieldInfo pole in typeof(GameSave).GetFields ())
		{
			typeof(ZapisGry).GetField (pole.Name).SetValue (this, pole.GetValue (zapis));
		}
	}
}
