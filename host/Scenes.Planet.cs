/*
 * Scene 2 (OnPlanet), the world: the camera with the planet's core, the astronaut and his module, the
 * backdrop, the robots' work point, the prefabs of the buildings, robots, loot labels and the ship, and
 * the game-over canvas. Its screens are PlanetScreens' (Scenes.Screens.cs).
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static partial class Scenes
{
	// The camera pans over Ground's own 40-wide sprite (OnPlanet's ground under it gets the save's); the module's points left of the inner door (x 0.73), the buildings right of the outer one (6.79), the robots' work point right of their modules (x 11, 15, 19); one loot label prefab serves all.
	static void OnPlanetScene()
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		OnPlanet onplanet = cam.AddComponent<OnPlanet>();
		cam.AddComponent<CameraController>();
		TranslatePlanet locale = onplanet.locale = cam.AddComponent<TranslatePlanet>();
		onplanet.spacemixer = new AudioMixer();

		SpriteRenderer strip = Make<SpriteRenderer>("Ground");
		strip.sprite = new Sprite { name = "Ground", size = new Vector2(40f, 2f) };
		onplanet.ground = Make<SpriteRenderer>("ground", strip.transform);
		onplanet.mountains = Make<SpriteRenderer>("mountains");
		onplanet.sky = Make<SpriteRenderer>("sky");
		onplanet.clouds = Make<SpriteRenderer>("clouds");
		onplanet.clouds2 = Make<SpriteRenderer>("clouds2");
		foreach (SpriteRenderer r in new[] { onplanet.clouds, onplanet.clouds2 })
		{
			LoopingSprite loop = r.gameObject.AddComponent<LoopingSprite>();
			loop.renderer = r;
			loop.scrollSpeed = new Vector2(r == onplanet.clouds ? 0.02f : 0.01f, 0f);
		}

		PlayerMoves player = Make<PlayerMoves>("Astronaut");
		player.tag = "Player";
		player.transform.position = new Vector3(-1f, -1.9f, 0.5f);
		player.onplanet = onplanet;
		player.speed = 0.06f;
		player.gameObject.AddComponent<Animator>().Table("idle", ("walkbool", "walk"), ("sleepbool", "sleep"), ("sitbool", "sit"), ("eatbool", "eat"), ("dancebool", "dance"), ("ttwbool", "work"), ("die", "die"));
		Transform Point(string name, float x)
		{
			Transform t = Make(name).transform;
			t.position = new Vector3(x, -1.9f, 0.5f);
			return t;
		}
		player.point1 = Point("point1", -1.9f);
		player.tvpoint = Point("tvpoint", -0.4f);
		player.eatpoint = Point("eatpoint", -1.4f);
		player.o2point = Point("o2point", 0.3f);
		GameObject Tv(string name)
		{
			Animator a = Make<Animator>(name);
			a.enabled = false;
			a.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			return a.gameObject;
		}
		player.tvcontent = Tv("tvcontent");
		player.tvcontent2 = Tv("tvcontent2");
		player.danceloop = new AudioSource[3];
		for (int i = 0; i < 3; i++)
		{
			AudioSource a = player.danceloop[i] = Make<AudioSource>("danceloop" + i, player.transform);
			a.clip = new AudioClip { length = 60f };
			a.loop = true;
			a.volume = 0f;
		}
		Transform actions = Make("actions").transform;
		player.bsleep = MakeButton("bsleep", actions, null, player.GoSleep);
		player.beat = MakeButton("beat", actions, null, player.GoEat);
		player.bdance = MakeButton("bdance", actions, null, player.RandomDance);
		player.btv = MakeButton("btv", actions, null, player.GoSit);

		Make("RobotWorkPoint").transform.position = new Vector3(20f, -2.02f, 0.6f);

		GameObject loot = Engine.Prefab("Loot");
		Make<Text>("label", loot.transform);
		GameObject Template(string name, string tag, float x)
		{
			GameObject g = Engine.Prefab(name);
			g.tag = tag;
			g.AddComponent<SpriteRenderer>();
			g.transform.position = new Vector3(x, -2.02f, 0.6f);
			return g;
		}
		GameObject block = Template("Roboblock", "Untagged", 11f);
		RobotMoves robot = Make<RobotMoves>("robot", block.transform);
		robot.tag = "Robot";
		robot.home = block.transform;
		robot.robotloot = loot;
		robot.gameObject.AddComponent<Animator>().Table("robotidle", ("work", "robotwalk"), ("home", "robotwalk"));
		robot.gameObject.AddComponent<AudioSource>();
		DroneMoves drone = Make<DroneMoves>("drone", block.transform);
		drone.tag = "Drone";
		drone.transform.localPosition = new Vector3(0f, 2.91f, 0f);
		drone.home = block.transform;
		drone.droneloot = loot;
		drone.gameObject.AddComponent<Animator>().Table("droneidle", ("work", "dronewalk"), ("home", "dronewalk"));
		drone.gameObject.AddComponent<AudioSource>();
		GameObject solar = Template("Solar", "Untagged", 8f);
		solar.AddComponent<Solar>().solarloot = loot;
		GameObject ponica = Template("Ponica", "Ponica", -6.49f);
		ponica.AddComponent<Ponica>().ponicaloot = loot;
		GameObject o2st = Template("O2station", "O2station", 9.6f);
		o2st.AddComponent<O2station>().o2stloot = loot;
		Make<Cooler>("cooler", o2st.transform);
		Building kit = Template("placeholder", "Untagged", 0f).AddComponent<Building>();
		kit.roboblock = block;
		kit.solarprefab = solar;
		kit.ponicaprefab = ponica;
		kit.o2stprefab = o2st;
		kit.sstationprefab = Template("Synthstation", "Untagged", 24f);
		onplanet.placeholder = kit.gameObject;

		Ship ship = Template("Ship", "Ship", 30f).AddComponent<Ship>();
		ship.ship = ship.GetComponent<SpriteRenderer>();
		ship.ship.sprite = Resources.Load<Sprite>("shipbase");
		SpriteRenderer[] Parts(string name, int count)
		{
			SpriteRenderer[] parts = FlightParts(name, count, ship.transform);
			foreach (SpriteRenderer r in parts) r.sprite = Resources.Load<Sprite>("ship" + name);
			return parts;
		}
		ship.engines = Parts("engine", 4);
		ship.boxes = Parts("box", 5);
		ship.tanks = Parts("tank", 2);
		ship.hyper = Parts("hyper", 1)[0];
		onplanet.ship = ship.gameObject;

		Canvas canvas = Panel("gameovercanvas", null);
		GameOver gameover = onplanet.gameover = canvas.gameObject.AddComponent<GameOver>();
		gameover.enabled = false;
		gameover.gameovercanvas = canvas;
		gameover.statustext = Make<Text>("statustext", canvas.transform);
		gameover.scoretext = Make<Text>("scoretext", canvas.transform);
		gameover.titletext = locale.gotitle = Make<Text>("gotitle", canvas.transform);
		gameover.hscoretext = locale.gohigh = Make<Text>("gohigh", canvas.transform);
		gameover.ifotext = locale.goinfo = Make<Text>("goinfo", canvas.transform);
		gameover.mmtext = locale.gomm = MakeButton("gomainmenu", canvas.transform, "gomm", gameover.ToMainMenu).GetComponentInChildren<Text>();
		gameover.sharetext = locale.goshare = MakeButton("sharebutton", canvas.transform, "goshare", gameover.DoShare).GetComponentInChildren<Text>();
		locale.gotitle.text = "ИГРА ОКОНЧЕНА";
		locale.gohigh.text = "НОВЫЙ РЕКОРД";
		locale.goinfo.text = "Вы можете сравнить свои результаты с результатами других игроков в главном меню";
		locale.gomm.text = "ГЛАВНОЕ МЕНЮ";
		locale.goshare.text = "ПОДЕЛИТЬСЯ";

		PlanetScreens(onplanet);
	}
}
