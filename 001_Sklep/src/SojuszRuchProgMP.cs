using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SojuszRuchProgMP : Photon.MonoBehaviour
{		
	/// <summary>
	/// When set on a matula, ZnajdzCeleRuty sends the agent to dom instead of to the nearest enemy.
	/// </summary>
	public bool biegDoDomu;
	/// <summary>
	/// When set on a non-matula, ZnajdzCeleRuty steers toward kura instead of the nearest enemy;
	/// PanikaRutyna sets it on every "sojusz"-tagged object that has this script.
	/// </summary>
	public bool pisklakiDoKury;
	
	/// <summary>
	/// Selects the hen behaviour: a matula gets experience-based egg counts, can roll eggs, uses
	/// the 1 / 0.5 close-range radius in Update, and spawns kuraSmiercMP on death.
	/// </summary>
	public bool matula;
	public float agentDystansCzekaj;
	/// <summary>
	/// Copied into agent.stoppingDistance when a matula comes within 2 units of an enemy or takes a
	/// hit.
	/// </summary>
	public float agentDystansWalka;
	
	/// <summary>
	/// When true, AtakujRutyna damages every enemy within promienAtaku of this object; when false
	/// it hits only the nearest one.
	/// </summary>
	public bool atakWPromieniu;
	/// <summary>
	/// Lowered by zmniejszZycie; death happens only once it goes below zero, so reaching exactly
	/// zero still survives (10 after two hits of 5 leaves 0, alive; a third hit leaves -5, dead).
	/// </summary>
	public float zycie;
	/// <summary>
	/// Damage passed to the targets' zmniejszZycie, and also copied into each spit projectile.
	/// </summary>
	public float sila;
	/// <summary>
	/// For a matula this is overwritten in Update each frame (1 or 0.5); for other variants it
	/// keeps its set value and is also copied into projectiles.
	/// </summary>
	public float promienAtaku;
		
	/// <summary>
	/// Variant flags. UstawSkore_RPC takes the first true one in the order ninja, plujek, emp,
	/// granat, ogien, latajacy, while zmniejszZycie checks blizniak before all of them.
	/// </summary>
	public bool ninja;
	public bool plujek;
	public bool emp;
	public bool granat;
	public bool ogien;
	public bool latajacy;
	public bool blizniak;
	
	/// <summary>
	/// Object a non-matula follows while pisklakiDoKury is set; Start looks it up by name and
	/// PanikaRutyna replaces it with the dom object.
	/// </summary>
	public GameObject kura;
	
	/// <summary>
	/// Scratch results of the latest component lookups, used to tell units apart from eggs on the
	/// same tag.
	/// </summary>
	public WrogRuchProgMP skryptJest;
	public SojuszRuchProgMP skryptJestSojusz;
	
	/// <summary>
	/// ToczJajo is only started from Update while this is true.
	/// </summary>
	public bool zaczete;
	/// <summary>
	/// One-shot gate: Update clears it when launching ZnajdzCeleRuty, and that coroutine sets it
	/// again only while enemies exist.
	/// </summary>
	public bool moznaSzukacCele;
	
	/// <summary>
	/// Remaining eggs per type, indexed 1–8 to match wybranyPisklak; they start from the inspector
	/// values, are raised by experience in Start, decremented by ToczJajo and mirrored into
	/// SterProgMP.iloscJaj1–8.
	/// </summary>
	public int maxJaj1;
	public int maxJaj2;
	public int maxJaj3;
	public int maxJaj4;
	public int maxJaj5;
	public int maxJaj6;
	public int maxJaj7;
	public int maxJaj8;
	
	/// <summary>
	/// Holds the TextMesh that shows the country name.
	/// </summary>
	public GameObject kraj;
	
	private Transform myTransform;
	
	/// <summary>
	/// Tag passed to FindGameObjectsWithTag to build the enemy list.
	/// </summary>
	[SerializeField]
	private string etykietaPrzeciwnika; //tag przeciwnka
	/// <summary>
	/// Copied into szybkoscRolo of every egg this unit rolls.
	/// </summary>
	[SerializeField]
	private float szybkoscRolowaniaJaj;
	
	/// <summary>
	/// Carries the Animator and the AudioSource, and is the transform spun by RotateARound360_RPC
	/// and Tancz.
	/// </summary>
	[SerializeField]
	private GameObject cialo;
	/// <summary>
	/// Melee distances are measured from this point rather than from the unit's centre.
	/// </summary>
	[SerializeField]
	private GameObject dziob;
	/// <summary>
	/// Centre of the fire attack's damage radius.
	/// </summary>
	[SerializeField]
	private GameObject ogienCentrum;
	/// <summary>
	/// Shown in Start for ogien units and used as the spawn pose of ogienZrodloMP.
	/// </summary>
	[SerializeField]
	private GameObject ogienZrodlo;
	/// <summary>
	/// Renderer whose material is swapped per variant and for remote copies.
	/// </summary>
	[SerializeField]
	private GameObject cialoSkora;
	[SerializeField]
	private GameObject ogon;
	[SerializeField]
	private GameObject grzebien1;
	[SerializeField]
	private GameObject grzebien2;
	/// <summary>
	/// Indexed by variant in UstawSkore_RPC: 0 ninja, 1 plujek and granat, 2 emp, 3 ogien, 4
	/// latajacy, so it needs at least five entries when those variants are used.
	/// </summary>
	[SerializeField]
	private AudioClip[] chickFightSounds;
	/// <summary>
	/// Renderer stays disabled unless a country index above zero is chosen.
	/// </summary>
	[SerializeField]
	private GameObject flaga;
	
	private GameObject skrzynia2;
	private GameObject skrzynia3;
	private GameObject skrzynia4;
	private GameObject skrzynia5;
	private GameObject skrzynia6;
	private GameObject skrzynia7;
	private GameObject skrzynia8;
	
	/// <summary>
	/// Cached in Awake; its isMine decides whether this copy runs the unit's logic or only mirrors
	/// it.
	/// </summary>
	private PhotonView photonView;
		
	private GameObject piskle1przycisk;
	private GameObject piskle2przycisk;
	private GameObject piskle3przycisk;
	private GameObject piskle4przycisk;
	private GameObject piskle5przycisk;
	private GameObject piskle6przycisk;
	private GameObject piskle7przycisk;
	private GameObject piskle8przycisk;
	private GameObject zastrzykPrzycisk;
	private GameObject podloga;
		
	/// <summary>
	/// Target of biegDoDomu and of the panic run; only looked up on the owning copy.
	/// </summary>
	private Transform dom; //domowe pisklęta
	/// <summary>
	/// Fetched and enabled only on the owning copy, so it stays null on remote copies.
	/// </summary>
	private UnityEngine.NavMeshAgent agent;
	
	/// <summary>
	/// Filled in Start and refreshed by ZnajdzCeleRuty and AtakujRutyna; entries may be destroyed
	/// objects, which the search methods skip.
	/// </summary>
	private GameObject[] listaPrzeciwnikow; //tablica przechowująca przeciwników
	private GameObject[] listaSojusznikow; //tablica przechowująca sojuszników
	
	/// <summary>
	/// Results of the latest radius searches, rebuilt by AtakujRutyna and Ogien.
	/// </summary>
	List<Transform> listaCelowWZasiegu; 
	List<Transform> listaSojuszWZasiegu;
	
	/// <summary>
	/// Current target: Lataj flies toward it and AtakujRutyna hits it.
	/// </summary>
	private Transform cel;
	
	private GameObject smiercFx;
	
	private GameObject pocisk;
	
	private Transform celPlucia;
	
	/// <summary>
	/// Egg type tried first by ToczJajo (1–8); ToczJajo moves it on to the next type that still has
	/// eggs.
	/// </summary>
	public int wybranyPisklak = 1; //wybrany pisklak do toczenia
	/// <summary>
	/// Copied into each spit projectile together with przyciaganieZiemi.
	/// </summary>
	public float katPlucia = 45;
	public float przyciaganieZiemi = 15;
	/// <summary>
	/// Cleared when an egg is rolled and restored three seconds later by ToczJajo.
	/// </summary>
	public bool moznaToczycJajo = true;
	
	/// <summary>
	/// Cleared when an attack coroutine starts and set back at its end, blocking a second attack
	/// meanwhile.
	/// </summary>
	private bool gotowyDoAtaku = true;
	private bool initialLoad = true;
	
	private Animator zestawAnimacjiKury;
	
	private Vector3 position;
	private Quaternion rotation;
	
	private bool idz;
	private bool lec;
	private bool bij;
	private bool bijkure;
	/// <summary>
	/// Set on the first lethal hit so a unit that keeps taking damage before it is destroyed does
	/// not die twice.
	/// </summary>
	private bool martwy;
	
	/// <summary>
	/// Loaded from ZapisGry in Start and read by GrajDzwiek_RPC on each client.
	/// </summary>
	private bool fxOn = true;
	private bool muzaOn = true;
	
	/// <summary>
	/// Caches the Animator and PhotonView before Start runs, and enables the NavMeshAgent only on
	/// the owning copy so remote copies never path-find on their own.
	/// </summary>
	void Awake ()
	{		
		zestawAnimacjiKury = cialo.GetComponent<Animator>();
		
		myTransform = transform;
		
		photonView = GetComponent<PhotonView>();
		
		if(photonView.isMine)
		{
			agent = GetComponent<UnityEngine.NavMeshAgent>();
        	agent.enabled = true;
		}
	}
	
	void Start()
	{		
		// Found on every copy because the RPC handlers on remote copies also read SterProgMP from
		// it.
		podloga = GameObject.Find("podloga");
		
		if(photonView.isMine)
		{		
			// Enemies are collected here so Update can read listaPrzeciwnikow.Length from the
			// first frame on.
			dom = GameObject.Find("dom").transform;
			listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
			
			// The twin narrowing is sent only to other clients, so the owner's copy keeps its full
			// scale.
			if(blizniak)
			{
				photonView.RPC("UstawBlizniak_RPC", PhotonTargets.Others);
			}
			
			// Fliers play the fly animation permanently; walkers instead get SprawdzRuch, which
			// toggles the walk animation by watching movement.
			if(latajacy)
			{
				zestawAnimacjiKury.SetBool("lec", true);
			}
			else
			{
				StartCoroutine("SprawdzRuch");
			}
			
			// A non-matula finds its hen by the clone name and starts targeting at once; a matula
			// starts with moznaSzukacCele false, so Update does not launch ZnajdzCeleRuty for it
			// until that flag becomes true.
			if(!matula)
			{
				kura = GameObject.Find("kura-moja-start(Clone)");
				
				moznaSzukacCele = true;
			}
			else
			{
				moznaSzukacCele = false;
			}
			
			if(ogien)
			{
				ogienZrodlo.SetActive(true);
			}
			
			// Fliers drop the NavMeshAgent and turn the collider on, since Lataj moves the
			// transform directly.
			if(latajacy)
			{
				ogon.SetActive(true);
				agent.enabled = false;	
				gameObject.GetComponent<Collider>().enabled = true; //włącza collider
				StartCoroutine("Lataj");
			}
			
			// Sent to all clients, the owner included, so every copy picks the skin and attack
			// sound for the variant.
			photonView.RPC("UstawSkore_RPC", PhotonTargets.All, ninja, plujek, emp, granat, ogien, latajacy);
			
			// Index 0 of the combo box means no flag; any higher index picks the texture at the
			// same position in flagi.
			if(podloga.GetComponent<SterProgMP>().comboBox.SelectedIndex > 0 && matula)
			{
				flaga.GetComponent<Renderer>().enabled = true;
				flaga.GetComponent<Renderer>().material.mainTexture = podloga.GetComponent<SterProgMP>().flagi[podloga.GetComponent<SterProgMP>().comboBox.SelectedIndex];
			}
		}
		else
		{	
			// Remote copies of a matula lose their capsule collider and get the outline material.
			if(matula)
			{
				GetComponent<CapsuleCollider>().enabled = false;
				
				Material matKuraOtoczka = Resources.Load("kuraOtoczka", typeof(Material)) as Material;
				cialoSkora.renderer.material = matKuraOtoczka;
			}
			
			if(latajacy)
			{
				ogon.SetActive(true);
				GetComponent<SphereCollider>().enabled = false;
			}
		}
		
		// Only the owning matula sets up the egg buttons and counts.
		if(matula && photonView.isMine)
		{
			piskle1przycisk = podloga.GetComponent<SterProgMP>().piskle1przycisk;
			piskle2przycisk = podloga.GetComponent<SterProgMP>().piskle2przycisk;
			piskle3przycisk = podloga.GetComponent<SterProgMP>().piskle3przycisk;
			piskle4przycisk = podloga.GetComponent<SterProgMP>().piskle4przycisk;
			piskle5przycisk = podloga.GetComponent<SterProgMP>().piskle5przycisk;
			piskle6przycisk = podloga.GetComponent<SterProgMP>().piskle6przycisk;
			piskle7przycisk = podloga.GetComponent<SterProgMP>().piskle7przycisk;
			piskle8przycisk = podloga.GetComponent<SterProgMP>().piskle8przycisk;
			zastrzykPrzycisk = podloga.GetComponent<SterProgMP>().zastrzykPrzycisk;
			
			// The label shows the text of the selected combo box item, including index 0.
			kraj.GetComponent<TextMesh>().text = podloga.GetComponent<SterProgMP>().comboBox.SelectedItem.GetText().text;
			
			// Each threshold the saved experience reaches adds one egg, and the gaps between
			// thresholds grow by 20 (70, 90, 110, …). Type 1 has three steps and types 2–8 six
			// each; for example 1500 experience gives maxJaj1 +3, maxJaj2 +6 and maxJaj3 +1.
			if(ZapisGry.zapisGry.doswiadczenie >= 60)
			{
				maxJaj1 = maxJaj1+1;
			}
			
			if(ZapisGry.zapisGry.doswiadczenie >= 130)
			{
				maxJaj1 = maxJaj1+1;
			}
			
			if(ZapisGry.zapisGry.doswiadczenie >= 220)
			{
				maxJaj1 = maxJaj1+1;
			}	
			
			if(ZapisGry.zapisGry.doswiadczenie >= 330)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 460)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 610)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 780)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 970)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 1180)
			{
				maxJaj2 = maxJaj2+1;
			}		
			
			// From here the steps raise type 3, then types 4 to 8 in blocks of six.
			if(ZapisGry.zapisGry.doswiadczenie >= 1410)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 1660)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 1930)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 2220)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 2530)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 2860)
			{
				maxJaj3 = maxJaj3+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 3210)
			{
				maxJaj4 = maxJaj4+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 3580)
			{
				maxJaj4 = maxJaj4+1;	
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 3970)
			{
				maxJaj4 = maxJaj4+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 4380)
			{
				maxJaj4 = maxJaj4+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 4810)
			{
				maxJaj4 = maxJaj4+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 5260)
			{
				maxJaj4 = maxJaj4+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 5730)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 6220)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 6730)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 7260)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 7810)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 8380)
			{
				maxJaj5 = maxJaj5+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 8970)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 9580)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 10210)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 10860)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 11530)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 12220)
			{
				maxJaj6 = maxJaj6+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 12930)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 13660)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 14410)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 15180)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 15970)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 16780)
			{
				maxJaj7 = maxJaj7+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 17610)
			{
				maxJaj8 = maxJaj8+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 18460)
			{
				maxJaj8 = maxJaj8+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 19330)
			{
				maxJaj8 = maxJaj8+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 20220)
			{
				maxJaj8 = maxJaj8+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 21130)
			{
				maxJaj8 = maxJaj8+1;
			}		
			
			if(ZapisGry.zapisGry.doswiadczenie >= 22060)
			{
				maxJaj8 = maxJaj8+1;
			}		

			// The shared SterProgMP keeps its own copy of the counts, so ToczJajo updates both
			// sides after each roll.
			podloga.GetComponent<SterProgMP>().iloscJaj1 = maxJaj1;
			podloga.GetComponent<SterProgMP>().iloscJaj2 = maxJaj2;
			podloga.GetComponent<SterProgMP>().iloscJaj3 = maxJaj3;
			podloga.GetComponent<SterProgMP>().iloscJaj4 = maxJaj4;
			podloga.GetComponent<SterProgMP>().iloscJaj5 = maxJaj5;
			podloga.GetComponent<SterProgMP>().iloscJaj6 = maxJaj6;
			podloga.GetComponent<SterProgMP>().iloscJaj7 = maxJaj7;
			podloga.GetComponent<SterProgMP>().iloscJaj8 = maxJaj8;
			
			// Buttons and crates for types 2–8 appear only when that type has at least one egg;
			// type 1 is left as set in the scene.
			if(maxJaj2 > 0)
			{
				piskle2przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia2.SetActive(true);
			}
			
			if(maxJaj3 > 0)
			{
				piskle3przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia3.SetActive(true);
			}
			
			if(maxJaj4 > 0)
			{
				piskle4przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia4.SetActive(true);
			}
			
			if(maxJaj5 > 0)
			{
				piskle5przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia5.SetActive(true);
			}
			
			if(maxJaj6 > 0)
			{
				piskle6przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia6.SetActive(true);
			}
			
			if(maxJaj7 > 0)
			{
				piskle7przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia7.SetActive(true);
			}
			
			if(maxJaj8 > 0)
			{
				piskle8przycisk.SetActive(true);
				podloga.GetComponent<SterProgMP>().skrzynia8.SetActive(true);
			}
		}
		
		// Read once, so a setting changed later in the match does not reach GrajDzwiek_RPC.
		fxOn = ZapisGry.zapisGry.soundOn;
		muzaOn = ZapisGry.zapisGry.musicOn;
	}
	
	/// <summary>
	/// All movement and combat runs only on the owning copy; remote copies follow through network
	/// sync and RPCs.
	/// </summary>
	void Update()
	{		
		if(photonView.isMine)
		{
			//wskaż następny cel:
			if(moznaSzukacCele)
			{
				// Cleared before starting so only one ZnajdzCeleRuty runs at a time; the coroutine
				// re-arms it after 0.1 s, giving about ten retargets per second.
				moznaSzukacCele = false;
				
				StartCoroutine("ZnajdzCeleRuty");
			}
			
			if(Input.GetMouseButtonDown(0) && moznaToczycJajo && matula && zaczete && photonView.isMine)
			{
				// Clicks are ignored while the SterProgMP button animation flag is set.
				if(!podloga.GetComponent<SterProgMP>().pisklPrzyciskAniGra)
				{
					StartCoroutine("ToczJajo");
				}
			}
			
			// All attack checks need enemies in the list, a non-null agentKury and graczSojusz on
			// SterProgMP.
			if(listaPrzeciwnikow.Length > 0 && podloga.GetComponent<SterProgMP>().agentKury != null && podloga.GetComponent<SterProgMP>().graczSojusz)
			{
				//KURA - ATAK
				if(matula && gotowyDoAtaku && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))
				{
					// Within 2 units the hen switches to the fighting stop distance and sizes its
					// reach to the enemy: 1 against an enemy matula, 0.5 otherwise. For example an
					// enemy hen at 0.8 from the beak is struck, one at 1.5 is not yet. If the
					// nearest object has no WrogRuchProgMP, promienAtaku keeps its earlier value.
					if((Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < 2)
					{
						agent.stoppingDistance = agentDystansWalka;
						
						skryptJest = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
						
						if(skryptJest != null)
						{
							if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).gameObject.GetComponent<WrogRuchProgMP>().matula)
							{
								promienAtaku = 1;
							}
							else
							{
								promienAtaku = 0.5f;
							}
						}
					}
					else
					{
						promienAtaku = 0.5f;
					}
					
					if((Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position)) < promienAtaku)
					{
						StartCoroutine("AtakujRutyna");
						gotowyDoAtaku = false;
					}
				}

				//ATAK - PISKLĘTA - NIE NINJA, NIE PLUJKI, NIE EMP, NIE GRANAT
				if(!matula && gotowyDoAtaku && !ninja && !plujek && !emp && !granat && !ogien && SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))
				{
					// Plain chicks without a special variant strike from the beak with their
					// configured promienAtaku.
					if(Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) < promienAtaku)
					{
						StartCoroutine("AtakujRutyna");
						gotowyDoAtaku = false;
					}
				}

				//ATAK - PISKLĘTNINJA I EMP
				if(!matula && gotowyDoAtaku)
				{
					if(ninja || emp)
					{
						if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))
						{
							if(Vector3.Distance(transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) < promienAtaku) 
							{		
								StartCoroutine("AtakujRutyna");
								gotowyDoAtaku = false;
							}
						}
					}
				}

				//ATAK - PLUJEK I GRANAT
				if(!matula && gotowyDoAtaku)
				{
					if(plujek || granat)
					{
						if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))
						{
							if(Vector3.Distance(dziob.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) < promienAtaku)
							{	
								StartCoroutine("Pluj");
								gotowyDoAtaku = false;
							}
						}
					}
				}
				
				//ATAK - OGIEN
				if(!matula && gotowyDoAtaku && ogien)
				{
					if(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))
					{
						if(Vector3.Distance(ogienCentrum.transform.position, SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position) < promienAtaku) 
						{		
							StartCoroutine("Ogien");
							gotowyDoAtaku = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Refreshes the enemy list and gives the unit a new destination: walkers through the
	/// NavMeshAgent, fliers through cel for Lataj.
	/// </summary>
	IEnumerator ZnajdzCeleRuty()
	{		
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
		
		//jest przeciwnik
		if(listaPrzeciwnikow.Length > 0)
		{	
			// Homing and panic override the enemy chase; a non-matula with only biegDoDomu set
			// matches neither inner branch and keeps its previous destination.
			if(!biegDoDomu && !pisklakiDoKury)
			{		
				if(!latajacy)
				{
					agent.SetDestination(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow).position);
				}
				else
				{
					cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
				}
			}
			else
			{
				if(matula && biegDoDomu)
				{
					agent.SetDestination(dom.position);
				}
				
				if(!matula && pisklakiDoKury)
				{
					if(!latajacy)
					{
						agent.SetDestination(kura.transform.position);
					}
					else
					{
						cel = kura.transform;
					}
				}
			}
			
			// Re-arming only after the wait keeps Update from starting this coroutine every frame.
			yield return new WaitForSeconds(0.1f);	
			
			moznaSzukacCele = true;	
		}
		else
		{	
			// With no enemies the agent is stopped and moznaSzukacCele stays false, so Update no
			// longer retargets.
			if(agent != null)
			{
				agent.speed = 0; //normalnie 3.5
			}
		}
	}
		
	/// <summary>
	/// Linear scan that compares squared distances, avoiding a square root per candidate; destroyed
	/// entries are skipped and an empty or all-destroyed array returns null. For example enemies at
	/// (3,0,0) and (0,0,2) from the origin give 9 and 4, so the second wins.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnika(GameObject[] przeciwnicy)
	{
	  Transform tMin = null;
	  float minDist = Mathf.Infinity;
	  Vector3 currentPos = transform.position;
	  
	  foreach (GameObject t in przeciwnicy)
	  {
		  if(t != null)
		  {
			  Vector3 directionToTarget = t.transform.position - currentPos;
			  float dSqrToTarget = directionToTarget.sqrMagnitude;
			  
			  if(dSqrToTarget < minDist)
			  {
				  minDist = dSqrToTarget;
				  tMin = t.transform;
			  }
		  }
	  }
	  
	  return tMin;
	}
	
	//atak
	IEnumerator AtakujRutyna()
	{
		// The list is rebuilt here because the one from the last retarget may hold objects
		// destroyed since.
		listaPrzeciwnikow = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
		
		cel = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
		
		// Area attack: every enemy-tagged object within promienAtaku of the unit is hit once. Each
		// such object is expected to carry either WrogRuchProgMP, which takes damage, or
		// jajoRuchMP, whose egg is stopped.
		if(atakWPromieniu)
		{
			listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniu(listaPrzeciwnikow, promienAtaku);
			
			// When nothing is in range the area branch does nothing and the coroutine only waits
			// its final 0.5 s.
			if(listaCelowWZasiegu.Count > 0)
			{
				zestawAnimacjiKury.SetBool("bij", true);
				
				if(ninja)
				{
					photonView.RPC("RotateARound360_RPC", PhotonTargets.All);
				}
				
				if(emp)
				{					
					GameObject krzykMPJest = PhotonNetwork.Instantiate("krzykMP", transform.position, Quaternion.Euler(270, 0, 0), 0);
				}
				
				// Each target in range is handled the same way as the single target below.
				foreach(Transform celWZasiegu in listaCelowWZasiegu)
				{			
					if(celWZasiegu != null)
					{
						skryptJest = celWZasiegu.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
						
						if(skryptJest != null)
						{
							celWZasiegu.gameObject.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
						}
						else
						{
							celWZasiegu.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
						}
					}
				}
				
				photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
				
				yield return new WaitForSeconds(0.5f);
			}
		}
		
		// Single-target melee is skipped for granat and plujek, whose damage comes from the
		// projectile spawned in Pluj.
		if(cel != null && !atakWPromieniu && !granat && !plujek)
		{
			skryptJest = cel.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
			
			if(skryptJest != null)
			{
				// The hen-versus-hen strike animation plays only when both this unit and its
				// target are matula.
				if(cel.gameObject.GetComponent<WrogRuchProgMP>().matula && matula)
				{
					zestawAnimacjiKury.SetBool("bij-kure", true);
				}
				else
				{
					zestawAnimacjiKury.SetBool("bij", true);
				}
			}
			else
			{
				zestawAnimacjiKury.SetBool("bij", true);
			}
				
			// The hit lands 0.5 s into the swing; bij-kure is cleared partway so the animation
			// does not loop.
			yield return new WaitForSeconds(0.2f);
			
			if(matula)
			{
				if(zestawAnimacjiKury.GetBool("bij-kure"))
				{
					zestawAnimacjiKury.SetBool("bij-kure", false);
				}
			}
			
			yield return new WaitForSeconds(0.3f);
			
			// The target is checked again because it may have been destroyed during the waits.
			if(cel != null)
			{
				skryptJest = cel.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
				
				if(skryptJest != null)
				{
					cel.gameObject.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
					
					photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
				}
				else
				{
					cel.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
					
					photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
				}
			}
		}
		
		// A full single-target attack therefore takes 1 s, an area attack with targets 1 s, and
		// one without targets 0.5 s before gotowyDoAtaku is set again.
		yield return new WaitForSeconds(0.5f);
		
		zestawAnimacjiKury.SetBool("bij", false);

		gotowyDoAtaku = true;
	}
	
	/// <summary>
	/// Takes a hit of size cios and, on the first hit that pushes zycie below zero, reports the
	/// variant, spawns a death effect and destroys this networked object.
	/// </summary>
	public void zmniejszZycie(float cios)
	{
		// Stopping before starting restarts the shared LicznikAkcjiRutyna timer from zero on every
		// hit instead of running a second copy.
		podloga.GetComponent<SterProgMP>().StopCoroutine("LicznikAkcjiRutyna");
		podloga.GetComponent<SterProgMP>().StartCoroutine("LicznikAkcjiRutyna");

		// Nothing clamps zycie, so it can go well below zero on a large hit.
		zycie = zycie-cios; //zmniejsza zycie
		
		if(!latajacy)
		{
			zestawAnimacjiKury.SetBool("lec", true);
		}
		
		// Non-fliers play the fly animation briefly as a hit reaction; WylaczLot turns it off 0.4
		// s later.
		StartCoroutine("WylaczLot");
		
		if(matula)
		{
			agent.stoppingDistance = agentDystansWalka;
		}
		
		// The martwy flag makes later hits before destruction only lower zycie.
		if(zycie < 0 && !martwy)
		{
			martwy = true;
			
			// The order matters: blizniak is checked before the other flags, and matula only when
			// no variant flag is set, with "chick" as the default. The trophy goes to other
			// clients only.
			if(blizniak)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "blizniak");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(ninja)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "ninja");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(plujek)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "plujek");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(emp)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "emp");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(granat)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "granat");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(ogien)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "ogien");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(latajacy)
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "latajacy");

				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			else if(matula)
			{
				//pisklaki - panika zacznij
				StartCoroutine("PanikaRutyna");
				
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "matula");
				
				PhotonNetwork.Instantiate("kuraSmiercMP", transform.position, transform.rotation, 0);
			}
			else
			{
				photonView.RPC("UstawTrofea_RPC", PhotonTargets.Others, "chick");
				
				PhotonNetwork.Instantiate("pisklakSmiercMP", transform.position, transform.rotation, 0);
			}
			
			// Destroying the object also stops its coroutines, so PanikaRutyna started above runs
			// its first pass at once and then ends with this object.
			PhotonNetwork.Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Returns every non-destroyed object strictly closer than promien to this unit; an empty input
	/// gives an empty list.
	/// </summary>
	List<Transform> SzukajPrzeciwnikowWPromieniu(GameObject[] przeciwnicy, float promien)
	{
	  List<Transform> zasiegCele = new List<Transform>();
	  
	  zasiegCele.Clear();
	  
	  foreach (GameObject t in przeciwnicy)
	  {
		 if(t != null && Vector3.Distance(transform.position, t.transform.position) < promien)
		 {
			zasiegCele.Add(t.transform);
		 }
	  }
	  
	  return zasiegCele;
	}
	
	/// <summary>
	/// Same as the search above but measured from zrodlo instead of this unit, used for the fire
	/// attack around ogienCentrum.
	/// </summary>
	List<Transform> SzukajPrzeciwnikowWPromieniuGranatu(GameObject[] przeciwnicy, float promien, Transform zrodlo)
	{
	  List<Transform> zasiegCele = new List<Transform>();
	  
	  zasiegCele.Clear();
	  
	  foreach (GameObject t in przeciwnicy)
	  {
		 if(t != null && Vector3.Distance(zrodlo.position, t.transform.position) < promien)
		 {
			zasiegCele.Add(t.transform);
		 }
	  }
	  
	  return zasiegCele;
	}
	
	/// <summary>
	/// Same distance filter, intended for allied objects, measured from zrodlo.
	/// </summary>
	List<Transform> SzukajSojuszuWPromieniuGranatu(GameObject[] sojusznicy, float promien, Transform zrodlo)
	{
	  List<Transform> zasiegCele = new List<Transform>();
	  
	  zasiegCele.Clear();
	  
	  foreach (GameObject t in sojusznicy)
	  {
		 if(t != null && Vector3.Distance(zrodlo.position, t.transform.position) < promien)
		 {
			zasiegCele.Add(t.transform);
		 }
	  }
	  
	  return zasiegCele;
	}
	
	/// <summary>
	/// Spins the body a full turn on every client: 16 steps of 22.5 degrees make 360. Each wait
	/// lasts at least one frame, so the turn takes at least 16 frames.
	/// </summary>
	[PunRPC]
	IEnumerator RotateARound360_RPC() 
	{
	 for (int i = 1; i < 17; i++)
	 {
	  cialo.transform.Rotate(Vector3.up, 22.5f);
	  
	  yield return new WaitForSeconds(0.01f);
	 }
	}
	
	IEnumerator Pluj()
	{
		// Turns toward the nearest enemy by at most 100 × deltaTime radians in a single step
		// (about 1.7 rad at 60 fps), then spawns the spit projectile and hands it the target, tag,
		// variant, arc, gravity, radius and damage.
		celPlucia = SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow);
		
		Vector3 targetDir = celPlucia.position - transform.position; //obliczenia
		float step = 100.0f * Time.deltaTime; //obliczenia
		Vector3 newDir = Vector3.RotateTowards (transform.forward, targetDir, step, 0.0f); //obliczenia wektor kierunkowy
		transform.rotation = Quaternion.LookRotation (newDir); //obroc obiekt zgodnie z wektorem
		
		if(celPlucia != null)
		{			
			// The projectile is spawned over the network at the unit's position with its new
			// facing.
			GameObject slinaJest = PhotonNetwork.Instantiate("slinaMP", transform.position, transform.rotation, 0);
			slinaJest.GetComponent<SamoZniszczenieMP>().cel = celPlucia;
			slinaJest.GetComponent<SamoZniszczenieMP>().etykietaPrzeciwnika = "wrog";
			slinaJest.GetComponent<SamoZniszczenieMP>().plujek = plujek;
			slinaJest.GetComponent<SamoZniszczenieMP>().granat = granat;
			
			slinaJest.GetComponent<SamoZniszczenieMP>().katPlucia = katPlucia;
			slinaJest.GetComponent<SamoZniszczenieMP>().przyciaganieZiemi = przyciaganieZiemi;
			slinaJest.GetComponent<SamoZniszczenieMP>().rodzic = gameObject;
			
			slinaJest.GetComponent<SamoZniszczenieMP>().promienAtaku = promienAtaku;
			slinaJest.GetComponent<SamoZniszczenieMP>().sila = sila;
			
			// Grenade projectiles are made 0.1 larger on each axis.
			if(granat)
			{			
				slinaJest.transform.localScale += new Vector3(0.1f, 0.1f, 0.1f);
			}
			
			photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
		}
		
		// One second passes before the next attack is allowed.
		yield return new WaitForSeconds(1);
		
		gotowyDoAtaku = true;
	}

	IEnumerator Ogien()
	{
		// Allied objects within the same radius of ogienCentrum are damaged as well as enemies.
		listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");

		// listaPrzeciwnikow is not refreshed here, so it holds the objects found at the last
		// retarget, and ones destroyed since are skipped by the null checks.
		listaCelowWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaPrzeciwnikow, promienAtaku, ogienCentrum.transform);
		listaSojuszWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaSojusznikow, promienAtaku, ogienCentrum.transform);
			
		foreach(Transform celWZasiegu in listaCelowWZasiegu)
		{			
			if(celWZasiegu != null)
			{
				skryptJest = celWZasiegu.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
				
				if(skryptJest != null)
				{
					celWZasiegu.gameObject.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
				}
				else
				{
					celWZasiegu.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
				}
			}
		}
		
		// Allied objects are expected to carry SojuszRuchProgMP or, failing that, jajoRuchMP.
		foreach(Transform sojuszWZasiegu in listaSojuszWZasiegu)
		{			
			if(sojuszWZasiegu != null)
			{
				skryptJestSojusz = sojuszWZasiegu.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
				
				if(skryptJestSojusz != null)
				{
					sojuszWZasiegu.gameObject.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
				}
				else
				{
					sojuszWZasiegu.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
				}
			}
		}
		
		photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
					
		// The flame effect is spawned over the network at ogienZrodlo after the damage has been
		// applied.
		GameObject ogienZrodloMPJest = PhotonNetwork.Instantiate("ogienZrodloMP", ogienZrodlo.transform.position, ogienZrodlo.transform.rotation, 0);

		yield return new WaitForSeconds(1);
		
		gotowyDoAtaku = true;
	}
	
	//lataj
	IEnumerator Lataj()
	{		
		// Flying movement that never ends on its own: each cycle moves up to 0.2 units toward cel
		// twice, about 0.08 s apart, so roughly 5 units per second while a target exists.
		while(true)
		{
			if(cel != null)
			{
				transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
				
				// cel is checked again after the wait because the target may be destroyed in
				// between.
				yield return new WaitForSeconds(0.04f);
				
				//obrot
				if(cel != null)
				{
					transform.position = Vector3.MoveTowards(transform.position, cel.transform.position, 0.2f);
					
					// Height is pinned at 1.5 so the flier stays level whatever the target's
					// height.
					transform.position = new Vector3(transform.position.x, 1.5f, transform.position.z); //obniz o wartość y
					
					Vector3 targetDir = cel.transform.position - transform.position; //obliczenia
					// Turns toward the target by at most 0.1 rad per cycle.
					Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f); //obliczenia wektor kierunkowy
					
					transform.rotation = Quaternion.LookRotation(newDir); //obroc obiekt zgodnie z wektorem
					
					// Keeps only the yaw, flattening any pitch that RotateTowards produced; a z of
					// 360 is the same as 0.
					transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 360); //stop rotacja z-x
				}
			}
			
			// When there is no target the loop only waits, so the flier hovers in place.
			yield return new WaitForSeconds(0.04f);
		}
	}
	
	//sterowanie jajem
	IEnumerator ToczJajo()
	{
		// Rolls one egg toward the clicked point on the floor, starting at wybranyPisklak and
		// moving on to the next type whenever the current one has no eggs left.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		
		// Only a raycast that hits the podloga collider counts; clicks elsewhere just run the
		// cooldown wait below.
		if(Physics.Raycast(ray, out hit) && hit.collider.gameObject == podloga)
		{							
			// The type blocks run in sequence, so a type with no eggs moves wybranyPisklak on and
			// the next block tries again. For example wybranyPisklak 2 with maxJaj2 0 and maxJaj3
			// 4 rolls a type 3 egg and leaves maxJaj3 at 3. Once an egg is rolled wybranyPisklak
			// stays put, so each click rolls at most one egg.
			if(wybranyPisklak == 1)
			{
				if(maxJaj1 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj1 = maxJaj1-1;
					podloga.GetComponent<SterProgMP>().iloscJaj1 = maxJaj1;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					// Eggs of types 1 and 2 get the "sojusz" tag; types 3–8 get this object's tag.
					jajoJest.tag = "sojusz";
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 1;
				}
				else
				{
					wybranyPisklak = 2;
				}
			}
			
			if(wybranyPisklak == 2)
			{
				if(maxJaj2 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj2 = maxJaj2-1;
					podloga.GetComponent<SterProgMP>().iloscJaj2 = maxJaj2;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 2;
					jajoJest.tag = "sojusz";
				}
				else
				{
					wybranyPisklak = 3;
				}
			}
			
			if(wybranyPisklak == 3)
			{
				if(maxJaj3 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj3 = maxJaj3-1;
					podloga.GetComponent<SterProgMP>().iloscJaj3 = maxJaj3;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 3;
					jajoJest.tag = gameObject.tag;
				}
				else
				{
					wybranyPisklak = 4;
				}
			}
			
			if(wybranyPisklak == 4)
			{
				if(maxJaj4 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj4 = maxJaj4-1;
					podloga.GetComponent<SterProgMP>().iloscJaj4 = maxJaj4;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 4;
					jajoJest.tag = gameObject.tag;
				}
				else
				{
					wybranyPisklak = 5;
				}
			}
			
			if(wybranyPisklak == 5)
			{
				if(maxJaj5 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj5 = maxJaj5-1;
					podloga.GetComponent<SterProgMP>().iloscJaj5 = maxJaj5;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 5;
					jajoJest.tag = gameObject.tag;
				}
				else
				{
					wybranyPisklak = 6;
				}
			}
			
			if(wybranyPisklak == 6)
			{
				if(maxJaj6 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj6 = maxJaj6-1;
					podloga.GetComponent<SterProgMP>().iloscJaj6 = maxJaj6;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 6;
					jajoJest.tag = gameObject.tag;
				}
				else
				{
					wybranyPisklak = 7;
				}
			}
			
			if(wybranyPisklak == 7)
			{
				if(maxJaj7 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj7 = maxJaj7-1;
					podloga.GetComponent<SterProgMP>().iloscJaj7 = maxJaj7;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 7;
					jajoJest.tag = gameObject.tag;
				}
				else
				{
					wybranyPisklak = 8;
				}
			}
			
			// Type 8 is last: with no type 8 eggs the search wraps to the lowest type from 1 to 7
			// that still has eggs and selects it. With every count at zero nothing is rolled and
			// moznaToczycJajo stays true.
			if(wybranyPisklak == 8)
			{
				if(maxJaj8 > 0)
				{
					moznaToczycJajo = false;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj8 = maxJaj8-1;
					podloga.GetComponent<SterProgMP>().iloscJaj8 = maxJaj8;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 8;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj1 > 0)
				{
					// After the wrap, wybranyPisklak points at the type just rolled, so the next
					// click starts there.
					moznaToczycJajo = false;
					
					wybranyPisklak = 1;
				
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj1 = maxJaj1-1;
					podloga.GetComponent<SterProgMP>().iloscJaj1 = maxJaj1;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 1;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj2 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 2;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj2 = maxJaj2-1;
					podloga.GetComponent<SterProgMP>().iloscJaj2 = maxJaj2;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 2;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj3 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 3;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj3 = maxJaj3-1;
					podloga.GetComponent<SterProgMP>().iloscJaj3 = maxJaj3;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 3;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj4 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 4;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj4 = maxJaj4-1;
					podloga.GetComponent<SterProgMP>().iloscJaj4 = maxJaj4;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 4;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj5 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 5;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj5 = maxJaj5-1;
					podloga.GetComponent<SterProgMP>().iloscJaj5 = maxJaj5;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 5;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj6 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 6;
					
					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj6 = maxJaj6-1;
					podloga.GetComponent<SterProgMP>().iloscJaj6 = maxJaj6;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 6;
					jajoJest.tag = gameObject.tag;
				}
				else if(maxJaj7 > 0)
				{
					moznaToczycJajo = false;
					
					wybranyPisklak = 7;

					podloga.GetComponent<SterProgMP>().GrajPisklPrzycisk();
					
					maxJaj7 = maxJaj7-1;
					podloga.GetComponent<SterProgMP>().iloscJaj7 = maxJaj7;
				
					GameObject jajoJest = PhotonNetwork.Instantiate("jajoMP", transform.position, transform.rotation, 0);
					
					jajoJest.GetComponent<jajoRuchMP>().szybkoscRolo = szybkoscRolowaniaJaj;
					jajoJest.GetComponent<jajoRuchMP>().celRolowania = hit.point;
					jajoJest.GetComponent<jajoRuchMP>().wybranyPisklak = 7;
					jajoJest.tag = gameObject.tag;
				}			
			}
		}
		
		// A three-second cooldown before another egg can be rolled; it runs even when no egg was
		// rolled.
		yield return new WaitForSeconds(3);
		
		moznaToczycJajo = true;
	}
	
	//skora sojusznika, grzebien jest wylaczony na wstepie
	[PunRPC]
	private IEnumerator UstawSkore_RPC(bool ninjaY, bool plujekY, bool empY, bool granatY, bool ogienY, bool latajacyY)
	{
		// Runs on every client after a short delay and picks the skin and attack sound for the
		// first true variant flag. The owner loads the plain material and other clients the
		// "otocz" one, which marks a copy as owned elsewhere. granat shows grzebien2 and ogien
		// both combs.
		yield return new WaitForSeconds(0.05f);
					
		if(ninjaY)
		{
			if(photonView.isMine)
			{
				Material pisklak3Skora = Resources.Load("pisklak3", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak3Skora;
			}
			else
			{
				Material pisklak3Skora = Resources.Load("pisklak3otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak3Skora;
			}

			cialo.audio.clip = chickFightSounds[0];
		}
		else if(plujekY)
		{
			if(photonView.isMine)
			{
				Material pisklak4Skora = Resources.Load("pisklak4", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak4Skora;
			}
			else
			{
				Material pisklak4Skora = Resources.Load("pisklak4otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak4Skora;
			}
				
			cialo.audio.clip = chickFightSounds[1];
		}
		else if(empY)
		{
			
			if(photonView.isMine)
			{
				Material pisklak5Skora = Resources.Load("pisklak5", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak5Skora;
			}
			else
			{
				Material pisklak5Skora = Resources.Load("pisklak5otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak5Skora;
			}
				
			cialo.audio.clip = chickFightSounds[2];
		}
		else if(granatY)
		{
			grzebien2.SetActive(true);

			if(photonView.isMine)
			{
				Material pisklak6Skora = Resources.Load("pisklak6", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak6Skora;
			}
			else
			{
				Material pisklak6Skora = Resources.Load("pisklak6otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak6Skora;
			}

			cialo.audio.clip = chickFightSounds[1];
		}
		else if(ogienY)
		{
			grzebien2.SetActive(true);
			grzebien1.SetActive(true);
			
			if(photonView.isMine)
			{
				Material pisklak7Skora = Resources.Load("pisklak7", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak7Skora;
			}
			else
			{
				Material pisklak7Skora = Resources.Load("pisklak7otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak7Skora;
			}

			cialo.audio.clip = chickFightSounds[3];
		}
		else if(latajacyY)
		{
			if(photonView.isMine)
			{
				Material pisklak8Skora = Resources.Load("pisklak8", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak8Skora;
			}
			else
			{
				Material pisklak8Skora = Resources.Load("pisklak8otocz", typeof(Material)) as Material;
				cialoSkora.renderer.material = pisklak8Skora;
			}

			cialo.audio.clip = chickFightSounds[4];
		}
		
		else if(!matula && !photonView.isMine)
		{
			// Only a plain chick seen on another client changes skin here; the owner's plain chick
			// and any matula keep their prefab material.
			Material pisklak1Skora = Resources.Load("pisklak1otocz", typeof(Material)) as Material;
			cialoSkora.renderer.material = pisklak1Skora;
		}
	}
	
	/// <summary>
	/// Sets the walk animation by comparing the position every 0.2 s: any change means walking,
	/// none means idle.
	/// </summary>
	IEnumerator SprawdzRuch()
	{
		Vector3 oldPosition = transform.position;
		
		while(true)
		{
			if(transform.position != oldPosition)
			{
				if(!latajacy)
				{
					zestawAnimacjiKury.SetBool("idz", true);
				}
			}
			else
			{
				if(!latajacy)
				{
					zestawAnimacjiKury.SetBool("idz", false);
				}
			}
			
			oldPosition = transform.position;
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Ends the hit reaction 0.4 s after it starts; fliers keep the fly animation on.
	/// </summary>
	IEnumerator WylaczLot()
	{
		yield return new WaitForSeconds(0.4f);
		
		if(!latajacy)
		{
			zestawAnimacjiKury.SetBool("lec", false);
		}
	}
	
	/// <summary>
	/// Runs on the clients that receive it and adds experience to their SterProgMP counters. The
	/// base is 5, so blizniak gives 4, ninja 6, plujek 7, emp 8, granat 9, ogien 10, latajacy 11,
	/// matula 15 and chick 5; an unknown string still adds 5 but raises no kill counter.
	/// </summary>
	[PunRPC]
	void UstawTrofea_RPC(string rodzaj)
	{
		int wartoscDoswiadczenia = 5;
		
		if(rodzaj == "blizniak")
		{
			wartoscDoswiadczenia = 4;
			
			podloga.GetComponent<SterProgMP>().blizniakUbitychTeraz = podloga.GetComponent<SterProgMP>().blizniakUbitychTeraz+1;
		}
		else if(rodzaj == "ninja")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+1;
			
			podloga.GetComponent<SterProgMP>().ninjaUbitychTeraz = podloga.GetComponent<SterProgMP>().ninjaUbitychTeraz+1;
		}
		else if(rodzaj == "plujek")
		{			
			wartoscDoswiadczenia = wartoscDoswiadczenia+2;
			
			podloga.GetComponent<SterProgMP>().plujekUbitychTeraz = podloga.GetComponent<SterProgMP>().plujekUbitychTeraz+1;
		}
		else if(rodzaj == "emp")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+3;
			
			podloga.GetComponent<SterProgMP>().empUbitychTeraz = podloga.GetComponent<SterProgMP>().empUbitychTeraz+1;
		}
		else if(rodzaj == "granat")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+4;
			
			podloga.GetComponent<SterProgMP>().granatUbitychTeraz = podloga.GetComponent<SterProgMP>().granatUbitychTeraz+1;
		}
		else if(rodzaj == "ogien")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+5;
			
			podloga.GetComponent<SterProgMP>().ogienUbitychTeraz = podloga.GetComponent<SterProgMP>().ogienUbitychTeraz+1;
		}					
		else if(rodzaj == "latajacy")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+6;
			
			podloga.GetComponent<SterProgMP>().latajacyUbitychTeraz = podloga.GetComponent<SterProgMP>().latajacyUbitychTeraz+1;
		}
		else if(rodzaj == "matula")
		{
			wartoscDoswiadczenia = wartoscDoswiadczenia+10;
			
			podloga.GetComponent<SterProgMP>().mamaUbitychTeraz = podloga.GetComponent<SterProgMP>().mamaUbitychTeraz+1;
		}
		else if(rodzaj == "chick")
		{
			podloga.GetComponent<SterProgMP>().chicUbitychTeraz = podloga.GetComponent<SterProgMP>().chicUbitychTeraz+1;
		}
		
		// The running total and its on-screen text are both updated, so the label always matches
		// iEggzTeraz after a kill.
		podloga.GetComponent<SterProgMP>().iEggzTeraz = podloga.GetComponent<SterProgMP>().iEggzTeraz+wartoscDoswiadczenia;
			
		podloga.GetComponent<SterProgMP>().iEggzTerazText.text = podloga.GetComponent<SterProgMP>().iEggzTeraz.ToString();
	}
	
	[PunRPC]
	IEnumerator UstawBlizniak_RPC()
	{
		// Waits briefly, then narrows this copy by 0.3 on the X axis.
		yield return new WaitForSeconds(0.1f);
		
		transform.localScale -= new Vector3(0.3f, 0, 0);
	}
	
	[PunRPC]
	void GrajDzwiek_RPC()
	{
		// Plays whatever clip UstawSkore_RPC assigned, only when this client has sound effects on.
		if(fxOn)
		{
			cialo.audio.Play();
		}
	}
	
	/// <summary>
	/// For 30 passes half a second apart (about 15 s) every "sojusz" unit with this script is sent
	/// running to dom; other objects under that tag are treated as eggs and stopped.
	/// </summary>
	IEnumerator PanikaRutyna()
	{	
		int rProces = 30;

		while(rProces > 0)
		{
			// The list is rebuilt each pass so newly hatched units are caught too.
			listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");
			
			foreach(GameObject pisklak in listaSojusznikow)
			{
				if(pisklak != null)
				{
					skryptJestSojusz = pisklak.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
					
					if(skryptJestSojusz != null)
					{
						// Pointing kura at dom and setting pisklakiDoKury makes ZnajdzCeleRuty
						// steer each chick home instead of chasing enemies.
						pisklak.GetComponent<SojuszRuchProgMP>().kura = dom.gameObject;
						pisklak.GetComponent<SojuszRuchProgMP>().pisklakiDoKury = true;
					}
					else
					{
						pisklak.GetComponent<jajoRuchMP>().jajoStop = true;
					}
				}
			}
			
			yield return new WaitForSeconds(0.5f);
			
			rProces = rProces-1;
		}
	}
	
	public void UstawKraj(string krajJest1, int krajIndex1)
	{
		// Sent only to other clients; the owner sets its own label in Start.
		photonView.RPC("UstawKraj_RPC", PhotonTargets.Others, krajJest1, krajIndex1);
	}
	
	[PunRPC]
	private void UstawKraj_RPC(string krajJest2, int krajIndex2)
	{		
		// Index 0 leaves the flag hidden, any higher index shows the matching texture from flagi.
		kraj.GetComponent<TextMesh>().text = krajJest2;
		
		if(krajIndex2 > 0)
		{
			flaga.GetComponent<Renderer>().enabled = true;
			flaga.GetComponent<Renderer>().material.mainTexture = podloga.GetComponent<SterProgMP>().flagi[krajIndex2];
		}
	}
	
	//taniec
	public void Tancz1()
	{
		// Starts the dance on every client; each call starts another endless Tancz loop.
		photonView.RPC("Tancz_RPC", PhotonTargets.All);
	}
	
	[PunRPC]
	private void Tancz_RPC()
	{
		// The dance runs as a coroutine so each client animates locally without further messages.
		StartCoroutine("Tancz");
	}
	
	/// <summary>
	/// Endless dance loop of about 1.3 s per cycle: the pitch steps sum to -10 and then +10, the
	/// roll steps to zero, and each cycle ends with a 20 degree yaw, so the body turns a full
	/// circle about every 18 cycles.
	/// </summary>
	IEnumerator Tancz() 
	{
		while(true)
		{				
			//lataj i zakrec
			if(photonView.isMine)
			{
				// Only the owning copy sets the fly animation parameter.
				zestawAnimacjiKury.SetBool("lec", true);
			}
			
			cialo.transform.Rotate(-4, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(-3, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(-2, 0, 0);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(-1, 0, 0);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, -10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, -10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, -10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, -10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, 10);
			yield return new WaitForSeconds(0.1f);
			cialo.transform.Rotate(0, 0, 10);
			yield return new WaitForSeconds(0.1f);
			
			// Fliers keep the fly animation on after the airborne part of the dance.
			if(photonView.isMine && !latajacy)
			{
				zestawAnimacjiKury.SetBool("lec", false);
			}
			
			cialo.transform.Rotate(1, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(2, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(3, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(4, 0, 0);
			yield return new WaitForSeconds(0.05f);
			cialo.transform.Rotate(0, 20, 0);
		}
	}
}
