/*
 * Plays a highlight animation on the button of the currently selected chick by switching its
 * "over" child images on one at a time, while a shared flag marks the animation as running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class SterujacyProgram : MonoBehaviour
{
	private IEnumerator GrajPisklPrzyciskAni()
	{
		// The flag is raised before the first yield, so it is already set when this coroutine
		// first yields.
		pisklPrzyciskAniGra = true;
		yield return new WaitForSeconds(0.05f);
		GameObject[] przyciskiPiskli = new GameObject[]
		{
			piskle1Przycisk, piskle2Przycisk, piskle3Przycisk, piskle4Przycisk,
			piskle5Przycisk, piskle6Przycisk, piskle7Przycisk, piskle8Przycisk
		};
		// The counter runs from 1 to 8 because wybranyPisklak is compared against these 1-based
		// numbers.
		for (int numerPisklaka = 1; numerPisklaka <= przyciskiPiskli.Length; numerPisklaka++)
		{
			if (agentKury != null && kura.GetComponent<SojuszRuchWalkaProgram>().wybranyPisklak == numerPisklaka)
			{
				Transform przycisk = przyciskiPiskli[numerPisklaka - 1].transform;
				// Seven frames at 0.13 seconds each, after the initial 0.05-second wait, give
				// about 0.96 seconds in total.
				for (int klatka = 1; klatka <= 7; klatka++)
				{
					przycisk.FindChild("over" + klatka).GetComponent<Image>().enabled = true;
					yield return new WaitForSeconds(0.13f);
					przycisk.FindChild("over" + klatka).GetComponent<Image>().enabled = false;
				}
			}
		}
		if (agentKury != null)
		{
			pisklPrzyciskAniGra = false;
		}
		yield break;
	}
}
