/*
 * Plays a ship launch sequence. Start reads two DES-encrypted XML saves: it dresses the planet
 * backdrop from the space save's entries for lastplanet, and shows the ship parts that match the
 * planet save's counts. It then starts SStart. That coroutine waits a second, plays the start
 * sound to its end and swings the four engine transforms through 80 degrees. Next it lights
 * exhaust and sand particles according to the engine count and lifts the ship until it reaches y
 * 9. Finally it stores 6 under "Scene" and loads build index 3.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public class ShipStart : MonoBehaviour {

	public SpaceXML spacexml;
	public PlanetXML planetxml;
	public SpriteRenderer[] engines;
	public SpriteRenderer[] boxes;
	public SpriteRenderer[] tanks;
	public SpriteRenderer ground;
	public SpriteRenderer mountains;
	public SpriteRenderer clouds;
	public SpriteRenderer clouds2;
	public SpriteRenderer sky;
	public SpriteRenderer hyper;

	public AudioSource astart;
	public AudioSource aengine;
	public AudioSource aservo;

	public Transform ship;
	public Transform engine1;
	public Transform engine2;
	public Transform engine3;
	public Transform engine4;

	public ParticleSystem e1fire;
	public ParticleSystem e2fire;
	public ParticleSystem e3fire;
	public ParticleSystem e4fire;

	public ParticleSystem sand1;
	public ParticleSystem sand2;

	private int groundid;
	private int mountainsid;
	private int cloudsid;
	private int skyid;

	/// <summary>
	/// A single cached one-second wait, reused for both pauses in SStart.
	/// </summary>
	private WaitForSeconds wait = new WaitForSeconds (1);

	/// <summary>
	/// Shared counter field reused by all three part loops in Start.
	/// </summary>
	private int i;

	private void Start(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		XmlSerializer xs = new XmlSerializer (typeof(SpaceXML));
		// Key and IV are both taken from this string's ASCII bytes; DES accepts only an 8-byte
		// key, so a string of another length makes the Key setter throw.
		string password = "CHANGEME";
		var desCrypto = new DESCryptoServiceProvider ();
		desCrypto.Key = Encoding.ASCII.GetBytes (password);
		desCrypto.IV = Encoding.ASCII.GetBytes (password);
		var desDecrypt = desCrypto.CreateDecryptor ();
		// Desktop builds read from dataPath and Android from persistentDataPath; a missing file
		// makes FileStream throw before any sprite is set.
		if (Application.platform != RuntimePlatform.Android) {
			using (var read = new FileStream (Application.dataPath + "/Space.rs", FileMode.Open, FileAccess.Read)) {
				using (var cryptoStream = new CryptoStream (read, desDecrypt, CryptoStreamMode.Read)) {
					spacexml = xs.Deserialize (cryptoStream) as SpaceXML;
				}
			}
		} else {
			using (var read = new FileStream (Application.persistentDataPath + "/Space.rs", FileMode.Open, FileAccess.Read)) {
				using (var cryptoStream = new CryptoStream (read, desDecrypt, CryptoStreamMode.Read)) {
					spacexml = xs.Deserialize (cryptoStream) as SpaceXML;
				}
			}
		}

		// Stored style indices are zero-based while resource names start at 1, so index 0 loads
		// "OnPlanet/ground1"; lastplanet indexes every parallel array here.
		groundid = spacexml.ground [spacexml.lastplanet] + 1;
		ground.sprite = Resources.Load<Sprite> ("OnPlanet/ground" + groundid);
		// Ground and mountains share the planet's RGB tint with full alpha; clouds and sky keep
		// their own colours.
		ground.color = new Color (spacexml.pcolorsR [spacexml.lastplanet], spacexml.pcolorsG [spacexml.lastplanet], spacexml.pcolorsB [spacexml.lastplanet], 1f);

		mountainsid = spacexml.mountains [(spacexml.lastplanet)] + 1;
		mountains.sprite = Resources.Load<Sprite> ("OnPlanet/mountains" + mountainsid);
		mountains.color = new Color (spacexml.pcolorsR [spacexml.lastplanet], spacexml.pcolorsG [spacexml.lastplanet], spacexml.pcolorsB [spacexml.lastplanet], 1f);

		cloudsid = spacexml.clouds [(spacexml.lastplanet)] + 1;
		clouds.sprite = Resources.Load<Sprite> ("OnPlanet/clouds" + cloudsid);
		clouds2.sprite = Resources.Load<Sprite> ("OnPlanet/clouds" + cloudsid);

		skyid = spacexml.sky [spacexml.lastplanet] + 1;
		sky.sprite = Resources.Load<Sprite> ("OnPlanet/sky" + skyid);


		XmlSerializer xsp = new XmlSerializer (typeof(PlanetXML));
		string passwordp = "CHANGEME";
		var desCryptop = new DESCryptoServiceProvider ();
		desCryptop.Key = Encoding.ASCII.GetBytes (passwordp);
		desCryptop.IV = Encoding.ASCII.GetBytes (passwordp);
		var desDecryptp = desCryptop.CreateDecryptor ();
		if (Application.platform != RuntimePlatform.Android) {
			using (var read = new FileStream (Application.dataPath + "/Planet.rs", FileMode.Open, FileAccess.Read)) {
				using (var cryptoStream = new CryptoStream (read, desDecryptp, CryptoStreamMode.Read)) {
					planetxml = xsp.Deserialize (cryptoStream) as PlanetXML;
				}
			}
		} else {
			using (var read = new FileStream (Application.persistentDataPath + "/Planet.rs", FileMode.Open, FileAccess.Read)) {
				using (var cryptoStream = new CryptoStream (read, desDecryptp, CryptoStreamMode.Read)) {
					planetxml = xsp.Deserialize (cryptoStream) as PlanetXML;
				}
			}
		} 
			
		if (planetxml.shiphyper > 0) {
			hyper.enabled = true;
		}

		// The engines and boxes arrays must be at least as long as shipengine and shipcargo, or
		// indexing throws.
		for(i=0; i< planetxml.shipengine; i++){
			engines [i].enabled = true;
		}

		for (i = 0; i < planetxml.shipcargo; i++) {
			boxes [i].enabled = true;
		}

		// Only two tank sprites exist, so shiptank 4 still shows just tanks[0] and tanks[1].
		for (i = 0; i < planetxml.shiptank; i++) {
			if (i < 2) {
				tanks [i].enabled = true;
			}
		}

		StartCoroutine (SStart ());
	}

	private IEnumerator SStart(){
		yield return wait;
		astart.Play ();
		// Polls once per frame until the start sound finishes, so the servo only begins
		// afterwards.
		while (astart.isPlaying) {
			yield return null;
		}

		aservo.Play ();
		// Running total of degrees turned so far, used to stop exactly at 80.
		float currentAngle = 0f;
		while (true) {
			// 45 degrees per second; at 60 fps that is 0.75 per frame.
			float step = 45f * Time.deltaTime;
			// The last step is clamped so the total lands on 80: at 79.5 the step becomes 0.5, and
			// the outer engines get a random turn in [-9.5, 0.5], so they end slightly out of line
			// with the inner two.
			if (currentAngle + step > 80f) {
				step = 80f-currentAngle; 
				engine1.Rotate (Vector3.forward, Random.Range(step-10, step));
				engine2.Rotate (Vector3.forward, step);
				engine3.Rotate (Vector3.forward, step);
				engine4.Rotate (Vector3.forward, Random.Range(step-10, step));
				break;
			}
			currentAngle += step;
			engine1.Rotate (Vector3.forward, step);
			engine2.Rotate (Vector3.forward, step);
			engine3.Rotate (Vector3.forward, step);
			engine4.Rotate (Vector3.forward, step);
			yield return null;
		}

		aengine.Play ();
		// Sand1 needs three or more engines, while sand2 and the first exhaust always play.
		if (planetxml.shipengine > 2) {
			sand1.Play ();
		}
		sand2.Play ();
		e1fire.Play ();
		if (planetxml.shipengine > 1) {
			e2fire.Play ();
		}
		if (planetxml.shipengine > 2) {
			e3fire.Play ();
		}
		if (planetxml.shipengine > 3) {
			e4fire.Play ();
		}
		yield return wait;

		// The per-frame distance is 0.6 / (9 - y) times timeScale, not scaled by deltaTime. For
		// example, it is 0.067 at y 0 and 0.6 at y 8, so the climb speeds up near the top.
		// MoveTowards stops exactly on (9, 9), so the loop ends and the ship also drifts right
		// toward x 9.
		while (ship.position.y < 9) {
			ship.position = Vector3.MoveTowards (ship.position, new Vector3 (9, 9, ship.position.z), ((0.3f / (ship.position.y-9f))*-1)*Time.timeScale*2);
			ship.Rotate (Vector3.back, 2 * Time.deltaTime);
			yield return null;
		}
		aengine.Stop ();
		// The preference is written before LoadScene, so it is already set when build index 3
		// loads.
		PlayerPrefs.SetInt ("Scene", 6);
		SceneManager.LoadScene (3);
	}
}
