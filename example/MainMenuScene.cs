// Scene 1, MainMenuNew: the chapter wheel ("rocola"), the level select and the store.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// Build lays out the main-menu scene through the helpers aliased as B. It makes the HUD and the
/// ManagerInapp first. BuildChapters and BuildStore then create the canvases, wire their buttons to
/// HUD methods and hand the in-app windows to ManagerInapp fields. The coin prefab is shared
/// through CoinParticlePrefab until Reset clears it.
/// </summary>
public static class MainMenuScene {
	/// <summary>
	/// Count of level buttons BuildChapters makes; its loop runs from 1 through this value
	/// inclusive, so they are named and labelled 1 to 15.
	/// </summary>
	public const int LevelButtons = 15;
	/// <summary>
	/// Number of chapter pages on the wheel scroll. The loop is inclusive, so pages Chapter1 to
	/// Chapter5 are made, each with sprites named by its index.
	/// </summary>
	public const int Chapters = 5;
	/// <summary>
	/// Cached prefab returned by CoinParticlePrefab; null means the next call builds a new one.
	/// </summary>
	static GameObject coinParticle;

	// Forget the prefabs (Setup rebuilds everything after Host.Reset).
	public static void Reset () {
		coinParticle = null;
	}

	// The coin burst of a coin pack: flies to CoinsText and destroys itself when done.
	public static GameObject CoinParticlePrefab () {
		// Built only on the first call after Reset, so the HUD and all four coin packs get the
		// same ParticleSystem object.
		if (coinParticle == null) {
			coinParticle = B.Prefab("CoinParticles");
			B.Tag(coinParticle, "CoinParticle");
			ParticleSystem ps = coinParticle.AddComponent<ParticleSystem>();
			// One burst: the coins fly for at most two seconds, then the system stops.
			ps.loop = false;
			ps.duration = 1f;
			ps.startLifetime = 2f;
			// The attractor gets the ParticleSystem added just above, so it has to be added after
			// that system.
			ParticleAttractor2 attractor = coinParticle.AddComponent<ParticleAttractor2>();
			attractor.pSys = ps;
			attractor.worldSpaceParticles = true;
		}
		return coinParticle;
	}

	public static void Build () {
		// Unity UI buttons only receive clicks when an EventSystem exists in the scene, so it is
		// made before any canvas.
		B.Obj<EventSystem>("EventSystem");

		// The HUD gets its sprites by name: chapterNName takes ChapterNName for N from 1 to 5,
		// activeN takes LevelDiscsN for N from 0 to 3, and inactive takes LevelLocked.
		HUD hud = B.Obj<HUD>("HUD");
		hud.chapter1Name = B.Sprite("Chapter1Name");
		hud.chapter2Name = B.Sprite("Chapter2Name");
		hud.chapter3Name = B.Sprite("Chapter3Name");
		hud.chapter4Name = B.Sprite("Chapter4Name");
		hud.chapter5Name = B.Sprite("Chapter5Name");
		hud.active0 = B.Sprite("LevelDiscs0");
		hud.active1 = B.Sprite("LevelDiscs1");
		hud.active2 = B.Sprite("LevelDiscs2");
		hud.active3 = B.Sprite("LevelDiscs3");
		hud.inactive = B.Sprite("LevelLocked");
		// The HUD keeps the system of the shared coin prefab, the same one every coin pack button
		// receives in BuildStore.
		hud.pSys = CoinParticlePrefab().GetComponent<ParticleSystem>();

		ManagerInapp inapp = B.Obj<ManagerInapp>("inapApi");
		// Started by the first purchase (HUD.PurchaseItemInapp enables it).
		inapp.enabled = false;
		inapp.processBuyAfterInit = string.Empty;

		// The start-menu canvas HUD.OnLevelWasLoaded(1) hides here once all chapters are bought.
		B.Canvas("CanvasStartMenu");

		// This order matters: BuildChapters sets hud.inappChapters, which BuildStore reads when it
		// fills CheckInternetConnection.buttonsStore. Swapping the calls would pass whatever hud
		// held before BuildChapters set it.
		BuildChapters(hud, inapp);
		BuildStore(hud, inapp);

		StoreManager store = B.Obj<StoreManager>("StoreManager");
		// The store manager takes its character list from Characters.StoreList and is made after
		// both canvases exist.
		store.characterAndTexturesList = Characters.StoreList();
	}

