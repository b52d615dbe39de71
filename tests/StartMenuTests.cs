using System.Linq;
using System.Xml;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Jobs 1-5, 24 and 25: the start menu, its options, sounds, keys and links, the scene-change
// curtain, the reset and the visual effects of every scene.
public class StartMenuTests : GameTest {
	static Animator Menu { get { return Get<Animator>("CanvasStartMenu"); } }
	static AudioSource Sounds { get { return Get<AudioSource>("GameSounds"); } }
	static AudioSource Music { get { return Get<AudioSource>("BackgroundMusic"); } }
	static string LastSound { get { return Sounds.played.Last().name; } }

	static void Key (KeyCode k) {
		Host.KeyDown(k);
		Frames(1);
	}

	static string OptionTexts () {
		return string.Join(" ", new[] { "Start_t", "Options_t", "OptionsWindow_t", "OptionsCredits_t", "OptionsLanguage_t" }
			.Select(Text)) + " " + Get<Text>("OptionsLanguage_t").fontSize;
	}

	// From the wheel: the first stage of the chapter in focus.
	static void ToLevel () {
		Click("ChapterGo");
		Click("LevelButton1");
		Frames(120);
		Assert.Equal("SceneLoader", SceneManager.GetActiveScene().name);
	}

	// The persistent managers exist once.
	static void SingleManagers () {
		foreach (System.Type t in new[] { typeof(SoundManager), typeof(ScenesManager), typeof(LoadingProgress),
				typeof(GameManager), typeof(SaveProgressManager), typeof(AdManager) })
			Assert.Single(Object.FindObjectsOfType(t));
	}

	[Fact]
	public void Job01_StartTheGame () {
		SceneManager.LoadScene(0);
		Frames(90);
		// The logo flip-book runs with its sound; the menu waits.
		Assert.NotEqual("Logo00", Get<Image>("Logo").overrideSprite.name);
		Assert.Equal("logoSound", LastSound);
		Assert.False(Menu.enabled);
		Frames(150);
		Assert.Null(GameObject.Find("LogoCanvas"));
		Assert.True(Menu.enabled);
		Assert.True(GameManager._instance.loadedSplashScreen);
		Assert.Equal("menuMusic", Music.clip.name);
		SingleManagers();
		// Translations loaded, keys seeded, sign-in tried.
		Assert.Equal("Start", Text("Start_t"));
		Assert.Equal(40, Get<Text>("Start_t").fontSize);
		Assert.Equal(0, SavedInt("Chapter:1Stage:1"));
		Assert.Equal(-1, SavedInt("Chapter:1Stage:2"));
		Assert.Equal(0, PlayerPrefs.GetInt("Score:1:2", -9));
		Assert.Equal(1, PlayGamesTestControl.SignInAttempts);
	}

	[Fact]
	public void Job02_OptionsCreditsAndLanguage () {
		StartGame();
		HUD hud = Get<HUD>("HUD");
		Click("OptionsButton");
		Assert.True(Menu.GetBool("OptionPanel") && Find("OptionsPanel").activeSelf);
		Assert.Same(hud.flagList[1], Get<Image>("Flag").overrideSprite);
		string[] cycle = { "Portuguese", "Italian", "French", "German", "Russian", "ChineseSimplified",
			"ChineseTraditional", "Japanese", "Korean", "Spanish", "English" };
		foreach (string language in cycle) {
			Click("LanguageButton");
			Assert.Equal(language, PlayerPrefs.GetString("Language"));
			Assert.Same(hud.flagList[System.Array.IndexOf(StartMenuScene.Languages, language)], Get<Image>("Flag").overrideSprite);
			if (language == "Spanish")
				Assert.Equal("Jugar Opciones Opciones Créditos Idioma 30", OptionTexts());
		}
		Assert.Equal("Start Options Options Credits Language 32", OptionTexts());
		Click("CreditsButton");
		Assert.False(Menu.GetBool("OptionPanel"));
		Assert.True(Menu.GetBool("CreditsPanel") && Find("CreditsPanel").activeSelf && !Find("OptionsPanel").activeSelf);
		Click("ExitCredits");
		Assert.True(Menu.GetBool("OptionPanel"));
		Assert.False(Find("CreditsPanel").activeSelf);
		Click("CloseOptions");
		Assert.False(Find("OptionsPanel").activeSelf);
		Assert.Equal("buttonSound", LastSound);
	}

