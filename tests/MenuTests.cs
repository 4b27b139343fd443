/*
 * Drives the main menu, Loading, Story and the decorative scripts through a Session that takes
 * newline-separated commands (frames, show, call, toggle, click, tap, key) and returns what it
 * printed. The tests then match that output, PlayerPrefs and the save files. Show output reads as
 * "canvas name on/off", "text name: value" and "scene N Name", and outside services print as
 * "url", "social", "store" and "ad" lines. Engine.Load restarts a scene within a test, so a later
 * start can read what an earlier one wrote.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The main menu (0), Loading (3), Story (4) and the decorative scripts, driven as a user types.</summary>
public class MenuTests
{
	/// <summary>
	/// Takes the first active object that carries a T component; First throws if no active object
	/// has one.
	/// </summary>
	static T Find<T>() { return Engine.Active().Select(g => g.GetComponent<T>()).First(c => c != null); }

	[Fact]
	public void FirstStartAsksTheLanguage()
	{
		using var s = new Session();
		// With no Lang key stored, the first frame shows the language canvas.
		Assert.Contains("canvas langcanv on", s.Run("frames 1\nshow"));
		// Ticking the English box before ConfirmLang picks English: the help title switches at
		// once and Lang is stored as EN.
		string shown = s.Run("toggle encheck on\ncall TranslateMM ConfirmLang\nshow");
		Assert.Contains("canvas langcanv off", shown);
		Assert.Contains("canvas maincanv on", shown);
		Assert.Contains("text helptitle: HELP", shown);
		Assert.Equal("EN", PlayerPrefs.GetString("Lang"));
		// Confirming the settings with only sound changed must leave Lang at EN, even though the
		// language toggles were never touched.
		s.Run("call MainMenu SettingsOpen\ntoggle stoggle off\ncall MainMenu SettingsYes");
		Assert.Equal("EN", PlayerPrefs.GetString("Lang"));
	}

	[Fact]
	public void AFirstGameInRussianShowsEveryScreenInRussianAndIsSavedAtOnce()
	{
		using var s = new Session();
		// Without ticking English, the first frame already shows Russian titles on the help and
		// settings screens, and no Lang key is written yet.
		string shown = s.Run("frames 1\nshow");
		Assert.Contains("canvas langcanv on", shown);
		Assert.Contains("text helptitle: ПОМОЩЬ", shown);
		Assert.Contains("text setttitle: НАСТРОЙКИ", shown);
		Assert.False(PlayerPrefs.HasKey("Lang"));
		// The 110 frames cover the loading bar, which is near half after 50 frames, so the story
		// is up when show runs.
		shown = s.Run("call TranslateMM ConfirmLang\ncall MainMenu Play\nframes 110\nshow");
		Assert.Contains("text skiptext: Пропустить", shown);
		// Skipping the story passes through Loading, whose text is also in Russian.
		Assert.Contains("text loading: ЗАГРУЗКА", s.Run("call StoryScript Skip\nframes 2\nshow"));
		Assert.Contains("text bcargo: ЛЕТЕТЬ", s.Run("frames 150\nshow"));
		// After the map's tutorial closes, every planet screen listed in the loop must carry its
		// Russian title, matched as "text name: value".
		shown = s.Run("call SpaceMap CloseTutorial\nframes 150\nshow");
		foreach (string text in new[] { "page1: ПОСТРОЙКА", "crrbbcreate: СОЗДАТЬ", "ptitle: ПАУЗА", "header: ЗНАНИЯ", "shtitle: ПРОЕКТ КОРАБЛЯ", "loottitle: УПРАВЛЕНИЕ РОБОТАМИ", "titleads: ПОДАРОК" }) Assert.Contains("text " + text, shown);

		// Closed before the first hour: the next start's map reads the planet's save.
		Engine.Load(0);
		// The replay uses a click on closebutton instead of the direct CloseTutorial call; any
		// "error:" line printed along the way fails the test.
		Assert.DoesNotContain("error:", s.Run("frames 1\ncall MainMenu Play\nframes 110\ncall StoryScript Skip\nframes 150\nclick closebutton\nframes 150"));
		// Ending in scene 2 shows that the close button led on to the planet.
		Assert.Equal(2, Engine.scene);
	}

	[Fact]
	public void SettingsSaveSoundMusicAndLanguage()
	{
		using var s = new Session();
		// All four toggles change before one SettingsYes, so a single confirm must write Sound and
		// Music as 0 and Lang as EN, and retitle the settings screen in English.
		string shown = s.Run("frames 1\ncall MainMenu SettingsOpen\ntoggle stoggle off\ntoggle mtoggle off\ntoggle rus off\ntoggle eng on\ncall MainMenu SettingsYes\nshow");
		Assert.Contains("canvas settingcanv off", shown);
		Assert.Contains("text setttitle: SETTINGS", shown);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal("EN", PlayerPrefs.GetString("Lang"));
		// The spawned music object must stop playing once music is turned off.
		Assert.False(GameObject.Find("Music(Clone)").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void PanelsOpenAndClose()
	{
		using var s = new Session();
		s.Run("frames 1");
		foreach (string panel in new[] { "Help", "Info", "Shop" })
		{
			// A canvas name is the panel name in lower case plus "canv"; for example, Help gives
			// "canvas helpcanv ".
			string canvas = "canvas " + panel.ToLower() + "canv ";
			Assert.Contains(canvas + "on", s.Run("call MainMenu " + panel + "Open\nshow"));
			Assert.Contains(canvas + "off", s.Run("call MainMenu " + panel + "Close\nshow"));
		}
		// With NewGame at 0 the game counts as continued, and the menu's next start shows the
		// feedback prompt.
		PlayerPrefs.SetInt("NewGame", 0);
		Engine.Load(0);
		Assert.Contains("canvas feedcanv on", s.Run("frames 1\nshow"));
		string shown = s.Run("call MainMenu FeedbackYes\nshow");
		Assert.Contains("url market://details?id=", shown);
		Assert.Contains("canvas feedcanv off", shown);
	}

	[Fact]
	public void ShopPurchasesEndUnpaid()
	{
		using var s = new Session();
		// Each purchase must print a failed store line; the match checks only the product suffix,
		// so the id prefix can be anything.
		string said = s.Run("frames 1\ncall MainMenu ShopOpen\ncall Purchaser BuyNoAds\ncall Purchaser BuyDonate3");
		Assert.Matches(@"store \S+\.noads failed", said);
		Assert.Matches(@"store \S+\.donate3 failed", said);
	}

	[Fact]
	public void AchievementsAndRecordsReachSignIn()
	{
		using var s = new Session();
		string said = s.Run("frames 1\ncall MainMenu Achivs\ncall MainMenu Records");
		Assert.Contains("social achievements", said);
		Assert.Contains("social leaderboard LEADERBOARD_ID", said);
	}

	[Fact]
	public void StartReportsFinishedAchievementsAndNewRecord()
	{
		using var s = new Session();
		MainMenu menu = Find<MainMenu>();
		// The save written before the restart marks achievement 2 as complete, a new record
		// pending and a highscore of 1234.
		menu.planetxml = new PlanetXML { ach2complete = true, newrecord = true, highscore = 1234 };
		menu.SaveXML();
		Engine.Load(0);
		string said = s.Run("frames 1");
		// On start, only the finished achievement is reported, at 100, and the highscore is
		// posted. The save is then marked ach2sent with newrecord cleared.
		Assert.Contains("social achievement ACHIEVEMENT_2_ID 100", said);
		Assert.DoesNotContain("ACHIEVEMENT_1_ID", said);
		Assert.Contains("social score LEADERBOARD_ID 1234", said);
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		Assert.True(saved.ach2sent);
		Assert.False(saved.newrecord);
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		using var s = new Session();
		string said = s.Run("frames 1\ncall MainMenu Feedback\ncall MainMenu MoreGames\ncall MainMenu VK");
		Assert.Contains("url market://details?id=", said);
		Assert.Contains("url market://search?q=pub:Example Developer", said);
		Assert.Contains("url https://vk.com/examplegame", said);
	}

	[Fact]
	public void ClearDataWritesNewGameAndDeletesSpace()
	{
		using var s = new Session();
		// A stale Space.rs is planted so that its deletion can be seen.
		File.WriteAllText(Path.Combine(s.folder, "Space.rs"), "old");
		// ClearData opens a confirm canvas over the settings screen; ClearDataYes closes it and
		// returns to settings.
		string shown = s.Run("frames 1\ncall MainMenu SettingsOpen\ncall MainMenu ClearData\ncall MainMenu ClearDataYes\nshow");
		Assert.Contains("canvas clearcanv off", shown);
		Assert.Contains("canvas settingcanv on", shown);
		Assert.False(s.Exists("Space.rs"));
		PlanetXML saved = s.Read<PlanetXML>("Planet.rs");
		// The rewritten Planet.rs holds the starting values: 1000 metal, one hydroponics unit and
		// day 1.
		Assert.Equal(1000f, saved.metal);
		Assert.Equal(1, saved.ponicas);
		Assert.Equal(1, saved.day);
	}

	[Fact]
	public void PlayFillsTheBarThenOpensTheStory()
	{
		using var s = new Session();
		MainMenu menu = Find<MainMenu>();
		// After 50 frames the game is still in scene 0 with the bar near half. The bar therefore
		// fills over roughly 100 frames before scene 4 loads.
		string shown = s.Run("frames 1\ncall MainMenu Play\nframes 50\nshow");
		Assert.Contains("scene 0", shown);
		Assert.Contains("canvas loadingcanv on", shown);
		Assert.InRange(menu.lbar.FillAmount, 0.4f, 0.6f);
		Assert.Contains("scene 4 Story", s.Run("frames 60\nshow"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
	}

	[Fact]
	public void ExitQuits()
	{
		using var s = new Session();
		// Exit is checked through Engine.quit.
		s.Run("frames 1\ncall MainMenu Exit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LoadingShowsATipFillsTheBarAndOpensTheScene()
	{
		using var s = new Session();
		// English is picked first so that the tip and loading texts can be matched in English.
		s.Run("toggle encheck on\ncall TranslateMM ConfirmLang");
		Engine.Load(4);
		string shown = s.Run("frames 1\ncall StoryScript Skip\nframes 2\nshow");
		Assert.Contains("scene 3 Loading", shown);
		Assert.Contains("text sovet: TIP #", shown);
		Assert.Contains("text loading: LOADING", shown);
		// Loading stores Scene as 1, which is the map it opens next.
		Assert.Equal(1, PlayerPrefs.GetInt("Scene"));
		Loading loading = Find<Loading>();
		s.Run("frames 50");
		// The pacing matches the menu's bar: near half after 50 frames, then scene 1 after 60
		// more.
		Assert.InRange(loading.lbar.FillAmount, 0.4f, 0.6f);
		Assert.Contains("scene 1 SpaceMap", s.Run("frames 60\nshow"));
	}

	[Fact]
	public void LoadingSometimesShowsAnAd()
	{
		using var s = new Session();
		int ads = 0;
		// Twenty restarts of Loading; the range 1 to 19 accepts any mix of runs with and without
		// an ad, but not all or none.
		for (int i = 0; i < 20; i++)
		{
			Engine.Load(3);
			if (s.Run("frames 1").Contains("ad video")) ads++;
		}
		Assert.InRange(ads, 1, 19);
	}

	[Fact]
	public void StoryTypesStepsThroughAndEndsOnTheMap()
	{
		using var s = new Session();
		s.Run("toggle encheck on\ncall TranslateMM ConfirmLang");
		Engine.Load(4);
		// After 20 frames the first line is still being typed: its start shows, but "Earth." has
		// not appeared yet.
		string typed = s.Run("frames 20\nshow");
		Assert.Contains("text storytext: This day", typed);
		Assert.DoesNotContain("Earth.", typed);
		// A tap completes the line being typed at once.
		Assert.Contains("Alpha-8 - Earth.", s.Run("tap\nframes 2\nshow"));
		// Each of the five steps clicks next, waits 120 frames for typing and taps to finish;
		// after the fifth, the last line shows.
		for (int i = 0; i < 5; i++) s.Run("click nextbutton\nframes 120\ntap\nframes 2");
		Assert.Contains("I must survive...", s.Run("show"));
		// One more next leaves the story through Loading and ends on the map.
		Assert.Contains("scene 3 Loading", s.Run("click nextbutton\nframes 1\nshow"));
		Assert.Contains("scene 1 SpaceMap", s.Run("frames 110\nshow"));
	}

	[Fact]
	public void DecorativeScriptsRunFpsShowsAndKeyKSavesAScreenshot()
	{
		using var s = new Session();
		// Five frames give the counter a "ms (fps)" reading. Key k must then leave exactly one
		// screen_*.png in the session folder's screenshots directory.
		string shown = s.Run("frames 5\nshow\nkey k");
		Assert.DoesNotContain("error", shown);
		Assert.Matches("text counter: [0-9.]+ ms \\([0-9]+ fps\\)", shown);
		Assert.Single(Directory.GetFiles(Path.Combine(s.folder, "screenshots"), "screen_*.png"));
	}

	// Faults in the rules the jobs rest on.

	[Fact]
	public void PlayOnAContinuedGameGoesToThePlanet()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("NewGame", 0);
		// A continued game, with NewGame at 0, must go from Play to the planet rather than the
		// story.
		Assert.Contains("scene 2 OnPlanet", s.Run("frames 1\ncall MainMenu Play\nframes 110\nshow"));
	}

	[Fact]
	public void SettingsNoRestoresTheToggles()
	{
		using var s = new Session();
		// The changes are dropped with SettingsNo. Reopening and confirming must then save the
		// original state: Russian, with sound and music on and the music still playing.
		s.Run("frames 1\ncall MainMenu SettingsOpen\ntoggle stoggle off\ntoggle mtoggle off\ntoggle rus off\ntoggle eng on\ncall MainMenu SettingsNo\ncall MainMenu SettingsOpen\ncall MainMenu SettingsYes");
		Assert.Equal("RU", PlayerPrefs.GetString("Lang"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.True(GameObject.Find("Music(Clone)").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void FeedbackPromptReturnsAfterNotNowUntilNever()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("NewGame", 0);
		Engine.Load(0);
		// Not now hides the prompt only for this start, so it returns on the next; Never keeps it
		// hidden on later starts.
		s.Run("frames 1\ncall MainMenu FeedbackNotNow");
		Engine.Load(0);
		Assert.Contains("canvas feedcanv on", s.Run("frames 1\nshow"));
		s.Run("call MainMenu FeedbackNever");
		Engine.Load(0);
		Assert.Contains("canvas feedcanv off", s.Run("frames 1\nshow"));
	}

	[Fact]
	public void ClearDataMakesTheNextPlayANewGame()
	{
		using var s = new Session();
		PlayerPrefs.SetInt("NewGame", 0);
		// ClearDataYes must make Play open the story even though NewGame was 0 beforehand.
		Assert.Contains("scene 4 Story", s.Run("frames 1\ncall MainMenu ClearDataYes\ncall MainMenu Play\nframes 110\nshow"));
	}
}
