// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): a plain
// replacement so the game's scripts run without the engine or Play services. Sign-in succeeds
// unless a test sets PlayGamesTestControl.SignInFails; reports succeed only while signed in and
// are kept in PlayGamesTestControl for tests to read. Everything answers at once, through the
// callbacks, and is logged as the player would see it.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;

		internal bool signedIn;
		readonly PlayGamesLocalUser user;
		readonly SavedGameClient savedGames;

		PlayGamesPlatform()
		{
			user = new PlayGamesLocalUser(this);
			savedGames = new SavedGameClient(this);
		}

		// Created when none was initialized.
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		// The first call creates the instance; later calls keep it (and its sign-in).
		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			if (instance == null)
				instance = new PlayGamesPlatform();
		}

		// Makes Instance the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void ResetForTests()
		{
			instance = null;
		}

		public ISavedGameClient SavedGame
		{
			get { return savedGames; }
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		internal void Authenticate(Action<bool> callback)
		{
			PlayGamesTestControl.SignInAttempts++;
			signedIn = !PlayGamesTestControl.SignInFails;
			Debug.Log("Play Games sign-in: " + (signedIn ? "signed in" : "failed"));
			if (callback != null)
				callback(signedIn);
		}

		// Kept while signed in: the highest progress reported for the id.
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
			{
				double old;
				if (!PlayGamesTestControl.Achievements.TryGetValue(achievementID, out old) || progress > old)
					PlayGamesTestControl.Achievements[achievementID] = progress;
			}
			Debug.Log("Play Games achievement " + achievementID + " progress " + progress + (signedIn ? "" : ": failed, not signed in"));
			if (callback != null)
				callback(signedIn);
		}

		// Kept while signed in: the best (highest) score reported to the board.
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				long old;
				if (!PlayGamesTestControl.Leaderboards.TryGetValue(board, out old) || score > old)
					PlayGamesTestControl.Leaderboards[board] = score;
			}
			Debug.Log("Play Games score " + score + " to leaderboard " + board + (signedIn ? "" : ": failed, not signed in"));
			if (callback != null)
				callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			PlayGamesTestControl.AchievementsUIShown++;
			Debug.Log("Play Games achievements screen shown");
		}

		public void ShowLeaderboardUI()
		{
			PlayGamesTestControl.LeaderboardUIShown++;
			Debug.Log("Play Games leaderboards screen shown");
		}
	}

	class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			this.platform = platform;
		}

		public void Authenticate(Action<bool> callback)
		{
			platform.Authenticate(callback);
		}

		public bool authenticated
		{
			get { return platform.signedIn; }
		}
	}
}
