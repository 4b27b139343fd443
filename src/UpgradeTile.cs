/*
 * A tile that shows one machine's upgrade level, its cost and the bonus of the next level, and
 * buys that level with metal when its button is pressed. Start reads the tile's type string to
 * choose the localized text, an icon loaded by name from Resources, a cost multiplier and the
 * upgrade method the button calls. Each upgrade method spends metal and raises the level in
 * planetxml. For robots, drones, ponicas and the O2 station it also raises the level on the
 * matching scene object. It then refreshes the tile, rebinds the button, checks the all-maxed
 * achievement and saves. Start must run first, since it sets onplanet, which every other method
 * uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpgradeTile : MonoBehaviour {
	/// <summary>
	/// Chooses the branch in Start. A value that matches no case leaves the title, icon and button
	/// listener unset.
	/// </summary>
	public string type;
	/// <summary>
	/// Zero-based index into the planetxml level arrays, also compared with the ids of scene
	/// objects. Titles show it plus one, so 0 appears as "#1".
	/// </summary>
	public int machineid;
	/// <summary>
	/// The tile's own copy of the level. The cost is lvl times a per-type multiplier, and any value
	/// of 5 or more is treated as maxed.
	/// </summary>
	public int lvl;
	public Text cost;
	public Text nextlvl;
	public Text title;
	public Image pic;
	/// <summary>
	/// LvlRefresh only switches on lvl2 to lvl5, so lvl1 keeps whatever state the scene gives it.
	/// </summary>
	public Image lvl1;
	public Image lvl2;
	public Image lvl3;
	public Image lvl4;
	public Image lvl5;

	public Button upgradebutton;

	/// <summary>
	/// Set in Start from the "Main Camera" object. Holds metal, the save data (planetxml), the
	/// locale strings and the click sound.
	/// </summary>
	OnPlanet onplanet;

	/// <summary>
	/// Filled again by a scene search on each upgrade rather than kept up to date.
	/// </summary>
	GameObject[] drones;
	GameObject[] robots;
	GameObject[] ponicas;
	GameObject o2st;
	
	// Use this for initialization
	void Start () {
		onplanet=GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		//localization
		switch (type)
		{
		case "Robot":
			// Localized machine name plus a one-based number; machineid 2 shows "#3".
			title.text=onplanet.locale.langdata[41]+" #"+(machineid+1);
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[77];
			// Robots cost 100 per current level, so a level 3 robot shows 300.
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*100)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("roboticon");
			// Clears listeners added from script before binding, so one click never triggers two
			// purchases.
			upgradebutton.onClick.RemoveAllListeners();
			// The lambda reads the machineid and lvl fields when clicked, not when bound, so it
			// passes the level current at click time.
			upgradebutton.onClick.AddListener(() => { RobotUpgrade(machineid,lvl); });
			break;
		case "Drone":
			title.text=onplanet.locale.langdata[42]+" #"+(machineid+1);
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[78];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*100)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("droneicon");
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { DroneUpgrade(machineid,lvl); });
			break;
		case "Solar":
			title.text=onplanet.locale.langdata[24]+" #"+(machineid+1);
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[79];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("solaricon");
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { SolarUpgrade(machineid,lvl); });
			break;
		case "Ponica":
			title.text=onplanet.locale.langdata[26]+" #"+(machineid+1);
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[80];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("ponicaicon");
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { PonicaUpgrade(machineid,lvl); });
			break;
		case "O2station":
			// The O2 station and synth station have no index in their titles.
			title.text=onplanet.locale.langdata[28];
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[79];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("o2station");
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { O2stUpgrade(machineid,lvl); });
			break;
		case "Synthstation":
			title.text=onplanet.locale.langdata[30];
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[81];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*150)+" "+onplanet.locale.langdata[38];
			pic.sprite=Resources.Load<Sprite>("synthstation");
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { SstationUpgrade(machineid,lvl); });
			break;
		}
		// At level 5 or above, the next-level and cost texts become dashes in place of values.
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
		upgradebutton.GetComponentInChildren<Text>().text=onplanet.locale.langdata[82];
		LvlRefresh();
	}

	/// <summary>
	/// Only switches marks on and never off. Level 3 enables lvl2 and lvl3. Level 1 or any value
	/// outside 2 to 5 changes nothing.
	/// </summary>
	void LvlRefresh()
	{
		switch (lvl)
		{
		case 2:
			lvl2.enabled=true;
			break;
		case 3:
			lvl2.enabled=true;
			lvl3.enabled=true;
			break;
		case 4:
			lvl2.enabled=true;
			lvl3.enabled=true;
			lvl4.enabled=true;
			break;
		case 5:
			lvl2.enabled=true;
			lvl3.enabled=true;
			lvl4.enabled=true;
			lvl5.enabled=true;
			break;
		}
	}

	/// <summary>
	/// Sets planetxml.ach3complete only when all 16 checked levels are at least 5: robots 0 to 2,
	/// drones 0 to 2, ponicas 0 to 2, solars 0 to 4, the O2 station and the synth station. Once
	/// set, the checks are skipped.
	/// </summary>
	void CheckAch()
	{
		if (!onplanet.planetxml.ach3complete)
		{bool ach3complete=true;
		if (onplanet.planetxml.rlvl[0]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.rlvl[1]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.rlvl[2]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.dlvl[0]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.dlvl[1]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.dlvl[2]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.ponicalvl[0]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.ponicalvl[1]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.ponicalvl[2]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.solarlvl[0]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.solarlvl[1]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.solarlvl[2]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.solarlvl[3]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.solarlvl[4]<5)
		{ach3complete=false;}
		if (onplanet.planetxml.o2stlvl<5)
		{ach3complete=false;}
		if (onplanet.planetxml.sstationlvl<5)
		{ach3complete=false;}
		if (ach3complete){onplanet.planetxml.ach3complete=true;}}
	}

	/// <summary>
	/// Always plays the click sound. The purchase only goes through below level 5 and with enough
	/// metal; the maxed text check afterwards runs either way.
	/// </summary>
	public void RobotUpgrade(int robotid, int robotlvl)
	{
		onplanet.click.Play();
		// Uses the non-short-circuit &, so both sides are evaluated. Example: robotlvl 2 and metal
		// 250 costs 200, which passes and leaves 50 metal.
		if (robotlvl<5&onplanet.metal>=robotlvl*100)
		{
			//losing metal
			onplanet.metal-=robotlvl*100;
			//logic
			onplanet.planetxml.rlvl[robotid]++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			// Only the first robot whose robotid matches gets its level raised and Upgrade called.
			// If none matches, only the saved level changes.
			robots=GameObject.FindGameObjectsWithTag("Robot");
			for (int i=0;i<robots.Length;i++)
			{if (robots[i].GetComponent<RobotMoves>().robotid==robotid)
				{robots[i].GetComponent<RobotMoves>().lvl++;
					robots[i].GetComponent<RobotMoves>().Upgrade();
					break;
				}
			}
			// The tile's lvl is raised separately from planetxml, so the two stay equal only if
			// they started equal.
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[77];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*100)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { RobotUpgrade(machineid,lvl); });
			// Runs after planetxml was raised, so the new level counts toward the achievement.
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		// Outside the purchase branch, so a tile that is already maxed is redrawn with dashes on
		// every click.
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}

	/// <summary>
	/// Works the same as RobotUpgrade, but for drones, the dlvl array and DroneMoves objects.
	/// </summary>
	public void DroneUpgrade(int droneid, int dronelvl)
	{
		onplanet.click.Play();
		if (dronelvl<5&onplanet.metal>=dronelvl*100)
		{
			//losing metal
			onplanet.metal-=dronelvl*100;
			//logic
			onplanet.planetxml.dlvl[droneid]++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			drones=GameObject.FindGameObjectsWithTag("Drone");
			for (int i=0;i<drones.Length;i++)
			{if (drones[i].GetComponent<DroneMoves>().droneid==droneid)
				{drones[i].GetComponent<DroneMoves>().lvl++;
					drones[i].GetComponent<DroneMoves>().Upgrade();
					break;
				}
			}
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[78];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*100)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { DroneUpgrade(machineid,lvl); });
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}

	/// <summary>
	/// Solar panels have no scene object to update; only planetxml and the tile change, at 50 metal
	/// per level.
	/// </summary>
	public void SolarUpgrade(int solarid, int solarlvl)
	{
		onplanet.click.Play();
		if (solarlvl<5&onplanet.metal>=solarlvl*50)
		{
			//losing metal
			onplanet.metal-=solarlvl*50;
			//logic
			onplanet.planetxml.solarlvl[solarid]++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[79];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { SolarUpgrade(machineid,lvl); });
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}

	public void PonicaUpgrade(int ponicaid, int ponicalvl)
	{
		onplanet.click.Play();
		if (ponicalvl<5&onplanet.metal>=ponicalvl*50)
		{
			//losing metal
			onplanet.metal-=ponicalvl*50;
			//logic
			onplanet.planetxml.ponicalvl[ponicaid]++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			// Ponica objects only get their lvl field raised; no Upgrade method is called on them.
			ponicas=GameObject.FindGameObjectsWithTag("Ponica");
			for (int i=0;i<ponicas.Length;i++)
			{if (ponicas[i].GetComponent<Ponica>().id==ponicaid)
				{ponicas[i].GetComponent<Ponica>().lvl++;
					break;
				}
			}
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[80];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { PonicaUpgrade(machineid,lvl); });
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}

	/// <summary>
	/// The O2 station uses the single planetxml.o2stlvl value. The id argument does not affect
	/// which station is upgraded.
	/// </summary>
	public void O2stUpgrade(int o2stid, int o2stlvl)
	{
		onplanet.click.Play();
		if (o2stlvl<5&onplanet.metal>=o2stlvl*50)
		{
			//losing metal
			onplanet.metal-=o2stlvl*50;
			//logic
			onplanet.planetxml.o2stlvl++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			// Takes the first object tagged "O2station" and raises its lvl.
			o2st=GameObject.FindGameObjectWithTag("O2station");
			o2st.GetComponent<O2station>().lvl++;
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[79];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*50)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { O2stUpgrade(machineid,lvl); });
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}

	/// <summary>
	/// The synth station costs 150 per level, so level 4 to 5 costs 600. Like solar, only planetxml
	/// and the tile change.
	/// </summary>
	public void SstationUpgrade(int sstationid, int sstationlvl)
	{
		onplanet.click.Play();
		if (sstationlvl<5&onplanet.metal>=sstationlvl*150)
		{
			//losing metal
			onplanet.metal-=sstationlvl*150;
			//logic
			onplanet.planetxml.sstationlvl++;
			//interface
			onplanet.metaltext.text=onplanet.locale.langdata[2]+": "+Math.Round(onplanet.metal,2)+" "+onplanet.locale.langdata[12];
			lvl++;
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n"+onplanet.locale.langdata[81];
			cost.text=onplanet.locale.langdata[76]+": "+(lvl*150)+" "+onplanet.locale.langdata[38];
			upgradebutton.onClick.RemoveAllListeners();
			upgradebutton.onClick.AddListener(() => { SstationUpgrade(machineid,lvl); });
			CheckAch();
			LvlRefresh();
			//save
			onplanet.planetxml.metal=onplanet.metal;
			onplanet.SaveXML();
		}
		if (lvl>=5)
		{
			nextlvl.text=onplanet.locale.langdata[75]+":\r\n---";
			cost.text=onplanet.locale.langdata[76]+": ---";
		}
	}
}
