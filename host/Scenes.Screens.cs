/*
 * Scene 2 (OnPlanet), its screens: the buttons bar, the buildings menu with its six pages and tile
 * prefabs, the pause canvas, the panels of Science, Shipproject, ManualLoot and Ads, and Tutorial2.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
	// Buttons: Tutorial2's (bcraft opens the menu, bclose, bpause, bmap, ...), create<kind>, and pause's resume, quit, sounds, music; panels closed until opened.
	static void PlanetScreens(OnPlanet onplanet)
	{
		PlayerMoves player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMoves>();
		TranslatePlanet locale = onplanet.locale;
		Transform ui = Make<Canvas>("uicanv").transform;

		Canvas menu = Panel("menucanv", ui);
		Transform craft = Make("craftpage", menu.transform).transform;
		foreach (string b in new[] { "Roboblock", "Solar", "Ponica", "O2station", "Synthstation" })
		{
			MakeButton("create" + b.ToLower(), craft, "createtext", () => onplanet.Craft(b));
		}
		onplanet.upgradepage = Make("upgradepage", menu.transform).transform;
		onplanet.robotpage = Make("robotpage", menu.transform).transform;
		Exchange exchange = Make<Exchange>("synthpage", menu.transform);
		onplanet.disaspage = Make("disaspage", menu.transform).transform;
		onplanet.progresspage = Make("progresspage", menu.transform).transform;
		exchange.onplanet = onplanet;
		exchange.block = Make("block", exchange.transform);
		locale.chblock = Make<Text>("chblock", exchange.block.transform);
		exchange.fuel1 = Zero("fuel1", exchange.transform);
		exchange.energy1 = Zero("energy1", exchange.transform);
		exchange.organic2 = Zero("organic2", exchange.transform);
		exchange.fuel2 = Zero("fuel2", exchange.transform);
		exchange.o23 = Zero("o23", exchange.transform);
		exchange.fuel3 = Zero("fuel3", exchange.transform);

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

		onplanet.pausecanvas = Panel("pausecanvas", ui);
		Transform pause = onplanet.pausecanvas.transform;
		locale.ptitle = Make<Text>("ptitle", pause);
		locale.pcontinue = MakeButton("resume", pause, "pcontinue", () => onplanet.Pause(false)).GetComponentInChildren<Text>();
		locale.pexit = MakeButton("quit", pause, "pexit", () => onplanet.Leave(0)).GetComponentInChildren<Text>();
		onplanet.soundtext = MakeButton("sounds", pause, "soundtext", () => onplanet.Switch("Sound")).GetComponentInChildren<Text>();
		onplanet.musictext = MakeButton("music", pause, "musictext", () => onplanet.Switch("Music")).GetComponentInChildren<Text>();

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
		Ads ads = Make<Ads>("Ads", ui);
		ads.onplanet = onplanet;
		ads.warning = Panel("warning", ads.transform);
		ads.noads = Panel("noads", ads.transform);
		ads.award = Panel("award", ads.transform);
		ads.awardbutton = MakeButton("awardbutton", ads.transform, "awardtext", ads.AdsWarning).gameObject;
		ads.awardbutton.SetActive(false);

		Tutorial2 tutorial = Make<Tutorial2>("Tutorial2", ui);
		tutorial.enabled = false;
		tutorial.bcraft = MakeButton("bcraft", ui, null, () => { menu.enabled = true; onplanet.Menu(); });
		tutorial.bclose = MakeButton("bclose", menu.transform, null, () => menu.enabled = false);
		tutorial.bpause = MakeButton("bpause", ui, null, () => onplanet.Pause(true));
		tutorial.bmap = MakeButton("bmap", ui, null, () => onplanet.Leave(1));
		tutorial.blearn = MakeButton("blearn", ui, null, () => science.learncanv.enabled = true);
		tutorial.bship = MakeButton("bship", ui, null, () => { project.GetComponent<Canvas>().enabled = true; project.CheckBlock(); });
		tutorial.brobots = MakeButton("brobots", ui, null, () => { loot.GetComponent<Canvas>().enabled = true; loot.NextHour(); });
		tutorial.bcomplete = MakeButton("bcomplete", ui, "tutgo", tutorial.CompleteTutorial);
		locale.tutgo = tutorial.bcomplete.GetComponentInChildren<Text>();
		tutorial.bcomplete.gameObject.SetActive(false);
		tutorial.canv = Hint(ui, "", out tutorial.dark, out tutorial.text);
		tutorial.canvright = Hint(ui, "right", out tutorial.darkright, out tutorial.textright);
		tutorial.canvrbb = Hint(craft, "rbb", out tutorial.darkrbb, out tutorial.textrbb);
		tutorial.canvcraft = Hint(menu.transform, "craft", out tutorial.darkcraft, out tutorial.textcraft);
		HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas = tutorial.canv;
		HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI = tutorial.dark;
		HardCodeLab.TutorialMaster.tutorial.tmObject.textUI = tutorial.text;
	}

	/// <summary>A button, with its label (a Text under it, where the scripts write it) when it has one, and what a click does.</summary>
	static Button MakeButton(string name, Transform parent, string label, UnityAction click)
	{
		Button b = Make<Button>(name, parent);
		if (label != null) Make<Text>(label, b.transform);
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	static Text Zero(string name, Transform parent)
	{
		Text t = Make<Text>(name, parent);
		t.text = "0";
		return t;
	}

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
		canv.SetActive(false);
		return canv;
	}
}
