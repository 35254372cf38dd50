/*
 * Runs one enemy unit. Every frame Update finds the nearest object carrying the tag in
 * etykietaPrzeciwnika and picks an attack from the type flags: matula lays eggs, flees once and
 * pecks; a plain unit pecks; rzygacz vomits over an area; plujekZomb and granatZomb fire a
 * projectile; zBomba explodes. ZnajdzCeleRuty refreshes the target list and the NavMeshAgent
 * destination at most once every 0.1 s. The bool locks gotowyDoAtaku, moznaSzukacCele and
 * moznaToczycJajo are cleared when a coroutine starts and set again after its wait. Other scripts
 * deal damage through zmniejszZycie, which on death adds experience to ZapisGry and counts the
 * kill in the SterujacyProgram on "podloga".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WrogRuchWalkaProgram : MonoBehaviour
{

	/// <summary>
	/// Deadboom type: the unit pulses through Puchnij from Start, and on death it switches to a
	/// radius attack and blows up instead of dying at once.
	/// </summary>
	public bool smiercWybuch;
	public bool rzygacz;
	/// <summary>
	/// When true, AtakujRutyna hits every target within promienAtaku of this unit instead of only
	/// the nearest one; ZBombaWybuch does nothing without it.
	/// </summary>
	public bool atakWPromieniu;
	public bool plujekZomb;
	/// <summary>
	/// Shared scratch slot, overwritten by every ally-script lookup; it only means "the last
	/// checked target has a SojuszRuchWalkaProgram".
	/// </summary>
	public SojuszRuchWalkaProgram skryptJest;
	/// <summary>
	/// Hit range. For matula, Update resets it each frame to 1 against an enemy matula and 0.5
	/// otherwise; it is copied into each projectile and set to 1.5 for the death blast.
	/// </summary>
	public float promienAtaku;
	public bool granatZomb;
	/// <summary>
	/// Infectoid type: allies it hits that are not matula are destroyed and replaced by a
	/// pisklakWrog.
	/// </summary>
	public bool infekcja;
	public bool matula;
	public bool zBomba;
	/// <summary>
	/// Eggs left; each ToczJajo spends one, and at 0 no more are laid.
	/// </summary>
	public int maxJaj;
	/// <summary>
	/// This and przyciaganieZiemi are only handed to each spit projectile.
	/// </summary>
	public float katPlucia = 45;
	public float przyciaganieZiemi = 15;
	public GameObject opis;

	Transform myTransform;
	/// <summary>
	/// Tag of the objects this unit hunts; it is looked up again on every search tick because units
	/// spawn and die.
	/// </summary>
	[SerializeField] string etykietaPrzeciwnika;
	[SerializeField] GameObject grzebien;
	[SerializeField] float zycie; // zycie tego zwierza
	[SerializeField] float sila; //sila ataku tego zwierza
	[SerializeField] float szybkosc; // szybkosc ruchu tego zwierza
	[SerializeField] float szybkoscRolowaniaJaj; //ta wartosc jest podawana do skryptu w prefabach jaja
	[SerializeField] GameObject cialo; //ten zwierz
	[SerializeField] GameObject dziob; //miejsce uderzenia (zwykle  dziob, ale moze byc ret)
	[SerializeField] float agentDystansCzekaj;
	/// <summary>
	/// Stopping distance given to the agent when matula starts fleeing or is hit.
	/// </summary>
	[SerializeField] float agentDystansWalka;
	[SerializeField] GameObject rzygiCentrum; //punkt z ktorego wychodza rzygi
	[SerializeField] GameObject rzygiZrodlo; //zrodlo czasteczek rzygow
	[SerializeField] GameObject cialoSkoraWrog; //skin z tymi rabkami
	[SerializeField] GameObject ogon;
	[SerializeField] AudioClip[] chickFightSounds;

	SterujacyProgram podlogaSterProg;
	Transform domWrog;
	/// <summary>
	/// Lock that lets only one ZnajdzCeleRuty run at a time; without it Update would start a new
	/// search every frame.
	/// </summary>
	bool moznaSzukacCele = true;
	NavMeshAgent agent;
	/// <summary>
	/// Snapshot of targets between refreshes, so entries may already be destroyed and are
	/// null-checked wherever they are read.
	/// </summary>
	GameObject[] listaPrzeciwnikow;
	GameObject cel;
	GameObject jajoWrog;
	bool moznaToczycJajo = true; //przerwa midzy rolowaniem jaj
	GameObject wybuchJadu;
	bool biegDoDomu = false;//bieg matuli do domu
	/// <summary>
	/// Attack lock. Each attack coroutine clears it or has Update clear it, and each sets it again
	/// after its cooldown.
	/// </summary>
	bool gotowyDoAtaku = true;//gotowosc do ataku
	List<Transform> listaCelowWZasiegu; //lista przeciwnikow w zasiegu ataku
	/// <summary>
	/// Makes the death rewards fire only once, since exploding types stay alive for about a second
	/// after their health runs out.
	/// </summary>
	bool martwy = false; //sprawdzanie czy zwierzak nie dostal za duzo
	Transform celPlucia; //cel do plucia
	GameObject pocisk; //wspolpracuje z plujekZomb
	bool razPobieglaDoDomu = false;
	GameObject pisklakWrog;
	GameObject smiercFx; //wybuch/bryja slizu po smierci
	Animator zestawAnimacjiKury;
	/// <summary>
	/// Delay between scale steps in Puchnij; dropping it to 0.01 on death makes the pulse ten times
	/// faster.
	/// </summary>
	float tempoPuchnij = 0.1f; //do wybucha zwierza
	/// <summary>
	/// Label countdown in search ticks. At -1 it never reaches 0, so the label stays until the unit
	/// first becomes visible.
	/// </summary>
	int opisCzas = -1; //czas wyswietlania opisu zwierza
	bool fxOn = true;
	bool muzaOn = true;
	/// <summary>
	/// Guard so overlapping hits in WylaczLot do not stack the backward body shift.
	/// </summary>
	bool wylaczamLot = false;

	void Awake ()
	{
		//wysylanie komponentu transform do myTransform
		myTransform = transform;
		opisCzas = -1;
	}

	//gdy widoczny, opis wyswietlany jeszcze przez 20 cykli
	void OnBecameVisible ()
	{
		// With the 0.1 s search tick, 20 ticks hide the label about 2 s after the unit comes on
		// screen.
		opisCzas = 20;
	}

	void Start ()
	{
		//przypisanie skryptu sterujacego (licznik zabojstw)
		podlogaSterProg = GameObject.Find ("podloga").GetComponent <SterujacyProgram> ();

		if (matula) { //dom, do ktorego ucieka matula
			// Only matula needs a home point; biegDoDomu, which sends the agent there, is set only
			// for matula.
			domWrog = GameObject.Find ("domWrog").transform; 
			//smierc FX dla matuli
			smiercFx = Resources.Load ("kuraWrogSmierc") as GameObject;
		}

		//wartosc smiecFx dla zwyklego przeciwnika
		else if (!smiercWybuch && !infekcja) {
			// Exploding and infecting types never spawn smiercFx, because zmniejszZycie sends them
			// down the blast path instead.
			smiercFx = Resources.Load ("pisklWrogSmierc") as GameObject;
		}

		//agent ruchu
		agent = GetComponent <NavMeshAgent> ();
		//szukanie zwierzakow po etykiecie
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (etykietaPrzeciwnika);
		//zmienna dla animacji wrogow i matuli
		zestawAnimacjiKury = cialo.GetComponent <Animator>();
		//dolaczamy skrypt odczytujacy stan fx z zapisGry
		fxOn = ZapisGry.zapisGry.soundOn;
		//dolaczamy wartosci muzyki
		muzaOn = ZapisGry.zapisGry.musicOn;

		//wartosc jaja dla matuli
		jajoWrog = Resources.Load ("jajoWrog") as GameObject;
		// Replacement unit that infekcja spawns in place of a converted ally.
		pisklakWrog = Resources.Load ("pisklakWrog") as GameObject;
		//standardowy wybuch chmurki
		if (!zBomba) {
			wybuchJadu = Resources.Load ("wybuchJadu") as GameObject;
		} 
		//wybuch zonbie z bomba
		else if (zBomba) {
			// Bomb units use their own blast prefab.
			wybuchJadu = Resources.Load ("wybuchJaduBomba") as GameObject;
		}
		pocisk = Resources.Load ("slina") as GameObject; //slina (patrz w skrypci samoZniszczenie)
			
		if (smiercWybuch || infekcja) { //funkcja puchu do wybuchu przed deathem
			// Runs forever until the object is destroyed.
			StartCoroutine ("Puchnij");
		}

		if (rzygacz) { //wlaczenie grzebienia dla zwierza i rzygow
			rzygiCentrum.SetActive (true);
			grzebien.SetActive (true);
		}

		if (infekcja) { //wlaczenie ogona dla infekcji
			ogon.SetActive (true);
		}

		//skora i animacja ruchu
		if (!zBomba) {
			// Bomb units keep their prefab skin and get no walk animation.
			StartCoroutine ("UstawSkore");
			StartCoroutine ("SprawdzRuch");
		}
	}

	void Update ()
	{
		//szukacz celu do jaj i ataku
		if (moznaSzukacCele) {
			StartCoroutine ("ZnajdzCeleRuty");
		}
			
		//standardowy wrog
		if (listaPrzeciwnikow.Length > 0 && SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow) != null && !zBomba) {
			//toczenie jaja gdy przeciwnik blisko
			if (Vector3.Distance (transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < 10.5f && matula && moznaToczycJajo && maxJaj > 0) {
				moznaToczycJajo = false;
				StartCoroutine ("ToczJajo");
			}

			//bieg do domu tylko raz
			if (Vector3.Distance (transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < 3 && biegDoDomu == false  && matula && razPobieglaDoDomu == false) {
				biegDoDomu = true;
				razPobieglaDoDomu = true;
				agent.stoppingDistance = agentDystansWalka;
				StartCoroutine ("KuraWrogDoDomuRutyna");
			}
				
			//atak matuli
			if (matula && gotowyDoAtaku  && biegDoDomu == false) {
				// This range check uses promienAtaku from the previous frame; the update below
				// only applies from the next one.
				if (Vector3.Distance (dziob.transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < promienAtaku) {
					StartCoroutine ("AtakujRutyna");
				}

				skryptJest = (SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
				if (skryptJest != null) {
					if (SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).gameObject.GetComponent <SojuszRuchWalkaProgram> ().matula == true) {
						promienAtaku = 1;
					} else if(SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).gameObject.GetComponent <SojuszRuchWalkaProgram> ().matula == false) {
						promienAtaku = 0.5f;
					}
				} 
				//na wypadek braku skryptu w celu
				else if(skryptJest == null){
					promienAtaku = 0.5f;
				}
			}

			//atak wroga (dziob) na pobliskiego zwierza
			if (!matula && !plujekZomb && !granatZomb && !rzygacz && gotowyDoAtaku && listaPrzeciwnikow.Length > 0 && Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < promienAtaku) {
				StartCoroutine ("AtakujRutyna");
			}


			//atak rzyganiem
			if (!matula && gotowyDoAtaku && rzygacz && Vector3.Distance(rzygiCentrum.transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < promienAtaku) {
				StartCoroutine("Rzygaj");
				// Rzygaj does not clear the lock itself, so it is cleared right after the start;
				// AtakujRutyna clears it in its own first step, which runs before StartCoroutine
				// returns.
				gotowyDoAtaku = false;
			}
			
			//atk wroga, plucie w kierunku zwierza
			if (!matula && gotowyDoAtaku && (plujekZomb || granatZomb)) {
				if (Vector3.Distance (dziob.transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < promienAtaku) {
					StartCoroutine ("Pluj");
					gotowyDoAtaku = false;
				}
			}
		} 


		//z bomba wrog
		else if (zBomba && gotowyDoAtaku){ //atak pobliskiego zwierzaka wybuchem kwasu
			if(listaPrzeciwnikow.Length > 0 && SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow) != null && gotowyDoAtaku && Vector3.Distance (transform.position, SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position) < 2f){
				gotowyDoAtaku = false;
				StartCoroutine ("ZBombaWybuch");
			} else if(listaPrzeciwnikow.Length == 0 && gotowyDoAtaku) {
				gotowyDoAtaku = false;
				StartCoroutine ("ZBombaWybuch");
			}
		}
	}

	IEnumerator ZnajdzCeleRuty ()
	{
		moznaSzukacCele = false; //flaga szukania
		// The refresh happens at most every 0.1 s because of the moznaSzukacCele lock.
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (etykietaPrzeciwnika); //tak czesto bo zwierzaki sie tworza i umieraja

		//agent->destination
		if (listaPrzeciwnikow.Length != 0) { 
			if (biegDoDomu == false) {
				agent.SetDestination (SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow).position);
			} else if (biegDoDomu == true) {
				// While fleeing, the agent is steered to domWrog instead of the target.
				agent.SetDestination (domWrog.position);
			}
		} 
		//zatrzymanie gdy brak przeciwnikow
		else {
			// With no targets, the agent is stopped by zeroing its speed.
			agent.speed = 0;
		}
		
		//obrot opisu nad zwierzem
		if (opis.activeSelf == true) {
			// Fixed world rotation keeps the label lying flat whatever way the unit faces.
			opis.transform.eulerAngles = new Vector3(90,0,0);
			
			bool opisUstawiony = false;
			// The first matching flag wins, in this order; a unit with no type flag keeps the
			// label's existing text.
			if (smiercWybuch == true) {
				opis.GetComponent <TextMesh> ().text = "1 DEADBOOM";
			} else if (plujekZomb == true) {
				opis.GetComponent <TextMesh> ().text = "1 SPITTER";
			} else if (rzygacz == true){
				opis.GetComponent <TextMesh> ().text = "1 VOMITTER";
			} else if (granatZomb == true){
				opis.GetComponent <TextMesh> ().text = "1 BOOMSPIT";
			} else if (infekcja == true) {
				opis.GetComponent <TextMesh> ().text = "1 INFECTOID";
			} else if (zBomba == true) {
				opis.GetComponent <TextMesh> ().text = "1 BOMBA";
			}
			
			else if (matula == true) { //deadmama
				opis.GetComponent <TextMesh> ().text = "CHIGGENZ";
			}
			
			if (opisCzas > 0) {
				opisCzas--;
			}
			
			//opis znika po uplywie czasu
			if (opisCzas == 0) {
				opis.SetActive (false);
			}
		}
		
		//flaga
		yield return new WaitForSeconds (0.1f);
		moznaSzukacCele = true;
	}

		/// <summary>
		/// Compares squared distances, which keeps the same order without a square root. Null
		/// entries are skipped, ties keep the earlier entry because of the strict less-than, and
		/// the result is null for an empty or all-null array.
		/// </summary>
		Transform SzukajNajblizszegoPrzeciwnika(GameObject [] przeciwnicy) {
		Transform cel = null;
		
		float odleglosc = Mathf.Infinity;
		Vector3 obecnaPozycja = transform.position;
		foreach (GameObject przeciwnik in przeciwnicy) {
			if (przeciwnik != null) {
				Vector3 roznica = przeciwnik.transform.position - obecnaPozycja;

				float odlegloscDoCelu = roznica.sqrMagnitude;
				
				if (odlegloscDoCelu < odleglosc) {
					odleglosc = odlegloscDoCelu;
					cel = przeciwnik.transform;
				}
			}
		}
		return cel;
	}

	/// <summary>
	/// Same nearest search, but it measures from the given transform over a list of transforms.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnikaGranatu(List<Transform> przeciwnicy, Transform granat) {
		Transform cel = null;
		
		float odleglosc = Mathf.Infinity;
		Vector3 obecnaPozycja = granat.position;
		foreach (Transform przeciwnik in przeciwnicy) {
			if (przeciwnik != null) {
				Vector3 roznica = przeciwnik.position - obecnaPozycja;
				
				float odlegloscDoCelu = roznica.sqrMagnitude;
				
				if (odlegloscDoCelu < odleglosc) {
					odleglosc = odlegloscDoCelu;
					cel = przeciwnik;
				}
			}
		}
		return cel;
	}

	//toczenie jaja przez matule
	IEnumerator ToczJajo ()
	{
		//ograniczenie iloscia jaj
		maxJaj--;

		// The egg spawns at the unit's own position and facing, and its JajoRuchWrogProgram takes
		// the roll speed.
		GameObject jajoJest = Instantiate (jajoWrog, transform.position, transform.rotation) as GameObject;
		//szybkosc jaja 
		jajoJest.GetComponent<JajoRuchWrogProgram> ().szybkoscRolo = szybkoscRolowaniaJaj;

		yield return new WaitForSeconds (1.5f);
		//kiedy mozna zniesc jajo
		moznaToczycJajo = true;
	}

	//gdy kura zbyt blisko, biegnie do domu przez 3 sekundy
	IEnumerator KuraWrogDoDomuRutyna ()
	{
		// biegDoDomu stays true for these 3 s, during which ZnajdzCeleRuty keeps steering toward
		// home.
		yield return new WaitForSeconds (3);
		biegDoDomu = false; //koniec biegu
	}
	
	//animacja ataku i zadanie obrazen
	IEnumerator AtakujRutyna ()
	{
		//atak dziobem z blokada ataku
		gotowyDoAtaku = false;
		//przypisanie celu
		Transform cel = SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow);
		//atak gdy przeciwnik w zasiegu, typowe dla infekosw i deadbooms
		if (atakWPromieniu) {
			// The radius is measured from the unit's own position, not from dziob.
			listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniu (listaPrzeciwnikow, promienAtaku);
			// Deadboom and infectoid units play the attack and explode even with no target in
			// range.
			if (listaCelowWZasiegu.Count > 0 || smiercWybuch || infekcja) {
				zestawAnimacjiKury.SetBool ("bij", true); 
				// The targets are collected before this 1 s wind-up, so any destroyed meanwhile
				// come out as null and are skipped.
				yield return new WaitForSeconds (1);
				foreach (Transform celWZasiegu in listaCelowWZasiegu) {
					if (celWZasiegu != null) {
						skryptJest = (celWZasiegu.gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
							if (skryptJest != null) {
							//jesli deadboom odjecie sily
							if (smiercWybuch) {
								celWZasiegu.gameObject.GetComponent <SojuszRuchWalkaProgram> ().zmniejszZycie(sila);
							}
							//jesli infectoid dodanie jeszcze jednego infectoida
							if (infekcja && celWZasiegu.gameObject.GetComponent <SojuszRuchWalkaProgram> ().matula == false) {  
								// The ally's agent radius is zeroed before the replacement is
								// spawned at that ally's position and the ally is destroyed.
								celWZasiegu.gameObject.GetComponent <NavMeshAgent> ().radius = 0;
								GameObject pisklakJestWrog = Instantiate (pisklakWrog, celWZasiegu.transform.position, celWZasiegu.transform.rotation) as GameObject;
								//przemiana w infectoida
								Destroy (celWZasiegu.gameObject);
							}
						} else {
							// A target without the ally script is handled as an egg and stopped.
							celWZasiegu.gameObject.GetComponent <JajoRuchProgram> ().jajoStop = true;
						}
					}
				}
			} if (smiercWybuch || infekcja) {//wybuch i despawn
				gameObject.tag = "Untagged";

				GameObject wybuchJaduJest = Instantiate (wybuchJadu, transform.position, transform.rotation) as GameObject;
				Destroy (gameObject);
			}
		}

		//atak gdy przeciwnik w zasiegu
		if (cel != null && atakWPromieniu == false && plujekZomb == false) {
			//ustawienie animacji ataku
			skryptJest = (cel.gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
			if (skryptJest != null) {
				// The "bij-kure" animation is used only when a matula fights an enemy matula.
				if (cel.gameObject.GetComponent <SojuszRuchWalkaProgram> ().matula == true && matula) {
					zestawAnimacjiKury.SetBool ("bij-kure", true); 
				} else {
					zestawAnimacjiKury.SetBool ("bij", true); 
				}
			} else {
				zestawAnimacjiKury.SetBool ("bij", true); 
			}
			
			yield return new WaitForSeconds (0.2f);
			
			//matula: koniec animacji bicia kury
			if (matula) {
				zestawAnimacjiKury.SetBool ("bij-kure", false);
			}

			yield return new WaitForSeconds (0.3f);
			
			// The hit lands 0.5 s after the start, so the target is checked again in case it was
			// destroyed during the waits.
			if (cel != null) {
				skryptJest = (cel.gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
				if (skryptJest != null) {
					cel.gameObject.GetComponent <SojuszRuchWalkaProgram> ().zmniejszZycie (sila);
					if (fxOn) {
						cialo.audio.Play ();
					}
			
				//zabezpieczenie
				} else if (cel != null) {
					cel.gameObject.GetComponent <JajoRuchProgram> ().jajoStop = true;
					if (fxOn) {
						cialo.audio.Play ();
					}
				}
			}
		}
		//przerwa w biciu
		yield return new WaitForSeconds (0.5f);
		//koniec bicia
		zestawAnimacjiKury.SetBool ("bij", false); 
		//cooldown 
		gotowyDoAtaku = true;
	}
	
	//zabieranie zycia obiektu i wywolanie mechaniki gdy wrog zginie
	public void zmniejszZycie (float cios)
	{
		// Public damage entry for other scripts; cios is subtracted as given.
		zycie = zycie - cios;

		//machanie skrzydlami gdy ugodzony
		if (!zBomba) {
			zestawAnimacjiKury.SetBool ("lec", true);
			// Every hit on a non-bomb unit plays a short flap and a backward jolt.
			StartCoroutine ("WylaczLot");
		}
		//matula: dystans walki przy trafieniu
		if (matula) {
			agent.stoppingDistance = agentDystansWalka;
		}

		//sprawdzanie smierci z blokada
		if (zycie < 0 && martwy == false) {
			martwy = true; //blokada

			//dodanie doswiadczenia i licznik zabitych
			ZapisGry.zapisGry.tenPoziomDosw +=5;
			if (smiercWybuch == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 1; //deadboom
				podlogaSterProg.deadboomzUbitychTeraz++;
			} else if (plujekZomb == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 2; //spitter
				podlogaSterProg.spitterUbitychTeraz++;
			} else if (rzygacz == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 3; //vomitter
				podlogaSterProg.vomitterUbitychTeraz++;
			} else if (granatZomb == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 4; //boomspit
				podlogaSterProg.boomspitUbitychTeraz++;
			} else if (infekcja == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 5; //infectoid
				podlogaSterProg.infectoidUbitychTeraz++;
			} else if (zBomba == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 6; //bomba
				podlogaSterProg.bombaUbitychTeraz++;
			} else if (matula == true) {
				ZapisGry.zapisGry.tenPoziomDosw += 10; //deadmama
				podlogaSterProg.deadmamazUbitychTeraz++;
			} else {
				podlogaSterProg.chiggenzUbitychTeraz++;
			}
			//animacja smierci jesli wybuchasz to wybuchasz, a nie umierasz
			if (smiercWybuch == true || infekcja) {
				//wybuch po smierci, zadaje obrazenia przeciwnikom
				promienAtaku = 1.5f;
				atakWPromieniu = true;
				StartCoroutine ("AtakujRutyna");
				tempoPuchnij = 0.01f;
			} else {
				//wybuchowa bryja slizu po smierci
				GameObject smiercFxJest = Instantiate (smiercFx, transform.position, transform.rotation) as GameObject;
				//despawn
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// Builds a new list of all live targets strictly closer than promien to this unit.
	/// </summary>
	List <Transform> SzukajPrzeciwnikowWPromieniu(GameObject [] przeciwnicy, float promien) { 
		List<Transform> celeWZasiegu = new List<Transform>();
		celeWZasiegu.Clear ();
		foreach (GameObject przeciwnik in przeciwnicy) {
			if (przeciwnik != null) { 
				if (Vector3.Distance (transform.position, przeciwnik.transform.position) < promien) {
					celeWZasiegu.Add(przeciwnik.transform); 
				} 
			} 
		} 
		return celeWZasiegu; 
	}

	//puchniecie przed wybuchem
	IEnumerator Puchnij ()
	{
		// Six steps widen the x scale by 0.05 each (0.3 in total), then six steps narrow it back,
		// so one cycle has no net change. At 0.1 s per step a cycle takes 1.2 s; after death it
		// takes 0.12 s.
		while(true) {
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale += new Vector3(0.05f, 0, 0); 
			yield return new WaitForSeconds(tempoPuchnij);
			
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
			gameObject.transform.localScale -= new Vector3(0.05f, 0, 0);
			yield return new WaitForSeconds(tempoPuchnij);
		}
	}

	// animacja rzyganiu
	IEnumerator Rzygaj ()
	{
		// The area is centred on rzygiCentrum, and damage is applied at once, before the particles
		// and sound play.
		listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu (listaPrzeciwnikow, promienAtaku, rzygiCentrum.transform);
		foreach (Transform celWZasiegu in listaCelowWZasiegu) {
			if (celWZasiegu != null) {
				skryptJest = (celWZasiegu.gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
				if (skryptJest != null) {
					celWZasiegu.gameObject.GetComponent <SojuszRuchWalkaProgram> ().zmniejszZycie (sila);
				} else {
					celWZasiegu.gameObject.GetComponent <JajoRuchProgram> ().jajoStop = true;
				}
			}
		}

		// The particle burst and sound are only feedback; the targets were hit in the loop above.
		rzygiZrodlo.particleSystem.Play (true);
		if (fxOn) {
			cialo.audio.Play ();
		}

		// A 1 s cooldown before Update may start the next attack.
		yield return new WaitForSeconds (1);
		gotowyDoAtaku = true;
	}

	//lista celow w promieniu od zrodla
	List <Transform> SzukajPrzeciwnikowWPromieniuGranatu(GameObject [] przeciwnicy, float promien, Transform zrodlo) { 
		// Same as SzukajPrzeciwnikowWPromieniu, but the distance is measured from zrodlo.
		List<Transform> celeWZasiegu = new List<Transform>(); 
		celeWZasiegu.Clear ();
		foreach (GameObject przeciwnik in przeciwnicy) {
			if (przeciwnik != null) { 
				if (Vector3.Distance (zrodlo.position, przeciwnik.transform.position) < promien) {
					celeWZasiegu.Add(przeciwnik.transform); 
				} 
			} 
		} 
		return celeWZasiegu; 
	}

	IEnumerator Pluj ()
	{
		celPlucia = SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow);
		//obrot wroga w kierunku celu
		Vector3 targetDir = celPlucia.position - transform.position;
		// RotateTowards takes this as radians. Example: at 60 fps step is about 1.67 rad, roughly
		// 95 degrees, so the unit nearly snaps to the target.
		float step = 100 * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0F);
		Debug.DrawRay(transform.position, newDir, Color.red); 
		transform.rotation = Quaternion.LookRotation(newDir);

		if (celPlucia != null) {
			// The projectile carries everything it needs to fly and hit on its own: target,
			// hostile tag, type flags, arc settings, owner, radius and strength.
			GameObject slinaJest = Instantiate (pocisk, transform.position, transform.rotation) as GameObject;
			slinaJest.GetComponent <samoZniszczenie> ().cel = celPlucia;
			slinaJest.GetComponent <samoZniszczenie> ().etykietaPrzeciwnika = "sojusz";
			slinaJest.GetComponent <samoZniszczenie> ().plujek = plujekZomb;
			slinaJest.GetComponent <samoZniszczenie> ().granat = granatZomb;
			slinaJest.GetComponent <samoZniszczenie> ().katPlucia = katPlucia;
			slinaJest.GetComponent <samoZniszczenie> ().przyciaganieZiemi = przyciaganieZiemi;
			slinaJest.GetComponent <samoZniszczenie> ().rodzic = gameObject;
			slinaJest.GetComponent <samoZniszczenie> ().promienAtaku = promienAtaku;
			slinaJest.GetComponent <samoZniszczenie> ().sila = sila;
			if (granatZomb == true) {
				// Grenade projectiles are made 0.1 larger on each axis.
				slinaJest.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
			}
		}
			
		yield return new WaitForSeconds (1); 
		gotowyDoAtaku = true;
	}

	//ustawianie skory
	IEnumerator UstawSkore ()
	{
		// The short wait runs the skin swap one moment after Start.
		yield return new WaitForSeconds (0.05f);
		// Each flag is checked on its own, so if several are set the last matching block decides
		// the material and sound.
		if (smiercWybuch) {
			var pisklakPlujekWrogSkora = Resources.Load ("pisklakWrogSmiercWybuch", typeof(Material)) as Material;
			cialoSkoraWrog.renderer.material = pisklakPlujekWrogSkora;
		}

		if (plujekZomb) {
			var pisklakPlujekWrogSkora = Resources.Load ("pisklakWrogPlujek", typeof(Material)) as Material;
			cialoSkoraWrog.renderer.material = pisklakPlujekWrogSkora;
			// Clip index 0 serves spitters and grenadiers, 1 vomiters and 2 infectoids, so the
			// array needs three clips when infekcja is set.
			cialo.audio.clip = chickFightSounds[0];
		}

		if (rzygacz) {
			var pisklakPlujekWrogSkora = Resources.Load ("pisklakWrogRzygacz", typeof(Material)) as Material;
			cialoSkoraWrog.renderer.material = pisklakPlujekWrogSkora;
			cialo.audio.clip = chickFightSounds[1];
		}

		if (granatZomb) {
			var pisklakPlujekWrogSkora = Resources.Load ("pisklakWrogGranat", typeof(Material)) as Material;
			cialoSkoraWrog.renderer.material = pisklakPlujekWrogSkora;
			cialo.audio.clip = chickFightSounds[0];
		}

		if (infekcja) {
			var pisklakPlujekWrogSkora = Resources.Load ("pisklakWrogInfekcja", typeof(Material)) as Material;
			cialoSkoraWrog.renderer.material = pisklakPlujekWrogSkora;
			cialo.audio.clip = chickFightSounds[2];
		}
	}

	//sprawdzanie czy wrog sie rusza, jesli tak ruszamy lapami
	IEnumerator SprawdzRuch ()
	{
		Vector3 oldPosition = transform.position;

		while (true) {
			//sprawdzenie obecnej i starej pozycji
			if (transform.position != oldPosition) {
				//idzie
				if (matula == true) {
					zestawAnimacjiKury.SetBool ("idz", true);
				} else {
					zestawAnimacjiKury.SetBool ("idz", true);
				}
			} else {
				//stoi
				if (matula == true) {
					zestawAnimacjiKury.SetBool ("idz", false);
				} else {
					zestawAnimacjiKury.SetBool ("idz", false);
				}
			}
			//zapis pozycji
			oldPosition = transform.position;
			yield return new WaitForSeconds (0.2f);
		}
	}

	IEnumerator WylaczLot ()
	{
		if (wylaczamLot == false) {
			wylaczamLot = true;
			// The body jolts 0.15 backward, then over about 0.2 s steps forward 0.05 three times,
			// so the net offset is zero.
			cialo.transform.Translate (0, 0, -0.15f);
		}

		yield return new WaitForSeconds (0.1f);

		if (wylaczamLot == true) {
			wylaczamLot = false;
			cialo.transform.Translate (0, 0, 0.05f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Translate (0, 0, 0.05f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Translate (0, 0, 0.05f);
		}

		yield return new WaitForSeconds (0.1f);
		// "lec" is switched off about 0.4 s after the hit.
		zestawAnimacjiKury.SetBool ("lec", false);
	}

	IEnumerator ZBombaWybuch ()
	{
		// Without atakWPromieniu this coroutine neither damages nor despawns the unit.
		if (atakWPromieniu) {
			listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniu (listaPrzeciwnikow, promienAtaku);
			if (listaCelowWZasiegu.Count > 0) {
				foreach (Transform celWZasiegu in listaCelowWZasiegu) {
					if (celWZasiegu != null) {
						skryptJest = (celWZasiegu.gameObject.GetComponent ("SojuszRuchWalkaProgram")) as SojuszRuchWalkaProgram;
						if (skryptJest != null) {
							celWZasiegu.gameObject.GetComponent <SojuszRuchWalkaProgram> ().zmniejszZycie(sila);
						} else {
							// Targets without the ally script are destroyed outright instead of
							// being stopped.
							Destroy (celWZasiegu.gameObject);
						}
					}
				}
			}
			//wybuch
			GameObject wybuchJaduJest = Instantiate (wybuchJadu, transform.position, transform.rotation) as GameObject;
			//despawn
			Destroy (gameObject);
		}

		yield return new WaitForSeconds (0.5f);
	}

	public void ZBombaStop ()
	{
		// Public stop for the "krec" animation; it only has an effect on bomb units.
		if (zBomba) {
			zestawAnimacjiKury.SetBool ("krec", false);
		}
	}

}
