/*
 * Sets up one machine tile once, in Start. It takes the OnPlanet component from the "Main Camera"
 * object. Then the type string picks the title, the level-based cost line, the icon sprite and the
 * button label, all built from onplanet.locale.langdata. It also wires the button to call
 * onplanet.Disas with that type and machineid.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisasTile : MonoBehaviour {

	public string type;
	public int machineid;
	public int lvl;
	public Text cost;
	public Text title;
	public Image pic;
	public Button disasbutton;
	private OnPlanet onplanet;
	private GameObject[] drones;
	private GameObject[] robots;
	private GameObject[] ponicas;
	private GameObject o2st;
	private int tempcost;

	/// <summary>
	/// Start reads type, machineid and lvl, so they must be set before the tile's first frame. A
	/// type that matches no case leaves the texts, sprite and button unchanged.
	/// </summary>
	void Start () {
		// получаем данные
		onplanet = GameObject.Find ("Main Camera").GetComponent<OnPlanet> ();

		// заполняем инфу в зависимости от типа
		switch (type) {
		case "Roboblock":
			// Numbers shown to the player are one-based: machineid 0 is shown as "#1".
			title.text = onplanet.locale.langdata [22] + " #" + (machineid + 1);
			// Cost grows linearly with level: lvl 2 gives 2*50+100 = 200.
			tempcost = lvl * 50 + 100;
			cost.text = onplanet.locale.langdata [37] + ": " + tempcost + " " + onplanet.locale.langdata [38];
			pic.sprite = Resources.Load<Sprite> ("roboblockicon");
			disasbutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [40];
			// Clearing the listeners first leaves exactly one handler, so one click makes one
			// Disas call even if Start's wiring meets earlier listeners.
			disasbutton.onClick.RemoveAllListeners ();
			// The delegate reads this tile's machineid field when the button is clicked, not when
			// it is wired.
			disasbutton.onClick.AddListener (delegate() {
				onplanet.Disas ("Roboblock", machineid);
				});
			break;
		case "Solar":			
			title.text = onplanet.locale.langdata [24] + " #" + (machineid + 1);
			tempcost = lvl * 25 + 50;
			cost.text = onplanet.locale.langdata [37] + ": " + tempcost + " " + onplanet.locale.langdata [38];
			pic.sprite = Resources.Load<Sprite> ("solaricon");
			disasbutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [40];
			disasbutton.onClick.RemoveAllListeners ();
			disasbutton.onClick.AddListener (delegate() {
				onplanet.Disas ("Solar", machineid);
			});
			break;
		case "Ponica":
			title.text = onplanet.locale.langdata [26] + " #" + (machineid + 1);
			tempcost = lvl * 25 + 50;
			// Ponica is the only type whose cost line adds a fixed second amount of 25 after the
			// level-based part.
			cost.text = onplanet.locale.langdata [37] + ": " + tempcost + " " + onplanet.locale.langdata [38] + ", 25 " + onplanet.locale.langdata [39];
			pic.sprite = Resources.Load<Sprite> ("ponicaicon");
			disasbutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [40];
			disasbutton.onClick.RemoveAllListeners ();
			disasbutton.onClick.AddListener (delegate() {
				onplanet.Disas ("Ponica", machineid);
			});
			break;
		case "O2station":
			// O2station and Synthstation titles carry no "#" number, unlike the other types.
			title.text = onplanet.locale.langdata [28];
			tempcost = lvl * 25 + 100;
			cost.text = onplanet.locale.langdata [37] + ": " + tempcost + " " + onplanet.locale.langdata [38];
			pic.sprite = Resources.Load<Sprite> ("o2station");
			disasbutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [40];
			disasbutton.onClick.RemoveAllListeners ();
			disasbutton.onClick.AddListener (delegate() {
				onplanet.Disas ("O2station", machineid);
			});
			break;
		case "Synthstation":
			title.text = onplanet.locale.langdata [30];
			// For example, lvl 1 gives 75+150 = 225.
			tempcost = lvl * 75 + 150;
			cost.text = onplanet.locale.langdata [37] + ": " + tempcost + " " + onplanet.locale.langdata [38];
			pic.sprite = Resources.Load<Sprite> ("synthstation");
			disasbutton.GetComponentInChildren<Text> ().text = onplanet.locale.langdata [40];
			disasbutton.onClick.RemoveAllListeners ();
			disasbutton.onClick.AddListener (delegate() {
				onplanet.Disas ("Synthstation", machineid);
			});
			break;
		}

	}
}
