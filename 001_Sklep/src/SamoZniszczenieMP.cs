/*
 * Runs a networked projectile from the owning client only. It flies a ballistic arc toward cel. On
 * landing it can hit the nearest object tagged etykietaPrzeciwnika within 1 unit when plujek is
 * set, and hits everything tagged "wrog" or "sojusz" within 1.5 units and spawns an explosion when
 * granat is set, then destroys itself over the network. A separate 3-second timer also destroys
 * it, whichever comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SamoZniszczenieMP : Photon.MonoBehaviour {

	public bool plujek;
	public bool granat;
	public Transform cel;
	public string etykietaPrzeciwnika;
	public float katPlucia;
	public float przyciaganieZiemi;
	public GameObject rodzic;
	public float promienAtaku;
	public float sila;
	public WrogRuchProgMP skryptJestWrog;
	public SojuszRuchProgMP skryptJestSojusz;
	
	private PhotonView photonView;

	// Use this for initialization
	void Start () {
		photonView = GetComponent<PhotonView>();
		
		if(photonView.isMine)
		{
			// Both coroutines run at once; the first PhotonNetwork.Destroy call removes the
			// object.
			StartCoroutine("Pluj");
			StartCoroutine("Zniszcz");
			
			if(etykietaPrzeciwnika == "sojusz")
			{
				// Sent to all clients so every copy swaps its material, not just the owner's.
				photonView.RPC("Skora_RPC", PhotonTargets.All);
			}
		}
	}
	
	IEnumerator Pluj()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(cel != null && rodzic != null)
		{
		float target_Distance = Vector3.Distance(transform.position, cel.position);
		// Range formula d = v²·sin(2θ)/g solved for v². For d = 10, θ = 45°, g = 9.8 it gives 98, a
		// speed of about 9.9.
		float projectile_VelocitySquared = target_Distance / (Mathf.Sin(2 * katPlucia * Mathf.Deg2Rad) / przyciaganieZiemi);
		
		// Extract the X and Y componenet of the velocity
		float Vx = Mathf.Sqrt(projectile_VelocitySquared) * Mathf.Cos(katPlucia * Mathf.Deg2Rad);//Czasem tu jest NaN
		float Vy = Mathf.Sqrt(projectile_VelocitySquared) * Mathf.Sin(katPlucia * Mathf.Deg2Rad);
		
		// Continuing the d = 10, 45° example: Vx = Vy ≈ 7.0, so the flight lasts about 10 / 7.0 ≈
		// 1.43 s.
		float flightDuration = target_Distance / Vx;
		
		float elapse_time = 0;
		
		while(elapse_time < flightDuration)
		{
			// Rises by the current vertical speed (Vy minus gravity times elapsed time) and
			// advances by Vx, both in local space. The arc therefore reaches cel only if the
			// object's forward axis faces it, and it ends near launch height.
			transform.Translate( 0, (Vy - (przyciaganieZiemi * elapse_time)) * Time.deltaTime,  Vx * Time.deltaTime);
			
			elapse_time += Time.deltaTime;
			
			yield return null;
		}
		
		// The hit target is looked up again at landing, so it may differ from cel.
		Transform celPluciaTeraz = SzukajNajblizszegoPrzeciwnika();
		
		if(celPluciaTeraz != null && Vector3.Distance(transform.position,celPluciaTeraz.position) < 1f && plujek)
		{	
			if(etykietaPrzeciwnika == "wrog")
			{
				// An object with WrogRuchProgMP loses sila health. Otherwise, only an object named
				// exactly "jajoMP(Clone)" gets jajoStop set.
				skryptJestWrog = celPluciaTeraz.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
				
				if(skryptJestWrog != null)
				{
					celPluciaTeraz.gameObject.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
				}else if(celPluciaTeraz.name == "jajoMP(Clone)")
				{
					celPluciaTeraz.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
				}
				
				
				
			}
			if(etykietaPrzeciwnika == "sojusz")
			{
				skryptJestSojusz = celPluciaTeraz.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
				if(skryptJestSojusz != null)
				{
					celPluciaTeraz.gameObject.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
				}else if(celPluciaTeraz.name == "jajoMP(Clone)")
				{
					celPluciaTeraz.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
				}
				
			}
		}
		
		// The area hit ignores etykietaPrzeciwnika and affects both tags within a fixed 1.5-unit
		// radius. An object without the movement script has jajoStop set instead.
		if(granat)
		{
			GameObject[] listaSojusznikow =  GameObject.FindGameObjectsWithTag("sojusz");
			GameObject[] listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
			
			List<Transform> listaWrogWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaPrzeciwnikow,1.5f,transform);
			List<Transform> listaSojuszWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaSojusznikow,1.5f,transform);
			
			foreach(Transform celWZasiegu in listaWrogWZasiegu)
			{
				if(celWZasiegu != null)
				{
					skryptJestWrog = celWZasiegu.gameObject.GetComponent("WrogRuchProgMP") as WrogRuchProgMP;
					if(skryptJestWrog != null)
					{
						celWZasiegu.gameObject.GetComponent<WrogRuchProgMP>().zmniejszZycie(sila);
					}else{
						celWZasiegu.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
					}
				}
			}
			foreach(Transform sojuszWZasiegu in listaSojuszWZasiegu)
			{
				if(sojuszWZasiegu != null)
				{
					skryptJestSojusz = sojuszWZasiegu.gameObject.GetComponent("SojuszRuchProgMP") as SojuszRuchProgMP;
					if(skryptJestSojusz != null)
					{
						sojuszWZasiegu.gameObject.GetComponent<SojuszRuchProgMP>().zmniejszZycie(sila);
					}else
					{
						sojuszWZasiegu.gameObject.GetComponent<jajoRuchMP>().jajoStop = true;
					}
				}
			}
		}
		
		if(granat)
		{
			// The explosion is spawned as a network object in group 0 so that all clients see it.
			PhotonNetwork.Instantiate("wybuchGranatuMP", transform.position , transform.rotation, 0);
		}
		
		
		// This runs only when cel and rodzic were set at launch; otherwise only Zniszcz removes
		// the object, after 3 s.
		PhotonNetwork.Destroy(gameObject);
		}
	}
	
	Transform SzukajNajblizszegoPrzeciwnika()
	{
		GameObject[] przeciwnicy =  GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);
		Transform bestTarget = null;
		float closestDistanceSqr = Mathf.Infinity;
		Vector3 currentPosition = transform.position;
		
		foreach (GameObject potentialTarget in przeciwnicy)
		{
			if(potentialTarget != null)
			{
				Vector3 directionToTarget = potentialTarget.transform.position - currentPosition;
				float dSqrToTarget = directionToTarget.sqrMagnitude;
				if(dSqrToTarget < closestDistanceSqr)
				{
					closestDistanceSqr = dSqrToTarget;
					bestTarget = potentialTarget.transform;
				}
			}
		}
		
		return bestTarget;
	}
	
	/// <summary>
	/// Returns every non-null object strictly closer than promien to zrodlo. If none qualify, the
	/// list comes back empty, not null.
	/// </summary>
	List<Transform> SzukajPrzeciwnikowWPromieniuGranatu(GameObject[] przeciwnicy,float promien,Transform zrodlo)
	{
		List<Transform> najblizsiWPromieniu = new List<Transform>();
		najblizsiWPromieniu.Clear();
		
		foreach (GameObject potentialTarget in przeciwnicy)
		{
			if(potentialTarget != null)
			{
				Vector3 przeciwnikPosition = potentialTarget.transform.position;
				float distance = Vector3.Distance(zrodlo.position, przeciwnikPosition);
				if(distance < promien)
				{
					najblizsiWPromieniu.Add(potentialTarget.transform);
				}
			}
		}
		
		return najblizsiWPromieniu;
	}
	
	IEnumerator Zniszcz()
	{
		yield return new WaitForSeconds(3f);
		
		PhotonNetwork.Destroy(gameObject);
	}
	
	[PunRPC]
	void Skora_RPC()
	{
		// Loads the "slinaZielona" material from Resources on each call and assigns it to this
		// object's renderer.
		Material kolor = Resources.Load("slinaZielona", typeof (Material)) as Material;
		renderer.material = kolor;
	}
}
