using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public partial class SterujacyProgram : MonoBehaviour {

	/// <summary>
	/// The start button on the start board (zacznnijPrzycisk). The board closes, which also ends
	/// the elixir-ad button loop; the wave's zombies come out, the count of both sides starts in
	/// Update and the hen can roll eggs.
	/// </summary>
	public void Zacznij(){
		tablicaStartowa.SetActive(false);
		zacznijGre = true;
		kura.GetComponent<SojuszRuchWalkaProgram>().zaczete = true;
		WypuscZombie();
	}

	/// <summary>
	/// The full-screen ad of the default zone. Start calls it only from wave 25 on, once a session:
	/// the shown ad sets reklamaBylaWSesji, as the rewarded ad of the menu does.
	/// </summary>
	private void PokazReklameNormalna(){
		if(Advertisement.isReady()){
			Advertisement.Show();
			ZapisGry.zapisGry.reklamaBylaWSesji = true;
		}
	}

	/// <summary>
	/// Started by LiczKuryRutyna when a side looks empty. Both sides are counted again 2 s later, so
	/// that a side empty only for a moment (a new zombie on its way, say) does not end the wave.
	/// With one side still empty the wave ends for good (koniec): the wave's eggs and kills go into
	/// the save, the end board shows the outcome, and the save is written. A win moves poziom on and
	/// resets the loss streak; a loss adds to it. The endless wave (above 100) only ends when the
	/// chicks are gone, and keeps its best score instead. Otherwise the count goes on.
	/// </summary>
	IEnumerator PoliczKuryJeszczeRaz(){
		yield return new WaitForSeconds(2);
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
		listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");
		bool wygrana = listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length > 0 && ZapisGry.zapisGry.poziom < 101;
		if(!wygrana && listaSojusznikow.Length > 0){
			liczeKury = false;
			yield break;
		}
		koniec = true;
		
		// The wave's eggs are added to all eggs, and the wave's kills to the trophies.
		tymczStareCaleDosw = ZapisGry.zapisGry.doswiadczenie;
		tymczNoweDosw = ZapisGry.zapisGry.tenPoziomDosw;
		ZapisGry.zapisGry.doswiadczenie = tymczStareCaleDosw + tymczNoweDosw;
		ZapisGry.zapisGry.chiggenzUbitych += chiggenzUbitychTeraz;
		ZapisGry.zapisGry.deadboomzUbitych += deadboomzUbitychTeraz;
		ZapisGry.zapisGry.spitterUbitych += spitterUbitychTeraz;
		ZapisGry.zapisGry.vomitterUbitych += vomitterUbitychTeraz;
		ZapisGry.zapisGry.boomspitUbitych += boomspitUbitychTeraz;
		ZapisGry.zapisGry.infectoidUbitych += infectoidUbitychTeraz;
		ZapisGry.zapisGry.bombaUbitych += bombaUbitychTeraz;
		ZapisGry.zapisGry.deadmamazUbitych += deadmamazUbitychTeraz;
		
		tablicaKoncowa.SetActive(true);
		eggzTeraz.text = "+" + tymczNoweDosw.ToString();
		allEggzText.text = ZapisGry.zapisGry.doswiadczenie.ToString();
		textDoswiadczenieCale.text = "EGGZ: " + tymczStareCaleDosw.ToString() + " + " + tymczNoweDosw.ToString();
		trofea.text = (chiggenzUbitychTeraz + deadboomzUbitychTeraz + spitterUbitychTeraz + vomitterUbitychTeraz
			+ boomspitUbitychTeraz + infectoidUbitychTeraz + bombaUbitychTeraz + deadmamazUbitychTeraz).ToString();
		
		if(ZapisGry.zapisGry.poziom > 100){
			// The endless wave's score is its eggs.
			textKoncowy.text = "SCORE: " + tymczNoweDosw.ToString();
			nowyRekordEndless = tymczNoweDosw > ZapisGry.zapisGry.punktyWNieskonczonym;
			if(nowyRekordEndless){
				ZapisGry.zapisGry.punktyWNieskonczonym = tymczNoweDosw;
				nowyLepszyWynik.SetActive(true);
			}
			bestScoreEndless.text = "BEST: " + ZapisGry.zapisGry.punktyWNieskonczonym.ToString();
			leadersBtn.SetActive(true);
		}else if(wygrana){
			textKoncowy.text = "WAVE " + ZapisGry.zapisGry.poziom.ToString() + " CLEARED!";
			// The medal is checked before the wave is marked played, and poziom moves on last.
			SprawdzMedal();
			ZapisGry.zapisGry.poziomGrany[ZapisGry.zapisGry.poziom] = true;
			ZapisGry.zapisGry.poziom++;
			ZapisGry.zapisGry.przegranePoKolei = 0;
			fajerwerki.SetActive(true);
			StartCoroutine("Tanczyc");
		}else{
			textKoncowy.text = "WAVE " + ZapisGry.zapisGry.poziom.ToString() + " LOST!";
			// Three in a row give an elixir at the next start (SojuszRuchWalkaProgram.Start).
			ZapisGry.zapisGry.przegranePoKolei++;
		}
		ZapisGry.zapisGry.Zapisz();
		StopCoroutine("PoczatekKoniecSleepRutyna");
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}

	/// <summary>
	/// The running egg count: this wave's eggs and all eggs with them, every 0.2 s of scaled time,
	/// until the wave ends and the end board takes over.
	/// </summary>
	IEnumerator LiczEggz(){
		while(!koniec){
			eggzTeraz.text = "+" + ZapisGry.zapisGry.tenPoziomDosw.ToString();
			allEggzText.text = (ZapisGry.zapisGry.doswiadczenie + ZapisGry.zapisGry.tenPoziomDosw).ToString();
			yield return new WaitForSeconds(0.2f);
		}
	}

	private float pelneZycie;

	/// <summary>
	/// The hen's health bar: its x scale is her life over the life she started with, and it turns
	/// red below a third (the time for an elixir). When she is gone the bar is empty.
	/// </summary>
	IEnumerator UstawLinieZycia(){
		pelneZycie = kura.GetComponent<SojuszRuchWalkaProgram>().zycie;
		while(agentKury != null){
			float czescZycia = Mathf.Clamp01(kura.GetComponent<SojuszRuchWalkaProgram>().zycie / pelneZycie);
			zycieKuryLinia.transform.localScale = new Vector3(czescZycia, 1, 1);
			if(czescZycia < 0.33f){
				zycieKuryLinia.GetComponent<Image>().color = Color.red;
			}else{
				zycieKuryLinia.GetComponent<Image>().color = Color.green;
			}
			yield return new WaitForSeconds(0.1f);
		}
		zycieKuryLinia.transform.localScale = new Vector3(0, 1, 1);
	}

	/// <summary>
	/// Keeps the screen on, and after 2 minutes hands sleep back to the system setting, as in the
	/// menu. Started with the start board and again with the end board; IdzSklep stops it.
	/// </summary>
	IEnumerator PoczatekKoniecSleepRutyna(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		yield return new WaitForSeconds(120.0f);
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// The order buttons' animation, the "over" images in turn every 0.13 s as on the chick
	/// buttons. KuraDoDomu and PisklakiDoKury start it right after setting their order's flag, so the
	/// button to play is the one whose order runs and is not playing yet. It plays as long as the
	/// order lasts, and NapiszIloscJajRuty greys the button meanwhile.
	/// </summary>
	IEnumerator GrajRuchykAni(){
		bool kuraWraca = !wrocPrzyciskAniGra && kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu;
		if(!kuraWraca && (pisklDoKuryPrzyciskAniGra || !pisklakiDoKury)){
			yield break;
		}
		if(kuraWraca){
			wrocPrzyciskAniGra = true;
		}else{
			pisklDoKuryPrzyciskAniGra = true;
		}
		Transform przycisk = kuraWraca ? kuraDoDomuPrzycisk.transform : pisklDoKuryPrzycisk.transform;
		while(agentKury != null && (kuraWraca ? kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu : pisklakiDoKury)){
			for(int klatka = 1; klatka <= 7; klatka++){
				przycisk.FindChild("over" + klatka).GetComponent<Image>().enabled = true;
				yield return new WaitForSeconds(0.13f);
				przycisk.FindChild("over" + klatka).GetComponent<Image>().enabled = false;
			}
		}
		if(kuraWraca){
			wrocPrzyciskAniGra = false;
		}else{
			pisklDoKuryPrzyciskAniGra = false;
		}
	}

	/// <summary>
	/// Started by the pause. The game's clock is stopped then, so the minute is counted in real
	/// time; after it the screen may sleep. Resuming stops this and keeps the screen on again.
	/// </summary>
	IEnumerator SpijPoMinucieRutyna(){
		float koniecCzekania = Time.realtimeSinceStartup + 60;
		while(Time.realtimeSinceStartup < koniecCzekania){
			yield return null;
		}
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>
	/// One group of the wave's zombies comes out in a row at budaZomb: 3, and one more every 10
	/// waves (13 in the endless wave). They take in turn the kinds that the wave's tips have
	/// introduced, the newest first and back to the plain chiggen: deadboom from wave 5, spitter 10,
	/// vomitter 15, boomspit 25, infectoid 30 and bomba 37 (its own prefab), each set up as the
	/// deadmama's eggs set it up. From wave 19 a deadmama (two at wave 100) comes behind them.
	/// </summary>
	void WypuscZombie(){
		int[] rodzajOdFali = {5, 10, 15, 25, 30, 37};
		int rodzaje = 0;
		while(rodzaje < rodzajOdFali.Length && ZapisGry.zapisGry.poziom >= rodzajOdFali[rodzaje]){
			rodzaje++;
		}
		int ilosc = 3 + ZapisGry.zapisGry.poziom / 10;
		for(int i = 0; i < ilosc; i++){
			int rodzaj = rodzaje - i % (rodzaje + 1);
			Vector3 miejsce = budaZomb.transform.position + new Vector3((i - (ilosc - 1) / 2f) * 2, 0, 0);
			GameObject zombie = Instantiate(rodzaj == 6 ? pisklakBomba : pisklakWrog, miejsce, budaZomb.transform.rotation) as GameObject;
			WrogRuchWalkaProgram skrypt = zombie.GetComponent<WrogRuchWalkaProgram>();
			switch(rodzaj){
			case 1: skrypt.smiercWybuch = true; break;
			case 2: skrypt.plujekZomb = true; skrypt.promienAtaku = 5f; zombie.GetComponent<NavMeshAgent>().stoppingDistance = 4; break;
			case 3: skrypt.rzygacz = true; skrypt.promienAtaku = 2f; break;
			case 4: skrypt.granatZomb = true; skrypt.promienAtaku = 5f; skrypt.przyciaganieZiemi = 9; zombie.GetComponent<NavMeshAgent>().stoppingDistance = 4; break;
			case 5: skrypt.infekcja = true; break;
			}
		}
		for(int i = 0; ZapisGry.zapisGry.poziom >= 19 && i < (ZapisGry.zapisGry.poziom == 100 ? 2 : 1); i++){
			kuraWrogJest = Instantiate(kuraWrog, budaZomb.transform.position + new Vector3(i * 4, 0, 4), budaZomb.transform.rotation) as GameObject;
		}
	}

	/// <summary>
	/// The attack order (kuraRuszajPrzycisk): the hen starts her target search, as chicks do from
	/// their Start, and walks to the nearest zombie to fight. Not while she runs home.
	/// </summary>
	public void KuraRuszaj(){
		if(agentKury != null && !kura.GetComponent<SojuszRuchWalkaProgram>().biegDoDomu){
			kura.GetComponent<SojuszRuchWalkaProgram>().StopCoroutine("ZnajdzCeleRuty");
			kura.GetComponent<SojuszRuchWalkaProgram>().moznaSzukacCele = true;
		}
	}

	/// <summary>
	/// The elixir button (zastrzykPrzycisk): one elixir less in the wave and in the save. While the
	/// hen's life bar is red her life comes back; else 3 eggs of random chicks hatch at her. The
	/// elixir's effect shows at zastrzykPrzycFx, as in the menu, and the button plays its animation.
	/// With none left, or while the button plays, nothing happens.
	/// </summary>
	public void UzyjZastrzyk(){
		if(iloscZastrzyk > 0 && !zastrzykPrzyciskAniGra && agentKury != null){
			iloscZastrzyk--;
			ZapisGry.zapisGry.zastrzykiIlosc--;
			ZapisGry.zapisGry.Zapisz();
			if(zycieKuryLinia.GetComponent<Image>().color == Color.red){
				kura.GetComponent<SojuszRuchWalkaProgram>().zycie = pelneZycie;
			}else{
				for(int i = 0; i < 3; i++){
					GameObject jajoJest = Instantiate(Resources.Load("jajo"), kura.transform.position, kura.transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania = kura.transform.position;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak = UnityEngine.Random.Range(1, 9);
				}
			}
			Instantiate(zastrzykJest, zastrzykPrzycFx.transform.position, zastrzykPrzycFx.transform.rotation);
			StartCoroutine("GrajZastrzykAni");
		}
	}

	/// <summary>
	/// The elixir button's animation, its "over" images in turn every 0.13 s as on the other
	/// buttons; NapiszIloscJajRuty greys the button meanwhile.
	/// </summary>
	IEnumerator GrajZastrzykAni(){
		zastrzykPrzyciskAniGra = true;
		for(int klatka = 1; klatka <= 7; klatka++){
			zastrzykPrzycisk.transform.FindChild("over" + klatka).GetComponent<Image>().enabled = true;
			yield return new WaitForSeconds(0.13f);
			zastrzykPrzycisk.transform.FindChild("over" + klatka).GetComponent<Image>().enabled = false;
		}
		zastrzykPrzyciskAniGra = false;
	}
}
