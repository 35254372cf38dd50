/*
 * Plays the grenade explosion sound once if the saved sound setting is on, then removes the effect
 * object after 1 s.
 */
using UnityEngine;
using System.Collections;

public class wybuchGranatu : MonoBehaviour {

    private bool fxOn = true;
 
	void Start ()
    {
        fxOn = ZapisGry.zapisGry.soundOn;
        StartCoroutine("CzekajZniszcz");
	}
    IEnumerator CzekajZniszcz()
    {
        if (fxOn)
        {
            gameObject.audio.Play();
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