	// A device language without translations shows English and keeps the flag; the cycle goes on
	// to Spanish from it; an empty saved language steps from the device language.
	[Fact]
	public void UnknownLanguageFallsBackToEnglishAndStepsToSpanish () {
		Host.Language = SystemLanguage.Dutch;
		StartGame();
		Assert.Equal("Dutch", PlayerPrefs.GetString("Language"));
		Click("OptionsButton");
		Assert.Equal("FlagEnglish", Get<Image>("Flag").overrideSprite.name);
		Assert.Equal("Start Options Options Credits Language 32", OptionTexts());
		Click("LanguageButton");
		Assert.Equal("Spanish", PlayerPrefs.GetString("Language"));
		Assert.Equal("Jugar Opciones Opciones Créditos Idioma 30", OptionTexts());
		PlayerPrefs.SetString("Language", "");
		Host.Language = SystemLanguage.Japanese;
		Click("LanguageButton");
		Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
		Assert.Equal("Start Options Options Credits Language 32", OptionTexts());
	}

	[Fact]
	public void Job03_SoundTogglesAndSounds () {
		StartGame();
		Click("OptionsButton");
		GameObject fxOff = Find("SoundSet").transform.Find("Inactive").gameObject;
		GameObject musicOff = Find("MusicSet").transform.Find("Inactive").gameObject;
		Assert.False(fxOff.activeSelf);
		Click("SoundSet");
		Click("MusicSet");
		Assert.True(Sounds.mute && Music.mute && fxOff.activeSelf && musicOff.activeSelf);
		// Reopened, the options show the markers from the flags.
		Click("CloseOptions");
		Click("OptionsButton");
		Assert.True(fxOff.activeSelf && musicOff.activeSelf);
		Click("SoundSet");
		Click("MusicSet");
		Assert.False(Sounds.mute || Music.mute || fxOff.activeSelf || musicOff.activeSelf);
	}

	[Fact]
	public void Job04_EscapeKeyQuitAndLinks () {
		StartGame();
		Click("FacebookButton");
		Click("TwitterButton");
		Click("RateButton");
		Assert.Equal(3, Host.OpenedUrls.Count);
		Assert.StartsWith("https://www.facebook.com/", Host.OpenedUrls[0]);
		Assert.StartsWith("https://twitter.com/", Host.OpenedUrls[1]);
		Assert.StartsWith("market://details?id=", Host.OpenedUrls[2]);
		Click("OptionsButton");
		Click("CreditsButton");
		Key(KeyCode.Escape);
		Assert.True(Find("OptionsPanel").activeSelf);
		Assert.False(Find("CreditsPanel").activeSelf);
		Key(KeyCode.Escape);
		Assert.False(Find("OptionsPanel").activeSelf);
		Assert.False(Host.QuitCalled);
		Key(KeyCode.Escape);
		Assert.True(Host.QuitCalled);
	}

	// Escape closes the topmost panel before quitting: the gift and cloud panels in the start
	// menu, the level select in the wheel; in a level it pauses and resumes.
	[Fact]
	public void EscapeClosesTheTopmostPanelFirst () {
		StartGame();
		Click("StarterGift");
		Key(KeyCode.Escape);
		Assert.Equal(1, SavedInt("Gifted"));
		Click("CloudButton");
		Assert.True(Find("cloudDataPanel").activeSelf);
		Key(KeyCode.Escape);
		Assert.False(Find("cloudDataPanel").activeSelf || Host.QuitCalled);
		Click("StartButton");
		Frames(120);
		Click("ChapterGo");
		Key(KeyCode.Escape);
		Assert.True(Find("ChapterPanel").activeSelf && !Find("LevelsPanel").activeSelf);
		ToLevel();
		Key(KeyCode.Escape);
		Assert.True(GameManager.pause && Time.timeScale == 0f && Find("PausePanel").activeSelf);
		Key(KeyCode.Escape);
		Assert.False(GameManager.pause || Time.timeScale != 1f || Find("PausePanel").activeSelf);
	}

