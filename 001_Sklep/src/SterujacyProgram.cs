/*
 * Declares the state held by a Unity MonoBehaviour component and has no methods. Public integer
 * counters, flags and references can be set in the inspector and read or written by other scripts.
 * Private fields marked [SerializeField] hold scene objects, UI Text components and audio clips
 * wired in the inspector. The remaining private fields are not serialized and hold runtime-only
 * values.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

	public partial class SterujacyProgram : MonoBehaviour
	{

		/// <summary>
		/// Public int fields are serialized by Unity, so a value saved in the scene or prefab
		/// replaces the C# default of 0 when the component loads.
		/// </summary>
		public int iloscJaj1;
		public int iloscJaj2;
		public int iloscJaj3;
		public int iloscJaj4;
		public int iloscJaj5;
		public int iloscJaj6;
		public int iloscJaj7;
		public int iloscJaj8;
		public int iloscZastrzyk;

		/// <summary>
		/// Public and serialized, so it can be assigned in the inspector; it stays null if nothing
		/// is assigned there or in code.
		/// </summary>
		public NavMeshAgent agentKury;

		/// <summary>
		/// These counters start at 0 unless the scene stores another value, because public ints are
		/// serialized.
		/// </summary>
		public int chiggenzUbitychTeraz;
		public int deadboomzUbitychTeraz;
		public int spitterUbitychTeraz;
		public int vomitterUbitychTeraz;
		public int boomspitUbitychTeraz;
		public int infectoidUbitychTeraz;
		public int bombaUbitychTeraz;
		public int deadmamazUbitychTeraz;

		/// <summary>
		/// Public bools are serialized and default to false when nothing is saved for them.
		/// </summary>
		public bool pisklPrzyciskAniGra;
		public bool zacznijGre;
		public GameObject punktPaniki;

		/// <summary>
		/// [SerializeField] shows a private field in the inspector and saves it with the scene
		/// while keeping it hidden from other classes; an unassigned reference compares equal to
		/// null.
		/// </summary>
		[SerializeField]
		private GameObject kura;
		[SerializeField]
		private GameObject tablicaKoncowa;
		[SerializeField]
		private GameObject tablicaStartowa;
		[SerializeField]
		private Text textKoncowy;
		[SerializeField]
		private Text textDoswiadczenieCale;
		[SerializeField]
		private Text poziomText;

		/// <summary>
		/// These arrays are private and lack [SerializeField], so Unity does not serialize them;
		/// they are null until code assigns them.
		/// </summary>
		private GameObject[] listaPrzeciwnikow;
		private GameObject[] listaSojusznikow;
		private GameObject[] listaPisklakow;
		private GameObject pisklakWrog;
		private GameObject pisklakBomba;
		/// <summary>
		/// Private bools without [SerializeField] are not saved, so each one starts false on every
		/// load.
		/// </summary>
		private bool liczeKury;
		private bool koniec;
		private GameObject kuraWrog;
		private GameObject kuraWrogJest;
		private bool pauza;


		/// <summary>
		/// Text here is the UnityEngine.UI component; each reference must be linked in the
		/// inspector or it compares equal to null.
		/// </summary>
		[SerializeField]
		private Text iloscJaj1text;
		[SerializeField]
		private Text iloscJaj2text;
		[SerializeField]
		private Text iloscJaj3text;
		[SerializeField]
		private Text iloscJaj4text;
		[SerializeField]
		private Text iloscJaj5text;
		[SerializeField]
		private Text iloscJaj6text;
		[SerializeField]
		private Text iloscJaj7text;
		[SerializeField]
		private Text iloscJaj8text;
		[SerializeField]
		private Text iloscZastrzykText;

		[SerializeField]
		private GameObject piskle1Przycisk;
		[SerializeField]
		private GameObject piskle2Przycisk;
		[SerializeField]
		private GameObject piskle3Przycisk;
		[SerializeField]
		private GameObject piskle4Przycisk;
		[SerializeField]
		private GameObject piskle5Przycisk;
		[SerializeField]
		private GameObject piskle6Przycisk;
		[SerializeField]
		private GameObject piskle7Przycisk;
		[SerializeField]
		private GameObject piskle8Przycisk;
		[SerializeField]
		private GameObject zastrzykPrzycisk;
		[SerializeField]
		private GameObject kuraDoDomuPrzycisk;
		[SerializeField]
		private GameObject pisklDoKuryPrzycisk;
		[SerializeField]
		private GameObject kuraRuszajPrzycisk;
		[SerializeField]
		private GameObject dodatkowyPisklakObrazek;
		[SerializeField]
		private GameObject plus50jaj;
		[SerializeField]
		private Text doswCaleDebugText;

		[SerializeField]
		private GameObject zycieKuryLinia;
		[SerializeField]
		private GameObject poWybuchy;
		[SerializeField]
		private GameObject ognie;
		[SerializeField]
		private GameObject swiniePrawe;
		[SerializeField]
		private GameObject swiniaLewa;
		[SerializeField]
		private GameObject pisklZDekor;
		[SerializeField]
		private Text instrukcja;

		[SerializeField]
		private GameObject tablicaNowaSkrzynia;
		[SerializeField]
		private GameObject obiektyw;
		[SerializeField]
		private GameObject motyl;
		[SerializeField]
		private GameObject przeszkody1;
		[SerializeField]
		private GameObject przeszkody2;
		[SerializeField]
		private GameObject przeszkody3;

		[SerializeField]
		private Text eggzTeraz;
		[SerializeField]
		private Text trofea;
		[SerializeField]
		private GameObject kuryDekor;
		[SerializeField]
		private GameObject motylNaPlocie;
		[SerializeField]
		private GameObject budaZomb;
		[SerializeField]
		private GameObject dymNieskonczony;
		[SerializeField]
		private GameObject tablicaPauza;
		/// <summary>
		/// Serialized AudioClip arrays take their length from the inspector, and that length can be
		/// zero.
		/// </summary>
		[SerializeField]
		private AudioClip[] piosenki;
		[SerializeField]
		private AudioClip[] piosenkiOnline;
		/// <summary>
		/// The [SerializeField] above applies only to the one declaration that follows it, so this
		/// bool is not serialized and starts false.
		/// </summary>
		private bool zastrzykPrzyciskAniGra;
		[SerializeField]
		private GameObject fajerwerki;
		[SerializeField]
		private GameObject ognieKoniec;
		[SerializeField]
		private Text allEggzText;
		[SerializeField]
		private GameObject nowyLepszyWynik;

		[SerializeField]
		private GameObject zloteJajo;
		[SerializeField]
		private GameObject zloteJaja;
		[SerializeField]
		private GameObject strzalka1;
		[SerializeField]
		private GameObject strzalka2;
		[SerializeField]
		private GameObject strzalka3;
		[SerializeField]
		private GameObject strzalka4;
		[SerializeField]
		private GameObject chiggenArt;
		[SerializeField]
		private Text chiggenArtText;
		[SerializeField]
		private GameObject deadboomArt;
		[SerializeField]
		private GameObject spitterArt;
		[SerializeField]
		private GameObject vomitterArt;
		[SerializeField]
		private GameObject boomspitArt;
		[SerializeField]
		private GameObject infectoidArt;
		[SerializeField]
		private GameObject bombaArt;
		[SerializeField]
		private GameObject deadmamaArt;

		[SerializeField]
		private GameObject trawa1;
		[SerializeField]
		private GameObject trawa2;
		[SerializeField]
		private GameObject trawa3;
		[SerializeField]
		private GameObject trawa4;
		[SerializeField]
		private GameObject trawa5;
		
		[SerializeField]
		private GameObject gadajacyFacet;
		[SerializeField]
		private Text gadajacyFacetTekst;
		[SerializeField]
		private GameObject gadajacyFacet2;
		[SerializeField]
		private GameObject strzalka5;

		[SerializeField]
		private GameObject gadajacyFacetNinja;
		[SerializeField]
		private GameObject strzalka6;
		[SerializeField]
		private GameObject zastrzykPrzycFx;
		[SerializeField]
		private GameObject reklamaElixirPrzycisk;
		[SerializeField]
		private GameObject widok2Przyciski;
		[SerializeField]
		private GameObject widok2PrzyciskiB;

		[SerializeField]
		private GameObject loginTablica;
		[SerializeField]
		private GameObject zacznnijPrzycisk;

		/// <summary>
		/// These two are private and not serialized, so the initializers run on every instantiation
		/// and both start true, while the other private bools start false.
		/// </summary>
		private bool fxOn = true;
		private bool muzaOn = true;

		private bool pisklDoKuryPrzyciskAniGra;
		/// <summary>
		/// Non-serialized ints start at 0 each time the component is created.
		/// </summary>
		private int tymczNoweDosw;
		private int tymczStareCaleDosw;
		private bool pisklakiDoKury;
		/// <summary>
		/// References to component types are null until code assigns them, because these fields are
		/// not serialized.
		/// </summary>
		private SojuszRuchWalkaProgram skryptJestSojusz;
		private WrogRuchWalkaProgram skryptJestWrog;

		/// <summary>
		/// A non-serialized bool that starts false on every load.
		/// </summary>
		private bool zloteJajoDzwoni;
		private GameObject zastrzykJest;

		/// <summary>
		/// A serialized GameObject reference, linked in the inspector like the fields above.
		/// </summary>
		[SerializeField]
		private GameObject rateNowBtn;

		private bool wrocPrzyciskAniGra;
		/// <summary>
		/// Not serialized, so it starts false on every load.
		/// </summary>
		private bool doneTesting;

		/// <summary>
		/// Serialized like the other Text fields; the private bool after it is not serialized and
		/// starts false.
		/// </summary>
		[SerializeField]
		private Text bestScoreEndless;
		private bool nowyRekordEndless;
		[SerializeField]
		private GameObject leadersBtn;

	}
