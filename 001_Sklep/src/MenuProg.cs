/*
 * Drives the main menu scene: button handlers read and change the shared save object
 * ZapisGry.zapisGry, persist it with Zapisz, and load other scenes by name. Start begins a
 * half-second loop that copies kill counts, experience, elixirs and level from the save into the
 * menu labels. Start also begins a 120-second timer that hands screen sleep back to the system,
 * and most handlers stop and restart that timer so it counts from the last interaction. The
 * free-elixir panel runs two 0.2-second polling coroutines that share the doneTesting flag and end
 * once the panel is hidden. Starting a new game over existing progress takes two confirm presses,
 * and the second button appears a second after the first.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MenuProg : MonoBehaviour
{
   
   


	/// <summary>
	/// Both constants are joined with escaped query parameters in WyslijNaFejsa to form the feed
	/// dialog address that is opened in the browser.
	/// </summary>
	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
	private const string FACEBOOK_URL    = "http://www.facebook.com/dialog/feed";

	/// <summary>
	/// Each of the eight TrofIlosc objects carries a TextMesh that WyswietlDane fills with the
	/// matching kill counter from the save.
	/// </summary>
	[SerializeField]
	private GameObject chiggenTrofIlosc;
	[SerializeField]
	private GameObject deadboomTrofIlosc;
	[SerializeField]
	private GameObject spitterTrofIlosc;
	[SerializeField]
	private GameObject vomitterTrofIlosc;
	[SerializeField]
	private GameObject boomspitTrofIlosc;
	[SerializeField]
	private GameObject infectoidTrofIlosc;
	[SerializeField]
	private GameObject bombaTrofIlosc;
	[SerializeField]
	private GameObject deadmamaTrofIlosc;

	/// <summary>
	/// Total experience is written to both this TextMesh and its shadow copy, so the two show the
	/// same number; eggzDoNastepnego shows the remainder to the next threshold, or MAX.
	/// </summary>
	[SerializeField]
	private GameObject eggzWszystkie;
	[SerializeField]
	private GameObject eggzWszystkieCien;
	[SerializeField]
	private GameObject eggzDoNastepnego;
	
	[SerializeField]
	private GameObject grajDalejPrzycisk;
	[SerializeField]
	private GameObject nowaGraPrzycisk;
	[SerializeField]
	private GameObject grajWSieciPrzycisk;
	[SerializeField]
	private GameObject opcjePrzycisk;
	[SerializeField]
	private GameObject kupujPrzycisk;
	[SerializeField]
	private GameObject darmoweJajaPrzycisk;

	
	[SerializeField]
	private GameObject tablicaMenu;
	/// <summary>
	/// Confirmation panel for wiping progress; the handlers below keep only one of the two yes
	/// buttons active at a time.
	/// </summary>
	[SerializeField]
	private GameObject tablicaUsunGre;
	[SerializeField]
	private GameObject takUsun1Przycisk;
	[SerializeField]
	private GameObject takUsun2Przycisk;
	
	[SerializeField]
	private GameObject muzykaPrzycisk;
	[SerializeField]
	private GameObject dzwiekPrzycisk;
	[SerializeField]
	private GameObject tablicaOpcje;
	
	[SerializeField]
	private Text tekstSiec;
	[SerializeField]
	private GameObject creditsPanel;
	[SerializeField]
	private Text iEggzIlosc;

	[SerializeField]
	private Text zastrzykIlosc;
	
	[SerializeField]
	private GameObject tablicaDarmoweZastrz;
	[SerializeField]
	private GameObject reklamaElixirPrzycisk;
	[SerializeField]
	private GameObject fejsElixirPrzycisk;
	/// <summary>
	/// Its position and rotation are where the elixir effect prefab is spawned after a reward.
	/// </summary>
	[SerializeField]
	private GameObject zastrzykPrzycFx;
	[SerializeField]
	private GameObject encyPrzyc;

	[SerializeField]
	private GameObject widok2Przyc;

	/// <summary>
	/// cloudPrzyc is shown once the player is signed in; cloud1Przyc is hidden while a cloud load
	/// runs, and in the sign-in path it is shown again afterwards.
	/// </summary>
	[SerializeField]
	private GameObject cloudPrzyc;
	[SerializeField]
	private GameObject cloud1Przyc;
	[SerializeField]
	private GameObject cloudSaveInfoTablica;

	[SerializeField]
	private Text continueText;
	
	/// <summary>
	/// Prefab loaded from Resources in Start and instantiated as the reward effect by both the ad
	/// and the post rewards.
	/// </summary>
	private GameObject zastrzykJest;

	/// <summary>
	/// Written only by WyswietlFejsElixirPrzycisk from internet reachability and read by
	/// WyswietlReklamaElixirPrzycisk. Because the ad loop is started first, its first pass sees the
	/// previous value, and the value it reads is only current from the next 0.2-second tick.
	/// </summary>
	private bool doneTesting;
	
	void Start () {
		
		zastrzykJest = Resources.Load("zastrzykSP") as GameObject;
		
	
		StartCoroutine("WyswietlDane");

		// When all four values are at their starting state this counts as a first run, so the
		// cloud save notice is shown and the Play Games session is signed out.
		if(ZapisGry.zapisGry.doswiadczenie == 0 &&
		   ZapisGry.zapisGry.doswiadczenieOnline == 0 &&
		   ZapisGry.zapisGry.poziom == 1 &&
		   ZapisGry.zapisGry.zastrzykiIlosc == 0)
		{
		cloudSaveInfoTablica.SetActive(true);
			PlayGamesPlatform.Instance.SignOut();

		}
		
		
		// Button colour mirrors the saved flag, green for on and red for off; the toggles below
		// use the same convention.
		if (ZapisGry.zapisGry.musicOn)
		{
			muzykaPrzycisk.GetComponent<Image>().color = Color.green;
			gameObject.audio.Play();
		}
		else
		{
			muzykaPrzycisk.GetComponent<Image>().color = Color.red;
		}
		
		if (ZapisGry.zapisGry.soundOn)
		{
			dzwiekPrzycisk.GetComponent<Image>().color = Color.green;
		}
		else
		{
			dzwiekPrzycisk.GetComponent<Image>().color = Color.red;
		}
		

		// Started by string name so that the StopCoroutine(string) calls elsewhere can cancel it;
		// a coroutine started from an IEnumerator is not stopped by name.
		StartCoroutine("PoczatekKoniecSleepRutyna");
		
		
	}
	
	
	
	public void GrajDalej()
	{
		
		Application.LoadLevel("glowna");
		
	}
	
	public void GrajNowa()
	{
		// Any experience, or a level past 1, means there is progress to lose, so the confirm panel
		// opens. Experience 0 at level 1 goes straight to the game scene.
		if (ZapisGry.zapisGry.doswiadczenie > 0 ||
		    ZapisGry.zapisGry.poziom > 1)
		{
			
				tablicaMenu.SetActive(false);
				takUsun1Przycisk.SetActive(true);
				takUsun2Przycisk.SetActive(false);
				tablicaUsunGre.SetActive(true);

			StopCoroutine("PoczatekKoniecSleepRutyna");
			StartCoroutine("PoczatekKoniecSleepRutyna");

		}
		else
		{
		
				Application.LoadLevel("glowna");
			
		}
	}
	

	/// <summary>
	/// First confirm press: WlaczDrugiTakUsunRutyna swaps in the second yes button one second
	/// later, so a quick double tap cannot reach TakGrajNowa.
	/// </summary>
	public void PierwszeTakGrajNowa()
	{
	
			StartCoroutine("WlaczDrugiTakUsunRutyna");

		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}
	
	IEnumerator WlaczDrugiTakUsunRutyna()
	{
		yield return new WaitForSeconds(1.0f);
		
			takUsun1Przycisk.SetActive(false);
			takUsun2Przycisk.SetActive(true);
			
	
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}
	
	/// <summary>
	/// Resets level, experience, shown-chest flags, loss streak and all kill counters, then saves
	/// before loading the game scene. Elixir count, online experience and the music, sound and view
	/// settings are not changed here.
	/// </summary>
	public void TakGrajNowa()
	{
		ZapisGry.zapisGry.doswiadczenie = 0;
		ZapisGry.zapisGry.poziom = 1;
	
		ZapisGry.zapisGry.skrzynia2pokazana = false;
		ZapisGry.zapisGry.skrzynia3pokazana = false;
		ZapisGry.zapisGry.skrzynia4pokazana = false;
		ZapisGry.zapisGry.skrzynia5pokazana = false;
		ZapisGry.zapisGry.skrzynia6pokazana = false;
		ZapisGry.zapisGry.skrzynia7pokazana = false;
		ZapisGry.zapisGry.skrzynia8pokazana= false;
		
		ZapisGry.zapisGry.przegranePoKolei = 0;

		ZapisGry.zapisGry.chiggenzUbitych = 0;
		ZapisGry.zapisGry.deadboomzUbitych = 0;
		ZapisGry.zapisGry.spitterUbitych = 0;
		ZapisGry.zapisGry.vomitterUbitych = 0;
		ZapisGry.zapisGry.boomspitUbitych = 0;
		ZapisGry.zapisGry.infectoidUbitych = 0;
		ZapisGry.zapisGry.bombaUbitych = 0;
		ZapisGry.zapisGry.deadmamazUbitych = 0;
		
		// With the level reset to 1 the gap is 1 - 200 = -199, which takes the negative branch of
		// the post check, so the post offer is available right after a reset.
		ZapisGry.zapisGry.fejsBylPoziom = 200;
		
		ZapisGry.zapisGry.Zapisz();
		
		Application.LoadLevel("glowna");
	}
	
	/// <summary>
	/// Hides every sub-panel, including the free-elixir panel, which ends both of its polling loops
	/// on their next check.
	/// </summary>
	public void WracajDoStart()
	{
		tablicaUsunGre.SetActive(false);
		tablicaOpcje.SetActive(false);
		tablicaDarmoweZastrz.SetActive(false);
		
		cloudPrzyc.SetActive(false);
		
		tablicaMenu.SetActive(true);

		
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}
	
	public void GrajWSieci()
	{
		// Online play opens after level 30 or when otwarteOnline is set; otherwise only the label
		// changes.
		if(ZapisGry.zapisGry.poziom > 30 ||
		   ZapisGry.zapisGry.otwarteOnline)
		{
			Application.LoadLevel("multi");
		}
		else
		{
			tekstSiec.text = "FINISH 30 WAVES";
		}
	}

	
	/// <summary>
	/// Toggles music, recolours the button, starts or stops this object's audio source and saves
	/// the new flag.
	/// </summary>
	public void wlaczMuzyke()
	{
		if (ZapisGry.zapisGry.musicOn)
		{
			ZapisGry.zapisGry.musicOn = false;
			
	
			
			muzykaPrzycisk.GetComponent<Image>().color = Color.red;
			
			gameObject.audio.Stop();
		}
		else
		{
			ZapisGry.zapisGry.musicOn = true;
			muzykaPrzycisk.GetComponent<Image>().color = Color.green;
			gameObject.audio.Play();
		}
		
		ZapisGry.zapisGry.Zapisz();
		
			
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}
	
	/// <summary>
	/// Only the flag and the button colour change here; no audio is touched in this scene.
	/// </summary>
	public void wlaczDzwiek()
	{
		if (ZapisGry.zapisGry.soundOn)
		{
			ZapisGry.zapisGry.soundOn = false;
			
			
			
			dzwiekPrzycisk.GetComponent<Image>().color = Color.red;
		}
		else
		{
			ZapisGry.zapisGry.soundOn = true;
			dzwiekPrzycisk.GetComponent<Image>().color = Color.green;
		}
		
		ZapisGry.zapisGry.Zapisz();
		
		
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}
	
	/// <summary>
	/// Unlike most other handlers, this one does not restart the sleep timer.
	/// </summary>
	public void IdzOpcje()
	{
	
			tablicaMenu.SetActive(false);
			tablicaOpcje.SetActive(true);

			if (ZapisGry.zapisGry.widok2)
			{

				widok2Przyc.GetComponent<Image>().color = Color.green;
			}
			else
			{

				widok2Przyc.GetComponent<Image>().color = Color.red;
			}
	}


	/// <summary>
	/// After 120 seconds without a restart, screen sleep returns to the device setting.
	/// </summary>
	IEnumerator PoczatekKoniecSleepRutyna()
	{
		
		yield return new WaitForSeconds(120.0f);
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	
	}

	public void CreditsOn()
	{
		
		
		creditsPanel.SetActive(true);
			
		
	}
	
	public void CreditsOff()
	{
		
		
		creditsPanel.SetActive(false);
		
		
	}
	
	
	/// <summary>
	/// Each call starts both polling loops anew, and they keep running while the panel stays
	/// active.
	/// </summary>
	public void DarmoweZastrzyki()
	{
		tablicaMenu.SetActive(false);
		tablicaDarmoweZastrz.SetActive(true);
	
			StartCoroutine("WyswietlReklamaElixirPrzycisk");
			StartCoroutine("WyswietlFejsElixirPrzycisk");

		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}

	/// <summary>
	/// Does nothing when no ad is ready. Otherwise the sleep timer is stopped for the ad and one
	/// elixir is added and saved. At 6 elixirs the button is disabled with a notice. The effect is
	/// then spawned and the timer restarts.
	/// </summary>
	public void PokazReklameNagroda()
	{
		if (Advertisement.isReady())
		{
			
			StopCoroutine("PoczatekKoniecSleepRutyna");
			Advertisement.Show("rewardedVideoZone");
			
			ZapisGry.zapisGry.zastrzykiIlosc++;
			zastrzykIlosc.text = ZapisGry.zapisGry.zastrzykiIlosc.ToString();
				ZapisGry.zapisGry.reklamaBylaWSesji = true;
			
			ZapisGry.zapisGry.Zapisz();
			
			if (ZapisGry.zapisGry.zastrzykiIlosc == 6)
			{
				reklamaElixirPrzycisk.GetComponent<Button>().interactable = false;
				reklamaElixirPrzycisk.GetComponentInChildren<Text>().text = "YOU HAVE MAX OF 6 EL.";
			}
			
			GameObject zastrzykJestFx =
				Instantiate(zastrzykJest, zastrzykPrzycFx.transform.position, zastrzykPrzycFx.transform.rotation) as GameObject;
			
			StartCoroutine("PoczatekKoniecSleepRutyna");
			
		}
	}
	
	/// <summary>
	/// Every 0.2 seconds this sets the ad button. It is enabled below 6 elixirs when an ad is ready
	/// and doneTesting is true. Otherwise it is disabled, and its text says whether ads are missing
	/// or the cap is reached.
	/// </summary>
	IEnumerator WyswietlReklamaElixirPrzycisk()
	{
		while (tablicaDarmoweZastrz.activeSelf)
		{
		
			if (Advertisement.isReady() && ZapisGry.zapisGry.zastrzykiIlosc < 6 && doneTesting)
			{
				reklamaElixirPrzycisk.GetComponent<Button>().interactable = true;
					reklamaElixirPrzycisk.GetComponentInChildren<Text>().text = "WATCH AN AD: 1 ELIX.";
			}
			else
			{
				if ((!Advertisement.isReady() || !doneTesting) &&
				    ZapisGry.zapisGry.zastrzykiIlosc < 6)
				{
						reklamaElixirPrzycisk.GetComponent<Button>().interactable = false;
						reklamaElixirPrzycisk.GetComponentInChildren<Text>().text = "NO ADS NOW. ONLINE?";
				}
				else if (ZapisGry.zapisGry.zastrzykiIlosc == 6)
				{
						reklamaElixirPrzycisk.GetComponent<Button>().interactable = false;
						reklamaElixirPrzycisk.GetComponentInChildren<Text>().text = "YOU HAVE MAX OF 6 EL.";
				}
			}
			
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Refreshes doneTesting from reachability, then sets the post button from the elixir count and
	/// the level gap since the last post. Example: after a post at level 10, level 14 gives a gap
	/// of 4 and shows POSTED RECENTLY. Level 15 gives a gap of 5, and posting is offered again.
	/// </summary>
	IEnumerator WyswietlFejsElixirPrzycisk()
	{
		
		while (tablicaDarmoweZastrz.activeSelf)
		{
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
			doneTesting = true;
			}
			else
			{
				doneTesting = false;
			}
			
            // Below 6 elixirs, and either more than 4 levels since the post or a negative
            // difference. The reset in TakGrajNowa stores 200, so the difference stays negative
            // until the level reaches 200.
            if (ZapisGry.zapisGry.zastrzykiIlosc < 6 &&
			    (ZapisGry.zapisGry.poziom - ZapisGry.zapisGry.fejsBylPoziom > 4 ||
			    ZapisGry.zapisGry.poziom - ZapisGry.zapisGry.fejsBylPoziom < 0))
			{
				if (doneTesting)
				{
					fejsElixirPrzycisk.GetComponent<Button>().interactable = true;
				}
				fejsElixirPrzycisk.GetComponentInChildren<Text>().text = "FACEBOOK POST: 2 EL.";
			}
			else if (ZapisGry.zapisGry.zastrzykiIlosc == 6 &&
			         (ZapisGry.zapisGry.poziom - ZapisGry.zapisGry.fejsBylPoziom > 4 ||
			         ZapisGry.zapisGry.poziom - ZapisGry.zapisGry.fejsBylPoziom < 0))
			{
			
					fejsElixirPrzycisk.GetComponent<Button>().interactable = false;
					fejsElixirPrzycisk.GetComponentInChildren<Text>().text = "YOU HAVE MAX OF 6 EL.";
				
				
			}
			else if (ZapisGry.zapisGry.poziom - ZapisGry.zapisGry.fejsBylPoziom < 5)
			{
					fejsElixirPrzycisk.GetComponent<Button>().interactable = false;
					fejsElixirPrzycisk.GetComponentInChildren<Text>().text = "POSTED RECENTLY";
			
			}
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Opens the feed dialog in the browser with escaped link, name, caption, description, picture
	/// and redirect parameters, then starts the delayed reward.
	/// </summary>
	public void WyslijNaFejsa()
	{
	
		
		
		
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
		
		Application.OpenURL(FACEBOOK_URL + "?app_id="     + FACEBOOK_APP_ID + 
			                "&link="       + WWW.EscapeURL("https://play.google.com/store/apps/details?id=com.BravoLio.ColdChickens") +
			                "&name="       + WWW.EscapeURL("Playing COLD CHICKENS is deadly!") + 
			                "&caption="    + WWW.EscapeURL("Action Strategy Game For Android") + 
			                "&description="+ WWW.EscapeURL("Smash hordes of dead chicken zombies alone or online.") + 
			                "&picture="    + WWW.EscapeURL("https://lh3.googleusercontent.com/t_JbXXE4x6W2Ora3_0JfcD7_H52kc9wjOHnnEu9m6x3MHm_c1fxVz6zFvfSqRatpzE9m=w300-rw") +
			                "&redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/"));


			StartCoroutine("Zaplac2zastrzykiZaFejsa");
		
	}
	
	/// <summary>
	/// Two seconds after the dialog opens, this records the current level as the post level and
	/// adds elixirs without passing 6: 3 becomes 5, 5 becomes 6, and 6 stays 6.
	/// </summary>
	IEnumerator Zaplac2zastrzykiZaFejsa()
	{
		
		
		yield return new WaitForSeconds(2.0f);
		ZapisGry.zapisGry.fejsBylPoziom = ZapisGry.zapisGry.poziom;
		

		if (ZapisGry.zapisGry.zastrzykiIlosc < 5)
		{
			ZapisGry.zapisGry.zastrzykiIlosc += 2;
		}
		else if (ZapisGry.zapisGry.zastrzykiIlosc < 6)
		{
			ZapisGry.zapisGry.zastrzykiIlosc += 1;
		}
		zastrzykIlosc.text = ZapisGry.zapisGry.zastrzykiIlosc.ToString();
		
		ZapisGry.zapisGry.Zapisz();
		
		GameObject zastrzykJestFx =
				Instantiate(zastrzykJest, zastrzykPrzycFx.transform.position, zastrzykPrzycFx.transform.rotation) as GameObject;
		
		
	}
	
	
	public void OtworzSklep()
	{
		Application.LoadLevel("sklep");
	}

	public void OtworzEncy()
	{
		Application.LoadLevel("encyklopedia");
	}

	/// <summary>
	/// Toggles the saved widok2 flag and its button colour; IdzOpcje applies the same colour when
	/// the options open.
	/// </summary>
	public void wlaczWidok2()
	{
		if (ZapisGry.zapisGry.widok2)
		{
			ZapisGry.zapisGry.widok2 = false;
		

			widok2Przyc.GetComponent<Image>().color = Color.red;
		}
		else
		{
			ZapisGry.zapisGry.widok2 = true;
	
			widok2Przyc.GetComponent<Image>().color = Color.green;
		}
		
		ZapisGry.zapisGry.Zapisz();
		
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}


	/// <summary>
	/// Shows the cloud button at once when signed in; otherwise it asks for sign-in and shows the
	/// button only on success.
	/// </summary>
	public void IdzCloudSave()
	{
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");

		if (Social.Active.localUser.authenticated)
		{
			cloudPrzyc.SetActive(true);
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
				if (!success)
				{
					cloudPrzyc.SetActive(false);
				}
				else
				{
					cloudPrzyc.SetActive(true);
				}
				
				
			});
		}


		
	}

	/// <summary>
	/// Hides both cloud buttons and calls WpiszCloud on the save, signing in first if needed. In
	/// the sign-in path cloud1Przyc is shown again once WpiszCloud returns.
	/// </summary>
	public void ZaladujCloud()
	{
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");

		if (Social.Active.localUser.authenticated)
		{
			cloudPrzyc.SetActive(false);
			cloud1Przyc.SetActive(false);
			ZapisGry.zapisGry.WpiszCloud();

			
		}
		else
		{
			Social.localUser.Authenticate((bool success) => {
				if (!success)
				{
					cloudPrzyc.SetActive(false);
				}
				else
				{
					cloudPrzyc.SetActive(false);
					cloud1Przyc.SetActive(false);
					ZapisGry.zapisGry.WpiszCloud();
					cloud1Przyc.SetActive(true);



				}
				
				

			});
		}
		
	}

	/// <summary>
	/// Authenticates on every call and opens the leaderboard UI only when that succeeds.
	/// </summary>
	public void PokazLiderow()
	{
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
		Social.localUser.Authenticate((bool success) => {
			if (success)
			{
				Social.ShowLeaderboardUI();
			}
			
			
		});
	}

	public void ZamknijCloudSaveInfo()
	{
		cloudSaveInfoTablica.SetActive(false);
	}


	/// <summary>
	/// Runs for the life of the menu and refreshes every half second, so values changed by rewards
	/// or cloud loads appear without other handlers touching these labels.
	/// </summary>
	IEnumerator WyswietlDane()
	{
		while (true)
		{
			chiggenTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.chiggenzUbitych.ToString();
			deadboomTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.deadboomzUbitych.ToString();
			spitterTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.spitterUbitych.ToString();
			vomitterTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.vomitterUbitych.ToString();
			boomspitTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.boomspitUbitych.ToString();
			infectoidTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.infectoidUbitych.ToString();
			bombaTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.bombaUbitych.ToString();
			deadmamaTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.deadmamazUbitych.ToString();

			eggzWszystkie.GetComponent<TextMesh>().text = ZapisGry.zapisGry.doswiadczenie.ToString();
			eggzWszystkieCien.GetComponent<TextMesh>().text = ZapisGry.zapisGry.doswiadczenie.ToString();
			
			
			// progi: 60, potem kolejne o 70, 90, 110, ... az do 22060
			int progNastepnego = 60;
			int krokProgu = 70;
			// Example: with 150 experience the loop passes 60 and 130, stops at 220 and shows 70.
			// The series reaches 22060 after 44 steps, and from that much experience on the label
			// shows MAX.
			while (progNastepnego < 22060 &&
			       ZapisGry.zapisGry.doswiadczenie >= progNastepnego)
			{
				progNastepnego += krokProgu;
				krokProgu += 20;
			}

			if (ZapisGry.zapisGry.doswiadczenie < progNastepnego)
			{
				eggzDoNastepnego.GetComponent<TextMesh>().text = (progNastepnego
				                                                  - ZapisGry.zapisGry.doswiadczenie).ToString();
			}
			else
			{
				eggzDoNastepnego.GetComponent<TextMesh>().text = "MAX";
			}
			
			zastrzykIlosc.text = ZapisGry.zapisGry.zastrzykiIlosc.ToString();
			
			iEggzIlosc.text = ZapisGry.zapisGry.doswiadczenieOnline.ToString();
			
			// The continue button appears once there is any experience, any elixir or a level past
			// 1; this loop never hides it again.
			if (ZapisGry.zapisGry.doswiadczenie > 0 ||
			    ZapisGry.zapisGry.zastrzykiIlosc > 0 ||
			    ZapisGry.zapisGry.poziom > 1)
			{
				grajDalejPrzycisk.SetActive(true);
				
				continueText.text = "CONTINUE: " + ZapisGry.zapisGry.poziom.ToString();
				
				// Levels above 100 show ENDLESS instead of the level number.
				if (ZapisGry.zapisGry.poziom > 100)
				{
					continueText.text = "ENDLESS";
				}

				// 17610 is the value the threshold series above reaches after 39 steps. Once it is
				// reached, the encyclopedia button is enabled, and this loop does not disable it
				// again.
				if (ZapisGry.zapisGry.doswiadczenie >= 17610)
				{
					encyPrzyc.GetComponent<Button>().interactable = true;
				}
				
				
				
				
			}
			
			yield return new WaitForSeconds(0.5f);
			
		}
	 
		
	}
	
	/// <summary>
	/// Opens a store page in the browser and leaves the save state unchanged.
	/// </summary>
	public void GrajWPajaka()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.BravoLio.RushySpider");


	}

}
