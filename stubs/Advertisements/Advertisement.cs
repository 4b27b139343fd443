/*
 * Stands in for the ad service (UnityEngine.Advertisements). A video is ready once Initialize has run
 * and while the network is reachable; Show plays nothing, prints "ad <placement>" and reports the
 * video as finished to the ShowOptions callback.
 */
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static void Show(string placementId)
		{
			Show(placementId, new ShowOptions());
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Report("ad " + placementId);
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
