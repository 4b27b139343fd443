/*
 * xUnit tests that drive scene 1, the star system map, through a Session. Each test starts a new
 * game and often rewrites the Space.rs and Planet.rs saves with Change, then reopens the map with
 * Open(1). It then feeds command lines (tap, frames, call, click, down/up, show) to Run. The
 * checks read three things: the text that show prints for canvases and labels, the saves read back
 * with Read, and the live SpaceMap reached through Map. Ship and Landed are shared setup and
 * scene-change helpers, and Emission reads a planet's highlight colour.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The star system's map (scene 1): its saves, panels, cargo and flights.</summary>
public class MapTests
{
	/// <summary>A finished ship (2 holds, 4 engines, 2 tanks) and 4000 fuel on the new game's planet.</summary>
	static void Ship(PlanetXML p)
	{
		p.shipcomplete = true;
		p.shipcargo = 2;
		p.shipengine = 4;
		p.shiptank = 2;
		// Both are 1000, so the ship's metal is complete. The theory below lowers shipmetal to 999
		// and expects the flight to be refused.
		p.shipmetal = p.shiptotalmetal = 1000;
		// 4000 fits the two tanks, which the cargo panel shows as 5000 gl. in all.
		p.fuel = 4000;
	}

	/// <summary>Runs the commands, then the Loading scene's frames; gives what they printed, which holds no error.</summary>
	static string Landed(Session s, string commands)
	{
		// The appended show prints the open scene, which callers match as "scene N Name".
		string output = s.Run(commands + "\nframes 150\nshow");
		Assert.DoesNotContain("error:", output);
		return output;
	}

	/// <summary>
	/// Looked up on each use rather than cached, so reads after Open or ReGenerateMap see whatever
	/// SpaceMap is found then.
	/// </summary>
	static SpaceMap Map { get { return GameObject.Find("SpaceMap").GetComponent<SpaceMap>(); } }

	/// <summary>
	/// The tests expect white on the current planet once the tutorial ends, and on planet 2 right
	/// after Detect.
	/// </summary>
	static Color Emission(int planet) { return Map.planets[planet].GetComponent<Renderer>().material.GetColor("_EmissionColor"); }

	[Fact]
	public void FirstOpenGeneratesSavesRunsTutorialAndLands()
	{
		using var s = Session.NewGame();
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		Assert.Equal(1, space.day);
		Assert.InRange(space.currentplanet, 3, 4);
		// The HashSet drops repeats, so a count of 7 holds only if the system name and every
		// planet name differ.
		Assert.Equal(7, new System.Collections.Generic.HashSet<string>(space.pnames) { space.sname }.Count);
		Assert.Contains("text skiptext: Skip Tutorial", s.Run("show"));
		Assert.NotNull(GameObject.Find("uitext"));

		// This tap/open/close sequence finishes the tutorial. The next lines check that uitext is
		// gone and pinfotext has appeared.
		s.Run("tap\nframes 1\ncall SpaceMap OpenPlanet " + space.currentplanet + "\ncall SpaceMap ClosePlanet\ntap\nframes 1\ntap");
		Assert.Null(GameObject.Find("uitext"));
		Assert.NotNull(GameObject.Find("pinfotext"));
		Assert.Equal(Color.white, Emission(space.currentplanet));

		string panel = s.Run("call SpaceMap OpenPlanet " + space.currentplanet + "\nshow");
		Assert.Contains("canvas iplanetcanv on", panel);
		Assert.Contains("text gobuttontxt: TO THE PLANET", panel);
		// On a first open, the panel's button reads TO THE PLANET and lands in scene 2 instead of
		// loading cargo for a flight.
		Assert.Contains("scene 2 OnPlanet", Landed(s, "click cargobutton"));
	}

	[Fact]
	public void SkippingTheTutorialGoesToThePlanet()
	{
		using var s = Session.NewGame();
		Assert.Contains("scene 2 OnPlanet", Landed(s, "call SpaceMap CloseTutorial"));
	}

	[Fact]
	public void FirstOpenOpensOnlyTheCurrentPlanet()
	{
		using var s = Session.NewGame();
		// currentplanet is 3 or 4, as checked in the first test, so one below is always another
		// valid planet.
		int other = s.Read<SpaceXML>("Space.rs").currentplanet - 1;
		Assert.Contains("canvas iplanetcanv off", s.Run("call SpaceMap OpenPlanet " + other + "\nshow"));
	}

	[Fact]
	public void LaterOpenShowsTheSavedSystemAndPlanet()
	{
		using var s = Session.NewGame();
		// Taken before reopening, so the equality below shows that the saved layout is restored
		// rather than regenerated.
		Vector3 position = Map.planets[5].transform.position;
		// All six at 100, so every planet counts as investigated; the goals test shows 5/6 when
		// one is 0.
		s.Change<SpaceXML>("Space.rs", x => x.percents = new float[] { 100, 100, 100, 100, 100, 100 });
		s.Change<PlanetXML>("Planet.rs", p => p.fuel = 321);
		s.Open(1);
		SpaceXML space = s.Read<SpaceXML>("Space.rs");

		string shown = s.Run("show");
		Assert.DoesNotContain("skiptext", shown);
		Assert.Contains("text systemname: SYSTEM MODEL -  " + space.sname.ToUpper(), shown);
		Assert.Contains("text daystext: Day: 1", shown);
		Assert.Equal(position, Map.planets[5].transform.position);
		// The clone marker sits under the current planet's object, whose name is Planet followed
		// by the index.
		Assert.Equal("Planet" + space.currentplanet, GameObject.Find("Current(Clone)").transform.parent.name);

		shown = s.Run("call SpaceMap OpenPlanet 5\nshow");
		Assert.Contains(space.pnames[5].ToUpper(), shown);
		// Planet 5 is not the current one and this is not the first open, so the panel offers FLY.
		Assert.Contains("text gobuttontxt: FLY", shown);
		// The fuel goal shows the 321 written to the planet save before reopening.
		Assert.Contains("text task4: 4. Collect fuel - (321/", s.Run("call SpaceMap ClosePlanet\ncall SpaceMap OpenComplete\nshow"));
		Assert.Contains("scene 2 OnPlanet", Landed(s, "call SpaceMap CloseComplete\nclick closebutton"));
	}

	[Fact]
	public void PlanetPanelShowsRangesUntilExploredAndDetectBlinks()
	{
		using var s = Session.NewGame();
		// Only planet 0 is fully investigated, so planet 1 still shows ranges instead of exact
		// values.
		s.Change<SpaceXML>("Space.rs", x => x.percents[0] = 100);
		s.Open(1);
		SpaceXML x = s.Read<SpaceXML>("Space.rs");

		string shown = s.Run("call SpaceMap OpenPlanet 1\nshow");
		Assert.Contains("text ppercent: Planet investigated: 0%", shown);
		// Index 1 is shown as #2, because the numbers shown count from one.
		Assert.Contains("text pname: PLANET #2", shown);
		// An unexplored planet shows its period as plus or minus 3: a saved period of 20 appears
		// as "17-23 h.".
		Assert.Contains("text pperiod: Rotation period: " + (x.periods[1] - 3) + "-" + (x.periods[1] + 3) + " h.", shown);
		Assert.Contains("probability", shown);

		shown = s.Run("call SpaceMap ClosePlanet\ncall SpaceMap OpenPlanet 0\nshow");
		Assert.Contains("text ppercent: Planet investigated: 100%", shown);
		Assert.Contains("text pradius: Radius: " + x.radiuses[0] + " ths.km.", shown);
		Assert.Contains("text ptostar: To the star: " + x.tostars[0] + " ths.km.", shown);
		Assert.Contains("text pperiod: Rotation period: " + x.periods[0] + " h.", shown);
		Assert.Contains("text psila: Gravity: " + x.silas[0] + " g", shown);
		Assert.Contains("text patmo: Atmosphere: " + (x.atmos[0] == 0 ? "not available" : "available"), shown);

		// Planet 2's own colour is kept so the end of the blink can be checked against it.
		Color before = Emission(2);
		Assert.Contains("canvas uicanv off", s.Run("call SpaceMap ClosePlanet\ncall SpaceMap Detect\nshow"));
		Assert.Equal(Color.white, Emission(2));
		Assert.Contains("canvas uicanv on", s.Run("frames 30\nshow"));
		Assert.Equal(before, Emission(2));
		s.Run("call SpaceMap DetectMy");
		Assert.Equal(Color.white, Emission(x.currentplanet));
	}

	[Fact]
	public void GoalsPanelCountsGoalsAndFliesHomeWhenAllAreMet()
	{
		using var s = Session.NewGame();
		// Planet 5 stays at 0, so the investigate goal counts 5 of 6 and the complete button stays
		// disabled.
		s.Change<SpaceXML>("Space.rs", x => x.percents = new float[] { 100, 100, 100, 100, 100, 0 });
		s.Open(1);
		string goals = s.Run("call SpaceMap OpenComplete\nshow");
		Assert.Contains("text task1: 1. Investigate all planets - (5/6)", goals);
		Assert.Contains("text task2: 2. Build a spacecraft - (0/1)", goals);
		Assert.Contains("text task3: 3. Build a hyperdrive - (0/1)", goals);
		Assert.False(Map.completebutton.enabled);

		s.Change<SpaceXML>("Space.rs", x => x.percents[5] = 100);
		// The remaining goals are met: all six planets, a finished ship, a hyperdrive and 4000
		// fuel.
		s.Change<PlanetXML>("Planet.rs", p => { Ship(p); p.shiphyper = 1; });
		s.Open(1);
		goals = s.Run("call SpaceMap OpenComplete\nshow");
		Assert.Contains("(6/6)", goals);
		Assert.Contains("text task3: 3. Build a hyperdrive - (1/1)", goals);
		Assert.Contains("text task4: 4. Collect fuel - (4000/", goals);
		Assert.True(Map.completebutton.enabled);
		Assert.Contains("scene 7 GameOver", Landed(s, "click completebutton"));
	}

	[Fact]
	public void CargoIsLoadedAndTheShipFliesToThePlanet()
	{
		using var s = Session.NewGame();
		int from = s.Read<SpaceXML>("Space.rs").currentplanet, to = from - 1;
		s.Change<PlanetXML>("Planet.rs", p => { Ship(p); p.solars = 2; p.solarcomplete[0] = p.solarcomplete[1] = true; });
		s.Open(1);

		// A down then up on MetalMinus is one press, taking the loaded metal from 1000 to 999.
		string cargo = s.Run("call SpaceMap OpenPlanet " + to + "\nclick cargobutton\ncall SpaceMap BuildsMinus solar\ndown MetalMinus\nup MetalMinus\nshow");
		Assert.Contains("canvas cargocanv on", cargo);
		Assert.Contains("text solar: 1/2", cargo);
		Assert.Contains("text metal: 999/1000", cargo);
		Assert.Contains("text totaltank: Tank volume: 4000/5000 gl.", cargo);
		// Yellow rather than red; the theory below expects a red totalcargo when the flight is
		// refused for lack of holds.
		Assert.Equal(Color.yellow, Map.totalcargo.color);
		Assert.True(Map.flightbutton.enabled);
		// The third space-separated word of totalfuel is the fuel the flight needs. A need of
		// 1200, for example, would leave 2800 in the save.
		int need = int.Parse(Map.totalfuel.text.Split(' ')[2]);

		Assert.Contains("scene 5 ShipStart", Landed(s, "click flightbutton"));
		PlanetXML planet = s.Read<PlanetXML>("Planet.rs");
		// The planet keeps one solar and the second is no longer complete, matching the 1/2 shown
		// in the cargo panel.
		Assert.Equal(1, planet.solars);
		Assert.False(planet.solarcomplete[1]);
		Assert.Equal(999, planet.metal);
		Assert.Equal(4000 - need, planet.fuel);
		SpaceXML space = s.Read<SpaceXML>("Space.rs");
		Assert.Equal(to, space.currentplanet);
		// The flight makes the target current and records the starting planet as lastplanet.
		Assert.Equal(from, space.lastplanet);
		// Each 250 frames lets one scene hand over: the start goes to the landing, and the landing
		// goes to the surface.
		Assert.Contains("scene 6 ShipLanding", Landed(s, "frames 250"));
		Assert.Contains("scene 2 OnPlanet", Landed(s, "frames 250"));
	}

	/// <summary>
	/// The cases are: an unfinished ship, metal one short, too little fuel (totalfuel red), and no
	/// holds (totalcargo red).
	/// </summary>
	[Theory]
	[InlineData(false, 1000, 4000, 2, null)]
	[InlineData(true, 999, 4000, 2, null)]
	[InlineData(true, 1000, 100, 2, "totalfuel")]
	[InlineData(true, 1000, 4000, 0, "totalcargo")]
	public void FlightIsRefusedWithoutAFinishedShipFuelOrRoom(bool complete, int metal, int fuel, int holds, string red)
	{
		using var s = Session.NewGame();
		int to = s.Read<SpaceXML>("Space.rs").currentplanet - 1;
		// Ship runs first, and each argument then overrides one field, so only that one condition
		// fails.
		s.Change<PlanetXML>("Planet.rs", p => { Ship(p); p.shipcomplete = complete; p.shipmetal = metal; p.fuel = fuel; p.shipcargo = holds; });
		s.Open(1);
		s.Run("call SpaceMap OpenPlanet " + to + "\nclick cargobutton");
		Assert.False(Map.flightbutton.enabled);
		if (red != null) Assert.Equal(Color.red, GameObject.Find(red).GetComponent<Text>().color);
	}

	[Fact]
	public void FuelBeyondTheTanksRefusesTheFlight()
	{
		using var s = Session.NewGame();
		int to = s.Read<SpaceXML>("Space.rs").currentplanet - 1;
		s.Change<PlanetXML>("Planet.rs", p => { Ship(p); p.fuel = 6000; });
		s.Open(1);
		string cargo = s.Run("call SpaceMap OpenPlanet " + to + "\nclick cargobutton\nshow");
		// With 6000 fuel and tanks for 5000, the panel loads exactly 5000 and the flight is still
		// allowed.
		Assert.Contains("text fuel: 5000/6000", cargo);
		Assert.True(Map.flightbutton.enabled);
		// One FuelPlus press puts 5001 aboard, one over the tanks, which turns totaltank red and
		// refuses the flight.
		Assert.Contains("text fuel: 5001/6000", s.Run("down FuelPlus\nup FuelPlus\nshow"));
		Assert.Equal(Color.red, Map.totaltank.color);
		Assert.False(Map.flightbutton.enabled);
	}

	[Fact]
	public void ReGenerateMapMakesAndSavesANewSystem()
	{
		using var s = Session.NewGame();
		SpaceXML old = s.Read<SpaceXML>("Space.rs");
		s.Run("call SpaceMap ReGenerateMap\nframes 1");
		SpaceXML now = s.Read<SpaceXML>("Space.rs");
		Assert.NotEqual(old.sname, now.sname);
		Assert.NotEqual(old.pointsz, now.pointsz);
		// The marker must sit under the planet object at the newly saved currentplanet index.
		Assert.Equal(now.currentplanet, Array.IndexOf(Map.planets, GameObject.Find("Current(Clone)").transform.parent.gameObject));
		// Exactly one marker, so the old system's marker is not left behind after regeneration.
		Assert.Single(Engine.Active().FindAll(g => g.name == "Current(Clone)"));
	}

	[Fact]
	public void NextDayMovesThePlanets()
	{
		using var s = Session.NewGame();
		Vector3 before = Map.planets[0].transform.position;
		// A new game starts on day 1, so one NextDay shows day 2.
		Assert.Contains("text daystext: Day: 2", s.Run("call SpaceMap NextDay\nshow"));
		Assert.NotEqual(before, Map.planets[0].transform.position);
	}
}
