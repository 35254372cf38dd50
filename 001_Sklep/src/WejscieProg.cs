/*
 * Plays the intro cutscene as one timed coroutine that starts animations, turns objects on and
 * off, swaps audio clips and then loads the menu. `Start` reads the music and sound flags from the
 * save once, starts the sequence and keeps the screen awake. Effects sounds follow `fxOn`, and the
 * camera track plays only when `muzaOn` is set. The sequence runs about 44.75 s of scaled time
 * before calling `Skip`, which the UI can also call to leave early.
 */
using UnityEngine;
using System.Collections;

public class WejscieProg : MonoBehaviour {

	[SerializeField]
	private GameObject obiektyw, kuraBiegnie, wozek, wozekOgien, chemia,
	zombiePiskl1, zombiePiskl2, zombiePiskl3, wybuchFabryki, kuryIswinie, 
	ogienIdym, screamGuy, belnedor, presents, tytulDeadChicks, szum;

	[SerializeField]
	private AudioClip[] wejscieDzwieki;

	/// <summary>
	/// Both flags are overwritten from the save in `Start`, so these initial values are never used.
	/// </summary>
	private bool fxOn = true, muzaOn = true;

	private void Start()
	{
		muzaOn = ZapisGry.zapisGry.musicOn;
		fxOn = ZapisGry.zapisGry.soundOn;
		StartCoroutine ("Wejscie");
		if(muzaOn)
		{
			obiektyw.audio.Play();
		}
		// The sleep timeout is a global screen setting, so the screen stays awake after this scene
		// too until something resets it.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Objects are destroyed only after their last use in the sequence, and `wejscieDzwieki` needs
	/// at least three clips because indices 0 to 2 are used.
	/// </summary>
	private IEnumerator Wejscie()
	{
		obiektyw.animation.Play ();
		yield return new WaitForSeconds (1.0f);
		belnedor.SetActive (true);
		yield return new WaitForSeconds (2.0f);
		presents.animation.Play ();
		yield return new WaitForSeconds (4.5f);
		kuraBiegnie.animation.Play ();
		if(fxOn)
		{
			kuraBiegnie.audio.Play ();
		}
		yield return new WaitForSeconds (0.1f);
		wozek.animation.Play ();
		if(fxOn)
		{
			wozek.audio.Play ();
		}
		yield return new WaitForSeconds (2.0f);
		if(fxOn)
		{
			wozek.audio.Stop ();
		}
		yield return new WaitForSeconds (0.1f);
		if(fxOn)
		{
			// Plays whatever clip is assigned in the inspector, before the clip is replaced below.
			gameObject.audio.Play ();
		}
		yield return new WaitForSeconds (0.4f);
		// The clip is swapped even with effects off, so later plays on this source use clip 0.
		gameObject.audio.clip = wejscieDzwieki [0];
		if(fxOn)
		{
			gameObject.audio.Play ();
		}
		wozekOgien.SetActive (true);
		Destroy (kuraBiegnie);
		yield return new WaitForSeconds (1.0f);
		if(fxOn)
		{
			wozekOgien.audio.Play ();
		}
		yield return new WaitForSeconds (4.0f);
		if(fxOn)
		{
			wozekOgien.audio.Stop ();
			gameObject.audio.clip = wejscieDzwieki [1];
			gameObject.audio.Play ();
		}
		yield return new WaitForSeconds (7.5f);
		Destroy (kuryIswinie);
		// The second cart run uses the named clip `wozekJedzie2Ani`, not the default animation
		// played earlier.
		wozek.animation.Play ("wozekJedzie2Ani");
		if(fxOn)
		{
			wozek.audio.Play ();
		}
		yield return new WaitForSeconds (1.15f);
		if(fxOn)
		{
			gameObject.audio.clip = wejscieDzwieki [0];
			gameObject.audio.Play ();
		}
		chemia.animation.Play ();
		if(fxOn)
		{
			wozekOgien.audio.Play ();
		}
		yield return new WaitForSeconds (1.0f);
		if(fxOn)
		{
			wozek.audio.Stop ();
			wybuchFabryki.audio.Play ();
		}
		wybuchFabryki.SetActive (true);
		ogienIdym.SetActive (true);
		if(fxOn)
		{
			obiektyw.audio.clip = wejscieDzwieki [2];
			obiektyw.audio.Play ();
		}
		yield return new WaitForSeconds (1.0f);
		screamGuy.SetActive (true);
		yield return new WaitForSeconds (2.0f);
		Destroy (wybuchFabryki);
		Destroy (wozek);
		yield return new WaitForSeconds (2.0f);
		zombiePiskl1.animation.Play ();
		zombiePiskl1.audio.Play ();
		yield return new WaitForSeconds (3.0f);
		zombiePiskl2.animation.Play ();
		yield return new WaitForSeconds (2.0f);
		zombiePiskl3.animation.Play ();
		tytulDeadChicks.SetActive (true);
		// Opens the flicker effect: `szum` is toggled on and off with uneven 0.1 to 0.8 s gaps,
		// about 5 s in all, and is left on when the menu loads.
		yield return new WaitForSeconds (5.0f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.8f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.4f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.4f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.2f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (false);
		yield return new WaitForSeconds (0.1f);
		szum.SetActive (true);
		Skip ();
	}

	/// <summary>
	/// Loading the menu ends this scene, so calling it from a button also cuts the running sequence
	/// short.
	/// </summary>
	public void Skip()
	{
		Application.LoadLevel ("menu");
	}
}
