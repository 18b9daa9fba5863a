// Stand-in for the Unity engine's social API and its ads service. Social passes each call to the
// active platform (Play Games, once activated); with none active, its calls answer false. The ad
// service is ready once initialised and only prints a line where an ad would show.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();

		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class NoUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				callback(false);
			}
		}

		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Active != null ? Active.localUser : new NoUser(); }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Active != null)
				Active.ReportProgress(achievementID, progress, callback);
			else
				callback(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active != null)
				Active.ReportScore(score, board, callback);
			else
				callback(false);
		}

		public static void ShowAchievementsUI()
		{
			Active?.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active?.ShowLeaderboardUI();
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		internal static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized;
		}

		public static void Show()
		{
			Engine.Print("ad: shown");
		}
	}
}
