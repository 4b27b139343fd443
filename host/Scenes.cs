/*
 * The scene setups: what the engine's scene files would hold, made in code. Each setup makes only
 * what its scene's scripts look up or use; public engine fields left null get blank objects named
 * after the field from the engine stand-in.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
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
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		return g;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = Resources.Load<Sprite>(name + i);
		return list;
	}

	/// <summary>A panel's Canvas, closed until a button opens it.</summary>
	static Canvas Panel(string name, Transform parent)
	{
		Canvas c = Make<Canvas>(name, parent);
		c.enabled = false;
		return c;
	}

	// 0: the menu object (MainMenu, TranslateMM, Purchaser) with its panels closed, the "Music" prefab, the backdrop, the camera with FPS and screenshots.
	static void MainMenuScene()
	{
		GameObject music = Engine.Prefab("Music");
		AudioSource track = music.AddComponent<AudioSource>();
		track.clip = new AudioClip { length = 120f };
		track.loop = true;
		music.AddComponent<GoogleAnalyticsV4>();
		GameObject root = Make("MainMenu");
		Transform t = root.transform;
		MainMenu menu = root.AddComponent<MainMenu>();
		TranslateMM translate = root.AddComponent<TranslateMM>();
		root.AddComponent<Purchaser>();
		menu.musicprefab = track;
		menu.maincanv = translate.uicanv = Make<Canvas>("maincanv", t);
		menu.settingcanv = Panel("settingcanv", t);
		menu.loadingcanv = Panel("loadingcanv", t);
		menu.helpcanv = Panel("helpcanv", t);
		menu.infocanv = Panel("infocanv", t);
		menu.shopcanv = Panel("shopcanv", t);
		menu.clearcanv = Panel("clearcanv", t);
		menu.feedcanv = Panel("feedcanv", t);
		translate.langcanv = Panel("langcanv", t);
		menu.rus = Make<Toggle>("rus", t);
		menu.rus.isOn = true;
		MainPlanets planets = Make<MainPlanets>("Planets");
		planets.nebulas = Sprites("nebula", 3);
		planets.suns = Sprites("sun", 3);
		planets.stars = Sprites("stars", 3);
		planets.bigstars = Sprites("bigstars", 3);
		planets.planets = Sprites("planet", 6);
		planets.shadows = Sprites("shadow", 2);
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
		ads.warning = Panel("warning", root.transform);
		ads.noads = Panel("noads", root.transform);
		ads.award = Panel("award", root.transform);
		Loading loading = root.AddComponent<Loading>();
		loading.nebulas = Sprites("nebula", 3);
		loading.bigstars = Sprites("bigstars", 3);
		loading.stars = Sprites("stars", 3);
	}

	// 4: the story; its next button steps it (Screen2), the shadow has a renderer, the blackout starts clear.
	static void StoryScene()
	{
		StoryScript story = Make<StoryScript>("Story");
		story.nextbutton = Make<Button>("nextbutton", story.transform);
		story.nextbutton.onClick.AddListener(story.Screen2);
		story.shadow = Make<SpriteRenderer>("shadow", story.transform).gameObject;
		story.tempMaterial = new Material { color = new Color(0f, 0f, 0f, 0f) };
	}
}
