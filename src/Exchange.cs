/*
 * Runs the exchange panel: fuel becomes energy, and organic or O2 becomes fuel. The amounts live
 * only as text in the input and output Text fields and are parsed again on each use. Plus, Minus
 * and Allin change an input while keeping it between 0 and the floored stock, then Calculate
 * refreshes the output. MakeChange applies the trade to onplanet, clears the fields, updates
 * onplanet's labels and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Exchange : MonoBehaviour {

	public OnPlanet onplanet;
	public GameObject block;
	public Text fuel1;
	public Text energy1;
	public Text organic2;
	public Text fuel2;
	public Text o23;
	public Text fuel3;

	// +++ и Max
	public void PlusFuel(int count){
		// The value stays within stock and is floored. With stock 12.7, input 10 and +5, the
		// result is 12.
		if (float.Parse (fuel1.text) + count <= onplanet.fuel) {
			fuel1.text = (Mathf.FloorToInt (float.Parse (fuel1.text) + count)).ToString ();
		} else {
			fuel1.text = (Mathf.FloorToInt (onplanet.fuel)).ToString ();
		}
		Calculate ("Fuel");
	}
	public void PlusOrganic(int count){
		if (float.Parse (organic2.text) + count <= onplanet.organic) {
			organic2.text = (Mathf.FloorToInt (float.Parse (organic2.text) + count)).ToString ();
		} else {
			organic2.text = (Mathf.FloorToInt (onplanet.organic)).ToString ();
		}
		Calculate ("Organic");
	}
	public void PlusO2(int count){
		if (float.Parse (o23.text) + count <= onplanet.o2) {
			o23.text = (Mathf.FloorToInt (float.Parse (o23.text) + count)).ToString ();
		} else {
			o23.text = (Mathf.FloorToInt (onplanet.o2)).ToString ();
		}
		Calculate ("O2");
	}
	// --- и 0
	public void MinusFuel(int count){
		// Going below zero gives "0" instead of a negative amount.
		if (float.Parse (fuel1.text) - count >= 0) {
			fuel1.text = (Mathf.FloorToInt (float.Parse (fuel1.text) - count)).ToString ();
		} else {
			fuel1.text = "0";
		}
		Calculate ("Fuel");
	}
	public void MinusOrganic(int count){
		if (float.Parse (organic2.text) - count >= 0) {
			organic2.text = (Mathf.FloorToInt (float.Parse (organic2.text) - count)).ToString ();
		} else {
			organic2.text = "0";
		}
		Calculate ("Organic");
	}
	public void MinusO2(int count){
		if (float.Parse (o23.text) - count >= 0) {
			o23.text = (Mathf.FloorToInt (float.Parse (o23.text) - count)).ToString ();
		} else {
			o23.text = "0";
		}
		Calculate ("O2");
	}
	// ALL + и ALL 0
	public void Allin(string type){
		switch (type) {
		case "Fuel":
			fuel1.text = (Mathf.FloorToInt (onplanet.fuel)).ToString ();
			Calculate ("Fuel");
			break;
		case "Organic":
			organic2.text = (Mathf.FloorToInt (onplanet.organic)).ToString ();
			Calculate ("Organic");
			break;
		case "O2":
			o23.text = (Mathf.FloorToInt (onplanet.o2)).ToString ();
			Calculate ("O2");
			break;
		}
	}
	// обнуление
	public void Zero(string type){
		switch (type) {
		case "Fuel":
			fuel1.text = "0";
			energy1.text = "0";
			break;
		case "Organic":
			organic2.text = "0";
			fuel2.text = "0";
			break;
		case "O2":
			o23.text = "0";
			fuel3.text = "0";
			break;
		}
	}
	// пересчёт полей
	public void Calculate(string type){
		switch (type) {
		case "Fuel":
			// The divisor is 2.5 - sstationlvl/5. At level 0, 10 fuel gives 4 energy; at level 5,
			// the divisor is 1.5 and 10 fuel gives 6.
			energy1.text = (Mathf.FloorToInt (float.Parse (fuel1.text) / (2.5f - (onplanet.planetxml.sstationlvl / 5f)))).ToString ();
			break;
		case "Organic":
			fuel2.text = (Mathf.FloorToInt (float.Parse (organic2.text) / (2.5f - (onplanet.planetxml.sstationlvl / 5f)))).ToString ();
			break;
		case "O2":
			fuel3.text = (Mathf.FloorToInt (float.Parse (o23.text) / (2.5f - (onplanet.planetxml.sstationlvl / 5f)))).ToString ();
			break;
		}
	}
	// обмен 
	public void MakeChange(string type){
		switch (type) {
		case "Fuel":
			// Both fields must be non-zero and the stock must cover the input. At level 0, 2 fuel
			// floors to 0 energy, so the trade is refused and nothing is spent.
			if (fuel1.text != "0" & energy1.text != "0" && onplanet.fuel >= float.Parse (fuel1.text)) {				
				// Both amounts are read back from the texts, so the player gets what Calculate
				// last displayed.
				onplanet.fuel -= float.Parse (fuel1.text);
				onplanet.energy += float.Parse (energy1.text);
				Zero ("Fuel");
				onplanet.fueltext.text = onplanet.locale.langdata [4] + ": " + System.Math.Round (onplanet.fuel, 2) + " " + onplanet.locale.langdata [13];
				onplanet.energytext.text = onplanet.locale.langdata [5] + ": " + System.Math.Round (onplanet.energy, 2) + " " + onplanet.locale.langdata [14];
			}
			break;
		case "Organic":
			if (organic2.text != "0" & fuel2.text != "0" && onplanet.organic >= float.Parse (organic2.text)) {
				onplanet.organic -= float.Parse (organic2.text);
				onplanet.fuel += float.Parse (fuel2.text);
				Zero ("Organic");
				onplanet.organictext.text = onplanet.locale.langdata [3] + ": " + System.Math.Round (onplanet.organic, 2)  + " " + onplanet.locale.langdata [12];
				onplanet.fueltext.text = onplanet.locale.langdata [4] + ": " + System.Math.Round (onplanet.fuel, 2) + " " + onplanet.locale.langdata [13];
			}
			break;
		case "O2":
			if (o23.text != "0" & fuel3.text != "0" && onplanet.o2 >= float.Parse (o23.text)) {
				onplanet.o2 -= float.Parse (o23.text);
				onplanet.fuel += float.Parse (fuel3.text);
				Zero ("O2");
				onplanet.o2text.text = onplanet.locale.langdata [7] + ": " + System.Math.Round (onplanet.o2, 2)  + " " + onplanet.locale.langdata [15];
				onplanet.fueltext.text = onplanet.locale.langdata [4] + ": " + System.Math.Round (onplanet.fuel, 2) + " " + onplanet.locale.langdata [13];
			}
			break;
		}
		// сохраняем в xml
		onplanet.planetxml.organic = onplanet.organic;
		onplanet.planetxml.fuel = onplanet.fuel;
		onplanet.planetxml.energy = onplanet.energy;
		onplanet.planetxml.o2 = onplanet.o2;
		onplanet.SaveXML ();
	}
}
