/*
 * Runs the player's orders for the hen and her chicks, the pause toggle and the button display, as
 * part of the SterujacyProgram MonoBehaviour. KuraDoDomu and PisklakiDoKury change fields on each
 * unit's SojuszRuchWalkaProgram and NavMeshAgent, then start a coroutine that sets them back three
 * seconds later. Flags such as biegDoDomu and pisklakiDoKury block a second press until that
 * coroutine has run. NapiszIloscJajRuty reads this shared state every tenth of a second to write
 * egg counts and to turn the buttons white or grey. LiczKuryRutyna counts objects tagged "wrog"
 * and "sojusz" to decide whether to count again or release more enemies.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public partial class SterujacyProgram : MonoBehaviour {

	/// <summary>
	/// Runs only while the hen's agent exists and she is not already heading home, so biegDoDomu is
	/// the lock that KuraDoDomuRutyna clears. Setting the stopping distance to agentDystansWalka
	/// also greys the Ruszaj button, because NapiszIloscJajRuty compares against that value.
	/// </summary>
	public void KuraDoDomu(){
		if(agentKury!= null && !kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu){
			kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu = true;
			agentKury.stoppingDistance = kura.GetComponent<SojuszRuchWalkaProgram>().agentDystansWalka;
			// The coroutines are started by string name, so they can only be stopped by the same
			// string.
			StartCoroutine("KuraDoDomuRutyna");
			StartCoroutine("GrajRuchykAni");
			if(fxOn){
				// The sound plays only when fxOn is set, and it uses the hen's own AudioSource
				// through the audio shortcut.
				kura.audio.clip = piosenki[8];
				kura.audio.Play();
			}
			
		}
	}
	
	/// <summary>
	/// Uses scaled time, so the 3 s stop while the game is paused. After it, the wait distance
	/// comes back and KuraDoDomu can be used again. The hen's target search ends there, so she
	/// walks on home and waits for the attack order (KuraRuszaj).
	/// </summary>
	IEnumerator KuraDoDomuRutyna(){
		yield return new WaitForSeconds(3);
		if(agentKury!= null){
			agentKury.stoppingDistance = kura.GetComponent<SojuszRuchWalkaProgram>().agentDystansCzekaj;
			kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu = false;
			kura.GetComponent<SojuszRuchWalkaProgram>().StopCoroutine("ZnajdzCeleRuty");
			kura.GetComponent<SojuszRuchWalkaProgram>().moznaSzukacCele = false;
		}
	}
	
	/// <summary>
	/// The class-level pisklakiDoKury flag blocks repeat presses until PisklakiDoKuryRutyna clears
	/// it. The hen is skipped through her matula flag, and tagged objects that lack the script or
	/// an agent are left alone.
	/// </summary>
	public void PisklakiDoKury(){
		if(agentKury!= null && !pisklakiDoKury){
			pisklakiDoKury = true;
			listaPisklakow = GameObject.FindGameObjectsWithTag("sojusz");
			foreach(GameObject pisklak in listaPisklakow){
				skryptJestSojusz = pisklak.GetComponent("SojuszRuchWalkaProgram") as SojuszRuchWalkaProgram;
				NavMeshAgent mesh = pisklak.GetComponent<NavMeshAgent>();
				if(skryptJestSojusz != null && !pisklak.GetComponent<SojuszRuchWalkaProgram>().matula && mesh != null){
					pisklak.GetComponent<SojuszRuchWalkaProgram>().pisklakiDoKury = true;
					// A short stopping distance of 0.4 lets the chicks gather close to the hen.
					mesh.stoppingDistance = 0.4f;
				}
			}
			
			StartCoroutine("PisklakiDoKuryRutyna");
			StartCoroutine("GrajRuchykAni");
			
			if(fxOn){
				kura.audio.clip = piosenki[9];
				kura.audio.Play();
			}
			
		}
	}
	
	/// <summary>
	/// The tag search runs again after the wait, so the chick list is fresh rather than the one
	/// from the order. Spitters (plujek) and grenadiers (granat) go back to 4 and emp chicks to 2.
	/// Because the emp check runs second, a chick with both flags ends at 2, and any other chick
	/// keeps 0.4.
	/// </summary>
	IEnumerator PisklakiDoKuryRutyna(){
		yield return new WaitForSeconds(3);
		if(agentKury!= null){
			listaPisklakow = GameObject.FindGameObjectsWithTag("sojusz");
			foreach(GameObject pisklak in listaPisklakow){
				NavMeshAgent mesh = pisklak.GetComponent<NavMeshAgent>();
				skryptJestSojusz = pisklak.GetComponent("SojuszRuchWalkaProgram") as SojuszRuchWalkaProgram;
				if(skryptJestSojusz != null && !pisklak.GetComponent<SojuszRuchWalkaProgram>().matula && mesh != null){
					pisklak.GetComponent<SojuszRuchWalkaProgram>().pisklakiDoKury = false;
					if(pisklak.GetComponent<SojuszRuchWalkaProgram>().plujek || pisklak.GetComponent<SojuszRuchWalkaProgram>().granat){
						mesh.stoppingDistance = 4;
					}
					if(pisklak.GetComponent<SojuszRuchWalkaProgram>().emp){
						mesh.stoppingDistance = 2;
					}
				}
			}
			// The lock is cleared only when the hen's agent still exists. After the hen is gone,
			// PisklakiDoKury stays blocked, which matches its own agentKury check.
			pisklakiDoKury = false;
		}
	}
	
	/// <summary>
	/// Ignored while the chick-button animation plays, and ignored when the same number is already
	/// selected, so picking the current chick again does not restart the animation.
	/// </summary>
	public void wybierzPisklak(int numerPisklaka){
		if(!pisklPrzyciskAniGra && kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak != numerPisklaka){
			kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak = numerPisklaka;
			StartCoroutine("GrajPisklPrzyciskAni");
		}	
	}
	
	
	/// <summary>
	/// Starts the count again in each case that names an empty side. The level &lt; 101 check lets
	/// levels from 101 up fall through to the last branch when no enemies are left, where the
	/// endless wave's next group comes out. liczeKury is cleared only in that last branch, half a
	/// second later.
	/// </summary>
	IEnumerator LiczKuryRutyna(){
		
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
		listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");
		// Example: on level 5 with 0 enemies and 3 allies, this branch counts again. On level 101
		// with the same counts, the check fails and control falls to the last branch.
		if(listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length > 0 && ZapisGry.zapisGry.poziom < 101){
			StartCoroutine("PoliczKuryJeszczeRaz");
		}else if(listaPrzeciwnikow.Length > 0 && listaSojusznikow.Length == 0){
			StartCoroutine("PoliczKuryJeszczeRaz");
		}else if(listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length == 0  && ZapisGry.zapisGry.poziom < 101){
			StartCoroutine("PoliczKuryJeszczeRaz");
		}else{
			// When both sides still have units, the last branch releases nothing and only waits
			// before clearing liczeKury.
			if(listaPrzeciwnikow.Length == 0){
				WypuscZombie();
			}
			// The arrow hint appears only on level 1 once tenPoziomDosw is above zero.
			if(ZapisGry.zapisGry.poziom == 1 && ZapisGry.zapisGry.tenPoziomDosw >0){
					strzalka5.SetActive(true);
				}
			yield return new WaitForSeconds(0.5f);
			liczeKury = false;
		}
	}
	
	public void Pauzuj(){
		pauza = wlaczPauze();
	}
	
	
	/// <summary>
	/// Toggles on the current Time.timeScale rather than on the pauza field, and returns the new
	/// paused state. Pausing starts SpijPoMinucieRutyna and unpausing stops it by name. Egg rolling
	/// is disabled for as long as the game is paused.
	/// </summary>
	private bool wlaczPauze(){
		if(Time.timeScale == 0){
			tablicaPauza.SetActive(false);
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			StopCoroutine("SpijPoMinucieRutyna");
			Time.timeScale = 1;
			if(agentKury != null){
				kura.GetComponent<SojuszRuchWalkaProgram>().moznaToczycJajo = true;
			}
			return false;
		}else{
			Time.timeScale = 0;
			if(agentKury != null){
				kura.GetComponent<SojuszRuchWalkaProgram>().moznaToczycJajo = false;
			}
			tablicaPauza.SetActive(true);
			StartCoroutine("SpijPoMinucieRutyna");
			Time.timeScale = 0;
			return true;
		}
		
	}
	
	/// <summary>
	/// The loop ends once agentKury is null, which includes a destroyed agent. Its 0.1 s wait uses
	/// scaled time, so the display stops refreshing during pause.
	/// </summary>
	IEnumerator NapiszIloscJajRuty(){
		while(agentKury != null){
		iloscJaj1text.text = iloscJaj1.ToString();
		iloscJaj2text.text = iloscJaj2.ToString();
		iloscJaj3text.text = iloscJaj3.ToString();
		iloscJaj4text.text = iloscJaj4.ToString();
		iloscJaj5text.text = iloscJaj5.ToString();
		iloscJaj6text.text = iloscJaj6.ToString();
		iloscJaj7text.text = iloscJaj7.ToString();
		iloscJaj8text.text = iloscJaj8.ToString();
		iloscZastrzykText.text = iloscZastrzyk.ToString();
			
			// Only the selected chick's button turns white, and only when its maxJaj count is
			// above zero. While egg rolling is off, all eight buttons are grey.
			if(kura.GetComponent<SojuszRuchWalkaProgram>().moznaToczycJajo){
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==1 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj1 > 0){
					piskle1Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle1Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==2  && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj2 > 0){
					piskle2Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					
					piskle2Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==3 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj3 > 0){
					piskle3Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle3Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==4 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj4 > 0){
					piskle4Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle4Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==5 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj5 > 0){
					piskle5Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle5Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==6 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj6 > 0){
					piskle6Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle6Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==7 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj7 > 0){
					piskle7Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle7Przycisk.GetComponent<Image>().color = Color.grey;
				}
				if(kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak ==8 && kura.GetComponent<SojuszRuchWalkaProgram>().maxJaj8 > 0){
					piskle8Przycisk.GetComponent<Image>().color = Color.white;
				}else{
					piskle8Przycisk.GetComponent<Image>().color = Color.grey;
				}
			}else{
				piskle1Przycisk.GetComponent<Image>().color = Color.grey;
				piskle2Przycisk.GetComponent<Image>().color = Color.grey;
				piskle3Przycisk.GetComponent<Image>().color = Color.grey;
				piskle4Przycisk.GetComponent<Image>().color = Color.grey;
				piskle5Przycisk.GetComponent<Image>().color = Color.grey;
				piskle6Przycisk.GetComponent<Image>().color = Color.grey;
				piskle7Przycisk.GetComponent<Image>().color = Color.grey;
				piskle8Przycisk.GetComponent<Image>().color = Color.grey;
			}
			
			if(iloscZastrzyk > 0 && !zastrzykPrzyciskAniGra){
				zastrzykPrzycisk.GetComponent<Image>().color = Color.white;
			}else{
				
				zastrzykPrzycisk.GetComponent<Image>().color = Color.grey;
			}
			
			// These two conditions are exact opposites, so on each pass exactly one of the two
			// blocks sets the home and Ruszaj buttons.
			if(wrocPrzyciskAniGra || agentKury == null){
				kuraDoDomuPrzycisk.GetComponent<Image>().color = Color.grey;
				kuraRuszajPrzycisk.GetComponent<Image>().color = Color.grey;
			}
			if(!wrocPrzyciskAniGra && agentKury != null){
				kuraDoDomuPrzycisk.GetComponent<Image>().color = Color.white;
				// Ruszaj is white only while the hen's stopping distance differs from
				// agentDystansWalka, that is, while she has not already been given the walk-home
				// distance.
				if(agentKury.stoppingDistance != kura.GetComponent<SojuszRuchWalkaProgram>().agentDystansWalka){
					kuraRuszajPrzycisk.GetComponent<Image>().color = Color.white;	
				}else{	
					kuraRuszajPrzycisk.GetComponent<Image>().color = Color.grey;	
				}
						
			}
			
			if(pisklDoKuryPrzyciskAniGra || agentKury == null){
				pisklDoKuryPrzycisk.GetComponent<Image>().color = Color.grey;
			}
			if(!pisklDoKuryPrzyciskAniGra && agentKury != null){
				pisklDoKuryPrzycisk.GetComponent<Image>().color = Color.white;
			}
			yield return new WaitForSeconds(0.1F);
		}
	}
	
	/// <summary>
	/// Loads the scene named "glowna" through the legacy Application.LoadLevel call.
	/// </summary>
	public void NastepnyPoziom(){
		Application.LoadLevel("glowna");
	}
	
	/// <summary>
	/// A public wrapper, so a UI button can start the chick-button animation coroutine without
	/// picking a chick.
	/// </summary>
	public void GrajPisklPrzycisk(){
		StartCoroutine("GrajPisklPrzyciskAni");
	}



}
