/*
 * Rolls an allied egg toward celRolowania and hatches it into the chick variant picked by
 * wybranyPisklak. On the first frame a coroutine starts stepping the egg toward the target and
 * turning it gradually. The roll stops on arrival, when jajoStop is set, or when an enemy or
 * obstacle comes near. The egg then spawns its chicks and a death effect and destroys itself. A
 * separate 15-second timer destroys the egg whatever state it is in, which also ends an unfinished
 * roll without hatching.
 */
using UnityEngine;
using System.Collections;

public class JajoRuchProgram : MonoBehaviour {

	/// <summary>
	/// Distance moved per step, not per second. Steps come about every 0.03 seconds while enemies
	/// existed at Start and every 0.06 seconds otherwise, so 0.1 gives roughly 3.3 or 1.7 units per
	/// second.
	/// </summary>
	public float szybkoscRolo;
	public Vector3 celRolowania;
	/// <summary>
	/// Chick variant, 1 to 8. Any other value hatches nothing, but the effect still spawns and the
	/// egg is still destroyed.
	/// </summary>
	public int wybranyPisklak=1;
	/// <summary>
	/// Read before every step. Setting it true ends the roll and hatches the egg where it stands.
	/// </summary>
	public bool jajoStop;
	private bool juzJajoRoluje;
	private GameObject pisklak;
	private GameObject[] listaPrzeciwnikow;
	private GameObject[] listaPrzeszkod;
	private GameObject smiercFx;
	
	private bool fxOn=true;

	// Use this for initialization
	void Start () {
		StartCoroutine("Zniszcz");
		
		// Both lists are taken once here. The searches below refresh the fields, so objects that
		// appear later count from the following check.
		listaPrzeciwnikow= GameObject.FindGameObjectsWithTag("wrog");
		listaPrzeszkod= GameObject.FindGameObjectsWithTag("przeszkoda");
		
		pisklak=Resources.Load("pisklak") as GameObject;
		smiercFx=Resources.Load("pisklSmierc") as GameObject;
		
		fxOn=ZapisGry.zapisGry.soundOn;if(fxOn==true){gameObject.audio.Play();}
	}
	
	// Update is called once per frame
	void Update () {
		// Starts the roll once, on the first frame. The flag keeps later frames from starting more
		// copies.
		if(juzJajoRoluje==false){
		juzJajoRoluje=true;StartCoroutine("RolujJajo");}

	}
	IEnumerator RolujJajo(){
		// This branch is chosen once, from the enemy list taken at Start. If no enemy was tagged
		// then, the whole roll ignores enemies and steps half as often.
		if(listaPrzeciwnikow.Length>0){	
			// Both searches run again on every check. The roll ends within 0.5 of the target,
			// within 1 of the nearest enemy or within 0.8 of the nearest obstacle.
			while(jajoStop==false && Vector3.Distance(transform.position,celRolowania)>0.5f && Odleglosc(SzukajNajblizszegoPrzeciwnika(listaPrzeciwnikow))>1f && Odleglosc(SzukajNajblizszaPrzeszkode(listaPrzeszkod))>0.8f){
			transform.position=Vector3.MoveTowards(transform.position,celRolowania,szybkoscRolo);
			// Height is pinned to 1 after each step, so only x and z follow the target.
			transform.position=new Vector3(transform.position.x,1,transform.position.z);
			Vector3 targetDir = celRolowania - transform.position;
    		// Turns the facing by at most 0.1 radians per step, so the egg swings round gradually
    		// instead of snapping to the target.
    		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			// Keeps only the turn about the vertical axis. The x tilt is cleared, and z is set to
			// 360, which equals no roll.
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,360);
			yield return new WaitForSeconds(0.03f);}
		}else{
			while(jajoStop==false && Vector3.Distance(transform.position,celRolowania)>0.5f && Odleglosc(SzukajNajblizszaPrzeszkode(listaPrzeszkod))>0.8f){
			transform.position=Vector3.MoveTowards(transform.position,celRolowania,szybkoscRolo);
			transform.position=new Vector3(transform.position.x,1,transform.position.z);
			Vector3 targetDir = celRolowania - transform.position;
    		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, 0.1f, 0.0f);
			transform.rotation = Quaternion.LookRotation(newDir);
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,360);
			yield return new WaitForSeconds(0.06f);}
			}
		
		
			// Chicks hatch at the egg's current position and rotation. Variant 2 makes two chicks,
			// each narrowed by 0.3 on x with zycie 4 and sila 0.4. Every other variant makes one
			// chick with its own settings.
			if(wybranyPisklak==1){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;}
		
			if(wybranyPisklak==2){			
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.transform.localScale-=new Vector3(0.3f,0,0);
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().zycie=4;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().sila=0.4f;
			GameObject pisklakJest2=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest2.transform.localScale-=new Vector3(0.3f,0,0);
			pisklakJest2.GetComponent<SojuszRuchWalkaProgram>().zycie=4;
			pisklakJest2.GetComponent<SojuszRuchWalkaProgram>().sila=0.4f;
			}
		
			if(wybranyPisklak==3){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().promienAtaku=1.1f;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().atakWPromieniu=true;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().ninja=true;}
			if(wybranyPisklak==4){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().promienAtaku=5f;
			// A stopping distance of 4 halts the NavMeshAgent 4 units short of its destination,
			// which is a shorter gap than this variant's promienAtaku of 5.
			pisklakJest.GetComponent<NavMeshAgent>().stoppingDistance=4;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().plujek=true;}
			if(wybranyPisklak==5){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().promienAtaku=3f;
			pisklakJest.GetComponent<NavMeshAgent>().stoppingDistance=2;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().atakWPromieniu=true;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().emp=true;}
			if(wybranyPisklak==6){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().promienAtaku=5f;
			pisklakJest.GetComponent<NavMeshAgent>().stoppingDistance=4;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().granat=true;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().przyciaganieZiemi=9;}
			if(wybranyPisklak==7){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().ogien=true;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().promienAtaku=2f;}
			if(wybranyPisklak==8){
			GameObject pisklakJest=Instantiate(pisklak,transform.position,transform.rotation) as GameObject;
			pisklakJest.GetComponent<SojuszRuchWalkaProgram>().latajacy=true;}
		
		// The effect and the self-destruction follow every variant.
		GameObject smiercFxJest=Instantiate(smiercFx,transform.position,transform.rotation) as GameObject;	
		Destroy(gameObject);}
	
	
	/// <summary>
	/// Returns the object in the passed array with the smallest squared distance, which orders the
	/// same as true distance without a square root. Destroyed entries compare equal to null in
	/// Unity and are skipped, and an empty array yields null. The field refresh only affects the
	/// next call, because this call iterates the array it was given.
	/// </summary>
	Transform SzukajNajblizszegoPrzeciwnika(GameObject[] przeciwnicy){
		
		listaPrzeciwnikow= GameObject.FindGameObjectsWithTag("wrog");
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
	IEnumerator Zniszcz(){
		
		yield return new WaitForSeconds(15);
		Destroy(gameObject);
	}
}
