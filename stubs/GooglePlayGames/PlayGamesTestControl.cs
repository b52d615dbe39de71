// Stand-in for the Google Play Games plugin: the test-only controls and records of the sign-in,
// achievements, leaderboards and saved-games stand-in (and the reset of UnityEngine.Social).
using System.Collections.Generic;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
	public static class PlayGamesTestControl
	{
		// While true, every sign-in fails (and signs the player out).
		public static bool SignInFails;

		// Calls of localUser.Authenticate on the Play Games platform.
		public static int SignInAttempts;

		// Kept while signed in: achievement id -> highest progress, leaderboard id -> best score.
		public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long>();

		// Calls of ShowAchievementsUI and ShowLeaderboardUI (Play Games platform).
		public static int AchievementsUIShown;
		public static int LeaderboardUIShown;

		// The saved games: name -> bytes. A test may put a save here before loading it.
		public static readonly Dictionary<string, byte[]> Saves = new Dictionary<string, byte[]>();

		static readonly Dictionary<string, SavedGameMetadata> metadata = new Dictionary<string, SavedGameMetadata>();

		internal static SavedGameMetadata MetadataOf(string filename)
		{
			SavedGameMetadata m;
			if (!metadata.TryGetValue(filename, out m))
			{
				m = new SavedGameMetadata(filename);
				metadata[filename] = m;
			}
			return m;
		}

		// Forgets the Play Games instance (signed out), the records and the saves, and makes
		// Social.Active the platform that is not signed in again.
		public static void ResetForTests()
		{
			PlayGamesPlatform.ResetForTests();
			Social.Active = null;
			SignInFails = false;
			SignInAttempts = 0;
			Achievements.Clear();
			Leaderboards.Clear();
			AchievementsUIShown = 0;
			LeaderboardUIShown = 0;
			Saves.Clear();
			metadata.Clear();
		}
	}
}
