/*
 * Moves this object along z so that it follows a target, with x and y held at fixed values. The
 * target is the object named "kura-wrog-start(Clone)" while it exists; after that it is the
 * nearest "sojusz"-tagged object, or, if there are none, the nearest "wrog"-tagged one. A
 * coroutine started in Start does this every 0.01 s while centruj is true. When no target is left,
 * the coroutine clears centruj, and following stops until Centruj sets it again. DoGoryKam and
 * MoveCameraDown step the object by 2 and switch following off; they, like Centruj, act only once
 * SterProgMP on podloga reports zacznijGre.
 */
using UnityEngine;
using System.Collections;

public class obiektWrogProgMP : MonoBehaviour
{
    [SerializeField]
    private GameObject podloga;

    private Transform kuraWrog;

    GameObject[] listaPrzeciwnikow;
    GameObject[] listaSojusznikow;

    public bool centruj = true;

    void Start()
    {        
        // Looked up once. After that object is destroyed, kuraWrog compares equal to null and the
        // tag searches take over.
        kuraWrog = GameObject.Find("kura-wrog-start(Clone)").transform;
        StartCoroutine("LiczWszystkichRuszaj");
    }



    Transform SzukajNajblizszego(GameObject[] kurczaki)
    {
        Transform sledzony = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;


        foreach (GameObject kurczak in kurczaki)
        {
            if ((kurczak != null))
            {
                Vector3 diff = (kurczak.transform.position - position);
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    sledzony = kurczak.transform;
                    distance = curDistance;
                }
            }
        }

        return sledzony;
    }

    IEnumerator LiczWszystkichRuszaj()
    {
        while (true)
        {            
            listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("sojusz");
            listaSojusznikow = GameObject.FindGameObjectsWithTag("wrog");

            // Tags are re-read on every tick, so newly spawned or destroyed chickens change the
            // target.
            if (kuraWrog != null && centruj == true)
            {
                // Within 0.5 of the target, only z is snapped to the target's z.
                if (Vector3.Distance(transform.position, kuraWrog.transform.position) < 0.5f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, kuraWrog.transform.position.z);
                }
                else
                {
                    // Each tick moves at most 0.6 toward the target; x and y are then reset to
                    // -0.4 and 41.6, so in effect only z follows.
                    transform.position = Vector3.MoveTowards(transform.position, kuraWrog.transform.position, 0.6f);
                    transform.position = new Vector3(-0.4f, 41.6f, transform.position.z);
                }
            }
            else if (kuraWrog == null && centruj == true && listaPrzeciwnikow.Length > 0)
            {
                if (Vector3.Distance(transform.position, SzukajNajblizszego(listaPrzeciwnikow).position) < 0.5f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, SzukajNajblizszego(listaPrzeciwnikow).position.z);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, SzukajNajblizszego(listaPrzeciwnikow).position, 0.6f);
                    transform.position = new Vector3(-0.4f, 41.6f, transform.position.z);
                }
            }
            else if (kuraWrog == null && centruj == true && listaPrzeciwnikow.Length == 0 && listaSojusznikow.Length > 0)
            {
                if (Vector3.Distance(transform.position, SzukajNajblizszego(listaSojusznikow).position) < 0.5f)
                {
                    transform.position = new Vector3(transform.position.x, transform.position.y, SzukajNajblizszego(listaSojusznikow).position.z);
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, SzukajNajblizszego(listaSojusznikow).position, 0.6f);
                    transform.position = new Vector3(-0.4f, 41.6f, transform.position.z);
                }
            }
            else
            {
                // With nothing to follow, centruj is cleared, and none of the branches above runs
                // again until Centruj sets it.
                centruj = false;
            }


            // The check runs about every 0.01 s, limited by the frame rate.
            yield return new WaitForSeconds(0.01f);
        }
    }

    public void DoGoryKam()
    {
        if (podloga.GetComponent<SterProgMP>().zacznijGre)
        {
            centruj = false;

            // Acts only while world z is above -40. Translate moves 2 along the object's local z
            // axis.
            if (transform.position.z > -40)
            {
                transform.Translate(0, 0, 2);
            }
        }
    }

    public void MoveCameraDown()
    {
        if (podloga.GetComponent<SterProgMP>().zacznijGre)
        {
            centruj = false;

            // Acts only while world z is below 19, moving -2 along local z.
            if (transform.position.z < 19)
            {
                transform.Translate(0, 0, -2);
            }
        }
    }

    public void Centruj()
    {
        if (podloga.GetComponent<SterProgMP>().zacznijGre)
        {
            // Following resumes on the coroutine's next tick.
            centruj = true;
        }
    }




}
