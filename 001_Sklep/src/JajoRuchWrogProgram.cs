/*
 * Rolls an enemy egg about 9 units along negative z and hatches it into an enemy whose kind
 * depends on the saved level number. The first frame starts a stepping coroutine. It stops on
 * arrival, when jajoStop is set, or when a sojusz-tagged unit or an obstacle comes near. The egg
 * then spawns the chosen enemy and a death effect and destroys itself. A 15-second timer destroys
 * the egg earlier if the roll is still running, so no enemy hatches from it.
 */
using UnityEngine;
using System.Collections;

public class JajoRuchWrogProgram : MonoBehaviour {
	
	public float szybkoscRolo;
	public bool jajoStop;
	private Vector3 celRolowania;
	private bool juzJajoRoluje;
	
	private GameObject pisklakWrog;
	private GameObject[] listaPrzeciwnikow;
	private GameObject[] listaPrzeszkod;
	private GameObject smiercFx;
	private GameObject pisklakBomba;
	
	private bool fxOn=true;
	
	void Start () {
		StartCoroutine("Zniszcz");
		
		// For this egg, sojusz-tagged units are the opponents. The list is taken here and
		// refreshed by each search.
		listaPrzeciwnikow= GameObject.FindGameObjectsWithTag("sojusz");
		listaPrzeszkod= GameObject.FindGameObjectsWithTag("przeszkoda");
		
		pisklakWrog=Resources.Load("pisklakWrog") as GameObject;
		// The target lies 9 units further along negative z at a random x between -5 and 5 and at
		// the starting height. For example, an egg at (2, 1, 10) may aim at (-3.4, 1, 1).
		celRolowania=new Vector3(Random.Range(-5f,5f),transform.position.y,transform.position.z-9);
		smiercFx=Resources.Load("pisklWrogSmierc") as GameObject;
		pisklakBomba=Resources.Load("pisklakBomba") as GameObject;
		fxOn=ZapisGry.zapisGry.soundOn;if(fxOn==true){gameObject.audio.Play();}
	}
	
	
	void Update () {
	// Starts the roll once, on the first frame, guarded by the flag.
	if(juzJajoRoluje==false){
		juzJajoRoluje=true;
		StartCoroutine("RolujJajo");}
	}
	
