/*
 * Adds oxygen to the OnPlanet store each hour on planets with an atmosphere, and shows a floating
 * label for each gain. Start finds OnPlanet on the Main Camera and reads the atmosphere flag once,
 * so NextHour needs Start to have run. Each gain gets its own LootFly coroutine, which fades and
 * then destroys its label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class O2station : MonoBehaviour {

	public int lvl;
	public GameObject o2stloot;
	float alpha;
	Vector3 delta;

	OnPlanet onplanet;
	bool atmo;
	WaitForEndOfFrame waitframe = new WaitForEndOfFrame ();

	void Start()
	{

		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();
		if (onplanet.spacexml.atmos [onplanet.spacexml.currentplanet] == 1)
			atmo = true;
		else
			atmo = false;
	
	}



	public void NextHour ()
	{
		if (atmo) {
			// The gain grows by 0.2 per level: level 2 yields 0.9 to 1.3.
			float lootres = UnityEngine.Random.Range (0.5f, 0.9f) + 0.2f * lvl;
			onplanet.o2 += lootres;
			onplanet.o2text.text = onplanet.locale.langdata [7]  + ": " + Math.Round (onplanet.o2, 2) + " " + onplanet.locale.langdata [15];
			StartCoroutine (LootFly (lootres));
		}
	}

	IEnumerator LootFly(float count)
	{

		GameObject loot = Instantiate (o2stloot, new Vector3 (0, 1.65f, 0.1f), gameObject.transform.rotation);
		// With worldPositionStays false, the spawn coordinates become the label's local offset
		// under the station.
		loot.transform.SetParent (gameObject.transform, false);
		loot.transform.localScale = new Vector3 (0.006f, 0.006f, loot.transform.localScale.z);
		alpha = 1;
		delta = new Vector3 (0, 1, 0);
		loot.GetComponentInChildren<Text>().text = onplanet.locale.langdata [7]  + ": +" + Math.Round (count, 2);

		float speed = UnityEngine.Random.Range (1f, 3.01f);

		while (alpha > 0) {

			// Alpha falls by 0.2 per second, so each label rises for about five seconds before it
			// is destroyed.
			alpha -= Time.deltaTime * 0.2f;

			loot.transform.Translate (delta * Time.deltaTime * speed);
			Color newcolor = loot.GetComponentInChildren<Text> ().color;
			loot.GetComponentInChildren<Text> ().color = new Color (newcolor.r, newcolor.g, newcolor.b, alpha);

			yield return waitframe;

		}

		Destroy (loot);
	}
}
