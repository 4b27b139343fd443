/*
 * Drives the ship designer panel. Start takes part counts from the planet save when shipengine is
 * above 0, or else uses defaults of 1 engine, 1 box, 1 tank and no hyperdrive. The Plus and Minus
 * buttons change one count within its bounds and call RefreshProject, which toggles part images
 * and recomputes cost, mass, fuel and cargo. CreateShip writes the counts back, charges cost to
 * shiptotalmetal, replaces any Ship-tagged object and hands the new instance to the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shipproject : MonoBehaviour {

	public Image engine2;
	public Image engine3;
	public Image engine4;
	public Image box2;
	public Image box3;
	public Image box4;
	public Image box5;
	public Image tank2;
	public Image hyper1;
	public Text ecount;
	public Text bcount;
	public Text tcount;
	public Text hcount;
	public Text costtext;
	public Text masstext;
	public Text fueltext;
	public Text cargotext;
	public OnPlanet onplanet;
	public PlayerMoves player;
	public GameObject ship;
	public GameObject block;

	private int engine;
	private int box;
	private int tank;
	private int hyper;
	private int cost;
	private int mass;
	private int fuel;
	private int cargo;

	private void Start(){
		if (onplanet.planetxml.shipengine > 0) {
			engine = onplanet.planetxml.shipengine;
			box = onplanet.planetxml.shipcargo;
			tank = onplanet.planetxml.shiptank;
			hyper = onplanet.planetxml.shiphyper;
			ecount.text = engine + "/4";
			bcount.text = box + "/5";
			tcount.text = tank + "/4";
			hcount.text =  hyper + "/1";
		}else{
			// This branch leaves the count texts as they are; only RefreshProject's totals are
			// written.
			engine = 1;
			box = 1;
			tank = 1;
			hyper = 0;
		}
		RefreshProject ();
	}

	public void CreateShip(){
		onplanet.planetxml.shipengine = engine;
		onplanet.planetxml.shipcargo = box;
		onplanet.planetxml.shiptank = tank;
		onplanet.planetxml.shiphyper = hyper;
		// Cost already has shiptotalmetal subtracted, so the total becomes the design's full
		// price: with 1900 spent and a 2300 design, cost is 400 and the total becomes 2300.
		onplanet.planetxml.shiptotalmetal += cost;
		// Only the first object with the Ship tag is found and removed before the new ship is
		// spawned.
		if (GameObject.FindGameObjectWithTag ("Ship") != null) {
			Destroy (GameObject.FindGameObjectWithTag ("Ship"));
		}
		GameObject inst = GameObject.Instantiate (ship, ship.transform.position, ship.transform.rotation);
		// The player's current action is cancelled before actionname is set and Create receives
		// the new ship.
		player.Cancel ();
		player.actionname = "Ship";
		player.Create (inst.transform);
		// Hides this designer's canvas once the ship is placed.
		gameObject.GetComponent<Canvas> ().enabled = false;
	}

	public void EnginePlus(){
		engine++;
		// The upper limits match the denominators shown in the count texts.
		if (engine > 4) {
			engine = 4;
		}
		ecount.text = engine + "/4";
		RefreshProject ();
	}

	public void EngineMinus(){
		engine--;
		// After the ship is complete, the saved count becomes the floor, so parts already built
		// cannot be removed; otherwise the floor is 1.
		if (onplanet.planetxml.shipcomplete) {
			if (engine < onplanet.planetxml.shipengine) {
				engine = onplanet.planetxml.shipengine;
			}
		} else {
			if (engine < 1) {
				engine = 1;
			}
		}
		ecount.text = engine + "/4";
		RefreshProject ();
	}

	public void BoxPlus(){
		box++;
		if (box > 5) {
			box = 5;
		}
		bcount.text = box + "/5";
		RefreshProject ();
	}

	public void BoxMinus(){
		box--;
		if (onplanet.planetxml.shipcomplete) {
			if (box < onplanet.planetxml.shipcargo) {
				box = onplanet.planetxml.shipcargo;
			}
		} else {
			if (box < 1) {
				box = 1;
			}
		}
		bcount.text = box + "/5";
		RefreshProject ();
	}

	public void TankPlus(){
		tank++;
		if (tank > 4) {
			tank = 4;
		}
		tcount.text = tank + "/4";
		RefreshProject ();
	}

	public void TankMinus(){
		tank--;
		if (onplanet.planetxml.shipcomplete) {
			if (tank < onplanet.planetxml.shiptank) {
				tank = onplanet.planetxml.shiptank;
			}
		} else {
			if (tank < 1) {
				tank = 1;
			}
		}
		tcount.text = tank + "/4";
		RefreshProject ();
	}

	public void HyperPlus(){
		hyper++;
		if (hyper > 1) {
			hyper = 1;
		}
		hcount.text = hyper + "/1";
		RefreshProject ();
	}

	public void HyperMinus(){
		hyper--;
		if (onplanet.planetxml.shipcomplete) {
			if (hyper < onplanet.planetxml.shiphyper) {
				hyper = onplanet.planetxml.shiphyper;
			}
		} else {
			// The hyperdrive is optional, so its floor is 0 rather than 1.
			if (hyper < 0) {
				hyper = 0;
			}
		}
		hcount.text = hyper + "/1";
		RefreshProject ();
	}

	public void RefreshProject(){
		// Counts outside the case ranges leave the images unchanged; only saved values can fall
		// outside them.
		switch (engine) {
		case 1:
			engine2.enabled = false;
			engine3.enabled = false;
			engine4.enabled = false;
			break;
		case 2:
			engine2.enabled = true;
			engine3.enabled = false;
			engine4.enabled = false;
			break;
		case 3:
			engine2.enabled = true;
			engine3.enabled = true;
			engine4.enabled = false;
			break;
		case 4:
			engine2.enabled = true;
			engine3.enabled = true;
			engine4.enabled = true;
			break;
		}
		switch (box) {
		case 1:
			box2.enabled = false;
			box3.enabled = false;
			box4.enabled = false;
			box5.enabled = false;
			break;
		case 2:
			box2.enabled = true;
			box3.enabled = false;
			box4.enabled = false;
			box5.enabled = false;
			break;
		case 3:
			box2.enabled = true;
			box3.enabled = true;
			box4.enabled = false;
			box5.enabled = false;
			break;
		case 4:
			box2.enabled = true;
			box3.enabled = true;
			box4.enabled = true;
			box5.enabled = false;
			break;
		case 5:
			box2.enabled = true;
			box3.enabled = true;
			box4.enabled = true;
			box5.enabled = true;
			break;
		}
		// There is only one extra tank image, so counts from 2 to 4 all show it.
		switch (tank) {
		case 1:
			tank2.enabled = false;
			break;
		case 2:
			tank2.enabled = true;
			break;
		case 3:
			tank2.enabled = true;
			break;
		case 4:
			tank2.enabled = true;
			break;
		}
		switch (hyper) {
		case 0:
			hyper1.enabled = false;
			break;
		case 1:
			hyper1.enabled = true;
			break;
		}

		// For 2 engines, 3 boxes, 1 tank and no hyperdrive, the base is 1000+600+100+400 = 2100.
		// With 1600 already spent, the cost is 500, and it goes negative if the design is cheaper
		// than the spending.
		cost = 1000 + box * 200 + tank * 100 + engine * 200 + hyper * 400 - onplanet.planetxml.shiptotalmetal;
		costtext.text = onplanet.locale.langdata [70] + ": " + cost + " " + onplanet.locale.langdata [38];
		// Adding the spent metal back gives the full design price.
		mass = cost + onplanet.planetxml.shiptotalmetal;
		masstext.text = onplanet.locale.langdata [71] + ": " + mass + " " + onplanet.locale.langdata [74];
		// Fuel scales with mass and is split across engines, then rounded: a factor of 2 with a
		// mass of 2100 and 2 engines gives 2100.
		fuel = Mathf.RoundToInt((onplanet.spacexml.silas [onplanet.spacexml.currentplanet] * mass) / engine);
		fueltext.text = onplanet.locale.langdata [72] + ": " + fuel + " " + onplanet.locale.langdata [13];
		// Each box adds 2000 cargo.
		cargo = box * 2000;
		cargotext.text = onplanet.locale.langdata [73] + ": " + cargo + " " + onplanet.locale.langdata [74];
	}
		
	/// <summary>
	/// Shows the blocker while the stored metal is below what has been charged to the ship.
	/// </summary>
	public void CheckBlock(){
		if (onplanet.planetxml.shipmetal < onplanet.planetxml.shiptotalmetal) {
			block.SetActive (true);
		} else {
			block.SetActive (false);
		}

	}
}