	[Fact]
	public void Job05_SceneChangeCurtain () {
		StartGame();
		LoadingProgress curtain = Get<LoadingProgress>("CanvasLoading");
		RectTransform left = (RectTransform)curtain.transform.Find("LoadingPanelLeft");
		RectTransform right = (RectTransform)curtain.transform.Find("LoadingPanelRight");
		Click("StartButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("closeLoadSound", LastSound);
		Frames(10);
		Assert.InRange(left.anchoredPosition.x, -999f, -1f);
		Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
		Frames(40);
		Assert.Equal("MainMenuNew", SceneManager.GetActiveScene().name);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("openLoadSound", LastSound);
		Assert.True(left.gameObject.activeSelf);
		Frames(60);
		Assert.False(left.gameObject.activeSelf || right.gameObject.activeSelf);
		Assert.Equal(-1000f, left.anchoredPosition.x);
		// Back home: the same curtain, the persistent objects still single, no splash again.
		Click("HomeButton");
		Frames(120);
		Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
		Assert.Same(curtain, Get<LoadingProgress>("CanvasLoading"));
		SingleManagers();
		Assert.Null(GameObject.Find("LogoCanvas"));
		Assert.True(Menu.enabled);
	}

	[Fact]
	public void Job24_ResetGame () {
		StartGame();
		Assert.NotEmpty(Host.PlayerPrefsDump());
		Click("OptionsButton");
		Assert.True(Host.Click(Get<Button>("ResetGameButton")));
		Assert.Empty(Host.PlayerPrefsDump());
	}

	static float Turned (Transform t, float z) {
		return (t.eulerAngles.z - z + 540f) % 360f - 180f;
	}

	// Each effect, where the example placed it: start menu, wheel, then chapter 1's first stage on
	// a 4:3 screen.
	[Fact]
	public void Job25_VisualEffects () {
		Host.SetScreen(1024, 768);
		StartGame();
		// Title lights turn 30 degrees a second; the disco light roams and recolours; the
		// background fades between grey tints.
		Transform title = Find("TitleLights").transform;
		GameObject disco = Find("DiscoLight");
		GUITexture background = Get<GUITexture>("MenuBackground");
		Vector3 discoAt = disco.transform.position;
		Color discoColor = disco.GetComponent<Renderer>().material.color;
		Color tint = background.color;
		float z = title.eulerAngles.z;
		Frames(60);
		Assert.InRange(Turned(title, z), 29f, 31f);
		Assert.NotEqual(discoAt, disco.transform.position);
		Assert.NotEqual(discoColor, disco.GetComponent<Renderer>().material.color);
		Assert.NotEqual(tint, background.color);
		Assert.Equal(1f, background.color.a);
		Assert.InRange(background.color.g, 0.082f, 0.6f);

		// Wheel: lights -45 and disc +90 degrees a second; the audio meter's four tiles run red,
		// yellow, green, lit to 3/4.
		Click("StartButton");
		Frames(120);
		Transform lights = Find("RocolaLights").transform, disc = Find("RocolaDisc").transform;
		float zl = lights.eulerAngles.z, zd = disc.eulerAngles.z;
		Frames(60);
		Assert.InRange(Turned(lights, zl), -46f, -44f);
		Assert.InRange(Turned(disc, zd), 89f, 91f);
		RectTransform[] tiles = Find("AudioLine").transform.Cast<RectTransform>().Where(t => t.name != "AudioTile").ToArray();
		Assert.Equal(4, tiles.Length);
		Assert.False(Find("AudioTile").activeSelf);
		Assert.Equal(new[] { 25f, 75f, 125f, 175f }, tiles.Select(t => t.anchoredPosition.y));
		Assert.Equal(Color.red, tiles[0].GetComponent<Image>().color);
		Assert.Equal(Color.green, tiles[3].GetComponent<Image>().color);
		Assert.Equal(new[] { true, true, true, false }, tiles.Select(t => t.gameObject.activeSelf));

		// Chapter 1: at 4:3 the camera shows 0.5 more and the confetti sits at the top centre, 8 in
		// front; a pinch zooms within (size - 2, 10).
		ToLevel();
		XmlDocument level = new XmlDocument();
		level.LoadXml(ScenesManager.mySM.ChapterScenes[0].sceneList[0].text);
		float size = float.Parse(level.GetElementsByTagName("Camera")[0].Attributes["oSize"].Value) + 0.5f;
		Camera cam = Camera.main;
		Assert.Equal(size, cam.orthographicSize);
		Assert.Equal(new Vector3(0f, size, 8f), Find("FinishParticle3").transform.localPosition);
		Pinch(200f, 300f);
		Assert.Equal(size - 2f, cam.orthographicSize);
		Pinch(300f, 299f);
		Assert.Equal(size - 1.5f, cam.orthographicSize, 3);
		Pinch(300f, 200f);
		Assert.Equal(10f, cam.orthographicSize);

		// The beam runs from the lamp over the runner down to the runner, and follows it.
		LineRenderer beam = Get<LineRenderer>("LightBeam");
		Vector3 from = beam.positions[1];
		Host.Tap(new Vector2(512, 384));
		Frames(30);
		Assert.NotEqual(from, beam.positions[1]);
		Assert.Equal(Find("Player").transform.position, beam.positions[1]);
		Assert.Equal(beam.transform.position, beam.positions[0]);
		Assert.NotEqual(beam.positions[0], beam.positions[1]);
	}

	// Two fingers around the screen's centre, their gap going from `from` to `to` pixels.
	static void Pinch (float from, float to) {
		Frames(Host.Pinch(new Vector2(512, 384), from, to));
	}
}
