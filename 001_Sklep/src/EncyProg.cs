/*
 * Switches an in-game encyclopedia between two pages. Each switch plays a camera animation, swaps
 * the active button and objects, and flashes a noise overlay. IdzMenu loads the menu scene.
 */
using UnityEngine;
using System.Collections;

public class EncyProg : MonoBehaviour {
	[SerializeField]
	private GameObject Strona2Btn;
	[SerializeField]
	private GameObject Strona2obiekty;
	[SerializeField]
	private GameObject szum;
	[SerializeField]
	private GameObject kamera;

	void Start () {
		if(ZapisGry.zapisGry.musicOn == true){
			gameObject.audio.Play();
		}
	}

	
	


	
	public void Strona2(){
		StartCoroutine("Szumi");
		kamera.animation.Play("encyKam1");
		Strona2Btn.SetActive(false);
		Strona2obiekty.SetActive(true);
		
	}
	
	public void Strona1(){
		StartCoroutine("Szumi");
		kamera.animation.Play("encyKam2");
		Strona2Btn.SetActive(true);
		Strona2obiekty.SetActive(false);
		
		
	}
	
	public void IdzMenu(){Application.LoadLevel("menu");}
	

	
	
	/// <summary>
	/// Flashes szum on and off six times. Each round waits 0.1, 0.01, 0.02 and 0.03 seconds, so the
	/// whole flicker takes about 0.96 seconds and ends with szum inactive.
	/// </summary>
	IEnumerator Szumi(){
		int i=6;
		
		while(i>0){
			
			szum.SetActive(true);yield return new WaitForSeconds(0.1f);
			szum.SetActive(false);yield return new WaitForSeconds(0.01f);
			szum.SetActive(true);yield return new WaitForSeconds(0.02f);
			szum.SetActive(false);yield return new WaitForSeconds(0.03f);
			i--;}
		
	}


}
