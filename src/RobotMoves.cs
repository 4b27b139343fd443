/*
 * Drives one robot between a home point and a shared work point using coroutines, and keeps its
 * state and remaining battery in onplanet.planetxml arrays indexed by robotid. ToWork starts Work,
 * which marks the robot "inway", walks it to the work point and marks it "work". NextHour then
 * counts hours of battery used and calls ToHome when the battery is empty. Home walks the robot
 * back, passes loot to onplanet.RobotLoot and marks it "charge". Later NextHour calls spend one
 * unit of onplanet.energy per hour until the robot is "ready" again. LoadState restores these
 * flags from saved values, and Loot shows a rising, fading text label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class RobotMoves : MonoBehaviour {
	public Transform home; // БАЗА
	public Transform work; // РАБОТА
	public float speed = 0.02f; //СКОРОСТЬ ПЕРЕМЕЩЕНИЯ МЕЖДУ ТОЧКАМИ
	public int robotid;
	public int lvl = 1; //УРОВЕНЬ РОБОТА
	public SpriteRenderer greenlamp;
	public SpriteRenderer redlamp;
	public GameObject robotloot;
	private float alpha;
	private Vector3 delta;
	WaitForSeconds wait = new WaitForSeconds (0.35f);
	WaitForEndOfFrame waitframe = new WaitForEndOfFrame ();

	private Animator anim;
	private AudioSource engine;
	/// <summary>
	/// charge counts hours of battery used, so battery - charge is the remaining amount written to
	/// rcharge.
	/// </summary>
	private int charge = 0;	private int battery = 0;	private float speedkoeff =  0f;
	private bool havework = false, oncharge = false;
	private OnPlanet onplanet;

	void Awake () {
		anim = gameObject.GetComponent<Animator> ();
		engine = gameObject.GetComponent<AudioSource> ();
		onplanet = GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		work = GameObject.Find ("RobotWorkPoint").GetComponent<Transform>();
		// At lvl 1 the battery lasts 12 hours and speedkoeff is 1.0. Each level adds one hour and
		// 0.2 to speedkoeff. LoadState and Upgrade repeat this so that a changed lvl takes effect.
		battery = lvl + 11;
		speedkoeff = 0.8f + lvl * 0.2f;
		greenlamp.enabled = true;
		redlamp.enabled = false;
	}

	IEnumerator Work(Transform mypoint) { // В РАБОТУ
		onplanet.planetxml.rstate [robotid] = "inway";
		// A positive x scale faces the robot right, toward a target with a larger x; a negative
		// scale mirrors the sprite.
		if (mypoint.position.x > transform.position.x) {
			transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
		} else { 
			transform.localScale = new Vector3 (-0.9f, 0.9f, 0.9f);
		}
		anim.SetTrigger ("work");
		engine.pitch = 1f; engine.Play ();
		while (anim.GetCurrentAnimatorClipInfo(0) [0].clip.ToString() != "robotwalk (UnityEngine.AnimationClip)") yield return waitframe;
		engine.pitch = 1.5f;
		// Only x changes. The step is per frame, scaled by Time.timeScale rather than deltaTime.
		// For example, speed 0.02 at lvl 2 (speedkoeff 1.2) moves 0.024 units per frame.
		while (transform.position.x < mypoint.position.x) {
			transform.position = Vector3.MoveTowards(transform.position, new Vector3 (mypoint.position.x, transform.position.y, transform.position.z), speed * Time.timeScale * speedkoeff);
			yield return null;
		}
		anim.SetTrigger ("point");
		engine.Stop ();
		onplanet.planetxml.rstate [robotid] = "work";
	}

	IEnumerator Home(Transform mypoint) { // ДОМОЙ
		onplanet.planetxml.rstate [robotid] = "tohome";
		if (mypoint.position.x > transform.position.x) {
			transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
		} else { 
			transform.localScale = new Vector3 (-0.9f, 0.9f, 0.9f);
		}
		anim.SetTrigger ("home");
		engine.pitch = 2f; engine.Play ();		
		// The return uses local space, ending at x 0, at twice the outbound step. mypoint is used
		// only to pick the facing.
		while(transform.localPosition.x > 0) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3 (0, transform.localPosition.y, transform.localPosition.z), speed * Time.timeScale * 2 * speedkoeff);
			yield return null;
		}
		anim.SetTrigger ("point");
		engine.pitch = 1f;
		while (anim.GetCurrentAnimatorClipInfo(0) [0].clip.ToString() != "robotidle (UnityEngine.AnimationClip)") yield return waitframe;
		engine.Stop ();
		// Loot is reported first, then the remaining charge is saved, then oncharge is set so that
		// the next NextHour starts recharging.
		onplanet.RobotLoot (lvl, charge, gameObject);
		onplanet.planetxml.rcharge [robotid] = battery - charge;
		oncharge = true;
		onplanet.planetxml.rstate [robotid] = "charge";
		redlamp.enabled = true;
	}
	public void ToWork() {
		// Ignored while recharging. Resetting charge starts a full battery-length shift.
		if (!oncharge) {
		charge = 0;
		havework = true;
		greenlamp.enabled = false;
		StartCoroutine (Work (work));
		}
	}

	public void ToHome() {
		havework = false;
		StartCoroutine (Home (home));
	}

	public void LoadState(string startstate, int startcharge) {
		battery = lvl + 11;
		speedkoeff = 0.8f + lvl * 0.2f;
		// startcharge is the remaining battery as saved in rcharge, turned back into hours used;
		// lvl 1 with 5 saved gives charge 7.
		charge = battery - startcharge;
		switch (startstate) {
		case "charge":
			oncharge = true;
			greenlamp.enabled = false;
			redlamp.enabled = true;
			break;
		case "ready":
			break;
		// "tohome" is restored as already charging, with no walk home.
		case "tohome":
			oncharge = true;
			greenlamp.enabled = false;
			redlamp.enabled = true;
			break;
		case "work":
			havework = true;
			greenlamp.enabled = false;
			transform.position = new Vector3(work.position.x, transform.position.y, transform.position.z); 
			break;
		// The robot is placed at the work point's x, so the movement loop in Work ends at once;
		// Work then only plays the animation and sets "work".
		case "inway":
			havework = true;
			greenlamp.enabled = false;
			transform.position = new Vector3(work.position.x, transform.position.y, transform.position.z); 
			StartCoroutine (Work (work));
			break;
		}
	}

	public void Upgrade() {
		battery = lvl + 11;
		speedkoeff = 0.8f + lvl * 0.2f;
		// Only a "ready" robot is put back on charge. Its larger battery is then refilled from
		// energy: going from a full lvl 1 robot (12 saved) to lvl 2 (battery 13) gives charge 1,
		// which is one hour of charging.
		if (onplanet.planetxml.rstate [robotid] == "ready") {
			onplanet.planetxml.rstate [robotid] = "charge";
			LoadState ("charge", onplanet.planetxml.rcharge [robotid]);
		}
	}

	public void NextHour() {
		// Each hour of work uses one unit; reaching battery sends the robot home.
		if (havework) {
			charge++;
			onplanet.planetxml.rcharge [robotid] = battery - charge;
			if (charge >= battery) ToHome();
		} // РАБОТА РОБОТА
		// Charging is skipped while energy is below 1, so it pauses instead of driving energy
		// negative. At charge 0 the robot is "ready" and the lamps swap.
		if (oncharge && onplanet.energy >= 1f) { 
			onplanet.planetxml.rstate [robotid] = "charge";
			onplanet.energy--;
			charge--; 
			onplanet.planetxml.rcharge [robotid] = battery - charge;
			if (charge <= 0) {
				onplanet.planetxml.rstate [robotid] = "ready";
				onplanet.planetxml.rcharge [robotid] = battery - charge;
				oncharge = false;
				redlamp.enabled = false;
				greenlamp.enabled = true;
			}
		} //ЗАРЯДКА АККУМУЛЯТОРА РОБОТА
	}

	public void Loot(string header, float count) {
		StartCoroutine(LootFly(header, count));
	}

	/// <summary>
	/// After 0.35 s the label is spawned under the robot. SetParent with false makes the spawn
	/// position a local offset. The alpha falls 0.2 per second, so it fades over about 5 seconds,
	/// while the label rises at a random 1 to 3.01 units per second before it is destroyed.
	/// </summary>
	IEnumerator LootFly(string header, float count){
		yield return wait;
		GameObject loot = Instantiate(robotloot, new Vector3 (0f, 2.65f, 0.1f), gameObject.transform.rotation);
		loot.transform.SetParent (gameObject.transform, false);
		loot.transform.localScale = new Vector3(loot.transform.localScale.x*-1f, loot.transform.localScale.y, loot.transform.localScale.z);
		alpha = 1f;
		delta = new Vector3(0f,1f,0f);
		loot.GetComponentInChildren<Text> ().text = header + ": +" + Math.Round (count, 2);
		float speed = UnityEngine.Random.Range (1f, 3.01f);
		while (alpha > 0f) {
			alpha -= Time.deltaTime * 0.2f;
			loot.transform.Translate (delta * Time.deltaTime * speed);
			Color newcolor = loot.GetComponentInChildren<Text> ().color;
			loot.GetComponentInChildren<Text> ().color = new Color (newcolor.r, newcolor.g, newcolor.b, alpha);
			yield return waitframe;
		}
		Destroy (loot);
	}
}
