/*
 * Runs the end-of-game scene. It loads the encrypted space and planet saves, dresses the scenery
 * and ship from them, and plays a takeoff, a hyperspace jump and an arrival at Earth. It then
 * scores the run and resets the save for a new game. Start reads both files and launches SStart.
 * SStart, Second and Third are chained through Blackout, which fades an overlay in, swaps scenery
 * by the stage counter n, fades out and starts the next stage. Third calls GameEnd, which scores,
 * updates the high score, deletes the space save, rewinds the planet data and writes it back
 * through SaveXML.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System;
using UnityEngine.SceneManagement;
using System.Text;
using System.Xml.Serialization;

public class GameOver : MonoBehaviour {

	public SpaceXML spacexml;
	public PlanetXML planetxml;
	public SpriteRenderer[] engines;
	public SpriteRenderer[] boxes;
	public SpriteRenderer[] tanks;
	public SpriteRenderer ground, mountains, clouds, clouds2, sky, hyper;
	public SpriteRenderer stars, nebula, earth;
	public AudioSource astart, aengine, aservo, click, ahyper;
	public Transform ship, engine1, engine2, engine3, engine4;
	public ParticleSystem e1fire, e2fire, e3fire, e4fire, sand1, sand2;
	public ParticleSystem hypereffect;
	public Canvas gameovercanvas;
	public Text scoretext, hscoretext, titletext, mmtext, sharetext, ifotext, statustext;
	public Material tempMaterial;
	public string ScreenshotName = "screenshot.png";
	/// <summary>
	/// n is the Blackout stage: 1 after takeoff, 2 after the jump. tempscore keeps the last
	/// computed score for DoShare.
	/// </summary>
	private int groundid, mountainsid, cloudsid, skyid, i, tempscore, n;
	public bool rus, home = true; // home false: a death on a planet, without the bonus and achievement for getting home
	/// <summary>
	/// Yield instructions are built once and reused by every wait in the coroutines.
	/// </summary>
	private WaitForSeconds wait1 = new WaitForSeconds(1f);
	private WaitForSeconds wait2 = new WaitForSeconds(2f);
	private WaitForSeconds wait25 = new WaitForSeconds(2.5f);
	private WaitForEndOfFrame waitframe = new WaitForEndOfFrame();

	// Use this for initialization
	void Start () {
		// Keeps the display awake through the cutscene, which needs no input.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Any value other than "RU", including a missing key, selects English.
		if (PlayerPrefs.GetString ("Lang") == "RU") {
			rus = true;
		} else {
			rus = false;
		}

		// Logs this screen through the analytics component on the music object, found by its name.
		GameObject.Find ("Music(Clone)").GetComponent<GoogleAnalyticsV4> ().LogScreen ("GameOver");

		// Загрузка XML спутника
		XmlSerializer spaceserializer = new XmlSerializer (typeof(SpaceXML));
		// The key string's ASCII bytes serve as both DES key and IV. They must match those used
		// when Space.rs was written, or the XML read fails.
		string keySpace = "CHANGEME";
		DESCryptoServiceProvider keySpaceservice = new DESCryptoServiceProvider ();
		keySpaceservice.Key = Encoding.ASCII.GetBytes (keySpace);
		keySpaceservice.IV = Encoding.ASCII.GetBytes (keySpace);
		ICryptoTransform keySpacetransform = keySpaceservice.CreateDecryptor ();

		// Android reads from persistentDataPath, other platforms from the data folder. GameEnd and
		// SaveXML use the same split.
		if (Application.platform != RuntimePlatform.Android) {
			using (FileStream streamSpace = new FileStream (Application.dataPath + "/Space.rs", FileMode.Open, FileAccess.Read))
			using (CryptoStream cryptoStreamSpace = new CryptoStream (streamSpace, keySpacetransform, CryptoStreamMode.Read))
				spacexml = spaceserializer.Deserialize (cryptoStreamSpace) as SpaceXML;
		} else {
			using (FileStream streamSpace = new FileStream (Application.persistentDataPath + "/Space.rs", FileMode.Open, FileAccess.Read))
			using (CryptoStream cryptoStreamSpace = new CryptoStream (streamSpace, keySpacetransform, CryptoStreamMode.Read))
				spacexml = spaceserializer.Deserialize (cryptoStreamSpace) as SpaceXML;
		}

		//Graph on screen

		groundid = spacexml.ground [spacexml.currentplanet] + 1;
		// Stored indices start at 0 while resource names start at 1: ground index 0 loads
		// OnPlanet/ground1.
		ground.sprite = Resources.Load<Sprite> ("OnPlanet/ground" + groundid);
		// Ground and mountains take the current planet's RGB tint; clouds and sky keep their own
		// colours.
		ground.color = new Color (spacexml.pcolorsR [spacexml.currentplanet], spacexml.pcolorsG [spacexml.currentplanet], spacexml.pcolorsB [spacexml.currentplanet], 1f);

		mountainsid = spacexml.mountains [spacexml.currentplanet] + 1;
		mountains.sprite = Resources.Load<Sprite> ("OnPlanet/mountains" + mountainsid);
		mountains.color = new Color (spacexml.pcolorsR [spacexml.currentplanet], spacexml.pcolorsG [spacexml.currentplanet], spacexml.pcolorsB [spacexml.currentplanet], 1f);

		cloudsid = spacexml.clouds [spacexml.currentplanet] + 1;
		clouds.sprite = Resources.Load<Sprite> ("OnPlanet/clouds" + cloudsid);
		// Both cloud layers show the same sprite.
		clouds2.sprite = Resources.Load<Sprite> ("OnPlanet/clouds" + cloudsid);

		skyid = spacexml.sky [spacexml.currentplanet] + 1;
		sky.sprite = Resources.Load<Sprite> ("OnPlanet/sky" + skyid);

		// Загрузка XML планеты
		XmlSerializer serializer = new XmlSerializer (typeof(PlanetXML));
		// The same key protects Planet.rs, which SaveXML later writes back with it.
		string key = "CHANGEME";
		DESCryptoServiceProvider service = new DESCryptoServiceProvider ();
		service.Key = Encoding.ASCII.GetBytes (key);
		service.IV = Encoding.ASCII.GetBytes (key);
		ICryptoTransform transform = service.CreateDecryptor ();

		if (Application.platform != RuntimePlatform.Android) {
			using (FileStream stream = new FileStream (Application.dataPath + "/Planet.rs", FileMode.Open, FileAccess.Read))
			using (CryptoStream cryptoStream = new CryptoStream (stream, transform, CryptoStreamMode.Read))
				planetxml = serializer.Deserialize (cryptoStream) as PlanetXML;
		} else {
			using (FileStream stream = new FileStream (Application.persistentDataPath + "/Planet.rs", FileMode.Open, FileAccess.Read))
			using (CryptoStream cryptoStream = new CryptoStream (stream, transform, CryptoStreamMode.Read))
				planetxml = serializer.Deserialize (cryptoStream) as PlanetXML;
		}

		// Build your ship!
		if (planetxml.shiphyper > 0) {
			// The hyperdrive sprite appears for any positive shiphyper.
			hyper.enabled = true;
		}
		// Enables one engine sprite per installed engine, so engines needs at least shipengine
		// entries. Cargo boxes work the same way.
		for (i = 0; i < planetxml.shipengine; i++) {
			engines [i].enabled = true;
		}
		for (i = 0; i < planetxml.shipcargo; i++) {
			boxes [i].enabled = true;
		}
		for (i = 0; i < planetxml.shiptank; i++) {
			// At most two tank sprites are shown, whatever shiptank holds.
			if (i < 2) {
				tanks [i].enabled = true;
			}
		}

		// English labels are written only when rus is false; otherwise the texts are left as they
		// are.
		if (rus == false) {
			
			sharetext.text = "SHARE";
			mmtext.text = "MAIN MENU";

			ifotext.text = "You can compare your results with results of other players in the main menu";

			statustext.text = "You successfully got to the Earth!";

			titletext.text = "GAME OVER";
			hscoretext.text = "NEW HIGHSCORE";

		}

		StartCoroutine (SStart ());
	}

	/// <summary>
	/// First stage: wait a second, play the start sound to its end, tilt the engines, fire them and
	/// lift the ship off before fading to space.
	/// </summary>
	IEnumerator SStart() {
		yield return wait1;

		astart.Play ();

		// Polled once per frame until the start sound finishes.
		while (astart.isPlaying) {
			yield return null;
		}

		aservo.Play ();

		// Tilts all four engines 45 degrees per second until the total turn reaches 80. At 60 fps
		// a step is 0.75 degrees, so this takes about 107 frames.
		float currentAngle = 0;
		while (true) {
			float step = 45f * Time.deltaTime;
			// The last step is clipped so the sum lands on 80. Engines 1 and 4 instead get a
			// random amount up to 10 degrees below that step, leaving them slightly uneven.
			if (currentAngle + step > 80f) {
				step = 80f - currentAngle;

				engine1.Rotate (Vector3.forward, UnityEngine.Random.Range (step - 10f, step));
				engine2.Rotate (Vector3.forward, step);
				engine3.Rotate (Vector3.forward, step);
				engine4.Rotate (Vector3.forward, UnityEngine.Random.Range (step - 10f, step));

				break;
			}
			currentAngle += step;

			engine1.Rotate (Vector3.forward, step);
			engine2.Rotate (Vector3.forward, step);
			engine3.Rotate (Vector3.forward, step);
			engine4.Rotate (Vector3.forward, step);

			yield return null;
		}

		aengine.Play ();

		// sand1 shows only with three or more engines, sand2 always. Then one flame per installed
		// engine, engine 1's always.
		if (planetxml.shipengine > 2) {
			sand1.Play ();
		}
		sand2.Play ();

		e1fire.Play ();

		if (planetxml.shipengine > 1) {
			e2fire.Play ();
		}
		if (planetxml.shipengine > 2) {
			e3fire.Play ();
		}
		if (planetxml.shipengine > 3) {
			e4fire.Play ();
		}

		yield return wait1;

		// Moves toward (9, 9) by 0.6 × timeScale / (9 − y) per frame, which grows as the ship
		// rises: about 0.07 at y = 0.6, 0.6 at y = 8. MoveTowards stops at the target, so the loop
		// ends once y reaches 9.
		while (ship.position.y < 9f) {
			ship.position = Vector3.MoveTowards (ship.position, new Vector3 (9f, 9f, ship.position.z), 0.3f / (ship.position.y - 9f) * -1f * Time.timeScale * 2f);
			ship.Rotate (Vector3.back, 2f * Time.deltaTime);
			yield return null;
		}

		aengine.Stop ();
		sand2.gameObject.SetActive (false);
		sand1.gameObject.SetActive (false);
		// Stage 1 tells Blackout to swap the ground scenery for space while the screen is dark.
		n = 1;
		StartCoroutine (Blackout (false));
	}

	/// <summary>
	/// Second stage, started by Blackout: places the ship level off-screen left, flies it to x = 0,
	/// plays the hyperspace effect, waits 2.5 s, then races it off to the right.
	/// </summary>
	IEnumerator Second() {
		ship.position = new Vector3 (-18f, 0.6f, ship.position.z);
		ship.rotation = Quaternion.Euler (0f, 0f, 0f);

		// Resets the engines to zero world rotation, undoing the tilt from SStart.
		engine1.rotation = Quaternion.Euler (0f, 0f, 0f);
		engine2.rotation = Quaternion.Euler (0f, 0f, 0f);
		engine3.rotation = Quaternion.Euler (0f, 0f, 0f);
		engine4.rotation = Quaternion.Euler (0f, 0f, 0f);

		aengine.Play ();

		while (ship.position.x < 0f) {
			// A step of 0.2 × timeScale per frame: at timeScale 1 the 18 units take 90 frames.
			ship.position = Vector3.MoveTowards (ship.position, new Vector3 (0f, 0.6f, ship.position.z), 0.1f * Time.timeScale * 2f);
			yield return null;
		}

		hypereffect.Play ();
		ahyper.Play ();

		yield return wait25;

		while (ship.position.x < 20f) {
			// 4 units per frame at timeScale 1, so the 20 units pass in 5 frames.
			ship.position = Vector3.MoveTowards (ship.position, new Vector3 (20f, 0.6f, ship.position.z), 2f * Time.timeScale * 2f);
			yield return null;
		}

		aengine.Stop ();

		// Blackout raised n to 2 right after this coroutine first yielded, so this fade shows
		// Earth.
		StartCoroutine (Blackout (false));
		yield return null;
	}

	/// <summary>
	/// Scores the run from the loaded data, shows the result, then deletes the space save and
	/// rewinds the planet data to new-game values before saving.
	/// </summary>
	public void GameEnd() {

		tempscore = 0;

		// Each finished building of these five kinds adds 500.
		tempscore += planetxml.roboblocks * 500; 
		tempscore += planetxml.ponicas * 500; 
		tempscore += planetxml.solars * 500; 
		tempscore += planetxml.o2st * 500; 
		tempscore += planetxml.sstation * 500; 

		// Counts how many of the first six percents entries are at or above 100.
		int completed = 0;
		for (int k = 0; k < 6; k++) {
			if (spacexml.percents [k] >= 100f) {
				completed++;
			}
		}

		// The homecoming bonus needs all four conditions; & on bools evaluates every operand. The
		// day bonus shrinks with time: on day 10 it adds 5000000 / 10 = 500000.
		if (home & (completed == 6) & planetxml.shipcomplete & (planetxml.shipmetal >= planetxml.shiptotalmetal)) {
			tempscore += 50000; 
			tempscore += Mathf.RoundToInt (5000000 / planetxml.day); 
		}

		tempscore += planetxml.shipmetal; 

		// Upgrade levels add 100 each: three slots each of robots, drones and ponicas, then five
		// solars.
		for (int j = 0; j < 3; j++) {
			tempscore += planetxml.rlvl [j] * 100; 
			tempscore += planetxml.dlvl [j] * 100; 
			tempscore += planetxml.ponicalvl [j] * 100; 
		}

		for (int j = 0; j < 5; j++) {
			tempscore += planetxml.solarlvl [j] * 100; 
		}

		tempscore += planetxml.o2stlvl * 100; 
		tempscore += planetxml.sstationlvl * 100; 

		// Leftover resources are weighted. The reset values below (1000 metal, 40 organic, 40 O2,
		// 200 fuel, 500 energy) would add 1000 + 28 + 20 + 100 + 100 = 1248.
		tempscore += Mathf.RoundToInt (planetxml.metal); 
		tempscore += Mathf.RoundToInt (planetxml.organic * 0.7f); 
		tempscore += Mathf.RoundToInt (planetxml.o2 * 0.5f); 
		tempscore += Mathf.RoundToInt (planetxml.fuel * 0.5f); 
		tempscore += Mathf.RoundToInt (planetxml.energy * 0.2f); 

		if (rus) {
			scoretext.text = "ИТОГОВЫЙ СЧЕТ: " + tempscore;
		} else {
			scoretext.text = "TOTAL SCORE: " + tempscore;
		}

		// Strictly greater: a score equal to the stored high score is not a record.
		if (tempscore > planetxml.highscore) {
			planetxml.highscore = tempscore;
			planetxml.newrecord = true;
			hscoretext.enabled = true;
		} else {
			hscoretext.enabled = false;
		}

		gameovercanvas.enabled = true;

		//Ачивка
		if (home & !planetxml.ach1complete) {
			// This flag, highscore and newrecord are not touched by the reset below, so they
			// survive into the saved file.
			planetxml.ach1complete = true;
		}

		//Удаление файлов за ненадобностью
		if (Application.platform != RuntimePlatform.Android) {
			// Only the space save is deleted; Planet.rs is rewritten at the end.
			System.IO.File.Delete (Application.dataPath + "/Space.rs");
		} else {
			System.IO.File.Delete (Application.persistentDataPath + "/Space.rs");
		}

		//Сброс планеты
		planetxml.roboblocks = 0;
		// The reset must come after scoring, since it zeroes the fields the score was read from.
		planetxml.robots = 0;
		planetxml.drones = 0;
		for (int i = 0; i < 3; i++) {
			planetxml.rbbcomplete [i] = false;
			planetxml.rbbpercent [i] = 0;
			planetxml.rstate [i] = "none";
			planetxml.dstate [i] = "none";
			planetxml.rlvl [i] = 0;
			planetxml.dlvl [i] = 0;
			planetxml.rcharge [i] = 0;
			planetxml.dcharge [i] = 0;

			planetxml.addfuel [i] = 0f;
			planetxml.addmetal [i] = 0f;
			planetxml.addorganic [i] = 0f;

			planetxml.ponicacomplete [i] = false;
			planetxml.ponicapercent [i] = 0;
			planetxml.ponicalvl [i] = 0;
			planetxml.ponicalife [i] = 0;
			planetxml.woenergy [i] = 0;
		}
		planetxml.solars = 0;
		// A new game starts with one finished ponica in slot 0 at level 1.
		planetxml.ponicas = 1;
		planetxml.ponicacomplete [0] = true;
		planetxml.ponicapercent [0] = 100;
		planetxml.ponicalvl [0] = 1;
		planetxml.ponicalife [0] = 0;
		planetxml.o2st = 0;
		planetxml.o2stcomplete = false;
		planetxml.o2stlvl = 0;
		planetxml.o2stpercent = 0;
		planetxml.sstation = 0;
		planetxml.sstationcomplete = false;
		planetxml.sstationlvl = 0;
		planetxml.sstationpercent = 0;

		for (int i = 0; i < 5; i++) {
			planetxml.solarcomplete [i] = false;
			planetxml.solarpercent [i] = 0;
			planetxml.solarlvl [i] = 0;
		}

		//Metall
		planetxml.metal = 1000f;

		//Organic
		planetxml.organic = 40f;

		//Fuel
		planetxml.fuel = 200f;

		//Energy
		planetxml.energy = 500f;

		//Percent
		planetxml.percent = 0f;

		//Kislorod
		planetxml.o2 = 40f;

		//Balon
		planetxml.o2balloon = 100f;

		//Krisis
		planetxml.crazy = 0f;

		//Sleep
		planetxml.sleep = 0f;

		//Golod
		planetxml.golod = 0f;

		//Days
		planetxml.day = 1;

		//Hours
		planetxml.hour = 0;

		//None-eat
		planetxml.noneat = 0;

		//None-sleep
		planetxml.nonsleep = 0;

		//Корабль дефолтный
		planetxml.shipcargo = 0;
		// The ship goes back to an empty hull with no metal target.
		planetxml.shipengine = 0;
		planetxml.shiphyper = 0;
		planetxml.shiptank = 0;
		planetxml.shipmetal = 0;
		planetxml.shiptotalmetal = 0;
		planetxml.shipcomplete = false;

		//Score
		planetxml.score = 0;

		//Обучения
		planetxml.learn1 = 1f;
		// All three learn values are set back to 1.
		planetxml.learn2 = 1f;
		planetxml.learn3 = 1f;

		// Flags the next session as a new game.
		PlayerPrefs.SetInt ("NewGame", 1);

		// Writes the rewound data, plus the kept high score and achievement, to Planet.rs.
		SaveXML ();
	}

	/// <summary>
	/// Final stage, started after Earth fades in: holds the view two seconds, then shows the score
	/// screen.
	/// </summary>
	IEnumerator Third() {
		yield return wait2;

		GameEnd ();
	}

	/// <summary>
	/// Fades tempMaterial's alpha 0.02 per frame, about 50 frames for a full fade, starting from
	/// its current alpha.
	/// </summary>
	IEnumerator Blackout(bool inverse) {
		Color tempColor = tempMaterial.GetColor ("_Color");
		if (inverse == false) {
			while (tempColor.a < 1f) {
				yield return waitframe;
				tempColor.a += 0.02f;
				tempMaterial.SetColor ("_Color", tempColor);
			}

			// With the screen dark, stage 1 hides the planet layers and shows space. Stage 2
			// destroys the ship and shows Earth.
			switch (n) {
			case 1:
				mountains.enabled = false;
				ground.enabled = false;
				sky.enabled = false;
				nebula.enabled = true;
				stars.enabled = true;
				break;
			case 2:
				Destroy (ship.gameObject);
				nebula.enabled = false;
				stars.enabled = false;
				earth.enabled = true;
				break;
			}
			StartCoroutine (Blackout (true));
		
		} else if (inverse == true) {
			
			while (tempColor.a > 0f) {
				yield return waitframe;
				tempColor.a -= 0.02f;
				tempMaterial.SetColor ("_Color", tempColor);
			}

			// Once clear, stage 1 starts Second and stage 2 starts Third. n++ runs after Second
			// first yields, so Second's own fade already sees stage 2.
			switch (n) {
			case 1:
				StartCoroutine (Second ());
				break;
			case 2:
				StartCoroutine (Third ());
				break;
			}
			n++;
		}
	}

	/// <summary>
	/// Restores timeScale to 1 before loading scene index 3, with the Scene pref set to 0.
	/// </summary>
	public void ToMainMenu() {
		click.Play ();

		PlayerPrefs.SetInt ("Scene", 0);
		Time.timeScale = 1.0f;
		SceneManager.LoadScene (3);
	}

	/// <summary>
	/// Shares tempscore, which stays 0 until GameEnd has run.
	/// </summary>
	public void DoShare() {
		
		if (rus) {
			ShareScreenshotWithText("Мой счет в игре Random Space: " + tempscore.ToString() + ". Присоединяйтесь: https://play.google.com/store/apps/details?id=com.example.randomspace");
		} else {
			ShareScreenshotWithText("My score in Random Space: " + tempscore.ToString() + ". Join me: https://play.google.com/store/apps/details?id=com.example.randomspace");
		}
	}

	/// <summary>
	/// The capture gets a bare file name while Share gets persistentDataPath plus that name, so
	/// both must name the same file.
	/// </summary>
	public void ShareScreenshotWithText(string text) {
		string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
		Application.CaptureScreenshot(ScreenshotName);
		Share(text, screenShotPath, string.Empty, string.Empty);
	}

	public void Share(string shareText, string imagePath, string url, string subject = "") {
		var intentClass = new AndroidJavaClass("android.content.Intent");
		var intentObject = new AndroidJavaObject("android.content.Intent");

		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		var uriClass = new AndroidJavaClass("android.net.Uri");
		var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "image/png");

		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

		// get current activity
		var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		// start the activity by showing the share-view, title for the share view will not be used if user has selected app that can handle the share
		var chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, subject);
		currentActivity.Call("startActivity", chooser);
	}

	/// <summary>
	/// Mirror of the load in Start: serializes planetxml through a DES encryptor with the same key
	/// and IV. FileMode.Create replaces any previous Planet.rs.
	/// </summary>
	public void SaveXML() {
		
		XmlSerializer serializer = new XmlSerializer (typeof(PlanetXML));
		string key = "CHANGEME";
		DESCryptoServiceProvider service = new DESCryptoServiceProvider ();
		service.Key = Encoding.ASCII.GetBytes (key);
		service.IV = Encoding.ASCII.GetBytes (key);
		ICryptoTransform transform = service.CreateEncryptor ();

		if (Application.platform != RuntimePlatform.Android) {
			using (FileStream stream = new FileStream (Application.dataPath + "/Planet.rs", FileMode.Create, FileAccess.Write))
			using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Write))
				serializer.Serialize (cryptoStream, planetxml);
		} else {
			using (FileStream stream = new FileStream (Application.persistentDataPath + "/Planet.rs", FileMode.Create, FileAccess.Write))
			using (CryptoStream cryptoStream = new CryptoStream (stream, transform, CryptoStreamMode.Write))
				serializer.Serialize (cryptoStream, planetxml);
		}
	}

}
