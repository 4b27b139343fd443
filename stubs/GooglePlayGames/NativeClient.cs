/*
 * Stands in for the Play Games plugin's device client (NativeClient over AndroidClient). Sign-in
 * always succeeds; it keeps the reported achievements and the best score per leaderboard, prints
 * each report as "social ...", and its achievements and leaderboard screens print what they hold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Native
{
	public class NativeClient : IPlayGamesClient
	{
		bool signedin;
		Dictionary<string, double> achievements = new Dictionary<string, double>();
		Dictionary<string, long> best = new Dictionary<string, long>();

		public NativeClient(PlayGamesClientConfiguration config, AndroidClient clientImpl)
		{
		}

		public bool authenticated
		{
			get { return signedin; }
		}

		public void Authenticate(Action<bool> callback)
		{
			if (!signedin)
			{
				signedin = true;
				Engine.Report("social signed in");
			}
			callback(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (signedin)
			{
				achievements[id] = progress;
				Engine.Report("social achievement " + id + " " + progress);
			}
			callback(signedin);
		}

		public void SubmitScore(string board, long score, Action<bool> callback)
		{
			if (signedin)
			{
				if (!best.ContainsKey(board) || score > best[board])
				{
					best[board] = score;
				}
				Engine.Report("social score " + board + " " + score);
			}
			callback(signedin);
		}

		public void ShowAchievementsUI()
		{
			Engine.Report("social achievements " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements.Select(a => a.Key + " " + a.Value))));
		}

		public void ShowLeaderboardUI(string board)
		{
			Engine.Report("social leaderboard " + board + " " + (best.ContainsKey(board) ? "best " + best[board] : "none"));
		}
	}
}

namespace GooglePlayGames.Android
{
	// The Android side of the client: nothing to call without a device.
	public class AndroidClient
	{
	}
}
