/*
 * The scene setups: what the engine's scene files would hold, made in code. Each setup makes only
 * what its scene's scripts look up or use; public engine fields left null get blank objects named
 * after the field from the engine stand-in.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Register hands each setup below to Engine.AddScene with its number and name. Most of the wiring
/// is plain field assignment on the game's scripts. Russian fills Text fields by reflection, and
/// FlightShip sets fields through dynamic binding.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Start calls this before Engine.Load(0). The numbers matter beyond this list, because
	/// PlanetScreens' quit and map buttons pass 0 and 1 to OnPlanet.Leave.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene(0, "MainMenu", MainMenuScene);
		Engine.AddScene(1, "SpaceMap", SpaceMapScene);
		Engine.AddScene(2, "OnPlanet", OnPlanetScene);
		Engine.AddScene(3, "Loading", LoadingScene);
		Engine.AddScene(4, "Story", StoryScene);
		Engine.AddScene(5, "ShipStart", ShipStartScene);
		Engine.AddScene(6, "ShipLanding", ShipLandingScene);
		Engine.AddScene(7, "GameOver", GameOverScene);
	}

	/// <summary>An object in the scene, under a parent when one is given.</summary>
	static GameObject Make(string name, Transform parent = null)
	{
		// Without a parent the object stays at the top level. SetParent with false keeps the
		// object's local position, rotation and scale rather than its world ones.
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	/// <summary>
	/// Returns the added component, so callers that need the object itself go through its
	/// gameObject or transform.
	/// </summary>
	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Loads name0 to name(count-1): Sprites("planet", 6) asks for planet0 through planet5. The
	/// array keeps one slot per index, whatever each Load returns.
	/// </summary>
	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = Resources.Load<Sprite>(name + i);
		return list;
	}

	/// <summary>A panel's Canvas, closed until a button opens it.</summary>
	static Canvas Panel(string name, Transform parent)
	{
		// Used for every panel a script opens by enabling its Canvas. A closed panel still shows
		// as "canvas <name> off" in the host's show command.
		Canvas c = Make<Canvas>(name, parent);
		c.enabled = false;
		return c;
	}

	// 0: the menu object (MainMenu, TranslateMM, Purchaser) with its panels closed, the "Music" prefab, the backdrop, the camera with FPS and screenshots.
	static void MainMenuScene()
	{
		// The music prefab gets a looping AudioSource with a 120-second clip, and menu.musicprefab
		// points at that source.
		GameObject music = Engine.Prefab("Music");
		AudioSource track = music.AddComponent<AudioSource>();
		track.clip = new AudioClip { length = 120f };
		track.loop = true;
		music.AddComponent<GoogleAnalyticsV4>();
		// MainMenu, TranslateMM and Purchaser share one object. The host's call command finds each
		// one by its type name among the active objects' components.
		GameObject root = Make("MainMenu");
		Transform t = root.transform;
		MainMenu menu = root.AddComponent<MainMenu>();
		TranslateMM translate = root.AddComponent<TranslateMM>();
		root.AddComponent<Purchaser>();
		menu.musicprefab = track;
		// MainMenu and TranslateMM hold the same Canvas in two fields, so enabling or disabling it
		// through one is seen by the other.
		menu.maincanv = translate.uicanv = Make<Canvas>("maincanv", t);
		menu.settingcanv = Panel("settingcanv", t);
		menu.loadingcanv = Panel("loadingcanv", t);
		menu.helpcanv = Panel("helpcanv", t);
		menu.infocanv = Panel("infocanv", t);
		menu.shopcanv = Panel("shopcanv", t);
		menu.clearcanv = Panel("clearcanv", t);
		menu.feedcanv = Panel("feedcanv", t);
		translate.langcanv = Panel("langcanv", t);
		// The menu's Russian start texts are ChangeLang's; a first start keeps no language.
		bool chosen = PlayerPrefs.HasKey("Lang");
		string lang = PlayerPrefs.GetString("Lang");
		// With an empty table the split yields no lines. Only the first loop runs, making a Text
		// for each of TranslateMM's null Text fields so that ChangeLang has objects to write into.
		Russian(translate, "");
		translate.ChangeLang("RU");
		if (chosen) PlayerPrefs.SetString("Lang", lang);
		else PlayerPrefs.DeleteKey("Lang");
		// The rus toggle is made after ChangeLang has run, and it starts on.
		menu.rus = Make<Toggle>("rus", t);
		menu.rus.isOn = true;
		// Planets is a top-level object. Each sprite list is loaded by the index scheme of
		// Sprites: three of most kinds, six planets and two shadows.
		MainPlanets planets = Make<MainPlanets>("Planets");
		planets.nebulas = Sprites("nebula", 3);
		planets.suns = Sprites("sun", 3);
		planets.stars = Sprites("stars", 3);
		planets.bigstars = Sprites("bigstars", 3);
		planets.planets = Sprites("planet", 6);
		planets.shadows = Sprites("shadow", 2);
		// The camera is tagged MainCamera, and HiResScreenShots is given that same Camera as its
		// maincamera.
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<FPS>();
		cam.gameObject.AddComponent<HiResScreenShots>().maincamera = cam;
	}

	// 3: Ads before Loading on one object, so the ad service is set up when Loading draws its chance of an ad.
	static void LoadingScene()
	{
		GameObject root = Make("Loading");
		Ads ads = root.AddComponent<Ads>();
		// Both scripts share the root object, and Ads' three panels are made closed under it.
		ads.warning = Panel("warning", root.transform);
		ads.noads = Panel("noads", root.transform);
		ads.award = Panel("award", root.transform);
		Loading loading = root.AddComponent<Loading>();
		loading.nebulas = Sprites("nebula", 3);
		loading.bigstars = Sprites("bigstars", 3);
		loading.stars = Sprites("stars", 3);
		// Russian first makes a Text under the root for each of Loading's null Text fields. Only
		// the one named loading then gets a start text.
		Russian(loading, "loading: ЗАГРУЗКА");
	}

	// 4: the story; its next button steps it (Screen2), the shadow has a renderer, the blackout starts clear.
	static void StoryScene()
	{
		StoryScript story = Make<StoryScript>("Story");
		// The button's listener calls Screen2 directly, so the host's "click nextbutton" steps the
		// story without any wiring in the script itself.
		story.nextbutton = Make<Button>("nextbutton", story.transform);
		story.nextbutton.onClick.AddListener(story.Screen2);
		story.shadow = Make<SpriteRenderer>("shadow", story.transform).gameObject;
		// A material with alpha 0, fully transparent black.
		story.tempMaterial = new Material { color = new Color(0f, 0f, 0f, 0f) };
		// The table's two lines split on the newline, giving skiptext and next their texts.
		Russian(story, "skiptext: Пропустить\nnext: Далее");
	}

	// SpaceMap, XmlScript, TranslateMap, PlanetNames, Tutorial1 on one object; six planets on rotating points around the sun.
	static void SpaceMapScene()
	{
		GameObject o = Make("SpaceMap");
		// XmlScript and TranslateMap are set into SpaceMap's own fields as components of the same
		// object.
		SpaceMap map = o.AddComponent<SpaceMap>();
		map.spacexml = o.AddComponent<XmlScript>();
		map.locale = o.AddComponent<TranslateMap>();
		o.AddComponent<PlanetNames>();
		Tutorial1 tutorial = o.AddComponent<Tutorial1>();
		// Tutorial1 starts disabled. Its fields are still wired further down, and the tutorial
		// master is pointed at its objects at the end of this setup.
		tutorial.enabled = false;

		map.sun = Make<Renderer>("Sun").gameObject;
		map.planets = new GameObject[6];
		map.points = new Transform[6];
		// Each planet is a child of its point, offset 1 + 0.5·i along x. Planet0 sits 1 from
		// Point0 and Planet5 sits 3.5 from Point5, so turning a point swings its planet around it.
		for (int i = 0; i < 6; i++)
		{
			map.points[i] = Make("Point" + i).transform;
			map.planets[i] = Make<Renderer>("Planet" + i, map.points[i]).gameObject;
			map.planets[i].transform.localPosition = new Vector3(1f + i * 0.5f, 0f, 0f);
		}
		// Four materials named planet0 to planet3, each with a black _EmissionColor.
		map.planetmats = new Material[4];
		for (int i = 0; i < 4; i++)
		{
			map.planetmats[i] = new Material { name = "planet" + i };
			map.planetmats[i].SetColor("_EmissionColor", Color.black);
		}
		// These lists use the Map/ prefix, so they load different sprites from the menu's nebula,
		// stars and bigstars lists.
		map.psprites = Sprites("Map/planet", 4);
		map.nebulas = Sprites("Map/nebula", 3);
		map.stars = Sprites("Map/stars", 3);
		map.bigstars = Sprites("Map/bigstars", 3);

		map.currentprefab = Engine.Prefab("Current");
		// The Current prefab's label text is set here, under the prefab's own transform.
		Make<Text>("youarehere", map.currentprefab.transform).text = "ВЫ ЗДЕСЬ";

		// All four canvases sit under the SpaceMap object. Only uicanv starts enabled, as the next
		// line turns the other three off.
		map.uicanv = Make<Canvas>("uicanv", o.transform);
		map.iplanetcanv = Make<Canvas>("iplanetcanv", o.transform);
		map.completecanv = Make<Canvas>("completecanv", o.transform);
		map.cargocanv = Make<Canvas>("cargocanv", o.transform);
		map.iplanetcanv.enabled = map.completecanv.enabled = map.cargocanv.enabled = false;
		// With a null label these two buttons get no Text child. They call map.Close and
		// map.GameOver when clicked.
		map.closebutton = MakeButton("closebutton", map.uicanv.transform, null, map.Close);
		map.completebutton = MakeButton("completebutton", map.completecanv.transform, null, map.GameOver);
		// Each table line is split at its first ": " only. Example: "completetext: Чтобы вас
		// отправили на Землю, выполните следующие цели:" sets completetext to everything after the
		// first separator, so the trailing colon is kept.
		Russian(map.locale, """
			bhome: ДОМОЙ!
			bdetect: НЕ ВИДНО
			bclose: ЗАКРЫТЬ
			pinfotitle: МОДЕЛЬ ПЛАНЕТЫ
			bcomplete: ЛЕТЕТЬ
			completetitle: ЦЕЛИ
			completetext: Чтобы вас отправили на Землю, выполните следующие цели:
			cargotitle: ЗАГРУЗКА В ТРЮМ
			bcargo: ЛЕТЕТЬ
			rbb: Блок роботов:
			solar: Солнечная панель:
			o2st: Станция добычи кислорода:
			synth: Станция синтеза
			ponica: Гидропоника
			metal: Металлы:
			fuel: Топливо:
			organic: Органика:
			o2: Кислород:
			energy: Энергия:
			""");
		// Ten buttons, OrganicPlus to EnergyMinus, are all made under cargocanv, and each is given
		// the same SpaceMap.
		foreach (string cargo in new[] { "Organic", "Metal", "Fuel", "O2", "Energy" })
		{
			Make<PlusMinus>(cargo + "Plus", map.cargocanv.transform).spacemap = map;
			Make<PlusMinus>(cargo + "Minus", map.cargocanv.transform).spacemap = map;
		}

		// Tutorial1's objects hang under uicanv, and its pinfo group hangs under iplanetcanv, so
		// they follow those canvases.
		tutorial.uicanv = map.uicanv.gameObject;
		tutorial.uidark = Make("uidark", map.uicanv.transform);
		tutorial.uitext = Make("uitext", map.uicanv.transform);
		tutorial.skip = Make("skip", map.uicanv.transform);
		Make<Text>("skiptext", tutorial.skip.transform).text = "Пропустить обучение";
		tutorial.pinfocanv = Make("pinfocanv", map.iplanetcanv.transform);
		tutorial.pinfodark = Make("pinfodark", tutorial.pinfocanv.transform);
		tutorial.pinfotext = Make("pinfotext", tutorial.pinfocanv.transform);
		// All six start inactive. Deactivating pinfocanv also hides pinfodark and pinfotext, which
		// are its children.
		foreach (GameObject g in new[] { tutorial.uidark, tutorial.uitext, tutorial.skip, tutorial.pinfocanv, tutorial.pinfodark, tutorial.pinfotext }) g.SetActive(false);
		// The tutorial master is pointed at Tutorial1's canvas, dark backdrop and text.
		// PlanetScreens later overwrites these same three fields with Tutorial2's hint objects, so
		// the scene loaded last sets them.
		HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas = tutorial.uicanv;
		HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI = tutorial.uidark;
		HardCodeLab.TutorialMaster.tutorial.tmObject.textUI = tutorial.uitext;
	}

	// The camera pans over Ground's own 40-wide sprite (OnPlanet's ground under it gets the save's); the module's points left of the inner door (x 0.73), the buildings right of the outer one (6.79), the robots' work point right of their modules (x 11, 15, 19); one loot label prefab serves all.
	static void OnPlanetScene()
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		// OnPlanet, CameraController and TranslatePlanet share the camera object. TranslatePlanet
		// is stored both in onplanet.locale and in a local that later setups here write through.
		OnPlanet onplanet = cam.AddComponent<OnPlanet>();
		cam.AddComponent<CameraController>();
		TranslatePlanet locale = onplanet.locale = cam.AddComponent<TranslatePlanet>();
		onplanet.spacemixer = new AudioMixer();

		SpriteRenderer strip = Make<SpriteRenderer>("Ground");
		// The sprite is constructed with only a name and a 40 by 2 size. The ground renderer below
		// is a child of this strip.
		strip.sprite = new Sprite { name = "Ground", size = new Vector2(40f, 2f) };
		onplanet.ground = Make<SpriteRenderer>("ground", strip.transform);
		onplanet.mountains = Make<SpriteRenderer>("mountains");
		onplanet.sky = Make<SpriteRenderer>("sky");
		onplanet.clouds = Make<SpriteRenderer>("clouds");
		onplanet.clouds2 = Make<SpriteRenderer>("clouds2");
		// Both cloud layers scroll along x only: clouds at 0.02 and clouds2 at 0.01, half as fast.
		foreach (SpriteRenderer r in new[] { onplanet.clouds, onplanet.clouds2 })
		{
			LoopingSprite loop = r.gameObject.AddComponent<LoopingSprite>();
			loop.renderer = r;
			loop.scrollSpeed = new Vector2(r == onplanet.clouds ? 0.02f : 0.01f, 0f);
		}

		PlayerMoves player = Make<PlayerMoves>("Astronaut");
		// The Player tag is what PlanetScreens looks up, so the astronaut must exist before that
		// call at the end of this setup.
		player.tag = "Player";
		player.transform.position = new Vector3(-1f, -1.9f, 0.5f);
		player.onplanet = onplanet;
		player.speed = 0.06f;
		player.gameObject.AddComponent<Animator>().Table("idle", ("walkbool", "walk"), ("sleepbool", "sleep"), ("sitbool", "sit"), ("eatbool", "eat"), ("dancebool", "dance"), ("ttwbool", "work"), ("die", "die"));
		// Each point is made at the player's own height and depth (-1.9, 0.5), so only x differs.
		// point1 sits at -1.9, tvpoint at -0.4, eatpoint at -1.4 and o2point at 0.3.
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
		// Each TV object starts with both its Animator and its SpriteRenderer disabled.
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
		// Three looping 60-second sources are made under the astronaut, each starting at volume 0.
		for (int i = 0; i < 3; i++)
		{
			AudioSource a = player.danceloop[i] = Make<AudioSource>("danceloop" + i, player.transform);
			a.clip = new AudioClip { length = 60f };
			a.loop = true;
			a.volume = 0f;
		}
		// The four action buttons have no label and call the astronaut's GoSleep, GoEat,
		// RandomDance and GoSit.
		Transform actions = Make("actions").transform;
		player.bsleep = MakeButton("bsleep", actions, null, player.GoSleep);
		player.beat = MakeButton("beat", actions, null, player.GoEat);
		player.bdance = MakeButton("bdance", actions, null, player.RandomDance);
		player.btv = MakeButton("btv", actions, null, player.GoSit);

		// This object is made by name only; no field here holds it.
		Make("RobotWorkPoint").transform.position = new Vector3(20f, -2.02f, 0.6f);

		// One Loot prefab with a label Text is handed to the robot, drone, solar, ponica and O2
		// station scripts alike.
		GameObject loot = Engine.Prefab("Loot");
		Make<Text>("label", loot.transform);
		// A template is a prefab with a tag, a SpriteRenderer and a position on the building line
		// at y -2.02, depth 0.6. Only x differs between templates.
		GameObject Template(string name, string tag, float x)
		{
			GameObject g = Engine.Prefab(name);
			g.tag = tag;
			g.AddComponent<SpriteRenderer>();
			g.transform.position = new Vector3(x, -2.02f, 0.6f);
			return g;
		}
		// The robot and drone are children of the block, and both use the block's transform as
		// home. The drone sits 2.91 above the block.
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
		// Solar sits at x 8, Ponica at -6.49 and O2station at 9.6. Ponica and O2station carry tags
		// of their own names, and the O2 station gets a Cooler child.
		GameObject solar = Template("Solar", "Untagged", 8f);
		solar.AddComponent<Solar>().solarloot = loot;
		GameObject ponica = Template("Ponica", "Ponica", -6.49f);
		ponica.AddComponent<Ponica>().ponicaloot = loot;
		GameObject o2st = Template("O2station", "O2station", 9.6f);
		o2st.AddComponent<O2station>().o2stloot = loot;
		Make<Cooler>("cooler", o2st.transform);
		// Building sits on an untagged placeholder template at x 0. It holds the four templates
		// above plus a Synthstation template at x 24, and onplanet.placeholder is that same
		// object.
		Building kit = Template("placeholder", "Untagged", 0f).AddComponent<Building>();
		kit.roboblock = block;
		kit.solarprefab = solar;
		kit.ponicaprefab = ponica;
		kit.o2stprefab = o2st;
		kit.sstationprefab = Template("Synthstation", "Untagged", 24f);
		onplanet.placeholder = kit.gameObject;

		// The Ship template's own SpriteRenderer becomes ship.ship and is given the shipbase
		// sprite.
		Ship ship = Template("Ship", "Ship", 30f).AddComponent<Ship>();
		ship.ship = ship.GetComponent<SpriteRenderer>();
		ship.ship.sprite = Resources.Load<Sprite>("shipbase");
		// Parts makes disabled renderers through FlightParts and gives every part of a kind the
		// same sprite. Example: all four engines load shipengine.
		SpriteRenderer[] Parts(string name, int count)
		{
			SpriteRenderer[] parts = FlightParts(name, count, ship.transform);
			foreach (SpriteRenderer r in parts) r.sprite = Resources.Load<Sprite>("ship" + name);
			return parts;
		}
		ship.engines = Parts("engine", 4);
		ship.boxes = Parts("box", 5);
		ship.tanks = Parts("tank", 2);
		// A one-part array is made, and its only element becomes the hyperdrive.
		ship.hyper = Parts("hyper", 1)[0];
		onplanet.ship = ship.gameObject;

		// With a null parent the game-over canvas is a top-level, closed panel. Its GameOver
		// script starts disabled.
		Canvas canvas = Panel("gameovercanvas", null);
		GameOver gameover = onplanet.gameover = canvas.gameObject.AddComponent<GameOver>();
		gameover.enabled = false;
		gameover.gameovercanvas = canvas;
		gameover.statustext = Make<Text>("statustext", canvas.transform);
		gameover.scoretext = Make<Text>("scoretext", canvas.transform);
		// Each chained assignment puts the same Text into GameOver's field and TranslatePlanet's
		// field. A text written through either script shows on that one object.
		gameover.titletext = locale.gotitle = Make<Text>("gotitle", canvas.transform);
		gameover.hscoretext = locale.gohigh = Make<Text>("gohigh", canvas.transform);
		gameover.ifotext = locale.goinfo = Make<Text>("goinfo", canvas.transform);
		// MakeButton returns the Button, and GetComponentInChildren finds the label Text made
		// under it, here named gomm.
		gameover.mmtext = locale.gomm = MakeButton("gomainmenu", canvas.transform, "gomm", gameover.ToMainMenu).GetComponentInChildren<Text>();
		gameover.sharetext = locale.goshare = MakeButton("sharebutton", canvas.transform, "goshare", gameover.DoShare).GetComponentInChildren<Text>();
		locale.gotitle.text = "ИГРА ОКОНЧЕНА";
		locale.gohigh.text = "НОВЫЙ РЕКОРД";
		locale.goinfo.text = "Вы можете сравнить свои результаты с результатами других игроков в главном меню";
		locale.gomm.text = "ГЛАВНОЕ МЕНЮ";
		locale.goshare.text = "ПОДЕЛИТЬСЯ";

		// This call must come last: it looks up the astronaut by tag and reads onplanet.ship and
		// onplanet.locale, all set above.
		PlanetScreens(onplanet);
	}

	// Buttons: Tutorial2's (bcraft opens the menu, bclose, bpause, bmap, ...), create<kind>, and pause's resume, quit, sounds, music; panels closed until opened.
	static void PlanetScreens(OnPlanet onplanet)
	{
		// The lookup finds the astronaut made by OnPlanetScene.
		PlayerMoves player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMoves>();
		TranslatePlanet locale = onplanet.locale;
		// A top-level uicanv made as an enabled Canvas, not a closed Panel; every other screen
		// below hangs under it.
		Transform ui = Make<Canvas>("uicanv").transform;

		Canvas menu = Panel("menucanv", ui);
		Transform craft = Make("craftpage", menu.transform).transform;
		// A C# foreach gives each pass its own b, so each lambda keeps its own kind. Example:
		// createo2station calls Craft("O2station").
		foreach (string b in new[] { "Roboblock", "Solar", "Ponica", "O2station", "Synthstation" })
		{
			MakeButton("create" + b.ToLower(), craft, "createtext", () => onplanet.Craft(b));
		}
		onplanet.upgradepage = Make("upgradepage", menu.transform).transform;
		onplanet.robotpage = Make("robotpage", menu.transform).transform;
		// The synth page is the Exchange script's object. Its block child holds TranslatePlanet's
		// chblock Text.
		Exchange exchange = Make<Exchange>("synthpage", menu.transform);
		onplanet.disaspage = Make("disaspage", menu.transform).transform;
		onplanet.progresspage = Make("progresspage", menu.transform).transform;
		exchange.onplanet = onplanet;
		exchange.block = Make("block", exchange.transform);
		locale.chblock = Make<Text>("chblock", exchange.block.transform);
		// Six counters start at "0": fuel1 and energy1, organic2 and fuel2, o23 and fuel3.
		exchange.fuel1 = Zero("fuel1", exchange.transform);
		exchange.energy1 = Zero("energy1", exchange.transform);
		exchange.organic2 = Zero("organic2", exchange.transform);
		exchange.fuel2 = Zero("fuel2", exchange.transform);
		exchange.o23 = Zero("o23", exchange.transform);
		exchange.fuel3 = Zero("fuel3", exchange.transform);

		// The tile prefabs get buttons with labels but no listener (null click). The level images
		// lvl2 to lvl5 start disabled.
		UpgradeTile upgrade = Engine.Prefab("UpgradeTile").AddComponent<UpgradeTile>();
		upgrade.upgradebutton = MakeButton("upgradebutton", upgrade.transform, "upgradetext", null);
		upgrade.lvl2 = Off(Make<Image>("lvl2", upgrade.transform));
		upgrade.lvl3 = Off(Make<Image>("lvl3", upgrade.transform));
		upgrade.lvl4 = Off(Make<Image>("lvl4", upgrade.transform));
		upgrade.lvl5 = Off(Make<Image>("lvl5", upgrade.transform));
		DRobotTile robot = Engine.Prefab("DRobotTile").AddComponent<DRobotTile>();
		robot.workbutton = MakeButton("workbutton", robot.transform, "worktext", null);
		robot.homebutton = MakeButton("homebutton", robot.transform, "hometext", null);
		DisasTile disas = Engine.Prefab("DisasTile").AddComponent<DisasTile>();
		disas.disasbutton = MakeButton("disasbutton", disas.transform, "disastext", null);
		IPTile progress = Engine.Prefab("IPTile").AddComponent<IPTile>();
		progress.resumebutton = MakeButton("resumebutton", progress.transform, "resumetext", null);
		onplanet.upgradetile = upgrade.gameObject;
		onplanet.drobottile = robot.gameObject;
		onplanet.disastile = disas.gameObject;
		onplanet.iptile = progress.gameObject;

		// The pause buttons call Pause(false), Leave(0), Switch("Sound") and Switch("Music").
		// Their label Texts go into the locale and OnPlanet fields.
		onplanet.pausecanvas = Panel("pausecanvas", ui);
		Transform pause = onplanet.pausecanvas.transform;
		locale.ptitle = Make<Text>("ptitle", pause);
		locale.pcontinue = MakeButton("resume", pause, "pcontinue", () => onplanet.Pause(false)).GetComponentInChildren<Text>();
		locale.pexit = MakeButton("quit", pause, "pexit", () => onplanet.Leave(0)).GetComponentInChildren<Text>();
		onplanet.soundtext = MakeButton("sounds", pause, "soundtext", () => onplanet.Switch("Sound")).GetComponentInChildren<Text>();
		onplanet.musictext = MakeButton("music", pause, "musictext", () => onplanet.Switch("Music")).GetComponentInChildren<Text>();

		// Science's learncanv field is the Canvas of its own panel, which is what blearn enables.
		Science science = Panel("learncanv", ui).gameObject.AddComponent<Science>();
		science.learncanv = science.GetComponent<Canvas>();
		science.onplanet = onplanet;
		science.trplanet = locale;
		Shipproject project = Panel("shipcanv", ui).gameObject.AddComponent<Shipproject>();
		project.onplanet = onplanet;
		project.player = player;
		project.ship = onplanet.ship;
		ManualLoot loot = Panel("lootcanv", ui).gameObject.AddComponent<ManualLoot>();
		loot.onplanet = onplanet;
		// The Ads setup here mirrors LoadingScene and adds an award button, hidden, that calls
		// AdsWarning. The four close and answer buttons are wired to the panels they sit in.
		Ads ads = Make<Ads>("Ads", ui);
		ads.onplanet = onplanet;
		ads.warning = Panel("warning", ads.transform);
		ads.noads = Panel("noads", ads.transform);
		ads.award = Panel("award", ads.transform);
		ads.awardbutton = MakeButton("awardbutton", ads.transform, "awardtext", ads.AdsWarning).gameObject;
		ads.awardbutton.SetActive(false);
		MakeButton("adsyes", ads.warning.transform, null, ads.AdsYes);
		MakeButton("adsno", ads.warning.transform, null, ads.AdsNo);
		MakeButton("noadsclose", ads.noads.transform, null, ads.NoAdsClose);
		MakeButton("awardclose", ads.award.transform, null, ads.AwardClose);
		Russian(ads, """
			titleads: ПОДАРОК
			titleno: НЕУДАЧА
			titleaward: НАГРАДА
			infoads: Хотите посмотреть видео и получить ресурсы в награду?
			infono: Извините, сейчас нет доступной рекламы. Но мы ее ищем, пожалуйста, зайдите позже!
			""");

		Tutorial2 tutorial = Make<Tutorial2>("Tutorial2", ui);
		tutorial.enabled = false;
		// bcraft enables the menu Canvas before calling Menu, so Menu runs with the menu already
		// open.
		tutorial.bcraft = MakeButton("bcraft", ui, null, () => { menu.enabled = true; onplanet.Menu(); });
		// Closing the menu is the scene's trigger of the tutorial's frame 4, after the robot module's CREATE.
		tutorial.bclose = MakeButton("bclose", menu.transform, null, () =>
		{
			menu.enabled = false;
			// Only steps when a tutorial is set (id not -1) and its current frame is 4. Otherwise
			// closing the menu just hides it.
			if (HardCodeLab.TutorialMaster.tutorial.id != -1 && HardCodeLab.TutorialMaster.frame.id == 4) HardCodeLab.TutorialMaster.frame.Next();
		});
		tutorial.bpause = MakeButton("bpause", ui, null, () => onplanet.Pause(true));
		tutorial.bmap = MakeButton("bmap", ui, null, () => onplanet.Leave(1));
		tutorial.blearn = MakeButton("blearn", ui, null, () => science.learncanv.enabled = true);
		tutorial.bship = MakeButton("bship", ui, null, () => { project.GetComponent<Canvas>().enabled = true; project.CheckBlock(); });
		tutorial.brobots = MakeButton("brobots", ui, null, () => { loot.GetComponent<Canvas>().enabled = true; loot.NextHour(); });
		// The complete button's label Text is also TranslatePlanet's tutgo, and the button object
		// starts inactive.
		tutorial.bcomplete = MakeButton("bcomplete", ui, "tutgo", tutorial.CompleteTutorial);
		locale.tutgo = tutorial.bcomplete.GetComponentInChildren<Text>();
		tutorial.bcomplete.gameObject.SetActive(false);
		// Four hidden hints are made. The out parameters write the dark and text objects straight
		// into Tutorial2's fields. canvrbb sits under the craft page and canvcraft under the menu.
		tutorial.canv = Hint(ui, "", out tutorial.dark, out tutorial.text);
		tutorial.canvright = Hint(ui, "right", out tutorial.darkright, out tutorial.textright);
		tutorial.canvrbb = Hint(craft, "rbb", out tutorial.darkrbb, out tutorial.textrbb);
		tutorial.canvcraft = Hint(menu.transform, "craft", out tutorial.darkcraft, out tutorial.textcraft);
		// These replace the tutorial master objects that SpaceMapScene set, pointing the master at
		// Tutorial2's main hint.
		HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas = tutorial.canv;
		HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI = tutorial.dark;
		HardCodeLab.TutorialMaster.tutorial.tmObject.textUI = tutorial.text;
		Russian(science, """
			header: ЗНАНИЯ
			title1: МЕТАЛЛУРГИЯ
			desc1: Знания металлургии влияют на количество металла, добываемого роботами.
			button1: ИЗУЧИТЬ
			progress1: Прогресс:
			title2: БОТАНИКА
			desc2: Знания ботаники позволяют добывать больше кислорода и органики.
			button2: ИЗУЧИТЬ
			progress2: Прогресс:
			title3: НЕФТЕДОБЫЧА
			desc3: Знания нефтедобычи позволяют добывать больше топлива.
			button3: ИЗУЧИТЬ
			progress3: Прогресс:
			""");
		// ptitle, chblock, tutgo and the game-over Texts were set above, so they keep their
		// objects and only get text here. Every other named field gets a new Text under the camera
		// object.
		Russian(locale, """
			ptitle: ПАУЗА
			pcontinue: ПРОДОЛЖИТЬ
			pexit: ВЫЙТИ
			shtitle: ПРОЕКТ КОРАБЛЯ
			shbuild: ПОСТРОИТЬ
			shblock: Корабль можно улучшить после постройки
			shengine1: Двигатели:
			shengine2: Снижают затраты топлива на взлет/полет.
			shbox1: Контейнеры:
			shbox2: Служат трюмом.
			shtank1: Топливные баки:
			shtank2: Позволяют взять больше топлива.
			shhyper1: Гипердвигатель:
			shhyper2: Позволяет вернуться домой.
			loottitle: УПРАВЛЕНИЕ РОБОТАМИ
			lootnext: ДАЛЕЕ
			lootblock: Передача данных...
			lootr1: РОБОТ №1
			lootr2: РОБОТ №2
			lootr3: РОБОТ №3
			lootstate1: Статус
			lootstate2: Статус
			lootstate3: Статус
			lootyes1: ДА
			lootyes2: ДА
			lootyes3: ДА
			lootno1: НЕТ
			lootno2: НЕТ
			lootno3: НЕТ
			page1: ПОСТРОЙКА
			page2: УЛУЧШЕНИЯ
			page3: РОБОТЫ
			page4: СИНТЕЗ
			page5: РАЗБОРКА
			page6: В ПРОЦЕССЕ
			crsolardesc: Добывает электроэнергию в зависимости от времени суток и расстояния от планеты до звезды.
			crsolarcost: Стоимость создания: 100 ед. металла
			crsolarcreate: СОЗДАТЬ
			crrbbdesc: Состоит из базы для выгрузки/зарядки, робота-добытчика и дрона-исследователя.
			crrbbcost: Стоимость создания: 200 ед. металла
			crrbbcreate: СОЗДАТЬ
			crponicadesc: Вырабатывает кислород и, по мере созревания, органику.
			crponicacost: Стоимость создания: 100 ед. металла, 30 ед. органики.
			crponicacreate: СОЗДАТЬ
			cro2desc: Перерабатывает атмосферу (если она есть) в кислород.
			cro2cost: Стоимость создания: 200 ед. металла
			cro2create: СОЗДАТЬ
			crsynthdesc: Перерабатывает одни ресурсы в другие.
			crsynthcost: Стоимость создания: 300 ед. металла
			crsynthcreate: СОЗДАТЬ
			chblock: Синтез станет доступен, когда будет построена станция синтеза
			ch1title: ТОПЛИВО -> ЭНЕРГИЯ
			ch1desc: Синтез энергии из топлива
			ch1button: СИНТЕЗ
			ch2title: ОРГАНИКА -> ТОПЛИВО
			ch2desc: Синтез топлива из органики
			ch2button: СИНТЕЗ
			ch3title: КИСЛОРОД -> ТОПЛИВО
			ch3desc: Синтез топлива из кислорода
			ch3button: СИНТЕЗ
			tutgo: ВПЕРЕД!
			""");
	}

	/// <summary>
	/// The Russian start texts that the scene file gives a script's Texts, a "field: text" line each.
	/// The Texts that the setup made none for are made here, under the script's object, as the
	/// engine stand-in would fill them.
	/// </summary>
	static void Russian(Component script, string table)
	{
		// Only public fields of exactly type Text that are still null get a new Text, named after
		// the field, under the script's object. This must run before the second loop, so that
		// every field in the table has an object to write into.
		foreach (FieldInfo f in script.GetType().GetFields())
		{
			if (f.FieldType == typeof(Text) && f.GetValue(script) == null) f.SetValue(script, Make<Text>(f.Name, script.transform));
		}
		foreach (string line in table.Split('\n', StringSplitOptions.RemoveEmptyEntries))
		{
			// A count of 2 splits at the first ": " only. Example: "header: ЗНАНИЯ" gives header
			// and ЗНАНИЯ, and that field's Text takes the second part.
			string[] pair = line.Split(": ", 2);
			((Text)script.GetType().GetField(pair[0]).GetValue(script)).text = pair[1];
		}
	}

	/// <summary>A button, with its label (a Text under it, where the scripts write it) when it has one, and what a click does.</summary>
	static Button MakeButton(string name, Transform parent, string label, UnityAction click)
	{
		// A null label gives the button no Text child, and a null click adds no listener. A label
		// Text starts with no text.
		Button b = Make<Button>(name, parent);
		if (label != null) Make<Text>(label, b.transform);
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	/// <summary>
	/// Used for the exchange counters, which start at "0".
	/// </summary>
	static Text Zero(string name, Transform parent)
	{
		Text t = Make<Text>(name, parent);
		t.text = "0";
		return t;
	}

	/// <summary>
	/// Returns its argument, so a component can be disabled inside a field assignment.
	/// </summary>
	static T Off<T>(T b) where T : Behaviour
	{
		b.enabled = false;
		return b;
	}

	/// <summary>A tutorial hint: its canvas with the dark backdrop and the text, hidden.</summary>
	static GameObject Hint(Transform parent, string suffix, out GameObject dark, out GameObject text)
	{
		GameObject canv = Make("canv" + suffix, parent);
		dark = Make("dark" + suffix, canv.transform);
		text = Make("text" + suffix, canv.transform);
		// Deactivating canv also hides dark and text in the hierarchy, though each stays active in
		// itself.
		canv.SetActive(false);
		return canv;
	}

	// Take-off from the planet left: the ship on the ground, the start sound waited on.
	static void ShipStartScene()
	{
		ShipStart s = Make<ShipStart>("ShipStart");
		// The ship starts at y -1.57 here and at 9 for landing.
		FlightShip(s, -1.57f);
		s.astart = FlightSound("astart");
	}

	// Landing on the planet reached: the ship coming down from above, the landing sound waited on.
	static void ShipLandingScene()
	{
		ShipLanding s = Make<ShipLanding>("ShipLanding");
		FlightShip(s, 9f);
		s.alanding = FlightSound("alanding");
	}

	// The last take-off, the jump past nebula and stars to the Earth and its moon, the score panel (Russian start texts).
	static void GameOverScene()
	{
		GameOver s = Make<GameOver>("GameOver");
		FlightShip(s, -1.57f);
		s.astart = FlightSound("astart");
		// The same fully transparent black material as the story's.
		s.tempMaterial = new Material { color = new Color(0f, 0f, 0f, 0f) };
		s.nebula = Make<SpriteRenderer>("nebula");
		s.stars = Make<SpriteRenderer>("stars");
		s.earth = Make<SpriteRenderer>("earth");
		s.nebula.enabled = s.stars.enabled = s.earth.enabled = false;
		// ParralaxItem is internal to the game's assembly: added and set by name.
		Component rock = Make("asteroid", s.stars.transform).AddComponent(typeof(Cooler).Assembly.GetType("ParralaxItem"));
		rock.GetType().GetField("maxDirection").SetValue(rock, new Vector3(-0.1f, 0.1f, 0f));
		rock.GetType().GetField("rotationAxis").SetValue(rock, Vector3.forward);
		rock.GetType().GetField("rotationSpeed").SetValue(rock, 10f);
		Transform orbit = Make("orbit", s.earth.transform).transform;
		// The moon starts at x 3 with the earth as pivot, the orbit object as direction1 and a
		// shadow child. The satellite starts at y 2 with its own direction object.
		Orbit2D moon = Make<Orbit2D>("moon", s.earth.transform);
		moon.transform.position = new Vector3(3f, 0f, 0f);
		moon.pivotObject = s.earth.transform;
		moon.direction1 = orbit;
		moon.shadow = Make("shadow", moon.transform).transform;
		Orbit3D satellite = Make<Orbit3D>("satellite", s.earth.transform);
		satellite.transform.position = new Vector3(0f, 2f, 0f);
		satellite.pivotObject = s.earth.transform;
		satellite.direction1 = Make("satelliteorbit", s.earth.transform).transform;
		// The score panel starts closed with seven labels. scoretext starts empty while the others
		// hold their Russian start texts.
		s.gameovercanvas = Make<Canvas>("gameovercanvas");
		s.gameovercanvas.enabled = false;
		Text Label(string name, string text)
		{
			Text t = Make<Text>(name, s.gameovercanvas.transform);
			t.text = text;
			return t;
		}
		s.titletext = Label("titletext", "ИГРА ОКОНЧЕНА");
		s.statustext = Label("statustext", "Вы успешно добрались до Земли!");
		s.scoretext = Label("scoretext", "");
		s.hscoretext = Label("hscoretext", "НОВЫЙ РЕКОРД");
		s.ifotext = Label("ifotext", "Вы можете сравнить свои результаты с результатами других игроков в главном меню");
		s.sharetext = Label("sharetext", "ПОДЕЛИТЬСЯ");
		s.mmtext = Label("mmtext", "ГЛАВНОЕ МЕНЮ");
	}

	/// <summary>
	/// The ship at height y with its four engines, five boxes, two tanks and hyperdrive hidden until the
	/// save switches them on, and the scrolling cloud layers; set into the script's fields of those names.
	/// </summary>
	static void FlightShip(dynamic script, float y)
	{
		// script is dynamic, so each field is found by name at run time. Every script passed in
		// needs all of these fields with assignable types, or the assignment throws a
		// RuntimeBinderException.
		Transform ship = Make("ship").transform;
		ship.position = new Vector3(0f, y, 0f);
		Make<Cooler>("cooler", ship);
		SpriteRenderer[] engines = FlightParts("engine", 4, ship);
		script.ship = ship;
		script.engines = engines;
		// engine1 to engine4 are the transforms of the same four renderers held in engines.
		script.engine1 = engines[0].transform;
		script.engine2 = engines[1].transform;
		script.engine3 = engines[2].transform;
		script.engine4 = engines[3].transform;
		script.boxes = FlightParts("box", 5, ship);
		script.tanks = FlightParts("tank", 2, ship);
		script.hyper = FlightParts("hyper", 1, ship)[0];
		// The clouds scroll at 0.02/(i+1): clouds at 0.02 and clouds2 at 0.01, the same speeds as
		// on the planet.
		SpriteRenderer[] clouds = { Make<SpriteRenderer>("clouds"), Make<SpriteRenderer>("clouds2") };
		script.clouds = clouds[0];
		script.clouds2 = clouds[1];
		for (int i = 0; i < 2; i++)
		{
			LoopingSprite loop = clouds[i].gameObject.AddComponent<LoopingSprite>();
			loop.renderer = clouds[i];
			loop.scrollSpeed = new Vector2(0.02f / (i + 1), 0f);
		}
	}

	/// <summary>
	/// Parts are numbered from 1, as in engine1 to engine4, and all start disabled. OnPlanetScene's
	/// ship uses this too.
	/// </summary>
	static SpriteRenderer[] FlightParts(string name, int count, Transform ship)
	{
		SpriteRenderer[] parts = new SpriteRenderer[count];
		for (int i = 0; i < count; i++)
		{
			parts[i] = Make<SpriteRenderer>(name + (i + 1), ship);
			parts[i].enabled = false;
		}
		return parts;
	}

	/// <summary>
	/// A top-level source with a 2-second clip; loop is never set here.
	/// </summary>
	static AudioSource FlightSound(string name)
	{
		AudioSource a = Make<AudioSource>(name);
		a.clip = new AudioClip { length = 2f };
		return a;
	}
}
