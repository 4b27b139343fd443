/*
 * Stands in for the analytics service's component (GoogleAnalyticsV4): a session start and each
 * logged screen are printed as "analytics ...".
 */
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession()
	{
		Engine.Report("analytics session start");
	}

	public void LogScreen(string title)
	{
		Engine.Report("analytics screen " + title);
	}
}
