/*
 * Stands in for the Play Games plugin's basic API: the client configuration and its builder, the
 * client interface (only what PlayGamesPlatform calls; a client is also the signed-in local user),
 * the editor's DummyClient, which answers failure to everything, and the plugin's debug logger,
 * whose lines are not shown here.
 */
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public interface IPlayGamesClient : ILocalUser
	{
		void ReportProgress(string id, double progress, Action<bool> callback);
		void SubmitScore(string board, long score, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI(string board);
	}

	public class DummyClient : IPlayGamesClient
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			callback(false);
		}

		public void SubmitScore(string board, long score, Action<bool> callback)
		{
			callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI(string board)
		{
		}
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static void d(string msg)
		{
		}
	}
}
