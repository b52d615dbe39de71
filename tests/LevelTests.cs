using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 8-12: a level built from its XML, exported, and played (taps, hazards, pickups).
public class LevelTests : GameTest {
	// The main menu shown once (GameManager.OnLevelWasLoaded(1) loads the character models) and,
	// past chapter 1, the chapters bought; then stage S of chapter C opened as HUD.OpenScene does.
	static void OpenStage (int chapter, int stage, bool open = true) {
		ToWheel();
		if (chapter > 1)
			BuyChapters();
		LoadStage(chapter, stage, open);
	}

	// Through the loading curtain; open: until the curtain has gone too (taps count again).
	static void LoadStage (int chapter, int stage, bool open = true) {
		GameManager._instance.currentChapter = chapter - 1;
		GameManager._instance.currentLvl = stage - 1;
		Get<LoadingProgress>("CanvasLoading").LoadScene("SceneLoader");
		RunUntil(() => GameObject.Find("XmlLoader") != null && !(open && GameObject.Find("LoadingPanelLeft") != null));
	}

	static void TapToStart () {
		Click("TapToStart");
		Frames(5);
	}

	// The active object of that name at p.
	static GameObject At (string name, Vector3 p) {
		GameObject go = Host.AllObjects().Where(g => g.name == name && g.activeInHierarchy)
			.OrderBy(g => Vector3.Distance(g.transform.position, p)).FirstOrDefault();
		Assert.True(go != null && Vector3.Distance(go.transform.position, p) < 0.05f, name + " not at " + p);
		return go;
	}

	static TextAsset[] Stages (int chapter) { return ScenesManager.mySM.ChapterScenes[chapter - 1].sceneList; }
	static float F (XmlElement e, string a) { return float.Parse(e.GetAttribute(a), CultureInfo.InvariantCulture); }
	static Vector3 V (XmlElement e, string a) { return new Vector3(F(e, a + ".x"), F(e, a + ".y"), F(e, a + ".z")); }

	static void Near (Vector3 want, Vector3 got) {
		Assert.True(Vector3.Distance(want, got) < 0.01f, "want " + want + " got " + got);
	}

