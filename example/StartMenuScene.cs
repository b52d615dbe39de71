// Scene 0, StartMenu: the splash, the start menu with its options, credits, cloud and gift
// panels.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Build lays out the start-menu scene: the bootstrap Instantiator, the HUD with its language
/// flags, the background, the camera and the disco light. BuildStartMenu then wires the menu canvas
/// and its panels to HUD methods, and BuildSplash adds the logo canvas last.
/// </summary>
public static class StartMenuScene {
	/// <summary>
	/// The flag list follows this array's order: index i gets the sprite named "Flag" plus the name
	/// at i.
	/// </summary>
	public static readonly string[] Languages = {
		"Spanish", "English", "Portuguese", "Italian", "French", "German", "Russian",
		"ChineseSimplified", "ChineseTraditional", "Japanese", "Korean"
	};

	public static void Build () {
		B.Obj<EventSystem>("EventSystem");

		// The bootstrap: SaveProgressManager, AdManager, SoundManager, ScenesManager,
		// CanvasLoading and GameManager.
		B.Obj<Instantiator>("Instantiator");

		HUD hud = B.Obj<HUD>("HUD");
		// There is one flag per language, in the same length and order. Languages[1] is "English",
		// so flags[1] is the sprite FlagEnglish.
		Sprite[] flags = new Sprite[Languages.Length];
		for (int i = 0; i < Languages.Length; i++)
			flags[i] = B.Sprite("Flag" + Languages[i]);
		hud.flagList = flags;

		// The menu background, fading between grey tints.
		GameObject background = B.Obj("MenuBackground");
		// The background gets a GUITexture and a MenuColorChange, and nothing is set on either
		// here.
		background.AddComponent<GUITexture>();
		background.AddComponent<MenuColorChange>();

		// The camera, and a disco light roaming over its view.
		GameObject cam = B.Tag(B.Obj("Main Camera"), "MainCamera");
		// The camera sits 10 units back along z. In Unity an orthographic size of 5 is half the
		// view's height, so it shows 10 world units from top to bottom.
		cam.transform.position = new Vector3(0, 0, -10);
		Camera camera = cam.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 5f;
		GameObject light = B.Obj("DiscoLight");
		light.AddComponent<MeshRenderer>();
		// MoveLight gets a mass of 1, a maximum force of 0.5 and a maximum speed of 3.
		MoveLight move = light.AddComponent<MoveLight>();
		move.mass = 1f;
		move.maxForce = 0.5f;
		move.maxSpeed = 3f;

		BuildStartMenu(hud);
		BuildSplash();
	}

