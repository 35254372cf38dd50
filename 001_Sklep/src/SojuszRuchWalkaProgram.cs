/*
 * Drives one allied unit, either the hen (matula) or one of her chick variants chosen by public
 * boolean type flags. Start reads the save object ZapisGry.zapisGry and resolves scene objects;
 * for the hen it turns experience into per-tier egg counts, mirrors them into SterujacyProgram on
 * the floor object, and shows the matching buttons and notices. Update re-arms a 0.1-second target
 * search loop (ZnajdzCeleRuty), starts ToczJajo on clicks for the hen, and picks one attack
 * routine per unit type; Update clears gotowyDoAtaku as it starts an attack, and the routine sets
 * it back when it ends. Incoming damage arrives through the public zmniejszZycie, which plays a
 * knock-back via WylaczLot and destroys the unit, sending the chicks into a panic when the hen
 * dies. The enemy array is a snapshot refreshed only at set points, so every scan over it skips
 * destroyed entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SojuszRuchWalkaProgram : MonoBehaviour {
	/// <summary>
	/// Retreat flag read by ZnajdzCeleRuty: when it or pisklakiDoKury is set, the hen heads for the
	/// dom object and chicks head for kura instead of the nearest enemy.
	/// </summary>
	public bool biegDoDomu = false;
	/// <summary>
	/// Set on each tagged chick by PanikaRutyna when the hen dies, together with pointing kura at
	/// the panic point.
	/// </summary>
	public bool pisklakiDoKury = false;
	/// <summary>
	/// True for the hen, false for chicks; it selects the death effect, the egg logic in Start,
	/// click handling in Update and the melee reach rules.
	/// </summary>
	public bool matula;
	public float agentDystansCzekaj;
	/// <summary>
	/// Stopping distance given to the hen's NavMeshAgent once an enemy is within 2 units of her
	/// beak or once she takes a hit.
	/// </summary>
	public float agentDystansWalka;
	/// <summary>
	/// When true, AtakujRutyna hits every enemy within promienAtaku of this unit instead of only
	/// the nearest one.
	/// </summary>
	public bool atakWPromieniu;
	/// <summary>
	/// Remaining health; zmniejszZycie destroys the unit only once it drops strictly below zero, so
	/// a unit at exactly 0 survives.
	/// </summary>
	public float zycie;
	public float sila;
	/// <summary>
	/// Reach compared against enemy distance in Update; for the hen it is rewritten every frame to
	/// 1 or 0.5, for chicks it keeps its Inspector value and is also handed to projectiles.
	/// </summary>
	public float promienAtaku;
	/// <summary>
	/// Chick type flags. Update routes ninja and emp to the area melee path, plujek and granat to
	/// Pluj, ogien to Ogien, and a chick with none of these five to single-target melee; latajacy
	/// swaps NavMesh movement for Lataj.
	/// </summary>
	public bool ninja;
	public bool plujek;
	public bool emp;
	public bool granat;
	public bool ogien;
	public bool latajacy;
	/// <summary>
	/// Target chicks run to while retreating; Start sets it to the kura-moja object for chicks, and
	/// PanikaRutyna replaces it with the panic point.
	/// </summary>
	public GameObject kura;
	/// <summary>
	/// Scratch reference set by each enemy lookup in Update, AtakujRutyna and Ogien; the attack
	/// code treats an object without WrogRuchWalkaProgram as an enemy egg.
	/// </summary>
	public WrogRuchWalkaProgram skryptJest;
	public SojuszRuchWalkaProgram skryptJestSojusz;
	private GameObject podloga;
	/// <summary>
	/// Read by Update to allow egg rolling and by NoweSkrzynieIZastrzykRuty to suppress notices;
	/// this class only reads it.
	/// </summary>
	public bool zaczete = false;
	[SerializeField] private string etykietaPrzeciwnika;
	private Transform dom;
	private NavMeshAgent agent;
	/// <summary>
	/// Snapshot of tagged enemies; destroyed entries stay in it as null until the next refresh in
	/// ZnajdzCeleRuty or AtakujRutyna, so every loop over it checks for null.
	/// </summary>
	private GameObject[] listaPrzeciwnikow;
	private GameObject[] listaSojusznikow;
	private List<Transform> listaCelowWZasiegu;
	private List<Transform> listaSojuszWZasiegu;
	/// <summary>
	/// Current target: the flight destination for Lataj and the single-target victim in
	/// AtakujRutyna.
	/// </summary>
	private Transform cel;
	private GameObject jajo;
	private GameObject smiercFx;
	private GameObject pocisk;
	private Transform celPlucia;
	private Animator zestawAnimacjiKury;
	/// <summary>
	/// True while a knock-back push from WylaczLot is waiting to be undone.
	/// </summary>
	private bool wylaczamLot = false;
	/// <summary>
	/// Re-arm flag for the target search: Update clears it and starts ZnajdzCeleRuty, which sets it
	/// again after 0.1 seconds, so only one search runs at a time.
	/// </summary>
	public bool moznaSzukacCele = false;
	/// <summary>
	/// Selected egg tier, 1 to 8; ToczJajo advances it past empty tiers.
	/// </summary>
	public int wybranyPisklak = 1;
	private bool pokazNowyZastrzyk = false;
	/// <summary>
	/// Eggs left per tier. For the hen, Start adds one per experience threshold passed (up to 3 for
	/// tier 1 and 6 for each other tier) and ToczJajo spends them.
	/// </summary>
	public int maxJaj1 = 0;
	public int maxJaj2 = 0;
	public int maxJaj3 = 0;
	public int maxJaj4 = 0;
	public int maxJaj5 = 0;
	public int maxJaj6 = 0;
	public int maxJaj7 = 0;
	public int maxJaj8 = 0;
	/// <summary>
	/// Count of eggs rolled; ToczJajo increments it on the normal tier path but not when tier 8
	/// wraps around to an earlier tier.
	/// </summary>
	public int liczRolowania;
	[SerializeField] private float szybkoscRolowaniaJaj;
	/// <summary>
	/// Launch angle and gravity values copied onto each projectile spawned by Pluj.
	/// </summary>
	public float katPlucia = 45f;
	public float przyciaganieZiemi = 15f;
	/// <summary>
	/// Cleared when an egg is rolled and set again one second later, limiting the hen to one egg
	/// per second.
	/// </summary>
	public bool moznaToczycJajo = true;
	/// <summary>
	/// Attack cooldown: Update clears it when it starts an attack routine and that routine sets it
	/// back when done.
	/// </summary>
	private bool gotowyDoAtaku = true;
	[SerializeField] private GameObject cialo;
	[SerializeField] private GameObject dziob;
	[SerializeField] private GameObject ogienCentrum;
	[SerializeField] private GameObject ogienZrodlo;
	[SerializeField] private GameObject cialoSkora;
	[SerializeField] private GameObject skrzynia2;
	[SerializeField] private GameObject skrzynia3;
	[SerializeField] private GameObject skrzynia4;
	[SerializeField] private GameObject skrzynia5;
	[SerializeField] private GameObject skrzynia6;
	[SerializeField] private GameObject skrzynia7;
	[SerializeField] private GameObject skrzynia8;
	[SerializeField] private GameObject piskle1Przycisk;
	[SerializeField] private GameObject piskle2Przycisk;
	[SerializeField] private GameObject piskle3Przycisk;
	[SerializeField] private GameObject piskle4Przycisk;
	[SerializeField] private GameObject piskle5Przycisk;
	[SerializeField] private GameObject piskle6Przycisk;
	[SerializeField] private GameObject piskle7Przycisk;
	[SerializeField] private GameObject piskle8Przycisk;
	[SerializeField] private GameObject zastrzykPrzycisk;
	[SerializeField] private GameObject tablicaNowaSkrzynia;
	[SerializeField] private GameObject skrzynia2obraz;
	[SerializeField] private GameObject skrzynia3obraz;
	[SerializeField] private GameObject skrzynia4obraz;
	[SerializeField] private GameObject skrzynia5obraz;
	[SerializeField] private GameObject skrzynia6obraz;
	[SerializeField] private GameObject skrzynia7obraz;
	[SerializeField] private GameObject skrzynia8obraz;
	[SerializeField] private GameObject zastrzykObraz;
	[SerializeField] private UnityEngine.UI.Text infoSkrzynia;
	[SerializeField] public GameObject tapHere;
	[SerializeField] private GameObject krzyk;
	[SerializeField] private GameObject ogon;
	[SerializeField] private GameObject grzebien1;
	[SerializeField] private GameObject grzebien2;
	/// <summary>
	/// Indexed 0 to 4 by UstawSkore; a flying chick needs at least five clips.
	/// </summary>
	[SerializeField] private AudioClip[] chickFightSounds;
	/// <summary>
	/// Sound-effect and music switches copied from the save in Start; every clip played here is
	/// gated by fxOn.
	/// </summary>
	private bool fxOn = true;
	private bool muzaOn = true;

	/// <summary>
	/// Runs once: caches scene objects and resources, sets up flying or walking behaviour, and for
	/// the hen derives egg counts and UI from saved progress.
	/// </summary>
	void Start(){
		fxOn = ZapisGry.zapisGry.soundOn;
		muzaOn = ZapisGry.zapisGry.musicOn;
		dom = GameObject.Find ("dom").transform;
		podloga = GameObject.Find ("podloga");
		agent = GetComponent<NavMeshAgent>();
		// Initial enemy snapshot; Update checks its length before any attack test.
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (etykietaPrzeciwnika);
		zestawAnimacjiKury = cialo.GetComponent<Animator>();
		// A flying chick keeps the flying animation on and never starts SprawdzRuch, so its walk
		// animation is never driven.
		if(latajacy) {
			ogon.SetActive(true);
			zestawAnimacjiKury.SetBool("lec", true);
		}
		else StartCoroutine ("SprawdzRuch");
		// Chicks start searching at once and follow kura-moja; the hen's search stays off until
		// moznaSzukacCele is set true.
		if(!matula) {
			kura = GameObject.Find("kura-moja");
			moznaSzukacCele = true;
		}
		else {
			moznaSzukacCele = false;
		}
		jajo = Resources.Load ("jajo") as GameObject;
		pocisk = Resources.Load ("slina") as GameObject;
		if(ogien) {
			ogienZrodlo.SetActive(true);
			grzebien1.SetActive(true);
			grzebien2.SetActive(true);
		}
		if(granat) grzebien2.SetActive(true);
		// Flying units leave the NavMesh: the agent is disabled and Lataj moves the transform
		// directly, so ZnajdzCeleRuty sets cel for them instead of a path.
		if(latajacy) {
			agent.enabled=false;
			gameObject.GetComponent<Collider>().enabled=true;
			StartCoroutine ("Lataj");
		}
		StartCoroutine ("UstawSkore");
		if(matula) {
			smiercFx = Resources.Load ("kuraSmierc") as GameObject;
			// Each passed experience threshold adds one egg to a tier. Example: doswiadczenie 500
			// passes 60, 130, 220, 330 and 460, giving maxJaj1 = 3 and maxJaj2 = 2 with every
			// higher tier at 0; at 22060 or more every tier from 2 to 8 holds 6.
			if(ZapisGry.zapisGry.doswiadczenie >= 60) maxJaj1++;
			if(ZapisGry.zapisGry.doswiadczenie >= 130) maxJaj1++;
			if(ZapisGry.zapisGry.doswiadczenie >= 220) maxJaj1++;
			if(ZapisGry.zapisGry.doswiadczenie >= 330) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 460) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 610) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 780) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 970) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 1180) maxJaj2++;
			if(ZapisGry.zapisGry.doswiadczenie >= 1410) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 1660) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 1930) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 2220) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 2530) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 2860) maxJaj3++;
			if(ZapisGry.zapisGry.doswiadczenie >= 3210) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 3580) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 3970) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 4380) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 4810) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 5260) maxJaj4++;
			if(ZapisGry.zapisGry.doswiadczenie >= 5730) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 6220) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 6730) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 7260) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 7810) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 8380) maxJaj5++;
			if(ZapisGry.zapisGry.doswiadczenie >= 8970) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 9580) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 10210) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 10860) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 11530) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 12220) maxJaj6++;
			if(ZapisGry.zapisGry.doswiadczenie >= 12930) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 13660) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 14410) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 15180) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 15970) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 16780) maxJaj7++;
			if(ZapisGry.zapisGry.doswiadczenie >= 17610) maxJaj8++;
			if(ZapisGry.zapisGry.doswiadczenie >= 18460) maxJaj8++;
			if(ZapisGry.zapisGry.doswiadczenie >= 19330) maxJaj8++;
			if(ZapisGry.zapisGry.doswiadczenie >= 20220) maxJaj8++;
			if(ZapisGry.zapisGry.doswiadczenie >= 21130) maxJaj8++;
			if(ZapisGry.zapisGry.doswiadczenie >= 22060) maxJaj8++;
			// After three or more losses in a row one elixir is granted, the streak is reset and
			// the save is written at once; pokazNowyZastrzyk makes the notice routine show it.
			if(ZapisGry.zapisGry.przegranePoKolei >= 3) {
				ZapisGry.zapisGry.zastrzykiIlosc++;
				ZapisGry.zapisGry.przegranePoKolei=0;
				podloga.GetComponent<SterujacyProgram>().iloscZastrzyk++;
				ZapisGry.zapisGry.Zapisz();
				pokazNowyZastrzyk=true;
			}
			// Started before the counts and buttons below are set, but it reads only the maxJaj
			// values, zaczete and pokazNowyZastrzyk, all already final at this point.
			StartCoroutine("NoweSkrzynieIZastrzykRuty");
			// SterujacyProgram keeps its own copy of each tier count; ToczJajo writes it back
			// after every egg so the two stay equal.
			podloga.GetComponent<SterujacyProgram>().iloscJaj1=maxJaj1;
			podloga.GetComponent<SterujacyProgram>().iloscJaj2=maxJaj2;
			podloga.GetComponent<SterujacyProgram>().iloscJaj3=maxJaj3;
			podloga.GetComponent<SterujacyProgram>().iloscJaj4=maxJaj4;
			podloga.GetComponent<SterujacyProgram>().iloscJaj5=maxJaj5;
			podloga.GetComponent<SterujacyProgram>().iloscJaj6=maxJaj6;
			podloga.GetComponent<SterujacyProgram>().iloscJaj7=maxJaj7;
			podloga.GetComponent<SterujacyProgram>().iloscJaj8=maxJaj8;
			// A tier's button and crate become visible only when it holds at least one egg.
			if(maxJaj2>0) {
				piskle2Przycisk.SetActive(true);
				skrzynia2.SetActive(true);
			}
			if(maxJaj3>0) {
				piskle3Przycisk.SetActive(true);
				skrzynia3.SetActive(true);
			}
			if(maxJaj4>0) {
				piskle4Przycisk.SetActive(true);
				skrzynia4.SetActive(true);
			}
			if(maxJaj5>0) {
				piskle5Przycisk.SetActive(true);
				skrzynia5.SetActive(true);
			}
			if(maxJaj6>0) {
				piskle6Przycisk.SetActive(true);
				skrzynia6.SetActive(true);
			}
			if(maxJaj7>0) {
				piskle7Przycisk.SetActive(true);
				skrzynia7.SetActive(true);
			}
			if(maxJaj8>0) {
				piskle8Przycisk.SetActive(true);
				skrzynia8.SetActive(true);
			}
			// maxJaj8 reaches 6 only at 22060 experience or more, the last threshold.
			if(maxJaj8==6) {
				zastrzykPrzycisk.SetActive(true);
			}
		}
		else {
			smiercFx = Resources.Load ("pisklSmierc") as GameObject;
		}
	}

	/// <summary>
	/// Polls every frame: re-arms the target search, handles clicks for egg rolling, then starts at
	/// most one attack routine, since each branch requires gotowyDoAtaku and clears it.
	/// </summary>
	void Update() {
		if(moznaSzukacCele) {
			moznaSzukacCele=false;
			StartCoroutine("ZnajdzCeleRuty");
		}
		// Only the hen rolls eggs, and only after zaczete is set, while moznaToczycJajo is true
		// and SterujacyProgram's pisklPrzyciskAniGra is false.
		if(Input.GetMouseButtonDown(0) && moznaToczycJajo && matula && zaczete && !podloga.GetComponent<SterujacyProgram>().pisklPrzyciskAniGra) {
			StartCoroutine("ToczJajo");
		}
		// Attacks are tested only while the snapshot is non-empty and SterujacyProgram's agentKury
		// is not null.
		if(listaPrzeciwnikow.Length>0 && podloga.GetComponent<SterujacyProgram>().agentKury!=null) {
			// Hen: within 2 units of her beak the nearest enemy switches her to the fight stopping
			// distance and sets her reach to 1 for an enemy hen or 0.5 otherwise; farther away the
			// reach is 0.5. Each SzukajNajblizszegoPrzeciwnika call rescans the whole array.
			if(matula && gotowyDoAtaku && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow)!=null){
				if( Vector3.Distance(dziob.transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < 2){
					agent.stoppingDistance=agentDystansWalka;
					skryptJest = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
					if(skryptJest!=null) {
						if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent<WrogRuchWalkaProgram>().matula) promienAtaku=1f;
						else promienAtaku=0.5f;
					}
				}
				else promienAtaku=0.5f;
				if( Vector3.Distance(dziob.transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku){
					StartCoroutine("AtakujRutyna");
					gotowyDoAtaku=false;
				}
			}
			// Plain melee chicks measure from the beak against their Inspector reach.
			if(!matula && gotowyDoAtaku && !ninja && !plujek && !emp && !granat && !ogien && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow)!=null){
				if( Vector3.Distance(dziob.transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku){
					StartCoroutine("AtakujRutyna");
					gotowyDoAtaku=false;
				}
			}
			// Ninja and emp chicks measure from their own position, the same centre
			// SzukajPrzeciwnikowWPromieniu uses in AtakujRutyna.
			if(!matula && gotowyDoAtaku && (ninja || emp)){
				if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow)!=null && Vector3.Distance(transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku){
					StartCoroutine("AtakujRutyna");
					gotowyDoAtaku=false;
				}
			}
			// Spitting and grenade chicks fire a projectile through Pluj when the nearest enemy is
			// within reach of the beak.
			if(!matula && gotowyDoAtaku && (plujek || granat)){
				if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow)!=null && Vector3.Distance(dziob.transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku){
					StartCoroutine("Pluj");
					gotowyDoAtaku=false;
				}
			}
			// Fire chicks measure from ogienCentrum, the same centre Ogien uses to find victims.
			if(!matula && gotowyDoAtaku && ogien && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow)!=null && Vector3.Distance(ogienCentrum.transform.position , (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku){
				StartCoroutine("Ogien");
				gotowyDoAtaku=false;
			}
		}

	}

	/// <summary>
	/// One pass of the target search: refresh the snapshot, set a destination, then re-arm Update
	/// after 0.1 seconds.
	/// </summary>
	IEnumerator ZnajdzCeleRuty() {
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (etykietaPrzeciwnika);
		if(listaPrzeciwnikow.Length>0) {
			// Normal case: walkers path to the nearest enemy through the agent, flyers just aim
			// cel at it for Lataj.
			if(!biegDoDomu && !pisklakiDoKury) {
				if(!latajacy) {
					agent.SetDestination(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position);
				}
				else cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
			}
			else {
				// Retreat: the hen walks to dom, chicks walk or fly to kura.
				if(matula) agent.SetDestination(dom.position);
				if(!matula) {
					if(!latajacy) {
						agent.SetDestination(kura.transform.position);
					}
					else cel = kura.transform;
				}
			}
			yield return new WaitForSeconds(0.1f);
			moznaSzukacCele=true;
		}
		else {
			// No enemies left: below level 101 the agent is stopped by zeroing its speed and
			// moznaSzukacCele is not set again, so the loop ends; from level 101 on the loop keeps
			// polling and still follows the retreat flags.
			if(ZapisGry.zapisGry.poziom<101) {
				if(agent!=null) agent.speed=0f; //zatrzymuje
			}
			else {
				if(biegDoDomu || pisklakiDoKury) { //wraca
					if(matula) agent.SetDestination(dom.position);
					if(!matula) {
						if(!latajacy) {
							agent.SetDestination(kura.transform.position);
						}
						else cel = kura.transform;
					}
				}
				yield return new WaitForSeconds(0.1f);
				moznaSzukacCele=true;
			}
		}
	}

	/// <summary>
	/// Linear scan for the nearest non-null enemy by squared distance, which orders the same as
	/// distance without a square root; returns null when the array is empty or every entry is
	/// destroyed.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnika(GameObject[] przeciwnicy) {
		Transform wynik = null;
		float odleglosc = float.PositiveInfinity;
		Vector3 pozycja = transform.position;
		foreach(GameObject przeciwnik in przeciwnicy) {
			if(przeciwnik!=null) {
				Vector3 kierunek = przeciwnik.transform.position - pozycja;
				float kwadratOdleglosci = kierunek.sqrMagnitude;
				if(kwadratOdleglosci < odleglosc){
					odleglosc = kwadratOdleglosci;
					wynik = przeciwnik.transform;
				}
			}
		}
		return wynik;
	}

	/// <summary>
	/// Melee attack; when it hits, about one second passes before gotowyDoAtaku is set again (0.5 +
	/// 0.5 on the area path, 0.2 + 0.3 + 0.5 on the single-target path).
	/// </summary>
	IEnumerator AtakujRutyna() {
		cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
		if(atakWPromieniu) {
			// Area path: every enemy within promienAtaku of this unit's position is hit with sila;
			// an object without WrogRuchWalkaProgram is stopped as an enemy egg. The sound plays
			// once per target.
			listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniu(listaPrzeciwnikow, promienAtaku);
			if(listaCelowWZasiegu.Count>0) {
				zestawAnimacjiKury.SetBool("bij", true);
				if(ninja) StartCoroutine("RotateARound360");
				if(emp) krzyk.particleSystem.Play();
				foreach(Transform celWZasiegu in listaCelowWZasiegu) {
					if(celWZasiegu !=null) {
						skryptJest = celWZasiegu.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
						if(skryptJest!=null) {
							celWZasiegu.gameObject.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(sila);
							if(fxOn) cialo.audio.Play();
						}
						else {
							celWZasiegu.gameObject.GetComponent<JajoRuchWrogProgram>().jajoStop=true;
							if(fxOn) cialo.audio.Play();
						}
					}
				}
				yield return new WaitForSeconds(0.5f);
			}
		}
		// Single-target path, skipped for area, grenade and spitting units.
		if(cel!=null && !atakWPromieniu && !granat && !plujek) {
			skryptJest = cel.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
			if(skryptJest!=null) {
				// Hen against enemy hen uses the bij-kure animation, cleared after 0.2 seconds;
				// every other pairing uses bij.
				if(cel.gameObject.GetComponent<WrogRuchWalkaProgram>().matula && matula) zestawAnimacjiKury.SetBool("bij-kure", true);
				else zestawAnimacjiKury.SetBool("bij", true);
			}
			else zestawAnimacjiKury.SetBool("bij", true);
			yield return new WaitForSeconds(0.2f);
			if(matula && zestawAnimacjiKury.GetBool("bij-kure")) zestawAnimacjiKury.SetBool("bij-kure", false);
			yield return new WaitForSeconds(0.3f);
			// cel is checked again because the target can be destroyed during the 0.5 seconds of
			// waiting; damage lands only at the end of that wait.
			if(cel!=null) {
				skryptJest = cel.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
				if(skryptJest!=null) {
					cel.gameObject.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(sila);
					if(fxOn) cialo.audio.Play();
				}
				else {
					cel.gameObject.GetComponent<JajoRuchWrogProgram>().jajoStop=true;
					if(fxOn) cialo.audio.Play();
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		zestawAnimacjiKury.SetBool("bij", false);
		// The snapshot is refreshed so enemies destroyed by this attack drop out before the next
		// one.
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (etykietaPrzeciwnika);
		gotowyDoAtaku=true;
	}

	/// <summary>
	/// Public entry for incoming damage: subtracts cios, plays the knock-back, and destroys the
	/// unit when health goes below zero. Example: zycie 10 hit twice for 5 ends at 0 and survives;
	/// a third hit takes it to -5 and destroys it.
	/// </summary>
	public void zmniejszZycie(float cios) {
		zycie = zycie - cios;
		if(!latajacy) zestawAnimacjiKury.SetBool("lec", true);
		StartCoroutine("WylaczLot");
		// The hen's first hit switches her to the fight stopping distance and plays her own sound;
		// the comparison keeps later hits from replaying it.
		if(matula && agent.stoppingDistance!=agentDystansWalka) {
			agent.stoppingDistance=agentDystansWalka;
			if(fxOn) gameObject.audio.Play();
		}
		if(zycie<0) {
			// StartCoroutine runs PanikaRutyna up to its first yield right away, so the chicks are
			// retargeted in this call before Destroy takes effect at the end of the frame.
			if(matula) StartCoroutine("PanikaRutyna");
			GameObject smierc = Instantiate (smiercFx, transform.position, transform.rotation) as GameObject;
			Destroy (gameObject);
		}
	}


	/// <summary>
	/// Collects every non-null enemy whose true distance (Vector3.Distance, not squared) from this
	/// unit is strictly below promien; returns an empty list when none qualify.
	/// </summary>
	private List<Transform> SzukajPrzeciwnikowWPromieniu(GameObject[] przeciwnicy, float promien) {
		List<Transform> wynik = new List<Transform>();
		wynik.Clear();
		foreach(GameObject przeciwnik in przeciwnicy) {
			if(przeciwnik!=null) {
				float kwadratOdleglosci = Vector3.Distance(transform.position, przeciwnik.transform.position);
				if(kwadratOdleglosci < promien) {
					wynik.Add(przeciwnik.transform);
				}
			}
		}
		return wynik;
	}

	/// <summary>
	/// Same test measured from zrodlo instead of this unit; Ogien uses it for both enemies and
	/// allies.
	/// </summary>
	private List<Transform> SzukajPrzeciwnikowWPromieniuGranatu(GameObject[] przeciwnicy, float promien, Transform zrodlo) {
		List<Transform> wynik = new List<Transform>();
		wynik.Clear();
		foreach(GameObject przeciwnik in przeciwnicy) {
			if(przeciwnik!=null) {
				float kwadratOdleglosci = Vector3.Distance(zrodlo.position, przeciwnik.transform.position);
				if(kwadratOdleglosci < promien) {
					wynik.Add(przeciwnik.transform);
				}
			}
		}
		return wynik;
	}

	/// <summary>
	/// Same test as SzukajPrzeciwnikowWPromieniuGranatu, applied to an ally array.
	/// </summary>
	private List<Transform> SzukajSojuszuWPromieniuGranatu(GameObject[] sojusznicy, float promien, Transform zrodlo) {
		List<Transform> wynik = new List<Transform>();
		wynik.Clear();
		foreach(GameObject sojusznik in sojusznicy) {
			if(sojusznik!=null) {
				float kwadratOdleglosci = Vector3.Distance(zrodlo.position, sojusznik.transform.position);
				if(kwadratOdleglosci < promien) {
					wynik.Add(sojusznik.transform);
				}
			}
		}
		return wynik;
	}

	/// <summary>
	/// Spins the unit once around world up: 16 steps of 22.5 degrees make 360, each at least a
	/// frame apart.
	/// </summary>
	private IEnumerator RotateARound360() {
		for(int i=1; i<17; i++) {
			transform.Rotate(Vector3.up,22.5f, Space.World);
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Turns toward the nearest enemy, spawns one slina projectile set up with this unit's target,
	/// flags, arc and damage, and keeps gotowyDoAtaku cleared for one second.
	/// </summary>
	private IEnumerator Pluj() {
		celPlucia = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
		Vector3 targetDir = celPlucia.position - transform.position;
		// The turn is capped at 100 * deltaTime radians for this one call, about 1.7 radians at 60
		// frames per second.
		float step = 100 * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
		transform.rotation = Quaternion.LookRotation(newDir);
		if(celPlucia!=null) {
			GameObject slinaJest = Instantiate (pocisk, transform.position, transform.rotation) as GameObject;
			// samoZniszczenie gets everything it needs to fly and deal damage itself; rodzic
			// points back at this unit.
			slinaJest.GetComponent<samoZniszczenie>().cel=celPlucia;
			slinaJest.GetComponent<samoZniszczenie>().etykietaPrzeciwnika="wrog";
			slinaJest.GetComponent<samoZniszczenie>().plujek=plujek;
			slinaJest.GetComponent<samoZniszczenie>().granat=granat;
			slinaJest.GetComponent<samoZniszczenie>().katPlucia=katPlucia;
			slinaJest.GetComponent<samoZniszczenie>().przyciaganieZiemi=przyciaganieZiemi;
			slinaJest.GetComponent<samoZniszczenie>().rodzic=gameObject;
			slinaJest.GetComponent<samoZniszczenie>().promienAtaku=promienAtaku;
			slinaJest.GetComponent<samoZniszczenie>().sila=sila;
			// Grenades are drawn 0.1 larger on each axis than plain spit.
			if(granat) slinaJest.transform.localScale+=new Vector3(0.1f,0.1f,0.1f);
			if(fxOn) cialo.audio.Play();
		}
		yield return new WaitForSeconds(1f);
		gotowyDoAtaku=true;
	}

	/// <summary>
	/// Fire burst centred on ogienCentrum: every enemy and every ally within promienAtaku of it is
	/// hit with sila, except this unit itself, then a one-second cooldown follows.
	/// </summary>
	private IEnumerator Ogien() {
		listaSojusznikow = GameObject.FindGameObjectsWithTag ("sojusz");
		listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaPrzeciwnikow, promienAtaku, ogienCentrum.transform);
		listaSojuszWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaSojusznikow, promienAtaku, ogienCentrum.transform);
		foreach(Transform celWZasiegu in listaCelowWZasiegu) {
			if(celWZasiegu !=null) {
				skryptJest = celWZasiegu.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
				if(skryptJest!=null) {
					celWZasiegu.gameObject.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(sila);
				}
				else {
					celWZasiegu.gameObject.GetComponent<JajoRuchWrogProgram>().jajoStop=true;
				}
			}
		}
		// Allies are damaged too; an ally object without SojuszRuchWalkaProgram is handled as an
		// own egg through JajoRuchProgram and stopped.
		foreach(Transform sojuszWZasiegu in listaSojuszWZasiegu) {
			if(sojuszWZasiegu !=null) {
				skryptJestSojusz = sojuszWZasiegu.gameObject.GetComponent("SojuszRuchWalkaProgram") as SojuszRuchWalkaProgram;
				if(skryptJestSojusz!=null) {
					// The self check keeps the firing chick from burning itself.
					if(skryptJestSojusz!=gameObject.GetComponent<SojuszRuchWalkaProgram>()) sojuszWZasiegu.gameObject.GetComponent<SojuszRuchWalkaProgram>().zmniejszZycie(sila);
				}
				else {
					sojuszWZasiegu.gameObject.GetComponent<JajoRuchProgram>().jajoStop=true;
				}
			}
		}
		ogienZrodlo.particleSystem.Play();
		if(fxOn) cialo.audio.Play();
		yield return new WaitForSeconds(1f);
		gotowyDoAtaku=true;
	}

	/// <summary>
	/// Endless flight loop for flying chicks: two 0.2-unit steps toward cel per cycle, each
	/// followed by a 0.04-second wait, so at most about 0.4 units per 0.08 seconds, roughly 5 units
	/// per second.
	/// </summary>
	private IEnumerator Lataj() {
		while(true) {
			if(cel!=null) {
				transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
				yield return new WaitForSeconds(0.04f);
				// cel is checked again after the wait because the target can be destroyed
				// meanwhile; only this second step pins height to 1.5 and turns the body.
				if(cel!=null) {
					transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
					transform.position=new Vector3(transform.position.x, 1.5f, transform.position.z);
					Vector3 targetDir = cel.transform.position - transform.position;
					// Turning is capped at 0.1 radian per cycle; pitch is then cleared and roll
					// set to 360, which equals zero, so the flyer stays level.
					Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f);
					transform.rotation = Quaternion.LookRotation(newDir);
					transform.eulerAngles=new Vector3(0,transform.eulerAngles.y, 360);
				}
			}
			yield return new WaitForSeconds(0.04f);
		}
	}

	/// <summary>
	/// Rolls one egg toward the clicked floor point. Starting at wybranyPisklak, each tier block
	/// either spends an egg of that tier or advances the selection so the next block tries the
	/// following tier in the same call; after a spawn the selection equals the tier just used, so
	/// no later block matches and only one egg is rolled.
	/// </summary>
	private IEnumerator ToczJajo() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Clicks that do not hit the floor object roll nothing.
		if(Physics.Raycast (ray, out hit) && hit.collider.gameObject==podloga) {
			// Example: wybranyPisklak 2 with maxJaj2 0 and maxJaj3 4 skips to 3, spawns a tier-3
			// egg and leaves maxJaj3 at 3 with tier 3 selected.
			if(wybranyPisklak==1) {
				if(maxJaj1>0) {
					// Each spend updates the local count, mirrors it into SterujacyProgram and
					// spawns the egg at the hen with the roll speed, the hit point and the tier.
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj1--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj1=maxJaj1;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=1;
					liczRolowania+=1;
				}
				else wybranyPisklak=2;
			}
			if(wybranyPisklak==2) {
				if(maxJaj2>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj2--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj2=maxJaj2;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=2;
					liczRolowania+=1;
				}
				else wybranyPisklak=3;
			}
			if(wybranyPisklak==3) {
				if(maxJaj3>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj3--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj3=maxJaj3;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=3;
					liczRolowania+=1;
				}
				else wybranyPisklak=4;
			}
			if(wybranyPisklak==4) {
				if(maxJaj4>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj4--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj4=maxJaj4;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=4;
					liczRolowania+=1;
				}
				else wybranyPisklak=5;
			}
			if(wybranyPisklak==5) {
				if(maxJaj5>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj5--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj5=maxJaj5;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=5;
					liczRolowania+=1;
				}
				else wybranyPisklak=6;
			}
			if(wybranyPisklak==6) {
				if(maxJaj6>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj6--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj6=maxJaj6;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=6;
					liczRolowania+=1;
				}
				else wybranyPisklak=7;
			}
			if(wybranyPisklak==7) {
				if(maxJaj7>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj7--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj7=maxJaj7;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=7;
					liczRolowania+=1;
				}
				else wybranyPisklak=8;
			}
			if(wybranyPisklak==8) {
				if(maxJaj8>0) {
					moznaToczycJajo=false;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj8--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj8=maxJaj8;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=8;
					liczRolowania+=1;
				}
				else if(maxJaj1>0) {
					moznaToczycJajo=false;
					wybranyPisklak=1;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj1--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj1=maxJaj1;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=1;
				}
				else if(maxJaj2>0) {
					moznaToczycJajo=false;
					wybranyPisklak=2;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj2--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj2=maxJaj2;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=2;
				}
				else if(maxJaj3>0) {
					moznaToczycJajo=false;
					wybranyPisklak=3;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj3--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj3=maxJaj3;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=3;
				}
				else if(maxJaj4>0) {
					moznaToczycJajo=false;
					wybranyPisklak=4;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj4--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj4=maxJaj4;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=4;
				}
				else if(maxJaj5>0) {
					moznaToczycJajo=false;
					wybranyPisklak=5;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj5--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj5=maxJaj5;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=5;
				}
				else if(maxJaj6>0) {
					moznaToczycJajo=false;
					wybranyPisklak=6;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj6--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj6=maxJaj6;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=6;
				}
				else if(maxJaj7>0) {
					moznaToczycJajo=false;
					wybranyPisklak=7;
					podloga.GetComponent<SterujacyProgram>().GrajPisklPrzycisk();
					maxJaj7--;
					podloga.GetComponent<SterujacyProgram>().iloscJaj7=maxJaj7;
					GameObject jajoJest = Instantiate (jajo, transform.position, transform.rotation) as GameObject;
					jajoJest.GetComponent<JajoRuchProgram>().szybkoscRolo=szybkoscRolowaniaJaj;
					jajoJest.GetComponent<JajoRuchProgram>().celRolowania=hit.point;
					jajoJest.GetComponent<JajoRuchProgram>().wybranyPisklak=7;
				}
			}
		}
		// The one-second wait runs even when nothing was rolled.
		yield return new WaitForSeconds(1f);
		moznaToczycJajo=true;
	}

	/// <summary>
	/// After 0.05 seconds, sets the body material and fight clip for the chick type; if several
	/// type flags are set, the last matching block wins. Spitting and grenade chicks share clip 1.
	/// </summary>
	private IEnumerator UstawSkore() {
		yield return new WaitForSeconds(0.05f);
		if(ninja) {
			Material pisklak3Skora = Resources.Load("pisklak3", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak3Skora;
			cialo.audio.clip = chickFightSounds[0];
		}
		if(plujek) {
			Material pisklak4Skora = Resources.Load("pisklak4", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak4Skora;
			cialo.audio.clip = chickFightSounds[1];
		}
		if(emp) {
			Material pisklak5Skora = Resources.Load("pisklak5", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak5Skora;
			cialo.audio.clip = chickFightSounds[2];
		}
		if(granat) {
			Material pisklak6Skora = Resources.Load("pisklak6", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak6Skora;
			cialo.audio.clip = chickFightSounds[1];
		}
		if(ogien) {
			Material pisklak7Skora = Resources.Load("pisklak7", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak7Skora;
			cialo.audio.clip = chickFightSounds[3];
		}
		if(latajacy) {
			Material pisklak8Skora = Resources.Load("pisklak8", typeof(Material)) as Material;
			cialoSkora.renderer.material= pisklak8Skora;
			cialo.audio.clip = chickFightSounds[4];
		}
	}

	/// <summary>
	/// Samples position every 0.2 seconds and drives the idz walk animation from whether the unit
	/// moved since the last sample; any change in position counts.
	/// </summary>
	private IEnumerator SprawdzRuch() {
		Vector3 oldPosition = transform.position;
		
		while(true){
			if(transform.position != oldPosition) {
				if(!latajacy) zestawAnimacjiKury.SetBool("idz", true);
			}
			else {
				if(!latajacy) zestawAnimacjiKury.SetBool("idz", false);
			}
			oldPosition = transform.position;
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Knock-back on a hit: pushes the body 0.15 back along its local z, returns it in three 0.05
	/// steps 0.1 seconds apart, and clears lec for walkers after about 0.4 seconds. A routine
	/// pushes only when wylaczamLot is clear and restores only when it is set, so overlapping hits
	/// never leave the body offset.
	/// </summary>
	private IEnumerator WylaczLot() {
		if(!wylaczamLot){
			wylaczamLot=true;
			cialo.transform.Translate(0,0,-0.15f);
		}
		yield return new WaitForSeconds(0.1f);
		if(wylaczamLot){
			wylaczamLot=false;
			cialo.transform.Translate(0,0,0.05f);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Translate(0,0,0.05f);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Translate(0,0,0.05f);
		}
		yield return new WaitForSeconds(0.1f);
		if(!latajacy) zestawAnimacjiKury.SetBool("lec", false);
	}

	/// <summary>
	/// Ten passes 0.5 seconds apart, about 5 seconds in all: each refreshes the ally list, so
	/// chicks that appear meanwhile are included, and sends every chick to SterujacyProgram's
	/// punktPaniki through the retreat path in ZnajdzCeleRuty.
	/// </summary>
	private IEnumerator PanikaRutyna() {
		for(int i = 10; i > 0; i--) {
			listaSojusznikow = GameObject.FindGameObjectsWithTag ("sojusz");
			foreach(GameObject pisklak in listaSojusznikow) {
				if(pisklak!=null && pisklak.GetComponent<SojuszRuchWalkaProgram>()!=null && !pisklak.GetComponent<SojuszRuchWalkaProgram>().matula) {
					pisklak.GetComponent<SojuszRuchWalkaProgram>().kura=podloga.GetComponent<SterujacyProgram>().punktPaniki;
					pisklak.GetComponent<SojuszRuchWalkaProgram>().pisklakiDoKury=true;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Shows each newly unlocked tier's crate notice once, in order from tier 2 to 8, for 5 seconds
	/// each, then the elixir notice. Each notice hides the previous tier's picture and sets its
	/// shown flag on the save object; this routine does not call Zapisz.
	/// </summary>
	private IEnumerator NoweSkrzynieIZastrzykRuty() {
		// zaczete is tested again before each notice, so once it is set the remaining notices are
		// skipped and their flags stay unset, leaving them for a later Start.
		if(maxJaj2>0 && !ZapisGry.zapisGry.skrzynia2pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia2pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia2obraz.SetActive(true);
			infoSkrzynia.text="The Chemical Factory sold you a crate with some experimental substance! Your hen can now lay eggs with twin chicks! Select them now!";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj3>0 && !ZapisGry.zapisGry.skrzynia3pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia3pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia2obraz.SetActive(false);
			skrzynia3obraz.SetActive(true);
			infoSkrzynia.text="You bought another crate! Your hen can now lay eggs with ninja chicks! They can spin and hurt all zombies close to them. Send them first!";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj4>0 && !ZapisGry.zapisGry.skrzynia4pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia4pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia3obraz.SetActive(false);
			skrzynia4obraz.SetActive(true);
			infoSkrzynia.text="Enough EGGZ for another crate. Your hen can now lay eggs with venom spitting chicks! They can spit venom at remote zombies.";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj5>0 && !ZapisGry.zapisGry.skrzynia5pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia5pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia4obraz.SetActive(false);
			skrzynia5obraz.SetActive(true);
			infoSkrzynia.text="This is chicktastic! Your hen can now lay eggs with screaming chicks! They can scream extremely loud and hurt many zombies around them.";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj6>0 && !ZapisGry.zapisGry.skrzynia6pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia6pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia5obraz.SetActive(false);
			skrzynia6obraz.SetActive(true);
			infoSkrzynia.text="Cockadoodleboom! Your hen can now send venom grenade spitting chicks! They spit grenades and hurt groups of zombies. Warning! Also your chicks can get hurt!!!";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj7>0 && !ZapisGry.zapisGry.skrzynia7pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia7pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia6obraz.SetActive(false);
			skrzynia7obraz.SetActive(true);
			infoSkrzynia.text="Yabadabacluck! Your hen can now send fire spitting chicks! They spit fire and burn groups of zombies. Warning! Also your chicks can get burned!!!";
			yield return new WaitForSeconds(5f);
		}
		if(maxJaj8>0 && !ZapisGry.zapisGry.skrzynia8pokazana && !zaczete) {
			ZapisGry.zapisGry.skrzynia8pokazana=true;
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia7obraz.SetActive(false);
			skrzynia8obraz.SetActive(true);
			infoSkrzynia.text="You bought THE coolest gen altering substance this time! Your hen can now send flying chicks! They fly over all chicks and obstacles and they're fast.";
			yield return new WaitForSeconds(5f);
		}
		// The elixir notice hides every crate picture because any of them may still be showing.
		if(pokazNowyZastrzyk && !zaczete) {
			tablicaNowaSkrzynia.SetActive(true);
			skrzynia2obraz.SetActive(false);
			skrzynia3obraz.SetActive(false);
			skrzynia4obraz.SetActive(false);
			skrzynia5obraz.SetActive(false);
			skrzynia6obraz.SetActive(false);
			skrzynia7obraz.SetActive(false);
			skrzynia8obraz.SetActive(false);
			zastrzykObraz.SetActive(true);
			infoSkrzynia.text="You found an ELIXIR! Use it to get 3 random chicks or heal your weak hen mama (when her life bar is red). Get up to 6 in MENU in FREE ELIXIRS.";
		}
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Public endless dance for the body: pitch 10 degrees in four steps, roll +20, -40, +20, pitch
	/// back 10, then turn 20 degrees about the local y axis. One cycle takes about 1.3 seconds and
	/// the yaw adds up, a full turn every 18 cycles.
	/// </summary>
	public IEnumerator Tancz() {
		while(true) {
			zestawAnimacjiKury.SetBool("lec", true);
			cialo.transform.Rotate(0 - 4, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(0 - 3, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(0 - 2, 0, 0);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0 -1, 0, 0);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,0 - 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,0 - 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,0 - 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,0 - 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0,0,10);
			yield return new WaitForSeconds(0.1f);
			// lec is switched off halfway through for walkers; flyers keep it on.
			if(!latajacy) zestawAnimacjiKury.SetBool("lec", false);
			cialo.transform.Rotate(1, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(2, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(3, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(4, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(0,20,0);
		}
	}
}
