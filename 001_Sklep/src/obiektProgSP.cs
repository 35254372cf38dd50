/*
 * Keeps an object's z position following a target during play. A coroutine polls every 0.01
 * seconds for objects tagged "wrog" and "sojusz". While centruj is true, it pulls z toward
 * kuraSojusz if that is set, otherwise toward the nearest enemy, otherwise toward the nearest
 * ally. On each approach step x and y are pinned to 0.3 and 41.6, so only z follows the target.
 * The public methods act only once the SterujacyProgram on podloga has zacznijGre set: two shift
 * the object by 2 and turn following off, and Centruj turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class obiektProgSP : MonoBehaviour {

    public Transform kuraSojusz;

    [SerializeField]
    private GameObject podloga;

    /// <summary>
    /// Rebuilt by the coroutine on each pass, so newly spawned or destroyed objects are picked up.
    /// </summary>
    private GameObject[] listaPrzeciwnikow;

    private GameObject[] listaSojusznikow;

    public bool centruj = true;

    void Start()
    {
        StartCoroutine("LiczWszystkichRuszaj");
    }

/// <summary>
/// Compares squared distances, which gives the same nearest result without a square root. Null
/// entries are skipped, and it returns null if none remain; because the test is strict, a tie keeps
/// the earlier entry.
/// </summary>
Transform SzukajNajblizszego(GameObject[] kurczaki)
  {
         
        Transform najblizszy = null;
        float ostatniaOdleglosc = Mathf.Infinity;
        Vector3 obecnaPozycja = transform.position;
        foreach (GameObject zawartoscTablicy in kurczaki)
        {
         if (zawartoscTablicy != null)
         {   
             Vector3 ofsetDoObiektu = zawartoscTablicy.transform.position - obecnaPozycja;
              float sqrOdleglosc = ofsetDoObiektu.sqrMagnitude;
              if (sqrOdleglosc < ostatniaOdleglosc)
              {
                     ostatniaOdleglosc = sqrOdleglosc;
                     najblizszy = zawartoscTablicy.transform;
                }
             }
        }
        
        return najblizszy;
  }

IEnumerator LiczWszystkichRuszaj(){

        while (true)
        {
            listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
            listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");

        // Target priority: an assigned kuraSojusz wins, then the nearest enemy, then the nearest
        // ally.
        if (kuraSojusz != null && centruj)
        {
            if (Vector3.Distance(transform.position, kuraSojusz.gameObject.transform.position) < 0.5f)
            {
                // Within 0.5 units, z snaps straight to the target's z and x and y stay as they
                // are.
                transform.position = new Vector3(transform.position.x ,transform.position.y, kuraSojusz.gameObject.transform.position.z);
            }
            else
            {
            // Moves at most 0.6 units per pass toward the target, then the next line overwrites x
            // and y so that only the z change is kept.
            transform.position = Vector3.MoveTowards(transform.position, kuraSojusz.gameObject.transform.position, 0.6f);
           
            transform.position = new Vector3(0.3f, 41.6f, transform.position.z);
            }
        }
        else if (kuraSojusz == null && centruj && listaPrzeciwnikow.Length > 0)
        {
           
           if (Vector3.Distance(transform.position, SzukajNajblizszego(listaPrzeciwnikow).position) < 0.5f)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, SzukajNajblizszego(listaPrzeciwnikow).position.z);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, SzukajNajblizszego(listaPrzeciwnikow).position, 0.6f);

                transform.position = new Vector3(0.3f, 41.6f, transform.position.z);
            }
        }
        else if (kuraSojusz == null && centruj && listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length > 0)
        {

            if (Vector3.Distance(transform.position, SzukajNajblizszego(listaSojusznikow).position) < 0.5f)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, SzukajNajblizszego(listaSojusznikow).position.z);
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, SzukajNajblizszego(listaSojusznikow).position, 0.6f);

                transform.position = new Vector3(0.3f, 41.6f, transform.position.z);
            }
        }
        else
        {
            // With nothing to follow, following switches off and stays off until Centruj is
            // called.
            centruj = false;
        }
        yield return new WaitForSeconds(0.01f);
        }

    }

    public void DoGoryKam()
    {
        if (podloga.GetComponent<SterujacyProgram>().zacznijGre == true)
        {
            // Manual movement turns following off, so the coroutine does not pull the object back.
            centruj = false;

            // A step is taken only while world z is below 15, so z can end up to 2 past that
            // limit; Translate moves along the object's own z axis.
            if (transform.position.z < 15)
            {
                transform.Translate(0, 0, 2);
            }
        }
    }

    public void NaDolKam()
    {
        if (podloga.GetComponent<SterujacyProgram>().zacznijGre == true)
        {
            centruj = false;

            if (transform.position.z > -43)
            {
                transform.Translate(0, 0, -2);
            }
        }
    }

    public void Centruj()
    {
     if (podloga.GetComponent<SterujacyProgram>().zacznijGre == true)
        { 
            centruj = true;
        }
    }
}
