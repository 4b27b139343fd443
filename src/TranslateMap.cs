/*
 * Supplies the map scene's text in the stored language. In Awake it fills langdata, a public table
 * of 30 strings indexed by position, with Russian when "Lang" is "RU" and with English otherwise.
 * Only the English branch also rewrites the scene's button, goal, planet-info and cargo labels;
 * for Russian those labels keep the text they already have in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateMap : MonoBehaviour {
	
	public Text bhome, bdetect, bclose, pinfotitle;
	public Text bcomplete, completetitle, completetext;
	public Text cargotitle, bcargo, rbb, solar, o2st, synth, ponica, metal, fuel, organic, o2, energy;

	/// <summary>
	/// Both branches fill every index from 0 to 29, so each entry has text in either language.
	/// </summary>
	public string[] langdata = new string[30];

	/// <summary>
	/// Awake runs before the Start methods in the scene, so the table is filled before other
	/// components begin their setup.
	/// </summary>
	void Awake () {
		// A missing key counts as English here, the same rule StoryScript uses.
		if (PlayerPrefs.GetString ("Lang") == "RU") {
			langdata [0] = "МОДЕЛЬ СИСТЕМЫ";
			langdata [1] = "МОДЕЛЬ НЕИЗВЕСТНОЙ СИСТЕМЫ";
			langdata [2] = "День";
			langdata [3] = "Атмосфера";
			langdata [4] = "низкая вероятность";
			langdata [5] = "высокая вероятность";
			langdata [6] = "отсутствует";
			langdata [7] = "имеется";
			langdata [8] = "Радиус";
			// Entries 12, 13, 15, 27 and 28 are unit words for nearby values such as distance,
			// hours, fuel and tons.
			langdata [9] = "До звезды";
			langdata [10] = "Период вращения";
			langdata [11] = "Сила тяжести";
			langdata [12] = "тыс.км.";
			langdata [13] = "ч.";
			langdata [14] = "Затраты топлива на полет";
			langdata [15] = "галлонов";
			langdata [16] = "НА ПЛАНЕТУ";
			langdata [17] = "ЛЕТЕТЬ";
			langdata [18] = "Планета исследована на";
			langdata [19] = "ПЛАНЕТА";
			langdata [20] = "Исследовать все планеты";
			langdata [21] = "Построить корабль";
			langdata [22] = "Построить гипердвигатель";
			langdata [23] = "Собрать топливо";
			langdata [24] = "Объем трюма";
			langdata [25] = "Необходимо топлива";
			langdata [26] = "Объем баков";
			langdata [27] = "т";
			langdata [28] = "гал";
			langdata [29] = "в наличии";
		}
		else {
			// The English title at index 0 ends with a separator that the Russian entry does not
			// have.
			langdata [0] = "SYSTEM MODEL - ";
			langdata [1] = "UNKNOWN SYSTEM MODEL";
			langdata [2] = "Day";
			langdata [3] = "Atmosphere";
			langdata [4] = "low probability";
			langdata [5] = "high probability";
			langdata [6] = "not available";
			langdata [7] = "available";
			langdata [8] = "Radius";
			langdata [9] = "To the star";
			langdata [10] = "Rotation period";
			langdata [11] = "Gravity";
			langdata [12] = "ths.km.";
			langdata [13] = "h.";
			langdata [14] = "Fuel required for the flight";
			langdata [15] = "gallons";
			langdata [16] = "TO THE PLANET";
			langdata [17] = "FLY";
			langdata [18] = "Planet investigated:";
			langdata [19] = "PLANET";
			langdata [20] = "Investigate all planets";
			langdata [21] = "Build a spacecraft";
			langdata [22] = "Build a hyperdrive";
			langdata [23] = "Collect fuel";
			langdata [24] = "Hold volume";
			langdata [25] = "Fuel required";
			langdata [26] = "Tank volume";
			langdata [27] = "tons";
			langdata [28] = "gl.";
			langdata [29] = "available";
			// The scene's own labels are changed only in this branch.
			bhome.text = "HOME!";
			bdetect.text = "CAN’T SEE";
			bclose.text = "CLOSE";
			pinfotitle.text = "PLANET MODEL";
			bcomplete.text = "FLY";
			completetitle.text = "GOALS";
			completetext.text = "You should complete the following goals to be sent to the Earth:";
			cargotitle.text = "LOADING INTO THE HOLD";
			bcargo.text = "FLY";
			rbb.text = "Robots module:";
			solar.text = "Solar panel:";
			o2st.text = "Oxygen prod. station:";
			synth.text = "Synth. station";
			ponica.text = "Hydroponics";
			metal.text = "Metal:";
			fuel.text = "Fuel:";
			organic.text = "Organics:";
			o2.text = "Oxygen:";
			energy.text = "Energy:";
		}
	}
}
