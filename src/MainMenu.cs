/*
 * Runs the main menu: it keeps one persistent music object that also carries the analytics
 * component, and on start it restores sound, music and language settings from player preferences.
 * Menu screens are separate canvases that the button handlers switch by enabling one and disabling
 * another. If the encrypted save file exists, Start decrypts and deserializes it, reports
 * achievements and a new high score that were earned but not yet sent, and writes it back through
 * SaveXML. Play loads the new-game scene or the continue scene behind a timed progress bar, and
 * ClearDataYes resets the preferences and the save to starting values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class MainMenu : MonoBehaviour {

	public AudioSource click;
	public AudioSource musicprefab;
	public Canvas maincanv;
	public Canvas settingcanv;
	public Canvas loadingcanv;
	public Canvas helpcanv;
	public Canvas infocanv;
	public Canvas shopcanv;
	public Canvas clearcanv;
	public Canvas feedcanv;
	public UILoadingBar lbar;
	public Toggle rus;
	public Toggle eng;
	public Toggle mtoggle;
	public Toggle stoggle;
	public AudioMixer spacemixer;
	public PlanetXML planetxml = null;
	public GoogleAnalyticsV4 analytics;
	/// <summary>
	/// Found by name in Awake rather than assigned in the Inspector, because the object survives
	/// scene changes and must not be duplicated.
	/// </summary>
	AudioSource music;
	/// <summary>
	/// Working copies of the two settings; SMCheck copies them onto the toggles and SMSwitch copies
	/// them into preferences and the mixer.
	/// </summary>
	bool soundson = false;
	bool musicon = false;

	/// <summary>
	/// Cached wait shared by every step of the StartGame progress loop.
	/// </summary>
	WaitForSeconds wait = new WaitForSeconds(0.05f);

	/// <summary>
	/// Instantiate names the copy "Music(Clone)", so on later visits the lookup finds the surviving
	/// object and creates no second one.
	/// </summary>
	void Awake() {
		if (GameObject.Find ("Music(Clone)") == null) {
			Instantiate (musicprefab, musicprefab.transform.position, musicprefab.transform.rotation);
		}
		music = GameObject.Find("Music(Clone)").GetComponent<AudioSource> ();
		// Keeps the music and analytics object alive across scene loads, so playback continues
		// when leaving the menu.
		DontDestroyOnLoad(music);
		analytics = GameObject.Find("Music(Clone)").GetComponent<GoogleAnalyticsV4>();
		// The analytics component sits on the same persistent object, so the session lives as long
		// as the music object.
		analytics.StartSession();
		analytics.LogScreen("MainMenu");
	}

	void Start () {
		// Caps the frame rate at 30 and keeps the screen from sleeping while the menu is open.
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Only "Sound" is checked; "Music" is assumed to have been written together with it, and a
		// missing "Music" reads as 0, i.e. off.
		if (PlayerPrefs.HasKey ("Sound")) {
			if (PlayerPrefs.GetInt ("Sound") == 1) {
				// Mixer group volumes are in decibels: 0 plays at full level and -80 is
				// effectively silent.
				spacemixer.SetFloat ("soundsVol", 0f);
				soundson = true;
			} else {
				spacemixer.SetFloat ("soundsVol", -80f);
				soundson = false;
			}
			if (PlayerPrefs.GetInt ("Music") == 1) {
				spacemixer.SetFloat ("musicVol", 0f);
				musicon = true;
			} else {
				spacemixer.SetFloat ("musicVol", -80f);
				musicon = false;
			}
		} else {
			// On the first run both settings default to on and are saved at once, so the next
			// start takes the branch above.
			PlayerPrefs.SetInt("Sound", 1);
			PlayerPrefs.SetInt("Music", 1);
			PlayerPrefs.Save ();
			spacemixer.SetFloat ("soundsVol", 0f);
			spacemixer.SetFloat ("musicVol", 0f);
			soundson = true;
			musicon = true;
		}
		// Puts the toggles in line with the loaded state so that the settings screen opens with
		// the current values.
		if (soundson == false) {
			stoggle.isOn = false;
		} else {
			stoggle.isOn = true;
		}

		if (musicon == false) {
			mtoggle.isOn = false;
		} else {
			mtoggle.isOn = true;
		}

		// The persistent music object may already be playing when returning from another scene;
		// calling Play again would restart the track.
		if (musicon == true) {
			if (music.isPlaying == false) {
				music.Play ();
			}
		}
			
		// The toggles start on Russian, so only a stored "EN" needs to flip them.
		if (PlayerPrefs.HasKey ("Lang")) {
			if (PlayerPrefs.GetString ("Lang") == "EN") {
				rus.isOn = false;
				eng.isOn = true;
			}
		}
		// "NewGame" exists only after Play has been pressed once. The feedback prompt then
		// replaces the main canvas when "Feedback" is missing or 0, and stops appearing once it is
		// 1.
		if (PlayerPrefs.HasKey ("NewGame")) {
			if (PlayerPrefs.HasKey ("Feedback")) {
				if (PlayerPrefs.GetInt ("Feedback") == 0) {
					maincanv.enabled = false;
					feedcanv.enabled = true;
				}
			} else {
				maincanv.enabled = false;
				feedcanv.enabled = true;
			}
		}
		// Sets up and activates the Play Games platform as the Social back end before
		// authenticating; the achievement and leaderboard calls below go through it.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate ();
		// The sign-in result is ignored; if sign-in fails, the reports below cannot succeed, so
		// their flags stay unsent and are retried on the next start.
		Social.localUser.Authenticate ((bool success) => {
		});

		// checkworld is true when there is no save, which skips all loading, reporting and saving
		// below. Android keeps the save under persistentDataPath and other platforms under
		// dataPath.
		bool checkworld = false;
		if (Application.platform != RuntimePlatform.Android) {
			if (!File.Exists (Application.dataPath + "/Planet.rs")) {
				checkworld = true;
			}
		} else {
			if (!File.Exists (Application.persistentDataPath + "/Planet.rs")) {
				checkworld = true;
			}
		}
		if (checkworld == false) {
			// Decryption uses the same string for key and IV as SaveXML, so the two must change
			// together or existing saves stop reading.
			XmlSerializer serializer = new XmlSerializer(typeof(PlanetXML));
			string value = "CHANGEME";
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();
			des.Key = Encoding.ASCII.GetBytes(value);
			des.IV = Encoding.ASCII.GetBytes(value);
			ICryptoTransform decrypt = des.CreateDecryptor();
			if (Application.platform != RuntimePlatform.Android) {
				using (FileStream fs = new FileStream (Application.dataPath + "/Planet.rs", FileMode.Open, FileAccess.Read)) {
					using (CryptoStream cs = new CryptoStream(fs, decrypt, CryptoStreamMode.Read)) {
						planetxml = serializer.Deserialize(cs) as PlanetXML;
					}
				}
			} else {
				using (FileStream fs = new FileStream (Application.persistentDataPath + "/Planet.rs", FileMode.Open, FileAccess.Read)) {
					using (CryptoStream cs = new CryptoStream(fs, decrypt, CryptoStreamMode.Read)) {
						planetxml = serializer.Deserialize(cs) as PlanetXML;
					}
				}
			}

			// Each achievement is reported at 100 only while it is complete and not yet marked
			// sent; the callback marks it sent only on success.
			if (planetxml.ach1complete == true && planetxml.ach1sent == false) {
				Social.ReportProgress("ACHIEVEMENT_1_ID", 100, (bool success) => {
					if (success == true){
						planetxml.ach1sent = true;
					}
				});
			}
			if (planetxml.ach2complete == true && planetxml.ach2sent == false) {
				Social.ReportProgress("ACHIEVEMENT_2_ID", 100, (bool success) => {
					if (success == true){
						planetxml.ach2sent = true;
					}
				});
			}
			if (planetxml.ach3complete == true && planetxml.ach3sent == false) {
				Social.ReportProgress("ACHIEVEMENT_3_ID", 100, (bool success) => {
					if (success == true){
						planetxml.ach3sent = true;
					}
				});
			}
			if (planetxml.ach4complete == true && planetxml.ach4sent == false) {
				Social.ReportProgress("ACHIEVEMENT_4_ID", 100, (bool success) => {
					if (success == true){
						planetxml.ach4sent = true;
					}
				});
			}
			if (planetxml.ach5complete == true && planetxml.ach5sent == false) {
				Social.ReportProgress("ACHIEVEMENT_5_ID", 100, (bool success) => {
					if (success == true){
						planetxml.ach5sent = true;
					}
				});
			}
			// A stored high score is sent only while newrecord is set, and the flag is cleared
			// once the report succeeds.
			if (planetxml.newrecord == true) {
				Social.ReportScore (planetxml.highscore, "LEADERBOARD_ID", (bool success) => {
					if (success == true) {
						planetxml.newrecord = false;
					}
				});
			}
			// Writes the loaded state back to the same file, including any sent flags already set
			// by the callbacks.
			SaveXML ();
		}
	}

	/// <summary>
	/// Copies the working sound and music flags onto the toggles without touching preferences or
	/// the mixer.
	/// </summary>
	void SMCheck() {
		if (soundson == false) {
			stoggle.isOn = false;
		} else {
			stoggle.isOn = true;
		}

		if (musicon == false) {
			mtoggle.isOn = false;
		} else {
			mtoggle.isOn = true;
		}
	}

	/// <summary>
	/// Applies the working flags: writes them to preferences, sets the mixer volumes and starts or
	/// stops the music object.
	/// </summary>
	void SMSwitch() {
		if (soundson == false) {
			PlayerPrefs.SetInt("Sound", 0);
			spacemixer.SetFloat ("soundsVol", -80f);
		} else {
			// The click is played only after sound is on, so turning sound off is silent.
			click.Play();
			PlayerPrefs.SetInt("Sound", 1);
			spacemixer.SetFloat ("soundsVol", 0f);
		}
		if (musicon == false) {
			music.Stop();
			PlayerPrefs.SetInt("Music", 0);
			spacemixer.SetFloat ("musicVol", -80f);
		} else {
			click.Play();
			music.Play();
			PlayerPrefs.SetInt("Music", 1);
			spacemixer.SetFloat ("musicVol", 0f);
		}
		PlayerPrefs.Save ();
	}

	public void SettingsOpen() {
		click.Play();
		maincanv.enabled = false;
		settingcanv.enabled = true;
	}

	/// <summary>
	/// Accept handler: takes the toggle values as the new settings, applies them, saves the
	/// language and tells the sibling TranslateMM component to relabel the menu.
	/// </summary>
	public void SettingsYes() {
		soundson = stoggle.isOn;
		musicon = mtoggle.isOn;
		SMSwitch ();
		if (rus.isOn) {
			PlayerPrefs.SetString("Lang", "RU");
			gameObject.GetComponent<TranslateMM> ().ChangeLang ("RU");
		} else {
			PlayerPrefs.SetString("Lang", "EN");
			gameObject.GetComponent<TranslateMM> ().ChangeLang ("EN");
		}
		PlayerPrefs.Save ();
		click.Play();
		settingcanv.enabled = false;
		maincanv.enabled = true;
	}

	/// <summary>
	/// Cancel handler: discards toggle changes by restoring the toggles from the working flags and
	/// the stored language.
	/// </summary>
	public void SettingsNo() {
		click.Play();
		SMCheck ();
		// Matches the rule in Start: only a stored "EN" selects English, so a missing key shows
		// Russian.
		rus.isOn = PlayerPrefs.GetString ("Lang") != "EN";
		eng.isOn = !rus.isOn;
		settingcanv.enabled = false;
		maincanv.enabled = true;
	}

	/// <summary>
	/// Resets the bar and shows the loading canvas before the coroutine starts to fill it.
	/// </summary>
	public void Play() {
		click.Play();
		lbar.FillAmount = 0f;
		lbar.FillAmountChanged ();
		maincanv.enabled = false;
		loadingcanv.enabled = true;
		StartCoroutine (StartGame ());
	}

	/// <summary>
	/// Picks the scene, starts loading it with activation held, then fills the bar by 0.02 every
	/// 0.05 s and lets the scene activate once the bar reaches 1.
	/// </summary>
	IEnumerator StartGame() {
		// Build index 4 is loaded for a new game (flag 1 or missing) and 2 for any other stored
		// value.
		int SceneID = 4;
		if (PlayerPrefs.HasKey ("NewGame")) {
			if (PlayerPrefs.GetInt("NewGame") == 1) {
				SceneID = 4;
			} else {
				SceneID = 2;
			}
		} else {
			// The first Play stores NewGame = 1, which also turns on the feedback check in Start
			// on later visits.
			PlayerPrefs.SetInt ("NewGame", 1);
			PlayerPrefs.Save ();
			SceneID = 4;
		}
		AsyncOperation async = SceneManager.LoadSceneAsync(SceneID);
		// Held activation keeps the menu and bar visible until the loop releases the scene.
		async.allowSceneActivation = false;
		while (true) {
			lbar.FillAmount += 0.02f;
			lbar.FillAmountChanged ();
			yield return wait;
			// The bar is checked after each wait, so the final step is drawn before activation is
			// released.
			if (lbar.FillAmount >= 1f) {
				async.allowSceneActivation = true;
				break;
			}
		}
		yield return null;
	}

	public void ClearData() {
		settingcanv.enabled = false;
		clearcanv.enabled = true;
	}

	public void ClearDataNo() {
		clearcanv.enabled = false;
		settingcanv.enabled = true;
	}

	/// <summary>
	/// Deletes the save file, resets preferences to defaults (sound and music on, English), and
	/// writes a fresh save with the starting resources.
	/// </summary>
	public void ClearDataYes() {
		click.Play();
		if (Application.platform != RuntimePlatform.Android) {
			System.IO.File.Delete (Application.dataPath + "/Space.rs");
		} else {
			System.IO.File.Delete (Application.persistentDataPath + "/Space.rs");
		}
		// DeleteAll also removes "NewGame" and "Feedback", so the next Play starts a new game and
		// the feedback prompt stays off until then.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt("Sound", 1);
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetString ("Lang", "EN");
		PlayerPrefs.Save ();
		// The per-slot arrays are not allocated here, so the PlanetXML constructor must supply at
		// least 3 elements for robot, drone and hydroponics slots and 5 for solar slots.
		planetxml = new PlanetXML ();
		planetxml.roboblocks = 0;
		planetxml.robots = 0;
		planetxml.drones = 0;
		for (int i = 0; i < 3; i++) {
			planetxml.rbbcomplete [i] = false;
			planetxml.rbbpercent [i] = 0;
			planetxml.rstate [i] = "none";
			planetxml.dstate [i] = "none";
			planetxml.rlvl [i] = 0;
			planetxml.dlvl [i] = 0;
			planetxml.rcharge [i] = 0;
			planetxml.dcharge [i] = 0;
			planetxml.addfuel [i] = 0f;
			planetxml.addmetal [i] = 0f;
			planetxml.addorganic [i] = 0f;
			planetxml.ponicacomplete [i] = false;
			planetxml.ponicapercent [i] = 0;
			planetxml.ponicalvl [i] = 0;
			planetxml.ponicalife [i] = 0;
			planetxml.woenergy [i] = 0;
		}
		planetxml.solars = 0;
		// The new game starts with one hydroponics already built: slot 0 at 100% and level 1.
		planetxml.ponicas = 1;
		planetxml.ponicacomplete [0] = true;
		planetxml.ponicapercent [0] = 100;
		planetxml.ponicalvl [0] = 1;
		planetxml.ponicalife [0] = 0;
		planetxml.o2st = 0;
		planetxml.o2stcomplete = false;
		planetxml.o2stlvl = 0;
		planetxml.o2stpercent = 0;
		planetxml.sstation = 0;
		planetxml.sstationcomplete = false;
		planetxml.sstationlvl = 0;
		planetxml.sstationpercent = 0;
		for (int i = 0; i < 5; i++) {
			planetxml.solarcomplete [i] = false;
			planetxml.solarpercent [i] = 0;
			planetxml.solarlvl [i] = 0;
		}
		// Starting stock for a new game; these are the values the player begins with.
		planetxml.metal = 1000f;
		planetxml.organic = 40f;
		planetxml.fuel = 200f;
		planetxml.energy = 500f;
		planetxml.percent = 0f;
		planetxml.o2 = 40f;
		planetxml.o2balloon = 100f;
		planetxml.crazy = 0f;
		planetxml.sleep = 0f;
		planetxml.golod = 0f;
		planetxml.day = 1;
		planetxml.hour = 0;
		planetxml.noneat = 0;
		planetxml.nonsleep = 0;
		planetxml.shipcargo = 0;
		planetxml.shipengine = 0;
		planetxml.shiphyper = 0;
		planetxml.shiptank = 0;
		planetxml.shipmetal = 0;
		planetxml.shiptotalmetal = 0;
		planetxml.shipcomplete = false;
		planetxml.score = 0;
		planetxml.learn1 = 1f;
		planetxml.learn2 = 1f;
		planetxml.learn3 = 1f;
		// Writes the reset state to the same file that Start reads.
		SaveXML ();
		clearcanv.enabled = false;
		settingcanv.enabled = true;
		// Brings the working flags and toggles back to on to match the reset preferences.
		soundson = true;
		musicon = true;
		SMCheck ();
	}

	public void Achivs() {
		click.Play();
		Social.ShowAchievementsUI();
	}

	public void Records() {
		click.Play();
		PlayGamesPlatform.Instance.ShowLeaderboardUI ("LEADERBOARD_ID");
	}

	public void HelpOpen() {
		click.Play();
		maincanv.enabled = false;
		helpcanv.enabled = true;
	}

	public void HelpClose() {
		click.Play();
		helpcanv.enabled = false;
		maincanv.enabled = true;
	}

	public void InfoOpen() {
		click.Play();
		maincanv.enabled = false;
		infocanv.enabled = true;
	}

	public void InfoClose() {
		click.Play();
		infocanv.enabled = false;
		maincanv.enabled = true;
	}

	public void ShopOpen() {
		click.Play();
		maincanv.enabled = false;
		shopcanv.enabled = true;
	}

	public void ShopClose() {
		click.Play();
		shopcanv.enabled = false;
		maincanv.enabled = true;
	}

	public void Feedback() {
		click.Play();
		Application.OpenURL("market://details?id=com.norravo.randomspace");
	}

	public void MoreGames() {
		click.Play();
		Application.OpenURL("market://search?q=pub:Example Developer");
	}

	public void VK() {
		click.Play();
		Application.OpenURL("https://vk.com/examplegame");
	}

	public void Exit() {
		click.Play();
		Application.Quit();
	}

	/// <summary>
	/// Feedback 1 here and in FeedbackNever keeps the prompt from showing again; FeedbackNotNow
	/// stores 0 so it returns on the next menu start.
	/// </summary>
	public void FeedbackYes() {
		click.Play();
		PlayerPrefs.SetInt("Feedback", 1);
		PlayerPrefs.Save ();
		feedcanv.enabled = false;
		maincanv.enabled = true;
		Application.OpenURL("market://details?id=com.norravo.randomspace");
	}

	public void FeedbackNotNow() {
		click.Play();
		PlayerPrefs.SetInt("Feedback", 0);
		PlayerPrefs.Save ();
		feedcanv.enabled = false;
		maincanv.enabled = true;
	}

	public void FeedbackNever() {
		click.Play();
		PlayerPrefs.SetInt("Feedback", 1);
		PlayerPrefs.Save ();
		feedcanv.enabled = false;
		maincanv.enabled = true;
	}

	/// <summary>
	/// Serializes planetxml as XML through a DES encrypting stream into the platform's save path,
	/// using the same key and IV that Start uses to decrypt.
	/// </summary>
	public void SaveXML() {
		XmlSerializer serializer = new XmlSerializer(typeof(PlanetXML));
		string value = "CHANGEME";
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = Encoding.ASCII.GetBytes(value);
		des.IV = Encoding.ASCII.GetBytes(value);
		ICryptoTransform encrypt = des.CreateEncryptor();
		if (Application.platform != RuntimePlatform.Android) {
			// FileMode.Create truncates any existing save, so a failed write leaves no older copy
			// behind.
			using (FileStream fs = new FileStream(Application.dataPath + "/Planet.rs", FileMode.Create, FileAccess.Write))
			{
				// The CryptoStream is disposed before the FileStream, which writes the final
				// padded block before the file closes; reversing the order would cut off the end
				// of the file.
				using (CryptoStream cs = new CryptoStream(fs, encrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cs, planetxml);
				}
			}
		} else {
			using (FileStream fs = new FileStream(Application.persistentDataPath + "/Planet.rs", FileMode.Create, FileAccess.Write))
			{
				using (CryptoStream cs = new CryptoStream(fs, encrypt, CryptoStreamMode.Write))
				{
					serializer.Serialize(cs, planetxml);
				}
			}
		}
	}
}
