using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Stage clear (job 13), in-level controls (14) and tutorials (15), played on the level files.
public class StageTests : GameTest {
	// Stage S of chapter C as the player opens it: Start, the wheel turned to the chapter, the
	// chapter, the stage's button. Chapters 2-4 open by the unlock-all purchase, a later stage by
	// its saved unlock.
	void OpenStage (int chapter, int stage) {
		if (stage > 1)
			PlayerPrefs.SetInt("Chapter:" + chapter + "Stage:" + stage, 0);
		ToWheel();
		if (chapter > 1)
			BuyChapters();
		for (int i = 2; i < chapter; i++) {
			Click("ForwardRocola");
			Frames(60);
		}
		Click("ChapterGo");
		Frames(30);
		Click("LevelButton" + stage);
		Frames(300);
		Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
	}

	static Character Runner { get { return Get<Character>("Player"); } }

	static bool Cleared () {
		return Runner.acutualState == Character.states.StageClear;
	}

	[Fact]
	public void Job13_StageClear () {
		// Earlier progress: 3 discs in each of chapters 2-4, 100 coins.
		for (int c = 2; c <= 4; c++)
			PlayerPrefs.SetInt("Chapter:" + c + "Stage:1", 3);
		PlayerPrefs.SetInt("COINS", 100);
		OpenStage(1, 1);
		Click("TapToStart");
		Click("SpeedX2");
		RunUntil(Cleared);
		Frames(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, SoundManager.mySM.getAudioSourceMusic().pitch);
		Assert.False(Get<Button>("SpeedX2").interactable);
		int score = Get<TimmerScene>("TimmerScene").score;
		Assert.InRange(score, 4500, 4800);
		Assert.Equal(3, SavedInt("Chapter:1Stage:1"));
		Assert.Equal(0, SavedInt("Chapter:1Stage:2"));
		Assert.Equal(115, SavedInt("COINS"));
		Assert.Equal(score, SavedInt("Score:1:1"));
		Assert.Equal(0, SavedInt("Score:1:2"));
		Assert.Equal(score, PlayGamesTestControl.Leaderboards["LEADERBOARD_CHAPTER_1_ID"]);
		Assert.True(PlayGamesTestControl.Achievements.ContainsKey("ACHIEVEMENT_DISCS_10_ID"));

		// The results screen after 4 s: discs, coins from 100 to 115, the score, top score, fireworks.
		Frames(240);
		Assert.True(Find("StageClearCanvas").activeInHierarchy);
		Assert.False(Find("SceneCanvas").activeSelf);
		Assert.Equal("100", Text("CoinsText"));
		Frames(900);
		Assert.False(Get<Animation>("ImageDisc1").IsPlaying("StageClearDisc"));
		Assert.Equal("115", Text("CoinsText"));
		Assert.Equal("Score: " + score, Text("SceneScore"));
		Assert.True(Get<Image>("topScore").enabled);
		Assert.All(Find("BigFireworks").GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(1, p.playCount));
		Assert.All(Find("SmallFireworks").GetComponentsInChildren<ParticleSystem>(), p => Assert.Equal(0, p.playCount));
	}

