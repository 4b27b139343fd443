/*
 * Drives one list tile for a robot or drone, chosen by type; machineid indexes the per-machine
 * arrays in the shared OnPlanet.planetxml. Start fills the title, state, level, charge and icon
 * from onplanet.locale.langdata. It also binds the work and home buttons to OnPlanet's handlers
 * for this machine. Update then refreshes only the state and charge each frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DRobotTile : MonoBehaviour
{
	public string type;
	public int machineid;
	public Text state;
	public Text charge;
	public Text lvl;
	public Text title;
	public Image pic;
	public Button workbutton;
	public Button homebutton;
	private OnPlanet onplanet;
	// Use this for initialization
	private void Start ()
	{
		onplanet = GameObject.Find("Main Camera").GetComponent<OnPlanet>();
		switch (type)
		{
			case "Robot":
				// Ids are zero-based, so the tile shows machineid + 1; for example, id 0 appears
				// as "#1".
				title.text = onplanet.locale.langdata[41] + " #" + (machineid + 1);
				// langdata[43] is the prefix, and 44 to 48 follow the five states. Any other
				// state, such as "none", leaves the state text unchanged.
				switch (onplanet.planetxml.rstate[machineid])
				{
					case "ready":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[44];
						break;
					case "work":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[45];
						break;
					case "tohome":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[46];
						break;
					case "charge":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[47];
						break;
					case "inway":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[48];
						break;
				}
				lvl.text = onplanet.locale.langdata[49] + ": " + onplanet.planetxml.rlvl[machineid];
				// The charge is shown against a capacity of level + 11. For example, a level 1
				// robot with rcharge 12 shows 12 / 12 × 100 = 100 %, and with 6 it shows 50 %.
				charge.text = onplanet.locale.langdata[50] + ": " + Math.Round(onplanet.planetxml.rcharge[machineid] / (float) (onplanet.planetxml.rlvl[machineid] + 11) * 100, 0) + " %";
				pic.sprite = Resources.Load<Sprite>("roboticon");
				workbutton.GetComponentInChildren<Text>().text = onplanet.locale.langdata[51];
				homebutton.GetComponentInChildren<Text>().text = onplanet.locale.langdata[52];
				// Clearing runtime listeners first keeps a click from also firing handlers added
				// earlier to the same button.
				workbutton.onClick.RemoveAllListeners();
				// The lambda reads machineid when the button is clicked, not when it is bound.
				workbutton.onClick.AddListener(() => onplanet.RobotWork(machineid));
				homebutton.onClick.RemoveAllListeners();
				homebutton.onClick.AddListener(() => onplanet.RobotHome(machineid));
				break;
			case "Drone":
				title.text = onplanet.locale.langdata[42] + " #" + (machineid + 1);
				switch (onplanet.planetxml.dstate[machineid])
				{
					case "ready":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[44];
						break;
					case "work":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[45];
						break;
					case "tohome":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[46];
						break;
					case "charge":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[47];
						break;
					case "inway":
						state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[48];
						break;
				}
				lvl.text = onplanet.locale.langdata[49] + ": " + onplanet.planetxml.dlvl[machineid];
				// Drones use a capacity of level + 5. So a level 1 drone with dcharge 6 shows 100
				// %, and a level 2 drone with 6 shows 86 % after 85.7 is rounded.
				charge.text = onplanet.locale.langdata[50] + ": " + Math.Round(onplanet.planetxml.dcharge[machineid] / (float) (onplanet.planetxml.dlvl[machineid] + 5) * 100, 0) + " %";
				pic.sprite = Resources.Load<Sprite>("droneicon");
				workbutton.GetComponentInChildren<Text>().text = onplanet.locale.langdata[51];
				homebutton.GetComponentInChildren<Text>().text = onplanet.locale.langdata[52];
				workbutton.onClick.RemoveAllListeners();
				workbutton.onClick.AddListener(() => onplanet.DroneWork(machineid));
				homebutton.onClick.RemoveAllListeners();
				homebutton.onClick.AddListener(() => onplanet.DroneHome(machineid));
				break;
		}
	}
	
	/// <summary>
	/// Runs every frame and repeats the state and charge lines from Start; the level, title and
	/// buttons are not refreshed.
	/// </summary>
	private void Update ()
	{
		switch (type)
		{
			case "Robot":
			switch (onplanet.planetxml.rstate[machineid])
			{
				case "ready":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[44];
					break;
				case "work":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[45];
					break;
				case "tohome":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[46];
					break;
				case "charge":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[47];
					break;
				case "inway":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[48];
					break;
			}
			// This must use the same formula as Start, or the shown value shifts once the first
			// frame runs.
			charge.text = onplanet.locale.langdata[50] + ": " + Math.Round(onplanet.planetxml.rcharge[machineid] / (float) (onplanet.planetxml.rlvl[machineid] + 11) * 100, 0) + " %";
			break;
			case "Drone":
			switch (onplanet.planetxml.dstate[machineid])
			{
				case "ready":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[44];
					break;
				case "work":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[45];
					break;
				case "tohome":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[46];
					break;
				case "charge":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[47];
					break;
				case "inway":
					state.text = onplanet.locale.langdata[43] + ": " + onplanet.locale.langdata[48];
					break;
			}
			charge.text = onplanet.locale.langdata[50] + ": " + Math.Round(onplanet.planetxml.dcharge[machineid] / (float) (onplanet.planetxml.dlvl[machineid] + 5) * 100, 0) + " %";
			break;
	}
		}
}
