// Stand-in for the Google Play Games plugin (GooglePlayGames), written for this project's build: it
// signs the engine stand-in's local user in and out, and shows leaderboards by printing them. Only
// what the project's scripts call.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
}

namespace GooglePlayGames
{
	public partial class PlayGamesPlatform
	{
		private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Instance { get { return instance; } }

		public ILocalUser localUser { get { return Social.localUser; } }

		public void SignOut()
		{
			LocalUser user = Social.localUser as LocalUser;
			if (user != null) user.authenticated = false;
		}

		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("Leaderboard UI: " + leaderboardId); }
	}
}