	// A chapter of 15 stages (stage 1's level repeated): clearing stage 14 unlocks stage 15, clearing
	// stage 15 unlocks nothing past it (a -1 at 16 stays) and next goes back to the wheel.
	[Fact]
	public void StageUnlockStopsAtTheFifteenthStage () {
		TextAsset level = Resources.Load("Levels/Chapter1/Stage1") as TextAsset;
		for (int s = 3; s <= 15; s++)
			Host.RegisterResource("Levels/Chapter1/Stage" + s, level);
		Host.RegisterResource("ScenesManager", ResourcesPrefabs.ScenesManagerPrefab());
		PlayerPrefs.SetInt("Chapter:1Stage:16", -1);
		OpenStage(1, 14);
		Assert.Equal(-1, SavedInt("Chapter:1Stage:15"));
		Click("TapToStart");
		RunUntil(Cleared);
		Assert.Equal(0, SavedInt("Chapter:1Stage:15"));
		Frames(240);
		Click("NextLevelButton");
		Frames(300);
		Assert.Equal(14, GameManager._instance.currentLvl);
		Click("TapToStart");
		RunUntil(Cleared);
		Assert.Equal(3, SavedInt("Chapter:1Stage:15"));
		Assert.Equal(-1, SavedInt("Chapter:1Stage:16"));
		Frames(240);
		Click("NextLevelButton");
		Frames(300);
		Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Job14_InLevelControls () {
		OpenStage(1, 1);
		Assert.True(Find("tapToStart_t").activeSelf); // (job 15) the hint shows on chapter 1 stage 1
		Click("TapToStart");
		Frames(30);
		Click("Pause");
		Assert.True(Find("PausePanel").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Vector3 at = Runner.transform.position;
		Frames(60);
		Assert.Equal(at, Runner.transform.position);
		Click("ResumeButton");
		Assert.False(Find("PausePanel").activeSelf);
		Assert.Equal(1f, Time.timeScale);

		AudioSource music = SoundManager.mySM.getAudioSourceMusic();
		HUD hud = Get<HUD>("HUD");
		Click("SpeedX2");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal(1.5f, music.pitch);
		Assert.Same(hud.fastForwardStatus[0], Get<Image>("SpeedX2").overrideSprite);
		Click("Pause");
		Click("ResumeButton");
		Assert.Equal(2f, Time.timeScale);
		Click("SpeedX2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.pitch);
		Assert.Same(hud.fastForwardStatus[1], Get<Image>("SpeedX2").overrideSprite);

		Frames(60);
		Assert.True(Runner.transform.position.x > at.x + 2);
		Click("SpeedX2");
		Click("Restart");
		Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.pitch);
		Assert.NotNull(GameObject.Find("TapToStart"));
		Assert.True(GameManager._instance.waitPhase);
		Assert.Equal(-8f, Runner.transform.position.x, 1);

		Click("Pause");
		Click("MenuButton");
		Frames(300);
		Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.pause);
	}

	// A death at double speed puts the x2 button, time and music back to normal (GameManager.ResetScene).
	[Fact]
	public void DeathAtDoubleSpeedResetsTheX2Button () {
		OpenStage(2, 1);
		Click("TapToStart");
		Click("SpeedX2");
		Assert.Equal(2f, Time.timeScale);
		RunUntil(() => GameManager._instance.deathCount == 1);
		Frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, SoundManager.mySM.getAudioSourceMusic().pitch);
		Assert.Same(Get<HUD>("HUD").fastForwardStatus[1], Get<Image>("SpeedX2").overrideSprite);
		Click("Pause");
		Click("ResumeButton");
		Assert.Equal(1f, Time.timeScale);
		Click("SpeedX2");
		Assert.Equal(2f, Time.timeScale);
		Assert.Same(Get<HUD>("HUD").fastForwardStatus[0], Get<Image>("SpeedX2").overrideSprite);
	}

	[Fact]
	public void Job15_Tutorials () {
		OpenStage(1, 2);
		Assert.False(Find("tapToStart_t").activeSelf);
		// A tap anywhere lands on the full-screen sign.
		TapAt(-2, 2);
		Assert.Null(GameObject.Find("TapToStart"));
		Frames(60);
		Assert.Equal(1f, Time.timeScale);
		// 1.5 s in, the hand freezes play and locks the buttons, then points at the platform.
		Frames(60);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Get<Button>("Pause").interactable);
		Assert.False(Get<Button>("Restart").interactable);
		Assert.False(Get<Button>("SpeedX2").interactable);
		Assert.True(Find("Hand_Pointing").activeInHierarchy);
		Vector3 at = Runner.transform.position;
		Frames(70);
		Assert.Equal(at, Runner.transform.position);
		Assert.Equal(new Vector3(6f, 3.5f, 0f), Find("Hand_Tutorial").transform.position);
		Assert.Equal(new Vector3(6f, 0f, -3f), Find("Mask").transform.position);
		Assert.Equal("hand_tap1", Get<Animator>("Hand_Tutorial").CurrentState());

