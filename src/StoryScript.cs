/*
 * Plays the story intro as a series of text screens, each typed out letter by letter over a scene
 * of sprites, particles and sounds. The Next button calls Screen2, which either starts Blackout
 * or, on the last step, loads scene 3. Blackout raises the alpha of a shared material to full,
 * changes the scene objects for the current step, then starts itself in inverse mode to fade back,
 * show the next paragraph and start that step's animation coroutine. The counter n ties these
 * calls together, and the tap flag set in Update lets a press show the whole current text at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoryScript : MonoBehaviour {

	public GameObject planet, sun, shadow, ship, nebula, stars, bigstars;
	public Sprite nebula2, planet2;
	public SpriteRenderer nebulasrc, planetsrc, storypic;
	public Material tempMaterial;
	public Button nextbutton;
	public Text storytext, next, skiptext;
	public AudioSource click, aboom;
	public Canvas storycanv;
	public ParticleSystem engine1, engine2, engine3, hyper, hspace, smoke, boom, spacesmoke;
	public ScrollRect scroll;
	public Image crack1, crack2;

	/// <summary>
	/// Set by Update on any left mouse press, including the press on the Next button itself.
	/// TypeText clears it when it starts and checks it after each letter.
	/// </summary>
	bool tap;
	bool rus;
	/// <summary>
	/// Story step, set to 2 once the first paragraph starts. It is raised only at the end of the
	/// inverse Blackout, so it moves through 2 to 7, and both Screen2 and Blackout choose their
	/// actions by it.
	/// </summary>
	int n;

	/// <summary>
	/// Each yield instruction is created once and reused by every loop step in the coroutines
	/// below.
	/// </summary>
	WaitForSeconds wait = new WaitForSeconds (0.01f);
	WaitForEndOfFrame waitframe = new WaitForEndOfFrame ();

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Any stored value other than "RU", and a missing key, gives the English text.
		if (PlayerPrefs.GetString ("Lang") == "RU") {
			rus = true;
		}
		else {
			rus = false;
		}
		storycanv.enabled = true;
		// The button stays disabled until TypeText has written out the whole first paragraph.
		nextbutton.enabled = false;
		if (rus) {
			StartCoroutine (TypeText ("Этот день начался как обычно. Заскочил на Альфу-8, принял заказ на доставку технических дронов. Вышел на привычный маршрут Альфа-8 - Земля."));
		}
		else {
			// Only the English branch relabels the Skip and Continue texts. For Russian they keep
			// the text they already have in the scene.
			skiptext.text = "Skip";
			next.text = "Continue";
			StartCoroutine (TypeText ("This day started as usual. I dropped to Alpha-8, accepted an order for the delivery of technical drones. I moved along the standard route - Alpha-8 - Earth."));
		}
		n = 2;
	}

	/// <summary>
	/// Marks the intro as seen by storing "Scene" as 1 and saving, then loads build index 3.
	/// Screen2 does the same on its last step.
	/// </summary>
	public void Skip () {
		PlayerPrefs.SetInt ("Scene", 1);
		PlayerPrefs.Save ();
		SceneManager.LoadScene (3);
	}

	public void Screen2 () {
		click.Play ();
		// Steps 2 to 5 fade to full alpha and hide the text canvas. The inverse half of Blackout
		// shows the canvas again when the fade back ends.
		if (n != 7 && n != 6) {
			nextbutton.enabled = false;
			StartCoroutine (Blackout (false));
			storycanv.enabled = false;
		}
		else if (n == 7) {
			PlayerPrefs.SetInt ("Scene", 1);
			PlayerPrefs.Save ();
			SceneManager.LoadScene (3);
		}
		else if (n == 6) {
			nextbutton.enabled = false;
			StartCoroutine (Blackout (true));
		}
	}

	IEnumerator Blackout (bool inverse) {
		Color tempColor = tempMaterial.GetColor ("_Color");
		if (!inverse) {
			// The alpha rises by 0.02 each frame, so going from 0 to 1 takes about 50 frames. The
			// value can end slightly above 1, and the inverse loop handles that.
			while (tempColor.a < 1f) {
				yield return waitframe;
				tempColor.a += 0.02f;
				tempMaterial.SetColor ("_Color", tempColor);
			}
			// These changes run while the material is at full alpha, before the fade back starts.
			switch (n) {
			case 2:
				planet.SetActive (false);
				sun.SetActive (false);
				break;
			case 3:
				boom.Play ();
				aboom.Play ();
				hspace.Stop ();
				nebulasrc.sprite = nebula2;
				planetsrc.sprite = planet2;
				planet.transform.localPosition = new Vector3 (4f, -2f, 0f);
				shadow.GetComponent<SpriteRenderer> ().enabled = false;
				// The ship starts at x = -4 so that ShipCrash, started in the inverse half for
				// this step, has a path to move it along.
				ship.transform.localPosition = new Vector3 (-4f, 2f, -20f);
				ship.transform.rotation = Quaternion.Euler (ship.transform.rotation.eulerAngles.x, ship.transform.rotation.eulerAngles.y, 340f);
				planet.SetActive (true);
				break;
			case 4:
				spacesmoke.Stop ();
				planet.SetActive (false);
				ship.SetActive (false);
				nebula.SetActive (false);
				stars.SetActive (false);
				bigstars.SetActive (false);
				break;
			case 5:
				crack1.enabled = false;
				crack2.enabled = false;
				storypic.enabled = false;
				smoke.Play ();
				break;
			}
			// Starts the fade back. The next paragraph and n++ come from that second run, not from
			// this one.
			StartCoroutine (Blackout (true));
		}

		else if (inverse) {
			while (tempColor.a > 0f) {
				yield return waitframe;
				tempColor.a -= 0.02f;
				tempMaterial.SetColor ("_Color", tempColor);
			}
			// Clears the previous paragraph, because TypeText appends to the existing text instead
			// of replacing it.
			storytext.text = string.Empty;
			storycanv.enabled = true;
			switch (n) {
			case 2:
				engine1.Stop ();
				engine2.Stop ();
				engine3.Stop ();
				hyper.Play ();
				// Waits for the hyper particle effect to stop, either by itself or through a tap
				// in Update, and then starts the hyperspace effect.
				StartCoroutine (HyperSpace ());
				if (rus) {
					StartCoroutine (TypeText ("Пока пищевой синтезатор готовил мой любимый марокканский кофе, успешно ушел в гипер. Впереди - двое суток безделья. Полет проходил по графику, ничто не предвещало беды..."));
				}
				else {
					StartCoroutine (TypeText ("While the food synthesizer was cooking my favorite Moroccan coffee, I successfully went to the hyper. Two days of idleness were waiting for me. The flight proceeded as planned, nothing foreboded the tragedy..."));
				}
				break;
			case 3:
				if (rus) {
					StartCoroutine (TypeText ("Я по-прежнему не знаю, что явилось причиной катастрофы - оставим это дело специалистам. Скорее всего, износ гипердвигателя."));
				}
				else {
					StartCoroutine (TypeText ("Still I don’t know what caused the wreck – let’s leave it to specialists. Hyperdrive wear, most probably."));
				}
				StartCoroutine (ShipCrash ());
				break;
			case 4:
				if (rus) {
					StartCoroutine (TypeText ("Как бы то ни было, последнее, что я помню - стремительно приближающийся ландшафт неизвестной планеты. Времени на маневры уже не оставалось."));
				}
				else {
					StartCoroutine (TypeText ("Nevertheless, the last thing I remember is a rapidly approaching landscape of an unknown planet. I had no time for maneuvers."));
				}
				StartCoroutine (GlassCrack ());
				break;
			case 5:
				if (rus) {
					StartCoroutine (TypeText ("Во время падения бортовой компьютер успел собрать модель системы, в которой я оказался. Для дальнейшего анализа мне необходимо собрать точные данные о каждой из планет неизвестной системы с помощью дронов-исследователей. Починить, если это вообще возможно, корабль и гипердвигатель."));
				}
				else {
					StartCoroutine (TypeText ("When falling the onboard computer managed to assemble the model of the system in which I am now. I have to collect precise data about every planet of the unknown system using drones-researchers for further analysis. Repair the spacecraft and hyperdrive, if possible."));
				}
				break;
			case 6:
				if (rus) {
					StartCoroutine (TypeText ("И убраться поскорей из этого забытого богом места - не знаю, безопасно ли здесь вообще.\r\nНо, в первую очередь, мне необходимо выжить..."));
				}
				else {
					StartCoroutine (TypeText ("And go away from this God forsaken place as quick as possible – I don’t know whether it is safe here or not.\r\nBut, first and foremost, I must survive..."));
				}
				break;
			}
			// This is the only place n is raised, so the next Screen2 call acts on the step that
			// follows. For example, after the step 6 text appears, n is 7 and the next press loads
			// the scene.
			n++;
		}
	}

	/// <summary>
	/// Types the message one character per frame plus 0.01 s. The Next button is enabled only when
	/// the text is finished or has been skipped, so Screen2 cannot start another step while text is
	/// still being typed.
	/// </summary>
	IEnumerator TypeText (string message) {
		// Clears the tap left over from the Next button press that led here. Without this, that
		// press would skip the new text at once.
		tap = false;
		int s = 0;
		foreach (char letter in message.ToCharArray ()) {
			storytext.text += letter;
			s++;
			yield return null;
			yield return wait;
			// Keeps the view scrolled to the bottom every 15 letters; 0 is the bottom in
			// normalized scroll position.
			if (s % 15 == 0) {
				scroll.verticalNormalizedPosition = 0f;
			}
			// A tap writes out the whole message at once. It replaces any letters already typed,
			// and the loop ends.
			if (tap) {
				storytext.text = message;
				scroll.verticalNormalizedPosition = 0f;
				tap = false;
				break;
			}
		}
		nextbutton.enabled = true;
	}

	IEnumerator HyperSpace () {
		while (hyper.isPlaying) {
			yield return waitframe;
		}
		hspace.Play ();
	}

	/// <summary>
	/// Moves the ship right and down and shrinks it each frame until x reaches 0.8. From the x = -4
	/// set in Blackout, that is (0.8 + 4) / 0.015 = 320 frames, which lowers y by 1.6 (from 2 to
	/// 0.4) and each scale axis by 0.32.
	/// </summary>
	IEnumerator ShipCrash () {
		spacesmoke.Play ();
		while (ship.transform.localPosition.x < 0.8f) {
			yield return waitframe;
			ship.transform.localPosition = new Vector3 (ship.transform.localPosition.x + 0.015f, ship.transform.localPosition.y - 0.005f, ship.transform.localPosition.z);
			ship.transform.localScale = new Vector3 (ship.transform.localScale.x - 0.001f, ship.transform.localScale.y - 0.001f, ship.transform.localScale.z - 0.001f);
		}
	}

	IEnumerator GlassCrack () {
		// Only crack1 ends the loop, and crack2 grows by the same step. From 0, 25 steps of 0.04
		// fill both images, and Image keeps fillAmount within 0 to 1.
		while (crack1.fillAmount < 1f) {
			yield return waitframe;
			crack1.fillAmount += 0.04f;
			crack2.fillAmount += 0.04f;
		}
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			tap = true;
			// Stopping the hyper effect lets HyperSpace move on to the hyperspace effect right
			// away.
			if (hyper.isPlaying) {
				hyper.Stop ();
			}
		}
	}
}
