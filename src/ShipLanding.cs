/*
 * Plays the landing cutscene. Start DES-decrypts and deserializes Space.rs and Planet.rs from
 * Application.dataPath, or from persistentDataPath on Android. It uses them to dress the scene for
 * the current planet and to show the ship parts that were built, then starts SLanding. SLanding
 * fires the engines and lowers the ship, folds the engines, waits for the landing sound, stores 2
 * under "Scene" in PlayerPrefs and loads scene 3.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using System.Security.Cryptography;

public class ShipLanding : MonoBehaviour {
	public SpaceXML spacexml;
	public PlanetXML planetxml;
	public SpriteRenderer[] engines;
	public SpriteRenderer[] boxes;
	public SpriteRenderer[] tanks;
	public SpriteRenderer ground, mountains, clouds, clouds2, sky, hyper;
	public AudioSource alanding, aengine;
	public Transform ship, engine1, engine2, engine3, engine4;
	public ParticleSystem e1fire, e2fire, e3fire, e4fire, sand1, sand2;
	private int groundid, mountainsid, cloudsid, skyid, i;
	WaitForSeconds wait = new WaitForSeconds (1f);

	// Use this for initialization
	void Start () {
		// Keeps the screen awake for the whole cutscene.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		XmlSerializer xs1 = new XmlSerializer(typeof(SpaceXML));
		string key1 = "CHANGEME";
		// Key and IV are the ASCII bytes of the same string; DES needs exactly 8 bytes, or setting
		// Key throws.
		DESCryptoServiceProvider cryptic1 = new DESCryptoServiceProvider();
		cryptic1.Key = Encoding.ASCII.GetBytes(key1);
		cryptic1.IV = Encoding.ASCII.GetBytes(key1);
		ICryptoTransform ct1 = cryptic1.CreateDecryptor ();
		if (Application.platform != RuntimePlatform.Android) {
			// FileMode.Open throws if the file is absent; the decrypted stream feeds XmlSerializer
			// directly.
			using (var fs = new FileStream (Application.dataPath+"/Space.rs", FileMode.Open, FileAccess.Read))
			using (var cs = new CryptoStream(fs, ct1, CryptoStreamMode.Read))
				spacexml = xs1.Deserialize(cs) as SpaceXML;
		} else {
			using (var fs = new FileStream (Application.persistentDataPath+"/Space.rs", FileMode.Open, FileAccess.Read))
			using (var cs = new CryptoStream(fs, ct1, CryptoStreamMode.Read))
				spacexml = xs1.Deserialize(cs) as SpaceXML;
		}
		// Saved ids are zero-based and resource names one-based; ground 0 loads "ground1".
		groundid = spacexml.ground [spacexml.currentplanet] + 1;
		ground.sprite = Resources.Load<Sprite> ("OnPlanet/ground"+groundid);
		// Only ground and mountains get the planet tint.
		ground.color = new Color (spacexml.pcolorsR [spacexml.currentplanet], spacexml.pcolorsG [spacexml.currentplanet], spacexml.pcolorsB [spacexml.currentplanet], 1f);
		mountainsid = spacexml.mountains [spacexml.currentplanet] + 1;
		mountains.sprite = Resources.Load<Sprite> ("OnPlanet/mountains"+mountainsid);
		mountains.color = new Color (spacexml.pcolorsR [spacexml.currentplanet], spacexml.pcolorsG [spacexml.currentplanet], spacexml.pcolorsB [spacexml.currentplanet], 1f);
		cloudsid = spacexml.clouds [spacexml.currentplanet] + 1;
		clouds.sprite = Resources.Load<Sprite> ("OnPlanet/clouds"+cloudsid);
		clouds2.sprite = Resources.Load<Sprite> ("OnPlanet/clouds"+cloudsid);
		skyid = spacexml.sky [spacexml.currentplanet] + 1;
		sky.sprite = Resources.Load<Sprite> ("OnPlanet/sky"+skyid);

		// The integer Random.Range excludes 100, so each engine starts at 80 to 99 degrees.
		engine1.rotation = Quaternion.Euler(engine1.rotation.eulerAngles.z, engine1.rotation.eulerAngles.y, UnityEngine.Random.Range(80,100));
		engine2.rotation = Quaternion.Euler(engine2.rotation.eulerAngles.z, engine2.rotation.eulerAngles.y, UnityEngine.Random.Range(80,100));
		engine3.rotation = Quaternion.Euler(engine3.rotation.eulerAngles.z, engine3.rotation.eulerAngles.y, UnityEngine.Random.Range(80,100));
		engine4.rotation = Quaternion.Euler(engine4.rotation.eulerAngles.z, engine4.rotation.eulerAngles.y, UnityEngine.Random.Range(80,100));

		XmlSerializer xs = new XmlSerializer(typeof(PlanetXML));
		string key = "CHANGEME";
		DESCryptoServiceProvider cryptic = new DESCryptoServiceProvider();
		cryptic.Key = Encoding.ASCII.GetBytes(key);
		cryptic.IV = Encoding.ASCII.GetBytes(key);
		ICryptoTransform ct = cryptic.CreateDecryptor ();
		if (Application.platform != RuntimePlatform.Android) {
			using (var fs = new FileStream (Application.dataPath+"/Planet.rs", FileMode.Open, FileAccess.Read))
			using (var cs = new CryptoStream(fs, ct, CryptoStreamMode.Read))
				planetxml = xs.Deserialize(cs) as PlanetXML;
		} else {
			using (var fs = new FileStream (Application.persistentDataPath+"/Planet.rs", FileMode.Open, FileAccess.Read))
			using (var cs = new CryptoStream(fs, ct, CryptoStreamMode.Read))
				planetxml = xs.Deserialize(cs) as PlanetXML;
		}
		// Parts are enabled the same way as in Ship.Start; tanks are capped at two.
		if (planetxml.shiphyper > 0) hyper.enabled = true;
		for (i=0;i<planetxml.shipengine;i++) engines[i].enabled = true;
		for (i=0;i<planetxml.shipcargo;i++) boxes[i].enabled = true;
		for (i=0;i<planetxml.shiptank;i++) if (i<2) tanks[i].enabled = true;
	
		StartCoroutine (SLanding ());
	}

	IEnumerator SLanding () {
		bool sandson = true;
		yield return wait;
		aengine.Play ();
		e1fire.Play();
		// Engine 1 always fires; the others fire only if that many engines exist.
		if (planetxml.shipengine>1) e2fire.Play();
		if (planetxml.shipengine>2) e3fire.Play();
		if (planetxml.shipengine>3) e4fire.Play();
		while(ship.position.y > -1.57f) {
			// The step shrinks with height: at y 3.42 it is (5/50)*2 = 0.2, at -1.47 it is 0.0044.
			// The extra 0.01 keeps it positive at the target so the loop ends.
			ship.position = Vector3.MoveTowards(ship.position, new Vector3(ship.position.x, -1.57f, ship.position.z), (ship.position.y + 1.58f)/50f * Time.timeScale * 2f);
			// sandson makes the sand start only once, when the ship first drops below y 0.
			if (ship.position.y < 0f & sandson) { sandson = false; if (planetxml.shipengine>2) sand1.Play(); sand2.Play ();}
			yield return null;
		}
		yield return wait;
		aengine.Stop ();
		e1fire.Stop();
		e2fire.Stop();
		e3fire.Stop();
		e4fire.Stop();
		alanding.Play ();
		float currentAngle = 0;
		// Engines rotate 45 degrees per second, 90 in total over about 2 seconds. The last step
		// takes only the remainder, with engines 1 and 4 given a random step up to 10 degrees
		// short.
		while (true)
		{
			float step = 45 * Time.deltaTime;
			if (currentAngle + step > 90)
			{
				step = 90 - currentAngle;
				engine1.Rotate(Vector3.back, UnityEngine.Random.Range(step-10f,step));
				engine2.Rotate(Vector3.back, step);
				engine3.Rotate(Vector3.back, step);
				engine4.Rotate(Vector3.back, UnityEngine.Random.Range(step-10f,step));
				break;
			}
			currentAngle += step;
			engine1.Rotate(Vector3.back, step);
			engine2.Rotate(Vector3.back, step);
			engine3.Rotate(Vector3.back, step);
			engine4.Rotate(Vector3.back, step);
			yield return null;
		}
		while(alanding.isPlaying) yield return null;
		PlayerPrefs.SetInt("Scene", 2);
		SceneManager.LoadScene (3);
	}
}
