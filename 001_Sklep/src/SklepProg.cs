/*
 * Runs a shop screen that reads everything it shows from the shared save object ZapisGry.zapisGry.
 * Start fills the trophy counters once, starts the in-app billing service in the background, keeps
 * the screen awake and launches two coroutines. LiczWszystko loops every half second: it refreshes
 * totals, disables purchase buttons past fixed limits and shows how much is left to the next step
 * of a fixed table. It also plays an effect or sound when counts changed during the wait. The
 * purchase methods only pass item ids to StoreInventory.BuyItem and never write to the save
 * object, and Wracaj shuts things down before loading the menu.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using Soomla.Profile;
using UnityEngine.UI;
using Soomla.Store.Sklep;

public class SklepProg : MonoBehaviour {

    //trofea
    [SerializeField] private GameObject chiggenTrofIlosc, deadboomTrofIlosc, spitterTrofIlosc, vomitterTrofIlosc, boomspitTrofIlosc,
    infectoidTrofIlosc, bombaTrofIlosc, deadmamaTrofIlosc;

    /// <summary>
    /// eggzWszystkie and eggzWszystkieCien always get the same doswiadczenie text, drawn as a pair.
    /// eggzDoNastepnego gets the remainder to the next table threshold, or "MAX".
    /// </summary>
    [SerializeField] private GameObject eggzWszystkie, eggzWszystkieCien, eggzDoNastepnego;

    //interfejs
    [SerializeField] private Text iEggzIlosc, zastrzykIlosc;

    //zastrzyki
    [SerializeField] private GameObject zastrzykPrzycFx;
    /// <summary>
    /// These buttons are only ever switched to non-interactable by LiczWszystko; nothing here turns
    /// them back on while the scene is open.
    /// </summary>
    [SerializeField] private GameObject unlockOnlineBtn, elix6Btn, eggz1000Btn, eggz5000Btn, eggz10000Btn, skip10Btn;


    /// <summary>
    /// Prefab spawned at zastrzykPrzycFx whenever the zastrzykiIlosc count differs across one
    /// half-second wait.
    /// </summary>
    GameObject zastrzykJest;


    // Use this for initialization
    void Start () {
        // Loaded before LiczWszystko starts, because the loop instantiates it on its first
        // detected change.
        zastrzykJest = Resources.Load("zastrzykSP") as GameObject;
        // Wracaj calls the matching StopIabServiceInBg, so leaving through Wracaj stops the
        // service again.
        SoomlaStore.StartIabServiceInBg();
        // Keeps the display on while the shop is open; PoczatekKoniecSleepRutyna restores the
        // system setting after 300 seconds.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //pokazuje wszystkie trofea
        chiggenTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.chiggenzUbitych.ToString();
        deadboomTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.deadboomzUbitych.ToString();
        spitterTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.spitterUbitych.ToString(); 
        vomitterTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.vomitterUbitych.ToString();
        boomspitTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.boomspitUbitych.ToString();
        infectoidTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.infectoidUbitych.ToString();
        bombaTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.bombaUbitych.ToString();
        deadmamaTrofIlosc.GetComponent<TextMesh>().text = ZapisGry.zapisGry.deadmamazUbitych.ToString();

        // Runs for the whole life of the scene; it has no exit condition and is never stopped by
        // name.
        StartCoroutine("LiczWszystko");

        // Uses the legacy audio shortcut, so this object needs an AudioSource; with musicOn false
        // nothing is played.
        if(ZapisGry.zapisGry.musicOn)
        {
            gameObject.audio.Play();
        }
        // Started by its string name because Wracaj stops it with StopCoroutine(string), which
        // only matches coroutines started through the string overload.
        StartCoroutine("PoczatekKoniecSleepRutyna");

        //wpisuje ilość eggz
        iEggzIlosc.text = ZapisGry.zapisGry.doswiadczenieOnline.ToString();



    }
    /// <summary>
    /// Called to leave the shop: stops the sleep timer, stops the billing service, then loads the
    /// scene named "menu".
    /// </summary>
    public void Wracaj()
    {
        // Stopping this before the 300 seconds pass leaves Screen.sleepTimeout at NeverSleep,
        // since the reset line never runs.
        StopCoroutine("PoczatekKoniecSleepRutyna");
        SoomlaStore.StopIabServiceInBg();
        Application.LoadLevel("menu");
    }

    /// <summary>
    /// Waits 300 seconds, then hands the sleep timeout back to the device setting; it does nothing
    /// else and ends after that one step.
    /// </summary>
    IEnumerator PoczatekKoniecSleepRutyna()//gaszenie i wlaczanie ekranu po czasie
    {
        yield return new WaitForSeconds(300f);
        Screen.sleepTimeout = SleepTimeout.SystemSetting;


    }


    /// <summary>
    /// Each purchase method only starts a Soomla purchase for one item id; any change to the
    /// player's counts appears on screen only when LiczWszystko next reads the save object.
    /// </summary>
    public void Kup1000eggz()
    {
        StoreInventory.BuyItem(JalvizoAssets.EGGZ_1000.ItemId);

    }
    public void Kup5000eggz()
    {
        StoreInventory.BuyItem(JalvizoAssets.EGGZ_5000.ItemId);
    }
    public void Kup10000eggz()
    {
        StoreInventory.BuyItem(JalvizoAssets.EGGZ_10000.ItemId);
    }
    public void Kup6elixirs()
    {
        StoreInventory.BuyItem(JalvizoAssets.ELIXIRS_6.ItemId);
    }
    public void Kup10waves()
    {
        StoreInventory.BuyItem(JalvizoAssets.SKIP_10_WAVES.ItemId);
    }



    /// <summary>
    /// The button for this purchase is disabled by LiczWszystko once poziom is above 30 or
    /// otwarteOnline is true.
    /// </summary>
    public void OtworzOnline()
    {
        StoreInventory.BuyItem(JalvizoAssets.UNLOCKING_ONLINE.ItemId);
    }


    /// <summary>
    /// Polls the save object forever at about two passes per second and compares values taken
    /// before and after each wait to trigger effects.
    /// </summary>
    IEnumerator LiczWszystko()
    {
        while (true)
        {
            // Snapshots taken before the wait; compared after it so that changes made during the
            // half second trigger the effect or sound.
            int staraIloscZastrzyk = ZapisGry.zapisGry.zastrzykiIlosc;
            int staraIloscEggz = ZapisGry.zapisGry.doswiadczenie;

            eggzWszystkie.GetComponent<TextMesh>().text = ZapisGry.zapisGry.doswiadczenie.ToString();
            eggzWszystkieCien.GetComponent<TextMesh>().text = ZapisGry.zapisGry.doswiadczenie.ToString();

            // Online unlock becomes unavailable once either condition holds, for example poziom 31
            // with otwarteOnline false.
            if (ZapisGry.zapisGry.poziom > 30 || ZapisGry.zapisGry.otwarteOnline)
            {
                unlockOnlineBtn.GetComponent<Button>().interactable = false;
            }

            // Any injections in stock, even one, disable the six-elixir pack.
            if (ZapisGry.zapisGry.zastrzykiIlosc > 0)
            {
                elix6Btn.GetComponent<Button>().interactable = false;
            }

            // Larger packs are cut off at lower totals: above 14000 the 10000 pack goes, above
            // 19000 the 5000 pack, above 22000 the 1000 pack. For example, doswiadczenie 20000
            // disables the 10000 and 5000 buttons while the 1000 button stays usable.
            if (ZapisGry.zapisGry.doswiadczenie > 14000)
            {
                eggz10000Btn.GetComponent<Button>().interactable = false;
            }
            if (ZapisGry.zapisGry.doswiadczenie > 19000)
            {
                eggz5000Btn.GetComponent<Button>().interactable = false;
            }
            if (ZapisGry.zapisGry.doswiadczenie > 22000)
            {
                eggz1000Btn.GetComponent<Button>().interactable = false;
            }
            // Skip-ten-waves stays available through poziom 99 and is disabled from 100 up.
            if (ZapisGry.zapisGry.poziom > 99)
            {
                skip10Btn.GetComponent<Button>().interactable = false;
            }

            // The chain picks the first threshold above doswiadczenie and shows the difference.
            // The gaps between thresholds grow by 20 each step (70, 90, 110, up to 930). Example:
            // 500 fails the 460 test and passes the 610 test, so the display shows 110. A negative
            // value lands in this first branch, so -5 shows 65.
            if (ZapisGry.zapisGry.doswiadczenie < 60)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (60 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if(ZapisGry.zapisGry.doswiadczenie < 130)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (130 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 220)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (220 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 330)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (330 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 460)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (460 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 610)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (610 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 780)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (780 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 970)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (970 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 1180)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (1180 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 1410)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (1410 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 1660)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (1660 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 1930)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (1930 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 2220)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (2220 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 2530)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (2530 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 2860)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (2860 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 3210)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (3210 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 3580)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (3580 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 3970)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (3970 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 4380)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (4380 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 4810)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (4810 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 5260)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (5260 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 5730)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (5730 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 6220)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (6220 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 6730)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (6730 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 7260)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (7260 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 7810)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (7810 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 8380)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (8380 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 8970)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (8970 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 9580)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (9580 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 10210)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (10210 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 10860)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (10860 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 11530)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (11530 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 12220)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (12220 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 12930)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (12930 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 13660)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (13660 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 14410)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (14410 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 15180)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (15180 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 15970)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (15970 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 16780)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (16780 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 17610)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (17610 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 18460)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (18460 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 19330)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (19330 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 20220)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (20220 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 21130)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (21130 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie < 22060)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = (22060 - ZapisGry.zapisGry.doswiadczenie).ToString();
            }
            else if (ZapisGry.zapisGry.doswiadczenie >= 22060)
            {
                eggzDoNastepnego.GetComponent<TextMesh>().text = "MAX";
            }
            zastrzykIlosc.text = ZapisGry.zapisGry.zastrzykiIlosc.ToString();
            // Yields control to Unity for half a second, during which purchases or other code may
            // change the save values.
            yield return new WaitForSeconds(.5f);
            // An injection count that changed during the wait, up or down, spawns one copy of the
            // prefab; the instance is only held in this local.
            if (staraIloscZastrzyk != ZapisGry.zapisGry.zastrzykiIlosc)
            {
                GameObject zastrzykFxJest = Instantiate(zastrzykJest, zastrzykPrzycFx.transform.position, zastrzykPrzycFx.transform.rotation) as GameObject;
            }
            // Cuts off any sound still playing from the previous pass, so each eggz sound lasts at
            // most about one half-second interval.
            if(zastrzykPrzycFx.audio.isPlaying)
            {
                zastrzykPrzycFx.audio.Stop();
            }
            // The sound plays only when doswiadczenie changed and soundOn is set, while the
            // injection effect above ignores soundOn.
            if (staraIloscEggz != ZapisGry.zapisGry.doswiadczenie && ZapisGry.zapisGry.soundOn)
            {
                zastrzykPrzycFx.audio.Play();
            }
        }
     }
}
