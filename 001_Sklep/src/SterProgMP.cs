using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Controller of the online battle, on "podloga". Start puts this player's hen into the room and
/// starts the fight; the units read and write the flags, egg counts and scores kept here.
/// </summary>
public class SterProgMP : MonoBehaviour
{
	public bool zacznijGre;
	public bool pisklPrzyciskAniGra;
	public bool graczSojusz;
	public bool moznaToczycJajoWrog = true;
	
	public NavMeshAgent agentKury;
	public NavMeshAgent agentKuryWrog;
	public float zycieKuryWrog;
	
	public int iloscJaj1;
	public int iloscJaj2;
	public int iloscJaj3;
	public int iloscJaj4;
	public int iloscJaj5;
	public int iloscJaj6;
	public int iloscJaj7;
	public int iloscJaj8;
	
	public int iloscJaj1wrog;
	public int iloscJaj2wrog;
	public int iloscJaj3wrog;
	public int iloscJaj4wrog;
	public int iloscJaj5wrog;
	public int iloscJaj6wrog;
	public int iloscJaj7wrog;
	public int iloscJaj8wrog;
	public int wybranyPisklakWrog = 1;
	
	public int iEggzTeraz;
	public Text iEggzTerazText;
	
	public int blizniakUbitychTeraz;
	public int ninjaUbitychTeraz;
	public int plujekUbitychTeraz;
	public int empUbitychTeraz;
	public int granatUbitychTeraz;
	public int ogienUbitychTeraz;
	public int latajacyUbitychTeraz;
	public int mamaUbitychTeraz;
	public int chicUbitychTeraz;
	
	public GameObject piskle1przycisk;
	public GameObject piskle2przycisk;
	public GameObject piskle3przycisk;
	public GameObject piskle4przycisk;
	public GameObject piskle5przycisk;
	public GameObject piskle6przycisk;
	public GameObject piskle7przycisk;
	public GameObject piskle8przycisk;
	public GameObject zastrzykPrzycisk;
	
	public GameObject skrzynia2;
	public GameObject skrzynia3;
	public GameObject skrzynia4;
	public GameObject skrzynia5;
	public GameObject skrzynia6;
	public GameObject skrzynia7;
	public GameObject skrzynia8;
	public GameObject skrzynia2wrog;
	public GameObject skrzynia3wrog;
	public GameObject skrzynia4wrog;
	public GameObject skrzynia5wrog;
	public GameObject skrzynia6wrog;
	public GameObject skrzynia7wrog;
	public GameObject skrzynia8wrog;
	
	// Index 0 of comboBox is "no country"; any other index picks that flag.
	public Texture[] flagi;
	public StyledComboBox comboBox;
	
	[SerializeField]
	private Text licznikAkcjiText;
	
	private GameObject kura;
	
	/// <summary>
	/// As the scene loads, before any input and before the hen reads it, the picker starts at the
	/// saved country; a pick is saved.
	/// </summary>
	void Awake()
	{
		comboBox.SelectedIndex = ZapisGry.zapisGry.kraj;
		comboBox.OnSelectionChanged += (wybrany) => {
			ZapisGry.zapisGry.kraj = comboBox.SelectedIndex;
			ZapisGry.zapisGry.Zapisz();
		};
	}
	
	/// <summary>
	/// The master client plays the "sojusz" side: its hen is network-instantiated at "dom" and the
	/// camera follows it; the opponent's hen, "kura-wrog-start(Clone)", is already in the room. The
	/// fight starts at once.
	/// </summary>
	void Start()
	{
		graczSojusz = PhotonNetwork.isMasterClient;
		
		kura = PhotonNetwork.Instantiate("kura-moja-start", GameObject.Find("dom").transform.position, Quaternion.identity, 0);
		agentKury = kura.GetComponent<NavMeshAgent>();
		GameObject.Find("obiektyw").GetComponent<ObiektywProgram>().kuraSojusz = kura.transform;
		
		GameObject kuraWrog = GameObject.Find("kura-wrog-start(Clone)");
		if(kuraWrog != null)
		{
			agentKuryWrog = kuraWrog.GetComponent<NavMeshAgent>();
		}
		
		iEggzTerazText.text = iEggzTeraz.ToString();
		
		kura.GetComponent<SojuszRuchProgMP>().zaczete = true;
		zacznijGre = true;
		
		StartCoroutine("LicznikAkcjiRutyna");
	}
	
	/// <summary>
	/// A chick button: the hen rolls that type next. Ignored while a button animation plays or
	/// when that type is already chosen, as in the single-player controller.
	/// </summary>
	public void wybierzPisklak(int numerPisklaka)
	{
		if(!pisklPrzyciskAniGra && kura != null && kura.GetComponent<SojuszRuchProgMP>().wybranyPisklak != numerPisklaka)
		{
			kura.GetComponent<SojuszRuchProgMP>().wybranyPisklak = numerPisklaka;
			GrajPisklPrzycisk();
		}
	}
	
	public void GrajPisklPrzycisk()
	{
		StartCoroutine("GrajPisklPrzyciskAni");
	}
	
	/// <summary>
	/// The chick button's press animation, about 1 s; while it plays no egg rolls.
	/// </summary>
	IEnumerator GrajPisklPrzyciskAni()
	{
		pisklPrzyciskAniGra = true;
		yield return new WaitForSeconds(0.96f);
		pisklPrzyciskAniGra = false;
	}
	
	/// <summary>
	/// Every hit restarts this. With no fighting for a minute the fight is stopped with no
	/// winners, after a countdown of the last 10 seconds; the eggs won are added to the online
	/// eggs and saved, and the game goes back to the menu.
	/// </summary>
	IEnumerator LicznikAkcjiRutyna()
	{
		licznikAkcjiText.text = "";
		yield return new WaitForSeconds(50);
		
		for(int sekundy = 10; sekundy > 0; sekundy--)
		{
			licznikAkcjiText.text = sekundy.ToString();
			yield return new WaitForSeconds(1);
		}
		
		zacznijGre = false;
		ZapisGry.zapisGry.doswiadczenieOnline += iEggzTeraz;
		ZapisGry.zapisGry.Zapisz();
		Application.LoadLevel("menu");
	}
}
