/*
 * On the owning client, tells every client to play this object's sound, then destroys the object
 * over the network after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class ZniszczSieMP : Photon.MonoBehaviour {
	
	private PhotonView photonView;
	
	private bool fxOn = true;
	
	void Start () {
		photonView = GetComponent<PhotonView>();
		
		// Each client reads its own setting, so the broadcast sound plays only where sound is on.
		fxOn = ZapisGry.zapisGry.soundOn;
		
		if(photonView.isMine) {
			StartCoroutine ("Zniszcz");
			photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
		}
	}
	
	IEnumerator Zniszcz () {
		yield return new WaitForSeconds (1.5f);
		PhotonNetwork.Destroy (gameObject);
	}
	
	[PunRPC]
	void GrajDzwiek_RPC () {
		if (fxOn) {
			gameObject.audio.Play ();
		}
	}
}
