// Stand-in for the engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms), written
// for this project's build: one local user who signs in at once, unless the player refuses;
// achievements and leaderboards are kept in memory. Only what the project's scripts call.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	/// <summary>The local stand-in user: signing in succeeds, unless the player refuses it on the
	/// service's own screen (refuses, the host's `signin no`); a signed-in user stays signed in.</summary>
	public class LocalUser : ILocalUser
	{
		public bool refuses;
		public bool authenticated { get; set; }
		public void Authenticate(Action<bool> callback)
		{
			authenticated |= !refuses;
			if (callback != null) callback(authenticated);
		}
	}

	/// <summary>Keeps the signed-in user's achievements in memory.</summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser user = new LocalUser();
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public ILocalUser localUser { get { return user; } }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated) achievements[achievementID] = progress;
			if (callback != null) callback(user.authenticated);
		}
		public void ShowLeaderboardUI() { Console.WriteLine("Leaderboard UI"); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform active = new Local();
		public static ISocialPlatform Active { get { return active; } set { active = value; } }
		public static ILocalUser localUser { get { return active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { active.ReportProgress(achievementID, progress, callback); }
		public static void ShowLeaderboardUI() { active.ShowLeaderboardUI(); }
	}
}
