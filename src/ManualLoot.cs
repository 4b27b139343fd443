/*
 * Drives the hourly report for three resource-gathering robots, slots 0, 1 and 2 of
 * onplanet.planetxml. Next runs a timed sequence: it shows the block object, advances onplanet's
 * hour, then calls NextHour. NextHour reads each robot's level, state, charge and cargo, turns
 * accepted prompts into actions, and writes the status, charge and cargo lines. Choices span two
 * hours: one hour sets laststate and shows the radio toggles, and the next hour acts only if that
 * robot's yes toggle is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManualLoot : MonoBehaviour {

	public Text charge1;
	public Text charge2;
	public Text charge3;
	public Text cargo1;
	public Text cargo2;
	public Text cargo3;
	public Text state1;
	public Text state2;
	public Text state3;
	public GameObject radio1;
	public GameObject radio2;
	public GameObject radio3;
	public GameObject block;
	public Toggle yes1;
	public Toggle yes2;
	public Toggle yes3;
	public Toggle no1;
	public Toggle no2;
	public Toggle no3;
	public OnPlanet onplanet;
	/// <summary>
	/// Remembers what the previous NextHour offered or reported for each robot. It starts null, so
	/// a robot's first call never matches and always shows a fresh prompt.
	/// </summary>
	string laststate1;
	string laststate2;
	string laststate3;
	/// <summary>
	/// Current cargo of each robot: the rounded sum of its fuel, metal and organic, capped at
	/// capacity once the hour is done.
	/// </summary>
	int csize1;
	int csize2;
	int csize3;
	/// <summary>
	/// Cargo capacity of each robot, recomputed from its level every hour.
	/// </summary>
	int cmaxsize1;
	int cmaxsize2;
	int cmaxsize3;
	/// <summary>
	/// Both delays are built once and reused on every run of NextEnum.
	/// </summary>
	WaitForSeconds wait1 = new WaitForSeconds(1.5f);
	WaitForSeconds wait2 = new WaitForSeconds(1.5f);

	/// <summary>
	/// Runs the sequence as a coroutine so the two 1.5 second pauses do not freeze the frame.
	/// </summary>
	public void Next()
	{
		StartCoroutine(NextEnum());
	}


	IEnumerator NextEnum()
	{

		// block is switched on here and off only at the end of NextHour, so it stays active for
		// the whole three-second sequence.
		block.SetActive (true);
		yield return wait1;
		// onplanet's hour runs first, so the NextHour call below reads planetxml after it.
		onplanet.NextHour ();
		yield return wait2;
		NextHour ();

	}


	/// <summary>
	/// Processes robots 0, 1 and 2 in turn with identical steps. A robot whose rlvl is 0 counts as
	/// absent and shows dashes instead of numbers.
	/// </summary>
	public void NextHour ()
	{

		//Турбота№1.

		if (onplanet.planetxml.rlvl [0] != 0) {
			
			// Capacity grows by 12 per level above 1: level 1 gives 40, level 3 gives 40 + 2 * 12
			// = 64.
			cmaxsize1 = 40 + (onplanet.planetxml.rlvl[0] - 1) * 12;
			// Cargo is recomputed from the stored amounts rather than kept between hours, so the
			// clamps below use this rounded value.
			csize1 = Mathf.RoundToInt(onplanet.planetxml.addfuel [0] + onplanet.planetxml.addmetal [0] + onplanet.planetxml.addorganic [0]);

			switch (onplanet.planetxml.rstate [0]) {

			case "ready":

				// Acts only when the previous hour already showed the ready prompt and the yes
				// toggle is on. Otherwise the prompt is shown now and can be accepted at the next
				// hour.
				if (laststate1 == "ready" & yes1.isOn) {
					onplanet.RobotWork (0);
					state1.text = onplanet.locale.langdata [56];
					radio1.SetActive (false);
				} else {
					state1.text = onplanet.locale.langdata [57];
					radio1.SetActive (true);
					laststate1 = "ready";
				}

				break;

			case "work":

				if (laststate1 == "organic" & yes1.isOn) {


					laststate1 = "nothing";
					// Organic yield peaks at planet index 3 and falls with distance from it: index
					// 3 gives 50 to 100, index 0 gives 12.5 to 25.
					float organic = Random.Range(50f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1), 100f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1));
					// Trims the find so cargo never passes capacity: cargo 35 of 40 with a find of
					// 12 keeps only 5.
					if (organic + csize1 > cmaxsize1) organic = cmaxsize1 - csize1;
					state1.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(organic) + " " + onplanet.locale.langdata [39] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addorganic [0] += organic;
					radio1.SetActive (false);
				
				}


				else if (laststate1 == "metal" & yes1.isOn) {

					laststate1 = "nothing";
					// Metal yield falls as the planet index rises: index 0 gives 50 to 100, index
					// 4 gives 10 to 20.
					float metal = Random.Range (50f / (onplanet.spacexml.currentplanet + 1), 100f / (onplanet.spacexml.currentplanet + 1));
					if (metal + csize1 > cmaxsize1) metal = cmaxsize1 - csize1;
					state1.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(metal) + " " + onplanet.locale.langdata [38] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addmetal [0] += metal;
					radio1.SetActive (false);
				
				}


				else if (laststate1 == "fuel" & yes1.isOn) {

						
					laststate1 = "nothing";
					// Fuel yield rises with the planet index: index 0 gives 6 to 15, index 3 gives
					// 24 to 60.
					float fuel = Random.Range(30f * (onplanet.spacexml.currentplanet + 1) / 5, 30f * (onplanet.spacexml.currentplanet + 1) / 2);
					if (fuel + csize1 > cmaxsize1) fuel = cmaxsize1 - csize1;
					state1.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(fuel) + " " + onplanet.locale.langdata [60] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addfuel [0] += fuel;
					radio1.SetActive (false);

				}

				else {

					// Reached when nothing was offered last hour or the yes toggle is off. The int
					// Random.Range yields 0 to 3, so each of the three finds and the empty result
					// has a one-in-four chance.
					switch (Random.Range (0, 4)) {

					case 0:
						laststate1 = "organic";
						state1.text = onplanet.locale.langdata [61];
						radio1.SetActive (true);
						break;
					case 1:
						laststate1 = "metal";
						state1.text = onplanet.locale.langdata [62];
						radio1.SetActive (true);
						break;
					case 2:
						laststate1 = "fuel";
						state1.text = onplanet.locale.langdata [63];
						radio1.SetActive (true);
						break;
					case 3:
						laststate1 = "nothing";
						state1.text = onplanet.locale.langdata [64];
						radio1.SetActive (false);
						break;


					}
				}

				break;

			// Travel and charging states only update the text. They set laststate to a value the
			// work branch never matches, so a later work hour rolls a new find.
			case "tohome":

				state1.text = onplanet.locale.langdata [65];
				laststate1 = "home";
				radio1.SetActive (false);

				break;

			case "charge":

				state1.text = onplanet.locale.langdata [47];
				laststate1 = "charge";
				radio1.SetActive (false);

				break;

			case "inway":

				state1.text = onplanet.locale.langdata [56];
				laststate1 = "inway";
				radio1.SetActive (false);

				break;
			}

			// An empty charge sends the robot home whatever the state switch did, replacing its
			// status text.
			if (onplanet.planetxml.rcharge [0] == 0) {
				onplanet.RobotHome (0);
				state1.text = onplanet.locale.langdata [66] + ". " + onplanet.locale.langdata [65];
			}

			// Recomputed after any find added this hour. When cargo is full the robot is sent
			// home, and this message replaces the empty-charge one if both apply.
			csize1 = Mathf.RoundToInt(onplanet.planetxml.addfuel [0] + onplanet.planetxml.addmetal [0] + onplanet.planetxml.addorganic [0]);
			if (csize1 >= cmaxsize1) {
				csize1 = cmaxsize1;
				onplanet.RobotHome (0);
				state1.text = onplanet.locale.langdata [67] + ". " + onplanet.locale.langdata [65];
			}
				
			// The maximum charge shown is level + 11, e.g. 12 at level 1; here it is used only for
			// display.
			charge1.text = onplanet.locale.langdata [50] + ": " + onplanet.planetxml.rcharge [0] + "/" + (onplanet.planetxml.rlvl [0] + 11);
			cargo1.text = onplanet.locale.langdata [68] + ": " + csize1 + "/" + cmaxsize1;

		} else {

			// No robot in this slot: clearing laststate makes a robot that appears here later
			// start with a fresh prompt.
			state1.text = onplanet.locale.langdata [69];
			laststate1 = "none";
			radio1.SetActive (false);
			charge1.text = onplanet.locale.langdata [50] + ": ---";
			cargo1.text = onplanet.locale.langdata [68] + ": ---";

		}


		//Турбота№2.

		if (onplanet.planetxml.rlvl [1] != 0) {

			// Same steps as the first robot, using slot 1, laststate2 and the second set of UI
			// fields.
			cmaxsize2 = 40 + (onplanet.planetxml.rlvl[1] - 1) * 12;
			csize2 = Mathf.RoundToInt(onplanet.planetxml.addfuel [1] + onplanet.planetxml.addmetal [1] + onplanet.planetxml.addorganic [1]);

			switch (onplanet.planetxml.rstate [1]) {

			case "ready":

				if (laststate2 == "ready" & yes2.isOn) {
					onplanet.RobotWork (1);
					state2.text = onplanet.locale.langdata [56];
					radio2.SetActive (false);
				} else {
					state2.text = onplanet.locale.langdata [57];
					radio2.SetActive (true);
					laststate2 = "ready";
				}

				break;

			case "work":

				if (laststate2 == "organic" & yes2.isOn) {


					laststate2 = "nothing";
					float organic = Random.Range(50f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1), 100f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1));
					if (organic + csize2 > cmaxsize2) organic = cmaxsize2 - csize2;
					state2.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(organic) + " " + onplanet.locale.langdata [39] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addorganic [1] += organic;
					radio2.SetActive (false);

				}


				else if (laststate2 == "metal" & yes2.isOn) {

					laststate2 = "nothing";
					float metal = Random.Range (50f / (onplanet.spacexml.currentplanet + 1), 100f / (onplanet.spacexml.currentplanet + 1));
					if (metal + csize2 > cmaxsize2) metal = cmaxsize2 - csize2;
					state2.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(metal) + " " + onplanet.locale.langdata [38] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addmetal [1] += metal;
					radio2.SetActive (false);

				}


				else if (laststate2 == "fuel" & yes2.isOn) {


					laststate2 = "nothing";
					float fuel = Random.Range(30f * (onplanet.spacexml.currentplanet + 1) / 5, 30f * (onplanet.spacexml.currentplanet + 1) / 2);
					if (fuel + csize2 > cmaxsize2) fuel = cmaxsize2 - csize2;
					state2.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(fuel) + " " + onplanet.locale.langdata [60] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addfuel [1] += fuel;
					radio2.SetActive (false);

				}

				else {

					switch (Random.Range (0, 4)) {

					case 0:
						laststate2 = "organic";
						state2.text = onplanet.locale.langdata [61];
						radio2.SetActive (true);
						break;
					case 1:
						laststate2 = "metal";
						state2.text = onplanet.locale.langdata [62];
						radio2.SetActive (true);
						break;
					case 2:
						laststate2 = "fuel";
						state2.text = onplanet.locale.langdata [63];
						radio2.SetActive (true);
						break;
					case 3:
						laststate2 = "nothing";
						state2.text = onplanet.locale.langdata [64];
						radio2.SetActive (false);
						break;


					}
				}

				break;

			case "tohome":

				state2.text = onplanet.locale.langdata [65];
				laststate2 = "home";
				radio2.SetActive (false);

				break;

			case "charge":

				state2.text = onplanet.locale.langdata [47];
				laststate2 = "charge";
				radio2.SetActive (false);

				break;

			case "inway":

				state2.text = onplanet.locale.langdata [56];
				laststate2 = "inway";
				radio2.SetActive (false);

				break;
			}

			if (onplanet.planetxml.rcharge [1] == 0) {
				onplanet.RobotHome (1);
				state2.text = onplanet.locale.langdata [66] + ". " + onplanet.locale.langdata [65];
			}

			csize2 = Mathf.RoundToInt(onplanet.planetxml.addfuel [1] + onplanet.planetxml.addmetal [1] + onplanet.planetxml.addorganic [1]);
			if (csize2 >= cmaxsize2) {
				csize2 = cmaxsize2;
				onplanet.RobotHome (1);
				state2.text = onplanet.locale.langdata [67] + ". " + onplanet.locale.langdata [65];
			}

			charge2.text = onplanet.locale.langdata [50] + ": " + onplanet.planetxml.rcharge [1] + "/" + (onplanet.planetxml.rlvl [1] + 11);
			cargo2.text = onplanet.locale.langdata [68] + ": " + csize2 + "/" + cmaxsize2;

		} else {

			state2.text = onplanet.locale.langdata [69];
			laststate2 = "none";
			radio2.SetActive (false);
			charge2.text = onplanet.locale.langdata [50] + ": ---";
			cargo2.text = onplanet.locale.langdata [68] + ": ---";

		}

		//Турбота№3.

		if (onplanet.planetxml.rlvl [2] != 0) {

			// Same steps again for slot 2, with laststate3 and the third set of UI fields.
			cmaxsize3 = 40 + (onplanet.planetxml.rlvl[2] - 1) * 12;
			csize3 = Mathf.RoundToInt(onplanet.planetxml.addfuel [2] + onplanet.planetxml.addmetal [2] + onplanet.planetxml.addorganic [2]);

			switch (onplanet.planetxml.rstate [2]) {

			case "ready":

				if (laststate3 == "ready" & yes3.isOn) {
					onplanet.RobotWork (2);
					state3.text = onplanet.locale.langdata [56];
					radio3.SetActive (false);
				} else {
					state3.text = onplanet.locale.langdata [57];
					radio3.SetActive (true);
					laststate3 = "ready";
				}

				break;

			case "work":

				if (laststate3 == "organic" & yes3.isOn) {


					laststate3 = "nothing";
					float organic = Random.Range(50f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1), 100f / (Mathf.Abs (onplanet.spacexml.currentplanet - 3) + 1));
					if (organic + csize3 > cmaxsize3) organic = cmaxsize3 - csize3;
					state3.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(organic) + " " + onplanet.locale.langdata [39] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addorganic [2] += organic;
					radio3.SetActive (false);

				}


				else if (laststate3 == "metal" & yes3.isOn) {

					laststate3 = "nothing";
					float metal = Random.Range (50f / (onplanet.spacexml.currentplanet + 1), 100f / (onplanet.spacexml.currentplanet + 1));
					if (metal + csize3 > cmaxsize3) metal = cmaxsize3 - csize3;
					state3.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(metal) + " " + onplanet.locale.langdata [38] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addmetal [2] += metal;
					radio3.SetActive (false);

				}


				else if (laststate3 == "fuel" & yes3.isOn) {

					laststate3 = "nothing";
					float fuel = Random.Range(30f * (onplanet.spacexml.currentplanet + 1) / 5, 30f * (onplanet.spacexml.currentplanet + 1) / 2);
					if (fuel + csize3 > cmaxsize3) fuel = cmaxsize3 - csize3;
					state3.text = onplanet.locale.langdata [58] + " " + Mathf.RoundToInt(fuel) + " " + onplanet.locale.langdata [60] + ". " + onplanet.locale.langdata [59];
					onplanet.planetxml.addfuel [2] += fuel;
					radio3.SetActive (false);

				}


				else {

					switch (Random.Range (0, 4)) {

					case 0:
						laststate3 = "organic";
						state3.text = onplanet.locale.langdata [61];
						radio3.SetActive (true);
						break;
					case 1:
						laststate3 = "metal";
						state3.text = onplanet.locale.langdata [62];
						radio3.SetActive (true);
						break;
					case 2:
						laststate3 = "fuel";
						state3.text = onplanet.locale.langdata [63];
						radio3.SetActive (true);
						break;
					case 3:
						laststate3 = "nothing";
						state3.text = onplanet.locale.langdata [64];
						radio3.SetActive (false);
						break;


					}
				}

				break;

			case "tohome":

				state3.text = onplanet.locale.langdata [65];
				laststate3 = "home";
				radio3.SetActive (false);

				break;

			case "charge":

				state3.text = onplanet.locale.langdata [47];
				laststate3 = "charge";
				radio3.SetActive (false);

				break;

			case "inway":

				state3.text = onplanet.locale.langdata [56];
				laststate3 = "inway";
				radio3.SetActive (false);

				break;
			}

			if (onplanet.planetxml.rcharge [2] == 0) {
				onplanet.RobotHome (2);
				state3.text = onplanet.locale.langdata [66] + ". " + onplanet.locale.langdata [65];
			}

			csize3 = Mathf.RoundToInt(onplanet.planetxml.addfuel [2] + onplanet.planetxml.addmetal [2] + onplanet.planetxml.addorganic [2]);
			if (csize3 >= cmaxsize3) {
				csize3 = cmaxsize3;
				onplanet.RobotHome (2);
				state3.text = onplanet.locale.langdata [67] + ". " + onplanet.locale.langdata [65];
			}

			charge3.text = onplanet.locale.langdata [50] + ": " + onplanet.planetxml.rcharge [2] + "/" + (onplanet.planetxml.rlvl [2] + 11);
			cargo3.text = onplanet.locale.langdata [68] + ": " + csize3 + "/" + cmaxsize3;

		} else {

			state3.text = onplanet.locale.langdata [69];
			laststate3 = "none";
			radio3.SetActive (false);
			charge3.text = onplanet.locale.langdata [50] + ": ---";
			cargo3.text = onplanet.locale.langdata [68] + ": ---";

		}

		// Ends the sequence begun in NextEnum by switching block off once all three robots are
		// reported.
		block.SetActive (false);
	}
		

}
