/*
 * Dismantles a finished building step by step, in the same pattern as Building. Start reads the
 * saved progress value. NextHour adds 10 and stores it while the player's action matches, then
 * cancels the action and calls Complete. Complete refunds metal by level, plus organics for
 * Ponica, and resets the slot in planetxml. It then lowers the building count, destroys this
 * object, refreshes the metal and organics labels and saves.
 */
using System;
using UnityEngine;

public class Disas : MonoBehaviour
{
	public string buildname;
	public int buildid;
	private PlayerMoves player;
	private int percent;
	private OnPlanet onplanet;
	// Use this for initialization
	private void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMoves>();
		onplanet = GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		switch (buildname)
		{
			case "Roboblock":
				percent = onplanet.planetxml.rbbpercent[buildid];
				break;
			case "Solar":
				percent = onplanet.planetxml.solarpercent[buildid];
				break;
			case "Ponica":
				percent = onplanet.planetxml.ponicapercent[buildid];
				break;
			case "O2station":
				percent = onplanet.planetxml.o2stpercent;
				break;
			case "Synthstation":
				percent = onplanet.planetxml.sstationpercent;
				break;
		}
	}
	
	public void NextHour ()
	{
		// For example, dismantling "Solar" with id 0 needs the action "DisasSolar0".
		if (player.actionname == "Disas" + buildname + buildid)
		{
			percent = percent + 10;
			switch (buildname)
			{
			case "Roboblock":
				onplanet.planetxml.rbbpercent[buildid] = percent;
				break;
			case "Solar":
				onplanet.planetxml.solarpercent[buildid] = percent;
				break;
			case "Ponica":
				onplanet.planetxml.ponicapercent[buildid] = percent;
				break;
			case "O2station":
				onplanet.planetxml.o2stpercent = percent;
				break;
			case "Synthstation":
				onplanet.planetxml.sstationpercent = percent;
				break;
		}
			if (percent >= 0)
			{
				player.Cancel();
				Complete();
			}
		}
	}

	private void Complete ()
	{
		switch (buildname)
		{
		case "Roboblock":
			// The refund is 50 per combined drone and robot level, plus 100. A drone at level 2
			// and a robot at level 3 return 5 × 50 + 100 = 350 metal.
			onplanet.metal = onplanet.metal + (((onplanet.planetxml.dlvl[buildid] + onplanet.planetxml.rlvl[buildid]) * 50) + 100);
			onplanet.planetxml.rbbcomplete[buildid] = false;
			onplanet.planetxml.robots = onplanet.planetxml.robots - 1;
			onplanet.planetxml.drones = onplanet.planetxml.drones - 1;
			onplanet.planetxml.rstate[buildid] = "none"; //none, ready, work, tohome, charge
			onplanet.planetxml.dstate[buildid] = "none";
			onplanet.planetxml.rlvl[buildid] = 0;
			onplanet.planetxml.dlvl[buildid] = 0;
			onplanet.planetxml.rcharge[buildid] = 0; // запасено на базе
			onplanet.planetxml.dcharge[buildid] = 0; // запасено в дроне
			onplanet.planetxml.roboblocks = onplanet.planetxml.roboblocks - 1;
			Destroy(gameObject);
			break;
		case "Solar":
			// Solar and Ponica return 25 per level plus 50, which is 75 at level 1; Ponica also
			// returns a flat 25 organics.
			onplanet.metal = onplanet.metal + ((onplanet.planetxml.solarlvl[buildid] * 25) + 50);
			onplanet.planetxml.solarcomplete[buildid] = false;
			onplanet.planetxml.solarlvl[buildid] = 0;
			onplanet.planetxml.solars = onplanet.planetxml.solars - 1;
			Destroy(gameObject);
			break;
		case "Ponica":
			onplanet.metal = onplanet.metal + ((onplanet.planetxml.ponicalvl[buildid] * 25) + 50);
			onplanet.organic = onplanet.organic + 25;
			onplanet.planetxml.ponicacomplete[buildid] = false;
			onplanet.planetxml.ponicalvl[buildid] = 0;
			onplanet.planetxml.ponicalife[buildid] = 0;
			onplanet.planetxml.ponicas = onplanet.planetxml.ponicas - 1;
			Destroy(gameObject);
			break;
		case "O2station":
			// O2station returns 25 per level plus 100, and Synthstation returns 75 per level plus
			// 150. At level 1 these give 125 and 225.
			onplanet.metal = onplanet.metal + ((onplanet.planetxml.o2stlvl * 25) + 100);
			onplanet.planetxml.o2stcomplete = false;
			onplanet.planetxml.o2stlvl = 0;
			onplanet.planetxml.o2st = onplanet.planetxml.o2st - 1;
			Destroy(gameObject);
			break;
		case "Synthstation":
			onplanet.metal = onplanet.metal + ((onplanet.planetxml.sstationlvl * 75) + 150);
			onplanet.planetxml.sstationcomplete = false;
			onplanet.planetxml.sstationlvl = 0;
			onplanet.planetxml.sstation = onplanet.planetxml.sstation - 1;
			Destroy(gameObject);
			break;
	}
		// Destroy takes effect at the end of the frame, so these lines still run. Only the metal
		// and organics labels are refreshed, because those are the only resources changed here,
		// and langdata[12] is the unit shown for both.
		onplanet.metaltext.text = onplanet.locale.langdata[2] + ": " + Math.Round(onplanet.metal, 2) + " " + onplanet.locale.langdata[12];
		onplanet.organictext.text = onplanet.locale.langdata[3] + ": " + Math.Round(onplanet.organic, 2) + " " + onplanet.locale.langdata[12];
		onplanet.SaveXML();
}
}
