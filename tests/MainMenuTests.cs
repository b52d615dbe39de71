/*
 * Drives the main menu scene through helpers inherited from GameTest. Each test first seeds
 * PlayerPrefs, and through Stages the chapter lists of the ScenesManager resource, and only then
 * brings the menu up with ToWheel, Store or StartGame. It then clicks named objects, advances
 * frames and checks colours, override sprites, texts, saved ints and the active scene. Part and
 * Shown reach nested children and swapped-in sprites that a plain lookup by name would not tell
 * apart.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// MainMenuNew: the chapter wheel, the level select and the store; the start menu's gift; offline.
public class MainMenuTests : GameTest {
	/// <summary>
	/// Colour of a chapter cover that is still locked; an unlocked cover is Color.white.
	/// </summary>
	static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

	// A full game's chapters: every chapter holds n stages (the level files repeated).
	static void Stages (int n) {
		// Resources.Load hands back the registered object itself, so the lengthened lists stay on
		// the prefab for the menu built later; a chapter with two level files and n = 5 gets files
		// 0, 1, 0, 1, 0 (i % 2).
		foreach (ScenesManager.ScenesListForChapter c in ((GameObject)Resources.Load("ScenesManager")).GetComponent<ScenesManager>().ChapterScenes)
			c.sceneList = Enumerable.Range(0, n).Select(i => c.sceneList[i % c.sceneList.Length]).ToArray();
	}

	// A save with this many discs won, three per stage from chapter 1 stage 1 on (15 stages a chapter).
	static void SaveDiscs (int discs) {
		// k counts stages across chapters, so k = 15 is chapter 2 stage 1; 62 discs write 3 to k =
		// 0..19 and Math.Min(3, 2) = 2 to k = 20, chapter 2 stage 6.
		for (int k = 0; discs > 0; k++, discs -= 3)
			PlayerPrefs.SetInt("Chapter:" + (k / 15 + 1) + "Stage:" + (k % 15 + 1), Math.Min(3, discs));
	}

	void Store () {
		ToWheel();
		Click("StoreButton");
		Frames(2);
	}

	/// <summary>
	/// Walks the child names one level at a time below the named object, so parts with the same
	/// name under different chapters or skins are told apart.
	/// </summary>
	static GameObject Part (string parent, params string[] path) {
		Transform t = Find(parent).transform;
		foreach (string p in path)
			t = t.Find(p);
		return t.gameObject;
	}

	/// <summary>
	/// Reads overrideSprite, the sprite the menu swaps in, not the image's own sprite.
	/// </summary>
	static string Shown (string image) {
		return Get<Image>(image).overrideSprite.name;
	}

	[Fact]
	public void Job06_ChapterWheel () {
		// 3 + 2 gives the TotalDiscs of 5, under every other chapter's threshold, so chapters 2 to
		// 4 stay grey with their disc counts showing.
		PlayerPrefs.SetInt("Chapter:1Stage:1", 3);
		PlayerPrefs.SetInt("Chapter:1Stage:2", 2);
		ToWheel();
		Assert.Equal("5", Text("TotalDiscs"));
		Assert.Equal(Color.white, Part("Chapter1", "ChapterElements", "Cover").GetComponent<Image>().color);
		for (int ch = 2; ch <= 4; ch++) {
			Assert.Equal(Grey, Part("Chapter" + ch, "ChapterElements", "Cover").GetComponent<Image>().color);
			Assert.True(Part("Chapter" + ch, "ChapterElements", "DiscsForChapter").activeSelf);
		}
		Assert.Equal("Chapter1Name", Shown("ChapterText"));
		Assert.Equal("chapter1Music", Get<AudioSource>("BackgroundMusic").clip.name);

		// One step forward moves the scroll to x = 775 and turns the rocola to 50 degrees; 30
		// frames let the move finish.
		Click("ForwardRocola");
		Frames(30);
		Assert.Equal(775f, Get<RectTransform>("ChapterScroll").anchoredPosition.x);
		Assert.Equal(50f, Get<RectTransform>("RotationRocola").eulerAngles.z, 2);
		Assert.Equal("Chapter2Name", Shown("ChapterText"));
		Assert.Equal("chapter2Music", Get<AudioSource>("BackgroundMusic").clip.name);
		Assert.False(Get<Animator>("Chapter2").GetBool("Selected"));
		// Chapter 2 is still locked with 5 discs, so Go leaves the level panel shut.
		Click("ChapterGo");
		Assert.False(Find("LevelsPanel").activeSelf);

		// A drag let go between slots snaps to the nearest one.
		Get<RectTransform>("ChapterScroll").anchoredPosition = new Vector2(600, -251);
		Host.MouseUp(new Vector2(640, 360));
		Frames(30);
		// From x = 600 the slot at 525 (chapter 3) is 75 away and the one at 775 (chapter 2) is
		// 175 away, so it wins.
		Assert.Equal(525f, Get<RectTransform>("ChapterScroll").anchoredPosition.x);
		Assert.Equal("Chapter3Name", Shown("ChapterText"));
		Assert.Equal("chapter3Music", Get<AudioSource>("BackgroundMusic").clip.name);
	}

	// Covers, the Selected animation and chapterGo all use 30 / 75 / 120 discs.
	[Theory]
	[InlineData(60, false, 2, 2)]
	[InlineData(75, false, 3, 3)]
	[InlineData(120, false, 4, 4)]
	[InlineData(0, true, 4, 4)]
	public void ChapterThresholdsAndUnlockPurchase (int discs, bool bought, int coloured, int opens) {
		// Bought runs need no extra stages; otherwise 15 a chapter fit the largest save: 120 / 3 =
		// 40 stages, chapters 1 and 2 full and 10 of chapter 3.
		if (!bought)
			Stages(15);
		SaveDiscs(discs);
		ToWheel();
		Assert.Equal(discs.ToString(), Text("TotalDiscs"));
		if (bought) {
			// Bought after chapter 1's two stages, then the wheel shown again from the start menu.
			BuyChapters();
			Click("HomeButton");
			Frames(200);
			Click("StartButton");
			Frames(200);
		}
		// coloured is the last chapter with a white cover and Selected playing, opens the last
		// whose Go opens the levels; 60 discs pass only the 30 threshold, so both are 2.
		for (int ch = 1; ch <= 4; ch++) {
			if (ch > 1) {
				Click("ForwardRocola");
				Frames(30);
				Assert.Equal(ch > coloured, Part("Chapter" + ch, "ChapterElements", "DiscsForChapter").activeSelf);
			}
			Assert.Equal(ch > coloured, Part("Chapter" + ch, "ChapterElements", "Cover").GetComponent<Image>().color == Grey);
			Animator selected = Get<Animator>("Chapter" + ch);
			// Selected counts only while the animator is enabled, so a disabled animator with the
			// flag set reads as not selected.
			Assert.Equal(ch <= coloured, selected.enabled && selected.GetBool("Selected"));
			Click("ChapterGo");
			Assert.Equal(ch <= opens, Find("LevelsPanel").activeSelf);
			// Returning to the wheel lets the next ForwardRocola start from the chapter panel.
			if (ch <= opens) {
				Click("BackToChapters");
				Assert.True(Find("ChapterPanel").activeSelf);
			}
		}
	}

	[Fact]
	public void Job07_LevelSelect () {
		// Five stages match the five saved values; 0 to 3 show that many discs and -1 shows the
		// lock.
		Stages(5);
		int[] saved = { 3, 2, 1, 0, -1 };
		for (int s = 1; s <= 5; s++)
			PlayerPrefs.SetInt("Chapter:1Stage:" + s, saved[s - 1]);
		// 30 discs saved in chapter 4 reach chapter 2's threshold of 30 without touching chapter
		// 1's saved stages.
		PlayerPrefs.SetInt("Chapter:4Stage:1", 30);
		ToWheel();
		Click("ChapterGo");
		string[] sprites = { "LevelDiscs3", "LevelDiscs2", "LevelDiscs1", "LevelDiscs0", "LevelLocked" };
		for (int s = 1; s <= 5; s++) {
			Assert.Equal(sprites[s - 1], Shown("LevelButton" + s));
			Assert.Equal(1f, Find("LevelButton" + s).transform.localScale.x);
		}
		// Buttons past the chapter's stage count are scaled to 0, up to button 15.
		Assert.Equal(0f, Find("LevelButton6").transform.localScale.x);
		Assert.Equal(0f, Find("LevelButton15").transform.localScale.x);

		// A locked stage loads nothing: after 100 frames the menu scene is still active.
		Click("LevelButton5");
		Frames(100);
		Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
		// Chapter 2 (open with 30 discs saved in chapter 4): its locked stage 4 keeps nothing of
		// chapter 1's button 4.
		Click("BackToChapters");
		Click("ForwardRocola");
		Frames(30);
		Click("ChapterGo");
		Assert.Equal("LevelLocked", Shown("LevelButton4"));
		Click("LevelButton4");
		Frames(100);
		Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
		Click("BackToChapters");
		Click("BackRocola");
		Frames(30);
		// Back in chapter 1, stage 4 (saved 0) is open; it goes through SceneLoader, and both
		// indices count from 0: button 4 is currentLvl 3 and chapter 1 is currentChapter 0.
		Click("ChapterGo");
		Click("LevelButton4");
		Frames(200);
		Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
		Assert.Equal(3, GameManager._instance.currentLvl);
		Assert.Equal(0, GameManager._instance.currentChapter);
	}

	[Fact]
	public void Job16_StoreBrowse () {
		Store();
		Assert.Equal("Rocko", Text("NameChar"));
		Assert.Equal("Rocko Spots", Shown("SpriteChar"));
		Assert.Equal(new[] { "RockoAvatar", "CindyAvatar", "ButchAvatar" }, new[] { "PlayerAvatar", "GoalAvatar", "EnemyAvatar" }.Select(Shown));
		// The first skin is owned, so it shows no price and can't be clicked; the others show
		// their coin cost.
		string[] prices = { "", "100", "150", "200", "300" };
		for (int i = 1; i <= 5; i++) {
			Assert.Equal(Characters.Skins[0][i - 1], Part("Skin" + i, "SkinName").GetComponent<Text>().text);
			Assert.Equal(prices[i - 1], Part("Skin" + i, "Price").GetComponent<Text>().text);
			Assert.Equal(i > 1, Get<Button>("Skin" + i).interactable);
		}
		Assert.False(Get<Button>("PlayerSelect").interactable);

		// Other characters are a preview: skins blocked, the price on the select button.
		Click("ForwardChar");
		Assert.Equal("Cindy", Text("NameChar"));
		Assert.True(Find("BlockedSkins").activeSelf);
		Assert.False(Get<Button>("Skin2").interactable);
		// Three steps forward from Rocko reach Roxy, whose 1000 price sits on the selection
		// button, with Skin5 scaled to 0 for her.
		Click("ForwardChar");
		Click("ForwardChar");
		Assert.Equal("Roxy", Text("NameChar"));
		Assert.Equal("1000", Text("Selection_t"));
		Assert.True(Find("NoSelected").activeSelf);
		Assert.Equal(0f, Find("Skin5").transform.localScale.x);

		// Goal mode opens on the goal's own character, Cindy, and its mode button can't be clicked
		// again.
		Click("GoalSelect");
		Assert.Equal("Cindy", Text("NameChar"));
		Assert.False(Get<Button>("GoalSelect").interactable);
		Click("ExitStore");
		Assert.False(Find("StorePanel").activeSelf);
		Assert.True(Find("ChapterPanel").activeSelf);
	}

	[Fact]
	public void StepsWrapAtBothEndsOfTheStoreModesCharacters () {
		Store();
		// Back from the first character wraps to Roxy and forward wraps to Rocko; rival mode keeps
		// its own order, and one step back from Butch gives Ingrid.
		Click("BackChar");
		Assert.Equal("Roxy", Text("NameChar"));
		Click("ForwardChar");
		Assert.Equal("Rocko", Text("NameChar"));
		Click("RivalSelect");
		Assert.Equal("Butch", Text("NameChar"));
		Click("BackChar");
		Assert.Equal("Ingrid", Text("NameChar"));
	}

	[Fact]
	public void Job17_StoreBuyAndEquipWithCoins () {
		// 1000 coins cover the 100 skin and then the 750 character: 1000 − 100 = 900, then 900 −
		// 750 = 150.
		PlayerPrefs.SetInt("COINS", 1000);
		Store();
		Click("Skin2");
		Assert.Equal("100", Part("WindowPurchase", "Price").GetComponent<Text>().text);
		Click("ConfirmPurchase");
		Assert.Equal(900, SavedInt("COINS"));
		Assert.Equal("900", Text("CoinsText"));
		// A zero price key marks the skin as owned; PlayerSkin counts from 0, so Skin2 is 1.
		Assert.Equal(0, SavedInt("Price:RockoDetective"));
		Assert.Equal(1, SavedInt("PlayerSkin"));
		Assert.False(Find("WindowPurchase").activeSelf);
		Assert.Equal("", Part("Skin2", "Price").GetComponent<Text>().text);
		Assert.False(Get<Button>("Skin2").interactable);
		Assert.True(PlayGamesTestControl.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_SKIN"));
		// Equipping a skin already owned leaves the coins at 900.
		Click("Skin1");
		Assert.Equal(0, SavedInt("PlayerSkin"));
		Assert.Equal(900, SavedInt("COINS"));

		Click("ForwardChar");
		Click("ForwardChar");
		Click("SelectionCharButton");
		Assert.Equal("Alvin", Part("WindowPurchaseChar", "CharName").GetComponent<Text>().text);
		Assert.Equal("750", Part("WindowPurchaseChar", "Price").GetComponent<Text>().text);
		Click("ConfirmPurchaseChar");
		Assert.Equal(150, SavedInt("COINS"));
		Assert.Equal(0, SavedInt("CharacterPrice:Alvin"));
		Assert.Equal(4, SavedInt("SelectedPlayer"));
		Assert.Equal("AlvinAvatar", Shown("PlayerAvatar"));
		Assert.False(Find("PopUpStorePanel").activeSelf);
		Assert.True(PlayGamesTestControl.Achievements.ContainsKey("YOUR_ACHIEVEMENT_ID_CHARACTER"));
	}

	[Fact]
	public void TooFewCoinsForASkinOrACharacterOpensTheGetCoinsWindow () {
		// 50 coins are below both the 100 skin and the 750 character, so each purchase opens
		// WindowGetCoins and nothing is saved as bought.
		PlayerPrefs.SetInt("COINS", 50);
		Store();
		Click("Skin2");
		Assert.True(Find("WindowGetCoins").activeSelf);
		Assert.False(Find("WindowPurchase").activeSelf);
		Click("CloseGetCoins");
		Assert.False(Find("PopUpStorePanel").activeSelf);

		Click("ForwardChar");
		Click("ForwardChar");
		Click("SelectionCharButton");
		Assert.True(Find("WindowGetCoins").activeSelf);
		Assert.False(Find("WindowPurchaseChar").activeSelf);
		// GetCoinsButton hands over to the coin packs by setting BuyCoinsClicked on the store
		// canvas.
		Click("GetCoinsButton");
		Assert.False(Find("WindowGetCoins").activeSelf);
		Assert.True(Get<Animator>("CanvasStore").GetBool("BuyCoinsClicked"));
		Assert.Equal(50, SavedInt("COINS"));
		Assert.Equal(750, SavedInt("CharacterPrice:Alvin"));
		Assert.Equal(0, SavedInt("SelectedPlayer"));
	}

	[Fact]
	public void PlayerAndGoalSwapWhenOneTakesTheOthersCharacter () {
		// 0 is Rocko and 1 is Cindy: the player taking the goal's character pushes the goal onto
		// the player's old one, and the goal taking it back swaps them again.
		Store();
		Click("ForwardChar");
		Click("SelectionCharButton");
		Assert.Equal(1, SavedInt("SelectedPlayer"));
		Assert.Equal(0, SavedInt("SelectedGoal"));
		Assert.Equal("CindyAvatar", Shown("PlayerAvatar"));
		Assert.Equal("RockoAvatar", Shown("GoalAvatar"));

		Click("GoalSelect");
		Click("ForwardChar");
		Assert.Equal("Cindy", Text("NameChar"));
		Click("SelectionCharButton");
		Assert.Equal(0, SavedInt("SelectedPlayer"));
		Assert.Equal(1, SavedInt("SelectedGoal"));
		Assert.Equal("RockoAvatar", Shown("PlayerAvatar"));
		Assert.Equal("CindyAvatar", Shown("GoalAvatar"));
	}

	[Fact]
	public void Job22_StarterGift () {
		StartGame();
		Click("StarterGift");
		Assert.True(Find("GiftPanel").activeSelf);
		Click("ClaimGiftButton");
		// A price of 0 is how ownership is saved, the same as for a skin bought in the store.
		Assert.Equal(1, SavedInt("Gifted"));
		Assert.Equal(0, SavedInt("Price:RockoDetective"));
		Assert.False(Find("StarterGift").activeSelf);
		Assert.False(Find("GiftPanel").activeSelf);
	}

	[Fact]
	public void Job23_Offline () {
		Store();
		Click("BuyCoinsButton");
		Frames(2);
		// Reachability changes only once the coin panel is up, and two frames pass before the
		// buttons are checked.
		Host.InternetReachability = NetworkReachability.NotReachable;
		Frames(2);
		// Offline, the purchase buttons are turned off and tinted 0.3 grey; once the network is
		// back they are clickable and white again.
		foreach (string b in new[] { "PurchaseSet1", "PurchaseSet4" }) {
			Assert.False(Get<Button>(b).interactable);
			Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Get<Image>(b).color);
		}
		// The unlock offer is hidden while chapter 1 is in focus: disabled, its colour left as it is.
		Assert.False(Get<Button>("InappChapters").interactable);
		// The ad button's image is hidden (adTimmer sets its interactable back every frame), and
		// no ad is ready offline: a click pays nothing.
		Assert.False(Get<Image>("adReward").enabled);
		Click("adReward");
		Assert.Equal(0, SavedInt("COINS"));

		Host.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Frames(2);
		Assert.True(Get<Button>("PurchaseSet1").interactable);
		Assert.Equal(Color.white, Get<Image>("PurchaseSet1").color);
	}
}
