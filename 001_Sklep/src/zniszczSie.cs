/*
 * Plays its sound once if the saved sound setting allows, then destroys its object 1.5 s after
 * Start.
 */
using UnityEngine;
using System.Collections;

public class zniszczSie : MonoBehaviour {

    private bool fxOn = true;

	void Start ()
    {
        fxOn = ZapisGry.zapisGry.soundOn;
        StartCoroutine("Zniszcz");
	}
    IEnumerator Zniszcz()
    {
        if (fxOn)
        {
            gameObject.audio.Play();
        }
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }
}
