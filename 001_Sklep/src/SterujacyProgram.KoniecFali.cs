/*
 * Drives the end-of-wave and start-panel screen: it keeps the ad-reward button in step with
 * network, ad and injection-count state, reports per-level achievements and staggers ally dance
 * coroutines. It also handles the social sign-in choices, leaderboard display, store page and the
 * jump to the shop scene. The button coroutine and the sign-in callbacks share no state apart from
 * the save object `ZapisGry.zapisGry` and scene objects assigned elsewhere in the class. Sign-in
 * only changes the start button while it is active; skipping sign-in gives the same look as a
 * failed sign-in and also stores a flag in the save.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public partial class SterujacyProgram : MonoBehaviour {

	/// <summary>
	/// Polls every 0.2 s for as long as `tablicaStartowa` stays active and sets the button's label
	/// and interactability each pass; once the panel is hidden the loop ends and the button keeps
	/// whatever state it last had.
	/// </summary>
	private IEnumerator WyswietlReklamaElixirPrzycisk()
	{
		while (tablicaStartowa.activeSelf) 
		{
			// Reachability only tells whether some network interface is available, not whether an
			// ad server answers; the result is kept in the `doneTesting` field, so other code in
			// the class reading that field sees the latest poll.
			if(Application.internetReachability != NetworkReachability.NotReachable)
			{
				doneTesting = true;
			}
			else
			{
				doneTesting = false;
			}

			// Usable state: an ad is ready, the device is online and the count is below the cap of
			// 6, for example a count of 5 with an ad loaded shows "+".
			if (Advertisement.isReady () && ZapisGry.zapisGry.zastrzykiIlosc < 6 && doneTesting) 
			{
				reklamaElixirPrzycisk.SetActive (true);
				reklamaElixirPrzycisk.GetComponent<Button> ().interactable = true;
				reklamaElixirPrzycisk.GetComponentInChildren<Text> ().text = "+";
			} 
			else if (ZapisGry.zapisGry.zastrzykiIlosc >= 6)
			{
				reklamaElixirPrzycisk.SetActive (true);
				reklamaElixirPrzycisk.GetComponent<Button> ().interactable = false;
				reklamaElixirPrzycisk.GetComponentInChildren<Text> ().text = "mx";
			}
			else if(ZapisGry.zapisGry.zastrzykiIlosc < 6)
			{
				if(!Advertisement.isReady () || !doneTesting)
				{
					reklamaElixirPrzycisk.SetActive (true);
					reklamaElixirPrzycisk.GetComponent<Button> ().interactable = false;
					reklamaElixirPrzycisk.GetComponentInChildren<Text> ().text = "net";
				}
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Reports a 100% achievement for the current level only while `poziomGrany` has that level
	/// unmarked; it does not mark the level itself, so calling it twice before something else sets
	/// the flag reports twice.
	/// </summary>
	private void SprawdzMedal()
	{
		// `poziom` must be a valid index into `poziomGrany`, otherwise this throws before the
		// switch is reached.
		if(!ZapisGry.zapisGry.poziomGrany[ZapisGry.zapisGry.poziom])
		{
			// Only levels 1 to 100 have a case; any other value, including 0, reports nothing.
			switch (ZapisGry.zapisGry.poziom)
			{
			// The callback ignores the result, so a failed report is neither retried nor recorded.
			case 1: Social.ReportProgress ("ACHIEVEMENT_ID_1", 100.0f, (bool success) => {}); break;
			case 2: Social.ReportProgress ("ACHIEVEMENT_ID_2", 100.0f, (bool success) => {}); break;
			case 3: Social.ReportProgress ("ACHIEVEMENT_ID_3", 100.0f, (bool success) => {}); break;
			case 4: Social.ReportProgress ("ACHIEVEMENT_ID_4", 100.0f, (bool success) => {}); break;
			case 5: Social.ReportProgress ("ACHIEVEMENT_ID_5", 100.0f, (bool success) => {}); break;
			case 6: Social.ReportProgress ("ACHIEVEMENT_ID_6", 100.0f, (bool success) => {}); break;
			case 7: Social.ReportProgress ("ACHIEVEMENT_ID_7", 100.0f, (bool success) => {}); break;
			case 8: Social.ReportProgress ("ACHIEVEMENT_ID_8", 100.0f, (bool success) => {}); break;
			case 9: Social.ReportProgress ("ACHIEVEMENT_ID_9", 100.0f, (bool success) => {}); break;
			case 10: Social.ReportProgress ("ACHIEVEMENT_ID_10", 100.0f, (bool success) => {}); break;
			case 11: Social.ReportProgress ("ACHIEVEMENT_ID_11", 100.0f, (bool success) => {}); break;
			case 12: Social.ReportProgress ("ACHIEVEMENT_ID_12", 100.0f, (bool success) => {}); break;
			case 13: Social.ReportProgress ("ACHIEVEMENT_ID_13", 100.0f, (bool success) => {}); break;
			case 14: Social.ReportProgress ("ACHIEVEMENT_ID_14", 100.0f, (bool success) => {}); break;
			case 15: Social.ReportProgress ("ACHIEVEMENT_ID_15", 100.0f, (bool success) => {}); break;
			case 16: Social.ReportProgress ("ACHIEVEMENT_ID_16", 100.0f, (bool success) => {}); break;
			case 17: Social.ReportProgress ("ACHIEVEMENT_ID_17", 100.0f, (bool success) => {}); break;
			case 18: Social.ReportProgress ("ACHIEVEMENT_ID_18", 100.0f, (bool success) => {}); break;
			case 19: Social.ReportProgress ("ACHIEVEMENT_ID_19", 100.0f, (bool success) => {}); break;
			case 20: Social.ReportProgress ("ACHIEVEMENT_ID_20", 100.0f, (bool success) => {}); break;
			case 21: Social.ReportProgress ("ACHIEVEMENT_ID_21", 100.0f, (bool success) => {}); break;
			case 22: Social.ReportProgress ("ACHIEVEMENT_ID_22", 100.0f, (bool success) => {}); break;
			case 23: Social.ReportProgress ("ACHIEVEMENT_ID_23", 100.0f, (bool success) => {}); break;
			case 24: Social.ReportProgress ("ACHIEVEMENT_ID_24", 100.0f, (bool success) => {}); break;
			case 25: Social.ReportProgress ("ACHIEVEMENT_ID_25", 100.0f, (bool success) => {}); break;
			case 26: Social.ReportProgress ("ACHIEVEMENT_ID_26", 100.0f, (bool success) => {}); break;
			case 27: Social.ReportProgress ("ACHIEVEMENT_ID_27", 100.0f, (bool success) => {}); break;
			case 28: Social.ReportProgress ("ACHIEVEMENT_ID_28", 100.0f, (bool success) => {}); break;
			case 29: Social.ReportProgress ("ACHIEVEMENT_ID_29", 100.0f, (bool success) => {}); break;
			case 30: Social.ReportProgress ("ACHIEVEMENT_ID_30", 100.0f, (bool success) => {}); break;
			case 31: Social.ReportProgress ("ACHIEVEMENT_ID_31", 100.0f, (bool success) => {}); break;
			case 32: Social.ReportProgress ("ACHIEVEMENT_ID_32", 100.0f, (bool success) => {}); break;
			case 33: Social.ReportProgress ("ACHIEVEMENT_ID_33", 100.0f, (bool success) => {}); break;
			case 34: Social.ReportProgress ("ACHIEVEMENT_ID_34", 100.0f, (bool success) => {}); break;
			case 35: Social.ReportProgress ("ACHIEVEMENT_ID_35", 100.0f, (bool success) => {}); break;
			case 36: Social.ReportProgress ("ACHIEVEMENT_ID_36", 100.0f, (bool success) => {}); break;
			case 37: Social.ReportProgress ("ACHIEVEMENT_ID_37", 100.0f, (bool success) => {}); break;
			case 38: Social.ReportProgress ("ACHIEVEMENT_ID_38", 100.0f, (bool success) => {}); break;
			case 39: Social.ReportProgress ("ACHIEVEMENT_ID_39", 100.0f, (bool success) => {}); break;
			case 40: Social.ReportProgress ("ACHIEVEMENT_ID_40", 100.0f, (bool success) => {}); break;
			case 41: Social.ReportProgress ("ACHIEVEMENT_ID_41", 100.0f, (bool success) => {}); break;
			case 42: Social.ReportProgress ("ACHIEVEMENT_ID_42", 100.0f, (bool success) => {}); break;
			case 43: Social.ReportProgress ("ACHIEVEMENT_ID_43", 100.0f, (bool success) => {}); break;
			case 44: Social.ReportProgress ("ACHIEVEMENT_ID_44", 100.0f, (bool success) => {}); break;
			case 45: Social.ReportProgress ("ACHIEVEMENT_ID_45", 100.0f, (bool success) => {}); break;
			case 46: Social.ReportProgress ("ACHIEVEMENT_ID_46", 100.0f, (bool success) => {}); break;
			case 47: Social.ReportProgress ("ACHIEVEMENT_ID_47", 100.0f, (bool success) => {}); break;
			case 48: Social.ReportProgress ("ACHIEVEMENT_ID_48", 100.0f, (bool success) => {}); break;
			case 49: Social.ReportProgress ("ACHIEVEMENT_ID_49", 100.0f, (bool success) => {}); break;
			case 50: Social.ReportProgress ("ACHIEVEMENT_ID_50", 100.0f, (bool success) => {}); break;
			case 51: Social.ReportProgress ("ACHIEVEMENT_ID_51", 100.0f, (bool success) => {}); break;
			case 52: Social.ReportProgress ("ACHIEVEMENT_ID_52", 100.0f, (bool success) => {}); break;
			case 53: Social.ReportProgress ("ACHIEVEMENT_ID_53", 100.0f, (bool success) => {}); break;
			case 54: Social.ReportProgress ("ACHIEVEMENT_ID_54", 100.0f, (bool success) => {}); break;
			case 55: Social.ReportProgress ("ACHIEVEMENT_ID_55", 100.0f, (bool success) => {}); break;
			case 56: Social.ReportProgress ("ACHIEVEMENT_ID_56", 100.0f, (bool success) => {}); break;
			case 57: Social.ReportProgress ("ACHIEVEMENT_ID_57", 100.0f, (bool success) => {}); break;
			case 58: Social.ReportProgress ("ACHIEVEMENT_ID_58", 100.0f, (bool success) => {}); break;
			case 59: Social.ReportProgress ("ACHIEVEMENT_ID_59", 100.0f, (bool success) => {}); break;
			case 60: Social.ReportProgress ("ACHIEVEMENT_ID_60", 100.0f, (bool success) => {}); break;
			case 61: Social.ReportProgress ("ACHIEVEMENT_ID_61", 100.0f, (bool success) => {}); break;
			case 62: Social.ReportProgress ("ACHIEVEMENT_ID_62", 100.0f, (bool success) => {}); break;
			case 63: Social.ReportProgress ("ACHIEVEMENT_ID_63", 100.0f, (bool success) => {}); break;
			case 64: Social.ReportProgress ("ACHIEVEMENT_ID_64", 100.0f, (bool success) => {}); break;
			case 65: Social.ReportProgress ("ACHIEVEMENT_ID_65", 100.0f, (bool success) => {}); break;
			case 66: Social.ReportProgress ("ACHIEVEMENT_ID_66", 100.0f, (bool success) => {}); break;
			case 67: Social.ReportProgress ("ACHIEVEMENT_ID_67", 100.0f, (bool success) => {}); break;
			case 68: Social.ReportProgress ("ACHIEVEMENT_ID_68", 100.0f, (bool success) => {}); break;
			case 69: Social.ReportProgress ("ACHIEVEMENT_ID_69", 100.0f, (bool success) => {}); break;
			case 70: Social.ReportProgress ("ACHIEVEMENT_ID_70", 100.0f, (bool success) => {}); break;
			case 71: Social.ReportProgress ("ACHIEVEMENT_ID_71", 100.0f, (bool success) => {}); break;
			case 72: Social.ReportProgress ("ACHIEVEMENT_ID_72", 100.0f, (bool success) => {}); break;
			case 73: Social.ReportProgress ("ACHIEVEMENT_ID_73", 100.0f, (bool success) => {}); break;
			case 74: Social.ReportProgress ("ACHIEVEMENT_ID_74", 100.0f, (bool success) => {}); break;
			case 75: Social.ReportProgress ("ACHIEVEMENT_ID_75", 100.0f, (bool success) => {}); break;
			case 76: Social.ReportProgress ("ACHIEVEMENT_ID_76", 100.0f, (bool success) => {}); break;
			case 77: Social.ReportProgress ("ACHIEVEMENT_ID_77", 100.0f, (bool success) => {}); break;
			case 78: Social.ReportProgress ("ACHIEVEMENT_ID_78", 100.0f, (bool success) => {}); break;
			case 79: Social.ReportProgress ("ACHIEVEMENT_ID_79", 100.0f, (bool success) => {}); break;
			case 80: Social.ReportProgress ("ACHIEVEMENT_ID_80", 100.0f, (bool success) => {}); break;
			case 81: Social.ReportProgress ("ACHIEVEMENT_ID_81", 100.0f, (bool success) => {}); break;
			case 82: Social.ReportProgress ("ACHIEVEMENT_ID_82", 100.0f, (bool success) => {}); break;
			case 83: Social.ReportProgress ("ACHIEVEMENT_ID_83", 100.0f, (bool success) => {}); break;
			case 84: Social.ReportProgress ("ACHIEVEMENT_ID_84", 100.0f, (bool success) => {}); break;
			case 85: Social.ReportProgress ("ACHIEVEMENT_ID_85", 100.0f, (bool success) => {}); break;
			case 86: Social.ReportProgress ("ACHIEVEMENT_ID_86", 100.0f, (bool success) => {}); break;
			case 87: Social.ReportProgress ("ACHIEVEMENT_ID_87", 100.0f, (bool success) => {}); break;
			case 88: Social.ReportProgress ("ACHIEVEMENT_ID_88", 100.0f, (bool success) => {}); break;
			case 89: Social.ReportProgress ("ACHIEVEMENT_ID_89", 100.0f, (bool success) => {}); break;
			case 90: Social.ReportProgress ("ACHIEVEMENT_ID_90", 100.0f, (bool success) => {}); break;
			case 91: Social.ReportProgress ("ACHIEVEMENT_ID_91", 100.0f, (bool success) => {}); break;
			case 92: Social.ReportProgress ("ACHIEVEMENT_ID_92", 100.0f, (bool success) => {}); break;
			case 93: Social.ReportProgress ("ACHIEVEMENT_ID_93", 100.0f, (bool success) => {}); break;
			case 94: Social.ReportProgress ("ACHIEVEMENT_ID_94", 100.0f, (bool success) => {}); break;
			case 95: Social.ReportProgress ("ACHIEVEMENT_ID_95", 100.0f, (bool success) => {}); break;
			case 96: Social.ReportProgress ("ACHIEVEMENT_ID_96", 100.0f, (bool success) => {}); break;
			case 97: Social.ReportProgress ("ACHIEVEMENT_ID_97", 100.0f, (bool success) => {}); break;
			case 98: Social.ReportProgress ("ACHIEVEMENT_ID_98", 100.0f, (bool success) => {}); break;
			case 99: Social.ReportProgress ("ACHIEVEMENT_ID_99", 100.0f, (bool success) => {}); break;
			case 100: Social.ReportProgress ("ACHIEVEMENT_ID_100", 100.0f, (bool success) => {}); break;
			}
		}
	}

	/// <summary>
	/// Starts the `Tancz` coroutine on each ally one after another, 0.2 s apart, so with four
	/// allies the last one starts 0.6 s after the first.
	/// </summary>
	private IEnumerator Tanczyc()
	{
			foreach (GameObject soj in listaSojusznikow) 
			{
				// Destroyed allies leave null entries in the list; they are skipped, but the 0.2 s
				// wait still runs for them and keeps the stagger even.
				if (soj != null) 
				{
					// Each non-null ally must carry a `SojuszRuchWalkaProgram` component; starting
					// by name means the coroutine can later be stopped by the same string.
					soj.GetComponent<SojuszRuchWalkaProgram> ().StartCoroutine ("Tancz");
				}
				yield return new WaitForSeconds (0.2f);
			}
	}

	/// <summary>
	/// Starts sign-in and restyles the start button from the callback; if the button has been
	/// hidden by then, nothing changes.
	/// </summary>
	public void LogujSie()
	{
		Social.localUser.Authenticate((bool success) => {
			// On success the login panel is hidden and the button turns green; on failure it turns
			// yellow and the panel stays on screen so the user can retry or decline.
			if(success && zacznnijPrzycisk.activeSelf) 
			{
				loginTablica.SetActive(false);
				zacznnijPrzycisk.GetComponent<Image>().color = Color.green;
				zacznnijPrzycisk.GetComponentInChildren <Text> ().text = "SMASH COLD CHICKENS!";
			}
			else if(!success && zacznnijPrzycisk.activeSelf)
			{
				zacznnijPrzycisk.GetComponent<Image>().color = Color.yellow;
				zacznnijPrzycisk.GetComponentInChildren <Text> ().text = "SMASH COLD CHICKENS!";
			}
		});
	}

	/// <summary>
	/// Declining sign-in stores `niePytajOcloud` in the save and shows the same yellow button as a
	/// failed sign-in.
	/// </summary>
	public void NieLoguj()
	{
		ZapisGry.zapisGry.niePytajOcloud = true;
		loginTablica.SetActive(false);
		zacznnijPrzycisk.GetComponent<Image>().color = Color.yellow;
		zacznnijPrzycisk.GetComponentInChildren <Text> ().text = "SMASH COLD CHICKENS!";
	}

	/// <summary>
	/// Stopping by name only affects a `PoczatekKoniecSleepRutyna` coroutine that was started with
	/// that string.
	/// </summary>
	public void IdzSklep()
	{
		StopCoroutine ("PoczatekKoniecSleepRutyna");
		// Loading the shop scene replaces the current one.
		Application.LoadLevel ("sklep");
	}

	/// <summary>
	/// Opens the game's store page in the platform's handler.
	/// </summary>
	public void RateIt()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.BravoLio.ColdChickens");
	}

	/// <summary>
	/// Goes straight to the Play Games platform rather than the generic `Social` API, so it needs
	/// that platform to be the active one.
	/// </summary>
	public void PokazLiderow()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID");
	}
}
