/*
 * Drives a thrown projectile, either spit or a grenade. Start schedules a ballistic flight and a
 * 3-second removal, then loads the explosion prefabs the flight uses when it ends. Pluj moves the
 * object along an arc whose launch speed is solved from the distance to cel. On landing it either
 * hurts the nearest object tagged etykietaPrzeciwnika within 1 unit (plujek), or hurts every wrog-
 * and sojusz-tagged object within 1.5 units and spawns an explosion (granat). The object then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class samoZniszczenie : MonoBehaviour {
    /// <summary>
    /// Both flags are read after landing; if both are set, the direct hit runs before the area
    /// blast.
    /// </summary>
    public bool plujek, granat;
    /// <summary>
    /// Only its distance at launch and its being non-null are used; the arc follows this object's
    /// own forward axis, so it reaches cel only if already facing it.
    /// </summary>
    public Transform cel;
    /// <summary>
    /// Target tag, "wrog" or "sojusz", which also picks the material in Start and the explosion
    /// prefab; other values keep the material and spawn no explosion.
    /// </summary>
    public string etykietaPrzeciwnika;
    /// <summary>
    /// Launch angle in degrees.
    /// </summary>
    public float katPlucia;
    /// <summary>
    /// Downward acceleration applied during the arc.
    /// </summary>
    public float przyciaganieZiemi;
    public GameObject rodzic;
    public float promienAtaku;
    public float sila;
    /// <summary>
    /// Scratch fields overwritten with each looked-up component while hits are handled.
    /// </summary>
    public WrogRuchWalkaProgram skryptJestWrog;
    public SojuszRuchWalkaProgram skryptJestSojusz;
    private GameObject wybuch, wybuchJadu;
	
	void Start ()
    {
        // Pluj waits 0.1 s before using wybuch or wybuchJadu, so loading them after this start
        // still happens in time.
        StartCoroutine("Pluj");
        // Removes the object 3 s after Start even if no flight ran or the flight was still going.
        StartCoroutine("Zniszcz");

        wybuch = Resources.Load("wybuchGranatu") as GameObject;
        wybuchJadu = Resources.Load("wybuchJadu") as GameObject;

        if(etykietaPrzeciwnika == "sojusz")
        {
            Material mat = Resources.Load("slinaZielona", typeof(Material)) as Material;
            renderer.material = mat;
        }

	}
    IEnumerator Pluj()
    {
        yield return new WaitForSeconds(0.1f);
        // When cel or rodzic is missing nothing below runs, and only Zniszcz removes the object.
        if(cel != null && rodzic != null)
        {
       float target_Distance = Vector3.Distance(transform.position, cel.position);

        // Range formula d = v² sin(2θ) / g solved for v². Example: d = 10, θ = 45°, g = 9.8 gives
        // v² = 98, v ≈ 9.9.
        float projectile_VelocitySquared = target_Distance / (Mathf.Sin(2 * katPlucia * Mathf.Deg2Rad) / przyciaganieZiemi);

        float Vx = Mathf.Sqrt(projectile_VelocitySquared) * Mathf.Cos(katPlucia * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_VelocitySquared) * Mathf.Sin(katPlucia * Mathf.Deg2Rad);
        // Continuing the example, Vx = Vy ≈ 7.0 and the flight lasts 10 / 7 ≈ 1.43 s, when the
        // height Vy·t − g·t²/2 is back near 0.
        float flightDuration = target_Distance / Vx;
        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {
            // Translate works in local space: y gets the current vertical speed Vy − g·t, z the
            // constant horizontal speed, each scaled by frame time.
            transform.Translate(0, (Vy - (przyciaganieZiemi * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
            elapse_time += Time.deltaTime;
            yield return null;
        }

            // The target is picked again at landing, so whichever object with the tag is nearest
            // now gets hit, not necessarily cel.
            Transform celPluciaTeraz = SzukajNajblizszegoPrzeciwnika();
          
            if (celPluciaTeraz != null)
            {
                // Hit radius of 1 unit, measured in 3D.
                if (Vector3.Distance(transform.position, celPluciaTeraz.position) < 1f)
                {
                    if(plujek)
                    {
                        if (etykietaPrzeciwnika == "wrog")
                        {
                            // Objects with the fighter script take sila damage; an enemy egg clone
                            // is stopped instead, and anything else is left alone.
                            skryptJestWrog = celPluciaTeraz.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
                            if (skryptJestWrog != null)
                            {
                                celPluciaTeraz.gameObject.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(sila);


                            }
                            else if (celPluciaTeraz.name == "jajoWrog(Clone)")
                            {
                                celPluciaTeraz.gameObject.GetComponent<JajoRuchWrogProgram>().jajoStop = true;
                            }
                        }
                        if (etykietaPrzeciwnika == "sojusz")
                        {
                            skryptJestSojusz = celPluciaTeraz.gameObject.GetComponent("SojuszRuchWalkaProgram") as SojuszRuchWalkaProgram;
                            if (skryptJestSojusz != null)
                            {
                                celPluciaTeraz.gameObject.GetComponent<SojuszRuchWalkaProgram>().zmniejszZycie(sila);

                            }
                            else if (celPluciaTeraz.name == "jajo(Clone)")
                            {
                                celPluciaTeraz.gameObject.GetComponent<JajoRuchProgram>().jajoStop = true;

                            }
                        }
                    }
                }
            }

                        // The blast uses a fixed 1.5-unit radius and hits both tags regardless of
                        // etykietaPrzeciwnika.
                        if (granat)
                        {
                            GameObject[] listaSojusznikow = GameObject.FindGameObjectsWithTag("sojusz");
                            GameObject[] listaPrzeciwnikow = GameObject.FindGameObjectsWithTag("wrog");
                            List<Transform> listaWrogWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaPrzeciwnikow, 1.5f, transform);
                            List<Transform> listaSojuszWZasiegu = SzukajPrzeciwnikowWPromieniuGranatu(listaSojusznikow, 1.5f, transform);
 
                            foreach(Transform celWZasiegu in listaWrogWZasiegu)
                            {
                                if (celWZasiegu != null)
                                {
                                    skryptJestWrog = celWZasiegu.gameObject.GetComponent("WrogRuchWalkaProgram") as WrogRuchWalkaProgram;
                                    if (skryptJestWrog != null)
                                    {
                                        celWZasiegu.gameObject.GetComponent<WrogRuchWalkaProgram>().zmniejszZycie(sila);

                                    }
                                    else
                                    {
                                        // Anything in range without the fighter script is treated
                                        // as an egg, so it must carry JajoRuchWrogProgram.
                                        celWZasiegu.gameObject.GetComponent<JajoRuchWrogProgram>().jajoStop = true;
                                    }
                                }
                            }

                            foreach(Transform sojuszWZasiegu in listaSojuszWZasiegu)
                            {
                                if(sojuszWZasiegu != null)
                                {
                                    skryptJestSojusz = sojuszWZasiegu.gameObject.GetComponent("SojuszRuchWalkaProgram") as SojuszRuchWalkaProgram;
                                    if (skryptJestSojusz != null)
                                    {
                                        sojuszWZasiegu.gameObject.GetComponent<SojuszRuchWalkaProgram>().zmniejszZycie(sila);

                                    }
                                    else
                                    {

                                        sojuszWZasiegu.gameObject.GetComponent<JajoRuchProgram>().jajoStop = true;

                                    }
                                }
                            }
                        }
                        // The explosion prefab matches the target tag, so each spawned prefab
                        // plays its own sound and removes itself.
                        if (granat)
                        {
                            if (etykietaPrzeciwnika == "wrog")
                            {
                                GameObject wybuchJest = Instantiate(wybuch, transform.position, transform.rotation) as GameObject;
                            }

                            if (etykietaPrzeciwnika == "sojusz")
                            {
                                GameObject wybuchJest = Instantiate(wybuchJadu, transform.position, transform.rotation) as GameObject;
                            }
                        }
                 

                    // Ends the projectile right after landing; the pending Zniszcz stops with it.
                    Destroy(gameObject);
        }
    }
    /// <summary>
    /// Linear scan over objects tagged etykietaPrzeciwnika, comparing squared distances to avoid
    /// square roots; ties keep the first found, and null is returned when none exist.
    /// </summary>
    private Transform SzukajNajblizszegoPrzeciwnika()
    {
        GameObject[] przeciwnicy;

            przeciwnicy = GameObject.FindGameObjectsWithTag(etykietaPrzeciwnika);

        Transform najblizszyCel = null;

        float odlegloscNajblizszegoCelu = Mathf.Infinity;

        Vector3 pozycja3d = transform.position;
        foreach (GameObject ob in przeciwnicy)
        {
            if(ob != null)
            {
                Vector3 roznica = ob.transform.position - pozycja3d;
                float odlegloscCelu = roznica.sqrMagnitude;

                if (odlegloscCelu < odlegloscNajblizszegoCelu)
                {
                    odlegloscNajblizszegoCelu = odlegloscCelu;
                    najblizszyCel = ob.transform;
                }
            }
        }
        return najblizszyCel;
    }

    /// <summary>
    /// Returns a new list of transforms strictly closer than promien to zrodlo; null entries are
    /// skipped and an empty array gives an empty list.
    /// </summary>
    private List<Transform> SzukajPrzeciwnikowWPromieniuGranatu(GameObject[] przeciwnicy, float promien, Transform zrodlo)
    {
        List<Transform> celeWPromieniuGranatu = new List<Transform>();

        celeWPromieniuGranatu.Clear();

        foreach (GameObject ob in przeciwnicy)
        {
            if(ob != null)
            {
                float odleglosc = Vector3.Distance(zrodlo.position, ob.transform.position);
                if (odleglosc < promien)
                {
                    celeWPromieniuGranatu.Add(ob.transform);
                }
            }
        }
        return celeWPromieniuGranatu;
    }

    IEnumerator Zniszcz()
    {
        yield return new WaitForSeconds(3f);
        Destroy(gameObject);
    }
}
