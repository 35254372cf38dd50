/*
 * Plays the poison explosion sound once when the saved sound setting is on, then removes the
 * object after czas seconds, set in the Inspector.
 */
using UnityEngine;
using System.Collections;

public class wybuchJaduProgram : MonoBehaviour {

    private bool fxOn = true;
    [SerializeField]
    private float czas;
	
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
        yield return new WaitForSeconds(czas);
        Destroy(gameObject);
    }
}
