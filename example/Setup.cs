// The engine's start-up: the build settings (scenes StartMenu 0, MainMenuNew 1, SceneLoader 2),
// the Resources prefabs, the player settings (screen, culture, PlayerPrefs file), then scene 0.
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Setup {
	public const int ScreenWidth = 1280;
	public const int ScreenHeight = 720;

	// workFolder: where PlayerPrefs (PlayerPrefs.txt) and Application.dataPath (level exports)
	// live.
	public static void Start (string workFolder) {
		Prepare(workFolder);
		SceneManager.LoadScene(0);
	}

	// Everything Start does except loading scene 0 (tests that open another scene first). A null
	// workFolder keeps PlayerPrefs in memory only (tests).
	public static void Prepare (string workFolder = null) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;

		Host.Reset(); // also resets the billing, ads and Play Games stand-ins
		Build.ResetPrefabs();
		Characters.Reset();
		LevelPrefabs.Reset();
		MainMenuScene.Reset();
		// Project Settings > Script Execution Order: GameManager.Start loads the translations
		// that every HUD.Start uses.
		Host.SetExecutionOrder(typeof(GameManager), -100);

		Characters.SetClipLengths();
		Host.SetScreen(ScreenWidth, ScreenHeight);
		if (workFolder != null) {
			Host.PlayerPrefsFile = Path.Combine(workFolder, "PlayerPrefs.txt");
			Host.DataPath = workFolder;
		} else {
			Host.PlayerPrefsFile = null;
			Host.DataPath = Path.Combine(Path.GetTempPath(), "example-data");
		}

		Host.RegisterScene("StartMenu", 0, StartMenuScene.Build);
		Host.RegisterScene("MainMenuNew", 1, MainMenuScene.Build);
		Host.RegisterScene("SceneLoader", 2, LevelScene.Build);
		ResourcesPrefabs.Register();
	}
}
