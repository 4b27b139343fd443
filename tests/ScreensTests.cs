/*
 * Drives the planet's menus and panels by clicks and calls, then checks the live OnPlanet values,
 * the PlayerMoves action and Planet.rs. Comparing live and saved values shows which changes are
 * written at once and which only later. Until polls in 30-frame steps for a condition. Slot reads
 * one building's percent, completion and kind count from a save, so one theory covers five
 * building kinds. Count counts active objects by exact name. Main and Player look their components
 * up on every use, so they still work after Engine.Load.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The planet's screens (scene 2): the buildings menu and its tiles, the panels, pause, sound, the map, the ad and the tutorial.</summary>
public class ScreensTests
{
	static OnPlanet Main { get { return GameObject.Find("Main Camera").GetComponent<OnPlanet>(); } }

	static PlayerMoves Player { get { return Object.FindObjectOfType<PlayerMoves>(); } }

	/// <summary>Runs frames, 30 at a time, until the condition holds (at most 6000).</summary>
	static void Until(Session s, Func<bool> done)
	{
		// Stops as soon as done holds. When the 200 steps run out it does not fail, so the
		// caller's next assertion must catch that.
		for (int i = 0; i < 200 && !done(); i++) s.Run("frames 30");
	}

	/// <summary>A building's slot in a save: its percent, whether finished, and the count of its kind.</summary>
	static (int, bool, int) Slot(PlanetXML p, string kind, int id)
	{
		// Roboblock, Solar and Ponica keep arrays indexed by id, and O2station keeps single
		// fields. Any other kind, such as Synthstation, falls through to the synthesis station's
		// fields and ignores id.
		switch (kind)
		{
			case "Roboblock": return (p.rbbpercent[id], p.rbbcomplete[id], p.roboblocks);
			case "Solar": return (p.solarpercent[id], p.solarcomplete[id], p.solars);
			case "Ponica": return (p.ponicapercent[id], p.ponicacomplete[id], p.ponicas);
			case "O2station": return (p.o2stpercent, p.o2stcomplete, p.o2st);
		}
		return (p.sstationpercent, p.sstationcomplete, p.sstation);
	}

	/// <summary>
	/// Names are matched exactly, so spawned objects must be counted as "Kind(Clone)".
	/// </summary>
	static int Count(string name) { return Engine.Active().Count(g => g.name == name); }

	/// <summary>
	/// Rows give the kind, its metal and organics cost, the slot id it takes and the kind's count
	/// afterwards. Ponica takes id 1 and reaches a count of 2 because the starting save already
	/// holds one hydroponics unit.
	/// </summary>
	[Theory]
	[InlineData("Roboblock", 200, 0, 0, 1)]
	[InlineData("Solar", 100, 0, 0, 1)]
	[InlineData("Ponica", 100, 30, 1, 2)]
	[InlineData("O2station", 200, 0, 0, 1)]
	[InlineData("Synthstation", 300, 0, 0, 1)]
	public void CreateTakesTheCostAndTenHoursOfWorkFinishTheBuilding(string kind, int metal, int organic, int id, int count)
	{
		using var s = Session.OnPlanet();
		// Each create button's name is "create" plus the kind in lower case; the placeholder takes
		// over the player's action as kind plus id.
		s.Run("click bcraft\nclick create" + kind.ToLower());
		Assert.Equal((1000f - metal, 40f - organic), (Main.metal, Main.organic));
		Building placeholder = Assert.Single(Object.FindObjectsOfType<Building>());
		Assert.Equal((kind, id), (placeholder.buildname, placeholder.buildid));
		Assert.Equal(kind + id, Player.actionname);
		// The save is written at once, with the slot at 0 percent, not finished and already
		// counted.
		Assert.Equal((0, false, count), Slot(s.Read<PlanetXML>("Planet.rs"), kind, id));

		// Waiting for 10 percent lines the test up on an hour boundary. Eight more 180-frame hours
		// reach 90 without finishing, and the tenth hour completes the building.
		Until(s, () => Slot(Main.planetxml, kind, id).Item1 == 10);
		s.Run("frames " + 8 * 180);
		Assert.Equal((90, false, count), Slot(Main.planetxml, kind, id));
		s.Run("frames 180");
		Assert.Equal((100, true, count), Slot(s.Read<PlanetXML>("Planet.rs"), kind, id));
		// Completion swaps the placeholder for the real object and sets the action back to None.
		Assert.Empty(Object.FindObjectsOfType<Building>());
		Assert.Equal(count, Count(kind + "(Clone)"));
		Assert.Equal("None", Player.actionname);
	}

	[Fact]
	public void UpgradeTakesMetalAndRaisesTheLevelAndTheRobotsCapacity()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		string shown = s.Run("click bcraft\nframes 1\nshow");
		Assert.Contains("text title: ROBOT-GETTER #1", shown);
		Assert.Contains("text cost: Upgrade cost: 100 units of metal", shown);
		Assert.Contains("text charge: Power: 100 %", shown);

		// Going to level 2 takes 100 metal, and the next upgrade shows 200.
		shown = s.Run("click upgradebutton\nframes 1\nshow");
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		Assert.Equal((900f, 2), (saved.metal, saved.rlvl[0]));
		Assert.Contains("text cost: Upgrade cost: 200 units of metal", shown);
		// The battery now holds 13 hours: the 12 stored show as 92 %, and it charges the one missing.
		Assert.Contains("text charge: Power: 92 %", shown);
		Assert.Contains("text state: Status: Charging", shown);
		shown = s.Run("click brobots\nshow");
		Assert.Contains("text charge1: Power: 12/13", shown);
		// At level 2 the body holds 52; at level 1 it holds 40, as the remote-control test shows.
		Assert.Contains("text cargo1: Body: 0/52", shown);
	}

	[Fact]
	public void RobotsPageSendsTheRobotAndDroneToWorkAndWithdrawsThem()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		// Index 0 is the robot's tile and index 1 the drone's. Both go to "inway" at once and only
		// reach "work" after frames pass.
		s.Run("click bcraft\nframes 1\nclick workbutton 0\nclick workbutton 1");
		Assert.Equal(("inway", "inway"), (Main.planetxml.rstate[0], Main.planetxml.dstate[0]));
		Until(s, () => Main.planetxml.rstate[0] == "work" && Main.planetxml.dstate[0] == "work");
		Assert.Contains("text state: Status: Working", s.Run("frames 1\nshow"));

		// homebutton sets both to "tohome", and both end in "charge" once they arrive.
		s.Run("click homebutton 0\nclick homebutton 1");
		Assert.Equal(("tohome", "tohome"), (Main.planetxml.rstate[0], Main.planetxml.dstate[0]));
		Until(s, () => Main.planetxml.rstate[0] == "charge" && Main.planetxml.dstate[0] == "charge");
		Assert.DoesNotContain("Status: Working", s.Run("frames 1\nshow"));
	}

	[Fact]
	public void RemoteControlSendsTheRobotCollectsAFindAndTheRobotUnloadsIt()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		// Before it is sent, the robot offers a search and the drone reports no signal.
		Assert.Contains("text state1: Ready to work. Send for a search?", s.Run("click brobots\nshow"));
		Assert.Contains("text state2: No signal", s.Run("show"));
		// Ticking yes1 and calling Next sends the robot. Up to 12 further Next calls, each
		// followed by 90 frames, run until it carries a find.
		s.Run("toggle yes1 on\ncall ManualLoot Next\nframes 90");
		Assert.Equal("inway", Main.planetxml.rstate[0]);

		PlanetXML p = Main.planetxml;
		// cargo sums the robot's three pending loads. It reads the variable p, so it follows
		// whatever p points to later.
		Func<float> cargo = () => p.addmetal[0] + p.addorganic[0] + p.addfuel[0];
		for (int i = 0; i < 12 && cargo() == 0f; i++) s.Run("call ManualLoot Next\nframes 90");
		Assert.Equal("work", p.rstate[0]);
		float metal = p.addmetal[0], organic = p.addorganic[0], fuel = p.addfuel[0], before = Main.metal, organicbefore = Main.organic, fuelbefore = Main.fuel;
		// A find weighs between 1 and 40, the level-1 body limit shown in the cargo label.
		Assert.InRange(cargo(), 1f, 40f);
		Assert.Contains("text cargo1: Body: " + Mathf.RoundToInt(cargo()) + "/40", s.Run("show"));

		s.Run("call OnPlanet RobotHome 0");
		Until(s, () => p.rstate[0] == "charge");
		// Reaching "charge" means the robot has unloaded, so each store must rise by exactly its
		// load.
		Assert.Equal((before + metal, organicbefore + organic, fuelbefore + fuel), (Main.metal, Main.organic, Main.fuel));
		// Reassigning p points the cargo lambda at the reread save, so the next assert checks that
		// the loads were cleared on disk.
		p = s.Read<PlanetXML>("Planet.rs");
		Assert.Equal(0f, cargo());
	}

	/// <summary>
	/// Rows give the station level, the energy made from 100 fuel and the fuel made from all the
	/// organics: 43 and 17 at level 1, and 52 and 21 at level 3.
	/// </summary>
	[Theory]
	[InlineData(1, 43, 17)]
	[InlineData(3, 52, 21)]
	public void SynthesisTurnsFuelIntoEnergyAndOrganicsAndOxygenIntoFuelByTheStationsLevel(int level, int energy, int fuel)
	{
		using var s = Session.OnPlanet(p => { p.sstation = 1; p.sstationcomplete = true; p.sstationpercent = 100; p.sstationlvl = level; });
		// No chblock text appears once the station is finished.
		Assert.DoesNotContain("text chblock", s.Run("click bcraft\nshow"));
		Assert.Contains("text energy1: " + energy, s.Run("call Exchange PlusFuel 100\nshow"));
		Assert.Contains("text fuel2: " + fuel, s.Run("call Exchange MakeChange Fuel\ncall Exchange Allin Organic\nshow"));
		// The 40 oxygen must yield the same fuel as the organics. Fuel therefore ends at 200 - 100
		// + 2 × the fuel column, for example 134 at level 1, with organics and oxygen both at 0.
		s.Run("call Exchange MakeChange Organic\ncall Exchange PlusO2 40\ncall Exchange MakeChange O2");
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		Assert.Equal((100f + 2 * fuel, 500f + energy, 0f, 0f), (saved.fuel, saved.energy, saved.organic, saved.o2));
	}

	[Fact]
	public void LearningRaisesTheLevelShownInTheSciencePanel()
	{
		// A learn1 of 1.9375 shows level 1 at 93.75 percent. One learning hour adds 0.0625 and
		// reaches exactly 2, shown as level 2 at 0 percent.
		using var s = Session.OnPlanet(p => p.learn1 = 1.9375f);
		string shown = s.Run("click blearn\nframes 1\nshow");
		Assert.Contains("canvas learncanv on", shown);
		Assert.Contains("text level1: Level: 1", shown);
		Assert.Contains("text percent1: 93.75 %", shown);
		shown = s.Run("call PlayerMoves GoLearn 0\nframes 250\nshow");
		Assert.Contains("text level1: Level: 2", shown);
		Assert.Contains("text percent1: 0 %", shown);
		Assert.Equal(2f, s.Read<PlanetXML>("Planet.rs").learn1);
	}

	[Fact]
	public void ShipIsDesignedBuiltFromMetalOverHoursAndResumedFromItsTile()
	{
		using var s = Session.OnPlanet();
		// One more engine puts the design at 1700 metal.
		string shown = s.Run("click bship\ncall Shipproject EnginePlus\nshow");
		Assert.Contains("canvas shipcanv on", shown);
		Assert.Contains("text costtext: Creation cost: 1700 units of metal", shown);
		Assert.Contains("canvas shipcanv off", s.Run("call Shipproject CreateShip\nshow"));
		// CreateShip sets the ship as the action. Metal is spent as the hull grows, so a shipmetal
		// of 100 leaves 900.
		PlanetXML p = Main.planetxml;
		Assert.Equal((2, 1700, "Ship"), (p.shipengine, p.shiptotalmetal, Player.actionname));
		Until(s, () => p.shipmetal == 100);
		Assert.Equal(900f, Main.metal);

		// Sleeping interrupts the build. The craft menu shows 100 of 1700 as 6 percent, that is
		// 5.88 rounded.
		shown = s.Run("call PlayerMoves GoSleep\nclick bcraft\nframes 1\nshow");
		Assert.Contains("text title: ASSEMBLY: SPACECRAFT", shown);
		Assert.Contains("text percent: 6 %", shown);
		Assert.Equal("None", Player.actionname);
		// The resume button sets the action back to Ship, and the build goes on to a saved
		// shipmetal of 150.
		s.Run("click resumebutton");
		Assert.Equal("Ship", Player.actionname);
		Until(s, () => p.shipmetal == 150);
		Assert.Equal(150, s.Read<PlanetXML>("Planet.rs").shipmetal);
	}

	[Fact]
	public void DisassemblyFromItsPageRefundsTheBuildingAfterTenHours()
	{
		// A finished solar panel's disassembly page starts at 0 percent and sets the action to
		// DisasSolar0.
		using var s = Session.OnPlanet(p => { p.solars = 1; p.solarcomplete[0] = true; p.solarpercent[0] = 100; p.solarlvl[0] = 1; });
		Assert.Contains("text title: SOLAR PANEL #1", s.Run("click bcraft\nframes 1\nshow"));
		string shown = s.Run("click disasbutton\nframes 1\nshow");
		Assert.Contains("text title: DISASSEMBLY: SOLAR PANEL #1", shown);
		Assert.Contains("text percent: 0 %", shown);
		Assert.Equal("DisasSolar0", Player.actionname);
		// Once the count drops to 0, the save holds the 75-metal refund and the slot is cleared.
		Until(s, () => Main.planetxml.solars == 0);
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		Assert.Equal((1075f, false, 0), (saved.metal, saved.solarcomplete[0], saved.solarlvl[0]));
		Assert.Equal(0, Count("Solar(Clone)"));
	}

	[Fact]
	public void PauseStopsTimeResumeRestartsItAndQuitGoesToTheMenu()
	{
		using var s = Session.OnPlanet();
		// Pausing after 100 frames of sitting stops time: 400 paused frames leave the hour at 0
		// and timeScale at 0.
		Assert.Contains("canvas pausecanvas on", s.Run("call PlayerMoves GoSit\nframes 100\nclick bpause\nframes 400\nshow"));
		Assert.Equal((0f, 0), (Time.timeScale, Main.planetxml.hour));
		// After resuming, 100 more frames finish hour 1, since 200 frames make one hour.
		Assert.Contains("canvas pausecanvas off", s.Run("click resume\nframes 100\nshow"));
		Assert.Equal((1f, 1), (Time.timeScale, Main.planetxml.hour));
		// Quit restores timeScale to 1 and passes through Loading before reaching the menu.
		s.Run("click bpause\nclick quit\nframes 1");
		Assert.Equal((3, 1f), (Engine.scene, Time.timeScale));
		Until(s, () => Engine.scene != 3);
		Assert.Equal(0, Engine.scene);
	}

	[Fact]
	public void SoundAndMusicSwitchesSetThePrefsTheMixerAndTheMusic()
	{
		using var s = Session.OnPlanet();
		AudioSource music = GameObject.Find("Music(Clone)").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		// Turning off sounds and music sets both prefs to 0, drops both mixer volumes to -80 and
		// stops the music. A second music click starts it again.
		string shown = s.Run("click bpause\nclick sounds\nclick music\nshow");
		Assert.Contains("text soundtext: SOUNDS: OFF", shown);
		Assert.Contains("text musictext: MUSIC: OFF", shown);
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("Music")));
		Main.spacemixer.GetFloat("soundsVol", out float sounds);
		Main.spacemixer.GetFloat("musicVol", out float volume);
		Assert.Equal((-80f, -80f), (sounds, volume));
		Assert.False(music.isPlaying);
		Assert.Contains("text musictext: MUSIC: ON", s.Run("click music\nshow"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MapButtonSavesAndGoesToTheMap()
	{
		using var s = Session.OnPlanet();
		// An unsaved change to the live metal value must reach the file once the map button is
		// used.
		Main.metal = 123f;
		s.Run("click bmap\nframes 1");
		Assert.Equal(123f, s.Read<PlanetXML>("Planet.rs").metal);
		Assert.Equal(3, Engine.scene);
		Until(s, () => Engine.scene != 3);
		Assert.Equal(1, Engine.scene);
	}

	[Fact]
	public void RewardedAdAddsResourcesAndSavesThem()
	{
		using var s = Session.OnPlanet();
		// ShowButton brings up the award button, and clicking it opens a warning before any video
		// plays.
		string shown = s.Run("call Ads ShowButton\nclick awardbutton\nshow");
		Assert.Contains("canvas warning on", shown);
		shown = s.Run("click adsyes\nshow");
		Assert.Contains("ad rewardedVideo", shown);
		Assert.Contains("canvas award on", shown);
		Assert.Contains("text infoaward: You get the following resources:", shown);
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		// The reward adds between 20.1 and 50.1 metal and is written at once. Closing the award
		// removes the button.
		Assert.InRange(saved.metal, 1020.1f, 1050.1f);
		Assert.Equal(Main.metal, saved.metal);
		s.Run("click awardclose");
		Assert.Null(GameObject.Find("awardbutton"));
	}

	[Fact]
	public void TheGiftFailsOfflineAndItsVideoComesBackOnline()
	{
		using var s = Session.OnPlanet();
		// Turning the network off before the yes click shows the failure canvas. Back online, the
		// same steps play the video.
		string shown = s.Run("call Ads ShowButton\nclick awardbutton\nnetwork off\nclick adsyes\nshow");
		Assert.Contains("canvas noads on", shown);
		Assert.Contains("text titleno: FAILURE", shown);
		Assert.Contains("ad rewardedVideo", s.Run("network on\nclick noadsclose\ncall Ads ShowButton\nclick awardbutton\nclick adsyes"));
	}

	[Fact]
	public void NewGamesTutorialStepsOnTapsAndTheRobotModuleAndEnds()
	{
		using var s = Session.OnPlanet();
		// Setting NewGame and reloading the planet starts the tutorial.
		PlayerPrefs.SetInt("NewGame", 1);
		Engine.Load(2);
		s.Run("frames 1");
		Assert.NotNull(GameObject.Find("text"));
		s.Run("tap\ntap");
		// While the tutorial runs, pause is disabled, so clicking it prints an error line instead
		// of pausing.
		Assert.Contains("error: InvalidOperationException: button bpause is disabled", s.Run("click bpause"));
		s.Run("tap");
		Assert.Null(GameObject.Find("text"));
		Assert.NotNull(GameObject.Find("textright"));
		s.Run("tap");
		Assert.NotNull(GameObject.Find("textrbb"));
		// During the robot-module step the menu cannot be closed until createroboblock is clicked.
		Assert.Contains("button bclose is disabled", s.Run("click bcraft\nclick bclose"));

		s.Run("click createroboblock");
		Assert.Null(GameObject.Find("textrbb"));
		Assert.NotNull(GameObject.Find("textcraft"));
		// Closing the menu moves the tutorial frame from id 4 to id 5.
		Assert.Equal(4, HardCodeLab.TutorialMaster.frame.id);
		Assert.Contains("canvas menucanv off", s.Run("click bclose\nshow"));
		Assert.Equal(5, HardCodeLab.TutorialMaster.frame.id);

		// Completing the tutorial clears NewGame and frees the pause button.
		s.Run("tap\nclick bcomplete");
		Assert.Equal(0, PlayerPrefs.GetInt("NewGame"));
		Assert.Null(GameObject.Find("textcraft"));
		Assert.Contains("canvas pausecanvas on", s.Run("click bpause\nshow"));
	}

	// Faults in the rules the screens rest on.

	[Fact]
	public void CreateWithTooLittleMetalOrOrganicsOrNoFreeSlotChangesNothing()
	{
		// With 150 metal and 20 organics, solar can be paid for but all five solar slots are full.
		// Roboblock needs 200 metal and ponica needs 30 organics.
		using var s = Session.OnPlanet(p =>
		{
			p.metal = 150f;
			p.organic = 20f;
			p.solars = 5;
			for (int i = 0; i < 5; i++)
			{
				p.solarcomplete[i] = true;
				p.solarpercent[i] = 100;
				p.solarlvl[i] = 1;
			}
		});
		s.Run("click bcraft\nclick createsolar\nclick createroboblock\nclick createponica");
		Assert.Equal((150f, 20f, 5), (Main.metal, Main.organic, Main.planetxml.solars));
		Assert.Empty(Object.FindObjectsOfType<Building>());
	}

	[Fact]
	public void PlaceholdersNotYetBegunKeepTheirSlotsAndComeBackWithTheSave()
	{
		using var s = Session.OnPlanet();
		// Two placeholders take ids 0 and 1 for 200 metal. They return with the save after a
		// reload, so a third takes id 2.
		s.Run("click bcraft\nclick createsolar\nclick createsolar");
		Assert.Equal(new[] { 0, 1 }, Object.FindObjectsOfType<Building>().Select(b => b.buildid).OrderBy(i => i));
		Assert.Equal(800f, Main.metal);
		Engine.Load(2);
		s.Run("frames 1\nclick bcraft\nclick createsolar");
		Assert.Equal(new[] { 0, 1, 2 }, Object.FindObjectsOfType<Building>().Select(b => b.buildid).OrderBy(i => i));
		Assert.Equal((700f, 3), (Main.metal, Main.planetxml.solars));
	}

	[Fact]
	public void UpgradeAtLevelFiveOrWithoutTheMetalChangesNothing()
	{
		// The robot at level 5 has no further price. The drone at level 2 costs 200, but only 150
		// metal is available.
		using var s = Session.OnPlanet(p => { Session.RobotModule(p); p.rlvl[0] = 5; p.dlvl[0] = 2; p.metal = 150f; });
		string shown = s.Run("click bcraft\nframes 1\nclick upgradebutton 0\nclick upgradebutton 1\nshow");
		Assert.Contains("text cost: Upgrade cost: ---", shown);
		Assert.Contains("text cost: Upgrade cost: 200 units of metal", shown);
		Assert.Equal((150f, 5, 2), (Main.metal, Main.planetxml.rlvl[0], Main.planetxml.dlvl[0]));
	}

	[Fact]
	public void MenuOpenedAgainShowsEachTileOnce()
	{
		using var s = Session.OnPlanet(Session.RobotModule);
		// Closing and reopening the menu must not add the tiles a second time.
		s.Run("click bcraft\nframes 1\nclick bclose\nclick bcraft\nframes 1");
		// Upgrades: robot, drone, hydroponics; robots: robot, drone; disassembly: the module, hydroponics.
		Assert.Equal((3, 2, 2), (Count("UpgradeTile(Clone)"), Count("DRobotTile(Clone)"), Count("DisasTile(Clone)")));
	}

	[Fact]
	public void ToWorkSendsOnlyAReadyRobotAndWithdrawOnlyAWorkingOne()
	{
		// A robot charging at 5 cannot be sent out, and a drone that is ready cannot be withdrawn.
		using var s = Session.OnPlanet(p => { Session.RobotModule(p); p.rstate[0] = "charge"; p.rcharge[0] = 5; });
		s.Run("click bcraft\nframes 1\nclick workbutton 0\nclick homebutton 1\nframes 30");
		Assert.Equal(("charge", "ready"), (Main.planetxml.rstate[0], Main.planetxml.dstate[0]));
	}
}
