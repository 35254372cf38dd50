/*
 * Pulses a UI element's scale by ten steps of 0.03 down and ten back up, 0.05 s apart; from scale
 * 1 it reaches 0.7 and returns.
 */
using UnityEngine;
using System.Collections;

public class Zoomuj : MonoBehaviour {
	
	private bool zoomOn;
	
	void Update () {
		// The flag allows only one pulse at a time, and clearing it at the end makes the pulse
		// repeat without stopping.
		if (zoomOn == false) {
			zoomOn = true;
			StartCoroutine ("Zoomujesz");
		}
	}
	
	IEnumerator Zoomujesz () {
		int x = 10;
		while (x > 0) {
			RectTransform rt = gameObject.GetComponent<RectTransform> ();
			rt.localScale -= new Vector3 (0.03f, 0.03f, 0.03f);
			yield return new WaitForSeconds (0.05f);
			x--;
		}

		int y = 10;
		while (y > 0) {
			RectTransform rt = gameObject.GetComponent<RectTransform> ();
			rt.localScale += new Vector3 (0.03f, 0.03f, 0.03f);
			yield return new WaitForSeconds (0.05f);
			y--;
		}
		zoomOn = false;
	}
}
