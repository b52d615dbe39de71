/*
 * Checks billing, ads, Play Games and the cloud save against test controls that each test sets
 * before acting and reads afterwards. PayNextPurchase, StoreUnavailable, Result, Ready and
 * SignInFails choose how a service answers. Purchases, ShownPlacements, Achievements, Leaderboards
 * and Saves record what the game sent. A purchase left unpaid is still recorded but grants
 * nothing.
 */
using System;
using System.Linq;
using System.Text;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// Jobs 18 to 21: in-app purchases, ads, Play Games and the cloud save, on the services' stand-ins.
public class ServicesTests : GameTest {
	/// <summary>
	/// Waits 60 frames after each click so the store and then its coin panel finish opening.
	/// </summary>
	void ToCoinPacks () {
		Click("StoreButton");
		Frames(60);
		Click("BuyCoinsButton");
		Frames(60);
	}

	/// <summary>
	/// Uses activeInHierarchy, so an object under a closed panel counts as inactive even when its
	/// own flag is on.
	/// </summary>
	static bool Active (string name) {
		return Find(name).activeInHierarchy;
	}

	/// <summary>
	/// Single throws unless exactly one save is stored, so each test writes a single cloud slot.
	/// </summary>
	static string CloudText () {
		return Encoding.UTF8.GetString(PlayGamesTestControl.Saves.Values.Single());
	}

	[Fact]
	public void Job18_CoinPacksAndUnlockChapters () {
		ToWheel();
		ToCoinPacks();
		Click("PurchaseSet1");
		Click("ExitStore");
		// Back on the wheel from a level, the new scene's store answers.
		PlayChapter1();
		Assert.True(Active("InappChapters"));   // offered on the locked chapter 2
		// The next purchase is paid, so the unlock saves InappChapters as "unlocked" and chapter
		// 2's Go opens its levels.
		BillingTestControl.PayNextPurchase();
		Click("InappChapters");
		Assert.Equal("unlocked", PlayerPrefs.GetString("InappChapters"));
		Click("ChapterGo");
		Assert.True(Active("LevelsPanel"));
		Assert.True(Active("LevelButton1"));

		Click("BackToChapters");
		int coins = SavedInt("COINS");
		ToCoinPacks();
		BillingTestControl.PayNextPurchase();
		Click("PurchaseSet2");
		// PurchaseSet2 adds 250 coins, and its particle burst is sized to the same 250; an unpaid
		// pack shows only the button's burst of 20.
		Assert.Equal(coins + 250, SavedInt("COINS"));
		Assert.Equal((coins + 250).ToString(), Text("CoinsText"));
		// None of the waiting or blocking windows may stay up after a paid purchase.
		foreach (string window in new[] { "ConnectingWindow", "ConnectingWindowRocola", "BlockInProgress", "BlockPanelRocola" })
			Assert.False(Active(window), window);
		ParticleSystem burst = Find("CoinParticles(Clone)").GetComponent<ParticleSystem>();
		Assert.Equal(250, burst.maxParticles);
		Assert.True(burst.playCount > 0);
		Click("CloseCoinsPanel");
		Assert.False(Get<Animator>("CanvasStore").GetBool("BuyCoinsClicked"));
	}

	[Fact]
	public void StoreUnavailableShowsTheErrorAndLeavesTheStore () {
		// With the store unavailable, no purchase reaches billing, and the failure window's button
		// leaves the store for the wheel.
		BillingTestControl.StoreUnavailable = true;
		ToWheel();
		ToCoinPacks();
		Click("PurchaseSet1");
		Frames(2);
		Assert.True(Active("inappApiFailed"));
		Assert.False(Active("ConnectingWindow"));
		Assert.Empty(BillingTestControl.Purchases);
		Click("InappFailedButton");
		Assert.False(Active("inappApiFailed"));
		Assert.False(Active("StorePanel"));
		Assert.True(Active("ChapterPanel"));
		Assert.Equal(0, SavedInt("COINS"));
	}

