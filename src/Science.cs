/*
 * Fills the knowledge screen. Start replaces the titles, descriptions and button texts with
 * English when trplanet.rus is false. Update, only while learncanv is enabled, turns each of
 * onplanet.planetxml.learn1, learn2 and learn3 into a level and a progress bar. The integer part
 * of a learn value is the level and the fractional part is progress toward the next level; values
 * of 10 or more show as a full level 10.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Science : MonoBehaviour
{
	public OnPlanet onplanet;
	public Canvas learncanv;
	public Slider slider1;
	public Slider slider2;
	public Slider slider3;
	public Text header, title1, title2, title3, desc1, desc2, desc3, button1, button2, button3, level1, level2, level3, progress1, progress2, progress3, percent1, percent2, percent3;
	public TranslatePlanet trplanet;
	// Use this for initialization
	void Start ()
	{
		// When rus is true the labels keep the text they already have; langdata entries 49 and 54
		// give the level and progress captions.
		if (!trplanet.rus) {
			header.text = "KNOWLEDGE";
			title1.text = "METALLURGY"; desc1.text = "Knowledge of metallurgy affects the amount of metal that is mined by robots."; button1.text = "LEARN"; level1.text = trplanet.langdata [49] + ": "; progress1.text = trplanet.langdata [54] + ":";
			title2.text = "BOTANY"; desc2.text = "Botanical knowledge allows to extract more oxygen and organics."; button2.text = "LEARN"; level2.text = trplanet.langdata [49] + ": "; progress2.text = trplanet.langdata [54] + ":";
			title3.text = "OIL PRODUCTION"; desc3.text = "Knowledge of oil production allows to extract more fuel."; button3.text = "LEARN"; level3.text = trplanet.langdata [49] + ": "; progress3.text = trplanet.langdata [54] + ":";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is refreshed while the canvas is hidden.
		if (learncanv.enabled) {
			if (onplanet.planetxml.learn1 < 10) {
				// learn1 = 3.456 gives slider 0.456, about "45.6 %", and level 3.
				slider1.value = onplanet.planetxml.learn1 - Mathf.Floor (onplanet.planetxml.learn1); percent1.text = Math.Round (slider1.value * 100, 2) + " %";
				level1.text = trplanet.langdata [49] + ": " + Mathf.Floor (onplanet.planetxml.learn1);
			} else {
				// Capped display: the bar stays full at level 10 whatever the exact value.
				slider1.value = 1f; percent1.text = "100 %"; level1.text = trplanet.langdata [49] + ": 10";
			}
			if (onplanet.planetxml.learn2 < 10) {
				slider2.value = onplanet.planetxml.learn2 - Mathf.Floor (onplanet.planetxml.learn2); percent2.text = Math.Round (slider2.value * 100, 2) + " %";
				level2.text = trplanet.langdata [49] + ": " + Mathf.Floor (onplanet.planetxml.learn2);
			}
			else {
				slider2.value = 1f; percent2.text = "100 %"; level2.text = trplanet.langdata [49] + ": 10";
			}
			if (onplanet.planetxml.learn3 < 10) {
				slider3.value = onplanet.planetxml.learn3 - Mathf.Floor (onplanet.planetxml.learn3); percent3.text = Math.Round (slider3.value * 100, 2) + " %";
				level3.text = trplanet.langdata [49] + ": " + Mathf.Floor (onplanet.planetxml.learn3);
			}
			else {
				slider3.value = 1f; percent3.text = "100 %"; level3.text = trplanet.langdata [49] + ": 10";
			}
		}
	}
}
