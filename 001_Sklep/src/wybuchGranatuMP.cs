/*
 * Networked grenade explosion: only the owning client starts the 1 s timer and sends an RPC to all
 * clients, each playing the sound if its own sound setting is on, after which
 * PhotonNetwork.Destroy removes the object everywhere.
 */
using UnityEngine;
using System.Collections;

public class wybuchGranatuMP : Photon.MonoBehaviour
{
    private PhotonView photonView;
 
    private bool fxOn = true;

	void Start ()
    {
        photonView = GetComponent<PhotonView>();
        fxOn = ZapisGry.zapisGry.soundOn;

        if (photonView.isMine)
        {
            StartCoroutine("CzekajZniszcz");
            photonView.RPC("GrajDzwiek_RPC", PhotonTargets.All);
        }
	}
    IEnumerator CzekajZniszcz()
    {
        yield return new WaitForSeconds(1f);
        PhotonNetwork.Destroy(gameObject);
    }

    [PunRPC]
    private void GrajDzwiek_RPC()
    {
        if (fxOn)
        {
            gameObject.audio.Play();
        }
       
    }
}