	[Fact]
	public void PurchasesAnsweredUnpaidGiveNothing () {
		ToWheel();
		PlayChapter1();
		int coins = SavedInt("COINS");
		Click("InappChapters");
		Assert.False(PlayerPrefs.HasKey("InappChapters"));
		Assert.False(Active("BlockPanelRocola"));
		Click("ChapterGo");
		Assert.False(Active("LevelsPanel"));

		ToCoinPacks();
		Click("PurchaseSet4");
		// Unpaid purchases are still recorded in order: first the chapter unlock, then the
		// 1000-coin pack.
		Assert.Equal(2, BillingTestControl.Purchases.Count);
		Assert.EndsWith(".unlockallchapters", BillingTestControl.Purchases[0]);
		Assert.EndsWith(".purchase1000", BillingTestControl.Purchases[1]);
		Assert.Equal(coins, SavedInt("COINS"));
		Assert.False(Active("BlockInProgress"));
		// The pack button's own burst only.
		Assert.Equal(20, Find("CoinParticles(Clone)").GetComponent<ParticleSystem>().maxParticles);
	}

	[Fact]
	public void Job19_RewardedAndInterstitialAds () {
		ToWheel();
		ToCoinPacks();
		Click("adReward");
		Assert.Equal(new[] { "IAP_Store" }, AdsTestControl.ShownPlacements);
		Assert.Equal(50, SavedInt("COINS"));
		Assert.Equal("50", Text("CoinsText"));
		// The reward stamps RewardTimmer with the current time, and the countdown then shows just
		// under an hour while adReward stays off.
		Assert.True((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("RewardTimmer"))).TotalSeconds < 5);
		Assert.False(Get<Button>("adReward").interactable);
		Assert.StartsWith("0:59:", Text("TimmerReward_t"));