	/// <summary>
	/// Builds CanvasChaptersLvls: the wheel panel with the five chapter pages and its buttons, the
	/// wheel's connecting and block windows, and the level-select panel, which starts inactive.
	/// </summary>
	static void BuildChapters (HUD hud, ManagerInapp inapp) {
		GameObject canvas = B.Canvas("CanvasChaptersLvls");
		Transform c = canvas.transform;

		GameObject panel = B.UI("ChapterPanel", c);
		Transform p = panel.transform;
		// The wheel: the rotor turns with the scroll, the lights turn on their own.
		Image rotor = B.Image("RotationRocola", p, B.Sprite("RocolaRotor"));
		B.Image("RocolaLights", p, B.Sprite("RocolaLights")).gameObject.AddComponent<RotateLights>().rot = -45f;
		B.Image("RocolaDisc", p, B.Sprite("RocolaDisc")).gameObject.AddComponent<rotate>().speed = 90f;

		GameObject scroll = B.UI("ChapterScroll", p);
		scroll.GetComponent<RectTransform>().anchoredPosition = new Vector2(1025, -251);
		for (int i = 1; i <= Chapters; i++) {
			GameObject chapter = B.Image("Chapter" + i, scroll.transform, B.Sprite("Chapter" + i)).gameObject;
			// Chapters 4 and 5 are built enabled: activateChapterAnimation enables only 1 to 3.
			B.Animator(chapter, i >= 4, "Chapter" + i);
			GameObject elements = B.UI("ChapterElements", chapter.transform);
			// Each cover carries a UIGrayScale component, and each page has a DiscsForChapter
			// group with a disc icon and a count.
			B.Image("Cover", elements.transform, B.Sprite("Chapter" + i + "Cover")).gameObject.AddComponent<UIGrayScale>();
			GameObject discs = B.UI("DiscsForChapter", elements.transform);
			B.Image("DiscIcon", discs.transform, B.Sprite("DiscIcon"));
			// The nested conditional gives chapter 2 "30", chapter 3 "75" and chapter 4 "120";
			// chapters 1 and 5 match none of the tests and get an empty label.
			B.Text("DiscsNeeded", discs.transform, i == 2 ? "30" : i == 3 ? "75" : i == 4 ? "120" : "");
		}

		// The chapter title starts on the chapter-1 name sprite, the same sprite the HUD holds as
		// chapter1Name.
		B.Image("ChapterText", p, B.Sprite("Chapter1Name"));
		B.Button("BackRocola", p, hud.backRocola);
		B.Button("ForwardRocola", p, hud.fordwardRocola);
		// B.OnClick gives ChapterGo and StoreButton hud.PlayButtonSound beside their own action;
		// BackRocola, ForwardRocola and HomeButton get only their action.
		B.OnClick(B.Button("ChapterGo", p, hud.chapterGo), hud.PlayButtonSound);
		GameObject total = B.UI("TotalDiscsCollected", p);
		B.Image("DiscIcon", total.transform, B.Sprite("DiscIcon"));
		B.Text("TotalDiscs", total.transform, "0");
		B.Button("HomeButton", p, hud.ReturnToHome);
		B.OnClick(B.Button("StoreButton", p, hud.enterStore), hud.PlayButtonSound);

		// The "unlock all chapters" offer.
		Button unlock = B.Button("InappChapters", p, () => hud.PurchaseItemInapp("UnlockChapters"));
		// The offer's object is kept on the HUD, and BuildStore later puts this same object into
		// the buttons greyed while offline.
		hud.inappChapters = unlock.gameObject;

		// An audio meter beside the wheel.
		GameObject meter = B.UI("AudioLine", p);
		meter.GetComponent<RectTransform>().sizeDelta = new Vector2(40, 200);
		Image tile = B.Image("AudioTile", meter.transform, B.Sprite("AudioTile"));
		// The meter's CAudioLine gets the AudioTile image as its tile asset, a straight 0-to-1
		// colour curve and a line volume of 0.75.
		CAudioLine line = meter.AddComponent<CAudioLine>();
		line._tileAsset = tile.gameObject;
		line._colorCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		line._lineVolume = 0.75f;

		GameObject needDiscs = B.UI("NeedDiscsWindow", p);
		B.Button("CloseNeedDiscs", needDiscs.transform, hud.closeNeedMoreDiscsWindow);
		// The need-discs window starts inactive and has only its close button here.
		B.Inactive(needDiscs);

		// The in-app windows of the wheel (ManagerInapp).
		GameObject connectingRocola = B.UI("ConnectingWindowRocola", c);
		B.Text("Connecting_t", connectingRocola.transform, "Connecting");
		B.Inactive(connectingRocola);
		inapp.connectingWPanelRocola = connectingRocola;
		GameObject blockRocola = B.UI("BlockPanelRocola", c);
		B.Inactive(blockRocola);
		inapp.blockPanelRocola = blockRocola;

		GameObject levels = B.UI("LevelsPanel", c);
		Transform l = levels.transform;
		B.Text("TitleLevelSelect_t", l, "Select level");
		// Each level button only plays the button sound through its own action here. Its label is
		// the loop index, so LevelButton7 shows "7".
		for (int i = 1; i <= LevelButtons; i++) {
			Button b = B.Button("LevelButton" + i, l, hud.PlayButtonSound, sprite: B.Sprite("LevelButton"));
			B.Text("LevelNumber", b.transform, i.ToString());
		}
		B.OnClick(B.Button("BackToChapters", l, hud.ReturnToChapterSelect), hud.PlayButtonSound);
		// The level panel starts inactive; BackToChapters calls hud.ReturnToChapterSelect and also
		// plays the button sound.
		B.Inactive(levels);
	}

