/*
 * Advances the construction of one building placeholder and then replaces it with the finished
 * object. Start loads the saved progress for its buildname and buildid from the shared
 * OnPlanet.planetxml. Each NextHour call adds 10 points while the player's current action is this
 * building and writes the value back; at 100 or more it cancels the action and runs Complete.
 * Complete marks the building finished at level 1, spawns the real prefab and destroys this
 * placeholder.
 */
using UnityEngine;

public class Building : MonoBehaviour
{
	public string buildname;
	public int buildid;
	public GameObject roboblock;
	public GameObject solarprefab;
	public GameObject ponicaprefab;
	public GameObject o2stprefab;
	public GameObject sstationprefab;
	private PlayerMoves player;
	/// <summary>
	/// Progress moves in steps of 10, so from 0 it takes ten matching NextHour calls to reach 100.
	/// </summary>
	private int percent;
	private OnPlanet onplanet;
	// Use this for initialization
	private void Start ()
	{
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMoves>();
		onplanet = GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		// An unmatched buildname leaves percent at 0. NextHour still counts it up, but Complete
		// then matches no case and the placeholder stays.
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
				// The two stations each have a single slot, so buildid is not used for them.
				percent = onplanet.planetxml.o2stpercent;
				break;
			case "Synthstation":
				percent = onplanet.planetxml.sstationpercent;
				break;
		}
	}

	public void NextHour ()
	{
		// The action name is the building name followed by its id; for example, "Solar" with id 2
		// must match "Solar2".
		if (player.actionname == buildname + buildid)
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
			
			if (percent >= 100)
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
			onplanet.planetxml.rbbcomplete[buildid] = true;
			onplanet.planetxml.robots = onplanet.planetxml.robots + 1;
			onplanet.planetxml.drones = onplanet.planetxml.drones + 1;
			// The full charges of 12 and 6 match the level 1 capacities that DRobotTile divides by
			// (level + 11 and level + 5). So a new pair shows 100 %.
			onplanet.planetxml.rstate[buildid] = "ready";
			onplanet.planetxml.dstate[buildid] = "ready";
			onplanet.planetxml.rlvl[buildid] = 1;
			onplanet.planetxml.dlvl[buildid] = 1;
			onplanet.planetxml.rcharge[buildid] = 12; // запасено на базе
			onplanet.planetxml.dcharge[buildid] = 6; // запасено в дроне
			GameObject blocknow = Instantiate(roboblock, gameObject.transform.position, gameObject.transform.rotation);
			blocknow.GetComponentInChildren<DroneMoves>().droneid = buildid;
			blocknow.GetComponentInChildren<RobotMoves>().robotid = buildid;
			blocknow.GetComponentInChildren<DroneMoves>().lvl = 1;
			blocknow.GetComponentInChildren<RobotMoves>().lvl = 1;
			Destroy(gameObject);
			break;
		case "Solar":
			onplanet.planetxml.solarcomplete[buildid] = true;
			onplanet.planetxml.solarlvl[buildid] = 1;
			// A new solar panel gets a random spot inside a small box, not the placeholder's
			// position.
			GameObject solarnow = Instantiate(solarprefab, new Vector3(Random.Range(7.01f, 8.91f), Random.Range(-2.71f, -2.79f), Random.Range(0.51f, 0.71f)), gameObject.transform.rotation);
			solarnow.GetComponentInChildren<Solar>().id = buildid;
			Destroy(gameObject);
			break;
		case "Ponica":
			onplanet.planetxml.ponicacomplete[buildid] = true;
			onplanet.planetxml.ponicalvl[buildid] = 1;
			onplanet.planetxml.ponicalife[buildid] = 0;
			GameObject ponicanow = Instantiate(ponicaprefab, gameObject.transform.position, gameObject.transform.rotation);
			// Only ids 1 and 2 get fixed local positions; any other id stays at the placeholder's
			// position.
			if (buildid == 1)
			{
				ponicanow.transform.localPosition = new Vector3(-4.23f, -2.02f, 0.6f);
			}
			else if (buildid == 2)
			{
				ponicanow.transform.localPosition = new Vector3(-1.97f, -2.02f, 0.6f);
			}
			ponicanow.GetComponent<Ponica>().id = buildid;
			ponicanow.GetComponent<Ponica>().lvl = 1;
			ponicanow.GetComponent<Ponica>().life = 0;
			ponicanow.GetComponent<Ponica>().woenergy = 0;
			Destroy(gameObject);
			break;
		case "O2station":
			onplanet.planetxml.o2stcomplete = true;
			onplanet.planetxml.o2stlvl = 1;
			// Stations spawn at the position stored in their own prefab, not where the placeholder
			// stood.
			GameObject o2stnow = Instantiate(o2stprefab, o2stprefab.transform.position, o2stprefab.transform.rotation);
			o2stnow.GetComponent<O2station>().lvl = 1;
			Destroy(gameObject);
			break;
		case "Synthstation":
			onplanet.planetxml.sstationcomplete = true;
			onplanet.planetxml.sstationlvl = 1;
			GameObject sstationnow = Instantiate(sstationprefab, sstationprefab.transform.position, sstationprefab.transform.rotation);
			Destroy(gameObject);
			break;
	}
}
}
