// Scene 2, SceneLoader: the cameras, the in-level HUD (tap to start, pause, restart, x2, disc
// slots, pause panel), the stage-clear screen, the HUD, TimmerScene and EventSystem objects, and
// the XmlLoader that builds the level from the XML of GameManager's current chapter and stage (its
// prefabs: LevelPrefabs).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

public static class LevelScene {
	// Lengths of the clips the level scripts time themselves by or play once (Animator states and
	// legacy Animation clips, by name).
	static void ClipLengths () {
		Host.SetClipLength("StageClearDisc", 0.5f);
		Host.SetClipLength("FastForwardAnim", 0.5f);
		Host.SetClipLength("FastForwardAnimAdvice", 1f);
		Host.SetClipLength("SpikeAnim", 0.25f);
		Host.SetClipLength("SpikeAnimInv", 0.25f);
	}

	public static void Build () {
		ClipLengths();
		LevelPrefabs.Ensure();

		// Main Camera: orthographic, looking along +z; the XML moves and sizes it. It carries the
		// finish confetti (placed at the top of the view by CameraFixRatio).
		GameObject cam = B.Obj("Main Camera");
		B.Tag(cam, "MainCamera");
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		cam.AddComponent<CameraFixRatio>();
		cam.AddComponent<PinchZoom>();
		LevelPrefabs.Particle("FinishParticle3", cam.transform, false);

		GameObject bgCam = B.Obj("BackgroundCamera");
		bgCam.transform.position = new Vector3(0f, 0f, -10f);
		Camera bg = bgCam.AddComponent<Camera>();
		bg.orthographic = true;

		B.Obj<EventSystem>("EventSystem");

		HUD hud = B.Obj<HUD>("HUD");
		// [0] shown while x2 is on, [1] at normal speed.
		hud.fastForwardStatus = B.Sprites("SpeedX2On", "SpeedX2Off");
		hud.discUI = B.Sprite("DiscUI");
		// The rewarded video's coins burst from the stage clear's adReward button.
		hud.pSys = LevelPrefabs.RewardCoins();

		B.Obj<TimmerScene>("TimmerScene");

		BuildSceneCanvas(hud);
		hud._stageClearObjects = BuildStageClear(hud);

		XmlLoader loader = B.Obj<XmlLoader>("XmlLoader");
		LevelPrefabs.Wire(loader);
	}

	// SceneCanvas: the in-level buttons, the disc slots, the tap-to-start sign, the pause panel and
	// the closing curtain.
	static void BuildSceneCanvas (HUD hud) {
		GameObject canvas = B.Canvas("SceneCanvas");
		Transform c = canvas.transform;

		B.Button("Pause", c, hud.pause);
		B.Button("Restart", c, hud.restartCurrentLvl);
		Button speed = B.Button("SpeedX2", c, hud.changeSpeed, sprite: hud.fastForwardStatus[1]);
		LevelPrefabs.Clips(speed.gameObject, "FastForwardAnim", "FastForwardAnimAdvice");

		for (int i = 1; i <= 3; i++)
			B.Image("discUi" + i, c, B.Sprite("NoDiscUI"));

		// The full-screen sign: a tap on it starts the run (and the tutorials).
		Button tap = B.Button("TapToStart", c, hud.TapToStartScene, sprite: B.Sprite("TapToStartShade"));
		tap.gameObject.AddComponent<CTapToStart>();
		Host.CoverScreen(tap);
		B.Text("tapToStart_t", tap.transform, "Tap to start");

		GameObject pausePanel = B.UI("PausePanel", c);
		Transform p = pausePanel.transform;
		B.Animator(pausePanel, false, "PausePanel");
		B.Text("PauseText_t", p, "Pause");
		Button sound = B.Button("SoundSet", p, hud.setFxSound);
		B.Image("Inactive", sound.transform, B.Sprite("SoundInactive"), false);
		Button music = B.Button("MusicSet", p, hud.setMousic);
		B.Image("Inactive", music.transform, B.Sprite("MusicInactive"), false);
		B.OnClick(B.Button("ResumeButton", p, hud.resumePause), hud.PlayButtonSound);
		B.OnClick(B.Button("RestartButton", p, hud.restartCurrentLvl), hud.PlayButtonSound);
		B.OnClick(B.Button("MenuButton", p, hud.GoToMainMenu), hud.PlayButtonSound);
		B.Inactive(pausePanel);

		Image closing = B.Image("ClosingScene", c, B.Sprite("ClosingScene"), false);
		closing.color = new Color(0f, 0f, 0f, 0f);
	}

	// StageClearObjects (inactive until the goal's wait ends): StageClearScript, the results canvas
	// (already active inside), the places the model copies go and the fireworks.
	static GameObject BuildStageClear (HUD hud) {
		GameObject root = B.Obj("StageClearObjects");
		root.AddComponent<StageClearScript>();
		Transform r = root.transform;

		GameObject canvas = B.Canvas("StageClearCanvas", r);
		Transform c = canvas.transform;
		B.Text("StageClearText_t", c, "Stage clear");

		GameObject coins = B.Image("Coins", c, B.Sprite("CoinsIcon")).gameObject;
		LevelPrefabs.Clips(coins, "CoinsStageClearAnim");
		LevelPrefabs.Particle("CoinsParticle", coins.transform, false);
		// Tagged like every coin count, so HUD.updateCoinsText shows a rewarded video's coins.
		B.Tag(B.Text("CoinsText", coins.transform, "0").gameObject, "CoinsText");

		B.Text("SceneScore", c, "");
		Text plus = B.Text("objectScore", c, "");
		B.Animator(plus.gameObject, true, "ObjectScore");

		for (int i = 1; i <= 3; i++) {
			GameObject disc = B.Image("ImageDisc" + i, c, B.Sprite("StageClearDisc")).gameObject;
			LevelPrefabs.Clips(disc, "StageClearDisc");
			LevelPrefabs.Particle("DiscParticle", disc.transform, false);
		}

		Image top = B.Image("topScore", c, B.Sprite("TopScore"));
		top.enabled = false;
		LevelPrefabs.Clips(top.gameObject, "NewTopScore");

		Button ad = B.Button("adReward", c, hud.adStageClearReward);
		B.OnClick(ad, hud.PlayButtonSound);
		hud.adReward = ad.gameObject;
		B.OnClick(B.Button("NextLevelButton", c, hud.nextLevel), hud.PlayButtonSound);
		B.OnClick(B.Button("ReplayButton", c, hud.prevLevel), hud.PlayButtonSound);
		B.OnClick(B.Button("MainMenuButton", c, hud.GoToMainMenu), hud.PlayButtonSound);

		B.Obj("PlayerStageClear", r);
		B.Obj("GoalStageClear", r);
		string[] fireworks = { "BigFireworks", "MediumFireworks", "SmallFireworks" };
		foreach (string f in fireworks) {
			GameObject fw = B.Obj(f, r);
			for (int i = 1; i <= 3; i++)
				LevelPrefabs.Particle("Firework" + i, fw.transform, false);
		}

		B.Inactive(root);
		return root;
	}
}
