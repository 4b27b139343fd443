/*
 * Shows the ship under construction and feeds metal into it. Build progress is shipmetal as a
 * percentage of shiptotalmetal. The base is done above 40, the hyperdrive above 55, and the tanks,
 * engines and cargo boxes each share an equal slice of 55 to 70, 70 to 85 and 85 to 100. Start
 * shows the installed parts and gives unfinished ones the "prj" sprites. NextHour moves up to 50
 * metal per hour into the ship and calls RefreshShip, which swaps in finished sprites and flags
 * completion at 100.
 */
using UnityEngine;
using System;

public class Ship : MonoBehaviour {
	public SpriteRenderer ship;
	public SpriteRenderer hyper;
	public SpriteRenderer[] engines;
	public SpriteRenderer[] boxes;
	public SpriteRenderer[] tanks;
	public OnPlanet onplanet;
	public PlayerMoves player;
	private int i;

	void Start () {
		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();
		player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerMoves> ();
		if (onplanet.planetxml.shiphyper > 0) hyper.enabled = true;
		// Counts come from the save and index the arrays directly; only the tanks are capped at
		// two.
		for (i=0;i<onplanet.planetxml.shipengine;i++) engines[i].enabled = true;
		for (i=0;i<onplanet.planetxml.shipcargo;i++) boxes[i].enabled = true;
		for (i=0;i<onplanet.planetxml.shiptank;i++) if (i<2) tanks[i].enabled = true;

		// The float cast stops integer division from giving 0.
		float progress = (float)onplanet.planetxml.shipmetal/onplanet.planetxml.shiptotalmetal;
		progress *= 100f;
		if (progress < 40) {
			ship.sprite = Resources.Load<Sprite> ("shipbaseprj");
		}
		if (progress < 55) {
			hyper.sprite = Resources.Load<Sprite> ("shiphyperprj");
		}
		// With 2 tanks, tank 0 stays "prj" below 62.5 and tank 1 below 70.
		if (progress < 70) for (i=0;i<onplanet.planetxml.shiptank;i++) if (i<2 && progress < 55f + 15f/onplanet.planetxml.shiptank*(i+1)) tanks[i].sprite = Resources.Load<Sprite> ("shiptankprj");
		if (progress < 85) for (i=0;i<onplanet.planetxml.shipengine;i++) if (progress < 70f + 15f/onplanet.planetxml.shipengine*(i+1)) engines[i].sprite = Resources.Load<Sprite> ("shipengineprj");
		if (progress < 100) for (i=0;i<onplanet.planetxml.shipcargo;i++) if (progress < 85f + 15f/onplanet.planetxml.shipcargo*(i+1)) boxes[i].sprite = Resources.Load<Sprite> ("shipboxprj");
	}

	public void NextHour() {
		if (onplanet.metal > 0) {
			int j = 0;
			// Takes 50 while more than 50 remain, otherwise the rounded rest; 32.6 metal adds 33
			// and sets metal to 0.
			if (onplanet.metal-50>0) {j=50; onplanet.metal-=j;} else {j=Mathf.RoundToInt(onplanet.metal); onplanet.metal=0;}
			onplanet.planetxml.shipmetal+=j;
			onplanet.metaltext.text = onplanet.locale.langdata [2] + ": " + Math.Round (onplanet.metal, 2) + " " + onplanet.locale.langdata [12];
			RefreshShip ();
		} else player.Cancel ();
	}
	public void RefreshShip() {
		float progress = (float)onplanet.planetxml.shipmetal/onplanet.planetxml.shiptotalmetal;
		progress *= 100f;
		// The name check makes Resources.Load run only once per part.
		if (progress > 40 & ship.sprite.name != "shipbase") { ship.sprite = Resources.Load<Sprite> ("shipbase");}
		if (progress > 55 & hyper.sprite.name != "shiphyper") { hyper.sprite = Resources.Load<Sprite> ("shiphyper");}
		if (progress > 55) {float k = 15f / onplanet.planetxml.shiptank; for (i=0;i<onplanet.planetxml.shiptank;i++) if (i<2 && progress > 55f + k*(i+1) & tanks[i].sprite.name != "shiptank") tanks[i].sprite = Resources.Load<Sprite> ("shiptank");}
		if (progress > 70) {float k = 15f / onplanet.planetxml.shipengine; for (i=0;i<onplanet.planetxml.shipengine;i++) if (progress > 70f + k*(i+1) & engines[i].sprite.name != "shipengine") engines[i].sprite = Resources.Load<Sprite> ("shipengine");}
		if (progress > 85) {float k = 15f / onplanet.planetxml.shipcargo; for (i=0;i<onplanet.planetxml.shipcargo;i++) if (progress > 85f + k*(i+1) & boxes[i].sprite.name != "shipbox") boxes[i].sprite = Resources.Load<Sprite> ("shipbox");}
		// Reaching 100 stops the player's action and marks the ship complete.
		if (progress >= 100) {
			player.Cancel ();
			onplanet.planetxml.shipcomplete = true;
		} //ЗАВЕРШЕНИЕ КОРАБЛЯ
	}
}
