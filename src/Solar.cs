/*
 * Shows a floating gain label above this object. Loot starts LootFly, which waits 0.35 s and
 * spawns the loot prefab as a child. It writes the rounded count into the prefab's text, then
 * raises it at a random speed while fading its alpha by 0.3 per second. The label is destroyed
 * after about 3.3 s.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Solar : MonoBehaviour {

	public GameObject solarloot;
	public int id;

	private float alpha;
	private Vector3 delta;
	private OnPlanet onplanet;

	private WaitForSeconds wait = new WaitForSeconds (0.35f);
	private WaitForEndOfFrame waitframe = new WaitForEndOfFrame ();

	private void Start(){
		// Requires an object named "Main Camera" that carries an OnPlanet.
		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();
	}
	public void Loot(float count){
		StartCoroutine (LootFly(count));
	}
	private IEnumerator LootFly(float count){
		yield return wait;
		// With worldPositionStays false, these coordinates become the local offset from this
		// object after SetParent.
		GameObject loot = Instantiate (solarloot, new Vector3 (0f, 2.65f, gameObject.transform.position.z), gameObject.transform.rotation)as GameObject;
		loot.transform.SetParent (gameObject.transform, false);
		alpha = 1f;
		delta = new Vector3(0f,1f,0f); 
		loot.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [5] + ": +" + Math.Round (count, 2);
		// Each label rises at its own random speed between 1 and 3.01 units per second.
		float speed = UnityEngine.Random.Range (1f, 3.01f);
		while (alpha > 0f) {
			alpha -= (Time.deltaTime*0.3f);
			loot.transform.Translate (delta * Time.deltaTime * speed);
			Color newcolor = loot.GetComponentInChildren<Text> ().color;
			loot.GetComponentInChildren<Text> ().color = new Color (newcolor.r, newcolor.g, newcolor.b, alpha);
			yield return waitframe;
		}
		Destroy (loot);
	}
}
