using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LevelTests : GameTest {
	readonly ITestOutputHelper o;
	public LevelTests (ITestOutputHelper o) { this.o = o; }

	protected void OpenStage (int chapter, int stage) {
		StartGame();
		Click("StartButton");
		Frames(200);
		GameManager._instance.currentChapter = chapter - 1;
		GameManager._instance.currentLvl = stage - 1;
		Get<LoadingProgress>("CanvasLoading").LoadScene("SceneLoader");
		int f = 0;
		while (GameObject.Find("XmlLoader") == null) { Frames(1); f++; }
		o.WriteLine("built after " + f);
	}

	static void TapAt (float x, float y) {
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		Host.Tap(new Vector2(s.x, s.y));
		Frames(2);
	}

	void Log (int i) {
		var c = Get<Character>("Player");
		o.WriteLine(i + " " + c.transform.position + " " + c.acutualState + " g" + c.gravityDirection + " d" + c.direction + " cam " + Camera.main.transform.position + " wait " + GameManager._instance.waitPhase + " deaths " + GameManager._instance.deathCount + " clear " + (GameObject.Find("StageClearObjects") != null));
	}

	[Theory]
	[InlineData(2, 1, 0)]
	[InlineData(3, 1, 0)]
	[InlineData(2, 1, 1)]
	public void Scratch (int c, int s, int enemy) {
		if (enemy == 1) {
			StartGame();
			var sl = ScenesManager.mySM.ChapterScenes[1].sceneList;
			sl[0] = new TextAsset(sl[0].text.Replace("direction=\"1\" position.x=\"20\" position.y=\"9.6\"", "direction=\"-1\" position.x=\"-4\" position.y=\"1.6\""));
		}
		OpenStage(c, s);
		Frames(100);
		Log(-1);
		TapAt(0, -5);
		Frames(5);
		Log(0);
		for (int i = 1; i < 80; i++) {
			Frames(5);
			if (Time.timeScale == 0 && Get<UnityEngine.UI.Button>("SpeedX2").enabled) { Click("SpeedX2"); o.WriteLine("x2"); }
			Log(i);
			if (GameManager._instance.deathCount > 0) break;
		}
		Log(100);
		o.WriteLine(Host.AnimatorState(Find("playerFBX").GetComponent<Animator>()));
	}
}