	/// <summary>
	/// Builds CanvasStore with its Animator, the store panel, the purchase pop-ups, the coin packs,
	/// the store's in-app windows and the offline check, then the hidden store images.
	/// </summary>
	static void BuildStore (HUD hud, ManagerInapp inapp) {
		GameObject canvas = B.Canvas("CanvasStore");
		Transform c = canvas.transform;
		Animator anim = B.Animator(canvas, true, "CanvasStore");

		// The store.
		GameObject store = B.UI("StorePanel", c);
		Transform s = store.transform;
		GameObject charPanel = B.UI("CharacterPanel", s);
		Transform cp = charPanel.transform;
		// changeCharacter gets -1 from BackChar and +1 from ForwardChar.
		B.Button("BackChar", cp, () => hud.changeCharacter(-1));
		B.Button("ForwardChar", cp, () => hud.changeCharacter(1));
		B.Image("NoSelected", cp, B.Sprite("NoSelected"));
		B.Image("SpriteChar", cp, B.Sprite("SpriteChar"));
		B.Text("NameChar", cp);

		// LoadStore is passed 0 for Player, 1 for Goal and 2 for Rival.
		B.Button("PlayerSelect", s, () => hud.LoadStore(0), label: "Player", labelName: "Player_t");
		B.Button("GoalSelect", s, () => hud.LoadStore(1), label: "Goal", labelName: "Goal_t");
		B.Button("RivalSelect", s, () => hud.LoadStore(2), label: "Rival", labelName: "Rival_t");
		B.Image("PlayerAvatar", s);
		B.Image("GoalAvatar", s);
		B.Image("EnemyAvatar", s);

		Button select = B.Button("SelectionCharButton", s, hud.selectCharacter, label: "Select", labelName: "Selection_t");
		B.Image("CheckCharIcon", select.transform, B.Sprite("CheckIcon"));
		B.Image("CoinIconChar", select.transform, B.Sprite("CoinIcon"));

		GameObject skins = B.UI("SkinsPanel", s);
		GameObject scroll = B.UI("ScrollSkins", skins.transform);
		for (int i = 1; i <= Characters.MaxSkins; i++) {
			Button skin = B.Button("Skin" + i, scroll.transform);
			// skinObject is declared inside the loop body, so each lambda captures its own button
			// object: Skin2's click passes the Skin2 object, not the last skin made.
			GameObject skinObject = skin.gameObject;
			B.OnClick(skin, () => hud.changeSkin(skinObject));
			B.Image("CoinsSkinIcons", skin.transform, B.Sprite("CoinIcon"));
			B.Image("CheckSkinIcon", skin.transform, B.Sprite("CheckIcon"));
			B.Text("SkinName", skin.transform);
			B.Text("Price", skin.transform);
		}
		B.Image("BlockedSkins", skins.transform, B.Sprite("BlockedSkins"), false);

		// The coins label starts at "0" and carries the CoinsText tag.
		B.Tag(B.Text("CoinsText", s, "0").gameObject, "CoinsText");
		B.OnClick(B.Button("BuyCoinsButton", s, hud.openPurchaseCoinsPanel), hud.PlayButtonSound);
		B.OnClick(B.Button("ExitStore", s, hud.exitStore), hud.PlayButtonSound);
		B.Inactive(store);

		// The purchase pop-ups.
		GameObject popUp = B.UI("PopUpStorePanel", c);
		Transform pu = popUp.transform;
		GameObject windowPurchase = B.UI("WindowPurchase", pu);
		B.Text("SkinName", windowPurchase.transform);
		B.Text("Price", windowPurchase.transform);
		B.Button("ConfirmPurchase", windowPurchase.transform, hud.confirmWindowPurchase);
		B.Button("ClosePurchase", windowPurchase.transform, hud.closeWindowPurchase);
		B.Inactive(windowPurchase);
		GameObject windowCoins = B.UI("WindowGetCoins", pu);
		B.Text("TextError_t", windowCoins.transform, "Not enough coins");
		B.Text("TextGetMoreCoins_t", windowCoins.transform, "Get more coins");
		B.Button("GetCoinsButton", windowCoins.transform, hud.openPurchaseCoinsPanel);
		B.Button("CloseGetCoins", windowCoins.transform, hud.closeWindowGetCoins);
		B.Inactive(windowCoins);
		GameObject windowChar = B.UI("WindowPurchaseChar", pu);
		B.Text("CharName", windowChar.transform);
		B.Text("Price", windowChar.transform);
		B.Button("ConfirmPurchaseChar", windowChar.transform, hud.confirmPurchaseChar);
		B.Button("ClosePurchaseChar", windowChar.transform, hud.closeWindowPurchaseChar);
		B.Inactive(windowChar);
		B.Inactive(popUp);

		// The coin packs, slid in by the Animator bool BuyCoinsClicked.
		GameObject coins = B.UI("PurchaseCoinsPanel", c);
		GameObject inner = B.UI("InnerCoinsPanel", coins.transform);
		Button adReward = B.Button("adReward", inner.transform, hud.adStoreReward);
		Text timmer = B.Text("TimmerReward_t", adReward.transform);
		adReward.gameObject.AddComponent<adTimmer>().timmerReward = timmer;
		hud.timmerReward = timmer;
		hud.adReward = adReward.gameObject;
		// Pack i (from 0) becomes PurchaseSet(i+1) with product id coinsSet(i+1). For example, i =
		// 2 gives PurchaseSet3, the text "500 coins" on Buy500_t and the id "coinsSet3".
		string[] packs = { "100", "250", "500", "1000" };
		GameObject[] packButtons = new GameObject[packs.Length];
		for (int i = 0; i < packs.Length; i++) {
			// id is declared inside the loop, so each lambda sends its own product id rather than
			// the value left after the loop.
			string id = "coinsSet" + (i + 1);
			Button pack = B.Button("PurchaseSet" + (i + 1), inner.transform, () => hud.PurchaseItemInapp(id));
			B.Text("Buy" + packs[i] + "_t", pack.transform, packs[i] + " coins");
			ButtonParticle particle = pack.gameObject.AddComponent<ButtonParticle>();
			particle.pSys = CoinParticlePrefab().GetComponent<ParticleSystem>();
			// A click both sends the purchase and runs the button's createParticles on the shared
			// coin system.
			B.OnClick(pack, particle.createParticles);
			packButtons[i] = pack.gameObject;
		}
		// hud.purchaseButtons keeps the packs in the order of packs, 100 coins first.
		hud.purchaseButtons = packButtons;
		B.OnClick(B.Button("CloseCoinsPanel", inner.transform, hud.closeCoinsPanel), hud.PlayButtonSound);
		B.Inactive(coins);

		// The in-app windows of the store (ManagerInapp).
		GameObject connecting = B.UI("ConnectingWindow", c);
		B.Text("Connecting_t", connecting.transform, "Connecting");
		B.Inactive(connecting);
		inapp.connectingWindow = connecting;
		GameObject block = B.UI("BlockInProgress", c);
		B.Inactive(block);
		inapp.blockInProgress = block;
		GameObject failed = B.UI("inappApiFailed", c);
		B.Text("InappError_t", failed.transform, "Store not available");
		B.Button("InappFailedButton", failed.transform, hud.errorinappApiButton);
		B.Inactive(failed);
		inapp.errorWindow = failed;

		// Store and ad buttons greyed while offline.
		CheckInternetConnection net = canvas.AddComponent<CheckInternetConnection>();
		// The array reads packButtons by fixed indices 0 to 3, so it matches packs only while
		// packs has four entries. The last entry is the chapter offer made in BuildChapters.
		net.buttonsStore = new GameObject[] { packButtons[0], packButtons[1], packButtons[2], packButtons[3], hud.inappChapters };
		net.adReward = adReward.gameObject;

		AnimatorClips.On(anim).Shows("BuyCoinsClicked", coins);

		// The store's character sprites sit on an inactive AvatarsAndImagesStore object under
		// StoreElements.
		GameObject elements = B.Obj("StoreElements");
		AvatarAndImagesScript images = B.Obj<AvatarAndImagesScript>("AvatarsAndImagesStore", elements.transform);
		images.characterSprites = Characters.StoreSprites();
		B.Inactive(images.gameObject);
	}
}
