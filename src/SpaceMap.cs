/*
 * Drives the star-system map scene: it creates or restores a six-planet system, shows planet
 * details and a task checklist, and lets the player pick cargo before flying to another planet.
 * Start checks for Space.rs; when it is absent it rolls a new system with GenerateMap, draws it
 * with ApplyMap, saves it through XmlScript and starts the tutorial, otherwise it loads saved
 * parameters and decrypts Planet.rs into planetxml. The parallel per-planet arrays are all indexed
 * by the same planet id as planets and points. OpenPlanet and OpenCargo rebind button listeners
 * for the chosen planet, the Plus and Minus methods adjust the shared cargo counters,
 * CargoCalculate turns those counters into mass and fuel totals that gate the flight button, and
 * Flight writes the chosen load into planetxml, re-encrypts it and hands off to spacexml.Flight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System;
using System.Text;

public class SpaceMap : MonoBehaviour {

	/// <summary>
	/// Per-planet arrays with six slots each; GenerateMap loops over planetsizes.Length and also
	/// indexes planets and points, so those two arrays need at least as many entries.
	/// </summary>
	public int[] planetsid = new int[6];
	public int[] atmos = new int[6];
	public int[] radiuses = new int[6];
	public int[] tostars = new int[6];
	public int[] periods = new int[6];
	public int[] ground = new int[6];
	public int[] mountains = new int[6];
	public int[] clouds = new int[6];
	public int[] sky = new int[6];
	public int[] nightsky = new int[6];
	public float[] pcolorsR = new float[6];
	public float[] pcolorsG = new float[6];
	public float[] pcolorsB = new float[6];
	public float[] planetsizes = new float[6];
	/// <summary>
	/// Red, green and blue of the sun, each in 0.501 to 0.999.
	/// </summary>
	public float[] suncolors = new float[3];
	/// <summary>
	/// Orbit angle in degrees for each planet's pivot in points; NextDay adds to it in place.
	/// </summary>
	public float[] pointsz = new float[6];
	/// <summary>
	/// Surface gravity in g, kept to two decimals; it scales the launch fuel cost from the current
	/// planet.
	/// </summary>
	public float[] silas = new float[6];
	/// <summary>
	/// Exploration progress per planet; 100 or more shows exact data and, once every planet reaches
	/// it, the real names.
	/// </summary>
	public float[] percents = new float[6];

	public string[] pnames = new string[6];

	public GameObject sun;
	public GameObject currentprefab;
	public GameObject homebutton;
	public GameObject[] planets;

	public Transform[] points;

	public Sprite[] nebulas;
	public Sprite[] stars;
	public Sprite[] bigstars;

	public SpriteRenderer Nebula;
	public SpriteRenderer Star;
	public SpriteRenderer Bigstar;

	public Light sunlight;

	public Material[] planetmats;

	public Text daystext, pname, pfuel, ppercent, patmo, pradius, psila, ptostar, pperiod, systemname, gobuttontxt;

	public Text task1, task2, task3, task4;

	public Text rbb, ponica, solar, synth, o2st, totalfuel, totaltank, totalcargo;

	public Text metal, organic, o2, fuel, energy;

	public Sprite[] psprites;

	public Image planetpic;

	public Canvas iplanetcanv, completecanv, cargocanv, uicanv;

	public AudioSource click;

	public Button cargobutton, completebutton, flightbutton, closebutton;

	public XmlScript spacexml;

	public TranslateMap locale;

	/// <summary>
	/// Ship and base state loaded from Planet.rs; it stays null on the first-open path, which
	/// OpenComplete checks for but the cargo methods do not.
	/// </summary>
	private PlanetXML planetxml;

	/// <summary>
	/// Cargo amounts chosen on the cargo screen (t prefix), plus the totals CargoCalculate derives
	/// and the target planet id it measures distance to.
	/// </summary>
	private int trbb, tponica, tsolar, to2st, tsynth, tmetal, tfuel, torganic, to2, tenergy, ttlfuel, ttlcargo, destination;

	/// <summary>
	/// One 0.2 second delay shared by both blink coroutines, so a flash is 0.2 s on and 0.2 s off.
	/// </summary>
	private WaitForSeconds wait = new WaitForSeconds(0.2f);

	public int nebulaid, bigstarsid, starsid, day, currentplanet, lastplanet;

	public string sname;

	public string tempname;

	/// <summary>
	/// Set only in Start when Space.rs is missing; while true, OpenPlanet responds only to the
	/// current planet and ClosePlanet advances the tutorial.
	/// </summary>
	private bool firstopen;

	void Start () 
	{
		// Keeps the screen awake while the map is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		GameObject.Find ("Music(Clone)").GetComponent<GoogleAnalyticsV4> ().LogScreen ("SpaceMap");

		// Desktop builds keep save files beside the game data, Android uses the writable
		// persistent path; the same split repeats wherever Planet.rs is read or written.
		if (Application.platform != RuntimePlatform.Android) {
			if (!File.Exists (Application.dataPath + "/Space.rs")) {
				firstopen = true;
			}
		} else {
			if (!File.Exists (Application.persistentDataPath + "/Space.rs")) {
				firstopen = true;
			}
		}

		if (firstopen) {
			day = 1;
			GenerateMap ();
			ApplyMap ();

			// Saves the newly rolled system at once, so the next Start finds Space.rs and takes
			// the load branch.
			gameObject.GetComponent<XmlScript> ().SaveParams ();

			// The close button stays disabled during the tutorial; CloseTutorial is the exit
			// there.
			closebutton.enabled = false;

			gameObject.GetComponent<Tutorial1> ().enabled = true;
			gameObject.GetComponent<Tutorial1> ().StartTutorial ();
		}
		else {
			// XmlScript restores the saved map parameters before Planet.rs is read.
			gameObject.GetComponent<XmlScript> ().LoadParams ();

			XmlSerializer serializer = new XmlSerializer( typeof(PlanetXML) );
			string key = "CHANGEME"; //Key must have 8 symbols

			// The decryptor must use the same key and IV as the encryptor in Flight, or
			// deserialization of Planet.rs fails.
			DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider(); 
			cryptic.Key = Encoding.ASCII.GetBytes(key);
			cryptic.IV = Encoding.ASCII.GetBytes(key); 
			ICryptoTransform desdecrypt = cryptic.CreateDecryptor(); 

			if (Application.platform != RuntimePlatform.Android) {
				// Opened read-only; the file must already exist because this branch runs only when
				// Space.rs was found.
				using( FileStream file = new FileStream(Application.dataPath + "/Planet.rs",FileMode.Open,FileAccess.Read))
				{
					using (CryptoStream cryptostreamDecr = new CryptoStream(file, desdecrypt, CryptoStreamMode.Read))
					{
						planetxml = serializer.Deserialize(cryptostreamDecr) as PlanetXML;
					}
				}
			}
			else {
				using( FileStream file = new FileStream(Application.persistentDataPath + "/Planet.rs",FileMode.Open,FileAccess.Read))
				{
					using (CryptoStream cryptostreamDecr = new CryptoStream(file, desdecrypt, CryptoStreamMode.Read))
					{
						planetxml = serializer.Deserialize(cryptostreamDecr) as PlanetXML;
					}
				}
			}
		}
	}

	public void Close()
	{
		// Stores the scene id and flushes PlayerPrefs before loading build index 3, so the value
		// is on disk when that scene starts.
		PlayerPrefs.SetInt ("Scene", 2);
		PlayerPrefs.Save ();
		UnityEngine.SceneManagement.SceneManager.LoadScene(3);
	}

	public void CloseTutorial()
	{
		// Stops the running tutorial before leaving so it does not carry into the next scene.
		HardCodeLab.TutorialMaster.tutorial.Stop ();
		PlayerPrefs.SetInt ("Scene", 2);
		PlayerPrefs.Save ();
		UnityEngine.SceneManagement.SceneManager.LoadScene(3);
	}

	/// <summary>
	/// Rolls every random property of a new system into the fields; it draws nothing, so ApplyMap
	/// must follow. Int Random.Range excludes its maximum, float Random.Range includes it.
	/// </summary>
	public void GenerateMap()
	{
		nebulaid = UnityEngine.Random.Range (0, nebulas.Length);
		bigstarsid = UnityEngine.Random.Range (0, bigstars.Length);
		starsid = UnityEngine.Random.Range (0, stars.Length);

		for (int i = 0; i < planetsizes.Length; i++) {
			// Scale between 0.501 and 1.199; radiuses derives from it, so a size of 1.0 gives a
			// radius of 58000.
			planetsizes [i] = UnityEngine.Random.Range (0.501f, 1.199f);
			planetsid [i] = UnityEngine.Random.Range (0, planetmats.Length);
			pcolorsR [i] = UnityEngine.Random.Range (0.501f, 0.999f);
			pcolorsG [i] = UnityEngine.Random.Range (0.501f, 0.999f);
			pcolorsB [i] = UnityEngine.Random.Range (0.501f, 0.999f);

			// Integer range, so the starting angle is a whole degree from 0 to 359.
			pointsz [i] = UnityEngine.Random.Range (0, 360);

			// 0 or 1; OpenPlanet picks between two atmosphere texts from it.
			atmos [i] = UnityEngine.Random.Range (0, 2);
					
			radiuses [i] = UnityEngine.Mathf.RoundToInt (planetsizes [i] * 58000);
			// Orbit distance comes from the scene layout, not randomness: the world distance from
			// planet to sun times 60000.
			tostars [i] = (UnityEngine.Mathf.RoundToInt (Vector3.Distance (planets [i].transform.position, sun.transform.position) * 60000));
			// 48 / (i + 1) is integer division, so base periods run 48, 24, 16, 12, 9, 8, then
			// shift by -2 to 2; planet 4 gets 7 to 11.
			periods [i] = (UnityEngine.Mathf.RoundToInt ((48 / (i + 1)) + UnityEngine.Random.Range (-2, 3)));

			// Draws 0.1 to 1.31 and rounds to two decimals, e.g. 0.8567 becomes 0.86.
			silas [i] = UnityEngine.Mathf.Round(UnityEngine.Random.Range (0.1f, 1.31f) * 100)/100;

			// Upper bounds are exclusive, giving 18 cloud, 19 mountain, 12 ground, 14 sky and 6
			// night-sky variants.
			clouds [i] = UnityEngine.Random.Range (0, 18);
			mountains [i] = UnityEngine.Random.Range (0, 19);
			ground [i] = UnityEngine.Random.Range (0, 12);
			sky [i] = UnityEngine.Random.Range (0, 14);
			nightsky [i] = UnityEngine.Random.Range (0, 6);

			percents [i] = 0;
		}

		for (int i = 0; i < 3; i++) {
			suncolors [i] = UnityEngine.Random.Range (0.501f, 0.999f);
		}

		// Names come from RuNames when Lang is RU and EnNames otherwise; both lists must hold at
		// least 1000 entries since indices go up to 999.
		if (PlayerPrefs.GetString ("Lang") == "RU") {
			for (int i = 0; i < planets.Length; i++) {
				tempname = GetComponent<PlanetNames>().RuNames [UnityEngine.Random.Range (0, 1000)];
				
				// Redraws until the name is not in any pnames slot, so planet names are distinct;
				// on a regenerate, old names not yet overwritten are also rejected.
				while (System.Array.IndexOf (pnames, tempname) != -1) {
					tempname = GetComponent<PlanetNames>().RuNames [UnityEngine.Random.Range (0, 1000)];
				}
				
				pnames [i] = tempname;
			}
			
			// The system name is drawn the same way and must differ from every planet name.
			tempname = GetComponent<PlanetNames>().RuNames [UnityEngine.Random.Range (0, 1000)];
			
			while (System.Array.IndexOf (pnames, tempname) != -1) {
				tempname = GetComponent<PlanetNames>().RuNames [UnityEngine.Random.Range (0, 1000)];
			}
			
			sname = tempname;
		} else {
			for (int i = 0; i < planets.Length; i++) {
				tempname = GetComponent<PlanetNames>().EnNames [UnityEngine.Random.Range (0, 1000)];
				
				while (System.Array.IndexOf (pnames, tempname) != -1) {
					tempname = GetComponent<PlanetNames>().EnNames [UnityEngine.Random.Range (0, 1000)];
				}
				
				pnames [i] = tempname;
			}
			
			tempname = GetComponent<PlanetNames>().EnNames [UnityEngine.Random.Range (0, 1000)];
			
			while (System.Array.IndexOf (pnames, tempname) != -1) {
				tempname = GetComponent<PlanetNames>().EnNames [UnityEngine.Random.Range (0, 1000)];
			}
			
			sname = tempname;
		}

		// The starting planet is 3 or 4, the fourth or fifth from the sun.
		currentplanet = UnityEngine.Random.Range (3, 5);
	}

	/// <summary>
	/// Pushes the generated or loaded fields onto the scene objects and labels, then places the
	/// "you are here" marker.
	/// </summary>
	public void ApplyMap()
	{
		Nebula.sprite = nebulas [nebulaid];
		Star.sprite = stars [starsid];
		Bigstar.sprite = bigstars [bigstarsid];

		for (int i = 0; i < planetsizes.Length; i++) {
			planets [i].transform.localScale = new Vector3 (planetsizes [i], planetsizes [i], planetsizes [i]);

			planets [i].GetComponent<Renderer> ().material = planetmats [planetsid [i]];

			planets [i].GetComponent<Renderer> ().material.color = new Color (pcolorsR [i], pcolorsG [i], pcolorsB [i], 1f);

			// The angle is the stored base plus a daily offset of (i + 1) * 0.984 degrees, e.g.
			// planet 0 on day 10 sits 9.84 degrees past pointsz[0].
			points [i].rotation = Quaternion.Euler (points [i].rotation.eulerAngles.x, points [i].rotation.eulerAngles.y, pointsz [i] + ((i + 1) * 0.984f * day));
		}

		// The emission color is tripled so the sun glows brighter, while the light keeps the
		// unscaled tint.
		float intensity = 3;
		Color color = new Color (suncolors [0], suncolors [1], suncolors [2], 1) * intensity;

		sun.GetComponent<Renderer> ().material.SetColor ("_EmissionColor", color);
		sunlight.color = new Color (suncolors [0], suncolors [1], suncolors [2], 1);

		// The system name stays hidden behind a placeholder text until every planet is fully
		// explored.
		if (Complete ()) {
			systemname.text = locale.langdata [0] + " " + sname.ToUpper ();
		} else {
			systemname.text = locale.langdata [1];
		}
		daystext.text = locale.langdata [2] + ": " + day;

		GameObject Current = Instantiate (currentprefab, currentprefab.transform.position, currentprefab.transform.rotation);
		// Passing false keeps the prefab's local offsets relative to the planet rather than
		// preserving its world position.
		Current.transform.SetParent (planets[currentplanet].transform, false);
		// Divides by the planet's scale so the marker keeps one size on any planet: a planet at
		// 0.8 gives 1 / 0.8 * 0.01 = 0.0125.
		Current.transform.localScale = new Vector3 (1 / planets[currentplanet].transform.localScale.x * 0.01f, 1 / planets[currentplanet].transform.localScale.y * 0.01f, 1);

		if (PlayerPrefs.GetString ("Lang") == "EN") {
			Current.transform.GetComponentInChildren<Text>().text = "YOU ARE HERE";
		}
	}

	/// <summary>
	/// Removes the old marker before ApplyMap adds a new one, so only one copy exists; the new
	/// system is then saved.
	/// </summary>
	public void ReGenerateMap()
	{
		GenerateMap ();

		Destroy (GameObject.Find ("Current(Clone)"));

		ApplyMap ();

		gameObject.GetComponent<XmlScript> ().SaveParams ();
	}

	/// <summary>
	/// Advances the day and turns each orbit by (i + 1) * 0.328 degrees, so planet 0 moves 0.328
	/// and planet 5 moves 1.968 per day.
	/// </summary>
	public void NextDay()
	{
		day += 1;
				daystext.text = locale.langdata [2] + ": " + day;
		for (int i = 0; i < points.Length; i++) {
			pointsz [i] += ((i + 1) * 0.328f);
			// Writes pointsz straight into the rotation, keeping x and y as they are.
			points [i].rotation = Quaternion.Euler (points [i].rotation.eulerAngles.x, points [i].rotation.eulerAngles.y, pointsz [i]);
		}
	}

	/// <summary>
	/// Reports whether the topmost UI hit under the mouse blocks planet clicks; the object named
	/// "youarehere" is let through so clicks on the marker still open the planet.
	/// </summary>
	private bool IsPointerOverUIObject() {
		var pointer = new PointerEventData(EventSystem.current);
		pointer.position = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
		
		var Result = new List<RaycastResult> ();

		EventSystem.current.RaycastAll (pointer, Result);

		if (Result.Count > 0) {
			if (Result[0].gameObject.name == "youarehere") {
				return false;
			} else {
				return true;
			}
		} else {
			return false;
		}
	}

	/// <summary>
	/// Fills the planet info panel for planet id and binds the cargo button; a click over other UI
	/// is ignored.
	/// </summary>
	public void OpenPlanet(int id)
	{
		if (!IsPointerOverUIObject ()) {
			if (!firstopen) {
				click.Play ();
				
				// Unexplored planets show coarse ranges instead of exact values.
				if (percents [id] < 100) {
					if (atmos [id] == 0) {
						patmo.text = locale.langdata [3] + ": " + locale.langdata [4];
					} else {
						patmo.text = locale.langdata [3] + ": " + locale.langdata [5];
					}
					// Integer division buckets the radius in steps of 10: 46400 / 10000 = 4,
					// giving "40-50".
					pradius.text = locale.langdata [8] + ": " + (UnityEngine.Mathf.RoundToInt (radiuses [id] / 10000) * 10).ToString () + "-" +
						(UnityEngine.Mathf.RoundToInt (radiuses [id] / 10000) * 10 + 10).ToString () + " " + locale.langdata [12];
					// Same bucketing, widened by 50 on each side: 187000 gives 18 * 10, so
					// "130-230".
					ptostar.text = locale.langdata [9] + ": " + (UnityEngine.Mathf.RoundToInt (tostars [id] / 10000) * 10 - 50).ToString () + "-" +
					(UnityEngine.Mathf.RoundToInt (tostars [id] / 10000) * 10 + 50).ToString () + " " + locale.langdata [12];
					// 6 / (id + 1) is integer division, so the spread narrows by planet: ±6 for id
					// 0, ±2 for id 2, ±1 for ids 3 to 5; period 16 at id 2 shows "14-18".
					pperiod.text = locale.langdata [10] + ": " + UnityEngine.Mathf.RoundToInt (periods [id] - 6 / (id + 1)).ToString () + "-" +
					UnityEngine.Mathf.RoundToInt (periods [id] + 6 / (id + 1)).ToString () + " " + locale.langdata [13];
					// Gravity range runs from 0.56 to 1.39 times the real value, e.g. 1.0 g shows
					// "0.56-1.39".
					psila.text = locale.langdata [11] + ": " + (UnityEngine.Mathf.Round (silas [id] * 0.56f * 100) / 100).ToString () + "-" +
						(UnityEngine.Mathf.Round (silas [id] * 1.39f * 100) / 100).ToString () + " g";
				} else {
					if (atmos [id] == 0) {
						patmo.text = locale.langdata [3] + ": " + locale.langdata [6];
					} else {
						patmo.text = locale.langdata [3] + ": " + locale.langdata [7];
					}
					pradius.text = locale.langdata [8] + ": " + radiuses [id] + " " + locale.langdata [12];
					ptostar.text = locale.langdata [9] + ": " + tostars [id] + " " + locale.langdata [12];
					pperiod.text = locale.langdata [10] + ": " + periods [id] + " " + locale.langdata [13];
					psila.text = locale.langdata [11] + ": " + silas [id] + " g";
				}

				// The fuel estimate is the straight-line distance between the current and chosen
				// planet times 300; for the current planet it is 0.
				pfuel.text = locale.langdata [14] + ": " + UnityEngine.Mathf.RoundToInt (Vector3.Distance (planets [currentplanet].transform.position, planets [id].transform.position) * 300) + " " + locale.langdata [15] + ".";

				if (currentplanet == id) {
					gobuttontxt.text = locale.langdata [16];
				} else {
					gobuttontxt.text = locale.langdata [17];
				}
				ppercent.text = locale.langdata [18] + " " + Mathf.Round (percents [id]).ToString () + "%";

				// Real names appear only after all planets are explored; before that planets are
				// numbered from 1.
				if (Complete ()) {
					pname.text = locale.langdata [19] + " \r\n" + pnames [id].ToUpper ();
				} else {
					pname.text = locale.langdata [19] + " #" + (id + 1).ToString ();
				}

				planetpic.sprite = psprites [planetsid [id]];
				planetpic.color = new Color (pcolorsR [id], pcolorsG [id], pcolorsB [id], 1f);

				// Clears earlier listeners so one click runs only the action for this planet; the
				// delegate captures id.
				cargobutton.onClick.RemoveAllListeners ();
				if (id == currentplanet) {
					// Choosing the current planet goes straight to spacexml.Flight with no cargo
					// screen; any other planet opens cargo selection first.
					cargobutton.onClick.AddListener (delegate {
						spacexml.Flight (id);
					});
				} else {
					cargobutton.onClick.AddListener (delegate {
						OpenCargo (id);
					});
				}

				uicanv.enabled = false;
				iplanetcanv.enabled = true;
			} else {
				// During the tutorial only the current planet responds; the panel is filled the
				// same way, but the fuel factor is 500 and the tutorial is started afterwards.
				if (currentplanet == id) {
					click.Play ();

					if (percents [id] < 100) {
						if (atmos [id] == 0) {
							patmo.text = locale.langdata [3] + ": " + locale.langdata [4];
						} else {
							patmo.text = locale.langdata [3] + ": " + locale.langdata [5];
						}
						pradius.text = locale.langdata [8] + ": " + (UnityEngine.Mathf.RoundToInt (radiuses [id] / 10000) * 10).ToString () + "-" +
							(UnityEngine.Mathf.RoundToInt (radiuses [id] / 10000) * 10 + 10).ToString () + " " + locale.langdata [12];
						ptostar.text = locale.langdata [9] + ": " + (UnityEngine.Mathf.RoundToInt (tostars [id] / 10000) * 10 - 50).ToString () + "-" +
						(UnityEngine.Mathf.RoundToInt (tostars [id] / 10000) * 10 + 50).ToString () + " " + locale.langdata [12];
						pperiod.text = locale.langdata [10] + ": " + UnityEngine.Mathf.RoundToInt (periods [id] - 6 / (id + 1)).ToString () + "-" +
						UnityEngine.Mathf.RoundToInt (periods [id] + 6 / (id + 1)).ToString () + " " + locale.langdata [13];
						psila.text = locale.langdata [11] + ": " + (UnityEngine.Mathf.Round (silas [id] * 0.56f * 100) / 100).ToString () + "-" +
							(UnityEngine.Mathf.Round (silas [id] * 1.39f * 100) / 100).ToString () + " g";
					} else {
						if (atmos [id] == 0) {
							patmo.text = locale.langdata [3] + ": " + locale.langdata [6];
						} else {
							patmo.text = locale.langdata [3] + ": " + locale.langdata [7];
						}
						pradius.text = locale.langdata [8] + ": " + radiuses [id] + " " + locale.langdata [12];
						ptostar.text = locale.langdata [9] + ": " + tostars [id] + " " + locale.langdata [12];
						pperiod.text = locale.langdata [10] + ": " + periods [id] + " " + locale.langdata [13];
						psila.text = locale.langdata [11] + ": " + silas [id] + " g";
					}

					pfuel.text = locale.langdata [14] + ": " + UnityEngine.Mathf.RoundToInt (Vector3.Distance (planets [currentplanet].transform.position, planets [id].transform.position) * 500) + " " + locale.langdata [15] + ".";

					if (currentplanet == id) {
						gobuttontxt.text = locale.langdata [16];
					} else {
						gobuttontxt.text = locale.langdata [17];
					}
					ppercent.text = locale.langdata [18] + " " + Mathf.Round (percents [id]).ToString () + "%";

					if (Complete ()) {
						pname.text = locale.langdata [19] + " \r\n" + pnames [id].ToUpper ();
					} else {
						pname.text = locale.langdata [19] + " #" + (id + 1).ToString ();
					}

					planetpic.sprite = psprites [planetsid [id]];
					planetpic.color = new Color (pcolorsR [id], pcolorsG [id], pcolorsB [id], 1f);

					cargobutton.onClick.RemoveAllListeners ();
					if (id == currentplanet) {
						cargobutton.onClick.AddListener (delegate {
							spacexml.Flight (id);
						});
					} else {
						cargobutton.onClick.AddListener (delegate {
							OpenCargo (id);
						});
					}

					
					uicanv.enabled = false;
					iplanetcanv.enabled = true;

					// Tutorial 0 is started for RU and tutorial 1 for every other language.
					if (UnityEngine.PlayerPrefs.GetString ("Lang") == "RU") {
						HardCodeLab.TutorialMaster.tutorial.Start(0, true);
					}
					else {
						HardCodeLab.TutorialMaster.tutorial.Start(1, true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when every planet is at 100 or more; an empty percents array would count
	/// as complete.
	/// </summary>
	public bool Complete()
	{
		bool complete = true;

		for (int i = 0; i < percents.Length; i++) {
			if (percents [i] < 100) {
				complete = false;
				break;
			}
		}

		return complete;
	}

	public void Detect()
	{
		StartCoroutine (BlinkPlanets ());
	}

	public void DetectMy()
	{
		StartCoroutine (BlinkMyPlanet());
	}

	/// <summary>
	/// Flashes the current planet's emission white five times, 0.4 s per cycle, ending on the color
	/// it had before.
	/// </summary>
	private IEnumerator BlinkMyPlanet()
	{
		Color tempcolor = planets [currentplanet].GetComponent<Renderer> ().material.GetColor ("_EmissionColor");
		planets [currentplanet].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", Color.white);

		for (int z = 0; z < 5; z++) {
			planets [currentplanet].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", Color.white);
			yield return wait;            
			planets [currentplanet].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", tempcolor);
			yield return wait;
		}
	}

	/// <summary>
	/// Flashes every planet twice with the UI canvas hidden, then restores it; tempcolor has six
	/// slots, so more than six planets would overflow it.
	/// </summary>
	private IEnumerator BlinkPlanets()
	{
		uicanv.enabled = false;
		Color[] tempcolor = new Color[6];

		for (int i = 0; i < planets.Length; i++) {
			tempcolor [i] = planets [i].GetComponent<Renderer> ().material.GetColor ("_EmissionColor");
			planets [i].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", Color.white);
		}
		for (int z = 0; z < 2; z++) {
			for (int i = 0; i < planets.Length; i++) {
				planets [i].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", Color.white);
			}
			yield return wait;
			for (int i = 0; i < planets.Length; i++) {
				planets [i].GetComponent<Renderer> ().material.SetColor ("_EmissionColor", tempcolor[i]);
			}
			yield return wait;
		}
		uicanv.enabled = true;
	}

	/// <summary>
	/// In the tutorial, closing the planet panel moves the tutorial to its next frame.
	/// </summary>
	public void ClosePlanet()
	{
		click.Play ();
		iplanetcanv.enabled = false;
		uicanv.enabled = true;
		if (firstopen) {
			HardCodeLab.TutorialMaster.frame.Next();
		}
	}

	/// <summary>
	/// Builds the four-task checklist and enables the finish button only when all four pass; a
	/// missing planetxml fails tasks 2 to 4.
	/// </summary>
	public void OpenComplete()
	{
		click.Play ();
		bool complete = true;
		int percent = 0;

		for (int i = 0; i < 6; i++) {
			if (percents [i] >= 100) {
				percent += 1;
			}
		}
		if (percent == 6) {
			task1.color = Color.green;
		} else {
			complete = false;
		}
		task1.text = "1. " + locale.langdata [20] + " - (" + percent + "/6)";

		if (planetxml != null) {
			// The ship counts as built only when it is marked complete and its metal has reached
			// the full amount.
			if (planetxml.shipcomplete && planetxml.shipmetal >= planetxml.shiptotalmetal) {
				task2.color = Color.green;
				task2.text = "2. " + locale.langdata [21] + " - (1/1)";
			} else {
				complete = false;
				task2.text = "2. " + locale.langdata [21] + " - (0/1)";
			}
		} else {
			complete = false;
			task2.text = "2. " + locale.langdata [21] + " - (0/1)";
		}

		if (planetxml != null) {
			if (planetxml.shiphyper == 1 && planetxml.shipmetal >= planetxml.shiptotalmetal) {
				task3.color = Color.green;
				task3.text = "3. " + locale.langdata [22] + " - (1/1)";
			} else {
				complete = false;
				task3.text = "3. " + locale.langdata [22] + " - (0/1)";
			}
		} else {
			complete = false;
			task3.text = "3. " + locale.langdata [22] + " - (0/1)";
		}

		if (planetxml != null) {
			// Task 4 needs fuel of at least gravity times ship metal divided by engine power: 0.8
			// g, 5000 metal and engine 2 need 2000.
			if (planetxml.fuel >= UnityEngine.Mathf.RoundToInt (silas [currentplanet] * planetxml.shiptotalmetal / planetxml.shipengine) && planetxml.shipengine > 0) {
				task4.color = Color.green;
			} else {
				complete = false;
			}

			if (planetxml.shipengine > 0) {
				task4.text = "4. " + locale.langdata [23] + " - (" + UnityEngine.Mathf.RoundToInt (planetxml.fuel) + "/" +
				UnityEngine.Mathf.RoundToInt (silas [currentplanet] * planetxml.shiptotalmetal / planetxml.shipengine) + ")";
			} else {
				// With no engine, the displayed target falls back to gravity times 3000.
				task4.text = "4. " + locale.langdata [23] + " - (" + UnityEngine.Mathf.RoundToInt (planetxml.fuel) + "/" +
				UnityEngine.Mathf.RoundToInt (silas [currentplanet] * 3000) + ")";
			}
		} else {
			complete = false;
			task4.text = "4. " + locale.langdata [23] + " - (0/" + UnityEngine.Mathf.RoundToInt (silas [currentplanet] * 3000) + ")";
		}



		completebutton.enabled = complete;

		uicanv.enabled = false;
		completecanv.enabled = true;
	}

	public void CloseComplete()
	{
		click.Play ();
		completecanv.enabled = false;
		uicanv.enabled = true;
	}

	/// <summary>
	/// Opens the cargo screen for a flight to planet id, starting every counter at the full stock,
	/// and binds the flight button to that id.
	/// </summary>
	public void OpenCargo(int id)
	{
		flightbutton.onClick.RemoveAllListeners ();
		flightbutton.onClick.AddListener (delegate {
			Flight (id);
		});

		// Each label reads "selected/available"; both start equal.
		trbb = planetxml.roboblocks;
		rbb.text = trbb.ToString () + "/" + trbb.ToString ();

		tponica = planetxml.ponicas;
		ponica.text = tponica.ToString () + "/" + tponica.ToString ();

		tsolar = planetxml.solars;
		solar.text = tsolar.ToString () + "/" + tsolar.ToString ();

		to2st = planetxml.o2st;
		o2st.text = to2st.ToString () + "/" + to2st.ToString ();

		tsynth = planetxml.sstation;
		synth.text = tsynth.ToString () + "/" + tsynth.ToString ();

		tmetal = UnityEngine.Mathf.RoundToInt (planetxml.metal);
		metal.text = tmetal.ToString () + "/" + tmetal.ToString ();

		torganic = UnityEngine.Mathf.RoundToInt (planetxml.organic);
		organic.text = torganic.ToString () + "/" + torganic.ToString ();

		tenergy = UnityEngine.Mathf.RoundToInt (planetxml.energy);
		energy.text = tenergy.ToString () + "/" + tenergy.ToString ();

		to2 = UnityEngine.Mathf.RoundToInt (planetxml.o2);
		o2.text = to2.ToString () + "/" + to2.ToString ();

		// Fuel starts capped at tank capacity, shiptank * 2500: with shiptank 2 and 6200 fuel,
		// tfuel is 5000 and the label reads "5000/6200".
		if (UnityEngine.Mathf.RoundToInt (planetxml.fuel) > (planetxml.shiptank * 2500)) {
			tfuel = planetxml.shiptank * 2500;
			fuel.text = tfuel.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.fuel).ToString ();
		} else {
			tfuel = UnityEngine.Mathf.RoundToInt (planetxml.fuel);
			fuel.text = tfuel.ToString () + "/" + tfuel.ToString ();
		}

		// CargoCalculate measures the trip from currentplanet to this destination, so it must be
		// set before the call below.
		destination = id;
		CargoCalculate ();

		iplanetcanv.enabled = false;
		cargocanv.enabled = true;
	}

	/// <summary>
	/// Commits the chosen load to planetxml, saves it encrypted to Planet.rs and starts the flight;
	/// anything not loaded is dropped from the save.
	/// </summary>
	public void Flight(int id)
	{
		// Slots at or above the chosen count are cleared: choosing 1 of 3 robot blocks resets
		// slots 1 and 2 and sets robots and drones to 1 as well.
		for (int i = 0; i < 3; i++) {
			if (i >= trbb) {
				planetxml.roboblocks = trbb;
				planetxml.robots = trbb;
				planetxml.drones = trbb;

				planetxml.rbbcomplete [i] = false;
				planetxml.rbbpercent [i] = 0;
				planetxml.rlvl [i] = 0;
				planetxml.dlvl [i] = 0;
				planetxml.rcharge [i] = 0;
				planetxml.dcharge [i] = 0;
				planetxml.rstate [i] = "none";
				planetxml.dstate [i] = "none";
			}
		}

		// Solar panels use five slots and hydroponics three, cleared the same way.
		for (int i = 0; i < 5; i++) {
			if (i >= tsolar) {
				planetxml.solars = tsolar;

				planetxml.solarcomplete [i] = false;
				planetxml.solarpercent [i] = 0;
				planetxml.solarlvl [i] = 0;
			}
		}
		for (int i = 0; i < 3; i++) {
			if (i >= tponica) {
				planetxml.ponicas = tponica;

				planetxml.ponicacomplete [i] = false;
				planetxml.ponicapercent [i] = 0;
				planetxml.ponicalvl [i] = 0;
				planetxml.ponicalife [i] = 0;
				planetxml.woenergy [i] = 0;
			}
		}

		// The oxygen and synthesis stations are single buildings, reset only when none is taken.
		if (to2st == 0) {
			planetxml.o2st = 0;
			planetxml.o2stcomplete = false;
			planetxml.o2stlvl = 0;
			planetxml.o2stpercent = 0;
		}
		if (tsynth == 0) {
			planetxml.sstation = 0;
			planetxml.sstationcomplete = false;
			planetxml.sstationlvl = 0;
			planetxml.sstationpercent = 0;
		}

		// Fuel left on arrival is the fuel carried minus the trip cost: 5000 loaded and 1800
		// needed leaves 3200.
		planetxml.fuel = tfuel - ttlfuel;
		planetxml.metal = tmetal;
		planetxml.organic = torganic;
		planetxml.o2 = to2;
		planetxml.energy = tenergy;

		XmlSerializer serializer = new XmlSerializer( typeof(PlanetXML) );
		string key = "CHANGEME"; //Key must have 8 symbols

		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider(); 
		cryptic.Key = Encoding.ASCII.GetBytes(key);
		cryptic.IV = Encoding.ASCII.GetBytes(key); 
		// Uses the same key and IV as the decryptor in Start, so the next load can read this file.
		ICryptoTransform desencrypt = cryptic.CreateEncryptor(); 

		if (Application.platform != RuntimePlatform.Android) {
			// FileMode.Create replaces any earlier Planet.rs.
			using( FileStream file = new FileStream(Application.dataPath + "/Planet.rs",FileMode.Create,FileAccess.Write))
			{
				using (CryptoStream cryptostreamEncr = new CryptoStream(file, desencrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cryptostreamEncr, planetxml);
				}
			}
		}
		else {
			using( FileStream file = new FileStream(Application.persistentDataPath + "/Planet.rs",FileMode.Create,FileAccess.Write))
			{
				using (CryptoStream cryptostreamEncr = new CryptoStream(file, desencrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cryptostreamEncr, planetxml);
				}
			}
		}

		spacexml.Flight (id);
	}

	public void CloseCargo()
	{
		click.Play ();
		uicanv.enabled = true;
		cargocanv.enabled = false;
	}

	/// <summary>
	/// Adds one building of the given type to the cargo, capped at the stock in planetxml, then
	/// recalculates totals; unknown type strings change nothing but still recalculate.
	/// </summary>
	public void BuildsPlus(string cargotype)
	{
		switch (cargotype) {
		case "rbb":
			trbb += 1;
			if (trbb > planetxml.roboblocks) {
				trbb = planetxml.roboblocks;
			}
			rbb.text = trbb.ToString () + "/" + planetxml.roboblocks.ToString ();
			break;
		case "ponica":
			tponica += 1;
			if (tponica > planetxml.ponicas) {
				tponica = planetxml.ponicas;
			}
			ponica.text = tponica.ToString () + "/" + planetxml.ponicas.ToString ();
			break;
		case "solar":
			tsolar += 1;
			if (tsolar > planetxml.solars) {
				tsolar = planetxml.solars;
			}
			solar.text = tsolar.ToString () + "/" + planetxml.solars.ToString ();
			break;
		case "o2st":
			to2st += 1;
			if (to2st > planetxml.o2st) {
				to2st = planetxml.o2st;
			}
			o2st.text = to2st.ToString () + "/" + planetxml.o2st.ToString ();
			break;
		case "synth":
			tsynth += 1;
			if (tsynth > planetxml.sstation) {
				tsynth = planetxml.sstation;
			}
			synth.text = tsynth.ToString () + "/" + planetxml.sstation.ToString ();
			break;
		}

		CargoCalculate ();
	}

	/// <summary>
	/// Removes one building of the given type, never going below zero, then recalculates totals.
	/// </summary>
	public void BuildsMinus(string cargotype)
	{
		switch (cargotype) {
		case "rbb":
			trbb -= 1;
			if (trbb < 0) {
				trbb = 0;
			}
			rbb.text = trbb.ToString () + "/" + planetxml.roboblocks.ToString ();
			break;
		case "ponica":
			tponica -= 1;
			if (tponica < 0) {
				tponica = 0;
			}
			ponica.text = tponica.ToString () + "/" + planetxml.ponicas.ToString ();
			break;
		case "solar":
			tsolar -= 1;
			if (tsolar < 0) {
				tsolar = 0;
			}
			solar.text = tsolar.ToString () + "/" + planetxml.solars.ToString ();
			break;
		case "o2st":
			to2st -= 1;
			if (to2st < 0) {
				to2st = 0;
			}
			o2st.text = to2st.ToString () + "/" + planetxml.o2st.ToString ();
			break;
		case "synth":
			tsynth -= 1;
			if (tsynth < 0) {
				tsynth = 0;
			}
			synth.text = tsynth.ToString () + "/" + planetxml.sstation.ToString ();
			break;
		}

		CargoCalculate ();
	}

	/// <summary>
	/// Adds count of a building or resource, capped at the stock; only the building cases call
	/// CargoCalculate, the resource cases update just their counter and label.
	/// </summary>
	public void CargoPlus(string cargotype, int count)
	{
		switch (cargotype) {
		case "rbb":
			trbb += count;
			if (trbb > planetxml.roboblocks) {
				trbb = planetxml.roboblocks;
			}
			rbb.text = trbb.ToString () + "/" + planetxml.roboblocks.ToString ();
			CargoCalculate ();
			break;
		case "ponica":
			tponica += count;
			if (tponica > planetxml.ponicas) {
				tponica = planetxml.ponicas;
			}
			ponica.text = tponica.ToString () + "/" + planetxml.ponicas.ToString ();
			CargoCalculate ();
			break;
		case "solar":
			tsolar += count;
			if (tsolar > planetxml.solars) {
				tsolar = planetxml.solars;
			}
			solar.text = tsolar.ToString () + "/" + planetxml.solars.ToString ();
			CargoCalculate ();
			break;
		case "o2st":
			to2st += count;
			if (to2st > planetxml.o2st) {
				to2st = planetxml.o2st;
			}
			o2st.text = to2st.ToString () + "/" + planetxml.o2st.ToString ();
			CargoCalculate ();
			break;
		case "synth":
			tsynth += count;
			if (tsynth > planetxml.sstation) {
				tsynth = planetxml.sstation;
			}
			synth.text = tsynth.ToString () + "/" + planetxml.sstation.ToString ();
			CargoCalculate ();
			break;
		case "metal":
			tmetal += count;
			if (tmetal > UnityEngine.Mathf.RoundToInt (planetxml.metal)) {
				tmetal = UnityEngine.Mathf.RoundToInt (planetxml.metal);
			}
			metal.text = tmetal.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.metal).ToString ();
			break;
		case "organic":
			torganic += count;
			if (torganic > UnityEngine.Mathf.RoundToInt (planetxml.organic)) {
				torganic = UnityEngine.Mathf.RoundToInt (planetxml.organic);
			}
			organic.text = torganic.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.organic).ToString ();
			break;
		case "fuel":
			tfuel += count;
			// Fuel is capped at the fuel stock here, not the tank; CargoCalculate marks the tank
			// total red if it is exceeded.
			if (tfuel > UnityEngine.Mathf.RoundToInt (planetxml.fuel)) {
				tfuel = UnityEngine.Mathf.RoundToInt (planetxml.fuel);
			}
			fuel.text = tfuel.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.fuel).ToString ();
			break;
		case "energy":
			tenergy += count;
			if (tenergy > UnityEngine.Mathf.RoundToInt (planetxml.energy)) {
				tenergy = UnityEngine.Mathf.RoundToInt (planetxml.energy);
			}
			energy.text = tenergy.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.energy).ToString ();
			break;
		case "o2":
			to2 += count;
			if (to2 > UnityEngine.Mathf.RoundToInt (planetxml.o2)) {
				to2 = UnityEngine.Mathf.RoundToInt (planetxml.o2);
			}
			o2.text = to2.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.o2).ToString ();
			break;
		}
	}

	/// <summary>
	/// Removes count of a building or resource with a floor of zero; as in CargoPlus, only building
	/// cases recalculate.
	/// </summary>
	public void CargoMinus(string cargotype, int count)
	{
		switch (cargotype) {
		case "rbb":
			trbb -= count;
			if (trbb < 0) {
				trbb = 0;
			}
			rbb.text = trbb.ToString () + "/" + planetxml.roboblocks.ToString ();
			CargoCalculate ();
			break;
		case "ponica":
			tponica -= count;
			if (tponica < 0) {
				tponica = 0;
			}
			ponica.text = tponica.ToString () + "/" + planetxml.ponicas.ToString ();
			CargoCalculate ();
			break;
		case "solar":
			tsolar -= count;
			if (tsolar < 0) {
				tsolar = 0;
			}
			solar.text = tsolar.ToString () + "/" + planetxml.solars.ToString ();
			CargoCalculate ();
			break;
		case "o2st":
			to2st -= count;
			if (to2st < 0) {
				to2st = 0;
			}
			o2st.text = to2st.ToString () + "/" + planetxml.o2st.ToString ();
			CargoCalculate ();
			break;
		case "synth":
			tsynth -= count;
			if (tsynth < 0) {
				tsynth = 0;
			}
			synth.text = tsynth.ToString () + "/" + planetxml.sstation.ToString ();
			CargoCalculate ();
			break;
		case "metal":
			tmetal -= count;
			if (tmetal < 0) {
				tmetal = 0;
			}
			metal.text = tmetal.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.metal).ToString ();
			break;
		case "organic":
			torganic -= count;
			if (torganic < 0) {
				torganic = 0;
			}
			organic.text = torganic.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.organic).ToString ();
			break;
		case "fuel":
			tfuel -= count;
			if (tfuel < 0) {
				tfuel = 0;
			}
			fuel.text = tfuel.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.fuel).ToString ();
			break;
		case "energy":
			tenergy -= count;
			if (tenergy < 0) {
				tenergy = 0;
			}
			energy.text = tenergy.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.energy).ToString ();
			break;
		case "o2":
			to2 -= count;
			if (to2 < 0) {
				to2 = 0;
			}
			o2.text = to2.ToString () + "/" + UnityEngine.Mathf.RoundToInt (planetxml.o2).ToString ();
			break;
		}
	}

	/// <summary>
	/// Works out cargo mass and trip fuel from the selected amounts, colors each total yellow or
	/// red, and enables the flight button only if every limit holds.
	/// </summary>
	public void CargoCalculate()
	{
		int maxcargo = planetxml.shipcargo * 2000;
		int maxtank = planetxml.shiptank * 2500;
		bool flight = true;

		// Mass weights per unit: buildings 150 to 450, resources 0.2 to 0.8; one robot block, two
		// solars, 1000 metal and 3000 fuel weigh 300 + 300 + 800 + 900 = 2300.
		ttlcargo = UnityEngine.Mathf.RoundToInt ((trbb * 300) + (tsolar * 150) + (tponica * 165) + (to2st * 300) + (tsynth * 450) + (tmetal * 0.8f) + (torganic * 0.7f) + (to2 * 0.5f) + (tfuel * 0.3f) + (tenergy * 0.2f));

		if (planetxml.shipengine > 0) {
			// Fuel need is gravity times ship plus cargo mass over engine power, plus distance
			// times 300: 1.0 g, 5000 metal, 2300 cargo, engine 2 and distance 4 give 3650 + 1200 =
			// 4850. Carried fuel adds to cargo mass, so loading more fuel raises the need.
			ttlfuel = UnityEngine.Mathf.RoundToInt (silas [currentplanet] * (planetxml.shiptotalmetal + ttlcargo) / planetxml.shipengine) +
			UnityEngine.Mathf.RoundToInt (Vector3.Distance (planets [currentplanet].transform.position, planets [destination].transform.position) * 300);
		} else {
			// With no engine, the lift part falls back to gravity times 3000.
			ttlfuel = UnityEngine.Mathf.RoundToInt (silas [currentplanet] * 3000) +
			UnityEngine.Mathf.RoundToInt (Vector3.Distance (planets [currentplanet].transform.position, planets [destination].transform.position) * 300);
		}

		if (ttlcargo <= maxcargo) {
			totalcargo.color = Color.yellow;
		} else {
			totalcargo.color = Color.red;
			flight = false;
		}

		if (ttlfuel <= tfuel) {
			totalfuel.color = Color.yellow;
		} else {
			totalfuel.color = Color.red;
			flight = false;
		}

		if (tfuel <= maxtank) {
			totaltank.color = Color.yellow;
		} else {
			totaltank.color = Color.red;
			flight = false;
		}

		// An unfinished ship blocks the flight whatever the cargo.
		if (!planetxml.shipcomplete || planetxml.shipmetal < planetxml.shiptotalmetal) {
			flight = false;
		}

		flightbutton.enabled = flight;

		totalcargo.text = locale.langdata [24] + ": " + ttlcargo + "/" + maxcargo + " " + locale.langdata [27] + ".";
		totalfuel.text = locale.langdata [25] + ": " + ttlfuel + " " + locale.langdata [28] + ".";
		totalfuel.text += " (" + locale.langdata [29] + ": " + UnityEngine.Mathf.RoundToInt (planetxml.fuel) + " " + locale.langdata [28] + ".)";
		totaltank.text = locale.langdata [26] + ": " + tfuel + "/" + maxtank + " " + locale.langdata [28] + ".";
	}

	/// <summary>
	/// Stores scene id 7 before loading build index 3.
	/// </summary>
	public void GameOver()
	{
		PlayerPrefs.SetInt ("Scene", 7);
		PlayerPrefs.Save ();
		UnityEngine.SceneManagement.SceneManager.LoadScene(3);
	}
}
