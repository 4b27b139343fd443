/*
 * Runs a tutorial driven by left clicks, locking the main buttons and tabs as it goes. As frames
 * change, it moves the tutorial's canvas, dark background and text targets between four object
 * groups: default, right, rbb and craft. Clicks advance only frames 0, 1 and 2. CreateRbb is the
 * shown call that advances from the rbb group to the craft group. CompleteTutorial removes the
 * locks, hides every overlay, clears the NewGame flag and hides the complete button.
 */
using UnityEngine;

public class Tutorial2 : MonoBehaviour
{
	public GameObject dark;
	public GameObject text;
	public GameObject canv;
	public GameObject darkright;
	public GameObject textright;
	public GameObject canvright;
	public GameObject darkrbb;
	public GameObject textrbb;
	public GameObject canvrbb;
	public GameObject darkcraft;
	public GameObject textcraft;
	public GameObject canvcraft;
	public UnityEngine.UI.Button bactions;
	public UnityEngine.UI.Button bcraft;
	public UnityEngine.UI.Button brobots;
	public UnityEngine.UI.Button bship;
	public UnityEngine.UI.Button bmap;
	public UnityEngine.UI.Button bpause;
	public UnityEngine.UI.Button blearn;
	public UnityEngine.UI.Button bclose;
	public UnityEngine.UI.Button bcomplete;
	public UnityEngine.UI.UITab tab2;
	public UnityEngine.UI.UITab tab3;
	public UnityEngine.UI.UITab tab4;
	public UnityEngine.UI.UITab tab5;
	public UnityEngine.UI.UITab tab6;

	public void StartTutorial()
	{
		// Same language rule: "RU" runs tutorial 0, and any other value runs tutorial 1.
		if (PlayerPrefs.GetString("Lang")=="RU")
		{
			HardCodeLab.TutorialMaster.tutorial.Start(0,false);
		}
		else
		{
			HardCodeLab.TutorialMaster.tutorial.Start(1,false);
		}
	}
	/// <summary>
	/// Hides the rbb overlay, points the tutorial at the craft group and advances one frame. It
	/// also re-enables bclose, which frame 3 disabled.
	/// </summary>
	public void CreateRbb()
	{
		darkrbb.SetActive(false);
		textrbb.SetActive(false);
		HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas=canvcraft;
		HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI=darkcraft;
		HardCodeLab.TutorialMaster.tutorial.tmObject.textUI=textcraft;
		HardCodeLab.TutorialMaster.frame.Next();
		bclose.enabled=true;
	}

	public void CompleteTutorial()
	{
		// Stop runs first. Then all eight overlay objects are hidden and the buttons and tabs
		// disabled in Update are enabled again. bcraft and bclose are left alone because frame 2
		// and CreateRbb already re-enable them.
		HardCodeLab.TutorialMaster.tutorial.Stop();
		text.SetActive(false);
		dark.SetActive(false);
		textright.SetActive(false);
		darkright.SetActive(false);
		textrbb.SetActive(false);
		darkrbb.SetActive(false);
		darkcraft.SetActive(false);
		textcraft.SetActive(false);
		bactions.enabled=true;
		brobots.enabled=true;
		bship.enabled=true;
		bpause.enabled=true;
		bmap.enabled=true;
		blearn.enabled=true;
		tab2.enabled=true;
		tab3.enabled=true;
		tab4.enabled=true;
		tab5.enabled=true;
		tab6.enabled=true;
		// Save writes the cleared flag to disk right away instead of waiting for the application
		// to quit.
		PlayerPrefs.SetInt("NewGame",0);
		PlayerPrefs.Save();
		bcomplete.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			if (HardCodeLab.TutorialMaster.tutorial.id==0 || HardCodeLab.TutorialMaster.tutorial.id==1)
			{
				if (HardCodeLab.TutorialMaster.frame.id==0)
				{
					HardCodeLab.TutorialMaster.frame.Next();
				}
				else if (HardCodeLab.TutorialMaster.frame.id==1)
				{
					// Disabling each Button component stops it reacting to clicks. bcraft is
					// enabled again at the next frame.
					bactions.enabled=false;
					bcraft.enabled=false;
					brobots.enabled=false;
					bship.enabled=false;
					bpause.enabled=false;
					bmap.enabled=false;
					blearn.enabled=false;
					HardCodeLab.TutorialMaster.frame.Next();
				}
				else if (HardCodeLab.TutorialMaster.frame.id==2)
				{
					// Frame 2 hides the default overlay and switches the tutorial's targets to the
					// right-hand group before advancing.
					text.SetActive(false);
					dark.SetActive(false);
					HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas=canvright;
					HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI=darkright;
					HardCodeLab.TutorialMaster.tutorial.tmObject.textUI=textright;
					bcraft.enabled=true;
					HardCodeLab.TutorialMaster.frame.Next();
				}
				else if (HardCodeLab.TutorialMaster.frame.id==3)
				{
					// There is no Next here, so frame 3 stays current. Each further click repeats
					// this branch, reassigning the rbb targets and disabling the tabs and bclose,
					// until CreateRbb advances.
					HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas=canvrbb;
					HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI=darkrbb;
					HardCodeLab.TutorialMaster.tutorial.tmObject.textUI=textrbb;
					tab2.enabled=false;
					tab3.enabled=false;
					tab4.enabled=false;
					tab5.enabled=false;
					tab6.enabled=false;
					bclose.enabled=false;
				}
				else if (HardCodeLab.TutorialMaster.frame.id==5)
				{
					// Frame 5 restores the default targets, hides the right-hand text and shows
					// the complete button. Frame 6 only shows the button. Neither frame advances.
					HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas=canv;
					HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI=dark;
					HardCodeLab.TutorialMaster.tutorial.tmObject.textUI=text;
					textright.SetActive(false);
					bcomplete.gameObject.SetActive(true);
				}
				else if (HardCodeLab.TutorialMaster.frame.id==6)
				{
					bcomplete.gameObject.SetActive(true);
				}
			}
		}
	}
}
