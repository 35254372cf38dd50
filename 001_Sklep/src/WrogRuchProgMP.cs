/*
 * Drives one enemy-side unit (a chick, or the mother when matula is set) in a Photon match. The
 * owning client runs the AI: Start resolves scene objects and broadcasts the unit's look. Update
 * then launches the ZnajdzCeleRuty steering loop and, by distance to the nearest object tagged
 * etykietaPrzeciwnika, starts one of AtakujRutyna, Pluj or Ogien; each clears gotowyDoAtaku and
 * restores it when it finishes. On other clients the mother copy turns mouse clicks on the floor
 * into egg launches sent by RPC, spending per-type egg counts seeded from saved experience.
 * Counters, buttons and chests shown to the player sit on the SterProgMP component of the object
 * named podloga, which most methods write into.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// The two halves of this component never run on the same copy: photonView.isMine selects the AI
/// half on the owner and the click-to-roll half on the other clients.
/// </summary>
public class WrogRuchProgMP : Photon.MonoBehaviour {
	
	Transform myTransform;
//zmienne do przypisania w inspektorze
	[SerializeField]private GameObject cialo;
	/// <summary>
	/// Tag passed to FindGameObjectsWithTag to rebuild listaPrzeciwnikow in Start, in every
	/// ZnajdzCeleRuty pass and at the start of every AtakujRutyna.
	/// </summary>
	[SerializeField]string etykietaPrzeciwnika;
	/// <summary>
	/// Copied into each spawned egg's szybkoscRolo by ToczJajoWrog_RPC.
	/// </summary>
	[SerializeField]float szybkoscRolowaniaJaj;
	/// <summary>
	/// Measuring point for the mother, pure-melee, spitting and grenade range checks in Update;
	/// ninja and emp measure from the unit's own position instead.
	/// </summary>
	[SerializeField]GameObject dziob; //miejsce z ktorego robi krzywde
	/// <summary>
	/// Centre of the fire attack: both the range check in Update and the radius search in Ogien
	/// measure from it.
	/// </summary>
	[SerializeField]GameObject ogienCentrum; //punkt centralny licznika dystansu
	/// <summary>
	/// Switched on in Start for fire units; its position and rotation place each networked
	/// "ogienZrodloMP" that Ogien spawns.
	/// </summary>
	[SerializeField]GameObject ogienZrodlo;
	[SerializeField]GameObject cialoSkora;
	/// <summary>
	/// Shown for flying units on the owner and on remote copies alike.
	/// </summary>
	[SerializeField]GameObject ogon; // na wyglad pisklaka latajacego
	/// <summary>
	/// UstawSkore_RPC shows grzebien2 for grenade units and both crests for fire units.
	/// </summary>
	[SerializeField]GameObject grzebien1;
	[SerializeField]GameObject grzebien2;
	//gwizdniecia dla pisklakow
	[SerializeField]AudioClip[] chickFightSounds;
//----------------------------
	//przypisywane w STARcie
	//kto to jest
	public bool biegDoDomu = false;
	public bool zaczete = false;
	/// <summary>
	/// kraj and flaga are filled by UstawKraj_RPC: the label text always, the flag only for a
	/// non-zero country index.
	/// </summary>
	[SerializeField]GameObject kraj;
	[SerializeField]GameObject flaga;
	
	/// <summary>
	/// These eight references are copied from SterProgMP only on the remote mother copy; Start
	/// switches on buttons 2 to 8 for types that have eggs.
	/// </summary>
	private GameObject piskle1przycisk; 
	private GameObject piskle2przycisk; 
	private GameObject piskle3przycisk; 
	private GameObject piskle4przycisk; 
	private GameObject piskle5przycisk; 
	private GameObject piskle6przycisk; 
	private GameObject piskle7przycisk; 
	private GameObject piskle8przycisk; 
	/// <summary>
	/// Handshake with ZnajdzCeleRuty: Update clears the flag and starts one pass, and the pass
	/// raises it again 0.1 s later only if enemies still exist. With no enemies left, the loop
	/// stops.
	/// </summary>
	public bool moznaSzukacCele = false;
	
	private GameObject zastrzykPrzycisk;
	private GameObject podloga;
	
	/// <summary>
	/// Found by name on the owner; it is the mother's destination when biegDoDomu is set, and
	/// PanikaRutyna hands it to every chick as kura.
	/// </summary>
	private Transform domWrog;
	
	/// <summary>
	/// Fetched and enabled only on the owner in Awake, so it stays null on remote copies; flyers
	/// disable it in Start and move by transform instead.
	/// </summary>
	private NavMeshAgent agent;
	/// <summary>
	/// Rebuilt from the tag on every search, so entries can be null once their objects are
	/// destroyed; every scan below skips nulls.
	/// </summary>
	private GameObject[] listaPrzeciwnikow;
	private GameObject[] listaSojusznikow;
	/// <summary>
	/// Filled by the radius searches and walked by AtakujRutyna and Ogien to apply damage.
	/// </summary>
	private List<Transform> listaCelowWZasiegu; //lista celow trafianych przez atak w promieniu czyli na wprost
	private List<Transform> listaSojuszWZasiegu; //lista celow trafianych przez atak w promieniu czyli na wprost
	/// <summary>
	/// Current nearest target: Lataj flies toward it, and AtakujRutyna re-reads it after its delays
	/// before landing a single-target hit.
	/// </summary>
	private Transform cel;
	private GameObject smiercFx;
	private GameObject pocisk;
	/// <summary>
	/// Picked in Pluj and handed to the spawned projectile as its cel.
	/// </summary>
	private Transform celPlucia;
	//animacja
	private Animator zestawAnimacjiKury;
	
	//zmienne dla RPC
        private Vector3 position;
        /// <summary>
        /// Target pose and animation flags that UpdateData interpolates toward and pushes into the
        /// Animator.
        /// </summary>
        private Quaternion rotation;
        private bool idz;
        private bool lec;
        private bool bij;
        private bool bijkure;
	
	/// <summary>
	/// Declared with the same name as the photonView inherited from Photon.MonoBehaviour, so this
	/// class reads its own copy, cached in Awake; nothing that uses it may run before Awake.
	/// </summary>
	private PhotonView photonView;
        /// <summary>
        /// Makes the death branch of zmniejszZycie run once, even if more hits arrive in the same
        /// frame before the networked destroy completes.
        /// </summary>
        private bool martwy = false;
	
	/// <summary>
	/// For chicks, Start sets this to the object named "kura-wrog-start(Clone)"; PanikaRutyna later
	/// replaces it with domWrog.
	/// </summary>
	public GameObject kura; //cel do ktorega piskle biegnie
	/// <summary>
	/// When true, ZnajdzCeleRuty steers a chick to kura instead of the nearest enemy; PanikaRutyna
	/// sets it on every WrogRuchProgMP tagged "wrog".
	/// </summary>
	public bool pisklakiDoKury; //catch do kury dla pisklakow Goto
	public bool matula; //kura
	public float agentDystansCzekaj;
	/// <summary>
	/// Written into agent.stoppingDistance when an enemy comes within 2 units of dziob and whenever
	/// the mother takes damage.
	/// </summary>
	public float agentDystansWalka; //tu trzeba wylaczyc << 1 zeby wrog podszedl blizej jak match i nie dostal jajkiem
	/// <summary>
	/// Selects the AtakujRutyna branch that hits every target within promienAtaku, instead of the
	/// single nearest target.
	/// </summary>
	public bool atakWPromieniu; //czy sposob ataku to 3 metrowy promien
	/// <summary>
	/// Death requires a value strictly below zero: with 10 life and hits of 5 the unit survives at
	/// 0 and dies only on the third hit, at -5.
	/// </summary>
	public float zycie; //punkty zycia
	public float sila; // punkty uszkodzen
	/// <summary>
	/// Trigger distance for every attack in Update; while the mother has an enemy within 2 units,
	/// Update overwrites it every frame with 1.0 or 0.5.
	/// </summary>
	public float promienAtaku; //zasieg bliskiego ataku
	
	/// <summary>
	/// Egg type, 1 to 8, that ToczJajo spends next; ToczJajo advances it past empty types and
	/// mirrors it to SterProgMP.wybranyPisklakWrog.
	/// </summary>
	public int wybranyPisklak = 1; //domyslnie zaczyna od pierwszego
	
	/// <summary>
	/// Egg stock per chick type; Start raises it from experience on the remote mother copy, and
	/// ToczJajo spends it one egg per launch.
	/// </summary>
	public int maxJaj1wrog;
	public int maxJaj2wrog;
	public int maxJaj3wrog;
	public int maxJaj4wrog;
	public int maxJaj5wrog;
	public int maxJaj6wrog;
	public int maxJaj7wrog;
	public int maxJaj8wrog;
	
	/// <summary>
	/// Attack-type flags: Update picks the attack coroutine from them, while UstawSkore_RPC and the
	/// death branch honour only the first true one in declaration order.
	/// </summary>
	public bool ninja; //rodzaj ataku ogolny
    	public bool plujek;
     	public bool emp;
     	public bool granat;
     	public bool ogien;
	public bool latajacy; //czy pisklak fruwa
	/// <summary>
	/// katPlucia and przyciaganieZiemi are copied unchanged into each spit projectile by Pluj.
	/// </summary>
	public float katPlucia = 45f;// mozliwe zmiany dla Slina
	public float przyciaganieZiemi = 15f; //tak samo
	/// <summary>
	/// Twin units are narrowed by 0.3 on the x scale on the other clients, through
	/// UstawBlizniak_RPC and the remote branch of Start.
	/// </summary>
	public bool blizniak; //czy duplikuje siebie
	
	/// <summary>
	/// Single cooldown shared by all attacks: cleared when an attack coroutine starts and set again
	/// at its end, so later branches in Update see it false in that frame.
	/// </summary>
	private bool gotowyDoAtaku = true;
	/// <summary>
	/// Cleared when an egg is launched and restored 3 s later at the end of ToczJajo; Update will
	/// not start a new roll while it is false.
	/// </summary>
	public bool moznaToczycJajo = true;
	
	
	/// <summary>
	/// Scratch references, used only to test whether a hit object carries SojuszRuchProgMP or
	/// WrogRuchProgMP before the code decides between damage and stopping an egg.
	/// </summary>
	public SojuszRuchProgMP skryptJest;
	public WrogRuchProgMP skryptJestWlasny;
	
	/// <summary>
	/// Lets UpdateData snap to the received pose once before it starts smoothing.
	/// </summary>
	private bool initialLoad = true;
	/// <summary>
	/// Copied from ZapisGry in Start; GrajDzwiek_RPC plays nothing while fxOn is false.
	/// </summary>
	private bool fxOn = true;
	private bool muzaOn = true;
	/// <summary>
	/// Runs before Start, which reads photonView and the Animator cached here; the NavMeshAgent is
	/// taken only on the owning client.
	/// </summary>
	void Awake (){
		zestawAnimacjiKury = cialo.GetComponent<Animator>();
		myTransform = transform;
		
		photonView = GetComponent<PhotonView>();
        		if (photonView.isMine) 
        		{
            			agent = GetComponent<NavMeshAgent>();
            			agent.enabled = true; 
        		} 
	}
	/// <summary>
	/// Owner and remote copies take different branches; the block after them, for the remote mother
	/// only, turns saved experience into egg stock.
	/// </summary>
	void Start () { //tylko wtedy gdy matula
			// Every client looks up the floor by name, and later code uses its SterProgMP without
			// null checks.
			podloga=GameObject.Find("podloga");
			if(photonView.isMine){
		
			domWrog = GameObject.Find("domWrog").transform; //GameObject
			// Must be assigned before the first owner Update, which reads
			// listaPrzeciwnikow.Length.
			listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
			// Narrowing goes to the other clients only; this branch leaves the owner's own model
			// at full width.
			if (blizniak) {photonView.RPC("UstawBlizniak_RPC",PhotonTargets.Others);}
			// Flyers get the "lec" animation permanently and skip SprawdzRuch, whose walk test
			// does nothing for them anyway.
			if (latajacy) { zestawAnimacjiKury.SetBool("lec",true);}
			else {StartCoroutine ("SprawdzRuch");}
			
			// Chicks find the mother by clone name and arm the search loop; the mother starts with
			// it disarmed, so Update never starts ZnajdzCeleRuty for her unless moznaSzukacCele is
			// set from outside.
			if (!matula) {kura = GameObject.Find("kura-wrog-start(Clone)");
				moznaSzukacCele = true;}
            			else { //jesli matula
				moznaSzukacCele = false;
				Material otoczka;
				otoczka = Resources.Load("kuraOtoczka", typeof(Material)) as Material;
				cialoSkora.renderer.material = otoczka;
			} //-----to w START
			
				if (ogien) {
					ogienZrodlo.SetActive(true); //aktywuj obiekt ognia (kolider)
				}
			// The agent is disabled because Lataj sets the position directly; Lataj loops forever,
			// until the object is destroyed or the coroutine is stopped by name.
			if (latajacy) {
				ogon.SetActive(true);
				agent.enabled = false;
				gameObject.GetComponent<Collider>().enabled = true;
				StartCoroutine("Lataj");//ta metoda jest rekurencyjna i nie wylacza sie sama
			}
	
			// Sent to all clients, including this one, so every copy uses the owner's flags for
			// the skin choice.
			photonView.RPC("UstawSkore_RPC", PhotonTargets.All,ninja,plujek,emp,granat,ogien,latajacy,matula); //w Start
			}
			else {    
				if (blizniak) { transform.localScale -= new Vector3(0.3f,0f,0f);}
				// The remote mother copy turns off its capsule collider and broadcasts the country
				// picked in the local combo box as label and flag index.
				if (matula) { GetComponent<CapsuleCollider>().enabled = false;
							photonView.RPC("UstawKraj_RPC", PhotonTargets.All, podloga.GetComponent<SterProgMP>().comboBox.SelectedItem.GetText().text, podloga.GetComponent<SterProgMP>().comboBox.SelectedIndex);
				}
				// Remote flyers show the tail and turn off the sphere collider, which the owner
				// turns on.
				if (latajacy) {ogon.SetActive(true); GetComponent<SphereCollider>().enabled = false;}
			}
			 // Runs only on the remote copy of the mother, the copy whose Update turns mouse
			 // clicks into egg launches.
			 if (matula && !photonView.isMine) { //matula wroga
			piskle1przycisk = podloga.GetComponent<SterProgMP>().piskle1przycisk;
			piskle2przycisk = podloga.GetComponent<SterProgMP>().piskle2przycisk;
			piskle3przycisk = podloga.GetComponent<SterProgMP>().piskle3przycisk;
			piskle4przycisk = podloga.GetComponent<SterProgMP>().piskle4przycisk;
			piskle5przycisk = podloga.GetComponent<SterProgMP>().piskle5przycisk;
			piskle6przycisk = podloga.GetComponent<SterProgMP>().piskle6przycisk;
			piskle7przycisk = podloga.GetComponent<SterProgMP>().piskle7przycisk;
			piskle8przycisk = podloga.GetComponent<SterProgMP>().piskle8przycisk;
	
			zastrzykPrzycisk = podloga.GetComponent<SterProgMP>().zastrzykPrzycisk;
			smiercFx = Resources.Load("kuraSmiercMP") as GameObject; 
			
				//na doswiadczeniu
				if (ZapisGry.zapisGry.doswiadczenie >= 60) {
					maxJaj1wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 130) { //2
						maxJaj1wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 220) {//3
							maxJaj1wrog ++;
						}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 330) { //2
					maxJaj2wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 460) {
						maxJaj2wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 610) {
							maxJaj2wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 780) { //3
							maxJaj2wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 970) {
						maxJaj2wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 1180) {
							maxJaj2wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 1410) { //3
					maxJaj3wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 1660) {
						maxJaj3wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 1930) {
							maxJaj3wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 2220) { //4
							maxJaj3wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 2530) {
						maxJaj3wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 2860) {
							maxJaj3wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 3210) { //4
					maxJaj4wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 3580) {
						maxJaj4wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 3970) {
							maxJaj4wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 4380) { //5
							maxJaj4wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 4810) {
						maxJaj4wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 5260) {
							maxJaj4wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 5730) { //5
					maxJaj5wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 6220) {
						maxJaj5wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 6730) {
							maxJaj5wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 7260) { //6
							maxJaj5wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 7810) {
						maxJaj5wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 8380) {
							maxJaj5wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 8970) { //6
					maxJaj6wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 9580) {
						maxJaj6wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 10210) {
							maxJaj6wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 10860) { //7
							maxJaj6wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 11530) {
						maxJaj6wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 12220) {
							maxJaj6wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 12930) { //7
					maxJaj7wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 13660) {
						maxJaj7wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 14410) {
							maxJaj7wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 15180) { //8
							maxJaj7wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 15970) {
						maxJaj7wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 16780) {
							maxJaj7wrog ++;
						}
					}
					}
				}
				if (ZapisGry.zapisGry.doswiadczenie >= 17610) { //8
					maxJaj8wrog ++;
					if (ZapisGry.zapisGry.doswiadczenie >= 18460) {
						maxJaj8wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 19330) {
							maxJaj8wrog ++;
						}
						if (ZapisGry.zapisGry.doswiadczenie >= 20220) { //9
							maxJaj8wrog ++;
						}
					if (ZapisGry.zapisGry.doswiadczenie >= 21130) {
						maxJaj8wrog ++;
						if (ZapisGry.zapisGry.doswiadczenie >= 22060) {
							maxJaj8wrog ++;
						}
					}
					}
				}
			// Mirrors the seeded stock into the SterProgMP counters that ToczJajo keeps updating.
			podloga.GetComponent<SterProgMP>().iloscJaj1wrog = maxJaj1wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj2wrog = maxJaj2wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj3wrog = maxJaj3wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj4wrog = maxJaj4wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj5wrog = maxJaj5wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj6wrog = maxJaj6wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj7wrog = maxJaj7wrog;
			podloga.GetComponent<SterProgMP>().iloscJaj8wrog = maxJaj8wrog; //---sprawdz czy gracz ma odblokowane wszystkie pisklaki
			
			// Only types 2 to 8 unlock chests and buttons, here and on the other clients through
			// UstawSkrzynie_RPC; type 1 needs none.
			if (!photonView.isMine && (maxJaj2wrog>0 ||maxJaj3wrog>0 ||maxJaj4wrog>0 ||maxJaj5wrog>0||
				  maxJaj6wrog>0 ||maxJaj7wrog>0 ||maxJaj8wrog>0) ) {
				  photonView.RPC("UstawSkrzynie_RPC",PhotonTargets.Others, maxJaj2wrog, maxJaj3wrog, maxJaj4wrog, maxJaj5wrog,
					maxJaj6wrog, maxJaj7wrog, maxJaj8wrog);
			  	  if (maxJaj2wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia2wrog.SetActive(true);
					piskle2przycisk.SetActive(true);
				}
				  if (maxJaj3wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia3wrog.SetActive(true);
					piskle3przycisk.SetActive(true);			  }
				  if (maxJaj4wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia4wrog.SetActive(true);
					piskle4przycisk.SetActive(true);
				}
				  if (maxJaj5wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia5wrog.SetActive(true);
					piskle5przycisk.SetActive(true);
				}
				  if (maxJaj6wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia6wrog.SetActive(true);
					piskle6przycisk.SetActive(true);
				}
				  if (maxJaj7wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia7wrog.SetActive(true);
					piskle7przycisk.SetActive(true);
				}
				  if (maxJaj8wrog > 0) {
					podloga.GetComponent<SterProgMP>().skrzynia8wrog.SetActive(true);	
					piskle8przycisk.SetActive(true);
				}
			  }
			}//matula wroga
		// Read on every copy, so each client applies its own sound setting when GrajDzwiek_RPC
		// arrives.
		fxOn = ZapisGry.zapisGry.soundOn;
		muzaOn = ZapisGry.zapisGry.musicOn;
	}
	/// <summary>
	/// The owner searches for targets and starts attacks; any other client, for the mother, watches
	/// for a left click that rolls an egg.
	/// </summary>
	void Update () { //-----to w UPDATE
		if (photonView.isMine) {
		if (moznaSzukacCele) {
			// Cleared before starting, so only one search pass runs at a time rather than a new
			// one every frame.
			moznaSzukacCele = false;
			StartCoroutine("ZnajdzCeleRuty"); }
			// No attack is considered until SterProgMP.agentKuryWrog has been assigned.
			if (listaPrzeciwnikow.Length > 0 && podloga.GetComponent<SterProgMP>().agentKuryWrog != null && photonView.isMine) {
				if (matula && gotowyDoAtaku) {
					if (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow) != null) {
						if (Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika
							  (listaPrzeciwnikow).position) < 2) { 
							agent.stoppingDistance = agentDystansWalka;
							skryptJest = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;						
							if (skryptJest != null){			
								if (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent<SojuszRuchProgMP>().matula) {
									promienAtaku = 1.0f; } else { promienAtaku = 0.5f;} //matula ma wieksze ciało
						} } else {promienAtaku = 0.5f;}
						if (Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) 
							< promienAtaku) {
							StartCoroutine("AtakujRutyna");
							gotowyDoAtaku = false;
						}
					}
				} //matula koniec zwalniania 
				
			// Plain melee chick: every ranged or special flag is false.
			if (!matula && gotowyDoAtaku && !ninja && !plujek && !emp && !granat && !ogien && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow) != null) { 
			//jesli jest to pisklak tylko z meleem lub kapke myslacy meleowiec
			if (Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) 
				< promienAtaku) {
					StartCoroutine("AtakujRutyna");
					gotowyDoAtaku = false;
				}
			}
			if (!matula && gotowyDoAtaku) {		
			//jesli ninja lub emp to ninjutsu sie wlacza przed podejsciem jesli jest.. trzeba wylaczyc zeby nie niszczyl innych pisklakow
				if (ninja || emp) {
					// Ninja and emp measure from the body rather than dziob, because both attack
					// in a radius around the unit.
					if (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow) != null && Vector3.Distance(transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) 
						< promienAtaku) {
					StartCoroutine("AtakujRutyna");
					gotowyDoAtaku = false;
					}
				}		}
			if (!matula && gotowyDoAtaku) {
				// Spitters and grenadiers fire a projectile from Pluj once the nearest enemy is
				// within promienAtaku of dziob.
				if (plujek || granat) {
				//to tutaj powinno byc tylko jak jest w zasiegu plucia
					if (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow) != null && Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika
						(listaPrzeciwnikow).position) < promienAtaku) {
					StartCoroutine("Pluj"); //jesli ten pisklak to plujek
					gotowyDoAtaku = false;
					}
				}
			}
			if (!matula && gotowyDoAtaku && ogien == true) { //jesli pisklak to ogien
				if (SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow) != null) {
					if (Vector3.Distance(ogienCentrum.transform.position, SzukajNajblizszegoPrzeciwnika
						(listaPrzeciwnikow).position) < promienAtaku) {
					StartCoroutine("Ogien");
					gotowyDoAtaku = false;
					}
				}
			}

		}//koniec jesli sa przeciwnicy
		} //koniec jesli "jest moj" / isMine
		else { //jesli nie jestem mojej sieci
				// Gated on SterProgMP: the game must have started (zacznijGre), and
				// pisklPrzyciskAniGra must be false.
				if(Input.GetMouseButtonDown(0) && moznaToczycJajo && matula && podloga.GetComponent<SterProgMP>().zacznijGre && !podloga.GetComponent<SterProgMP>().pisklPrzyciskAniGra){
				StartCoroutine("ToczJajo");
				}
		}  //-----to w UPDATE
	}
	/// <summary>
	/// One steering pass: refreshes the enemy list, sets the agent destination (or cel for flyers),
	/// then re-arms moznaSzukacCele after 0.1 s. With no enemies it sets agent speed to 0 and does
	/// not re-arm, which ends the loop.
	/// </summary>
	IEnumerator ZnajdzCeleRuty() {
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
		if (listaPrzeciwnikow.Length > 0) {
			if (!biegDoDomu && !pisklakiDoKury) {
				if (!latajacy) {
					agent.SetDestination(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position);
				} else {
					cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
				}
			} else {
				// Home run applies only to the mother, and the run to kura only to chicks, each
				// keyed by its own flag.
				if (matula && biegDoDomu) {agent.SetDestination(domWrog.position);}
				if (!matula && pisklakiDoKury) { //to zmienna ustawiona dla pisklakow przez wladce
					if (!latajacy) {
						agent.SetDestination(kura.transform.position);
					} else {
						cel = kura.transform;
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
			moznaSzukacCele = true;
		} else if (agent!=null){agent.speed = 0; }
	} //szuka najblizszego przeciwnika z listy 
	/// <summary>
	/// Linear scan by squared distance, which orders targets the same as true distance without a
	/// square root. Null entries are skipped, ties keep the earlier element, and an empty or
	/// all-null array returns null.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnika( GameObject[] przeciwnicy ) {
		Transform najblizszyPrzeciwnik = null;
		var najmniejszaOdlegloscDoKwadratu = Mathf.Infinity;
		var pozycjaWroga = transform.position;
		foreach( var przeciwnik in przeciwnicy ) {
			if (przeciwnik != null) {
				var wektorDoPrzeciwnika = przeciwnik.transform.position - pozycjaWroga;
				var odlegloscDoKwadratu = wektorDoPrzeciwnika.sqrMagnitude;
				//moga byc nulle jesli jajo wktepuje w krolestwo kury
				if( odlegloscDoKwadratu < najmniejszaOdlegloscDoKwadratu ) {
					najmniejszaOdlegloscDoKwadratu = odlegloscDoKwadratu;
					najblizszyPrzeciwnik = przeciwnik.transform;
				} 
			}
		}
		return najblizszyPrzeciwnik;
	}

	/// <summary>
	/// Two independent parts. Radius units damage everything within promienAtaku of the body. Plain
	/// melee units, but not spitters or grenadiers, hit cel after a 0.5 s wind-up. Both end with
	/// 0.5 s more before the animation clears and the attack is re-armed, about 1 s in all.
	/// </summary>
	IEnumerator AtakujRutyna() { //if promienAtaku= duży atakuje multi < niż 1 to atakuje tylko najblizszego
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
		cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
		if (atakWPromieniu) { //dla pisklaków 
			listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniu(listaPrzeciwnikow, promienAtaku);
			if (listaCelowWZasiegu.Count > 0) {
				//animacja bicia
				zestawAnimacjiKury.SetBool("bij", true); //ogolne info o biciu bo bez RPC
				if (ninja) {//ale z RPC gdzies indziej
					// Sent to every client so the spin plays on each copy; the local "bij" flag
					// alone does not reach the others.
					photonView.RPC("RotateARound360_RPC",PhotonTargets.All);
				}
					if (emp){
						GameObject krzykMPJest;
						// Networked "krzykMP" at the unit's position, turned 270 degrees about x.
						krzykMPJest = PhotonNetwork.Instantiate("krzykMP", transform.position, Quaternion.Euler(270.0f,0f,0f), 0);
						
					}
				foreach (Transform celWZasiegu in listaCelowWZasiegu) { //szczepienie przeciw pisklakom
					if (celWZasiegu != null) {
					skryptJest =  celWZasiegu.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
					if (skryptJest != null) {
					// Objects without SojuszRuchProgMP are treated as eggs: they get jajoStop
					// instead of damage.
					celWZasiegu.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
					} else {  
					celWZasiegu.GetComponent<jajoRuchMP>().jajoStop = true;
					}}
				}			
				photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
				yield return new WaitForSeconds (0.5f);
			}
		} //koniec tego z dużym promieniem
		

		if (cel != null && !atakWPromieniu && !granat && !plujek) { //ataki z malym zasiegiem i nie granat
			
			skryptJest =  cel.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP; //rozszerzenie do poprzednich
				if (skryptJest != null) {
					// The special "bij-kure" animation plays only when both this unit and the
					// target are mothers, and it is cleared after 0.2 s.
					if (cel.gameObject.GetComponent<SojuszRuchProgMP>().matula && matula) {
						zestawAnimacjiKury.SetBool("bij-kure", true);
					} else {
						zestawAnimacjiKury.SetBool("bij", true);
					}
				} else {zestawAnimacjiKury.SetBool("bij", true);}
				yield return new WaitForSeconds (0.2f); 
				if (matula && zestawAnimacjiKury.GetBool("bij-kure")) {
					zestawAnimacjiKury.SetBool("bij-kure", false);
				}
				yield return new WaitForSeconds (0.3f); //--wartości trafiania przeciwników
				// The target can die during the wind-up, so it is checked again before the hit
				// lands.
				if (cel != null) {
				    skryptJest = cel.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
					if (skryptJest != null) {
						cel.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
						photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
					} else {cel.GetComponent<jajoRuchMP>().jajoStop = true; //jajka nie mają za duzo hp
							photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);}
				}
		} //dla ataków jedno na jedno / meelee
		yield return new WaitForSeconds (0.5f);		
		zestawAnimacjiKury.SetBool("bij", false);
		gotowyDoAtaku = true;
	} //odejmuje zycie w komponencie przeciwnika
	/// <summary>
	/// Restarts SterProgMP's LicznikAkcjiRutyna from scratch (stop, then start by name), subtracts
	/// the hit, and plays "lec" for 0.4 s as a hit reaction for walkers. A mother also shortens her
	/// stopping distance and sends her remaining life to the other clients.
	/// </summary>
	public void zmniejszZycie( float cios) {
		podloga.GetComponent<SterProgMP>().StopCoroutine("LicznikAkcjiRutyna");
			podloga.GetComponent<SterProgMP>().StartCoroutine("LicznikAkcjiRutyna");
		zycie = zycie - cios;
		if (!latajacy) {
		zestawAnimacjiKury.SetBool("lec", true);
		}
		StartCoroutine("WylaczLot");
		if (matula) {
		agent.stoppingDistance = agentDystansWalka;
		photonView.RPC("UstawZycieKuryWrog_RPC", PhotonTargets.Others, zycie);
		}
		// The first true flag, in the order blizniak, ninja, plujek, emp, granat, ogien, latajacy,
		// matula, decides the trophy and the death effect; with none set it counts as a plain
		// chick.
		if (zycie < 0 && !martwy) {martwy = true; 
			if (blizniak) {UstawTrofea ("blizniak");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			} else if (ninja) {UstawTrofea ("ninja");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (plujek) {UstawTrofea ("plujek");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (emp) {UstawTrofea ("emp");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (granat) {UstawTrofea ("granat");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (ogien) {UstawTrofea ("ogien");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (latajacy) {UstawTrofea ("latajacy");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}  else if (matula) { StartCoroutine("PanikaRutyna");
				UstawTrofea ("matula");
				PhotonNetwork.Instantiate("kuraSmiercMP", transform.position, transform.rotation, 0);
			} else {
				UstawTrofea ("chick");
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position,transform.rotation, 0);
			}
			PhotonNetwork.Destroy(gameObject);
			}
		
	} //odejmij HP kury
	
	/// <summary>
	/// Strict distance test from the unit's own position: with radius 3, targets at 2.9 and 3.0
	/// give a list holding only the first. A new list is returned on every call.
	/// </summary>
	List<Transform> SzukajPrzeciwnikowWPromieniu( GameObject[] przeciwnicy, float promien ) { //dzieki tej funkcji moge szukac wewnatrz okreslonego promienia czegokolwiek
		List<Transform> celeWZasiegu = new List<Transform>();
		celeWZasiegu.Clear();
		foreach( var przeciwnik in przeciwnicy ) {
			if (przeciwnik != null && Vector3.Distance(transform.position, przeciwnik.transform.position) < promien) { 
				celeWZasiegu.Add(przeciwnik.transform);//Lista zawiera wszystkich przeciwnikow w (promienAtaku) metrach od niego
			}
		}
		return celeWZasiegu;
	}

	/// <summary>
	/// Same filter as above, measured from zrodlo; Ogien uses it for both enemies and its own side.
	/// </summary>
	List<Transform> SzukajPrzeciwnikowWPromieniuGranatu( GameObject[] przeciwnicy, float promien, Transform zrodlo ) { //szuka wrogów wokol granatu w podanym promieniu
		List<Transform> celeWZasiegu = new List<Transform>();
		celeWZasiegu.Clear();
		foreach( var przeciwnik in przeciwnicy ) {
			if (przeciwnik != null && Vector3.Distance(zrodlo.position, przeciwnik.transform.position) < promien) { 
				celeWZasiegu.Add(przeciwnik.transform);//Lista zawiera wszystkich przeciwnikow w (promienAtaku) metrach od niego
			}
		}
		return celeWZasiegu;
	}
		/// <summary>
		/// Same body as SzukajPrzeciwnikowWPromieniuGranatu, applied to the array passed as
		/// sojusznicy.
		/// </summary>
		List<Transform> SzukajSojuszuWPromieniuGranatu( GameObject[] sojusznicy, float promien, Transform zrodlo ) { //szuka wrogów wokol granatu w podanym promieniu
		List<Transform> celeWZasiegu = new List<Transform>();
		celeWZasiegu.Clear();
		foreach( var przeciwnik in sojusznicy ) {
			if (przeciwnik != null && Vector3.Distance(zrodlo.position, przeciwnik.transform.position) < promien) { 
				celeWZasiegu.Add(przeciwnik.transform);//Lista zawiera wszystkich przeciwnikow w (promienAtaku) metrach od niego
			}
		}
		return celeWZasiegu;
	}
	[PunRPC] //ninja atak
	IEnumerator RotateARound360_RPC() {
		for(int i=1;i<17;i++)
		{
			cialo.transform.Rotate(Vector3.up, 22.5f);
			yield return new WaitForSeconds(0.01f);
		}
	} //ninja atak
	
	/// <summary>
	/// Turns toward the nearest enemy by at most 100 × deltaTime radians, spawns a networked
	/// "slinaMP", and hands its SamoZniszczenieMP the target, the "sojusz" tag, the flags, angles,
	/// radius, damage and this object as rodzic. The unit can attack again after 1 s.
	/// </summary>
	IEnumerator Pluj() {	
		celPlucia = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
       	Vector3 targetDir = celPlucia.position - transform.position;
		float step = 100 * Time.deltaTime;
		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
		transform.rotation = Quaternion.LookRotation(newDir);
			if (celPlucia != null) {
			GameObject slinaJest = PhotonNetwork.Instantiate("slinaMP", transform.position, transform.rotation, 0);
			slinaJest.GetComponent<SamoZniszczenieMP>().cel = celPlucia;
			slinaJest.GetComponent<SamoZniszczenieMP>().etykietaPrzeciwnika = "sojusz";
			slinaJest.GetComponent<SamoZniszczenieMP>().plujek = plujek;
			slinaJest.GetComponent<SamoZniszczenieMP>().granat = granat;
			slinaJest.GetComponent<SamoZniszczenieMP>().katPlucia = katPlucia;
			slinaJest.GetComponent<SamoZniszczenieMP>().przyciaganieZiemi = przyciaganieZiemi;
			slinaJest.GetComponent<SamoZniszczenieMP>().rodzic = gameObject;
			slinaJest.GetComponent<SamoZniszczenieMP>().promienAtaku = promienAtaku;
			slinaJest.GetComponent<SamoZniszczenieMP>().sila = sila;
			if (granat){
				// Grenade projectiles are enlarged by 0.1 on each axis.
				slinaJest.transform.localScale += new Vector3(0.1f,0.1f,0.1f);
			}
			photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
			}
		yield return new WaitForSeconds (1.0f);
		gotowyDoAtaku = true;
	} //Curry - plujek
	
	/// <summary>
	/// Burns everything within promienAtaku of ogienCentrum: enemies and also objects tagged
	/// "wrog", which get zmniejszZycie through WrogRuchProgMP, or jajoStop when they lack it. Then
	/// it spawns the networked flame and re-arms after 1 s.
	/// </summary>
	IEnumerator Ogien() {
		listaSojusznikow = GameObject.FindGameObjectsWithTag("wrog");
		listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaPrzeciwnikow, promienAtaku, ogienCentrum.transform);
		listaSojuszWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaSojusznikow, promienAtaku, ogienCentrum.transform); 
		foreach (Transform celWZasiegu in listaCelowWZasiegu) { 
			if (celWZasiegu != null) {
				skryptJest =  celWZasiegu.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
				if (skryptJest  != null) {
				celWZasiegu.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
				} else { celWZasiegu.GetComponent<jajoRuchMP>().jajoStop = true; }
			}
		}
		foreach( var sojuszWZasiegu in listaSojuszWZasiegu ) {
			if (sojuszWZasiegu != null) {
				skryptJestWlasny =  sojuszWZasiegu.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP; //bo to nie matula
				if (skryptJestWlasny  != null) {
				sojuszWZasiegu.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
				} else { sojuszWZasiegu.GetComponent<jajoRuchMP>().jajoStop = true; }
			}
		}
		photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
		GameObject ogienZrodloMPJest = PhotonNetwork.Instantiate("ogienZrodloMP", ogienZrodlo.transform.position, ogienZrodlo.transform.rotation, 0);
		yield return new WaitForSeconds (1.0f);
		gotowyDoAtaku = true;
	} //Ognioked 
	
	/// <summary>
	/// Moves by at most 0.2 units per step, two steps about every 0.08 s, so roughly 5 units per
	/// second at most. Height is pinned to 1.5, yaw turns by up to 0.1 rad per step, and pitch and
	/// roll are flattened.
	/// </summary>
	IEnumerator Lataj() {
		while(true) {
			if (cel != null) {
			transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
			yield return new WaitForSeconds(0.04f);
			// The target can be destroyed during the wait, so it is checked again before the
			// second step.
			if (cel != null) {
				transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
				transform.position = new Vector3(transform.position.x,1.5f, transform.position.z);
				Vector3 targetDir = cel.transform.position - transform.position;
				Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f);
				transform.rotation = Quaternion.LookRotation(newDir);
				transform.eulerAngles = new Vector3(0f,transform.eulerAngles.y, 360f);
			}
			}
			yield return new WaitForSeconds(0.04f);
		}
	} //latanie

	/// <summary>
	/// Only clicks that land on the floor count. The ifs run in sequence, so an empty type moves
	/// wybranyPisklak on and the next type is tried in the same call. Starting at 6 with types 6, 7
	/// and 8 empty and two type-1 eggs, the code reaches the type-8 fallback and spends a type-1
	/// egg, leaving 1. With every type empty nothing is sent.
	/// </summary>
	IEnumerator ToczJajo() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
 
			if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == podloga){ 
				if (wybranyPisklak == 1 ) { //dla matuli wroga
				if (maxJaj1wrog > 0){ // which can be done by playing or downloading new ChickEggs
				moznaToczycJajo = false; //moze toczyc jajo rowniez po procecie wypluwania
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj1wrog -= 1;
				podloga.GetComponent<SterProgMP>().iloscJaj1wrog = maxJaj1wrog;
				// The egg itself is created by the clients receiving this RPC, using the clicked
				// point and the chosen type.
				photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);


			}else{wybranyPisklak = 2;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
					if (wybranyPisklak == 2 ) {
						if (maxJaj2wrog > 0){  // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj2wrog -= 1;
			podloga.GetComponent<SterProgMP>().iloscJaj2wrog = maxJaj2wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			}else{wybranyPisklak = 3;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 3 ) {
							if (maxJaj3wrog > 0){ // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj3wrog -= 1;
			podloga.GetComponent<SterProgMP>().iloscJaj3wrog = maxJaj3wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			}else{wybranyPisklak = 4;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 4 ) {
							if (maxJaj4wrog > 0){  // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj4wrog -= 1;
			podloga.GetComponent<SterProgMP>().iloscJaj4wrog = maxJaj4wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			}else{wybranyPisklak = 5;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 5 ) {
							if (maxJaj5wrog > 0){ // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj5wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj5wrog = maxJaj5wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			} else{wybranyPisklak = 6;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 6 ) {
							if (maxJaj6wrog > 0){  // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj6wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj6wrog = maxJaj6wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			} else{wybranyPisklak = 7;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 7 ) {
							if (maxJaj7wrog > 0){ // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj7wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj7wrog = maxJaj7wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
			} else{wybranyPisklak = 8;podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;} }
			
				if (wybranyPisklak == 8 ) {
							if (maxJaj8wrog > 0){ // which can be done by playing or downloading new ChickEggs
			moznaToczycJajo = false;
			podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
			podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
			maxJaj8wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj8wrog = maxJaj8wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			} else if (maxJaj1wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 1; podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj1wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj1wrog = maxJaj1wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);
						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj2wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 2; podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj2wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj2wrog = maxJaj2wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj3wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 3; podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj3wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj3wrog = maxJaj3wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj4wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 4; podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj4wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj4wrog = maxJaj4wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj5wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 5;  podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj5wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj5wrog = maxJaj5wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj6wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 6;  podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj6wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj6wrog = maxJaj6wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			}else if (maxJaj7wrog > 0){
				moznaToczycJajo = false;
				podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
				wybranyPisklak = 7;  podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
				maxJaj7wrog -= 1;
						podloga.GetComponent<SterProgMP>().iloscJaj7wrog = maxJaj7wrog;
			photonView.RPC("ToczJajoWrog_RPC", PhotonTargets.Others, hit.point, wybranyPisklak);						podloga.GetComponent<SterProgMP>().wybranyPisklakWrog = wybranyPisklak;
			} }
		}
		// Runs after every call, hit or miss, and re-enables rolling 3 s later.
		yield return new WaitForSeconds (3.0f);
		moznaToczycJajo = true;
		podloga.GetComponent<SterProgMP>().moznaToczycJajoWrog = moznaToczycJajo;
	}

	[PunRPC]
	void ToczJajoWrog_RPC (Vector3 celRol, int wybrPisk) { //odtworzenie tego co wylosowal gracz w RPC
		GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position,transform.rotation, 0);
		jajoJest.tag = "wrog";
		jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
		jajoJest.GetComponent<jajoRuchMP>().celRolowania = celRol;
		jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = wybrPisk;
	}

	[PunRPC]
	IEnumerator UstawSkore_RPC (bool ninjaY, bool plujekY, bool empY, bool granatY, bool ogienY, bool latajacyY, bool matulaY) {
		yield return new WaitForSeconds (0.05f);
		if (ninjaY) {
								if (!photonView.isMine) {
									Material pisklak3Skora;
										pisklak3Skora = Resources.Load("pisklak3", typeof(Material)) as Material; 
										cialoSkora.renderer.material = pisklak3Skora;
								} else {
									Material pisklak3Skora;
									pisklak3Skora = Resources.Load("pisklak3otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak3Skora;
								}
							cialo.audio.clip = chickFightSounds[0]; 
							} else if (plujekY) {
								if (!photonView.isMine) {
									Material pisklak4Skora;
										pisklak4Skora = Resources.Load("pisklak4", typeof(Material)) as Material;
										cialoSkora.renderer.material = pisklak4Skora;
								} else {
									Material pisklak4Skora;
									pisklak4Skora = Resources.Load("pisklak4otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak4Skora;
								}
							cialo.audio.clip = chickFightSounds[1]; 
							} else if (empY) {
								if (!photonView.isMine) {
									Material pisklak5Skora;
										pisklak5Skora = Resources.Load("pisklak5", typeof(Material)) as Material;
										cialoSkora.renderer.material = pisklak5Skora;
								} else {
									Material pisklak5Skora;
									pisklak5Skora = Resources.Load("pisklak5otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak5Skora;
								}
							cialo.audio.clip = chickFightSounds[2]; 
							} else if (granatY) {
								grzebien2.SetActive(true);
								if (!photonView.isMine) {
									Material pisklak6Skora;
										pisklak6Skora = Resources.Load("pisklak6", typeof(Material)) as Material;
										cialoSkora.renderer.material = pisklak6Skora;
								} else {
									Material pisklak6Skora;
									pisklak6Skora = Resources.Load("pisklak6otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak6Skora;
								}
							cialo.audio.clip = chickFightSounds[1]; 
							} else if (ogienY) {
								grzebien2.SetActive(true);
								grzebien1.SetActive(true);
								if (!photonView.isMine) {
									Material pisklak7Skora;
										pisklak7Skora = Resources.Load("pisklak7", typeof(Material)) as Material;
										cialoSkora.renderer.material = pisklak7Skora;
								} else {
									Material pisklak7Skora;
									pisklak7Skora = Resources.Load("pisklak7otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak7Skora;
								}
							cialo.audio.clip = chickFightSounds[3]; 
							} else if (latajacyY) {
								if (!photonView.isMine) {
									Material pisklak8Skora;
										pisklak8Skora = Resources.Load("pisklak8", typeof(Material)) as Material;
										cialoSkora.renderer.material = pisklak8Skora;
								} else {
									Material pisklak8Skora;
									pisklak8Skora = Resources.Load("pisklak8otocz", typeof(Material)) as Material;
									cialoSkora.renderer.material = pisklak8Skora;
								}
							cialo.audio.clip = chickFightSounds[4]; 
							}
		else if (!matula && photonView.isMine) { //nie chce by matula zmieniała kolor wokol jaj
			Material pisklak1Skora; 
			pisklak1Skora = Resources.Load("pisklak1otocz", typeof(Material)) as Material; 
			cialoSkora.renderer.material = pisklak1Skora;
		}
	}
	
	/// <summary>
	/// Samples the position every 0.2 s and sets "idz" when it has changed since the previous
	/// sample.
	/// </summary>
	IEnumerator SprawdzRuch() {
	   Vector3 oldPosition = transform.position;
	   while (true)
	   {
		   //if moves
		   if (transform.position != oldPosition)
		   { 
		   if (!latajacy) { //latajacy w innym miejscie ustawia tę zmienna
				zestawAnimacjiKury.SetBool ("idz", true);}
		   }
		   else
		   {
		   if (!latajacy) {
				zestawAnimacjiKury.SetBool ("idz", false); }
		   }
		   oldPosition = transform.position;
		    yield return new WaitForSeconds (0.2f); //co 0.2s sprawdza czy sie ruszamy
	   }
	}
	IEnumerator WylaczLot() {
		yield return new WaitForSeconds (0.4f);
		if (!latajacy) {
		zestawAnimacjiKury.SetBool("lec", false);
		}
	}
	
    	 /// <summary>
    	 /// The first pass snaps to the received pose; afterwards each frame closes deltaTime × 5
    	 /// of the gap, about 8% at 60 fps, and copies the received flags into the Animator.
    	 /// </summary>
    	 IEnumerator UpdateData()
    	 { 
        if (initialLoad) 
        {
            initialLoad = false;
            transform.position = position;
            transform.rotation = rotation;
        }
        while(true)
        {
            transform.position = Vector3.Lerp(transform.position,position, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * 5);
            zestawAnimacjiKury.SetBool("idz",idz);
            zestawAnimacjiKury.SetBool("lec",lec);
            zestawAnimacjiKury.SetBool("bij",bij);
		    if (matula) { zestawAnimacjiKury.SetBool("bij-kure",bijkure); 
		            }
            yield return null;
        }
    	}
	
	[PunRPC] //wywolywana w zmniejszZycie gdy matula
	void UstawZycieKuryWrog_RPC (float iloscZycia) {
		podloga.GetComponent<SterProgMP>().zycieKuryWrog = iloscZycia; //czy to musi byc tak skoro mam wszystkopolowy cel
	}

		[PunRPC] //wywolywana w Start gdy matula wroga
	void UstawSkrzynie_RPC (int jaj2, int jaj3, int jaj4, int jaj5, int jaj6, int jaj7, int jaj8) {
		if (jaj2>0) {
		podloga.GetComponent<SterProgMP>().skrzynia2wrog.SetActive(true);
		}
		if (jaj3>0) {
		podloga.GetComponent<SterProgMP>().skrzynia3wrog.SetActive(true);
		}
		if (jaj4>0) {
		podloga.GetComponent<SterProgMP>().skrzynia4wrog.SetActive(true);
		}
		if (jaj5>0) {
		podloga.GetComponent<SterProgMP>().skrzynia5wrog.SetActive(true);
		}
		if (jaj6>0) {
		podloga.GetComponent<SterProgMP>().skrzynia6wrog.SetActive(true);
		}
		if (jaj7>0) {
		podloga.GetComponent<SterProgMP>().skrzynia7wrog.SetActive(true);
		}
		if (jaj8>0) {
		podloga.GetComponent<SterProgMP>().skrzynia8wrog.SetActive(true);
		}

	}
	
	/// <summary>
	/// Sets wybranyPisklak only on the other copies; the calling copy keeps its own value.
	/// </summary>
	public void WybierzPisklWrog (int wyb) { //wywolywane przy naciskaniu przyciskow
				photonView.RPC("WybierzPisklWrog_RPC", PhotonTargets.Others, wyb); //do kod wysylania matuli na inne przycisk
			}

	[PunRPC] //wysyla rpc w powyzszej funkcji
	void WybierzPisklWrog_RPC (int wybr){
				wybranyPisklak = wybr;
			}
	
	/// <summary>
	/// Base award 5: blizniak replaces it with 4, and the others add to it, giving ninja 6, plujek
	/// 7, emp 8, granat 9, ogien 10, latajacy 11, matula 15 and chick 5. An unknown kind still adds
	/// 5 but bumps no counter.
	/// </summary>
	void UstawTrofea (string rodzaj) { //na razie tutaj bo panelProgMP destroyed
		int efekt = 5;
		if (rodzaj == "blizniak") {
			efekt = 4; 
			podloga.GetComponent<SterProgMP>().blizniakUbitychTeraz += 1;
		}
		else if (rodzaj == "ninja") {
			efekt += 1; 
			podloga.GetComponent<SterProgMP>().ninjaUbitychTeraz += 1;
		} else if (rodzaj == "plujek") {
			efekt += 2; 
			podloga.GetComponent<SterProgMP>().plujekUbitychTeraz += 1;
		} else if (rodzaj == "emp") {
			efekt += 3; 
			podloga.GetComponent<SterProgMP>().empUbitychTeraz += 1;
		} else if (rodzaj == "granat") {
			efekt += 4; 
			podloga.GetComponent<SterProgMP>().granatUbitychTeraz += 1;
		} else if (rodzaj == "ogien") {
			efekt += 5; 
			podloga.GetComponent<SterProgMP>().ogienUbitychTeraz += 1;
		} else if (rodzaj == "latajacy") {
			efekt += 6; 
			podloga.GetComponent<SterProgMP>().latajacyUbitychTeraz += 1;
		} else if (rodzaj == "matula") {
			efekt += 10; 
			podloga.GetComponent<SterProgMP>().mamaUbitychTeraz += 1;
		} else if (rodzaj == "chick") {
			podloga.GetComponent<SterProgMP>().chicUbitychTeraz += 1;
		}
		// The total and its on-screen text are updated on this client's SterProgMP.
		podloga.GetComponent<SterProgMP>().iEggzTeraz += efekt;
		podloga.GetComponent<SterProgMP>().iEggzTerazText.text = podloga.GetComponent<SterProgMP>().iEggzTeraz.ToString();

		//matula 10
		//latajacy 6
		//ogien 5
		//granat 4
		//emp 3
		//plujek 2
		//ninja 1
		//chick 5
		//blizniak 4
	}

	[PunRPC] //przekazane graczowi i innym graczom
	IEnumerator UstawBlizniak_RPC () {
		yield return new WaitForSeconds (0.1f);
		transform.localScale -= new Vector3(0.3f,0f,0f);
	}

	[PunRPC]
	void GrajDzwiek_RPC() {
		if (fxOn) {
		cialo.audio.Play();
		}
	}

	/// <summary>
	/// Repeats 30 times, 0.5 s apart (about 15 s), so chicks that appear later are also sent to
	/// domWrog; objects tagged "wrog" without this script are treated as eggs and stopped.
	/// </summary>
	IEnumerator PanikaRutyna () {
			int i = 30;
		while (i > 0) {
			listaSojusznikow = GameObject.FindGameObjectsWithTag("wrog");
			foreach( var pisklak in listaSojusznikow ) {
				if (pisklak != null) {
				skryptJestWlasny =  pisklak.GetComponent("WrogRuchProgMP") as WrogRuchProgMP; //bo to nie matula
					if (skryptJestWlasny  != null) {
					pisklak.GetComponent<WrogRuchProgMP>().kura = domWrog.gameObject;
					pisklak.GetComponent<WrogRuchProgMP>().pisklakiDoKury = true;
					} else { pisklak.GetComponent<jajoRuchMP>().jajoStop = true; }
				}
			}
			yield return new WaitForSeconds (0.5f);
			i --;
		}
	}

	[PunRPC]
	void UstawKraj_RPC(string krajJest, int krajIndex) {
		kraj.GetComponent<TextMesh>().text = krajJest;
		// Index 0 leaves the flag renderer as it is and only sets the text.
		if (krajIndex > 0) {
			flaga.GetComponent<Renderer>().enabled = true;
		flaga.GetComponent<Renderer>().material.mainTexture = podloga.GetComponent<SterProgMP>().flagi[krajIndex];}
	}
	
	//ogloszeniowo
	public void Tancz1 () { //do Oglosnej
		// Broadcast to every client, so each copy starts its own endless dance.
		photonView.RPC("Tancz_RPC",PhotonTargets.All);
	}

	[PunRPC]
	void Tancz_RPC () {
		StartCoroutine("Tancz");
	}
	/// <summary>
	/// One pass lasts 1.3 s: pitch goes down by 10 degrees and back, roll swings +20, -40, +20,
	/// then 20 degrees of yaw is added. Only the owner toggles "lec", and flyers keep it on.
	/// </summary>
	IEnumerator Tancz() {
		while (true) {
			if (photonView.isMine) {zestawAnimacjiKury.SetBool("lec", true);} //latanie daje rotacje nad obiektem
			cialo.transform.Rotate(-4f,0f,0f); //front flip
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(-3f,0f,0f);
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(-2f,0f,0f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(-1f,0f,0f);
			yield return new WaitForSeconds (0.1f); //spadanie
			cialo.transform.Rotate(0f,0f,10f); //roll
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(0f,0f,10f);
			yield return new WaitForSeconds (0.1f); 
			cialo.transform.Rotate(0f,0f,-10f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(0f,0f,-10f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(0f,0f,-10f); //roll1
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(0f,0f,-10f);
			yield return new WaitForSeconds (0.1f); 
			cialo.transform.Rotate(0f,0f,10f);
			yield return new WaitForSeconds (0.1f);
			cialo.transform.Rotate(0f,0f,10f);
			yield return new WaitForSeconds (0.1f);
			if (photonView.isMine && !latajacy) {zestawAnimacjiKury.SetBool("lec", false);}
			cialo.transform.Rotate(1f,0f,0f); //a-salto
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(2f,0f,0f);
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(3f,0f,0f);
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(4f,0f,0f);
			yield return new WaitForSeconds (0.05f);
			cialo.transform.Rotate(0f,20f,0f);
		}
	}
}
