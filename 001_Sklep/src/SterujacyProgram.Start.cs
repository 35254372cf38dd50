/*
 * Prepares one play scene from the saved game state held in ZapisGry.zapisGry, then waits for the
 * moment counting should begin. Start reads that shared state to decide the login prompt, ads,
 * side buttons, music, the level label and a per-level hint. It also resets this session's kill
 * counters, loads prefabs from Resources and launches several coroutines by name. Update later
 * starts one more coroutine once the game has begun, guarded by a flag so only a single copy runs.
 * Start also writes back to the shared state by zeroing tenPoziomDosw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class SterujacyProgram : MonoBehaviour  {

	/// <summary>
	/// Runs once before the first frame. Most branches key off poziom: values 1 to 100 get a
	/// numbered label and a hint. Values above 100 get the label X and the endless-mode panel.
	/// Values of 0 or below get no hint and no ad-button coroutine, so the scene's existing text
	/// stays in place.
	/// </summary>
	void Start ()  {
		// Login is attempted only when niePytajOcloud is false; otherwise the login panel and
		// start button keep whatever state the scene gave them.
		if (!ZapisGry.zapisGry.niePytajOcloud) {
			// Authenticate reports its result through this callback later, not during Start, so
			// the rest of Start has already run by the time it fires.
			Social.localUser.Authenticate ((bool success) => {
				// tablicaStartowa.activeSelf is read when the callback runs, so if that panel has
				// been hidden by then, neither branch changes the UI. Failure shows the login
				// panel and colours the start button yellow.
				if (!success && tablicaStartowa.activeSelf) {
					loginTablica.SetActive(true);
					zacznnijPrzycisk.GetComponent<Image>().color = Color.yellow;
					zacznnijPrzycisk.GetComponentInChildren<Text>().text = "SMASH COLD CHICKENS!";
				} else if (success && tablicaStartowa.activeSelf) {
					loginTablica.SetActive(false);
					zacznnijPrzycisk.GetComponent<Image>().color = Color.green;
					zacznnijPrzycisk.GetComponentInChildren<Text>().text = "SMASH COLD CHICKENS!";
				}
			});
		}

		// String-based StartCoroutine looks the method up by name on this component at run time.
		// Renaming WyswietlReklamaElixirPrzycisk without changing this string stops it from
		// starting, with no compile error.
		if (ZapisGry.zapisGry.poziom > 0) {
			StartCoroutine ("WyswietlReklamaElixirPrzycisk");
		}

		// All three conditions must hold. For example, poziom 30 with no ad yet this session and
		// bezReklam false shows the ad, while poziom 24, or a set bezReklam, skips it.
		if (ZapisGry.zapisGry.poziom >= 25 && !ZapisGry.zapisGry.reklamaBylaWSesji && !ZapisGry.zapisGry.bezReklam) {
			// This is a plain method call, not a coroutine, so it runs to completion before Start
			// moves on to the side buttons.
			PokazReklameNormalna ();
		}

		// Both button groups are set explicitly either way, so the saved widok2 flag fully decides
		// their visibility whatever state the scene started in.
		if (ZapisGry.zapisGry.widok2) {
			widok2Przyciski.SetActive(true);
			widok2PrzyciskiB.SetActive(true);
		} else {
			widok2Przyciski.SetActive(false);
			widok2PrzyciskiB.SetActive(false);
		}


		// Only poziom 20, 21 and 22 switch the rate button on. Nothing here switches it off, so on
		// other levels it stays as the scene left it.
		if (ZapisGry.zapisGry.poziom > 19 && ZapisGry.zapisGry.poziom < 23) {
			rateNowBtn.SetActive(true);
		}

		// Resources.Load returns null when no asset exists at that path, and the as cast then
		// leaves zastrzykJest null as well.
		zastrzykJest = Resources.Load ("zastrzykSP") as GameObject;
		// Zeroed on every scene start, so a value left in the shared save object by an earlier
		// scene does not carry into this one.
		ZapisGry.zapisGry.tenPoziomDosw = 0;

		// Audio settings are copied into these fields once. Later changes to the saved soundOn or
		// musicOn do not reach them unless they are reassigned.
		fxOn = ZapisGry.zapisGry.soundOn;
		muzaOn = ZapisGry.zapisGry.musicOn;

		// When music is off, nothing is played here; the AudioSource keeps whatever clip the scene
		// gave it.
		if (muzaOn) {
			if (ZapisGry.zapisGry.poziom > 1) {
				if (ZapisGry.zapisGry.poziom < 101) {
					// With integer arguments, Random.Range excludes its upper bound, so the index
					// runs from 0 to 5. Both piosenki and piosenkiOnline must therefore hold at
					// least six clips.
					obiektyw.GetComponent<AudioSource>().clip = piosenki [UnityEngine.Random.Range (0, 6)];
				} else {
					// Levels above 100 draw from piosenkiOnline instead, matching the endless-mode
					// branch further down.
					obiektyw.GetComponent<AudioSource>().clip = piosenkiOnline [UnityEngine.Random.Range (0, 6)];
				}
				obiektyw.GetComponent<AudioSource>().Play();
			} else {
				// poziom 1 and below always gets the fixed clip at index 4 rather than a random
				// one.
				obiektyw.GetComponent<AudioSource>().clip = piosenki[4];
				obiektyw.GetComponent<AudioSource>().Play();
			}
		}

		// These per-session counters are reset before any coroutine is started, so every kill
		// count for this scene begins at zero.
		pisklPrzyciskAniGra = false;
		chiggenzUbitychTeraz = 0;
		deadboomzUbitychTeraz = 0;
		spitterUbitychTeraz = 0;
		vomitterUbitychTeraz = 0;
		boomspitUbitychTeraz = 0;
		infectoidUbitychTeraz = 0;
		bombaUbitychTeraz = 0;
		deadmamazUbitychTeraz = 0;
		// GetComponent returns null if kura has no NavMeshAgent, which would leave agentKury null.
		agentKury = kura.GetComponent<NavMeshAgent> ();
		// iloscZastrzyk starts from the saved zastrzykiIlosc. Being an int copy, changing it does
		// not by itself change the save.
		iloscZastrzyk = ZapisGry.zapisGry.zastrzykiIlosc;
		// The two chick prefabs and kuraWrog are cached once here. A missing asset yields null at
		// this point rather than an error.
		pisklakWrog = Resources.Load ("pisklakWrog") as GameObject;
		pisklakBomba = Resources.Load ("pisklakBomba") as GameObject;
		// Matches the hint split below: 100 is the last numbered level, and anything above it
		// shows X.
		if (ZapisGry.zapisGry.poziom < 101) {
			poziomText.text = ZapisGry.zapisGry.poziom.ToString ();
		} else {
			poziomText.text = "X";
		}
		kuraWrog = Resources.Load ("kura-wrog") as GameObject;
		// These three coroutines start in this order, after the prefabs and counters are ready.
		// They are also started by name, so the strings must match the method names exactly.
		StartCoroutine("NapiszIloscJajRuty");
		StartCoroutine("UstawLinieZycia");
		StartCoroutine("LiczEggz");
		// Each level check is a separate equality test, so at most one hint branch matches. For
		// example, poziom 19 sets the Deadmama hint and shows deadmamaArt, and no other branch
		// fires.
		if (ZapisGry.zapisGry.poziom==1) {
			instrukcja.text="Once you see zombie Chiggens, tap 3 times (once every second) anywhere within the fence to send your 3 chicks and then send your Hen Mama (attack button).";
		}
		if (ZapisGry.zapisGry.poziom==2) {
			instrukcja.text="Your Hen Mama has double the strength of your chicks. Don't send her to fight too early or she will get surrounded. When she's gone, your chicks will panic!";
			// Levels 2, 3, 4, 9 and 13 also reveal an arrow object (strzalka1, 2, 3, 4 and 6).
			// None of these arrows is hidden here, so their starting state comes from the scene.
			strzalka1.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==3) {
			instrukcja.text="You can send your Hen Mama back, if you think it's too dangerous. Watch her health bar on top. Keep her alive! Your chicks will not fight without her.";
			strzalka2.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==4) {
			instrukcja.text="You can call your chicks back to Hen Mama, if you think they need to regroup. Don't let them get surrounded. Attacking from the side is usually better.";
			strzalka3.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==5) {
			instrukcja.text="New zombie! Once killed, Deadboom will blow up and hurt all chicks around him. Attacking a smaller groups of zombies first is better.";
			// Levels 5, 10, 15, 19, 25, 30 and 37 introduce an enemy type and reveal its matching
			// art object alongside the hint.
			deadboomArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==6) {
			instrukcja.text="Always play till the end even if you think you will lose anyway. Only after a finished fight you will get golden EGGZ for zombies you managed to kill.";
		}
		if (ZapisGry.zapisGry.poziom==7) {
			instrukcja.text="Try to surround a smaller group of enemies first with maximum amount of your chicks to gain advantage. Deploy chicks earlier to have more.";
		}
		if (ZapisGry.zapisGry.poziom==8) {
			instrukcja.text="You can split bigger groups of zombies by sending one egg left and then rolling the rest to the right. There are many strategies to win.";
		}
		if (ZapisGry.zapisGry.poziom==9) {
			instrukcja.text="Get ELIXIRS by watching ads (when game started while online). The ELIXIR gives 3 additional random chicks in current wave or heals your Hen Mama when her life is low (in red).";
			strzalka4.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==10) {
			instrukcja.text="New zombie! Spitterz can spit acid from far away. Use the blue view buttons to see which zombies are coming. Press middle blue buton to zoom back on Hen Mama.";
			spitterArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==11) {
			instrukcja.text="Best time to send your Hen Mama to fight is when enemies are busy fighting! Don't send her too late when enemies are blocked by your chicks.";
		}
		if (ZapisGry.zapisGry.poziom==12) {
			instrukcja.text="Once you send your Hen Mama to fight, make sure she does not get blocked so you can always send her back when her life is low.";
		}
		if (ZapisGry.zapisGry.poziom==13) {
			instrukcja.text="To attack with a bigger group you will need to roll eggs early. You can use the NEW ELIXIR button, when game is started while online unless no ads available.";
			strzalka6.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==14) {
			instrukcja.text="Deploying twins first can create quickly a big group. Using them together with your Hen Mama is a quick attack strategy.";
		}
		if (ZapisGry.zapisGry.poziom==15) {
			instrukcja.text="New enemy! Vomitter can spray venom on multiple chicks. Watch out! Not keeping your chicks together can help. Spread them left and right.";
			vomitterArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==16) {
			instrukcja.text="Not bad! You made it so far but this epidemic is far from over! Sending first more effecive chicks against Vomitterz can help.";
		}
		if (ZapisGry.zapisGry.poziom==17) {
			instrukcja.text="You can get ELIXIRS by posting on Facebook or by watching ad videos. Find it in MENU in FREE ELIXIRS (when available).";
		}
		if (ZapisGry.zapisGry.poziom==18) {
			instrukcja.text="One twin chick is a little weaker then a normal chick but two are much stronger! Try to take out most dangerous zombies first!";
		}
		if (ZapisGry.zapisGry.poziom==19) {
			instrukcja.text="Watch out! Deadmama is coming. Get her fast to stop the eggs from rolling. She will run away when attacked but comes back seconds later.";
			deadmamaArt.SetActive(true);
		}
		if (ZapisGry.zapisGry.poziom==20) {
			instrukcja.text="If you like this game, rate it! Always support games you like to support making more games you will like! It costs you nothing!";
		}
		if (ZapisGry.zapisGry.poziom==21) {
			instrukcja.text="After finishing 30 waves go to CHICKEN ARENA online. Earn ELIXIRS and iEGGZ! Ask your friends to join you online and fight for the best score!!!";
		}
		if (ZapisGry.zapisGry.poziom==22) {
			instrukcja.text="After finishing 100 waves you can play THE ENDLESS WAVE and try to beat the online record. Remember to take ELIXIRS.";
		}
		if (ZapisGry.zapisGry.poziom==23) {
			instrukcja.text="In the MENU in the SUPERMARKET you can get goodies!";
		}
		if (ZapisGry.zapisGry.poziom==24) {
			// This level-24 hint comes one level before the ad rule above, which only applies from
			// poziom 25 upward.
			instrukcja.text="From now an ads will show when playing the story. No ads in PLAY ONLINE! Any purchase in the supermarket disables ads forever.";
		}
		if (ZapisGry.zapisGry.poziom==25) {
			instrukcja.text="Boomspitz are coming! They spit grenades far ahead! Try to send your eggs close so you don't lose your chicks before reaching them.";
			boomspitArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==26) {
			instrukcja.text="Good strategy against Boomspitz is to not keep your chicks in one big group and roll your eggs close to them. Their grenades hurt themselves as well!";
		}
		if (ZapisGry.zapisGry.poziom==27) {
			instrukcja.text="If you watch and ad to get an ELIXIR, it will disable ads in current game session. Any purchase in the SUPERMARKET stops ads.";
		}
		if (ZapisGry.zapisGry.poziom==28) {
			instrukcja.text="A good strategy is sending one egg of some less powerful chick in another direction close to zombies to stop them attacking your best chicks.";
		}
		if (ZapisGry.zapisGry.poziom==29) {
			instrukcja.text="After finishing 30 waves, you get to PLAY ONLINE. There are no ads when playing online and you get to play against real people!";
		}
		if (ZapisGry.zapisGry.poziom==30) {
			instrukcja.text="Infectoids!!! They will turn your chicks into Chiggenz when killed! Better take them out without getting too close.";
			infectoidArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==31) {
			instrukcja.text="Infectoids can be best attacked with remote units keeping your distance. You can also PLAY ONLINE now and earn ELIXIRS and iEGGZ.";
		}
		if (ZapisGry.zapisGry.poziom==32) {
			instrukcja.text="In the CHICKEN ARENA you can fight other real people online. Collect iEGGZ and compare your score with others on leaderboard. Get promoted!";
		}
		if (ZapisGry.zapisGry.poziom==33) {
			instrukcja.text="Another way to compare your score with others is playing The Endless Wave after 100 waves are finished.";
		}
		if (ZapisGry.zapisGry.poziom==34) {
			instrukcja.text="You can PLAY ONLINE against random opponents or create a private game for a friend.";
		}
		if (ZapisGry.zapisGry.poziom==35) {
			instrukcja.text="During a started online fight, if there is no fighting for 1 minute, it will be stopped with no winners. You will see a 10 seconds countdown.";
		}
		if (ZapisGry.zapisGry.poziom==36) {
			instrukcja.text="Deadmamaz will always run out of eggs at one point. Deadmamaz can lay maximum of 25 eggs. They often carry less.";
		}
		if (ZapisGry.zapisGry.poziom==37) {
			instrukcja.text="Bomba! They explode when you get too close. One bang can erase your chicks and your Hen Mama, if they're in Bomba's boom radius. Take them out with one hit from far away.";
			bombaArt.SetActive (true);
		}
		if (ZapisGry.zapisGry.poziom==38) {
			instrukcja.text="Using first chicks with remote attack and keeping your distance from zombies is one of many ways to last longer and win.";
		}
		if (ZapisGry.zapisGry.poziom==39) {
			instrukcja.text="Keep your very effective remote attack units protected with less powerful ones in front of them. It can help a lot!";
		}
		if (ZapisGry.zapisGry.poziom==40) {
			instrukcja.text="It's good to always keep a few less powerful chicks in case you need to send them to stop Bombaz! Call your chicks back while the egg is rolling.";
		}
		if (ZapisGry.zapisGry.poziom==41) {
			instrukcja.text="For best performance, PLAY ONLINE in CHICKEN ARENA when on Wifi. Ask your friends to join!";
		}
		if (ZapisGry.zapisGry.poziom==42) {
			instrukcja.text="When your Hen Mama is killed, your chicks will panic and stop fighting. However chicks which were still rolling in eggs will fight!";
		}
		if (ZapisGry.zapisGry.poziom==43) {
			instrukcja.text="Chicks still rolling in eggs while your Hen Mama was killed, did not see it, do not panic and fight.";
		}
		if (ZapisGry.zapisGry.poziom==44) {
			instrukcja.text="Do you know the real story of the headless chicken which lived for 18 months? Google it: Mike the Headless Chicken.";
		}
		if (ZapisGry.zapisGry.poziom==45) {
			instrukcja.text="Zombies are slow so remember that you can always backup and regroup and try a different strategy.";
		}
		if (ZapisGry.zapisGry.poziom==46) {
			instrukcja.text="Deadmama is fast so think twice before you attack her. If not attacked she will just roll the eggs.";
		}
		if (ZapisGry.zapisGry.poziom==47) {
			instrukcja.text="In some cases it's good to leave Deadmama in peace but sometimes it's better to kill her quickly.";
		}
		if (ZapisGry.zapisGry.poziom==48) {
			instrukcja.text="If you enjoy this game, please remember to rate it, if you did not yet. Your feedback counts a lot!";
		}
		if (ZapisGry.zapisGry.poziom==49) {
			instrukcja.text="Positive game rating can help to make another game you will also like. You can only influence it, if you act.";
		}
		if (ZapisGry.zapisGry.poziom==50) {
			instrukcja.text="Keeping your distance is good but sometimes a quick attack with strong close attack units can work. Your Hen Mama can also be good for this.";
		}
		if (ZapisGry.zapisGry.poziom==51) {
			instrukcja.text="Sometimes it's good to stay and fight Deadmama's eggs, before there are too many.";
		}
		if (ZapisGry.zapisGry.poziom==52) {
			instrukcja.text="Using ELIXIRS can help a lot but, if you want to compete with other players in the ENDLESS WAVE or in CHICKEN ARENA, do not overuse ELIXIRS.";
		}
		if (ZapisGry.zapisGry.poziom==53) {
			instrukcja.text="Playing without ELIXIRS can improve your skills a lot but you might still need them to finish some harder waves.";
		}
		if (ZapisGry.zapisGry.poziom==54) {
			instrukcja.text="Remember, you need to login at least once to Google Play, to receive achievements, enter top score boards and compete with others online.";
		}
		if (ZapisGry.zapisGry.poziom==55) {
			instrukcja.text="You can enable additional side buttons in MENU in OPTIONS for faster gameplay.";
		}
		if (ZapisGry.zapisGry.poziom==56) {
			instrukcja.text="There is an ENCYCLOPEDIA with list of zombies and your chicks in MENU in OPTIONS. It's unlocked once you have all 8 chick mutations.";
		}
		if (ZapisGry.zapisGry.poziom==57) {
			instrukcja.text="You can achieve ranks when playing online in the CHICKEN ARENA. First is CHICKEN PRIVATE with just 1000 iEggz collected.";
		}
		if (ZapisGry.zapisGry.poziom==58) {
			instrukcja.text="When you play while online and logged in to Google Play, your game is saved in the cloud automatically. Continue to play on another device or reinstall the game later.";
		}
		if (ZapisGry.zapisGry.poziom==59) {
			instrukcja.text="You can retrieve your game save in MENU in OPTIONS (on a new device or after reinstalling). Do it first thing before doing anything else or it will be overwritten.";
		}
		if (ZapisGry.zapisGry.poziom==60) {
			instrukcja.text="Remember, you can PLAY ONLINE in the Chicken Arena to earn ELIXIRS. It's more fun than watching ads.";
		}
		if (ZapisGry.zapisGry.poziom==61) {
			instrukcja.text="In the Chicken Arena you can put your country's flag on your chicken. Try to beat your friends or some random hen masters.";
		}
		if (ZapisGry.zapisGry.poziom==62) {
			instrukcja.text="The leader board in the CHICKEN ARENA shows on the top players who earned most iEggz playing online.";
		}
		if (ZapisGry.zapisGry.poziom==63) {
			instrukcja.text="The leader board in The Endless Wave shows people who managed to earn most Eggz in this wave. Finish 100 waves first.";
		}
		if (ZapisGry.zapisGry.poziom==64) {
			instrukcja.text="Remember! Boomspiz, grenade spitting zombies also will hurt themselves, if you roll your eggs close.";
		}
		if (ZapisGry.zapisGry.poziom==65) {
			instrukcja.text="It's always good to keep your remote attack chicks in the back while sending weaker ones to front.";
		}
		if (ZapisGry.zapisGry.poziom==66) {
			instrukcja.text="You might have your favourite chicks and strategy by now but still try something else from time to time.";
		}
		if (ZapisGry.zapisGry.poziom==67) {
			instrukcja.text="Once finished 100 waves, ask your friends to join you competing for the top score in The Endless Wave.";
		}
		if (ZapisGry.zapisGry.poziom==68) {
			instrukcja.text="The leader board in The Endless Wave shows people with best score, most EGGZ earned in one Endless Wave.";
		}
		if (ZapisGry.zapisGry.poziom==69) {
			instrukcja.text="The leader board in The Chicken Arena online will show people who gathered most iEGGZ playing online.";
		}
		if (ZapisGry.zapisGry.poziom==70) {
			instrukcja.text="The leader board in The Chicken Arena online is more like a list with most experienced online chicken warriors.";
		}
		if (ZapisGry.zapisGry.poziom==71) {
			instrukcja.text="It's the leader board in The Endless Wave, where you really need to be good at strategy to hit the top.";
		}
		if (ZapisGry.zapisGry.poziom==72) {
			instrukcja.text="The leader board in The Chicken Arena can be beaten easier by just playing a lot online or harder by winning a lot.";
		}
		if (ZapisGry.zapisGry.poziom==73) {
			instrukcja.text="You getting closer to The Endless Wave. Try to use more strategy and less ELIXIRS, if you want to be beat the leader board.";
		}
		if (ZapisGry.zapisGry.poziom==74) {
			instrukcja.text="It's good to always have ELIXIRS as a backup but try to win without them to improve your strategy.";
		}
		if (ZapisGry.zapisGry.poziom==75) {
			instrukcja.text="Once you play The Endless Wave you should however always use all 6 ELIXIRS because the others will use them too.";
		}
		if (ZapisGry.zapisGry.poziom==76) {
			instrukcja.text="Also playing online in The Chicken Arena it is good to carry 6 ELIXIRS with you. You can earn 6 with one online game.";
		}
		if (ZapisGry.zapisGry.poziom==77) {
			instrukcja.text="Remember about the additional buttons you can switch on in MENU in OPTIONS. You may prefer them for faster gameplay.";
		}
		if (ZapisGry.zapisGry.poziom==78) {
			instrukcja.text="Remember, to play logged in to Google Play especially when playing The Endless Wave to compare your score online. Leader board pops up at the end.";
		}
		if (ZapisGry.zapisGry.poziom==79) {
			instrukcja.text="To make sure you are logged in to Google Play just tap LEADERBOARDS when in MENU. You're in when you see them.";
		}
		if (ZapisGry.zapisGry.poziom==80) {
			instrukcja.text="When logged in to Google Play and online, your game will always save to the cloud automatically. You can continue to play on other devices.";
		}
		if (ZapisGry.zapisGry.poziom==81) {
			instrukcja.text="When on a new device or when reinstalled the game, always first load from the cloud or you will lose your game save when playing. It's in MENU in OPTIONS.";
		}
		if (ZapisGry.zapisGry.poziom==82) {
			instrukcja.text="Do not forget! Your fire spitting chicks and grenade spitting chicks will also hurt your own chicks. Don't attack your group too much.";
		}
		if (ZapisGry.zapisGry.poziom==83) {
			instrukcja.text="Remember! Grenade spitting Boomspit zombies also hurt their own. Roll your weak chicks close to them. Let Boomspitz do your job!";
		}
		if (ZapisGry.zapisGry.poziom==84) {
			instrukcja.text="Even if you know you will lose, you need to finish to collect the Eggz (unless you already have 6 of each of 8 chick types).";
		}
		if (ZapisGry.zapisGry.poziom==85) {
			instrukcja.text="Remember basic strategies! Splitting a big group of zombies in two by rolling one or two eggs the other direction.";
		}
		if (ZapisGry.zapisGry.poziom==86) {
			instrukcja.text="Remember basic strategies! Attacking smaller group first with many chicks. Using your Hen Mama and keeping her safe.";
		}
		if (ZapisGry.zapisGry.poziom==87) {
			instrukcja.text="Remember basic strategies! Using the remote attack units while backing up. Especially good against Bombaz and Infectoidz.";
		}
		if (ZapisGry.zapisGry.poziom==88) {
			instrukcja.text="Remember basic strategies! Rolling your weaker eggs in the middle of the enemies group to let their Boomspitz bomb their own.";
		}
		if (ZapisGry.zapisGry.poziom==89) {
			instrukcja.text="Remember basic strategies! Keeping your chicks spread and not in one big group to keep safe from Vomitterz and Boomspitz.";
		}
		if (ZapisGry.zapisGry.poziom==90) {
			instrukcja.text="Better don't attack Deadmama with Bomba eggs. Keep your distance from her. She can erase you very qucikly when too close!";
		}
		if (ZapisGry.zapisGry.poziom==91) {
			instrukcja.text="If you attack Deadmama with Bomba eggs, you need to have a big attack group to smash all eggs before the Bomba chicks pop out.";
		}
		if (ZapisGry.zapisGry.poziom==92) {
			instrukcja.text="Using your spitting chicks and not grenade spitters, will work better against Bombaz, if you do not want to make Deadmama angry.";
		}
		if (ZapisGry.zapisGry.poziom==93) {
			instrukcja.text="You can try to roll your weaker eggs to stop Bombas until Deadmama runs out of eggs. She will at one point. Maximum is 25.";
		}
		if (ZapisGry.zapisGry.poziom==94) {
			instrukcja.text="To set who can see your score in leader boards, open LEADERBOARDS in MENU, tap the dots top right and tap SHARING.";
		}
		if (ZapisGry.zapisGry.poziom==95) {
			instrukcja.text="To let everyone see your scores on leader boards, you need to set it to PUBLIC in SHARING. Otherwise you can set to friends in Google+ circles.";
		}
		if (ZapisGry.zapisGry.poziom==96) {
			instrukcja.text="To see who is in your friends circles or add friends, go to Google+ app on your device. It's a free app.";
		}
		if (ZapisGry.zapisGry.poziom==97) {
			instrukcja.text="You getting very close to The Endless Wave. It is the biggest challenge in this game. It takes time so make sure you have it.";
		}
		if (ZapisGry.zapisGry.poziom==98) {
			instrukcja.text="The Endless Wave is long so remember about the grey pause button. You can have a brake when you need it.";
		}
		if (ZapisGry.zapisGry.poziom==99) {
			instrukcja.text="Playng online can also help you improve and see how good are other players and what strategies do they use.";
		}
		if (ZapisGry.zapisGry.poziom==100) {
			instrukcja.text="Deadmamaz went mad. There are two in this level and they lay random eggs! Too crazy? Get ELIXIRS playing online or watching ad videos.";
		}
		// Every level above 100 shares this branch. Besides the hint, it shows the stored best
		// score and activates dymNieskonczony.
		if (ZapisGry.zapisGry.poziom>100) {
			instrukcja.text="THE ENDLESS WAVE! Beat your best score and compare with others online. You will last longer with ELIXIRS. It will take long so remember about the grey pause button.";
			// punktyWNieskonczonym is converted with ToString and prefixed, so a stored 1250
			// appears as BEST: 1250.
			bestScoreEndless.text = "BEST: " + ZapisGry.zapisGry.punktyWNieskonczonym.ToString();
			dymNieskonczony.SetActive(true);
		}
		// Started last, after every setup step above, so this coroutine finds the counters,
		// prefabs and UI already in place.
		StartCoroutine("PoczatekKoniecSleepRutyna");
	}

	/// <summary>
	/// Polled every frame. It does nothing until zacznijGre becomes true while koniec is still
	/// false.
	/// </summary>
	void Update()  {
		if (!liczeKury && zacznijGre && !koniec) {
			// Started by name, like the coroutines in Start, so the string must match the method
			// name exactly.
			StartCoroutine("LiczKuryRutyna");
			// Set right after starting, so the next frame's check fails and a second
			// LiczKuryRutyna is not stacked on the first. As long as the flag stays true, no
			// further copy starts.
			liczeKury = true;
		}
	}
}
