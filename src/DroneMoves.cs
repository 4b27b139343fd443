/*
 * Runs one drone's cycle: it flies out to the "RobotWorkPoint", works, flies home, recharges from
 * planet energy and then becomes ready again. Each step is copied into
 * onplanet.planetxml.dstate[droneid] as "inway", "work", "tohome", "charge" or "ready".
 * dcharge[droneid] stores what is left, battery minus charge. An outside caller drives the hourly
 * use and recharge through NextHour. After a load, LoadState rebuilds the flags and position from
 * those saved values.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DroneMoves : MonoBehaviour {

	public float speed = 0.04f;
	public int lvl = 1;
	public Transform home;
	public Transform work;
	public int droneid;
	public SpriteRenderer greenlamp;
	public SpriteRenderer redlamp;
	public GameObject droneloot;
	private float alpha;
	private Vector3 delta;
	/// <summary>
	/// Cached yield instructions that LootFly reuses on every wait.
	/// </summary>
	private WaitForSeconds wait = new WaitForSeconds(0.35f);
	private WaitForEndOfFrame waitframe = new WaitForEndOfFrame();
	private Animator anim;
	private AudioSource engine;
	/// <summary>
	/// charge counts hours of battery used; battery is the capacity, lvl + 5.
	/// </summary>
	private int charge;
	private int battery;
	private float speedkoeff;
	private bool havework;
	private bool oncharge;
	private OnPlanet onplanet;

	void Awake () {
		anim = gameObject.GetComponent<Animator> ();
		engine = gameObject.GetComponent<AudioSource> ();
		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();
		work = GameObject.Find ("RobotWorkPoint").GetComponent<Transform> ();
		// At lvl 1, battery is 6 and speedkoeff is 1.0. Each level adds one hour and 0.2 of speed.
		battery = lvl + 5;
		speedkoeff = 0.8f + lvl * 0.2f;
		greenlamp.enabled = true;
		redlamp.enabled = false;
	}

	/// <summary>
	/// Climbs toward y 0 until the animator plays the dronewalk clip, then moves right toward the
	/// target's x. Steps are scaled by Time.timeScale, so a timeScale of 0 freezes the flight.
	/// </summary>
	IEnumerator Work(Transform mypoint){
		onplanet.planetxml.dstate [droneid] = "inway";
		// разворачиваемся
		if (mypoint.position.x > transform.position.x) {
			transform.localScale = new Vector3 (0.54f, 0.54f, 0.54f);
		} else {
			transform.localScale = new Vector3 (-0.54f, 0.54f, 0.54f);
		}
		anim.SetTrigger ("work");
		engine.pitch = 1;
		engine.Play ();
		// поднимаемся вертикально
		while (anim.GetCurrentAnimatorClipInfo (0) [0].clip.ToString () != "dronewalk (UnityEngine.AnimationClip)") {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (transform.position.x, 0f, transform.position.z), speed / 10 * Time.timeScale);
			yield return null;
		}
		engine.pitch = 2;
		// далее в горизонтал	
		while (transform.position.x < mypoint.position.x) {
			transform.position = Vector3.MoveTowards (transform.position, new Vector3 (mypoint.position.x, transform.position.y, transform.position.z), speed * Time.timeScale * speedkoeff);
			yield return null;
		}
		// ну и прилетели
		anim.SetTrigger ("point");
		engine.Stop ();
		// LoadState puts a drone saved as "work" back at the work point.
		onplanet.planetxml.dstate [droneid] = "work";
	}

	/// <summary>
	/// Moves in local space back to x 0, then down to local y 2.91. After that it reports loot and
	/// starts charging, with the red lamp on.
	/// </summary>
	IEnumerator Home(Transform mypoint){
		// начало пути
		onplanet.planetxml.dstate [droneid] = "tohome";
		// разворачиваемся
		if (mypoint.position.x > transform.position.x) {
			transform.localScale = new Vector3 (0.54f, 0.54f, 0.54f);
		} else {
			transform.localScale = new Vector3 (-0.54f, 0.54f, 0.54f);
		}
		engine.pitch = 2;
		engine.Play ();
		anim.SetTrigger ("home");
		// в горизонталь до упора
		while (transform.localPosition.x > 0) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, new Vector3 (0, transform.localPosition.y, transform.localPosition.z), speed * Time.timeScale * 2 * speedkoeff);
			yield return null;
		}
		// переключаем анимку и вертикально вниз
		anim.SetTrigger ("point");
		engine.pitch = 1;
		while (transform.localPosition.y != 2.91f) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, new Vector3 (transform.localPosition.x, 2.91f, transform.localPosition.z), speed / 10 * Time.timeScale);
			yield return null;
		}
		// вжух и мы дома
		engine.Stop ();
		// DroneLoot gets the level and the hours used before charge is touched by charging.
		onplanet.DroneLoot (lvl, charge, gameObject);
		onplanet.planetxml.dcharge [droneid] = battery - charge;
		oncharge = true;
		onplanet.planetxml.dstate [droneid] = "charge";
		redlamp.enabled = true;
	}
	// запустить на работу
	public void ToWork(){
		// A charging drone ignores the order. charge is reset so the new shift counts hours from
		// zero.
		if (!oncharge) {
			charge = 0;
			havework = true;
			greenlamp.enabled = false;
			StartCoroutine (Work (work));
		}
	}
	// запустить обратно домой
	public void ToHome(){
		havework = false;
		StartCoroutine (Home (home));
	}
	// обработка данных при загрузке
	public void LoadState(string startstate, int startcharge){
		battery = lvl + 5;
		speedkoeff = 0.8f + lvl * 0.2f;
		// startcharge is the saved remaining value. For example, lvl 1 (battery 6) saved with 2
		// left gives charge 4.
		charge = battery - startcharge;
		switch (startstate) {
		case "charge":
			oncharge = true;
			greenlamp.enabled = false;
			redlamp.enabled = true;
			break;
		case "ready":
			break;
		// A drone saved on its way home comes back as already charging at home. The return flight
		// is not replayed.
		case "tohome":
			oncharge = true;
			greenlamp.enabled = false;
			redlamp.enabled = true;
			break;
		case "work":
			havework = true;
			greenlamp.enabled = false;
			transform.position = new Vector3 (work.position.x, 3.9f, transform.position.z);
			break;
		case "inway":
			havework = true;
			greenlamp.enabled = false;
			transform.position = new Vector3 (work.position.x, 3.9f, transform.position.z);
			// Only "inway" restarts the Work coroutine after snapping to the work point's x at
			// height 3.9.
			StartCoroutine (Work (work));
			break;
		}
	}
	// улучшение
	public void Upgrade (){
		speedkoeff = 0.8f + lvl * 0.2f;
		battery = lvl + 5;
		// A ready drone goes back on charge so the larger battery gets filled. At lvl 2, battery 7
		// with 6 saved gives charge 1, so it charges one more hour.
		if (onplanet.planetxml.dstate [droneid] == "ready") {
			onplanet.planetxml.dstate [droneid] = "charge";
			LoadState ("charge", onplanet.planetxml.dcharge [droneid]);
		}
	}
	// смена часа
	public void NextHour(){
		// если дрон работает
		if (havework) {
			// Each working hour uses one unit. With battery 6, the sixth hour sends the drone
			// home.
			charge++;
			onplanet.planetxml.dcharge [droneid] = battery - charge;
			if (charge >= battery) {
				ToHome ();
			}
		}
		// если на зарядке и есть энергия
		if (oncharge && onplanet.energy >= 1) {
			onplanet.planetxml.dstate [droneid] = "charge";
			onplanet.energy -= 1;
			charge--;
			onplanet.planetxml.dcharge [droneid] = battery - charge;
			// At charge 0, dcharge equals the full battery and the green lamp comes back on.
			if (charge <= 0) {			
				onplanet.planetxml.dstate [droneid] = "ready";
				onplanet.planetxml.dcharge [droneid] = battery - charge;
				oncharge = false;
				redlamp.enabled = false;
				greenlamp.enabled = true;
			}
		}
	}
	// лут из дрона
	public void Loot(float count){
		StartCoroutine (LootFly (count));
	}

	/// <summary>
	/// After 0.35 s, a label appears on the drone and rises at a random 1 to 3.01 units per second.
	/// Its alpha drops 0.3 per second from 1, so it lasts about 3.3 s and is then destroyed.
	/// </summary>
	IEnumerator LootFly(float count){
		yield return wait;
		GameObject loot = Instantiate (droneloot, new Vector3 (0f, 2.65f, gameObject.transform.position.z), gameObject.transform.rotation);
		// With worldPositionStays false, the spawn coordinates act as local ones, so the label
		// sits at local y 2.65.
		loot.transform.SetParent (gameObject.transform, false);
		loot.transform.localScale = new Vector3 (loot.transform.localScale.x * -1, loot.transform.localScale.y, loot.transform.localScale.z);
		alpha = 1f;
		delta = new Vector3 (0, 1f, 0);
		loot.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [53] + ": +" + System.Math.Round (count, 2) + "%";

		float speed = Random.Range (1f, 3.01f);
		while (alpha  > 0) {
			alpha -= Time.deltaTime * 0.3f;
			loot.transform.Translate (delta * Time.deltaTime * speed);
			Color newcolor = loot.GetComponentInChildren<Text> ().color;
			loot.GetComponentInChildren<Text> ().color = new Color (newcolor.r, newcolor.g, newcolor.b, alpha);
			yield return waitframe;
		}
		Destroy (loot);
	}
}