	static void BuildStartMenu (HUD hud) {
		GameObject canvas = B.Canvas("CanvasStartMenu");
		Transform c = canvas.transform;
		// Switched on after the splash (SplashScreenEldeDor, SaveProgressManager.End).
		Animator anim = B.Animator(canvas, false, "CanvasStartMenu");
		// The lights-up component is kept so its methods can be registered on the animator at the
		// end of BuildStartMenu.
		LightsUpSound lights = canvas.AddComponent<LightsUpSound>();

		// The lit-up title with its rotating lights.
		Image title = B.Image("Title", c, B.Sprite("Title"));
		B.Image("TitleLights", title.transform, B.Sprite("TitleLights")).gameObject.AddComponent<RotateLights>().rot = 30f;

		// Start gets no extra button sound. Options, Language, Credits and the close buttons get
		// hud.PlayButtonSound too, through B.OnClick.
		B.Button("StartButton", c, hud.StartButtonPlay, label: "Start", labelName: "Start_t");
		B.OnClick(B.Button("OptionsButton", c, hud.openOptionsMenu, label: "Options", labelName: "Options_t"), hud.PlayButtonSound);
		B.Button("StarterGift", c, hud.openGiftPanel).gameObject.AddComponent<giftButtonAux>();
		B.Button("CloudButton", c, hud.openCloudPanel);
		B.Button("AchievementsButton", c, hud.ShowAchievements);
		B.Button("LeaderboardsButton", c, hud.ShowLeaderboards);
		B.Button("PlayGamesButton", c, hud.connectToGPSButton);
		B.Button("FacebookButton", c, hud.FbAccess);
		B.Button("TwitterButton", c, hud.TwiterAccess);
		B.Button("RateButton", c, hud.rateUs);
		B.Button("QuitButton", c, hud.QuitGame);

		// Shown by the Animator bool OptionPanel.
		GameObject options = B.UI("OptionsPanel", c);
		Transform o = options.transform;
		B.Text("OptionsWindow_t", o, "Options");
		B.OnClick(B.Button("LanguageButton", o, hud.setLanguage, label: "Language", labelName: "OptionsLanguage_t"), hud.PlayButtonSound);
		B.Image("Flag", o, B.Sprite("FlagEnglish"));
		B.OnClick(B.Button("CreditsButton", o, hud.enterCredits, label: "Credits", labelName: "OptionsCredits_t"), hud.PlayButtonSound);
		Button sound = B.Button("SoundSet", o, hud.setFxSound);
		// Each sound toggle holds an Inactive image, SoundOff or MusicOff, made with false as its
		// last argument.
		B.Image("Inactive", sound.transform, B.Sprite("SoundOff"), false);
		Button music = B.Button("MusicSet", o, hud.setMousic);
		B.Image("Inactive", music.transform, B.Sprite("MusicOff"), false);
		B.Button("CloudOption", o, hud.saveOnIcloud, label: "ICloud on", labelName: "OptionsCloud_t");
		B.Button("ResetGameButton", o, hud.ResetGame);
		B.OnClick(B.Button("CloseOptions", o, hud.closeOptionsMenu), hud.PlayButtonSound);
		B.Inactive(options);

		// Shown by the Animator bool CreditsPanel.
		GameObject credits = B.UI("CreditsPanel", c);
		B.Text("Credits_t", credits.transform, "Credits");
		B.OnClick(B.Button("ExitCredits", credits.transform, hud.exitCredits), hud.PlayButtonSound);
		B.Inactive(credits);

		// The cloud, gift, iCloud and error panels all start inactive; in the error group, both
		// the window and its parent panel are made inactive.
		GameObject cloud = B.UI("cloudDataPanel", c);
		B.Text("cloudData_t", cloud.transform);
		B.Button("SaveCloudButton", cloud.transform, hud.saveonCloud);
		B.Button("LoadCloudButton", cloud.transform, hud.loadfromCloud);
		B.Button("CloseCloudButton", cloud.transform, hud.closeCloudPanel);
		B.Inactive(cloud);

		GameObject gift = B.UI("GiftPanel", c);
		B.Image("GiftImage", gift.transform, B.Sprite("StarterGiftRockoDetective"));
		B.Button("ClaimGiftButton", gift.transform, hud.claimGift);
		B.Inactive(gift);

		// The platform's cloud-save prompts (nothing in the scripts opens them).
		GameObject icloud = B.UI("IcloudLoadPanel", c);
		B.Button("IcloudLoadOK", icloud.transform, hud.iCloudLoadOK);
		B.Button("IcloudLoadCancel", icloud.transform, hud.iCloudLoadCancel);
		B.Inactive(icloud);
		GameObject errors = B.UI("PanelErrors", c);
		GameObject errorWindow = B.UI("CloudErrorWindow", errors.transform);
		B.Button("CloseCloudError", errorWindow.transform, hud.closeErrorCloudWindow);
		B.Inactive(errorWindow);
		B.Inactive(errors);

		// The clips: intro (lights up, menu music), options and credits slide in and out.
		AnimatorClips.On(anim)
			.OnEnabled(lights.playSoundLightsUp)
			.OnEnabled(lights.playStartMenuMusic)
			.Shows("OptionPanel", options)
			.Shows("CreditsPanel", credits)
			.OnBool("OptionPanel", lights.translateOptionsMenu);
	}

	// The logo flip-book, shown once per session.
	static void BuildSplash () {
		// Builds the logo canvas: the Logo image starts on frame Logo00, and SplashScreenEldeDor
		// gets that image together with all the frames.
		GameObject logoCanvas = B.Canvas("LogoCanvas");
		Image logo = B.Image("Logo", logoCanvas.transform, B.Sprite("Logo00"));
		SplashScreenEldeDor splash = logoCanvas.AddComponent<SplashScreenEldeDor>();
		splash.logo = logo.gameObject;
		// Frame names use two digits: i = 5 gives "Logo05", so the fourteen frames run from Logo00
		// to Logo13.
		Sprite[] frames = new Sprite[14];
		for (int i = 0; i < frames.Length; i++)
			frames[i] = B.Sprite("Logo" + i.ToString("00"));
		splash.spriteList = frames;
	}
}
