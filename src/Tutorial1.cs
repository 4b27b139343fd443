/*
 * Chooses one of two tutorials by the saved language and moves through their frames on left
 * clicks. Frames 2 and 3 advance only while the main UI canvas is enabled. At frame 3 the
 * tutorial's overlay targets are moved to the info panel objects, then the tutorial is stopped and
 * SpaceMap.DetectMy runs.
 */
using UnityEngine;

public class Tutorial1 : MonoBehaviour
{
	public GameObject uicanv;
	public GameObject pinfocanv;
	public GameObject pinfotext;
	public GameObject pinfodark;
	public GameObject uitext;
	public GameObject uidark;
	public GameObject skip;
	
	public void StartTutorial()
	{
		// "RU" starts tutorial 0. Any other value starts tutorial 1 and gives the skip button an
		// English label.
		if (PlayerPrefs.GetString("Lang")=="RU")
		{
			HardCodeLab.TutorialMaster.tutorial.Start(0,false);
			skip.SetActive(true);
		}
		else
		{
			HardCodeLab.TutorialMaster.tutorial.Start(1,false);
			skip.SetActive(true);
			skip.GetComponentInChildren<UnityEngine.UI.Text>().text="Skip Tutorial";
		}
	}
	
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Clicks do nothing unless tutorial 0 or 1 is running. Frame 1 has no branch here, so
			// a click does not move past it.
			if (HardCodeLab.TutorialMaster.tutorial.id==0 || HardCodeLab.TutorialMaster.tutorial.id==1)
			{
				if (HardCodeLab.TutorialMaster.frame.id==0)
				{
					HardCodeLab.TutorialMaster.frame.Next();
				}
				else if (HardCodeLab.TutorialMaster.frame.id==2 & uicanv.GetComponent<Canvas>().enabled==true)
				{
					HardCodeLab.TutorialMaster.frame.Next();
				}
				else if (HardCodeLab.TutorialMaster.frame.id==3 & uicanv.GetComponent<Canvas>().enabled==true)
				{
					uitext.SetActive(false);
					uidark.SetActive(false);
					// The overlay targets are switched before Next and Stop are called.
					HardCodeLab.TutorialMaster.tutorial.tmObject.UICanvas=pinfocanv;
					HardCodeLab.TutorialMaster.tutorial.tmObject.darkBackgroundUI=pinfodark;
					HardCodeLab.TutorialMaster.tutorial.tmObject.textUI=pinfotext;
					HardCodeLab.TutorialMaster.frame.Next();
					HardCodeLab.TutorialMaster.tutorial.Stop();
					GetComponent<SpaceMap>().DetectMy();
				}
			}
		}
	}
}
