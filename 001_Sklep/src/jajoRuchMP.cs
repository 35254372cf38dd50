/*
 * An egg, networked with Photon, that on its owning client rolls toward celRolowania and then
 * hatches into one or two networked chick objects. On the owner, Start caps the egg's life with
 * Zniszcz and has every client play its sound through GrajDzwiek_RPC. The first owner Update
 * starts RolujJajo. RolujJajo collects the other side's tagged objects and the "przeszkoda"
 * objects, and steps the egg every 0.03 s until a stop condition holds. It then spawns the variant
 * chosen by wybranyPisklak for the egg's own tag, adds a "pisklakSmiercMP" object and destroys the
 * egg on the network. The two search methods and Odleglosc supply the nearest distances that the
 * rolling loop checks.
 */
using UnityEngine;
using System.Collections;

public class jajoRuchMP : Photon.MonoBehaviour
{
		/// <summary>
		/// Most distance covered per step. Steps are 0.03 s apart, so 0.1 gives about 3.3 units per
		/// second. At 0 the egg stays put until another stop condition or Zniszcz ends it.
		/// </summary>
		public float szybkoscRolo = 0;
		/// <summary>
		/// Target point of the roll. It is not assigned in this class, so it must be set before
		/// RolujJajo's loop starts, 0.1 s after the first Update.
		/// </summary>
		public Vector3 celRolowania;

		/// <summary>
		/// Read on every loop step; setting it true ends rolling, and the egg hatches where it
		/// stands.
		/// </summary>
		public bool jajoStop;
		/// <summary>
		/// Makes Update start RolujJajo only once per egg.
		/// </summary>
		bool juzJajoRoluje = false;

		/// <summary>
		/// Filled in RolujJajo and refreshed by the search methods on every rolling step.
		/// </summary>
		GameObject[] listaPrzeciwnikow;
		GameObject[] listaPrzeszkod;

		PhotonView photonView;

		/// <summary>
		/// Copied from the saved sound setting in Start; each client checks its own copy in
		/// GrajDzwiek_RPC.
		/// </summary>
		bool fxOn = true;

		/// <summary>
		/// Picks the hatching branch in RolujJajo. A value outside 1–8 matches no branch, so only
		/// "pisklakSmiercMP" is spawned.
		/// </summary>
		public int wybranyPisklak = 1; //1-2-3-4-5-6-7-8	


		void Start ()
		{
				photonView = GetComponent<PhotonView> ();
				fxOn = ZapisGry.zapisGry.soundOn;

				// Only the owner sends the RPC, so each client plays the sound once per egg rather
				// than once per instance of the egg.
				if (photonView.isMine) {
						// After 15 s the egg is destroyed even if it is still rolling.
						StartCoroutine ("Zniszcz");
						photonView.RPC ("GrajDzwiek_RPC", PhotonTargets.All);
				}
		}
	
		void Update ()
		{
				// Runs on the owner's first frame; the flag stops later frames from starting a
				// second roll.
				if (!juzJajoRoluje && photonView.isMine) {
						juzJajoRoluje = true;	
						StartCoroutine ("RolujJajo");
				}


		}



		IEnumerator RolujJajo ()
		{
				yield return new WaitForSeconds (0.1f);

				if (photonView.isMine) {
						// Opponents are the objects carrying the opposite side's tag.
						if (gameObject.tag == "wrog") {
								listaPrzeciwnikow = GameObject.FindGameObjectsWithTag ("sojusz");
						} else if (gameObject.tag == "sojusz") {
								listaPrzeciwnikow = GameObject.FindGameObjectsWithTag ("wrog");
						}

		

						listaPrzeszkod = GameObject.FindGameObjectsWithTag ("przeszkoda");
				}



				// The branch is chosen once, from the count at the start. If no opponents existed
				// then, the roll ignores opponents that appear later.
				if (listaPrzeciwnikow.Length > 0) {
						// Rolling stops on any of: jajoStop set from outside, within 0.5 of the
						// target, within 1.0 of the nearest opponent, or within 0.8 of the nearest
						// obstacle. Both searches run on every step; one that finds nothing stops
						// nothing.
						while (!jajoStop && Vector3.Distance (transform.position, celRolowania) > 0.5f && Odleglosc (SzukajNajblizszegoPrzeciwnika (listaPrzeciwnikow)) > 1.0f && Odleglosc (SzukajNajblizszaPrzeszkode (listaPrzeszkod)) > 0.8f) {
								// Example: from (0,1,0) toward (3,1,4) at speed 0.5, the distance
								// is 5, so the egg moves to (0.3,1,0.4).
								transform.position = Vector3.MoveTowards (transform.position, celRolowania, szybkoscRolo);
								// Pins the height to 1 after every move, whatever height
								// celRolowania has.
								transform.position = new Vector3 (transform.position.x, 1, transform.position.z);

								Vector3 targetDir = celRolowania - transform.position;
								// Turns forward at most 0.1 rad (about 5.7°) per step toward the
								// target, so the heading eases round instead of snapping.
								Vector3 newDir = Vector3.RotateTowards (transform.forward, targetDir, 0.1f, 0.0f);

								transform.rotation = Quaternion.LookRotation (newDir);
			
								// Keeps only the yaw; a z of 360° is the same as no roll.
								transform.eulerAngles = new Vector3 (0.0f, transform.eulerAngles.y, 360.0f);
			
								yield return new WaitForSeconds (0.03f);
						}
				} else {
						// Same step as the loop above, but without the opponent check.
						while (!jajoStop && Vector3.Distance (transform.position, celRolowania) > 0.5f && Odleglosc (SzukajNajblizszaPrzeszkode (listaPrzeszkod)) > 0.8f) {
								transform.position = Vector3.MoveTowards (transform.position, celRolowania, szybkoscRolo);
								transform.position = new Vector3 (transform.position.x, 1, transform.position.z);
			
								Vector3 targetDir = celRolowania - transform.position;
								Vector3 newDir = Vector3.RotateTowards (transform.forward, targetDir, 0.1f, 0.0f);
			
								transform.rotation = Quaternion.LookRotation (newDir);
			
								transform.eulerAngles = new Vector3 (0.0f, transform.eulerAngles.y, 360.0f);
			
			
								yield return new WaitForSeconds (0.03f);
						}
				}
		
				//Create kurczak TYPE
				if (wybranyPisklak == 1) {
						// The prefab name follows the egg's tag. Variant 1 spawns the prefab
						// unchanged.
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
						}

				}
		
