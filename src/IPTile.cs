/*
 * Shows progress for one construction job: type picks which OnPlanet planetxml field the tile
 * mirrors and id which slot. Each frame the percent text and slider follow that field, and the
 * tile destroys itself once the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class IPTile : MonoBehaviour {

	public Image pic;
	public Slider slider;
	public Text title;
	public Text desc;
	public Text percent;
	public Text progress;
	public Button resumebutton;
	public string type;
	public int id;
	OnPlanet onplanet;

	// Use this for initialization
	void Start () {
		// Needs an object named Main Camera with an OnPlanet component; the labels come from its
		// loaded language table.
		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();
		progress.text = onplanet.locale.langdata [54] + ":";
		resumebutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [55];
	}
	
	// Update is called once per frame
	void Update () {
		switch (type) {
		case "Roboblock":
			percent.text = onplanet.planetxml.rbbpercent [id] + " %";
			slider.value = onplanet.planetxml.rbbpercent [id] / 100f;
			break;
		case "Solar":
			percent.text = onplanet.planetxml.solarpercent [id] + " %";
			slider.value = onplanet.planetxml.solarpercent [id] / 100f;
			break;
		case "Ponica":
			percent.text = onplanet.planetxml.ponicapercent [id] + " %";
			slider.value = onplanet.planetxml.ponicapercent [id] / 100f;
			break;
		case "O2station":
			percent.text = onplanet.planetxml.o2stpercent + " %";
			slider.value = onplanet.planetxml.o2stpercent / 100f;
			break;
		case "Synthstation":
			percent.text = onplanet.planetxml.sstationpercent + " %";
			slider.value = onplanet.planetxml.sstationpercent / 100f;
			break;
		// These types add 100 before display, so a stored −40 shows 60 % and a stored 0 fills the
		// bar.
		case "DisasRoboblock":
			percent.text = (onplanet.planetxml.rbbpercent [id] + 100) + " %";
			slider.value = (onplanet.planetxml.rbbpercent [id] + 100) / 100f;
			break;
		case "DisasSolar":
			percent.text = (onplanet.planetxml.solarpercent [id] + 100) + " %";
			slider.value = (onplanet.planetxml.solarpercent [id] + 100) / 100f;
			break;
		case "DisasPonica":
			percent.text = (onplanet.planetxml.ponicapercent [id] + 100) + " %";
			slider.value = (onplanet.planetxml.ponicapercent [id] + 100) / 100f;
			break;
		case "DisasO2station":
			percent.text = (onplanet.planetxml.o2stpercent + 100) + " %";
			slider.value = (onplanet.planetxml.o2stpercent + 100) / 100f;
			break;
		case "DisasSynthstation":
			percent.text = (onplanet.planetxml.sstationpercent + 100) + " %";
			slider.value = (onplanet.planetxml.sstationpercent + 100) / 100f;
			break;
		case "Ship":
			// Metal delivered over metal needed, cast to float so the ratio isn't truncated: 300
			// of 1200 shows 25 %.
			float progress = (float)onplanet.planetxml.shipmetal / onplanet.planetxml.shiptotalmetal;
			percent.text = Mathf.RoundToInt (progress * 100f) + " %";
			slider.value = progress;
			break;
		}
		// A full bar removes the tile, whatever its type.
		if (slider.value >= 1f) {
			Destroy (gameObject);
		}
	}
}
