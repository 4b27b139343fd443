/*
 * The planet scene's core, on "Main Camera". Awake reads Space.rs and Planet.rs (or the new-game
 * values) and shows the planet; Start brings back the buildings, robots and ship the save holds.
 * NextHour runs one game hour: the clock, the astronaut's needs, oxygen, learning, the solar
 * panels, then every building, robot and drone. The rest unloads robots and drones, places and
 * dismantles buildings, fills the buildings menu, pauses, leaves the planet, switches sound and
 * music, and ends the game through the scene's GameOver component.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class OnPlanet : MonoBehaviour
{
	public PlanetXML planetxml;
	public SpaceXML spacexml;
	public float metal, organic, fuel, energy, o2;
	public Text metaltext, organictext, fueltext, energytext, o2text;
	public Text daytext, timetext, percenttext, balloontext, crazytext, sleeptext, golodtext, soundtext, musictext;
	public TranslatePlanet locale;
	public AudioSource click;
	public AudioMixer spacemixer;
	public SpriteRenderer ground, mountains, clouds, clouds2, sky;
	// A Building placeholder; its Building holds the finished buildings' prefabs.
	public GameObject placeholder;
	public GameObject ship;
	public GameObject upgradetile, drobottile, disastile, iptile;
	public Transform upgradepage, robotpage, disaspage, progresspage;
	public Canvas pausecanvas;
	// The game-over canvas's GameOver, disabled: its Start belongs to the scene of getting home.
	public GameOver gameover;
	private PlayerMoves player;
	private AudioSource music;
	private string folder;
	private GameObject[] prefabs;
	// The buildings as Building and Disas spell them, their slots in PlanetXML, their CREATE costs
	// in metal as TranslatePlanet names them (hydroponics also 30 organics) and the menu icons.
	private string[] names = { "Roboblock", "Solar", "Ponica", "O2station", "Synthstation", "Ship" };
	private int[] slots = { 3, 5, 3, 1, 1, 1 };
	private int[] costs = { 200, 100, 100, 200, 300 };
	private string[] icons = { "roboblockicon", "solaricon", "ponicaicon", "o2station", "synthstation", "shipbase" };

	void Awake()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			folder = Application.dataPath;
		}
		else
		{
			folder = Application.persistentDataPath;
		}
		spacexml = Load<SpaceXML>("/Space.rs");
		if (File.Exists(folder + "/Planet.rs"))
		{
			planetxml = Load<PlanetXML>("/Planet.rs");
		}
		else
		{
			// The first game: the new-game values of MainMenu.ClearDataYes (the rest are defaults).
			planetxml = new PlanetXML();
			for (int i = 0; i < 3; i++)
			{
				planetxml.rstate[i] = "none";
				planetxml.dstate[i] = "none";
			}
			planetxml.ponicas = 1;
			planetxml.ponicacomplete[0] = true;
			planetxml.ponicapercent[0] = 100;
			planetxml.ponicalvl[0] = 1;
			planetxml.metal = 1000f;
			planetxml.organic = 40f;
			planetxml.fuel = 200f;
			planetxml.energy = 500f;
			planetxml.o2 = 40f;
			planetxml.o2balloon = 100f;
			planetxml.day = 1;
			planetxml.learn1 = 1f;
			planetxml.learn2 = 1f;
			planetxml.learn3 = 1f;
			Save("/Planet.rs", planetxml);
		}
		Stock();
		// The planet as ShipLanding shows it, here before CameraController's Start measures the ground.
		int p = spacexml.currentplanet;
		ground.sprite = Resources.Load<Sprite>("OnPlanet/ground" + (spacexml.ground[p] + 1));
		ground.color = new Color(spacexml.pcolorsR[p], spacexml.pcolorsG[p], spacexml.pcolorsB[p], 1f);
		mountains.sprite = Resources.Load<Sprite>("OnPlanet/mountains" + (spacexml.mountains[p] + 1));
		mountains.color = ground.color;
		clouds.sprite = Resources.Load<Sprite>("OnPlanet/clouds" + (spacexml.clouds[p] + 1));
		clouds2.sprite = clouds.sprite;
		Sky();
	}

	void Start()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMoves>();
		music = GameObject.Find("Music(Clone)").GetComponent<AudioSource>();
		Building kit = placeholder.GetComponent<Building>();
		prefabs = new GameObject[] { kit.roboblock, kit.solarprefab, kit.ponicaprefab, kit.o2stprefab, kit.sstationprefab };
		for (int k = 0; k < 5; k++)
		{
			// Percent 100 is finished, below 0 being dismantled, 10 to 90 under construction. A
			// construction at 0 % looks like a free slot, so the count tells how many there are.
			int missing = Count(k);
			for (int id = 0; id < slots[k]; id++)
			{
				if (Percent(k, id) != 0) missing--;
			}
			for (int id = 0; id < slots[k]; id++)
			{
				if (Percent(k, id) >= 100) Finish(k, id);
				else if (Percent(k, id) < 0) Dismantle(Finish(k, id), k, id);
				else if (Percent(k, id) > 0 || missing-- > 0) Placeholder(k, id);
			}
		}
		if (planetxml.shiptotalmetal > 0)
		{
			Instantiate(ship, ship.transform.position, ship.transform.rotation);
		}
		if (PlayerPrefs.GetInt("NewGame") == 1)
		{
			Tutorial2 tutorial = FindObjectOfType<Tutorial2>();
			tutorial.enabled = true;
			tutorial.StartTutorial();
		}
		Sounds();
		Texts();
	}

	// The suit is refilled from the base as soon as he is inside, as NextHour does there each hour.
	void Update()
	{
		if (player.transform.position.x < 2.53f && o2 >= 0.5f && planetxml.o2balloon < 100f)
		{
			planetxml.o2balloon = 100f;
			Texts();
		}
	}

	public void NextHour()
	{
		int p = spacexml.currentplanet;
		string action = player.actionname;
		// The clock: a day lasts the planet's rotation period in hours.
		planetxml.hour++;
		if (planetxml.hour >= spacexml.periods[p])
		{
			planetxml.hour = 0;
			planetxml.day++;
			spacexml.day++;
			Save("/Space.rs", spacexml);
			// The gift video is offered once a day.
			FindObjectOfType<Ads>().ShowButton();
		}
		// Needs grow an hour: hunger 3 (100 after about 33 hours, before the 48 hours without food
		// that kill), fatigue 2.5 (40 hours), madness 2 (50 hours). An hour of eating takes 1 kg of
		// organics and 50 hunger (a meal of about two hours), of sleep 12.5 fatigue (eight hours,
		// not on an empty stomach: hunger 100), of TV or dancing 10 madness.
		if (action == "Eat" && organic >= 1f)
		{
			organic--;
			planetxml.golod -= 50f;
			planetxml.noneat = 0;
		}
		else
		{
			planetxml.golod += 3f;
			planetxml.noneat++;
		}
		planetxml.sleep += action == "Sleep" && planetxml.golod < 100f ? -12.5f : 2.5f;
		planetxml.crazy += action == "Fun" ? -10f : 2f;
		planetxml.golod = Mathf.Clamp(planetxml.golod, 0f, 100f);
		planetxml.sleep = Mathf.Clamp(planetxml.sleep, 0f, 100f);
		planetxml.crazy = Mathf.Clamp(planetxml.crazy, 0f, 100f);
		// A hungry, sleepy or mad astronaut refuses work: none is done this hour (learning, building, the ship).
		if ((planetxml.golod >= 100f || planetxml.sleep >= 100f || planetxml.crazy >= 100f) && action != "Eat" && action != "Sleep" && action != "Fun" && action != "None")
		{
			player.Cancel();
			action = player.actionname;
		}
		// Oxygen: inside the module he breathes 0.5 c.m. of the base's an hour and the suit is
		// refilled; outside, or with the base empty, the suit loses 5 % an hour (18 hours to 10 %).
		if (player.transform.position.x < 2.53f && o2 >= 0.5f)
		{
			o2 -= 0.5f;
			planetxml.o2balloon = 100f;
		}
		else
		{
			planetxml.o2balloon = Mathf.Max(0f, planetxml.o2balloon - 5f);
		}
		// Learning: a level every 16 hours, up to 10.
		if (action == "Metallurgy") planetxml.learn1 = Mathf.Min(10f, planetxml.learn1 + 0.0625f);
		if (action == "Botanic") planetxml.learn2 = Mathf.Min(10f, planetxml.learn2 + 0.0625f);
		if (action == "Oil") planetxml.learn3 = Mathf.Min(10f, planetxml.learn3 + 0.0625f);
		if (Sky())
		{
			foreach (Solar solar in FindObjectsOfType<Solar>())
			{
				// 3 A/h an hour at level 1 at 150000 ths. km from the star (the Earth's distance),
				// +25 % a level (the upgrade's efficiency), less the farther the planet.
				float count = 3f * (0.75f + 0.25f * planetxml.solarlvl[solar.id]) * 150000f / spacexml.tostars[p];
				energy += count;
				solar.Loot(count);
			}
		}
		foreach (Ponica x in FindObjectsOfType<Ponica>()) x.NextHour();
		foreach (O2station x in FindObjectsOfType<O2station>()) x.NextHour();
		foreach (RobotMoves x in FindObjectsOfType<RobotMoves>()) x.NextHour();
		foreach (DroneMoves x in FindObjectsOfType<DroneMoves>()) x.NextHour();
		if (action == "Ship") GameObject.FindGameObjectWithTag("Ship").GetComponent<Ship>().NextHour();
		// Last, as a building finished now must not get this hour before its Start.
		foreach (Building x in FindObjectsOfType<Building>()) x.NextHour();
		foreach (Disas x in FindObjectsOfType<Disas>()) x.NextHour();
		if (planetxml.o2balloon <= 0f) player.Death(locale.langdata[34]);
		else if (planetxml.noneat >= 48) player.Death(locale.langdata[35]);
		else if (planetxml.o2balloon < 10f) player.GoO2();
		Texts();
		SaveXML();
	}

	// Shows this hour's sky: the planet's day sky in the first half of its rotation period, its
	// night sky in the second. True by day.
	bool Sky()
	{
		int p = spacexml.currentplanet;
		bool daylight = planetxml.hour < spacexml.periods[p] / 2;
		sky.sprite = Resources.Load<Sprite>(daylight ? "OnPlanet/sky" + (spacexml.sky[p] + 1) : "OnPlanet/nightsky" + (spacexml.nightsky[p] + 1));
		return daylight;
	}

	void Texts()
	{
		string[] word = locale.langdata;
		metaltext.text = word[2] + ": " + Math.Round(metal, 2) + " " + word[12];
		organictext.text = word[3] + ": " + Math.Round(organic, 2) + " " + word[12];
		fueltext.text = word[4] + ": " + Math.Round(fuel, 2) + " " + word[13];
		energytext.text = word[5] + ": " + Math.Round(energy, 2) + " " + word[14];
		o2text.text = word[7] + ": " + Math.Round(o2, 2) + " " + word[15];
		daytext.text = word[0] + ": " + planetxml.day;
		timetext.text = word[1] + ": " + planetxml.hour + ":00";
		percenttext.text = word[6] + " " + Math.Round(spacexml.percents[spacexml.currentplanet], 2) + " %";
		balloontext.text = word[8] + ": " + Math.Round(planetxml.o2balloon) + " %";
		crazytext.text = word[9] + ": " + Math.Round(planetxml.crazy) + " %";
		sleeptext.text = word[10] + ": " + Math.Round(planetxml.sleep) + " %";
		golodtext.text = word[11] + ": " + Math.Round(planetxml.golod) + " %";
	}

	// A robot sets off only when ready and comes back only from work: ToWork and ToHome would
	// otherwise restart a walk under way (a fresh battery, a second unloading).
	public void RobotWork(int id) { if (planetxml.rstate[id] == "ready") Robot(id).ToWork(); }
	public void RobotHome(int id) { if (planetxml.rstate[id] == "work") Robot(id).ToHome(); }
	public void DroneWork(int id) { if (planetxml.dstate[id] == "ready") Drone(id).ToWork(); }
	public void DroneHome(int id) { if (planetxml.dstate[id] == "work") Drone(id).ToHome(); }

	RobotMoves Robot(int id) { return Array.Find(FindObjectsOfType<RobotMoves>(), robot => robot.robotid == id); }
	DroneMoves Drone(int id) { return Array.Find(FindObjectsOfType<DroneMoves>(), drone => drone.droneid == id); }

	public void RobotLoot(int lvl, int charge, GameObject robot)
	{
		RobotMoves moves = robot.GetComponent<RobotMoves>();
		int id = moves.robotid, p = spacexml.currentplanet;
		if (planetxml.addmetal[id] + planetxml.addorganic[id] + planetxml.addfuel[id] == 0f)
		{
			// Without remote finds an hour of work brings of each resource a quarter (the odds of
			// that find) of ManualLoot's mean find on this planet, times (learning + level) / 20:
			// a tenth at the start, three quarters at most.
			float k = charge / 80f;
			planetxml.addmetal[id] = 75f / (p + 1) * k * (planetxml.learn1 + lvl);
			planetxml.addorganic[id] = 75f / (Mathf.Abs(p - 3) + 1) * k * (planetxml.learn2 + lvl);
			planetxml.addfuel[id] = 10.5f * (p + 1) * k * (planetxml.learn3 + lvl);
			// Within the body, 40 + (lvl - 1) * 12 as ManualLoot counts it.
			k = Mathf.Min(1f, (40 + (lvl - 1) * 12) / (planetxml.addmetal[id] + planetxml.addorganic[id] + planetxml.addfuel[id]));
			planetxml.addmetal[id] *= k;
			planetxml.addorganic[id] *= k;
			planetxml.addfuel[id] *= k;
		}
		metal += planetxml.addmetal[id];
		organic += planetxml.addorganic[id];
		fuel += planetxml.addfuel[id];
		if (planetxml.addmetal[id] > 0f) moves.Loot(locale.langdata[2], planetxml.addmetal[id]);
		if (planetxml.addorganic[id] > 0f) moves.Loot(locale.langdata[3], planetxml.addorganic[id]);
		if (planetxml.addfuel[id] > 0f) moves.Loot(locale.langdata[4], planetxml.addfuel[id]);
		planetxml.addmetal[id] = 0f;
		planetxml.addorganic[id] = 0f;
		planetxml.addfuel[id] = 0f;
		Texts();
		SaveXML();
	}

	public void DroneLoot(int lvl, int charge, GameObject drone)
	{
		int p = spacexml.currentplanet;
		// 2 % an hour at level 1 on a planet of radius 40000 ths. km, +30 % a level (the upgrade's
		// memory), less on bigger planets.
		float count = Mathf.Min(100f - spacexml.percents[p], charge * 2f * (0.7f + 0.3f * lvl) * 40000f / spacexml.radiuses[p]);
		spacexml.percents[p] += count;
		drone.GetComponent<DroneMoves>().Loot(count);
		Texts();
		Save("/Space.rs", spacexml);
	}

	// A CREATE button: a free slot (nothing built, no placeholder) and the cost, or nothing.
	public void Craft(string buildname)
	{
		int k = Array.IndexOf(names, buildname), id = 0;
		float organics = k == 2 ? 30f : 0f;
		while (id < slots[k] && (Percent(k, id) != 0 || Array.Exists(FindObjectsOfType<Building>(), b => b.buildname == buildname && b.buildid == id))) id++;
		if (id == slots[k] || metal < costs[k] || organic < organics) return;
		metal -= costs[k];
		organic -= organics;
		Count(k)++;
		Work(Placeholder(k, id), buildname + id);
		if (k == 0 && PlayerPrefs.GetInt("NewGame") == 1) FindObjectOfType<Tutorial2>().CreateRbb();
		Texts();
		SaveXML();
		Menu();
	}

	// A DISASSEMBLY tile's button: IPTile shows percent + 100 and Disas completes at 0.
	public void Disas(string buildname, int id)
	{
		int k = Array.IndexOf(names, buildname);
		GameObject building = Built(k, id);
		Percent(k, id) = -100;
		Dismantle(building, k, id);
		Work(building.transform, "Disas" + buildname + id);
		SaveXML();
		Menu();
	}

	// Sends the astronaut to work at a place under an action name, as Shipproject.CreateShip does.
	void Work(Transform place, string action)
	{
		click.Play();
		player.Cancel();
		player.Create(place);
		player.actionname = action;
	}

	Transform Placeholder(int k, int id)
	{
		Building building = Instantiate(placeholder, Place(k, id), placeholder.transform.rotation).GetComponent<Building>();
		building.buildname = names[k];
		building.buildid = id;
		return building.transform;
	}

	void Dismantle(GameObject building, int k, int id)
	{
		Disas disas = building.AddComponent<Disas>();
		disas.buildname = names[k];
		disas.buildid = id;
	}

	// A finished building from the save, set up as Building.Complete sets up a new one.
	GameObject Finish(int k, int id)
	{
		GameObject building = Instantiate(prefabs[k], Place(k, id), prefabs[k].transform.rotation);
		switch (k)
		{
			case 0:
				RobotMoves robot = building.GetComponentInChildren<RobotMoves>();
				DroneMoves drone = building.GetComponentInChildren<DroneMoves>();
				robot.robotid = id;
				robot.lvl = planetxml.rlvl[id];
				robot.LoadState(planetxml.rstate[id], planetxml.rcharge[id]);
				drone.droneid = id;
				drone.lvl = planetxml.dlvl[id];
				drone.LoadState(planetxml.dstate[id], planetxml.dcharge[id]);
				break;
			case 1:
				building.GetComponentInChildren<Solar>().id = id;
				break;
			case 2:
				Ponica ponica = building.GetComponent<Ponica>();
				ponica.id = id;
				ponica.lvl = planetxml.ponicalvl[id];
				ponica.life = planetxml.ponicalife[id];
				ponica.woenergy = planetxml.woenergy[id];
				break;
			case 3:
				building.GetComponent<O2station>().lvl = planetxml.o2stlvl;
				break;
		}
		return building;
	}

	// A finished building's object in the scene.
	GameObject Built(int k, int id)
	{
		switch (k)
		{
			case 0: return Robot(id).transform.parent.gameObject;
			case 1: return Array.Find(FindObjectsOfType<Solar>(), solar => solar.id == id).gameObject;
			case 2: return Array.Find(FindObjectsOfType<Ponica>(), ponica => ponica.id == id).gameObject;
			case 3: return FindObjectOfType<O2station>().gameObject;
		}
		return GameObject.Find(prefabs[4].name + "(Clone)");
	}

	Vector3 Place(int k, int id)
	{
		switch (k)
		{
			// Robot modules right of the outer door, RobotWorkPoint further right.
			case 0: return new Vector3(11f + 4f * id, -2.02f, 0.6f);
			// Solar panels in Building.Complete's box.
			case 1: return new Vector3(Random.Range(7.01f, 8.91f), Random.Range(-2.71f, -2.79f), Random.Range(0.51f, 0.71f));
			// Hydroponics in the module, ids 1 and 2 where Building.Complete puts them.
			case 2: return new Vector3(-6.49f + 2.26f * id, -2.02f, 0.6f);
		}
		return prefabs[k].transform.position;
	}

	ref int Percent(int k, int id)
	{
		switch (k)
		{
			case 0: return ref planetxml.rbbpercent[id];
			case 1: return ref planetxml.solarpercent[id];
			case 2: return ref planetxml.ponicapercent[id];
			case 3: return ref planetxml.o2stpercent;
		}
		return ref planetxml.sstationpercent;
	}

	ref int Count(int k)
	{
		switch (k)
		{
			case 0: return ref planetxml.roboblocks;
			case 1: return ref planetxml.solars;
			case 2: return ref planetxml.ponicas;
			case 3: return ref planetxml.o2st;
		}
		return ref planetxml.sstation;
	}

	// A machine's level; a robot module's is its robot's and drone's together, as Disas refunds it.
	int Level(string type, int id)
	{
		switch (type)
		{
			case "Roboblock": return planetxml.rlvl[id] + planetxml.dlvl[id];
			case "Robot": return planetxml.rlvl[id];
			case "Drone": return planetxml.dlvl[id];
			case "Solar": return planetxml.solarlvl[id];
			case "Ponica": return planetxml.ponicalvl[id];
			case "O2station": return planetxml.o2stlvl;
		}
		return planetxml.sstationlvl;
	}

	// Fills the buildings menu's pages afresh when it opens.
	public void Menu()
	{
		foreach (Transform page in new Transform[] { upgradepage, robotpage, disaspage, progresspage })
		{
			for (int i = 0; i < page.childCount; i++) Destroy(page.GetChild(i).gameObject);
		}
		for (int k = 0; k < 5; k++)
		{
			for (int id = 0; id < slots[k]; id++)
			{
				if (Percent(k, id) < 100) continue;
				DisasTile tile = Tile<DisasTile>(disastile, disaspage);
				tile.type = names[k];
				tile.machineid = id;
				tile.lvl = Level(names[k], id);
				if (k == 0)
				{
					Machine("Robot", id);
					Machine("Drone", id);
				}
				else
				{
					Upgrade(names[k], id);
				}
			}
		}
		foreach (Building building in FindObjectsOfType<Building>()) Progress(building.buildname, building.buildid, building.transform);
		foreach (Disas disas in FindObjectsOfType<Disas>()) Progress("Disas" + disas.buildname, disas.buildid, disas.transform);
		if (planetxml.shipmetal < planetxml.shiptotalmetal) Progress("Ship", 0, GameObject.FindGameObjectWithTag("Ship").transform);
		FindObjectOfType<Exchange>().block.SetActive(!planetxml.sstationcomplete);
	}

	T Tile<T>(GameObject prefab, Transform page)
	{
		GameObject tile = Instantiate(prefab);
		tile.transform.SetParent(page, false);
		return tile.GetComponent<T>();
	}

	void Machine(string type, int id)
	{
		Upgrade(type, id);
		DRobotTile tile = Tile<DRobotTile>(drobottile, robotpage);
		tile.type = type;
		tile.machineid = id;
	}

	void Upgrade(string type, int id)
	{
		UpgradeTile tile = Tile<UpgradeTile>(upgradetile, upgradepage);
		tile.type = type;
		tile.machineid = id;
		tile.lvl = Level(type, id);
	}

	// An IN PROGRESS tile; its RESUME sends the astronaut back to that work under the same action.
	void Progress(string type, int id, Transform place)
	{
		int k = Array.IndexOf(names, type.Replace("Disas", ""));
		IPTile tile = Tile<IPTile>(iptile, progresspage);
		tile.type = type;
		tile.id = id;
		tile.title.text = locale.langdata[type == names[k] ? 21 : 20] + ": " + locale.langdata[22 + 2 * k] + (slots[k] > 1 ? " #" + (id + 1) : "");
		tile.desc.text = locale.langdata[23 + 2 * k];
		tile.pic.sprite = Resources.Load<Sprite>(icons[k]);
		tile.resumebutton.onClick.AddListener(() => Work(place, k == 5 ? type : type + id));
	}

	// PAUSE (true) and RESUME (false).
	public void Pause(bool paused)
	{
		click.Play();
		pausecanvas.enabled = paused;
		Time.timeScale = paused ? 0f : 1f;
		// PlayerMoves counts an hour in frames: paused, it counts none.
		player.enabled = !paused;
	}

	// QUIT (0, the main menu) and the system map (1), through Loading.
	public void Leave(int scene)
	{
		click.Play();
		SaveXML();
		Time.timeScale = 1f;
		PlayerPrefs.SetInt("Scene", scene);
		PlayerPrefs.Save();
		SceneManager.LoadScene(3);
	}

	// The pause canvas's SOUNDS ("Sound") and MUSIC ("Music") switches.
	public void Switch(string pref)
	{
		PlayerPrefs.SetInt(pref, 1 - PlayerPrefs.GetInt(pref));
		PlayerPrefs.Save();
		Sounds();
		click.Play();
	}

	// The mixer and music as MainMenu.SMSwitch sets them from the prefs, and the switches' texts.
	void Sounds()
	{
		bool soundson = PlayerPrefs.GetInt("Sound") == 1, musicon = PlayerPrefs.GetInt("Music") == 1;
		spacemixer.SetFloat("soundsVol", soundson ? 0f : -80f);
		spacemixer.SetFloat("musicVol", musicon ? 0f : -80f);
		if (!musicon) music.Stop();
		else if (!music.isPlaying) music.Play();
		soundtext.text = locale.langdata[soundson ? 17 : 16];
		musictext.text = locale.langdata[musicon ? 19 : 18];
	}

	// The cause's text from PlayerMoves.Die. GameOver.GameEnd scores (without the bonus for getting
	// home), opens the canvas, resets the planet, deletes Space.rs and saves; its ToMainMenu and
	// DoShare are the canvas's MAIN MENU and SHARE.
	public void GameOver(string type)
	{
		// The help text promises an achievement for each death.
		if (type == locale.langdata[34]) planetxml.ach2complete = true;
		if (type == locale.langdata[35]) planetxml.ach4complete = true;
		SaveXML();
		gameover.statustext.text = type;
		gameover.planetxml = planetxml;
		gameover.spacexml = spacexml;
		gameover.rus = locale.rus;
		gameover.home = false;
		gameover.GameEnd();
		// The reset game's resources, so that a later save keeps the reset.
		Stock();
		// Nothing more happens on the planet (ToMainMenu sets it back to 1).
		Time.timeScale = 0f;
	}

	// The save's resources in the five floats.
	void Stock()
	{
		metal = planetxml.metal;
		organic = planetxml.organic;
		fuel = planetxml.fuel;
		energy = planetxml.energy;
		o2 = planetxml.o2;
	}

	public void SaveXML()
	{
		planetxml.metal = metal;
		planetxml.organic = organic;
		planetxml.fuel = fuel;
		planetxml.energy = energy;
		planetxml.o2 = o2;
		Save("/Planet.rs", planetxml);
	}

	// The DES-encrypted XML of MainMenu.SaveXML, in the data folder Awake chose.
	DESCryptoServiceProvider Des()
	{
		string value = "CHANGEME";
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = Encoding.ASCII.GetBytes(value);
		des.IV = Encoding.ASCII.GetBytes(value);
		return des;
	}

	T Load<T>(string file)
	{
		using (FileStream fs = new FileStream(folder + file, FileMode.Open, FileAccess.Read))
		using (CryptoStream cs = new CryptoStream(fs, Des().CreateDecryptor(), CryptoStreamMode.Read))
			return (T)new XmlSerializer(typeof(T)).Deserialize(cs);
	}

	void Save(string file, object xml)
	{
		using (FileStream fs = new FileStream(folder + file, FileMode.Create, FileAccess.Write))
		using (CryptoStream cs = new CryptoStream(fs, Des().CreateEncryptor(), CryptoStreamMode.Write))
			new XmlSerializer(xml.GetType()).Serialize(cs, xml);
	}
}
