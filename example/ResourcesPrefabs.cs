// The prefabs under Resources that Instantiator loads by name: SoundManager, ScenesManager (with
// the level files of every chapter) and CanvasLoading.
// translate and the level files are text assets read from the Resources folder (src/Resources).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class ResourcesPrefabs {
	public static void Register () {
		Host.RegisterResource("SoundManager", SoundManagerPrefab());
		Host.RegisterResource("ScenesManager", ScenesManagerPrefab());
		Host.RegisterResource("CanvasLoading", CanvasLoadingPrefab());
	}

	public static GameObject SoundManagerPrefab () {
		GameObject root = B.Prefab("SoundManager");
		B.Tag(root, "SoundManager");
		B.Obj("GameSounds", root.transform).AddComponent<AudioSource>();
		AudioSource music = B.Obj("BackgroundMusic", root.transform).AddComponent<AudioSource>();
		music.loop = true;
		SoundManager sm = root.AddComponent<SoundManager>();
		// Every sound slot gets a blank clip named after the sound it stands for.
		foreach (FieldInfo f in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sm, B.Clip(f.Name));
		}
		return root;
	}

	public static GameObject ScenesManagerPrefab () {
		GameObject root = B.Prefab("ScenesManager");
		ScenesManager sm = root.AddComponent<ScenesManager>();
		sm.ChapterScenes = Chapters().ToArray();
		return root;
	}

	// Levels/ChapterC/StageS for C, S = 1, 2, ... while the files exist; at least the four
	// chapters the wheel can open (an empty chapter has no stages).
	public static List<ScenesManager.ScenesListForChapter> Chapters () {
		List<ScenesManager.ScenesListForChapter> chapters = new List<ScenesManager.ScenesListForChapter>();
		for (int c = 1; ; c++) {
			List<TextAsset> stages = new List<TextAsset>();
			for (int s = 1; ; s++) {
				TextAsset level = Resources.Load("Levels/Chapter" + c + "/Stage" + s) as TextAsset;
				if (level == null)
					break;
				stages.Add(level);
			}
			if (stages.Count == 0 && c > 4)
				break;
			ScenesManager.ScenesListForChapter chapter = new ScenesManager.ScenesListForChapter();
			chapter.sceneList = stages.ToArray();
			chapters.Add(chapter);
		}
		return chapters;
	}

	// The scene-change curtain: two panels that slide shut and open, a spinner and a label.
	public static GameObject CanvasLoadingPrefab () {
		GameObject root = B.UIPrefab("CanvasLoading");
		root.AddComponent<Canvas>();
		root.AddComponent<GraphicRaycaster>();

		GameObject left = B.Image("LoadingPanelLeft", root.transform, B.Sprite("LoadingPanelLeft")).gameObject;
		left.GetComponent<RectTransform>().anchoredPosition = new Vector2(-1000, 0);
		B.Inactive(left);

		GameObject right = B.Image("LoadingPanelRight", root.transform, B.Sprite("LoadingPanelRight")).gameObject;
		right.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000, 0);
		B.Image("LoadingProgress", right.transform, B.Sprite("LoadingSpinner"));
		B.Text("Loading_t", right.transform, "Loading");
		B.Inactive(right);

		root.AddComponent<LoadingProgress>();
		// The curtain is drawn over the scene: while a panel is out, it takes every tap.
		Host.CoverScreen(left.name);
		Host.CoverScreen(right.name);
		return root;
	}
}