	// Each element of the level against the object XmlLoader made of it: place, size, turn, colour,
	// speed, path, unlock level, camera.
	static void AssertBuiltFrom (string xml) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>()) {
			if (e.Name == "LevelManager")
				Assert.Equal(e.GetAttribute("PlattaformsUnlocked"), LevelManager.GetPlatformsUnloqued.ToString());
			if (!e.HasAttribute("position.x"))
				continue;
			string name = e.Name == "Plataform" && e.HasAttribute("velocity") ? "MoviblePlataform" : e.Name == "Teleporter" ? "Teleport"
				: e.Name == "Disc" ? "Disco" : e.Name == "Camera" ? "Main Camera" : e.Name == "TutorialObject" ? e.GetAttribute("name") : e.Name;
			GameObject go = At(name, V(e, "position"));
			Near(name == "SceneLimit" ? new Vector3(F(e, "scale.x"), F(e, "scale.y"), 4) : V(e, "scale"), go.transform.localScale);
			Assert.Equal(new Quaternion(F(e, "rotation.x"), F(e, "rotation.y"), F(e, "rotation.z"), F(e, "rotation.w")), go.transform.rotation);
			if (e.HasAttribute("currentColor"))
				Assert.Equal(e.GetAttribute("currentColor"), go.GetComponent<Plataform>().GetCurrentColorString());
			if (e.HasAttribute("vel"))
				Assert.Equal(F(e, "vel"), go.GetComponentInChildren<SpikeScript>().vel);
			if (e.HasAttribute("endPosition.x") && !e.HasAttribute("velocity"))
				Near(V(e, "endPosition"), go.transform.Find("End").position);
			foreach (string end in new[] { "", "A", "B" }) {
				Transform t = end == "" ? go.transform : go.transform.Find("Position" + end);
				if (end != "" && t != null)
					Near(V(e, "position" + end), t.localPosition);
				MoveObject m = t == null ? null : t.GetComponent<MoveObject>();
				Assert.Equal(e.HasAttribute("velocity" + end), m != null);
				if (m != null) {
					Assert.Equal(F(e, "velocity" + end), m.velocity);
					Near(V(e, "endPosition" + end), m.endPosition);
					Assert.NotNull(m.pointLists);
				}
			}
			if (name == "Main Camera") {
				Assert.Equal(F(e, "oSize"), go.GetComponent<Camera>().orthographicSize);
				CameraFollow c = go.GetComponent<CameraFollow>();
				Assert.Equal(e.HasAttribute("CameraFollow.topLimit"), c != null);
				if (c != null)
					Assert.Equal(new[] { "top", "left", "bottom", "right" }.Select(a => F(e, "CameraFollow." + a + "Limit")),
						new[] { c.topLimit, c.leftLimit, c.bottomLimit, c.rightLimit });
			}
		}
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(2, 1)]
	[InlineData(3, 1)]
	[InlineData(4, 1)]
	public void Job08_BuildLevelFromXml (int chapter, int stage) {
		OpenStage(chapter, stage, false);
		AssertBuiltFrom(Stages(chapter)[stage - 1].text);
		Assert.Equal(new[] { "BackgroundLed0" + chapter + "(Clone)" },
			Host.AllObjects().Where(g => g.name.StartsWith("BackgroundLed") && g.activeInHierarchy).Select(g => g.name));
	}

	// Chapter 2 has a spike ball of speed 1.5; chapter 4 a teleporter, here with both ends moving
	// along their own paths, played on a device that writes decimals with a comma.
	[Theory]
	[InlineData(2, "en-US")]
	[InlineData(4, "de-DE")]
	public void Job09_ExportLevelToXml (int chapter, string culture) {
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		TextAsset[] stages = ((GameObject)Resources.Load("ScenesManager")).GetComponent<ScenesManager>().ChapterScenes[3].sceneList;
		stages[0] = new TextAsset(stages[0].text.Replace("velocityA=\"0.5\"", "velocityA=\"0.5\" pointList0=\"(-14.0, 3.0, 0.0)\" "
			+ "velocityB=\"0.5\" endPositionB.x=\"-10\" endPositionB.y=\"9\" endPositionB.z=\"0\" pointListB0=\"(-10.0, 8.0, 0.0)\""));
		OpenStage(chapter, 1);
		Host.DataPath = Path.Combine(Path.GetTempPath(), "level-export-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(Host.DataPath, "Scenes", "XML"));
		new GameObject("Exporter").AddComponent<SceneToXML>();
		Frames(1);
		string xml = File.ReadAllText(Path.Combine(Host.DataPath, "Scenes", "XML", "SceneLoader.xml"));
		Directory.Delete(Host.DataPath, true);
		Assert.Contains(chapter == 2 ? "vel=\"1.5\"" : "velocityA=\"0.5\"", xml);
		Stages(chapter)[0] = new TextAsset(xml);
		Click("Restart");
		AssertBuiltFrom(xml);
		if (chapter == 4) {
			Near(new Vector3(-14, 3, 0), Get<MoveObject>("PositionA").pointLists.Single());
			Near(new Vector3(-10, 8, 0), Get<MoveObject>("PositionB").pointLists.Single());
		}
	}

	// Stage 1-2: one tap makes the platform at x 6 blue and it turns the runner; 2-1: two make
	// (-2, 0) red and it jumps the gap; 3-1: three make (2, 0) yellow and it flips the runner onto
	// the ceiling (the yellow ceiling flips it back).
	[Theory]
	[InlineData(1, 2, 6f, 1, "Run -1 1")]
	[InlineData(2, 1, -2f, 2, "Jump 1 1,Fall 1 1")]
	[InlineData(3, 1, 2f, 3, "Inverted 1 -1,Run 1 -1,Inverted 1 1")]
	public void Job10_RunAndTapPlatforms (int chapter, int stage, float x, int taps, string effects) {
		OpenStage(chapter, stage);
		Character runner = Get<Character>("Player");
		Plataform target = At("Plataform", new Vector3(x, 0, 0)).GetComponent<Plataform>();
		TapToStart();
		Assert.False(GameManager._instance.waitPhase);
		Assert.Equal(Character.states.Run, runner.acutualState);
		for (int i = 1; i <= taps; i++) {
			TapAt(x, 0);
			Assert.Equal((Plataform.PlataformColor)i, target.currentColor);
		}
		if (chapter == 3)
			TapAt(-2, 0); // the flip spikes go under their block
		CameraFollow cam = Camera.main.GetComponent<CameraFollow>();
		var seen = new HashSet<string>();
		RunUntil(() => runner.acutualState == Character.states.StageClear, () => {
			seen.Add(runner.acutualState + " " + runner.direction + " " + runner.gravityDirection);
			if (cam == null)
				return;
			float cx = cam.transform.position.x, rx = runner.transform.position.x;
			Assert.InRange(cx, cam.leftLimit, cam.rightLimit);
			if (Mathf.Abs(cx - rx) < 0.01f && rx > cam.leftLimit + 1)
				seen.Add("camera follows");
		});
		Assert.Subset(seen, effects.Split(',').ToHashSet());
		Assert.Equal(cam != null, seen.Contains("camera follows"));
	}

	// A tap while the curtain is still out starts nothing; once it has gone, one does.
	[Fact]
	public void Rule_TapUnderTheCurtainStartsNothing () {
		OpenStage(1, 1, false);
		Assert.NotNull(GameObject.Find("LoadingPanelLeft"));
		TapAt(0, 0);
		RunUntil(() => GameObject.Find("LoadingPanelLeft") == null);
		Assert.NotNull(GameObject.Find("TapToStart"));
		Assert.True(GameManager._instance.waitPhase);
		TapAt(0, 0);
		Assert.Null(GameObject.Find("TapToStart"));
		Assert.False(GameManager._instance.waitPhase);
	}

	// Falling out (1-1: the first platform made blue turns the runner off the left end), the spike
	// ball (2-1, no taps), the flip spikes (3-1, no spike tap), an enemy (2-1 with its enemy put on
	// the runner's floor). Then the scene is as it started, the runner waits at its start and a
	// tap on the screen starts it again.
	[Theory]
	[InlineData(1, "fall")]
	[InlineData(2, "ball")]
	[InlineData(3, "spikes")]
	[InlineData(2, "enemy")]
	public void Job11_HazardsDeathRespawn (int chapter, string hazard) {
		ToWheel();
		if (chapter > 1)
			BuyChapters();
		if (hazard == "enemy")
			Stages(2)[0] = new TextAsset(Stages(2)[0].text.Replace("direction=\"1\" position.x=\"20\" position.y=\"9.6\"", "direction=\"-1\" position.x=\"-4\" position.y=\"1.6\""));
		LoadStage(chapter, 1);
		Character runner = Get<Character>("Player");
		Vector3 start = runner.transform.position, last = start;
		Plataform first = At("Plataform", new Vector3(chapter == 1 ? -6 : -8, 0, 0)).GetComponent<Plataform>();
		TapToStart();
		if (hazard == "fall")
			TapAt(-6, 0);
		var anims = new HashSet<string>();
		RunUntil(() => runner.acutualState == Character.states.Dead, () => {
			anims.Add(Find("playerFBX").GetComponent<Animator>().CurrentState());
			anims.Add(hazard == "enemy" ? Find("enemyFBX").GetComponent<Animator>().CurrentState() : "");
			if (runner.acutualState != Character.states.Dead)
				last = runner.transform.position;
		});
		Assert.Equal(hazard == "fall", last.y < -8);
		Assert.Equal(hazard == "ball", last.y < 0 && last.y > -2);
		Assert.Equal(hazard == "spikes", anims.Contains("Player_Spike"));
		Assert.Equal(hazard == "enemy", anims.Contains("Enemy_Grab"));
		RunUntil(() => runner.acutualState == Character.states.Wait);
		Near(start, runner.transform.position);
		Assert.True(GameManager._instance.waitPhase);
		Assert.Equal(Plataform.PlataformColor.white, first.currentColor);
		Assert.All(GameObject.FindGameObjectsWithTag("Disco"), d => Assert.True(d.GetComponent<Collider>().enabled));
		Assert.NotEqual(Get<HUD>("HUD").discUI, Get<Image>("discUi1").overrideSprite);
		TapAt(0, -6);
		Frames(5);
		Assert.Equal(Character.states.Run, runner.acutualState);
	}

	// 2-1 (taps: (-2, 0) to red): discs, the moving platform, key and door; 4-1 (the slide
	// platform dragged up its track): the moving teleporter end sends the runner up.
	[Fact]
	public void Job12_DiscsKeysDoorsTeleportersMovers () {
		OpenStage(2, 1);
		Character runner = Get<Character>("Player");
		Transform mover = Find("MoviblePlataform").transform;
		Vector3 range = new Vector3(99, -99, 0);
		int keys = 0;
		TapToStart();
		TapAt(-2, 0);
		TapAt(-2, 0);
		RunUntil(() => runner.acutualState == Character.states.StageClear, () => {
			range = new Vector3(Mathf.Min(range.x, mover.position.x), Mathf.Max(range.y, mover.position.x), 0);
			keys = Mathf.Max(keys, runner.getKeyNumber());
		});
		Near(new Vector3(9, 10, 0), range);
		Assert.Equal(3, runner.disc);
		Assert.All(new[] { 1, 2, 3 }, i => Assert.Equal(Get<HUD>("HUD").discUI, Get<Image>("discUi" + i).overrideSprite));
		Assert.Equal(new[] { 1, 0 }, new[] { keys, runner.getKeyNumber() });
		Assert.False(Find("Door").GetComponent<Collider>().enabled);

		LoadStage(4, 1);
		runner = Get<Character>("Player");
		Transform endA = Find("PositionA").transform, slide = Find("SlidePlataform").transform;
		SpriteRenderer upperDisc = At("Disco", new Vector3(-20, 9.6f, 0)).GetComponent<SpriteRenderer>();
		TapToStart();
		Frames(Host.Drag(OnScreen(slide.position.x, slide.position.y), OnScreen(-9, 2)));
		Near(new Vector3(-9, 0, 0), slide.position);
		range = new Vector3(99, -99, 0);
		float alpha = 1;
		Vector3 before = runner.transform.position;
		bool teleported = false;
		RunUntil(() => runner.acutualState == Character.states.StageClear, () => {
			range = new Vector3(Mathf.Min(range.x, endA.position.x), Mathf.Max(range.y, endA.position.x), 0);
			teleported |= before.y < 2 && Vector3.Distance(runner.transform.position, Find("PositionB").transform.position) < 0.5f;
			before = runner.transform.position;
			if (runner.disc < 3)
				alpha = upperDisc.color.a;
		});
		Near(new Vector3(-14, -13.5f, 0), range);
		Assert.True(teleported);
		Assert.InRange(alpha, 0.5f, 0.95f); // fading until taken
		Assert.Equal(3, runner.disc);
	}

	// The colours a tap cycles through, by the level's unlocked set; grey never changes.
	[Theory]
	[InlineData(1, 8f, "blue white blue")]
	[InlineData(2, -2f, "blue red white blue")]
	[InlineData(3, 2f, "blue red yellow white blue")]
	[InlineData(1, 1f, "grey grey")]
	public void Rule_TapCyclesColourWithinUnlockedSet (int chapter, float x, string cycle) {
		OpenStage(chapter, 1);
		Plataform p = At("Plataform", new Vector3(x, 0, 0)).GetComponent<Plataform>();
		TapToStart();
		foreach (string colour in cycle.Split(' ')) {
			TapAt(x, 0);
			Assert.Equal(colour, p.GetCurrentColorString());
		}
	}

	// 2-1 without its key: the closed door turns the runner back.
	[Fact]
	public void Rule_DoorWithoutKeyTurnsRunner () {
		ToWheel();
		BuyChapters();
		Stages(2)[0] = new TextAsset(Regex.Replace(Stages(2)[0].text, "<Key [^>]*>", ""));
		LoadStage(2, 1);
		Character runner = Get<Character>("Player");
		TapToStart();
		TapAt(-2, 0);
		TapAt(-2, 0);
		RunUntil(() => runner.direction == -1);
		Assert.InRange(runner.transform.position.x, 18f, 20f);
		Assert.True(Find("Door").GetComponent<Collider>().enabled);
	}
}
