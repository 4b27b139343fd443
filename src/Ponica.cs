/*
 * Hydroponic plant with four growth stages. Start picks the sprite and stage from life: 0 to 41,
 * 42 to 83, 84 to 125 and 126 to 167. Each NextHour spends 3 energy if enough is left, then
 * advances life, swaps sprites at stage edges, harvests organic at 168 and adds o2 for stages 1 to
 * 3. Results are written back into onplanet.planetxml at this plant's id. LootFly shows each gain
 * as a rising, fading label.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Ponica : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		onplanet = GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		// A life of 168 or more matches no branch, which leaves the current sprite and state 0.
		if (life < 42)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica0");
			state = 0;
		}
		else if (life >= 42 & life < 84)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica1");
			state = 1;
		}
		else if (life >= 84 & life < 126)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica2");
			state = 2;
		}
		else if (life >= 126 & life < 168)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica3");
			state = 3;
		}
	}
	WaitForSeconds wait = new WaitForSeconds(0.35f);
	WaitForEndOfFrame waitframe = new WaitForEndOfFrame();
	public int lvl = 0;
	public int id;
	public int life;
	private float alpha;
	private Vector3 delta;
	private OnPlanet onplanet;
	public GameObject ponicaloot;
	private int state;
	public int woenergy = 0;
	public void NextHour()
	{
		if (onplanet.energy >= 3f)
		{
			woenergy = 0;
			onplanet.planetxml.woenergy[id] = woenergy;
			onplanet.energy -= 3;
			life++;
			if (life == 42)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica1");
				state = 1;
			}
			if (life == 84)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica2");
				state = 2;
			}
			if (life == 126)
			{
				gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica3");
				state = 3;
			}
			if (life == 168)
			{
				life = 0;
				state = 0;
				gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica0");
				// The harvest grows with lvl and learn2. With learn2 at 3.33, lvl 0 gives 1
				// organic and lvl 1 gives 2.
				float count = (1f + 1f * lvl) * onplanet.planetxml.learn2 / 3.33f;
				onplanet.organic += count;
				onplanet.organictext.text = onplanet.locale.langdata[3] + ": " + Math.Round(onplanet.organic,2) + " " + onplanet.locale.langdata[12];
				StartCoroutine(LootFly(onplanet.locale.langdata[3], count));
			}
			// This is checked after the harvest reset, so the harvest hour adds no o2. Stage 3 at
			// lvl 0 with learn2 at 3.33 gives 0.3 o2 per hour.
			if (state != 0)
			{
				float count = (0.1f * state + 0.1f * lvl) * onplanet.planetxml.learn2 / 3.33f;
				onplanet.o2 += count;
				onplanet.o2text.text = onplanet.locale.langdata[7] + ": " + Math.Round(onplanet.o2,2) + " " + onplanet.locale.langdata[15];
				StartCoroutine(LootFly(onplanet.locale.langdata[7], count));
			}
			onplanet.planetxml.ponicalife[id] = life;
		}
		else
		{
			// Without energy, woenergy counts hours. At 48 the plant resets to a seedling and
			// woenergy stays at 48, so each further hour without energy resets it again until
			// energy returns.
			if (woenergy == 48)
			{
				life = 0;
				state = 0;
				gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("ponica0");
				onplanet.planetxml.ponicalife[id] = life;
				onplanet.planetxml.woenergy[id] = woenergy;
			}
			else
			{
				woenergy++;
				onplanet.planetxml.woenergy[id] = woenergy;
			}

		}
	}
	/// <summary>
	/// Waits 0.35 s, spawns the label, then moves it up at a random speed between 1 and 3.01 units
	/// per second while alpha falls from 1 by 0.2 per second. The label is destroyed once alpha
	/// reaches 0.
	/// </summary>
	IEnumerator LootFly(string header, float count)
	{
		yield return wait;
		GameObject loot = Instantiate(ponicaloot, new Vector3(0f, 2.65f, 0.1f), gameObject.transform.rotation);
		// With false, the spawn coordinates become local offsets from the plant.
		loot.transform.SetParent(gameObject.transform, false);
		loot.transform.localScale = new Vector3(0.007f, 0.005f, loot.transform.localScale.z);
		alpha = 1f;
		delta = new Vector3(0f, 1f, 0f);
		loot.GetComponentInChildren<Text>().text = header + ": " + "+" + Math.Round(count,2);
		float speed = Random.Range(1f, 3.01f);
		while (alpha > 0)
		{
			alpha -= Time.deltaTime * 0.2f;
			loot.transform.Translate(delta * Time.deltaTime * speed, Space.World);
			var newcolor = loot.GetComponentInChildren<Text>().color;
			loot.GetComponentInChildren<Text>().color = new Color(newcolor.r, newcolor.g, newcolor.b, alpha);
			yield return waitframe;
		}
		Destroy(loot);
	}
}
