// Stand-in for the Google Play Games plug-in: sign-in and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Set only by tests: the next sign-ins are refused.
		public static bool refuseSignIn;

		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static void Activate()
		{
			if (instance == null)
			{
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SignOut() { user.signedIn = false; }

		// Keeps the best score of each leaderboard while signed in.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.signedIn && (!best.ContainsKey(board) || best[board] < score))
			{
				best[board] = score;
			}
			callback(user.signedIn);
		}

		public void ShowLeaderboardUI()
		{
			string shown = "leaderboard:";
			foreach (KeyValuePair<string, long> pair in best)
			{
				shown += " " + pair.Key + " " + pair.Value;
			}
			Console.WriteLine(shown);
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		internal bool signedIn;

		public void Authenticate(Action<bool> callback)
		{
			signedIn = !PlayGamesPlatform.refuseSignIn;
			callback(signedIn);
		}
	}
}
