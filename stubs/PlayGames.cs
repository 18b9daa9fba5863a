// Stand-in for the Play Games plugin's platform and local user. Sign-in succeeds unless a test
// sets refuseSignIn; reports are kept and printed while signed in, and the achievements and
// leaderboard screens print what was reported so far. No Play Games service is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		/// <summary>Set by a test to make sign-in refuse.</summary>
		public static bool refuseSignIn;
		internal bool signedIn;

		public class PlayerStats
		{
		}

		public void Authenticate(Action<bool> callback)
		{
			signedIn = !refuseSignIn;
			Engine.Print(signedIn ? "play games: signed in" : "play games: sign-in refused");
			callback(signedIn);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }
		PlayGamesLocalUser user = new PlayGamesLocalUser();
		public List<string> achievements = new List<string>();
		public List<(string board, long score)> scores = new List<(string, long)>();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		bool Report(string what, Action<bool> callback)
		{
			Engine.Print(user.signedIn ? "play games: " + what : "play games: not signed in, not reported: " + what);
			callback(user.signedIn);
			return user.signedIn;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Report("achievement " + achievementID + " " + progress + "%", callback))
				achievements.Add(achievementID);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Report("score " + score + " to " + board, callback))
				scores.Add((board, score));
		}

		public void ShowAchievementsUI()
		{
			Engine.Print("play games achievements: " + string.Join(", ", achievements.Distinct()));
		}

		public void ShowLeaderboardUI()
		{
			Engine.Print("play games leaderboard: " + string.Join(", ", scores.Select(s => s.board + " " + s.score)));
		}
	}
}
