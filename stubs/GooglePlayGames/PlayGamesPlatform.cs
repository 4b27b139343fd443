/*
 * Stands in for the Play Games plugin's platform (sign-in, achievements, leaderboard). Activate makes
 * it Social.Active; it forwards the Social calls to the client that src/GooglePlayGames/
 * PlayGamesClientFactory picks, and that client is also the local user.
 */
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		IPlayGamesClient client;

		PlayGamesPlatform(PlayGamesClientConfiguration config)
		{
			client = PlayGamesClientFactory.GetPlatformPlayGamesClient(config);
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				InitializeInstance(new PlayGamesClientConfiguration());
				return instance;
			}
		}

		// Later calls are ignored, as in the plugin: the first client stays for the whole run.
		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform(config);
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return instance;
		}

		public ILocalUser localUser
		{
			get { return client; }
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			client.ReportProgress(id, progress, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			client.SubmitScore(board, score, callback);
		}

		public void ShowAchievementsUI()
		{
			client.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI(string board)
		{
			client.ShowLeaderboardUI(board);
		}
	}
}
