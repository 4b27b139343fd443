/*
 * The flight scenes: ShipStart (5), ShipLanding (6) and GameOver (7). Each is the planet's backdrop
 * (sprites loaded by the scripts from the save) and the ship whose parts the save switches on.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Take-off from the planet left: the ship on the ground, the start sound waited on.
	static void ShipStartScene()
	{
		ShipStart s = Make<ShipStart>("ShipStart");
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
		Orbit2D moon = Make<Orbit2D>("moon", s.earth.transform);
		moon.transform.position = new Vector3(3f, 0f, 0f);
		moon.pivotObject = s.earth.transform;
		moon.direction1 = orbit;
		moon.shadow = Make("shadow", moon.transform).transform;
		Orbit3D satellite = Make<Orbit3D>("satellite", s.earth.transform);
		satellite.transform.position = new Vector3(0f, 2f, 0f);
		satellite.pivotObject = s.earth.transform;
		satellite.direction1 = Make("satelliteorbit", s.earth.transform).transform;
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
		Transform ship = Make("ship").transform;
		ship.position = new Vector3(0f, y, 0f);
		Make<Cooler>("cooler", ship);
		SpriteRenderer[] engines = FlightParts("engine", 4, ship);
		script.ship = ship;
		script.engines = engines;
		script.engine1 = engines[0].transform;
		script.engine2 = engines[1].transform;
		script.engine3 = engines[2].transform;
		script.engine4 = engines[3].transform;
		script.boxes = FlightParts("box", 5, ship);
		script.tanks = FlightParts("tank", 2, ship);
		script.hyper = FlightParts("hyper", 1, ship)[0];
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

	static AudioSource FlightSound(string name)
	{
		AudioSource a = Make<AudioSource>(name);
		a.clip = new AudioClip { length = 2f };
		return a;
	}
}