	IEnumerator RolujJajo(){
		// The opponent check runs even when no sojusz unit existed at Start. An empty search
		// returns null, Odleglosc turns null into infinity, and the condition holds. Steps come
		// every 0.03 seconds, so szybkoscRolo 0.1 moves roughly 3.3 units per second.
		while(jajoStop==false && Vector3.Distance(transform.position,celRolowania)>0.5f && Odleglosc(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))>1f && Odleglosc(SzukajNajblizszaPrzeszkode(listaPrzeszkod))>0.8f){
			transform.position=Vector3.MoveTowards(transform.position,celRolowania,szybkoscRolo);
			// Height is pinned to 1, and the facing turns at most 0.1 radians per step, keeping
			// only the vertical-axis turn.
			transform.position=new Vector3(transform.position.x,1,transform.position.z);
			Vector3 targetDir = celRolowania - transform.position;
    		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,360);
			yield return new WaitForSeconds(0.03f);
		}
		
		// The value of ZapisGry.zapisGry.poziom picks the enemy kind. Up to 35 or above 100 gives
		// a plain chick. Above 35 up to 49 sets smiercWybuch. Up to 58 gives plujekZomb, up to 70
		// rzygacz, up to 79 granatZomb and up to 89 infekcja. Up to 99 gives the bomb prefab, and
		// exactly 100 a random kind. The bands do not overlap, so at most one enemy is made.
		if(ZapisGry.zapisGry.poziom<=35 || ZapisGry.zapisGry.poziom>100){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;}
		
		if(ZapisGry.zapisGry.poziom>35 && ZapisGry.zapisGry.poziom<=49){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().smiercWybuch=true;}
		
		if(ZapisGry.zapisGry.poziom>49 && ZapisGry.zapisGry.poziom<=58){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().plujekZomb=true;
			// A stopping distance of 4 halts the NavMeshAgent 4 units short of its destination, a
			// shorter gap than promienAtaku 5. The same pairing recurs in the granatZomb band and
			// in cases 3 and 5.
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().promienAtaku=5f;
			pisklakJestWrog.GetComponent<NavMeshAgent>().stoppingDistance=4;}
		
		if(ZapisGry.zapisGry.poziom>58 && ZapisGry.zapisGry.poziom<=70){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().rzygacz=true;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().promienAtaku=2f;}

		if(ZapisGry.zapisGry.poziom>70 && ZapisGry.zapisGry.poziom<=79){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().promienAtaku=5f;
			pisklakJestWrog.GetComponent<NavMeshAgent>().stoppingDistance=4;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().granatZomb=true;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().przyciaganieZiemi=9;}

		if(ZapisGry.zapisGry.poziom>79 && ZapisGry.zapisGry.poziom<=89){
			GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			pisklakJestWrog.GetComponent<WrogRuchWalkaProgram>().infekcja=true;}

		if(ZapisGry.zapisGry.poziom>89 && ZapisGry.zapisGry.poziom<=99){
			GameObject piskBombaJest=Instantiate(pisklakBomba,transform.position,transform.rotation) as GameObject;}

		if(ZapisGry.zapisGry.poziom==100){
		// With integer arguments Random.Range excludes the upper bound, so zlepX is 1 to 7 with
		// equal chance. Cases 1 to 6 repeat the six chick kinds of the bands above, and case 7
		// spawns the bomb prefab.
		int zlepX=Random.Range(1,8);
			switch(zlepX){
			case 1:
				GameObject pisklakJestWrog=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
				break;
			case 2:	
				GameObject pisklakJestWrog2=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			
				pisklakJestWrog2.GetComponent<WrogRuchWalkaProgram>().smiercWybuch=true;
			
				break;
			case 3:
				GameObject pisklakJestWrog3=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			
				pisklakJestWrog3.GetComponent<WrogRuchWalkaProgram>().plujekZomb=true;
				pisklakJestWrog3.GetComponent<WrogRuchWalkaProgram>().promienAtaku=5f;
				pisklakJestWrog3.GetComponent<NavMeshAgent>().stoppingDistance=4;
			
				break;
			case 4:
				GameObject pisklakJestWrog4=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
			
				pisklakJestWrog4.GetComponent<WrogRuchWalkaProgram>().rzygacz=true;
				pisklakJestWrog4.GetComponent<WrogRuchWalkaProgram>().promienAtaku=2f;
				break;
			
			case 5:
				GameObject pisklakJestWrog5=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
				pisklakJestWrog5.GetComponent<WrogRuchWalkaProgram>().promienAtaku=5f;
				pisklakJestWrog5.GetComponent<NavMeshAgent>().stoppingDistance=4;
				pisklakJestWrog5.GetComponent<WrogRuchWalkaProgram>().granatZomb=true;
				pisklakJestWrog5.GetComponent<WrogRuchWalkaProgram>().przyciaganieZiemi=9;
			
				break;
			case 6:	
				GameObject pisklakJestWrog6=Instantiate(pisklakWrog,transform.position,transform.rotation) as GameObject;
				pisklakJestWrog6.GetComponent<WrogRuchWalkaProgram>().infekcja=true;
			
				break;
			case 7:
				GameObject piskBombaJest=Instantiate(pisklakBomba,transform.position,transform.rotation) as GameObject;
			
					break;

			}
			
		}

		// The death effect and self-destruction follow every outcome, including a level that
		// matched no band.
		GameObject smiercFxJest=Instantiate(smiercFx,transform.position,transform.rotation) as GameObject;	
		Destroy(gameObject);}
	
	/// <summary>
	/// Returns the nearest object in the passed array by squared distance, which orders the same as
	/// true distance. Destroyed entries compare equal to null and are skipped, and an empty array
	/// yields null. The refreshed field is used from the next call, since this call iterates the
	/// array it was given.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnika(GameObject[] przeciwnicy){
		
		listaPrzeciwnikow= GameObject.FindGameObjectsWithTag("sojusz");
	    Transform tMin = null;
    	float minDist = Mathf.Infinity;
    	Vector3 currentPos = transform.position;
    	foreach (GameObject t in przeciwnicy){
    	if (t!=null){	
    		Vector3 diff = t.transform.position - currentPos;
       		float dist = diff.sqrMagnitude;
       		if (dist < minDist)
       		{tMin = t.transform;minDist = dist;}

    	}}
    
    return tMin;
}
	
	/// <summary>
	/// The same nearest-object search, run over obstacles.
	/// </summary>
	Transform SzukajNajblizszaPrzeszkode(GameObject[] przeciwnicy){
		
		listaPrzeszkod= GameObject.FindGameObjectsWithTag("przeszkoda");
	    Transform tMin = null;
    	float minDist = Mathf.Infinity;
    	Vector3 currentPos = transform.position;
    	foreach (GameObject t in przeciwnicy){
    	if (t!=null){	
    		Vector3 diff = t.transform.position - currentPos;
       		float dist = diff.sqrMagnitude;
       		if (dist < minDist)
       		{tMin = t.transform;minDist = dist;}

    	}}
    
    return tMin;
}
	// The distance to what a search found; with nothing found, nothing is near.
	float Odleglosc(Transform najblizszy){
		return najblizszy==null ? Mathf.Infinity : Vector3.Distance(transform.position,najblizszy.position);}
	/// <summary>
	/// Destroying the object also stops the roll coroutine, so an egg still rolling at 15 seconds
	/// spawns neither an enemy nor the effect.
	/// </summary>
	IEnumerator Zniszcz(){
		
		yield return new WaitForSeconds(15);
		Destroy(gameObject);
	}
}
