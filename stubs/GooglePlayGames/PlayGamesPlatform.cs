// Stand-in for the Google Play Games plugin (GooglePlayGames), written for this project's build: it
// signs the engine stand-in's local user in and out, and shows leaderboards by printing them. Only
// what the project's scripts call.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	/// <summary>Where the saved-games calls read from.</summary>
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames
{
	public partial class PlayGamesPlatform
	{
		private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Instance { get { return instance; } }

		public void SignOut()
		{
			LocalUser user = Social.localUser as LocalUser;
			if (user != null) user.authenticated = false;
		}

		/// <summary>
		/// Only prints the leaderboard id to the console; the real plugin opens the Play Games
		/// leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("Leaderboard UI: " + leaderboardId); }
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3 }
	public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public class Builder
		{
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	/// <summary>Saved games kept as files in a folder: GAME_CLOUD_PATH, by default "cloud" under the
	/// working directory. Each call needs the signed-in user and answers at once.</summary>
	public class FolderSavedGameClient : ISavedGameClient
	{
		private class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
		}

		private static string PathOf(string filename)
		{
			string dir = Environment.GetEnvironmentVariable("GAME_CLOUD_PATH");
			if (string.IsNullOrEmpty(dir)) dir = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "cloud");
			System.IO.Directory.CreateDirectory(dir);
			return System.IO.Path.Combine(dir, filename);
		}

		private static bool Allowed(ISavedGameMetadata m) { return Social.localUser.authenticated && m != null && m.IsOpen; }

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Social.localUser.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			// Ignores the data source and the conflict strategy, and calls back at once on the
			// caller's thread; the real client resolves conflicts and answers asynchronously.
			callback(SavedGameRequestStatus.Success, new Metadata { IsOpen = true, Filename = filename });
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			if (!Allowed(metadata)) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
			string p = PathOf(metadata.Filename);
			completedCallback(SavedGameRequestStatus.Success, System.IO.File.Exists(p) ? System.IO.File.ReadAllBytes(p) : new byte[0]);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!Allowed(metadata)) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
			// The metadata update is ignored and only the bytes are written, over any earlier file
			// of that name.
			System.IO.File.WriteAllBytes(PathOf(metadata.Filename), updatedBinaryData);
			callback(SavedGameRequestStatus.Success, metadata);
		}
	}
}

namespace GooglePlayGames
{
	public partial class PlayGamesPlatform
	{
		private readonly BasicApi.SavedGame.ISavedGameClient savedGame = new BasicApi.SavedGame.FolderSavedGameClient();
		public BasicApi.SavedGame.ISavedGameClient SavedGame { get { return savedGame; } }
	}
}
