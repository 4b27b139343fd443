/*
 * Drives the flight and game-over scenes through a Session and checks what they build from the
 * saves. A test starts a new game, writes a ship into Planet.rs, then fires a game method by
 * command and steps frames with Until, which records the scenes passed through. After the target
 * scene's first frame, components are looked up by object name and their renderers, colours and
 * texts are compared with Space.rs. End skips the flight: it writes both saves itself, loads scene
 * 7 directly and calls GameEnd.
 */
using UnityEngine;
using Xunit;

/// <summary>The flight scenes: ship start (5), ship landing (6) and game over (7), built from the saves.</summary>
public class ShipTests
{
	/// <summary>A new game from the menu, the map's Space.rs, and a ship of 3 engines, 5 boxes, 3 tanks and the hyperdrive.</summary>
	static PlanetXML NewGameWithShip(Session s)
	{
		s.Run("call MainMenu ClearDataYes");
		s.Open(1);
		// Planet.rs here is the one the menu's new game wrote; the ship fields are changed and
		// written back so that later scenes see them, and callers may change the returned object
		// further and write it again.
		PlanetXML planet = s.Read<PlanetXML>("Planet.rs");
		planet.shipengine = 3;
		planet.shipcargo = 5;
		planet.shiptank = 3;
		planet.shiphyper = 1;
		planet.shipmetal = 3000;
		planet.shiptotalmetal = 4000;
		s.Write("Planet.rs", planet);
		return planet;
	}

	/// <summary>Runs frames until scene `to` is up; gives the scenes passed on the way.</summary>
	static string Until(Session s, int to)
	{
		// Starts from the current scene and adds each scene number that differs from the last one
		// recorded, so a run from map to ship start gives "1 3 5".
		string seen = "" + Engine.scene;
		// The loop is capped at 300 steps of 5 frames and ends without failing, so callers compare
		// the returned string to catch a scene that never came.
		for (int i = 0; i < 300 && Engine.scene != to; i++)
		{
			// Any printed line containing "error" during these frames fails the test.
			Assert.DoesNotContain("error", s.Run("frames 5"));
			if (!seen.EndsWith("" + Engine.scene)) seen += " " + Engine.scene;
		}
		return seen;
	}

	static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>
	/// Counts only the enabled renderers, that is, the parts drawn.
	/// </summary>
	static int Shown(SpriteRenderer[] parts) { int n = 0; foreach (SpriteRenderer r in parts) if (r.enabled) n++; return n; }

	[Fact]
	public void ShipStartAndLandingFlyFromTheSavesToThePlanet()
	{
		using var s = new Session();
		NewGameWithShip(s);
		s.Run("call XmlScript Flight 0");
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		Assert.Equal("1 3 5", Until(s, 5));
		s.Run("frames 1");
		ShipStart start = Find<ShipStart>("ShipStart");
		// The ground sprite name is "ground" followed by the stored ground index plus one.
		Assert.Equal("ground" + (space.ground[space.lastplanet] + 1), start.ground.sprite.name);
		Assert.Equal(space.pcolorsR[space.lastplanet], start.ground.color.r);
		Assert.Equal(new[] { 3, 5, 2 }, new[] { Shown(start.engines), Shown(start.boxes), Shown(start.tanks) });
		Assert.True(start.hyper.enabled);
		Assert.Equal("5 3 6", Until(s, 6));
		s.Run("frames 1");
		ShipLanding landing = Find<ShipLanding>("ShipLanding");
		Assert.Equal("ground" + (space.ground[0] + 1), landing.ground.sprite.name);
		Assert.Equal(space.pcolorsR[0], landing.ground.color.r);
		Assert.Equal(new[] { 3, 5, 2 }, new[] { Shown(landing.engines), Shown(landing.boxes), Shown(landing.tanks) });
		Assert.Equal("6 3 2", Until(s, 2));
	}