		// Deaths: a tap on the first floor platform turns the runner off the left edge.
		Click("ExitStore");
		Click("ChapterGo");
		Click("LevelButton1");
		Frames(300);
		Click("TapToStart");
		// deathCount runs 1, 2, 3 and wraps to 0 on the fourth death, which also shows the "video"
		// interstitial, so two placements are recorded.
		for (int death = 1; death <= 4; death++) {
			if (death > 1)
				TapAt(0, 5);   // ends the wait after the respawn
			Frames(20);
			TapAt(-6, 0);
			Frames(500);
			Assert.Equal(death % 4, GameManager._instance.deathCount);
			Assert.Equal(death == 4 ? 2 : 1, AdsTestControl.ShownPlacements.Count);
		}
		Assert.Equal("video", AdsTestControl.ShownPlacements[1]);
	}

	[Fact]
	public void InterstitialAfterEveryFourthClearAndRewardOnlyForAFinishedAd () {
		ToWheel();
		PlayChapter1();
		Click("BackRocola");
		Frames(60);
		// Clearing chapter 1 twice reaches the fourth cleared stage and shows one "video"
		// interstitial.
		PlayChapter1();
		Assert.Equal(new[] { "video" }, AdsTestControl.ShownPlacements);

		int coins = SavedInt("COINS");
		// A skipped ad pays nothing and leaves adReward clickable; with no ad ready, a further
		// click shows nothing, so only the two earlier placements remain.
		AdsTestControl.Result = ShowResult.Skipped;
		ToCoinPacks();
		Click("adReward");
		Assert.Equal(coins, SavedInt("COINS"));
		Assert.True(Get<Button>("adReward").interactable);
		AdsTestControl.Ready = false;
		Click("adReward");
		Assert.Equal(new[] { "video", "IAP_Store" }, AdsTestControl.ShownPlacements);
	}

	[Fact]
	public void Job20_PlayGamesSignInAchievementsLeaderboards () {
		ToWheel();
		Assert.Equal(1, PlayGamesTestControl.SignInAttempts);
		Assert.False(PlayerPrefs.HasKey("PlayServicesUnaviable"));
		PlayChapter1();
		// The chapter total counts both stages, the last one too.
		int first = SavedInt("Score:1:1"), last = SavedInt("Score:1:2");
		Assert.True(first > 0 && last > 0);
		Assert.Equal(first + last, PlayGamesTestControl.Leaderboards["LEADERBOARD_CHAPTER_1_ID"]);
		Assert.Equal(100.0, PlayGamesTestControl.Achievements["ACHIEVEMENT_CHAPTER_1_ID"]);

		Click("HomeButton");
		Frames(300);
		Click("AchievementsButton");
		Click("LeaderboardsButton");
		Click("PlayGamesButton");   // already signed in: no new attempt
		// Each UI opened once, and the sign-in count is still 1.
		Assert.Equal(1, PlayGamesTestControl.AchievementsUIShown);
		Assert.Equal(1, PlayGamesTestControl.LeaderboardUIShown);
		Assert.Equal(1, PlayGamesTestControl.SignInAttempts);
	}

	[Fact]
	public void FailedAchievementReportIsKeptAndRetriedAfterSignIn () {
		// A failed sign-in is saved as PlayServicesUnaviable and the unsent skin achievement as
		// FailedSkinA; once sign-in works, opening achievements resends it, clears both keys and
		// posts the saved chapter 1 score of 2500.
		PlayerPrefs.SetInt("COINS", 500);
		PlayerPrefs.SetInt("Score:1:2", 2500);
		PlayGamesTestControl.SignInFails = true;
		ToWheel();
		Assert.Equal(1, SavedInt("PlayServicesUnaviable"));
		Click("StoreButton");
		Frames(60);
		Click("Skin2");
		Click("ConfirmPurchase");
		Assert.True(PlayerPrefs.HasKey("FailedSkinA"));
		Assert.Empty(PlayGamesTestControl.Achievements);

		Click("ExitStore");
		Click("HomeButton");
		Frames(300);
		Click("AchievementsButton");
		Assert.True(PlayerPrefs.HasKey("FailedSkinA"));
		Assert.Equal(0, PlayGamesTestControl.AchievementsUIShown);

		PlayGamesTestControl.SignInFails = false;
		Click("AchievementsButton");
		Assert.False(PlayerPrefs.HasKey("FailedSkinA"));
		Assert.False(PlayerPrefs.HasKey("PlayServicesUnaviable"));
		Assert.Equal(100.0, PlayGamesTestControl.Achievements["ACHIEVEMENT_SKIN"]);
		Assert.Equal(2500, PlayGamesTestControl.Leaderboards["LEADERBOARD_CHAPTER_1"]);
		Assert.Equal(1, PlayGamesTestControl.AchievementsUIShown);
	}

	[Fact]
	public void Job21_CloudSave () {
		StartGame();
		Click("OptionsButton");
		Frames(60);
		Click("CloudOption");
		// The first click turns the cloud option off (0, "ICloud off") and the second turns it
		// back on.
		Assert.Equal(0, SavedInt("iCloudSave"));
		Assert.Equal("ICloud off", Text("OptionsCloud_t"));
		Click("CloudOption");
		Assert.Equal(1, SavedInt("iCloudSave"));
		Assert.True(GameManager._instance.saveOnCloud);
		Click("CloseOptions");
		Frames(60);

		Click("CloudButton");
		Assert.Equal("", Text("cloudData_t"));
		Click("SaveCloudButton");
		Assert.Equal("Game saved", Text("cloudData_t"));
		// The cloud text is key@value pairs joined by ';', starting with chapter 1's stages (-1
		// for the locked stage 2) and ending with the last score key and COINS.
		Assert.StartsWith("Chapter:1Stage:1@0;Chapter:1Stage:2@-1;", CloudText());
		Assert.EndsWith(";Score:4:15@0;COINS@0", CloudText());
		Click("LoadCloudButton");
		Assert.Equal("Data loaded", Text("cloudData_t"));
		Click("CloseCloudButton");
		Assert.False(Active("cloudDataPanel"));
	}

	[Fact]
	public void CloudTextRoundTripAfterAReset () {
		PlayerPrefs.SetInt("COINS", 120);
		PlayerPrefs.SetInt("Chapter:2Stage:1", 3);
		PlayerPrefs.SetInt("Price:CindyPettit", 0);
		PlayerPrefs.SetInt("Gifted", 1);
		PlayGamesTestControl.SignInFails = true;
		StartGame();
		Click("CloudButton");   // not signed in: the panel stays shut
		Assert.False(Active("cloudDataPanel"));
		PlayGamesTestControl.SignInFails = false;
		Click("CloudButton");
		Click("SaveCloudButton");
		Assert.Contains(";Price:CindyPettit@0;Gifted@1;COINS@120", CloudText());

		Click("CloseCloudButton");
		Click("OptionsButton");
		Frames(60);
		// ResetGameButton clears COINS, so the values read after LoadCloudButton come only from
		// the cloud text.
		Click("ResetGameButton");
		Click("CloseOptions");
		Frames(60);
		Assert.False(PlayerPrefs.HasKey("COINS"));
		Click("CloudButton");
		Click("LoadCloudButton");
		Assert.Equal("Data loaded", Text("cloudData_t"));
		Assert.Equal(120, SavedInt("COINS"));
		Assert.Equal(3, SavedInt("Chapter:2Stage:1"));
		Assert.Equal(-1, SavedInt("Chapter:1Stage:2"));
		Assert.Equal(0, SavedInt("Price:CindyPettit"));
		Assert.Equal(1, SavedInt("Gifted"));
	}
}