		TapAt(6, 0);
		Frames(2);
		Assert.Equal("blue", UnityEngine.Object.FindObjectsOfType<Plataform>().Single(p => p.plataformForTutorial).GetCurrentColorString());
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Get<Button>("Pause").interactable);
		Assert.True(Get<Button>("SpeedX2").interactable);
		Assert.False(Find("Hand_Pointing").activeSelf);
		Assert.True(Get<Animator>("Hand_Tutorial").GetBool("Exit"));
	}

	// The x2 tutorial (chapter 3 stage 1) stops play at its trigger and lets go only at double speed.
	[Fact]
	public void FastForwardTutorialWaitsForDoubleSpeed () {
		OpenStage(3, 1);
		Click("TapToStart");
		Assert.Equal(0f, Find("SpeedX2").transform.localScale.x);
		TapAt(-2, 0);
		for (int i = 0; i < 3; i++)
			TapAt(2, 0);
		RunUntil(() => Time.timeScale == 0, null, 300);
		Assert.Equal(1f, Find("SpeedX2").transform.localScale.x);
		Assert.False(Host.Click(Get<Button>("SpeedX2")));
		Vector3 at = Runner.transform.position;
		Frames(120);
		Assert.Equal(at, Runner.transform.position);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Get<Button>("Pause").interactable);
		Click("SpeedX2");
		Assert.Equal(2f, Time.timeScale);
		Frames(30);
		Assert.True(Runner.transform.position.x > at.x + 2);
		RunUntil(Cleared);
		Frames(1);
		Assert.True(Get<Button>("Pause").interactable);
		Assert.Equal(3, SavedInt("Chapter:3Stage:1"));
	}

	// Turned back by a blue platform, the runner meets the x2 tutorial again, and its advice plays
	// again before SpeedX2 can be pressed.
	[Fact]
	public void FastForwardTutorialAdvisesAgainOnASecondPass () {
		OpenStage(3, 1);
		Click("TapToStart");
		TapAt(-2, 0);
		TapAt(2, 0);
		RunUntil(() => Time.timeScale == 0, null, 300);
		Frames(60);
		Click("SpeedX2");
		RunUntil(() => Time.timeScale == 0, null, 600);
		Assert.Equal(-1, Runner.direction);
		Frames(10);
		Assert.True(Get<Animation>("SpeedX2").IsPlaying("FastForwardAnimAdvice"));
		Assert.False(Get<Button>("SpeedX2").enabled);
	}

	// The slide tutorial (chapter 4 stage 1): at the second pass of its trigger the runner, goal,
	// discs and mirror balls stop until the slide platform is dragged to the end of its track.
	[Fact]
	public void SlideTutorialHoldsPlayUntilThePlatformIsSlid () {
		OpenStage(4, 1);
		Transform ball = Find("BackgroundLed04(Clone)").transform.GetChild(12);
		Click("TapToStart");
		float turn = ball.eulerAngles.z;
		Frames(10);
		Assert.NotEqual(turn, ball.eulerAngles.z);
		RunUntil(() => !Runner.enabled, null, 600);
		Assert.Equal(-1, Runner.direction);
		Assert.True(Get<SpriteRenderer>("HandPM1").enabled);
		Assert.False(Get<Button>("Pause").interactable);
		Vector3 at = Runner.transform.position;
		turn = ball.eulerAngles.z;
		Frames(120);
		Assert.Equal(at, Runner.transform.position);
		Assert.Equal(turn, ball.eulerAngles.z);

		Frames(Host.Drag(OnScreen(-9, -4), OnScreen(-9, 2)));
		Assert.Equal(new Vector3(-9f, 0f, 0f), Find("SlidePlataform").transform.position);
		Frames(10);
		Assert.True(Runner.enabled);
		Assert.False(Get<SpriteRenderer>("HandPM1").enabled);
		Assert.NotEqual(turn, ball.eulerAngles.z);
		Click("Pause");
		Click("ResumeButton");
		RunUntil(Cleared);
		Assert.Equal(3, SavedInt("Chapter:4Stage:1"));
	}
}
