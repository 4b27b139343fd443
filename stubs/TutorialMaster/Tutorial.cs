/*
 * Stands in for the tutorial asset (HardCodeLab.TutorialMaster). It keeps the running tutorial's id
 * (-1 when none runs) and its frame id (0 at Start, one up per Next), and shows tmObject's objects
 * while a tutorial runs: all three at Start, and each one assigned to it later. Stop ends the
 * tutorial and leaves the objects as they are (the game hides them itself, or leaves the scene).
 * Start(id, true) does nothing when that tutorial was the last one started (it runs or has run).
 */
using UnityEngine;

#pragma warning disable CS8981 // the asset's class names are lower case

namespace HardCodeLab.TutorialMaster
{
	public class TutorialObject
	{
		GameObject canvas, dark, text;

		public GameObject UICanvas
		{
			get { return canvas; }
			set { canvas = value; Show(value); }
		}

		public GameObject darkBackgroundUI
		{
			get { return dark; }
			set { dark = value; Show(value); }
		}

		public GameObject textUI
		{
			get { return text; }
			set { text = value; Show(value); }
		}

		internal void Show()
		{
			Show(canvas);
			Show(dark);
			Show(text);
		}

		static void Show(GameObject go)
		{
			if (tutorial.id != -1 && go != null)
			{
				go.SetActive(true);
			}
		}
	}

	public static class tutorial
	{
		static int last = -1;
		public static int id = -1;
		public static TutorialObject tmObject = new TutorialObject();

		public static void Start(int tutorialId, bool once)
		{
			if (once && tutorialId == last)
			{
				return;
			}
			last = tutorialId;
			id = tutorialId;
			frame.id = 0;
			tmObject.Show();
		}

		public static void Stop()
		{
			id = -1;
		}
	}

	public static class frame
	{
		public static int id;

		public static void Next()
		{
			id++;
		}
	}
}