	[Fact]
	public void GameOverScoresResetsTheGameSharesAndGoesToTheMenu()
	{
		using var s = new Session();
		NewGameWithShip(s);
		s.Run("call SpaceMap GameOver");
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		Assert.Equal("1 3 7", Until(s, 7));
		s.Run("frames 1");
		Assert.Equal(space.pcolorsR[space.currentplanet], Find<GameOver>("GameOver").ground.color.r);
		// 800 frames let the game-over sequence finish before show lists canvases and texts.
		string shown = s.Run("frames 800\nshow");
		// new game 1848 (hydroponics 500 + its level 100, metal 1000, organic 28, O2 20, fuel 100, energy 100) + ship metal 3000
		Assert.Contains("canvas gameovercanvas on", shown);
		Assert.Contains("text scoretext: TOTAL SCORE: 4848", shown);
		Assert.Contains("text hscoretext: NEW HIGHSCORE", shown);
		// The last argument is a precision of 2 decimal places.
		Assert.Equal(GameObject.Find("orbit").transform.eulerAngles.z, GameObject.Find("shadow").transform.localRotation.eulerAngles.z, 2);
		PlanetXML planet = s.Read<PlanetXML>("Planet.rs");
		Assert.Equal((4848, true, true), (planet.highscore, planet.newrecord, planet.ach1complete));
		Assert.Equal((0, 1000f, 1), (planet.shipengine, planet.metal, planet.day));
		// Game over deletes Space.rs and resets Planet.rs to new-game values, but keeps the high
		// score and achievement.
		Assert.False(s.Exists("Space.rs"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
		Assert.Matches("share My score in .*: 4848\\. Join me: ", s.Run("call GameOver DoShare"));
		s.Run("call GameOver ToMainMenu");
		Assert.Equal("7 3 0", Until(s, 0));
	}

	/// <summary>The game over scene on written saves, its GameEnd called once the saves are read.</summary>
	static PlanetXML End(Session s, PlanetXML planet, float percent, string lang = "EN")
	{
		SpaceXML space = new SpaceXML();
		// All six planets are set to 100 percent, then the last one gets the given percent.
		for (int i = 0; i < 6; i++) space.percents[i] = 100f;
		space.percents[5] = percent;
		s.Write("Space.rs", space);
		s.Write("Planet.rs", planet);
		PlayerPrefs.SetString("Lang", lang);
		Engine.Load(7);
		// After one frame the scene is up; GameEnd is then called by command.
		s.Run("frames 1\ncall GameOver GameEnd");
		return s.Read<PlanetXML>("Planet.rs");
	}

	/// <summary>
	/// With day 40 the bonus is 50000 + 125000 = 175000, so the score is 1848 + 4000 + 175000 =
	/// 180848; at 99.9 percent or 3999 metal the bonus is 0, for example 1848 + 3999 = 5847.
	/// </summary>
	[Theory]
	[InlineData(100f, 4000, 50000 + 5000000 / 40)]
	[InlineData(99.9f, 4000, 0)]
	[InlineData(100f, 3999, 0)]
	public void HomeBonusNeedsAllPlanetsExploredAndTheShipBuilt(float lastpercent, int shipmetal, int bonus)
	{
		using var s = new Session();
		PlanetXML planet = NewGameWithShip(s);
		planet.shipcomplete = true;
		planet.shipmetal = shipmetal;
		planet.day = 40;
		Assert.Equal(1848 + shipmetal + bonus, End(s, planet, lastpercent).highscore);
	}

	[Fact]
	public void HighScoreNotBeatenIsKeptAndRussianTextsStay()
	{
		using var s = new Session();
		PlanetXML planet = NewGameWithShip(s);
		// A high score equal to the new score is not beaten, so newrecord stays false and no
		// hscoretext is shown.
		planet.highscore = 4848;
		PlanetXML after = End(s, planet, 0f, "RU");
		Assert.Equal((4848, false), (after.highscore, after.newrecord));
		string shown = s.Run("show");
		Assert.Contains("text scoretext: ИТОГОВЫЙ СЧЕТ: 4848", shown);
		Assert.Contains("text titletext: ИГРА ОКОНЧЕНА", shown);
		Assert.DoesNotContain("hscoretext", shown);
		Assert.Matches("share Мой счет в игре .*: 4848\\. Присоединяйтесь: ", s.Run("call GameOver DoShare"));
	}
}