				if (wybranyPisklak == 2) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 2 spawns two chicks at the same spot. Each is 0.3
								// narrower on x (for example 1 to 0.7), with zycie 4, sila 0.4 and
								// blizniak set.
								pisklakJest.transform.localScale -= new Vector3 (0.3f, 0, 0);
								pisklakJest.GetComponent<WrogRuchProgMP> ().zycie = 4;
								pisklakJest.GetComponent<WrogRuchProgMP> ().sila = 0.4f;
								pisklakJest.GetComponent<WrogRuchProgMP> ().blizniak = true;
								
								GameObject pisklakJest2 = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								pisklakJest2.transform.localScale -= new Vector3 (0.3f, 0, 0);
								pisklakJest2.GetComponent<WrogRuchProgMP> ().zycie = 4;
								pisklakJest2.GetComponent<WrogRuchProgMP> ().sila = 0.4f;
								pisklakJest2.GetComponent<WrogRuchProgMP> ().blizniak = true;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.transform.localScale -= new Vector3 (0.3f, 0, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().zycie = 4;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().sila = 0.4f;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().blizniak = true;
								
								GameObject pisklakJest2 = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest2.transform.localScale -= new Vector3 (0.3f, 0, 0);
								pisklakJest2.GetComponent<SojuszRuchProgMP> ().zycie = 4;
								pisklakJest2.GetComponent<SojuszRuchProgMP> ().sila = 0.4f;
								pisklakJest2.GetComponent<SojuszRuchProgMP> ().blizniak = true;
						}

				}
		
				if (wybranyPisklak == 3) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 3 sets promienAtaku 1.1 with atakWPromieniu and ninja.
								pisklakJest.GetComponent<WrogRuchProgMP> ().promienAtaku = 1.1f;
								pisklakJest.GetComponent<WrogRuchProgMP> ().atakWPromieniu = true;
								pisklakJest.GetComponent<WrogRuchProgMP> ().ninja = true;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().promienAtaku = 1.1f;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().atakWPromieniu = true;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().ninja = true;
						}
			
				}
		
		
				if (wybranyPisklak == 4) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<WrogRuchProgMP> ().promienAtaku = 5.0f;
								// Variant 4 sets promienAtaku 5 and stoppingDistance 4, so the
								// agent halts 1 unit inside that radius.
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 4.0f;
								pisklakJest.GetComponent<WrogRuchProgMP> ().plujek = true;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().promienAtaku = 5.0f;
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 4.0f;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().plujek = true;
						}

				}
		
				if (wybranyPisklak == 5) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 5 sets promienAtaku 3 and stoppingDistance 2, with
								// atakWPromieniu and emp set.
								pisklakJest.GetComponent<WrogRuchProgMP> ().promienAtaku = 3f;
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 2f;
								pisklakJest.GetComponent<WrogRuchProgMP> ().atakWPromieniu = true;
								pisklakJest.GetComponent<WrogRuchProgMP> ().emp = true;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().promienAtaku = 3f;
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 2f;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().atakWPromieniu = true;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().emp = true;
						}
		   
				}
		
				if (wybranyPisklak == 6) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 6 sets promienAtaku 5, stoppingDistance 4, granat and
								// przyciaganieZiemi 9.
								pisklakJest.GetComponent<WrogRuchProgMP> ().promienAtaku = 5f;
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 4f;
								pisklakJest.GetComponent<WrogRuchProgMP> ().granat = true;
								pisklakJest.GetComponent<WrogRuchProgMP> ().przyciaganieZiemi = 9f;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().promienAtaku = 5f;
								pisklakJest.GetComponent<NavMeshAgent> ().stoppingDistance = 4f;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().granat = true;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().przyciaganieZiemi = 9f;
						}
		   
				}
		
				if (wybranyPisklak == 7) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 7 sets ogien with promienAtaku 2.
								pisklakJest.GetComponent<WrogRuchProgMP> ().ogien = true;
								pisklakJest.GetComponent<WrogRuchProgMP> ().promienAtaku = 2f;
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().ogien = true;
								pisklakJest.GetComponent<SojuszRuchProgMP> ().promienAtaku = 2f;
						}
		         
				}
		
				if (wybranyPisklak == 8) {
						if (gameObject.tag == "wrog") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPwrog", transform.position, transform.rotation, 0);
								// Variant 8 only sets latajacy.
								pisklakJest.GetComponent<WrogRuchProgMP> ().latajacy = true;
			
						} else if (gameObject.tag == "sojusz") {
								GameObject pisklakJest = PhotonNetwork.Instantiate ("pisklakMPsojusz", transform.position, transform.rotation, 0);
								pisklakJest.GetComponent<SojuszRuchProgMP> ().latajacy = true;
			
						}
				}	
		
				// Spawned after every branch, and also when no variant matched.
				PhotonNetwork.Instantiate ("pisklakSmiercMP", transform.position, transform.rotation, 0);
		
				// Ends the egg; the Zniszcz coroutine stops along with the destroyed object.
				PhotonNetwork.Destroy (gameObject);
		
		}



		Transform SzukajNajblizszegoPrzeciwnika (GameObject[] przeciwnicy)
		{
				// Refreshes the field with the opponents of this egg's side, as in RolujJajo. The
				// search itself still uses the passed array.
				listaPrzeciwnikow = GameObject.FindGameObjectsWithTag (gameObject.tag == "wrog" ? "sojusz" : "wrog");
				// Starts at no match and an infinite distance, so the first non-null entry always
				// wins the first comparison.
				Transform sledzony = null;
				float distance = Mathf.Infinity;
				Vector3 position = transform.position;
		
		
				foreach (GameObject obiekt in przeciwnicy) {
						// Entries that have been destroyed since the array was built compare equal
						// to null and are skipped.
						if ((obiekt != null)) {
								Vector3 diff = (obiekt.transform.position - position);
								// Squared distances give the same order as real distances without
								// a square root. On equal distances the earlier entry is kept.
								float curDistance = diff.sqrMagnitude;
								if (curDistance < distance) {
										sledzony = obiekt.transform;
										distance = curDistance;
								}
						}
				}
		
				// Null when the array is empty or every entry was destroyed. Odleglosc turns that
				// null into infinity.
				return sledzony;
		}

		Transform SzukajNajblizszaPrzeszkode (GameObject[] przeciwnicy)
		{
				// Refreshes listaPrzeszkod with the obstacle objects. The search itself uses the
				// passed array.
				listaPrzeszkod = GameObject.FindGameObjectsWithTag ("przeszkoda");
				// Same search as SzukajNajblizszegoPrzeciwnika, run on the obstacle array.
				Transform sledzony = null;
				float distance = Mathf.Infinity;
				Vector3 position = transform.position;
		
		
				foreach (GameObject obiekt in przeciwnicy) {
						if ((obiekt != null)) {
								Vector3 diff = (obiekt.transform.position - position);
								float curDistance = diff.sqrMagnitude;
								if (curDistance < distance) {
										sledzony = obiekt.transform;
										distance = curDistance;
								}
						}
				}
		
				return sledzony;
		}

		/// <summary>
		/// The distance to what a search found; with nothing found, nothing is near.
		/// </summary>
		float Odleglosc (Transform najblizszy)
		{
				// Example: with no obstacle found this returns infinity, so the loop check "> 0.8"
				// still passes.
				return najblizszy == null ? Mathf.Infinity : Vector3.Distance (transform.position, najblizszy.position);
		}

		/// <summary>
		/// Runs on every client when the owner's Start sends the RPC.
		/// </summary>
		[PunRPC]
		void GrajDzwiek_RPC ()
		{
				if (fxOn) {
						gameObject.audio.Play ();
				}
		}
		
		IEnumerator Zniszcz ()
		{
				// Lifetime cap of 15 seconds.
				yield return new WaitForSeconds (15.0F);
				PhotonNetwork.Destroy (gameObject);
		}
}
