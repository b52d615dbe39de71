using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Xunit.Abstractions;

public class ServicesTests : GameTest {
	readonly ITestOutputHelper o;
	public ServicesTests (ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch2 () {
		StartGame();
		Click("StartButton");
		Frames(200);
		Click("ChapterGo");
		Frames(30);
		Click("LevelButton1");
		Frames(300);
		o.WriteLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " tap " + (GameObject.Find("TapToStart") != null));
		Click("TapToStart");
		for (int i = 0; i < 20; i++) {
			Frames(30);
			var pl = GameObject.FindGameObjectWithTag("Player");
			o.WriteLine(i + " " + (pl == null ? "none" : pl.transform.position.ToString()) + " next " + (GameObject.Find("NextLevelButton") != null) + " deaths " + GameManager._instance.deathCount);
		}
	}

	[Fact]
	public void Scratch3 () {
		StartGame();
		Click("StartButton");
		Frames(200);
		Click("ChapterGo");
		Frames(30);
		Click("LevelButton1");
		Frames(300);
		for (int d = 0; d < 4; d++) {
			if (GameObject.Find("TapToStart") != null) Click("TapToStart"); else { Host.Tap(new Vector2(640, 100)); Frames(2); }
			Frames(20);
			Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(-6, 0, 0));
			Host.Tap(new Vector2(s.x, s.y));
			int f = 0;
			int before = GameManager._instance.deathCount;
			while (GameManager._instance.deathCount == before && f < 2000) { Frames(10); f += 10; }
			var pl = GameObject.FindGameObjectWithTag("Player");
			o.WriteLine(d + " frames " + f + " " + pl.transform.position + " deaths " + GameManager._instance.deathCount + " shown " + string.Join(",", UnityEngine.Advertisements.AdsTestControl.ShownPlacements) + " wait " + GameManager._instance.waitPhase);
			Frames(100);
		}
	}

	[Fact]
	public void Scratch4 () {
		StartGame();
		Click("StartButton");
		Frames(200);
		for (int c = 0; c < 4; c++) {
			Click("ChapterGo");
			Frames(30);
			Click("LevelButton1");
			Frames(300);
			Click("TapToStart");
			Frames(700);
			Click("NextLevelButton");
			Frames(300);
			o.WriteLine(c + " cleared " + GameManager._instance.countLvlsCleared + " lvl " + GameManager._instance.currentLvl + " shown " + string.Join(",", UnityEngine.Advertisements.AdsTestControl.ShownPlacements));
			Click("Pause");
			Frames(10);
			Click("MenuButton");
			Frames(300);
		}
	}

	[Fact]
	public void Scratch () {
		StartGame();
		Click("StartButton");
		Frames(200);
		o.WriteLine("InappChapters active: " + (GameObject.Find("InappChapters") != null));
		o.WriteLine("coins " + SavedInt("COINS"));
		Click("StoreButton");
		Frames(60);
		Click("BuyCoinsButton");
		Frames(60);
		Click("PurchaseSet2");
		Frames(5);
		o.WriteLine("purchases " + string.Join(",", BillingTestControl.Purchases) + " coins " + SavedInt("COINS"));
		BillingTestControl.PayNextPurchase();
		Click("PurchaseSet2");
		Frames(5);
		o.WriteLine("purchases " + string.Join(",", BillingTestControl.Purchases) + " coins " + SavedInt("COINS") + " text " + Text("CoinsText"));
		foreach (var g in Host.AllObjects().Where(g => g.name.Contains("Coin"))) o.WriteLine(g.name + " " + g.activeInHierarchy + " " + (g.GetComponent<ParticleSystem>()?.playCount));
		o.WriteLine("adReward interactable " + Get<UnityEngine.UI.Button>("adReward").interactable + " " + Text("TimmerReward_t"));
	}
}
