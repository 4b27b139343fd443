/*
 * Checks the planet scene's simulation by seeding a save, running frames and reading back
 * Planet.rs and Space.rs. Session.OnPlanet starts a session on the planet from a callback that
 * edits the seeded PlanetXML, and Session.RobotModule adds a robot and a drone to it. s.Land
 * applies a further edit part-way through a test. After runs commands, rejects any error line and
 * returns the reread save. Runs of about 180 to 200 frames stand for one game hour, and most
 * assertions compare exact values.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The planet (scene 2): its save, the hours of each action, buildings, robots, drones, game over, the camera.</summary>
public class PlanetTests
{
	/// <summary>Runs the commands, which print no error, and gives the planet's save after them.</summary>
	static PlanetXML After(Session s, string commands)
	{
		// Any "error:" line fails the caller before the save is read.
		Assert.DoesNotContain("error:", s.Run(commands));
		return s.Read<PlanetXML>("Planet.rs");
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// The OnPlanet component sits on the Main Camera object and is looked up on each get, so it
	/// follows a reloaded scene.
	/// </summary>
	static OnPlanet Core { get { return Find("Main Camera").GetComponent<OnPlanet>(); } }

	[Fact]
	public void ThePlanetLoadsASaveAndShowsIt()
	{
		// The seed mixes several saved states: a solar slot at -50 percent, a partly built oxygen
		// station and a ship with 2 engines. Each must come back in its own form.
		using var s = Session.OnPlanet(p =>
		{
			Session.RobotModule(p);
			p.metal = 1234.5f;
			p.day = 3;
			p.hour = 5;
			p.solars = 1;
			p.solarpercent[0] = -50;
			p.solarlvl[0] = 1;
			p.o2st = 1;
			p.o2stpercent = 40;
			p.shiptotalmetal = 1000;
			p.shipengine = 2;
		});
		string shown = s.Run("show");
		Assert.Contains("text metaltext: Metal: 1234.5 kg.", shown);
		Assert.Contains("text daytext: Day: 3", shown);
		Assert.Contains("text timetext: Time: 5:00", shown);
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		// The ground sprite name is the planet's ground index plus one; for example, index 0 gives
		// ground1.
		Assert.Equal("ground" + (space.ground[space.currentplanet] + 1), Core.ground.sprite.name);
		Assert.Equal(new[] { 1, 1 }, new[] { GameObject.FindGameObjectsWithTag("Robot").Length, GameObject.FindGameObjectsWithTag("Drone").Length });
		// The solar slot at -50 comes back as a Solar object with a Disas component, and the 40
		// percent oxygen station comes back as a placeholder Building.
		Assert.NotNull(Find("Solar(Clone)").GetComponent<Disas>());
		Assert.Equal("O2station", Find("placeholder(Clone)").GetComponent<Building>().buildname);
		// A shipengine value of 2 must enable exactly two of the ship's engines.
		Assert.Equal(2, Array.FindAll(Find("Ship(Clone)").GetComponent<Ship>().engines, e => e.enabled).Length);
	}

	/// <summary>
	/// Each row gives an action and the expected golod, sleep, crazy, learn1 and organic values
	/// after one hour, starting from 60, 60, 60, 1 and 40. For example, sleep rises by 2.5 to 62.5
	/// in every row except GoSleep, which lowers it by 12.5 to 47.5; GoEat uses 1 organic, and
	/// GoLearn adds 0.0625 to learn1.
	/// </summary>
	[Theory]
	[InlineData("GoEat", 10f, 62.5f, 62f, 1f, 39f)]
	[InlineData("GoSleep", 63f, 47.5f, 62f, 1f, 40f)]
	[InlineData("GoSit", 63f, 62.5f, 50f, 1f, 40f)]
	[InlineData("RandomDance", 63f, 62.5f, 50f, 1f, 40f)]
	[InlineData("GoLearn 0", 63f, 62.5f, 62f, 1.0625f, 40f)]
	public void AnHourOfAnActionChangesItsNeedAndRefillsTheSuitInside(string action, float golod, float sleep, float crazy, float learn1, float organic)
	{
		// In every row the suit starts at 50 and ends at 100, and o2 ends at 39.5.
		using var s = Session.OnPlanet(p => { p.golod = p.sleep = p.crazy = 60f; p.o2balloon = 50f; });
		PlanetXML p = After(s, "call PlayerMoves " + action + "\nframes 200");
		Assert.Equal(new[] { golod, sleep, crazy, learn1, organic, 100f, 39.5f }, new[] { p.golod, p.sleep, p.crazy, p.learn1, p.organic, p.o2balloon, p.o2 });
	}

	[Fact]
	public void ASecondDanceOnAnotherTrackFadesOutTheFirstLoop()
	{
		using var s = Session.OnPlanet(p => { });
		// Seed 0 picks dance 3, on track 1; seed 1 then picks a dance on track 0.
		UnityEngine.Random.InitState(0);
		s.Run("call PlayerMoves RandomDance\nframes 120");
		UnityEngine.Random.InitState(1);
		s.Run("call PlayerMoves RandomDance\nframes 120");
		AudioSource first = Find("danceloop1").GetComponent<AudioSource>(), second = Find("danceloop0").GetComponent<AudioSource>();
		// The first loop must have faded to silence while the second plays at full volume.
		Assert.True(first.volume <= 0f && second.isPlaying && second.volume >= 1f);
	}

	[Fact]
	public void ASolarPanelMakesEnergyByDayAndNoneAtNight()
	{
		// One finished level-1 solar panel and no hydroponics.
		using var s = Session.OnPlanet(p => { p.solars = 1; p.solarcomplete[0] = true; p.solarpercent[0] = 100; p.solarlvl[0] = 1; p.ponicas = 0; p.ponicapercent[0] = 0; });
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		int n = space.currentplanet;
		// Starting two hours before half the planet's period puts the tested hour in daylight; for
		// example, a 24-hour period starts at hour 10.
		s.Land(p => p.hour = space.periods[n] / 2 - 2);
		// One daylight hour yields 3 × 150000 divided by the planet's distance to its star; a
		// distance of 150000 gives 3. The label shows this rounded to 2 places.
		float made = 3f * 150000f / space.tostars[n];
		Assert.Contains("text label: Energy: +" + Math.Round(made, 2), s.Run("call PlayerMoves GoSit\nframes 220\nshow"));
		// Energy starts at 500 and the gain is saved straight after the hour.
		Assert.Equal(500f + made, s.Read<PlanetXML>("Planet.rs").energy);
		// The next hour adds nothing, and the sky then shows the planet's night sprite, whose name
		// is its index plus one.
		Assert.Equal(500f + made, After(s, "frames 180").energy);
		Assert.Equal("nightsky" + (space.nightsky[n] + 1), Core.sky.sprite.name);
	}

	[Fact]
	public void AHydroponicsPlantGrowsHarvestsAndFadesWithoutEnergy()
	{
		// A ponicalife of 166 grows to 167 in one hour and gives off oxygen. The next hour
		// harvests the plant back to 0 and adds 0.6 organics.
		using var s = Session.OnPlanet(p => p.ponicalife[0] = 166);
		PlanetXML grown = After(s, "call PlayerMoves GoSit\nframes 200");
		Assert.Equal(167, grown.ponicalife[0]);
		Assert.True(grown.o2 > 39.5f);
		PlanetXML harvested = After(s, "frames 180");
		Assert.Equal(0, harvested.ponicalife[0]);
		Assert.Equal(40.6f, harvested.organic, 2);
		// With 48 hours already spent without energy and none stored, one more hour drops the
		// plant to 0, and its sprite falls back to ponica0.
		s.Land(p => { p.ponicalife[0] = 100; p.woenergy[0] = 48; p.energy = 0f; });
		Assert.Equal(0, After(s, "call PlayerMoves GoSit\nframes 200").ponicalife[0]);
		Assert.Equal("ponica0", GameObject.FindGameObjectWithTag("Ponica").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void ARobotGoesToWorkComesBackUnloadsAndCharges()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		// After roughly three hours the robot is working and its charge has fallen from 10 to 9.
		PlanetXML working = After(s, "call OnPlanet RobotWork 0\ncall PlayerMoves GoSit\nframes 600");
		Assert.Equal(new object[] { "work", 9 }, new object[] { working.rstate[0], working.rcharge[0] });
		Assert.Contains("text label: Metal: +", s.Run("call OnPlanet RobotHome 0\nframes 260\nshow"));
		PlanetXML unloaded = s.Read<PlanetXML>("Planet.rs");
		// Unloading raises all three stores above their starting 1000 metal, 40 organics and 200
		// fuel.
		Assert.True(unloaded.metal > 1000f && unloaded.organic > 40f && unloaded.fuel > 200f);
		PlanetXML charging = After(s, "frames 100");
		Assert.Equal(new object[] { "charge", 10 }, new object[] { charging.rstate[0], charging.rcharge[0] });
		// Charging from 9 back to 10 takes 4 energy.
		Assert.Equal(unloaded.energy - 4f, charging.energy);
		// A robot that is on its way also uses one unit of charge in an hour.
		s.Land(p => { p.rstate[0] = "inway"; p.rcharge[0] = 9; });
		Assert.Equal(8, After(s, "call PlayerMoves GoSit\nframes 200").rcharge[0]);
	}

	[Fact]
	public void ADroneExploresThePlanet()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		string back = s.Run("call OnPlanet DroneWork 0\ncall PlayerMoves GoSit\nframes 380\ncall OnPlanet DroneHome 0\nframes 150\nshow");
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		// The expected figure is 2 × 2 × 40000 divided by the planet's radius; a radius of 40000
		// gives 4 percent. The label shows it rounded to 2 places.
		float explored = 2 * 2f * 40000f / space.radiuses[space.currentplanet];
		Assert.Equal(explored, space.percents[space.currentplanet]);
		Assert.Contains("text label: Data: +" + Math.Round(explored, 2) + "%", back);
		// A drone on its way uses one unit of charge per hour, going from 4 to 3.
		s.Land(p => { p.dstate[0] = "inway"; p.dcharge[0] = 4; });
		Assert.Equal(3, After(s, "call PlayerMoves GoSit\nframes 200").dcharge[0]);
	}

	[Fact]
	public void ABuildingIsDismantledForItsRefund()
	{
		using var s = Session.OnPlanet(p => { });
		// Dismantling hydroponics slot 0 refunds 75 metal and 25 organics, empties the count and
		// removes the object.
		PlanetXML p = After(s, "call OnPlanet Disas Ponica 0\nframes 2000");
		Assert.Equal(new[] { 1075f, 65f, 0f }, new[] { p.metal, p.organic, p.ponicas });
		Assert.Null(GameObject.FindGameObjectWithTag("Ponica"));
	}

	[Theory]
	[InlineData(true, "You died from hunger")]
	[InlineData(false, "You died from oxygen deficiency")]
	public void DyingEndsInTheGameOverCanvasWithTheScoreAndResetsTheSave(bool hunger, string cause)
	{
		// The hunger case starts one hour short of 48 hours without food. The oxygen case starts
		// with no base oxygen and the suit at 5.
		using var s = Session.OnPlanet(p => { if (hunger) p.noneat = 47; else { p.o2balloon = 5f; p.o2 = 0f; } });
		string over = s.Run("call PlayerMoves GoSit\nframes 200\nshow");
		PlanetXML p = s.Read<PlanetXML>("Planet.rs");
		Assert.Contains("canvas gameovercanvas on", over);
		Assert.Contains("text statustext: " + cause, over);
		Assert.Contains("text scoretext: TOTAL SCORE: " + p.highscore, over);
		// Death resets the save to the starting values and clears noneat. It completes achievement
		// 4 for hunger or achievement 2 for oxygen.
		Assert.Equal(new object[] { 1000f, 1, 0, hunger, !hunger }, new object[] { p.metal, p.day, p.noneat, p.ach4complete, p.ach2complete });
		Assert.False(s.Exists("Space.rs"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
		// The shared text carries the same highscore as the save.
		Assert.Matches("share My score in .*: " + p.highscore + "\\.", s.Run("click sharebutton"));
		Assert.Contains("scene 3 Loading", s.Run("click gomainmenu\nframes 1\nshow"));
	}

	[Fact]
	public void QuittingAfterDeathKeepsTheResetSave()
	{
		using var s = Session.OnPlanet(p => { p.noneat = 47; p.metal = 1234f; });
		// Pausing and quitting after death must not write the seeded 1234 metal back over the
		// reset save.
		s.Run("call PlayerMoves GoSit\nframes 200\nclick bpause\nclick quit");
		Assert.Equal(1000f, s.Read<PlanetXML>("Planet.rs").metal);
	}

	[Fact]
	public void DragPansThePlanetCameraWithinItsBounds()
	{
		// A view 8.89 wide each side over the 40-wide ground: bounds -11.11 and 30.31 (CameraController).
		using var s = Session.OnPlanet(p => { });
		// A 640 drag moves the view 8.89 units, from -11.11 to -2.22. Two 1280 drags go past the
		// right bound and stop at 30.31, and three drags along the other axis end back at -11.11.
		Transform cam = Camera.main.transform;
		Assert.Equal(-11.11f, cam.position.x, 2);
		s.Run("drag 640 0");
		Assert.Equal(-2.22f, cam.position.x, 2);
		s.Run("drag 1280 0\ndrag 1280 0");
		Assert.Equal(30.31f, cam.position.x, 2);
		s.Run("drag 0 1280\ndrag 0 1280\ndrag 0 1280");
		Assert.Equal(-11.11f, cam.position.x, 2);
	}

	// Faults in the hour's rules.

	[Fact]
	public void AHungryAstronautRefusesWork()
	{
		using var s = Session.OnPlanet(p => p.golod = 100f);
		// With golod at 100, the learning hour leaves learn1 at its starting 1.
		Assert.Equal(1f, After(s, "call PlayerMoves GoLearn 0\nframes 200").learn1);
	}

	[Fact]
	public void NoSleepOnAnEmptyStomach()
	{
		using var s = Session.OnPlanet(p => { p.golod = 100f; p.sleep = 50f; });
		// With golod at 100, GoSleep gives the same 2.5 rise as any other hour, 50 to 52.5,
		// instead of a rest.
		Assert.Equal(52.5f, After(s, "call PlayerMoves GoSleep\nframes 200").sleep);
	}

	[Theory]
	[InlineData(40f, "off")]
	[InlineData(0.5f, "on")]
	public void AMealSavesAStarvingAstronautOnlyWithOrganics(float organic, string gameover)
	{
		// At 47 hours without food, a meal prevents death with 40 organics but not with 0.5.
		using var s = Session.OnPlanet(p => { p.noneat = 47; p.organic = organic; });
		Assert.Contains("canvas gameovercanvas " + gameover, s.Run("call PlayerMoves GoEat\nframes 200\nshow"));
	}

	[Fact]
	public void ANewDayStartsAfterThePlanetsPeriod()
	{
		using var s = Session.OnPlanet(p => { });
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		// Starting at the period's last hour, one hour rolls hour to 0, the planet day to 2 and
		// the map's day up by one. It also brings up the award button.
		s.Land(p => p.hour = space.periods[space.currentplanet] - 1);
		Assert.Null(Find("awardbutton"));
		PlanetXML p = After(s, "call PlayerMoves GoSit\nframes 200");
		Assert.Equal(new[] { 0, 2, space.day + 1 }, new[] { p.hour, p.day, s.Read<SpaceXML>("Space.rs").day });
		Assert.Contains("canvas warning on", s.Run("click awardbutton\nshow"));
	}

	[Fact]
	public void OutsideTheSuitDrainsAndBelowTenPercentHeGoesInToRefillIt()
	{
		using var s = Session.OnPlanet();
		s.Run("call OnPlanet Craft Solar\nframes 150");
		Core.planetxml.o2balloon = 12f;
		// Crafting outside drains the suit by 5 over 250 frames, from 12 to 7.
		Assert.Equal(7f, After(s, "frames 250").o2balloon);
		s.Run("frames 150");
		// Below ten percent he walks back in to x 0.3 and the suit is refilled to 100.
		Assert.Equal(0.3f, GameObject.FindGameObjectWithTag("Player").transform.position.x, 3);
		Assert.Equal(100f, Core.planetxml.o2balloon);
		// Resuming from the craft tile finishes the panel without a game over.
		Assert.Equal(1, After(s, "click bcraft\nclick resumebutton\nframes 2000").solars);
		Assert.Contains("canvas gameovercanvas off", s.Run("show"));
	}
}
