/*
 * Moves this object toward a chosen target on a repeating coroutine, changing mainly its z while x
 * and y are pinned to fixed values. Each tick re-reads every object tagged "wrog" and "sojusz" and
 * picks a target in priority order: kuraSojusz if assigned, else the nearest "wrog", else the
 * nearest "sojusz". If none applies, centring switches itself off. The public step methods push z
 * by 2 within bounds and stop centring, and Centruj turns it back on, but only while
 * SterProgMP.zacznijGre on podloga is true.
 */
using UnityEngine;
using System.Collections;

public class ObiektywProgram : MonoBehaviour {

	public Transform kuraSojusz;
	[SerializeField]
	private GameObject podloga;

	private GameObject[] listaPrzeciwnikow;
	private GameObject[] listaSojusznikow;
	
	public bool centruj = true;
	// Use this for initialization
	void Start () {

		StartCoroutine("LiczWszystkichRuszaj");
		
	}

	/// <summary>
	/// Compares squared distances, which rank the same as real ones without a square root. Null
	/// entries are skipped, ties keep the first found because of the strict &lt;, and an empty or
	/// all-null array returns null.
	/// </summary>
	Transform SzukajNajblizszego(GameObject[] kurczaki)
	{
		Transform bestTarget = null;
		float closestDistanceSqr = Mathf.Infinity;
		Vector3 currentPosition = transform.position;
		
		foreach (GameObject potentialTarget in kurczaki)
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
	
	IEnumerator LiczWszystkichRuszaj()
	{
		while(true)
		{
			listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
			listaSojusznikow =  GameObject.FindGameObjectsWithTag("sojusz");
			
			// Within 0.5 units only z snaps to the target. Otherwise MoveTowards takes at most a
			// 0.6-unit 3D step, and x and y are then overwritten, so z advances by at most 0.6 per
			// tick.
			if(kuraSojusz != null && centruj)
			{
				if(Vector3.Distance(transform.position, kuraSojusz.transform.position) < 0.5f)
				{
			         transform.position = new Vector3(transform.position.x, transform.position.y,kuraSojusz.transform.position.z);
				}else{	
					transform.position = Vector3.MoveTowards(transform.position,kuraSojusz.transform.position, 0.6f);
					transform.position = new Vector3(0.3f, 41.6f,transform.position.z);
				}
			}
			else if(kuraSojusz == null && centruj && listaPrzeciwnikow.Length > 0){
				// The nearest enemy is searched again for each use rather than stored, so the snap
				// and the step both use a fresh lookup.
				if(Vector3.Distance(transform.position, SzukajNajblizszego(listaPrzeciwnikow).position) < 0.5f )
				{
					transform.position = new Vector3(transform.position.x, transform.position.y,SzukajNajblizszego(listaPrzeciwnikow).position.z);
				}else
				{
					transform.position = Vector3.MoveTowards(transform.position,SzukajNajblizszego(listaPrzeciwnikow).position, 0.6f);
					transform.position = new Vector3(0.3f, 41.6f,transform.position.z);
				}
					
			}else if(kuraSojusz == null && centruj && listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length > 0){
					if(Vector3.Distance(transform.position, SzukajNajblizszego(listaSojusznikow).position) < 0.5f )
					{
						transform.position = new Vector3(transform.position.x, transform.position.y,SzukajNajblizszego(listaSojusznikow).position.z);
					}else
					{
						transform.position = Vector3.MoveTowards(transform.position,SzukajNajblizszego(listaSojusznikow).position, 0.6f);
						transform.position = new Vector3(0.3f, 41.6f,transform.position.z);
					}				
			
			}else{
				// Once off, centring only resumes through Centruj, even if targets appear later.
				centruj = false;
			}
			
			// WaitForSeconds resumes no more than once per frame, so the 0.6 step is paced by
			// frame rate.
			yield return new WaitForSeconds (0.01f);
		}
	}
	
	public void DoGoryKam(){
			if(podloga.GetComponent<SterProgMP>().zacznijGre){
	       		 centruj = false;
				// The bound is checked on world z but Translate moves along local z. From z = 14
				// one step reaches 16, so the upper limit can be overshot by up to 2.
				if(transform.position.z < 15f){
	   		      	transform.Translate(0, 0, 2f);
				}
		}
	}
	
	public void NaDolKam(){
			if(podloga.GetComponent<SterProgMP>().zacznijGre)
			{
				centruj = false;
			
				// Same pattern downward: from z = -42 one step reaches -44.
				if(transform.position.z > -43){
	   			   transform.Translate(0, 0, -2f);
				}
			}
	}
	public void Centruj(){
		if(podloga.GetComponent<SterProgMP>().zacznijGre)
		{
			centruj = true;
		}
	}
}
