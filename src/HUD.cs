/*
 * Drives the menus and in-level HUD from one MonoBehaviour whose public methods are wired to UI
 * buttons, while Start and Update branch on the active scene. In the chapter scene it sums the
 * saved per-stage values into a disc total that unlocks chapters. It turns a horizontally scrolled
 * strip of chapters into a wheel that snaps to the nearest chapter and turns a rotor in step.
 * Choosing a chapter fills the level buttons from the saved ranks and hands chapter and level to
 * GameManager before SceneLoader is loaded. The store keeps a previewed character and a pending
 * skin purchase apart from the committed selection in GameManager, and moves CharacterPanel into a
 * popup while a purchase is confirmed. In levels it pauses, resumes and toggles double speed
 * through Time.timeScale, keeping the speed to restore in _prevTimeScale.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Heads Up Display
public class HUD : MonoBehaviour {

	/// <summary>
	/// Character index shown in the store, which can differ from the one committed in GameManager
	/// until selectCharacter runs; LoadStore sets it to the committed one.
	/// </summary>
	private int _preSelectedChar = -1;
	/// <summary>
	/// Last anchored x of the chapter strip; 2000 means no position has been recorded yet, so
	/// ChapterMenuUpdate does not rotate the rotor on its first frame.
	/// </summary>
	private float prevPosition = 2000.0f;
	/// <summary>
	/// Start point of the snap animation in chapterActive; it is overwritten with the strip's
	/// current x before any snap starts.
	/// </summary>
	private Vector2 actPos = new Vector2(3000f, 3000f);
	/// <summary>
	/// While true no snap animation runs; releasing the mouse or pressing a wheel button clears it,
	/// and a finished snap sets it again.
	/// </summary>
	private bool _stopScroll = true;
	/// <summary>
	/// Number of LevelButton objects LoadChapter visits, named LevelButton1 to LevelButton15.
	/// </summary>
	private int MaxCantLvlsPerChapter = 15;

	/// <summary>
	/// Index 0 is shown while double speed is on, index 1 at normal speed.
	/// </summary>
	public Sprite[] fastForwardStatus;
	/// <summary>
	/// Flag sprites indexed in the order setLanguage cycles through languages, Spanish at 0 to
	/// Korean at 10.
	/// </summary>
	public Sprite[] flagList;
	/// <summary>
	/// Price and 1-based skin number of the skin awaiting confirmation; both are -1 when no
	/// purchase window is pending.
	/// </summary>
	private int prePurchaseSkinPrice = -1;
	private int prePurchaseSkin = -1;
	/// <summary>
	/// Zero-based chapter index set by LoadChapter and copied to GameManager.currentChapter when a
	/// level opens.
	/// </summary>
	[HideInInspector]
	public int chapterSelected= 0;
	/// <summary>
	/// Empty disc slot sprite that resetUIDisc puts back; discUI marks a collected disc.
	/// </summary>
	[HideInInspector]
	public Sprite NoDiscUI;
	public Sprite discUI;
	/// <summary>
	/// Sprite for level buttons whose saved rank is outside 0 to 3; those buttons get no click
	/// listener.
	/// </summary>
	public Sprite inactive;

	/// <summary>
	/// Time scale to restore on resume: 1 normally, 2 while double speed is on.
	/// </summary>
	private float _prevTimeScale = 1f;

	/// <summary>
	/// Level button sprites for saved ranks 0 to 3.
	/// </summary>
	public Sprite active0;
	public Sprite active1;
	public Sprite active2;
	public Sprite active3;
	/// <summary>
	/// Total discs over all stages, summed in Start; compared with 30, 75 and 120 to unlock
	/// chapters 2, 3 and 4.
	/// </summary>
	private int cantDiscs = 0;

	/// <summary>
	/// Title images shown in ChapterText for chapters 1 to 5.
	/// </summary>
	public Sprite chapter1Name;
	public Sprite chapter2Name;
	public Sprite chapter3Name;
	public Sprite chapter4Name;
	public Sprite chapter5Name;

	private GameObject chapter1;
	private GameObject chapter2;
	private GameObject chapter3;
	private GameObject chapter4;
	private GameObject chapter5;
	/// <summary>
	/// Horizontally scrolled strip of chapters; its anchored x picks the focused chapter, with
	/// centers 250 apart from 1025 for chapter 1 down to 25 for chapter 5.
	/// </summary>
	private GameObject chapterScroll;
	/// <summary>
	/// Chapter focused on the wheel, 1 to 5; it stays 0 until the first ChapterMenuUpdate or a
	/// placement in Start.
	/// </summary>
	private int _chapterActive = 0;
	/// <summary>
	/// Distance the strip moved in the last snap frame; zero ends the snap.
	/// </summary>
	private float deltaScrollPos = 0.0f;
	/// <summary>
	/// Rotor image turned 1 degree for each 5 units the strip scrolls.
	/// </summary>
	private GameObject rocolaRotor;
	private GameObject _refChapterPanel;
	/// <summary>
	/// Lerp parameter of the current snap, growing by 5 per second, so a snap takes about 0.2
	/// seconds.
	/// </summary>
	private float timeLapsed = 0.0f;
	/// <summary>
	/// True while a wheel button drives the snap; ChapterMenuUpdate then uses _chapterActive
	/// instead of deriving the chapter from the strip position.
	/// </summary>
	private bool _buttonRocolaActtive = false;
	public GameObject _stageClearObjects;
	/// <summary>
	/// Store tab: 0 player, 1 goal, 2 rival.
	/// </summary>
	private int _modeStore = 0;
	/// <summary>
	/// Set by enterStore; ChapterMenuUpdate clears it on every frame the chapter panel is active,
	/// so it stays true only while the store replaces that panel.
	/// </summary>
	private bool InStore = false;

	private Animator animStartMenu;
	/// <summary>
	/// activateChapterAnimation hides this when the focused chapter is unlocked by discs and
	/// chapters were not bought in-app.
	/// </summary>
	public GameObject inappChapters;

	/// <summary>
	/// Template for coin particles; particleCoins changes its counts and spawns copies of it.
	/// </summary>
	public ParticleSystem pSys;
	/// <summary>
	/// Spawn positions for the particles of the 100, 250, 500 and 1000 coin packs, in that order;
	/// adReward is the position used for 50 coins.
	/// </summary>
	public GameObject[] purchaseButtons;
	public GameObject adReward;
	public Text timmerReward;


	void Start()
	{
		// Build index 0 is the start menu, whose panels are driven by this animator.
		if (SceneManager.GetActiveScene ().buildIndex == 0) {
			animStartMenu = GameObject.Find ("CanvasStartMenu").GetComponent<Animator> ();
		}

		// Build index 1 is the chapter and level menu.
		if (SceneManager.GetActiveScene().buildIndex == 1) {
			timmerReward.text = String.Empty;
			_refChapterPanel = GameObject.Find ("ChapterPanel");
			chapterScroll = GameObject.Find ("ChapterScroll");
			rocolaRotor = GameObject.Find ("RotationRocola");

			chapter1 = GameObject.Find ("Chapter1");
			chapter2 = GameObject.Find ("Chapter2");
			chapter3 = GameObject.Find ("Chapter3");
			chapter4 = GameObject.Find ("Chapter4");
			chapter5 = GameObject.Find ("Chapter5");

			// Sums the saved value of each stage, which UpdateLevelButton also reads as its rank 0
			// to 3; negative values are skipped. Keys look like Chapter:2Stage:5, with both
			// numbers 1-based.
			for (int i = 1; i <= ScenesManager.mySM.ChapterScenes.Length; i++) {
				for (int j = 1; j <= ScenesManager.mySM.ChapterScenes [i - 1].sceneList.Length; j++) {
					if (SaveProgressManager._instance.LoadInt ("Chapter:" + i + "Stage:" + j) > -1) {
						cantDiscs = cantDiscs + SaveProgressManager._instance.LoadInt ("Chapter:" + i + "Stage:" + j);
					}
				}
			}

			GameObject.Find ("TotalDiscsCollected").GetComponentInChildren<Text> ().text = cantDiscs.ToString ();

			// The chapter 5 cover is always shown in color; only chapters 2 to 4 depend on the
			// disc total.
			chapter5.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);

			// Each threshold unlocks one more chapter. For example, 80 discs passes 75, so
			// chapters 2 and 3 lose their requirement badge and grayscale while chapter 4 keeps
			// both.
			if (cantDiscs >= 120) {
				chapter4.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter4.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
				chapter3.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter3.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
				chapter2.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter2.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
			} else if (cantDiscs >= 75) {
				chapter4.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter4.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
				chapter3.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter3.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
				chapter2.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter2.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
			} else if (cantDiscs >= 30) {
				chapter4.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter4.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
				chapter3.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter3.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
				chapter2.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter2.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
			} else {
				chapter4.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter4.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
				chapter3.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter3.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
				chapter2.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (true);
				chapter2.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (true);
			}

			// Chapters bought in-app override the disc thresholds and unlock chapters 2 to 4.
			if (GameManager._instance.inapChapters) {
				chapter4.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter4.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
				chapter3.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter3.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
				chapter2.transform.Find ("ChapterElements").Find ("DiscsForChapter").gameObject.SetActive (false);
				chapter2.transform.Find ("ChapterElements").Find ("Cover").GetComponent<UIGrayScale> ().SetGrayScale (false);
			}

			// Set by nextLevel after the last level of a chapter. The strip is placed on that
			// chapter and then stepped forward once with fordwardRocola, so the wheel animates to
			// the next chapter.
			if (GameManager._instance.StartRocolaChapter != 0) {
				// Each step moves 250 units left of chapter 1's center at 1025. For
				// StartRocolaChapter 2 the strip starts at 775 with _chapterActive 2, and
				// fordwardRocola then targets chapter 3.
				int pos = 1025;
				_chapterActive = 1;
				for (int i = 0; i < GameManager._instance.StartRocolaChapter - 1; i++) {
					pos -= 250;
					_chapterActive += 1;
				}
				// Value 4 adds one more step, placing the strip at 25 on chapter 5; fordwardRocola
				// then does nothing because _chapterActive is already 5.
				if (GameManager._instance.StartRocolaChapter == 4) {
					pos -= 250;
					_chapterActive += 1;
				}
				chapterScroll.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (pos, -251);
				// Recording the new position keeps ChapterMenuUpdate from rotating the rotor a
				// second time for this jump.
				prevPosition = pos;
				// Cleared so the placement happens only once per request.
				GameManager._instance.StartRocolaChapter = 0;
				// Turns the rotor to match the jump at 50 degrees per 250 units, so pos 775 gives
				// 50 degrees; the integer arithmetic is exact because pos moves in steps of 250.
				float rot = (1025 - pos) * 50 / 250;
				rocolaRotor.GetComponent<RectTransform> ().Rotate (new Vector3 (0, 0, rot));
				fordwardRocola ();
			}

		}
		//Refreshing lenguage for the current view.
		Text[] allTexts = FindObjectsOfType<Text> ();
		// Runs in every scene and passes each active Text through GameManager.Translate.
		for (int i=0; i<allTexts.Length;i++) {
			allTexts [i] = GameManager._instance.Translate (allTexts [i], 0, false);
		}

	}
		
	/// <summary>
	/// Read by closeWindowPurchase through the object named HUD; the values mean the same as
	/// _modeStore.
	/// </summary>
	public int getModeStore()
	{
		return _modeStore;
	}

	void Update()
	{

		// Allows the game to exit when "Escape" key on the phone is pressed.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes the topmost start menu panel, found by name, and quits only when none
			// is open.
			if (SceneManager.GetActiveScene().name == "StartMenu") {
				if (GameObject.Find ("OptionsPanel") != null) {
					closeOptionsMenu ();
				} else if (GameObject.Find ("CreditsPanel") != null) {
					exitCredits ();
				} else if (GameObject.Find ("cloudDataPanel") != null) {
					closeCloudPanel ();
				} else if (GameObject.Find ("CreditsPanel") != null) {
					exitCredits ();
				} else if (GameObject.Find ("GiftPanel") != null) {
					// An open gift panel is claimed rather than just closed.
					claimGift ();
				} else {
					Application.Quit ();
				}
			} else if (SceneManager.GetActiveScene ().name == "SceneLoader") {
				// In a level, Escape toggles pause only while the Pause button is interactable.
				if (GameObject.Find ("Pause").GetComponent<Button> ().interactable == true) {
					if (GameManager.pause == true) {
						
						resumePause ();
					} else {
						pause ();
					}
				}
			} else if (SceneManager.GetActiveScene ().name == "MainMenuNew") {
				
				// Popups are checked in this order, so the innermost open one closes first; with
				// nothing open, Escape returns to the start menu.
				if (GameObject.Find ("LevelsPanel") != null) {
					ReturnToChapterSelect ();
				} else if (GameObject.Find ("WindowPurchase") != null) {
					closeWindowPurchase ();
				} else if (GameObject.Find ("WindowGetCoins") != null) {
					closeWindowGetCoins ();
				} else if (GameObject.Find ("WindowPurchaseChar") != null) {
					closeWindowPurchaseChar ();
				} else if (GameObject.Find ("PopUpStorePanel") != null) {
					closeWindowPurchase ();
				} else if (GameObject.Find ("PurchaseCoinsPanel") != null) {
					closeCoinsPanel ();
				}
				else if (GameObject.Find ("StorePanel") != null) {
					ReturnToChapterSelect ();
				} else {
					ReturnToHome (); 
				}
			}
		}


		//------------------------
		if (SceneManager.GetActiveScene ().buildIndex == 1) {
			
			// While the chapter panel is visible, the wheel is updated every frame.
			if (_refChapterPanel.activeInHierarchy) {
				ChapterMenuUpdate ();
			}

			// The tab button for the current _modeStore is made non-interactable to mark it, and
			// the other two stay clickable.
			if (InStore) {
				updateCoinsText ();
				if (_modeStore == 0) {
					GameObject.Find ("PlayerSelect").GetComponent<Button>().interactable=false;
					GameObject.Find ("GoalSelect").GetComponent<Button>().interactable=true;
					GameObject.Find ("RivalSelect").GetComponent<Button>().interactable=true;
				} else if (_modeStore == 1) {
					GameObject.Find ("PlayerSelect").GetComponent<Button>().interactable=true;
					GameObject.Find ("GoalSelect").GetComponent<Button>().interactable=false;
					GameObject.Find ("RivalSelect").GetComponent<Button>().interactable=true;
				} else if (_modeStore == 2) {
					GameObject.Find ("PlayerSelect").GetComponent<Button>().interactable=true;
					GameObject.Find ("GoalSelect").GetComponent<Button>().interactable=true;
					GameObject.Find ("RivalSelect").GetComponent<Button>().interactable=false;
				}
			}
		}
	}

	/// <summary>
	/// Called each frame while the chapter panel is visible. It turns the rotor by how far the
	/// strip moved since the last frame and picks the chapter to focus; chapterActive then snaps
	/// and animates.
	/// </summary>
	private void ChapterMenuUpdate(){
		
		float rot = 0.0f;
		// A visible chapter panel means the store is closed, so the store refresh in Update stops.
		InStore = false;
		float actPosX = chapterScroll.GetComponent<RectTransform>().anchoredPosition.x;

		if (prevPosition == 2000) {
			prevPosition = actPosX;
		} else {
			// One degree per 5 units: a move from 775 to 700 turns the rotor 15 degrees.
			rot = (prevPosition - actPosX) * 50 / 250;
		}

		rocolaRotor.GetComponent<RectTransform> ().Rotate (new Vector3 (0, 0, rot));

		if (_buttonRocolaActtive == false) {
			// Bands are 250 wide, with edges halfway between chapter centers; for example, x 700
			// lies in (650, 900] and focuses chapter 2.
			if (actPosX > 900) {
				chapterActive (1);
			} else if (actPosX <= 900 && actPosX > 650) {
				chapterActive (2);
			} else if (actPosX <= 650 && actPosX > 400) {
				chapterActive (3);
			} else if (actPosX <= 400 && actPosX > 150) {
				chapterActive (4);
			} else if (actPosX <= 150) {
				chapterActive (5);
			}
		
		} else {
			// During a button snap the chosen target is kept, so the moving strip does not switch
			// chapters as it crosses band edges.
			chapterActive (_chapterActive);
		}
		prevPosition = actPosX;
	}

	/// <summary>
	/// Focuses chapter i on every frame. It updates animations, music and the title, and once a
	/// snap has started it moves the strip toward that chapter's center.
	/// </summary>
	private void chapterActive(int i)
	{
		_chapterActive = i;
		activateChapterAnimation (i);
		// Chapter 5 gets no chapter music call here.
		if (i != 5) {
			SoundManager.mySM.playChapterMusic (i);
		}

		Vector2 moveTo = new Vector2 (0,0);

		if (_buttonRocolaActtive == false) {
			// Releasing a drag starts a snap from where the strip was left.
			if (Input.GetMouseButtonUp(0))
			{		
				_stopScroll = false;
				actPos = new Vector2 (chapterScroll.GetComponent<RectTransform> ().anchoredPosition.x, -251);
			}
		}

		// Targets are the chapter centers 1025 to 25, 250 apart. Case 6 targets -225 without a
		// title, and any other value leaves the target at (0, 0).
		switch (i) {
		case 1:
			{
				moveTo = new Vector2 (1025 ,-251);
				GameObject.Find ("ChapterText").GetComponent<Image> ().overrideSprite = chapter1Name;
				break;
			}
		case 2:
			{
				moveTo = new Vector2(775 ,-251);
				GameObject.Find ("ChapterText").GetComponent<Image> ().overrideSprite = chapter2Name;
				break;		
			}
		case 3:
			{
				moveTo = new Vector2(525 ,-251);
				GameObject.Find ("ChapterText").GetComponent<Image> ().overrideSprite = chapter3Name;
				break;
			}
		case 4:
			{
				moveTo = new Vector2(275 ,-251);
				GameObject.Find ("ChapterText").GetComponent<Image> ().overrideSprite = chapter4Name;
				break;
			}
		case 5:
			{
				moveTo = new Vector2(25 ,-251);
				GameObject.Find ("ChapterText").GetComponent<Image> ().overrideSprite = chapter5Name;
				break;
			}
			case 6:
			{
				moveTo = new Vector2(-225,-251);
				break;
			}
		}

		if (_stopScroll == false) {			
			// Vector2.Lerp clamps its parameter, so after about 0.2 seconds the strip rests on the
			// target.
			timeLapsed+= Time.deltaTime * 5f;
			var initPos = chapterScroll.GetComponent<RectTransform>().anchoredPosition;
			chapterScroll.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (actPos, moveTo, timeLapsed);
			var finalPos = chapterScroll.GetComponent<RectTransform>().anchoredPosition;
			deltaScrollPos = Vector2.Distance (initPos, finalPos);
			// A frame with no movement ends the snap, resets the parameter for the next one and
			// hands the chapter choice back to the strip position.
			if (deltaScrollPos == 0f) {
				_stopScroll = true;
				timeLapsed = 0.0f;
				_buttonRocolaActtive = false;
			}

		}


	}

	/// <summary>
	/// Sets the Selected animator flag on the focused chapter and clears it on the others.
	/// chapterActive stores the chapter in _chapterActive before calling this, so each threshold
	/// depends only on the chapter number.
	/// </summary>
	private void activateChapterAnimation(int chap)
	{
		Animator Am_chapter1 = chapter1.GetComponentInChildren<Animator> ();
		Animator Am_chapter2 = chapter2.GetComponentInChildren<Animator> ();
		Animator Am_chapter3 = chapter3.GetComponentInChildren<Animator> ();
		Animator Am_chapter4 = chapter4.GetComponentInChildren<Animator> ();
		Animator Am_chapter5 = chapter5.GetComponentInChildren<Animator> ();

		// For chapter 1 the threshold is (1 - 1) * 30 = 0, so any disc total meets it.
		if (chap == 1 && (cantDiscs >= (_chapterActive - 1) * 30 || GameManager._instance.inapChapters))
		{
			if (GameManager._instance.inapChapters == false) {
				inappChapters.SetActive(false);
			}
			Am_chapter1.enabled = true;
			Am_chapter1.SetBool ("Selected", true);
				
		}else
		Am_chapter1.SetBool("Selected", false);
			
		if (chap == 2)
		{
			// For chapter 2: (2 - 1) * 30 = 30 discs. Unless chapters were bought, the in-app
			// offer is hidden once a chapter is unlocked.
			if (cantDiscs >= (_chapterActive - 1) * 30 || GameManager._instance.inapChapters) {
				if (GameManager._instance.inapChapters == false) {
					inappChapters.SetActive(false);
				}
				Am_chapter2.enabled = true;
				Am_chapter2.SetBool("Selected", true);
		
			} else if (GameManager._instance.inapChapters == false && chap == 2) {
				
				Am_chapter2.SetBool("Selected", false);

			}
			
		}else
		Am_chapter2.SetBool("Selected", false);

		if (chap == 3)
		{
			// For chapter 3: (3 - 1) * 30 + 15 = 75 discs, matching the cover threshold in Start.
			if (cantDiscs >= (_chapterActive - 1) * 30 + 15 || GameManager._instance.inapChapters) {
				if (GameManager._instance.inapChapters == false) {
					inappChapters.SetActive(false);
				}
				Am_chapter3.enabled = true;
				Am_chapter3.SetBool("Selected", true);
			

			} else if (GameManager._instance.inapChapters == false && chap == 3) {
					Am_chapter3.SetBool ("Selected", false);

			}
			

		}else
		Am_chapter3.SetBool("Selected", false);
			
		if (chap == 4)
		{
			// For chapter 4: (4 - 1) * 30 + 30 = 120 discs.
			if (cantDiscs >= (_chapterActive - 1) * 30 + 30 || GameManager._instance.inapChapters) {
				if (GameManager._instance.inapChapters == false) {
					inappChapters.SetActive(false);
				}

				Am_chapter4.SetBool("Selected", true);
			

			} else if (GameManager._instance.inapChapters == false && chap == 4) {
				
					Am_chapter4.SetBool ("Selected", false);

			}
		
		}else
		Am_chapter4.SetBool("Selected", false);

		if (chap == 5)
		{
			// Chapter 5 is selected without any disc check.
			Am_chapter5.SetBool("Selected", true);
		
		}else
		Am_chapter5.SetBool("Selected", false);
	}


	//Exits the game when called along with buttons
	public void QuitGame()
	{
		Application.Quit();
	}

	//Returns to the lvl select menu and resets the selections
	public void ReturnToChapterSelect()
	{
		// Clears InStore and destroys objects tagged CoinParticle before hiding the store and
		// level panels and showing the chapter panel.
		InStore = false;
		GameObject[] coins=GameObject.FindGameObjectsWithTag("CoinParticle");
		for (int i = 0; i <coins.Length;i++){
			Destroy (coins[i]);
		}
			
		GameObject.Find("CanvasStore").transform.FindChild("StorePanel").gameObject.SetActive(false);
		GameObject.Find ("CanvasChaptersLvls").transform.FindChild ("LevelsPanel").gameObject.SetActive (false);
		GameObject.Find ("CanvasChaptersLvls").transform.FindChild ("ChapterPanel").gameObject.SetActive (true);


	}

	public void chapterGo()
	{
		// Chapter 5 is excluded here, and a locked chapter leaves the panels as they are.
		if (_chapterActive != 5) {
			// The same thresholds as the covers: chapter 2 opens at 30 discs, 3 at 75, 4 at 120.
			if (cantDiscs >= new int[] { 0, 0, 30, 75, 120 } [_chapterActive] || GameManager._instance.inapChapters) {
				GameObject.Find ("ChapterPanel").SetActive (false);
				GameObject.Find ("CanvasChaptersLvls").transform.FindChild ("LevelsPanel").gameObject.SetActive (true);
				GameManager._instance.Translate(GameObject.Find("TitleLevelSelect_t").GetComponent<Text>(),0,false);
				LoadChapter (_chapterActive);
			}
		}
	}

	public void closeNeedMoreDiscsWindow()
	{
		GameObject.Find ("NeedDiscsWindow").SetActive(false);
	}

	//Loads up all the level options ("buttons") for a given chapter
	private void LoadChapter(int i)
	{
		// Stored zero-based; i is 1-based here, as in the save keys.
		chapterSelected = i - 1;
		int discRequForChap = 0;

		for (int j = 0; j < (i - 1); j++) {
			discRequForChap += ScenesManager.mySM.ChapterScenes[j].sceneList.Length;
		}

		int cantLvlsChapter = ScenesManager.mySM.ChapterScenes[i - 1].sceneList.Length;

		//sets up the corresponding button (if present), and stores all that data inside object button
		for (int j = 1; j < MaxCantLvlsPerChapter+1; j++) {
			GameObject button = GameObject.Find ("LevelButton" + j);
			UpdateLevelButton (button, j, cantDiscs, i, cantLvlsChapter, discRequForChap);
		}
	}

	//sets up the corresponding button (if present), and stores all that data inside object button
	private void UpdateLevelButton(GameObject button, int numb, int cantDiscs, int chapter, int cantLvlsChapter, int discRequForChap)
	{
		int discRequ = 0;

		for (int j = 0; j < (chapter - 1); j++) {
			discRequ += ScenesManager.mySM.ChapterScenes[j].sceneList.Length;
		}

		// Listeners from the previously loaded chapter are cleared before new ones are added.
		button.GetComponent<Button> ().onClick.RemoveAllListeners ();
		//if the number of buttons is less than the scenes per chapter, it allows play thus setting it to active
		if (numb <= cantLvlsChapter) {
			// Restores the scale in case the button was hidden for a shorter chapter.
			button.transform.localScale = new Vector3 (1, 1, 1);

			Text buttonText = button.GetComponentInChildren<Text>();
			buttonText.text = ( numb).ToString();

			// Ranks 0 to 3 each get their own sprite and a listener. Any other saved value, for
			// example a negative one, shows the inactive sprite and leaves the button without a
			// listener, so clicking it does nothing.
			Button but = button.GetComponent<Button>();

			//Loads the current rank for the current level.
			int rank = SaveProgressManager._instance.LoadInt ("Chapter:" + chapter + "Stage:" + numb);

			//Checks what kind of sprite is required for the level, also reacts differently when clicked.
			if (rank == 0) {
				but.image.overrideSprite = active0;
				// The lambda captures numb, so each button opens its own stage. The listener of
				// the chapter loaded before is removed above.
				but.onClick.AddListener (() => OpenScene (numb));
			} else if (rank == 1) {
				but.image.overrideSprite = active1;
				but.onClick.AddListener (() => OpenScene (numb));
			} else if (rank == 2) {

				but.image.overrideSprite = active2;
				but.onClick.AddListener (() => OpenScene (numb));
			} else if (rank == 3) {
				
				but.image.overrideSprite = active3;
				but.onClick.AddListener (() => OpenScene (numb));
			} else {
			//Disables button
				but.image.overrideSprite = inactive;

			}


		}
		else{ 
			// A zero x scale hides the button without deactivating it, so GameObject.Find, which
			// only finds active objects, can still locate it by name next time.
			button.transform.localScale = new Vector3(0, 1, 1);
		}
	}

	//Loads the specified level according to the chapter and number chosen
	private void OpenScene(int scene)
	{
		// Stores zero-based level and chapter in GameManager before SceneLoader loads; button 3 of
		// chapter 2 gives currentLvl 2 and currentChapter 1.
		GameManager._instance.currentLvl = scene - 1;
		GameManager._instance.currentChapter = chapterSelected;
		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("SceneLoader");
	}


	public void closeOptionsMenu()
	{
		animStartMenu.SetBool("OptionPanel",false);	
	}

	public void openOptionsMenu()
	{
		animStartMenu.SetBool("OptionPanel",true);
		// The flag is refreshed each time the options open.
		selectFlag();
	}


	public void selectFlag()
	{
		// On first use the system language name is saved, so the LoadStr below finds a value.
		if (!SaveProgressManager._instance.ExistKey ("Language")) {
			SaveProgressManager._instance.SaveString("Language",Application.systemLanguage.ToString(),false);
		}

		string langu = SaveProgressManager._instance.LoadStr("Language");

		// Nothing happens when no Flag object is active; a saved language outside the eleven
		// listed leaves the current sprite unchanged.
		if (GameObject.Find ("Flag") != null) {
			if (langu == "Spanish") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [0];
			} else if (langu == "English") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [1];
			} else if (langu == "Portuguese") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [2];
			} else if (langu == "Italian") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [3];
			} else if (langu == "French") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [4];
			} else if (langu == "German") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [5];
			} else if (langu == "Russian") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [6];
			} else if (langu == "ChineseSimplified") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [7];
			} else if (langu == "ChineseTraditional") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [8];
			} else if (langu == "Japanese") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [9];
			} else if (langu == "Korean") {
				GameObject.Find ("Flag").GetComponent<Image> ().overrideSprite = flagList [10];
			} 
		}
	}

	public void exitCredits()
	{
		// Closing the credits returns to the options panel, the one enterCredits hides.
		animStartMenu.SetBool("CreditsPanel",false);
		animStartMenu.SetBool("OptionPanel",true);
	}

	public void enterCredits()
	{
		animStartMenu.SetBool("OptionPanel",false);
		animStartMenu.SetBool("CreditsPanel",true);
	}



	public void setLanguage()
	{
		// An empty saved value falls back to the system language.
		string actual = SaveProgressManager._instance.LoadStr("Language");
		if (actual == string.Empty){
			actual = Application.systemLanguage.ToString();
		}
		string newLanguage;
		// Cycles through eleven languages in flagList order. Korean and any unlisted language go
		// to Spanish, so a system language of Dutch becomes Spanish on the first press.
		if (actual == "Spanish") { 
			newLanguage = "English";
		} else if (actual == "English") {
			newLanguage = "Portuguese";
		} else if (actual == "Portuguese") {
			newLanguage = "Italian";
		} else if (actual == "Italian") {
			newLanguage = "French";
		} else if (actual == "French") {
			newLanguage = "German";
		} else if (actual == "German") {
			newLanguage = "Russian";
		} else if (actual == "Russian") {
			newLanguage = "ChineseSimplified";
		} else if (actual == "ChineseSimplified") {
			newLanguage = "ChineseTraditional";
		} else if (actual == "ChineseTraditional") {
			newLanguage = "Japanese";
		} else if (actual == "Japanese") {
			newLanguage = "Korean";
		} else {
			newLanguage = "Spanish";
		}
		Debug.Log(newLanguage);
		// Saved before selectFlag, which reads the saved value to pick the flag; the option screen
		// labels are then translated again.
		SaveProgressManager._instance.SaveString("Language",newLanguage,false);
		selectFlag();
		GameManager._instance.Translate (GameObject.Find("OptionsWindow_t").GetComponent<Text>(), 0,false);
		GameManager._instance.Translate (GameObject.Find("OptionsLanguage_t").GetComponent<Text>(), 0,false);
		GameManager._instance.Translate (GameObject.Find("OptionsCredits_t").GetComponent<Text>(), 0, false);
		GameManager._instance.Translate (GameObject.Find("Start_t").GetComponent<Text>(), 0, false);
		GameManager._instance.Translate (GameObject.Find("Options_t").GetComponent<Text>(), 0, false);
	}
		
	//Changes an original plain circle (our disc bitmap) to a diferente colored disc to show our score.
	public void changeUIDisc(int i)
	{
		// i names the slot, so 2 marks discUi2; resetUIDisc clears discUi1 to discUi3.
		string disco = "discUi" + i;
		Image img = GameObject.Find(disco).GetComponent<Image>();
		img.overrideSprite=discUI;
	}

	//Resets the disc slots in the level selector
	public void resetUIDisc()
	{
		Image img1 = GameObject.Find ("discUi1").GetComponent<Image> ();
		Image img2 = GameObject.Find ("discUi2").GetComponent<Image> ();
		Image img3 = GameObject.Find ("discUi3").GetComponent<Image> ();
		img1.overrideSprite=NoDiscUI;
		img2.overrideSprite=NoDiscUI;
		img3.overrideSprite=NoDiscUI;
	}

	//Same as ReturnToChapterSelect
	public void GoToMainMenu()
	{
		//resume game
		if (GameManager.pause == true)
		{
			// Unpausing restores a time scale of 1 so time does not stay stopped after leaving the
			// level.
			GameManager.pause = false;
			Time.timeScale = 1.0f;
		}

		//normal speed
		SoundManager.mySM.changeSpeedMusic (1.0f);

		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("MainMenuNew");
	}

	public void exitStore()
	{
		// InStore is left set here; the next ChapterMenuUpdate clears it once the chapter panel is
		// visible.
		GameObject.Find ("CanvasChaptersLvls").transform.FindChild ("ChapterPanel").gameObject.SetActive (true);
		GameObject.Find("AvatarsAndImagesStore").gameObject.SetActive(false);
		GameObject.Find("CanvasStore").transform.FindChild("StorePanel").gameObject.SetActive(false);
	}
		
	public void enterStore()
	{
		// Opens on the player tab and translates the three tab labels before LoadStore fills the
		// panel.
		_modeStore = 0;
		InStore = true;
		GameObject.Find ("CanvasChaptersLvls").transform.FindChild ("ChapterPanel").gameObject.SetActive (false);
		GameObject.Find("StoreElements").transform.Find ("AvatarsAndImagesStore").gameObject.SetActive(true);
		GameObject.Find("CanvasStore").transform.FindChild("StorePanel").gameObject.SetActive(true);
		GameManager._instance.Translate(GameObject.Find("Player_t").GetComponent<Text>(),0,false);
		GameManager._instance.Translate(GameObject.Find("Goal_t").GetComponent<Text>(),0,false);
		GameManager._instance.Translate(GameObject.Find("Rival_t").GetComponent<Text>(),0,false);
		LoadStore(0);
		//Deactivate video reward if no available.
		if (!GameManager._instance.getRewardedVideoAviability) {
			// Hides the rewarded video button inside the coins panel while GameManager reports no
			// video available.
			GameObject.Find ("CanvasStore").transform.FindChild ("PurchaseCoinsPanel").FindChild ("InnerCoinsPanel").FindChild ("adReward").gameObject.SetActive(false);
		}
	}

	//Destroy the currently selected character and attempt to load next scene.
	public void nextLevel()
	{
		// An interstitial ad is shown after every fourth cleared level, and then the count starts
		// again.
		GameManager._instance.countLvlsCleared++;
		if (GameManager._instance.countLvlsCleared == 4) {
			AdManager._instance.showInterstial ();
			GameManager._instance.countLvlsCleared = 0;
		}
		int currentLevel = GameManager._instance.currentLvl;
		int currentChapter = GameManager._instance.currentChapter;
		int chapterLevels = ScenesManager.mySM.ChapterScenes[currentChapter].sceneList.Length;
		int countCapters = ScenesManager.mySM.ChapterScenes.Length;

		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		// While levels remain in the chapter, the next one loads. With chapterLevels 15 and
		// currentLvl 13 the next is 14; after level 14 the menu opens instead.
		if (chapterLevels-1 > currentLevel)
		{
			GameManager._instance.currentLvl = GameManager._instance.currentLvl + 1;
			loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("SceneLoader"); 
		}else
		{
			
			// StartRocolaChapter gets the finished chapter's 1-based number, capped at 4, and
			// Start in the menu scene turns it into a wheel position; finishing chapter index 4
			// also gives 4.
			if (currentChapter < 4) {
				Debug.Log (currentChapter + 1);
				GameManager._instance.StartRocolaChapter = currentChapter + 1;	
			} else {
				GameManager._instance.StartRocolaChapter = currentChapter; 
			}
			loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("MainMenuNew");
		}
	}

	public void prevLevel()
	{
		// Reloads SceneLoader without changing GameManager.currentLvl, so the same level loads
		// again.
		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("SceneLoader");
	}

	public void ClosingScene(float alpha)
	{
		// Activates the closing overlay and changes only its alpha: 0 is transparent and 1 is
		// opaque.
		GameObject ClosingPanel = GameObject.Find("SceneCanvas").transform.FindChild ("ClosingScene").gameObject;
		if (ClosingPanel.activeSelf == false) {
			ClosingPanel.SetActive (true);
		}
		ClosingPanel.transform.localScale = new Vector3 (1, 1, 1);
		Image ClosingImage = ClosingPanel.GetComponent<Image>();
		ClosingImage.color = new Color(ClosingImage.color.r,ClosingImage.color.g,ClosingImage.color.b, alpha);
	}

	//Called when hint or failed panels appear, also resets the timecale to normal speed. this allows the character to be stopped during failed or hint panels.
	public void restartCurrentLvl()
	{
		// Clears pause and double speed so the reloaded scene starts at normal speed.
		Time.timeScale = 1;
		_prevTimeScale = 1;
		GameManager.pause = false;
		SoundManager.mySM.changeSpeedMusic(1f);
		// LoadScene completes on the next frame, so waitPhase, set after the call, is already true
		// when the scene reloads.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		GameManager._instance.waitPhase = true;
	}

	//Called when clicking on pause during a level.
	public void pause()
	{
		GameObject pauseWindow = GameObject.Find ("SceneCanvas").transform.FindChild ("PausePanel").gameObject;
		pauseWindow.SetActive (true);
		GameManager._instance.Translate(GameObject.Find("PauseText_t").GetComponent<Text>(),0,false);

		//Checks for SFX and MUSIC
		if (GameManager._instance.FXActive) {
			// The Inactive overlays mirror the current sound and music settings.
			GameObject soundSet = GameObject.Find ("SoundSet");
			soundSet.transform.Find ("Inactive").gameObject.SetActive (false);
		} else {
			GameObject soundSet = GameObject.Find ("SoundSet");
			soundSet.transform.Find ("Inactive").gameObject.SetActive (true);
		}
		if (GameManager._instance.MUSICActive) {
			GameObject musicSet = GameObject.Find ("MusicSet");
			musicSet.transform.Find ("Inactive").gameObject.SetActive (false);
		} else {
			GameObject musicSet =GameObject.Find ("MusicSet");
			musicSet.transform.Find ("Inactive").gameObject.SetActive (true);
		}
		//play "slide in" animation
		Animator anim = pauseWindow.GetComponent<Animator> ();
		anim.enabled = true;
		// Only the first pause stores the time scale, so a second call cannot overwrite the saved
		// 1 or 2 with 0.
		if (GameManager.pause == false)
		{
			_prevTimeScale = Time.timeScale;
			anim.Play ("pausePanelSlideIn");
			Time.timeScale = 0.0f;
			GameManager.pause = true;
		}
	}

	//Returns to the current level after pausing.
	public void resumePause()
	{
		GameObject pauseWindow = GameObject.Find ("SceneCanvas").transform.FindChild ("PausePanel").gameObject;

		Animator anim = pauseWindow.GetComponent<Animator> ();
		anim.Play ("pausePanelSlideOut");

		// Restores 1 or 2 from _prevTimeScale, which pause, changeSpeed and the reset methods keep
		// up to date.
		GameManager.pause = false;
		Time.timeScale = _prevTimeScale;
		pauseWindow.SetActive (false);
		//restablishes the previous speed.
		Time.timeScale = _prevTimeScale;
		//deactivates initial tap to start sign just in case (only in levels where there is a hint)
		Destroy(GameObject.Find("TapToStart"));
		//extends the time between jumps of the character during/after pausing.
		GameManager._instance.waitPhase = false;
	}

	//Destroys the initial tap to start sign
	public void TapToStartScene()
	{
		Destroy(GameObject.Find("TapToStart"));
		GameManager._instance.waitPhase = false;
	}


	//Changes the speed on the music and "enviroment" between normal to x2 speed.
	public void changeSpeed()
	{
		// Ignored while the Hand_Pointing object exists.
		if (GameObject.Find ("Hand_Pointing") == null) {
			GameObject goSpeed = GameObject.Find ("SpeedX2");
			if (GameManager.speedX2) { //return to normal speed
				SoundManager.mySM.changeSpeedMusic (1f);
				goSpeed.GetComponent<Animation> ().Stop ();
				goSpeed.transform.localScale = new Vector3 (1f, 1f, 1f);
				goSpeed.GetComponent<Image> ().overrideSprite = fastForwardStatus [1];
				GameManager.speedX2 = false;
				// _prevTimeScale follows the new speed, so a later pause and resume restores it.
				Time.timeScale = 1.0f;
				_prevTimeScale = 1.0f;
			} else { //Activates super speed
				SoundManager.mySM.changeSpeedMusic (1.5f);
				goSpeed.GetComponent<Animation> ().Play ("FastForwardAnim");
				goSpeed.GetComponent<Image> ().overrideSprite = fastForwardStatus [0];
				GameManager.speedX2 = true;
				Time.timeScale = 2.0f;
				_prevTimeScale = 2f;
			}
		}
	}

	//Sets the super speed to disabled.
	public void ResetFastForwardButton()
	{
		// Same end state as switching double speed off in changeSpeed, but it applies
		// unconditionally, even while Hand_Pointing exists.
		Time.timeScale = 1.0f;
		GameManager.speedX2 = false;
		_prevTimeScale = 1.0f;
		SoundManager.mySM.changeSpeedMusic (1f);
		GameObject goSpeed = GameObject.Find ("SpeedX2");
		goSpeed.GetComponent<Animation> ().Stop ();
		goSpeed.transform.localScale = new Vector3 (1f, 1f, 1f);
		goSpeed.GetComponent<Image> ().overrideSprite = fastForwardStatus [1];
	}

	//Clear stage objects set some text displays the clear stage panel.
	public void ActivateStageClearCanvas()
	{
		_stageClearObjects.SetActive (true);
		GameManager._instance.Translate(GameObject.Find("StageClearText_t").GetComponent<Text>(),0,false);
	}

	//Disable the super speed button.
	public void DeactivateFastButton()
	{
		GameObject.Find ("SpeedX2").GetComponent<Button> ().interactable = false;
	}
		
	//Button left in rocola, only activates when in chapter select.
	public void backRocola()
	{
		// Steps the target one chapter left, not below 1, and chapterActive then snaps from the
		// current x. The button flag makes ChapterMenuUpdate keep this target until the snap ends.
		if (_chapterActive > 1) {
			_buttonRocolaActtive = true;
			_stopScroll = false;
			actPos = new Vector2 (chapterScroll.GetComponent<RectTransform> ().anchoredPosition.x, -251);
			_chapterActive = _chapterActive - 1;
		}
	}

	//Button right in rocola whell
	public void fordwardRocola()
	{
		// Mirror of backRocola, capped at chapter 5.
		if (_chapterActive < 5){
			_buttonRocolaActtive = true;
			_stopScroll = false;
			actPos = new Vector2 (chapterScroll.GetComponent<RectTransform> ().anchoredPosition.x, -251);
			_chapterActive = _chapterActive + 1;
		}
	}
		
	public void StartButtonPlay()
	{
		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("MainMenuNew");
	}

	//Loads up all character for selection/purchase, for the stote.
	public void LoadStore(int i) {

		// Resets the character panel to the committed-character state: no selection label, skins
		// unlocked, selection button disabled and check icon on.
		GameObject.Find ("Selection_t").GetComponent<Text> ().enabled = false;
		GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(false);
		GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
		GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);
		GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;

		// The three tab avatars show the committed characters.
		GameObject.Find ("PlayerAvatar").GetComponent<Image> ().sprite = GameManager._instance.GetAvatar (GameManager._instance.selectedPlayer);
		GameObject.Find ("GoalAvatar").GetComponent<Image> ().sprite = GameManager._instance.GetAvatar (GameManager._instance.selectedGoal);
		GameObject.Find ("EnemyAvatar").GetComponent<Image> ().sprite = GameManager._instance.GetAvatar (GameManager._instance.selectedEnemy);

		// i picks the tab; any other value keeps the previous tab and preview character.
		if (i == 0) {
			_modeStore = 0;
			_preSelectedChar = GameManager._instance.selectedPlayer;
			updateStore (GameManager._instance.selectedPlayer, GameManager._instance.selectedPlayerSkin);
		} else if (i == 1) {
			_modeStore = 1;
			_preSelectedChar = GameManager._instance.selectedGoal;
			updateStore (GameManager._instance.selectedGoal, GameManager._instance.selectedGoalSkin);
		} else if (i == 2) {
			_modeStore = 2;
			_preSelectedChar = GameManager._instance.selectedEnemy;
			updateStore (GameManager._instance.selectedEnemy, GameManager._instance.selectedEnemySkin);
		}


		GameObject.Find ("NameChar").GetComponent<Text>().text = GameManager._instance.GetSelectedCharacterName(_preSelectedChar);
		GameManager._instance.Translate (GameObject.Find ("Selection_t").GetComponent<Text>(), 1, true);
		GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = false;
		updateCoinsText ();

	}

	//Changes skin, and handles the purchasing of skins depending on the price of each skin
	public void changeSkin(GameObject button)
	{
		// Price text comes from updateStore, which leaves it empty where GetPriceSkin is 0, so an
		// empty price means select and any other price means buy.
		string priceText = button.transform.Find ("Price").GetComponent<Text> ().text;
		string skinName = button.transform.Find ("SkinName").GetComponent<Text> ().text;
	
		if (priceText != String.Empty) {
			// int.Parse throws if the label holds anything but an integer.
			int price = int.Parse (priceText);
			int actCoins = GameManager._instance.GetCoinsValue ();

			// The preview switches to the skin, and its number and price are held until
			// confirmWindowPurchase or closeWindowPurchase.
			if (actCoins >= price) {
				//Gets the skin number
				string skinNumber = button.name.Replace("Skin", String.Empty);
				// Button names are Skin followed by a 1-based number: Skin3 stores prePurchaseSkin
				// 3 and previews skin index 2.
				prePurchaseSkin = int.Parse (skinNumber);

				string indexSkinStr = button.name.Replace("Skin", String.Empty);
				int indexSkin = int.Parse (indexSkinStr) - 1;

				if (_modeStore == 0) {
					Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedPlayer, indexSkin);
					GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
				} else if (_modeStore == 1) {
					Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedGoal, indexSkin);
					GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
				} else {
					Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedEnemy, indexSkin);
					GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
				}

				prePurchaseSkinPrice = price;

				// show purchase panel
				GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (true);
				GameObject windowSkinPurchase = GameObject.Find ("PopUpStorePanel").transform.Find ("WindowPurchase").gameObject;

				//This is needed to replace the actual char panel without problems with the parent. (parent ussually changes transforms)
				GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (false);
				GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (false);

				//Replaces the selected character to another parent (CharacterPanel)
				GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").SetParent(windowSkinPurchase.transform);

				// CharacterPanel now sits inside this window, with its arrows hidden, until the
				// window is confirmed or closed.
				windowSkinPurchase.SetActive (true);
			
				windowSkinPurchase.transform.Find ("SkinName").GetComponent<Text> ().text = skinName;
				windowSkinPurchase.transform.Find ("Price").GetComponent<Text> ().text = priceText;

			} else {
				//SHOW LACKING COINS PANEL--
				GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (true);
				GameObject.Find ("PopUpStorePanel").transform.Find ("WindowGetCoins").gameObject.SetActive (true);
				GameManager._instance.Translate(GameObject.Find("TextError_t").GetComponent<Text>(),0,false);
				GameManager._instance.Translate(GameObject.Find("TextGetMoreCoins_t").GetComponent<Text>(),0,false);
			}

		} else {
			
			// An available skin is committed at once: its zero-based index is saved under the
			// tab's key and the store redrawn.
			string skinNumber = button.name.Replace("Skin", String.Empty);
			int actSkin = int.Parse (skinNumber) - 1;

			if (_modeStore == 0) {
				
				GameManager._instance.selectedPlayerSkin = actSkin;
				SaveProgressManager._instance.SaveInt ("PlayerSkin", actSkin, false);
				updateStore (GameManager._instance.selectedPlayer, actSkin);

			} else if (_modeStore == 1) {
				GameManager._instance.selectedGoalSkin = actSkin;
				SaveProgressManager._instance.SaveInt ("GoalSkin", actSkin, false);
				updateStore (GameManager._instance.selectedGoal, actSkin);
			} else {
				GameManager._instance.selectedEnemySkin = actSkin;
				SaveProgressManager._instance.SaveInt ("EnemySkin", actSkin, false);
				updateStore (GameManager._instance.selectedEnemy, actSkin);

			}

			//---Activate skins from playerpref.
			GameManager._instance.loadSkinsAndModelsForCharacters();
		}
	}

	//closes skin purchase window popup window
	public void closeWindowPurchase()
	{
		// Drops the pending purchase and moves CharacterPanel back under StorePanel with its
		// arrows shown. Then it puts the committed skin back into the preview that changeSkin
		// replaced.
		prePurchaseSkin = -1;
		prePurchaseSkinPrice = -1;
		int mode = GameObject.Find ("HUD").GetComponent<HUD> ().getModeStore();
		GameObject.Find ("PopUpStorePanel").transform.Find ("WindowPurchase").gameObject.SetActive (false);

		GameObject.Find ("PopUpStorePanel").transform.Find ("WindowPurchase").transform.Find ("CharacterPanel").SetParent(GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform);

		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (true);
		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (true);

		GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (false);

		if (mode == 0) {
			Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedPlayer, GameManager._instance.selectedPlayerSkin);
			GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
		} else if (mode == 1) {
			Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedGoal, GameManager._instance.selectedGoalSkin);
			GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
		} else {
			Sprite spriteSkin = GameManager._instance.GetSelectedCharacterSprite (GameManager._instance.selectedEnemy, GameManager._instance.selectedEnemySkin);
			GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = spriteSkin;
		}
	}

	//closes character purchase windows popup window
	public void closeWindowPurchaseChar()
	{
		prePurchaseSkin = -1;
		prePurchaseSkinPrice = -1;

		// NoSelected is shown again, since the previewed character still has not been bought.
		GameObject.Find ("WindowPurchaseChar").transform.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive (true);

		GameObject.Find ("WindowPurchaseChar").transform.Find ("CharacterPanel").SetParent(GameObject.Find ("CanvasStore").transform.Find ("StorePanel"));

		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (true);
		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (true);

		GameObject.Find("PopUpStorePanel").transform.Find("WindowPurchaseChar").gameObject.SetActive(false);
		GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (false); 

	}

	//adds the purchase of the selected skin to playerpref and also game manager. and rewrites the already used character/skins with the new skin.
	public void confirmWindowPurchase()
	{
		if (_modeStore == 0) {
			// prePurchaseSkin is 1-based, so subtracting 1 gives the index used for the purchase
			// and the selection.
			GameManager._instance.PurchaseSkin (GameManager._instance.selectedPlayer, prePurchaseSkin - 1, prePurchaseSkinPrice);
			GameManager._instance.selectedPlayerSkin = prePurchaseSkin - 1;
			SaveProgressManager._instance.SaveInt ("PlayerSkin", prePurchaseSkin - 1, false);
			updateStore (GameManager._instance.selectedPlayer, GameManager._instance.selectedPlayerSkin);

			// Reports the achievement as complete; a failed report saves a FailedSkinA key rather
			// than retrying here.
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SKIN", 100.0f, (bool success) => {
				// handle success or failure
				if(!success){
					SaveProgressManager._instance.SaveInt("FailedSkinA",0,false);
				}
			});

			// The all-skins achievement is reported only when GameManager says every skin of this
			// character is owned.
			if (GameManager._instance.PurchasedAllSkinsForCharacter(GameManager._instance.selectedPlayer)) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_ALL_SKINS", 100.0f, (bool success) => {
					// handle success or failure
					if(!success){
						SaveProgressManager._instance.SaveInt("FailedAllSkinA",0,false);
					}
				});
			}
		} else if (_modeStore == 1) {
			GameManager._instance.PurchaseSkin (GameManager._instance.selectedGoal, prePurchaseSkin - 1, prePurchaseSkinPrice);
			GameManager._instance.selectedGoalSkin = prePurchaseSkin - 1;
			SaveProgressManager._instance.SaveInt ("GoalSkin", prePurchaseSkin - 1, true);
			updateStore (GameManager._instance.selectedGoal, GameManager._instance.selectedGoalSkin);

			// For the goal and rival tabs, achievements are reported only while a user is signed
			// in.
			if (Social.localUser.authenticated) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SKIN", 100.0f, (bool success) => {
					// handle success or failure
					if(!success){
						SaveProgressManager._instance.SaveInt("FailedSkinA",0,false);
					}
				});

				if (GameManager._instance.PurchasedAllSkinsForCharacter(GameManager._instance.selectedGoal)) {
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_ALL_SKINS", 100.0f, (bool success) => {
						// handle success or failure
						if(!success){
							SaveProgressManager._instance.SaveInt("FailedAllSkinA",0,false);
						}
					});
				}
			}

		} else {
			GameManager._instance.PurchaseSkin (GameManager._instance.selectedEnemy, prePurchaseSkin - 1, prePurchaseSkinPrice);
			GameManager._instance.selectedEnemySkin = prePurchaseSkin - 1;
			SaveProgressManager._instance.SaveInt ("EnemySkin", prePurchaseSkin - 1,true);
			updateStore (GameManager._instance.selectedEnemy, GameManager._instance.selectedEnemySkin);

			if (Social.localUser.authenticated) {
				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_SKIN", 100.0f, (bool success) => {
					// handle success or failure
					if(!success){
						SaveProgressManager._instance.SaveInt("FailedSkinA",0,false);
					}
				});

				if (GameManager._instance.PurchasedAllSkinsForCharacter(GameManager._instance.selectedEnemy)) {
					Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_ALL_SKINS", 100.0f, (bool success) => {
						// handle success or failure
						if(!success){
							SaveProgressManager._instance.SaveInt("FailedAllSkinA",0,false);
						}
					});
				}
			}
		}

		//reestablish skins and window purchase for the store.

		GameObject.Find ("PopUpStorePanel").transform.Find ("WindowPurchase").transform.Find ("CharacterPanel").SetParent(GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform);


		// With CharacterPanel back under StorePanel, its arrows, hidden by changeSkin, are shown
		// again.
		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (true);
		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (true);

		GameObject.Find ("PopUpStorePanel").transform.Find ("WindowPurchase").gameObject.SetActive (false);
		GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (false);
		GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = false;

		// Cleared only after all three branches have used them.
		prePurchaseSkin = -1;
		prePurchaseSkinPrice = -1;

		//---Activate skins from playerpref.
		GameManager._instance.loadSkinsAndModelsForCharacters();
		//We update coins for real.
		updateCoinsText ();
	}

	//Updates all elements of the store (Character sprite in focus, character name, and character available skins and their respective names and prices)
	public void updateStore(int chara, int skin)
	{
		// Redraws the preview, the name and the skin list for character chara with zero-based skin
		// index skin.
		Sprite tempSkinSprite = GameManager._instance.GetSelectedCharacterSprite(chara, skin);
		GameObject.Find ("SpriteChar").GetComponent<Image> ().overrideSprite = tempSkinSprite;
		GameObject.Find ("NameChar").GetComponent<Text>().text = GameManager._instance.GetSelectedCharacterName(chara);

		int numb = 0;
		//Busca todos los botones
		Button[] allSkins = GameObject.Find ("ScrollSkins").GetComponentsInChildren<Button>();
		// Skin buttons are visited in hierarchy order, so the n-th button found stands for skin
		// index n and must be named Skin n+1 for the last line to match.
		foreach (Button skinb in allSkins) {
			skinb.transform.Find ("CoinsSkinIcons").GetComponent<Image> ().enabled = false;
			if (numb == skin) {
				skinb.transform.Find ("CheckSkinIcon").GetComponent<Image> ().enabled = true;
			} else {
				skinb.transform.Find ("CheckSkinIcon").GetComponent<Image> ().enabled = false;
			}
			skinb.interactable = true;

			int actSkinsAmount = GameManager._instance.GetSkinsNumber(chara);

			//by moving the panel outside of range the element can be hidden in case of being not purchaseable.
			GameObject child = skinb.gameObject;
			child.transform.localScale = new Vector3(1,1,1);

			// Buttons past the character's skin count are hidden with a zero x scale; for a
			// character with 3 skins, index 3 onwards is hidden.
			if (actSkinsAmount > numb) {

				//Changes the hide name
				string name = GameManager._instance.GetNameSkin (numb, chara);
				//Finds the required character values and parses them into string
				string priceText = GameManager._instance.GetPriceSkin (numb, chara).ToString();


				// A price of 0 is shown as an empty label without a coin icon, which changeSkin
				// reads as a skin to select rather than buy.
				if (priceText == "0") {
					priceText = String.Empty;
				} else {
					child.transform.Find ("CoinsSkinIcons").GetComponent<Image> ().enabled = true;
				}

				child.transform.Find ("SkinName").GetComponent<Text> ().text = name;
				child.transform.Find ("Price").GetComponent<Text> ().text = priceText;
			} else {
				// set the button out of range so its hidden.
				child.transform.localScale = new Vector3(0,1,1);
			}
			numb = numb + 1;
		}
	
		// The current skin's button is disabled so it cannot be chosen again; names are 1-based,
		// so skin 0 is Skin1.
		GameObject.Find("Skin" + (skin+1).ToString()).GetComponent<Button> ().interactable = false;
	}

	//Changes the selected character accordingly to left or right selector with charSelect("right, left",mode,prev selected)
	public void changeCharacter(int i)
	{
		// GameManager returns the character to preview after stepping by i within the tab; the
		// same value as before means nothing is redrawn.
		int actChar = GameManager._instance.ChangeCharacter (i, _modeStore, _preSelectedChar);
		GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = false;
		GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);

		if (actChar != _preSelectedChar) {//Performs a check for the first element (1)
			// From here _preSelectedChar is the new character, so the price check on it below
			// refers to actChar.
			_preSelectedChar = actChar;
			//-------------- if first character then
			if (_modeStore == 0) {


				// A character other than the committed one shows the select button with its price
				// or a translated label, a locked skin list and its first skin. Returning to the
				// committed one restores the LoadStore state.
				if (actChar != GameManager._instance.selectedPlayer) {
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = true;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(true);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = true;

					// A positive price puts the coin icon and the number on the button; price 0
					// means the character can be selected without buying.
					if (GameManager._instance.getCharPrice (actChar) > 0) {
						GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text> ().text = "" + GameManager._instance.getCharPrice (actChar);
						GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = true;
						GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					} else {
						GameManager._instance.Translate (GameObject.Find ("Selection_t").GetComponent<Text> (), 2, true);
					}


					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					// NoSelected marks a previewed character that still has a price.
					if (GameManager._instance.getCharPrice (_preSelectedChar) > 0) {
						GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive (true);
					}


					updateStore (actChar, 0);
					blockSkins ();
				}else{
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(false);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = false;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);
					updateStore (GameManager._instance.selectedPlayer, GameManager._instance.selectedPlayerSkin);
				}

			}
			//-------------- if second character then

			if (_modeStore == 1) {

				if (actChar != GameManager._instance.selectedGoal) {
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = true;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(true);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = true;

					if (GameManager._instance.getCharPrice (actChar) > 0) {
						GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text> ().text = "" + GameManager._instance.getCharPrice (actChar);
						GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = true;
						GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					} else {
						GameManager._instance.Translate (GameObject.Find ("Selection_t").GetComponent<Text> (), 2, true);
					}

					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					if (GameManager._instance.getCharPrice (_preSelectedChar) > 0) {
						GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive (true);
					}

					updateStore (actChar, 0);
					blockSkins ();
				}else{
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(false);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = false;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);
					updateStore (GameManager._instance.selectedGoal, GameManager._instance.selectedGoalSkin);
				}
			}
			//-------------- if third character then

			if (_modeStore == 2) {

				if (actChar != GameManager._instance.selectedEnemy) {
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = true;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(true);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = true;

					if (GameManager._instance.getCharPrice (actChar) > 0) {
						GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text> ().text = "" + GameManager._instance.getCharPrice (actChar);
						GameObject.Find ("CoinIconChar").GetComponent<Image> ().enabled = true;
						GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					} else {
						GameManager._instance.Translate (GameObject.Find ("Selection_t").GetComponent<Text> (), 2, true);
					}

					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = false;
					if (GameManager._instance.getCharPrice (_preSelectedChar) > 0) {
						GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive (true);
					}

					updateStore (actChar, 0);
					blockSkins ();
				}else{
					GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(false);
					GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
					GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = false;
					GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;
					GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);
					updateStore (GameManager._instance.selectedEnemy, GameManager._instance.selectedEnemySkin);
				}

			}
		}

	}

	//blocks skins when a character is out of context/hover, (uncommited/preselected character in character mode)
	public void blockSkins()
	{
		// Used while a character other than the committed one is previewed, so none of its skins
		// can be picked.
		Button[] allSkins = GameObject.Find ("ScrollSkins").GetComponentsInChildren<Button>();
		foreach(Button skinb in allSkins){
			skinb.transform.Find("CheckSkinIcon").GetComponent<Image>().enabled = false;
			skinb.interactable = false;
		}
	}

	//Checks if character is purchased or not, if not it allows warning to purchase.
	public void selectCharacter()
	{
		// Price 0 means the character can be taken: it is committed through GameManager for the
		// current tab and the store redrawn. A positive price opens the purchase flow instead.
		if (GameManager._instance.getCharPrice (_preSelectedChar) == 0) {
			GameObject.Find ("SkinsPanel").transform.Find ("BlockedSkins").gameObject.SetActive(false);
			GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text>().enabled = false;
			GameObject.Find ("CheckCharIcon").GetComponent<Image> ().enabled = true;

			// Nothing is committed when the previewed character is already the selected one, but
			// its voice line still plays below.
			if (_modeStore == 0 && _preSelectedChar != GameManager._instance.selectedPlayer) {
				GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
				GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);

				// Both player and goal avatars are refreshed after the change.
				GameManager._instance.ChangeCharacterSelected (_preSelectedChar, _modeStore);
				GameObject.Find ("PlayerAvatar").GetComponent<Image> ().overrideSprite = GameManager._instance.GetAvatar (GameManager._instance.selectedPlayer);
				GameObject.Find ("GoalAvatar").GetComponent<Image> ().overrideSprite = GameManager._instance.GetAvatar (GameManager._instance.selectedGoal);
				updateStore (GameManager._instance.selectedPlayer, GameManager._instance.selectedPlayerSkin);
			} else if (_modeStore == 1 && _preSelectedChar != GameManager._instance.selectedGoal) {
				
				GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
				GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);

				GameManager._instance.ChangeCharacterSelected (_preSelectedChar, _modeStore);
				GameObject.Find ("PlayerAvatar").GetComponent<Image> ().overrideSprite = GameManager._instance.GetAvatar (GameManager._instance.selectedPlayer);
				GameObject.Find ("GoalAvatar").GetComponent<Image> ().overrideSprite = GameManager._instance.GetAvatar (GameManager._instance.selectedGoal);
				updateStore (GameManager._instance.selectedGoal, GameManager._instance.selectedGoalSkin);
			} else if (_modeStore == 2 && _preSelectedChar != GameManager._instance.selectedEnemy) {
				GameObject.Find ("SelectionCharButton").GetComponent<Button> ().interactable = false;
				GameObject.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive(false);
				GameManager._instance.ChangeCharacterSelected (_preSelectedChar, _modeStore);
				GameObject.Find ("EnemyAvatar").GetComponent<Image> ().overrideSprite = GameManager._instance.GetAvatar (GameManager._instance.selectedEnemy);
				updateStore (GameManager._instance.selectedEnemy, GameManager._instance.selectedEnemySkin);
			}

			// Plays a voice line chosen by character index 0 to 5; other indexes play nothing.
			switch (_preSelectedChar) {
			case 0:
				SoundManager.mySM.rockoVoice1 ();
				break;
			case 1:
				SoundManager.mySM.cindyVoice1 ();
				break;

			case 2:
				SoundManager.mySM.butchVoice1 ();
				break;
			case 3:
				SoundManager.mySM.ingridVoice2 ();
				break;	
			case 4:
				SoundManager.mySM.alvinVoice1 ();
				break;

			case 5:
				SoundManager.mySM.roxyVoice1 ();
				break;	
				
			}
		} else {
			purchaseCharacter (_preSelectedChar,GameManager._instance.getCharPrice(_preSelectedChar));
		}
	}

	//when preselected and ready to purchase character, this popup appears (only when coins are available aka more than required);
	private void purchaseCharacter(int character, int price)
	{

		// The price is compared with the saved coin balance, and an equal balance is enough.
		if (price <= SaveProgressManager._instance.LoadInt ("COINS")) {
			// show purchase popup panel
			GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (true);
			GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").Find ("WindowPurchaseChar").gameObject.SetActive (true);

			GameObject.Find ("WindowPurchaseChar").transform.Find ("CharName").GetComponent<Text> ().text = GameManager._instance.GetSelectedCharacterName (character);

			GameObject.Find ("WindowPurchaseChar").transform.Find ("Price").GetComponent<Text> ().text = price.ToString();

			//----Regarding the panel
			GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("NoSelected").gameObject.SetActive (false);
			GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (false);
			GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (false);

			// CharacterPanel moves into WindowPurchaseChar, with its arrows and NoSelected hidden,
			// until confirmPurchaseChar or closeWindowPurchaseChar moves it back.
			GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").SetParent(GameObject.Find("WindowPurchaseChar").transform);


		} else {
			// show not enough coins popup panel 
			GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (true);

			GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").Find ("WindowGetCoins").gameObject.SetActive (true);
			GameManager._instance.Translate(GameObject.Find("TextError_t").GetComponent<Text>(),0,false);
			GameManager._instance.Translate(GameObject.Find("TextGetMoreCoins_t").GetComponent<Text>(),0,false);

		}

	}

	//Features after selecting and purchasing a character.
	public void confirmPurchaseChar()
	{
		// The button label is set to the literal Selected, not through Translate.
		GameObject.Find ("SelectionCharButton").GetComponentInChildren<Text> ().text = "Selected";

		GameObject.Find ("WindowPurchaseChar").transform.Find ("CharacterPanel").SetParent(GameObject.Find ("CanvasStore").transform.Find ("StorePanel"));

		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("BackChar").gameObject.SetActive (true);
		GameObject.Find ("CanvasStore").transform.Find ("StorePanel").transform.Find ("CharacterPanel").transform.Find ("ForwardChar").gameObject.SetActive (true);

		GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").Find ("WindowPurchaseChar").gameObject.SetActive(false);
		GameObject.Find ("CanvasStore").transform.Find ("PopUpStorePanel").gameObject.SetActive (false); 
		GameObject.Find("CoinIconChar").GetComponent<Image>().enabled=false;

		// Buys at the current price and then refreshes the coin labels. selectCharacter runs
		// afterward, so it commits the character if getCharPrice now reports 0 and otherwise
		// reopens the purchase flow.
		GameManager._instance.purchaseChar(_preSelectedChar, GameManager._instance.getCharPrice(_preSelectedChar));
		updateCoinsText();

		selectCharacter ();

		// Achievements here are reported only while signed in; failed reports save a key, as in
		// confirmWindowPurchase.
		if (Social.localUser.authenticated) {
			Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_CHARACTER", 100.0f, (bool success) => {
				// handle success or failure
				if(!success){
					SaveProgressManager._instance.SaveInt("FailedCharA",0,false);
				}
			});

			if (GameManager._instance.PurchasedAllCharacters ()) {

				Social.ReportProgress ("YOUR_ACHIEVEMENT_ID_ALL_CHARACTERS", 100.0f, (bool success) => {
					// handle success or failure
					if(!success){
						SaveProgressManager._instance.SaveInt("FailedAllCharA",0,false);
					}
				});
			}
		}
	}

	//--Features of coins adition

	//Creates particle depending of the cost of the object.
	public void particleCoins(int i)
	{
		//Established number of coins up the particle will have
		pSys.maxParticles = i;
		// The particle cap and the emission rate both equal the coin amount, and the change is
		// made on the template, so later copies keep it.
		pSys.emissionRate = i;
		//Instantiates them in the right place.
		if (i == 50) {
			UnityEngine.ParticleSystem particula;
			// Each known amount spawns at its own button, 10 units lower on z. Any other amount
			// changes the template but spawns nothing.
			particula = Instantiate (pSys, new Vector3 (adReward.transform.position.x, adReward.transform.position.y, adReward.transform.position.z-10), Quaternion.identity);
			particula.Play ();

		} else if (i == 100) {
			UnityEngine.ParticleSystem particula;
			particula = Instantiate (pSys, new Vector3 (purchaseButtons [0].transform.position.x, purchaseButtons [0].transform.position.y, purchaseButtons [0].transform.position.z -10), Quaternion.identity);
			particula.Play ();

		} else if (i == 250) {
			UnityEngine.ParticleSystem particula;
			particula = Instantiate (pSys, new Vector3 (purchaseButtons [1].transform.position.x, purchaseButtons [1].transform.position.y, purchaseButtons [1].transform.position.z -10), Quaternion.identity);
			particula.Play ();

		} else if (i == 500) {
			UnityEngine.ParticleSystem particula;
			particula = Instantiate (pSys, new Vector3 (purchaseButtons [2].transform.position.x, purchaseButtons [2].transform.position.y, purchaseButtons [2].transform.position.z-10), Quaternion.identity);
			particula.Play ();

		} else if (i == 1000) {
			UnityEngine.ParticleSystem particula;
			particula = Instantiate (pSys, new Vector3 (purchaseButtons [3].transform.position.x, purchaseButtons [3].transform.position.y, purchaseButtons [3].transform.position.z-10), Quaternion.identity);
			particula.Play ();

		}
	}



	//With this method we can add a given amount of coins, only we need to call it witih how many coins we want to purchase
	public void purchaseCoins(int i)
	{
		// Particles are spawned before the coins are added and the tagged labels refreshed.
		particleCoins (i);
		GameManager._instance.PurchaseCoins (i);
		updateCoinsText ();
	}

	public void updateCoinsText()
	{
		// Every object tagged CoinsText shows the saved COINS value, so each one needs a Text
		// component.
		GameObject[] texts = GameObject.FindGameObjectsWithTag ("CoinsText");
		for (int j = 0; j < texts.Length; j++) {
			texts [j].GetComponent<Text> ().text = SaveProgressManager._instance.LoadInt("COINS").ToString();
		}
	}

	public void closeCoinsPanel()
	{
		//---- PurchaseCoinsPanel
		GameObject.Find ("CanvasStore").GetComponent<Animator> ().SetBool ("BuyCoinsClicked", false);
	}

	//Open purchase coins store panel.
	public void openPurchaseCoinsPanel()
	{
		updateCoinsText ();
		// A get-coins popup left open after a failed purchase is closed first, together with its
		// parent popup.
		if (GameObject.Find ("WindowGetCoins") != null) {
			GameObject.Find ("WindowGetCoins").SetActive (false);
			GameObject.Find ("PopUpStorePanel").SetActive (false);
		}
		GameObject.Find ("CanvasStore").GetComponent<Animator> ().SetBool ("BuyCoinsClicked", true);
		// The four pack labels are translated each time the panel opens.
		GameManager._instance.Translate (GameObject.Find ("CanvasStore").transform.Find ("PurchaseCoinsPanel").Find ("InnerCoinsPanel").Find ("PurchaseSet1").Find ("Buy100_t").GetComponent<Text>(),0,false);
		GameManager._instance.Translate (GameObject.Find ("CanvasStore").transform.Find ("PurchaseCoinsPanel").Find ("InnerCoinsPanel").Find ("PurchaseSet2").Find ("Buy250_t").GetComponent<Text>(),0,false);
		GameManager._instance.Translate (GameObject.Find ("CanvasStore").transform.Find ("PurchaseCoinsPanel").Find ("InnerCoinsPanel").Find ("PurchaseSet3").Find ("Buy500_t").GetComponent<Text>(),0,false);
		GameManager._instance.Translate (GameObject.Find ("CanvasStore").transform.Find ("PurchaseCoinsPanel").Find ("InnerCoinsPanel").Find ("PurchaseSet4").Find ("Buy1000_t").GetComponent<Text>(),0,false);
	}

	public void closeWindowGetCoins()
	{
		GameObject.Find ("WindowGetCoins").SetActive (false);
		GameObject.Find ("PopUpStorePanel").SetActive (false);
	}

	//---------------

	//Return to home
	public void ReturnToHome()
	{
		GameObject loadingCanvas = GameObject.Find ("CanvasLoading");
		loadingCanvas.GetComponent<LoadingProgress> ().LoadScene ("StartMenu");
	}

	//Play button sound
	public void PlayButtonSound() {
		SoundManager.mySM.playButtonSound();
	}

	//Play aditional buying sounds for coins.
	public void PlayBuyCoinSound() {
		SoundManager.mySM.playBuyCoin();
	}

	//Activate or deactivate FX sound
	public void setFxSound()
	{
		if (GameManager._instance.FXActive) {
			GameObject.Find ("SoundSet").transform.Find ("Inactive").gameObject.SetActive (true);
		} else {
			GameObject.Find ("SoundSet").transform.Find ("Inactive").gameObject.SetActive (false);
		}
		GameManager._instance.setSoundFX();
	}
	//Activate or deactivate Ambient Music
	public void setMousic()
	{
		if (GameManager._instance.MUSICActive) {
			GameObject.Find ("MusicSet").transform.Find ("Inactive").gameObject.SetActive (true);
		} else {
			GameObject.Find ("MusicSet").transform.Find ("Inactive").gameObject.SetActive (false);

		}
		GameManager._instance.setMusic();
	}
	//Links the inappapistuff
	public void PurchaseItemInapp(string id)
	{
		// Short button ids are mapped to store product identifiers; an unmatched id is passed
		// through unchanged.
		if (id == "coinsSet1") {
			id = "com.discoparty.purchase100";
		}

		if (id == "coinsSet2") {
			id = "com.discoparty.purchase250";
		}

		if (id == "coinsSet3") {
			id = "com.discoparty.purchase500";
		}

		if (id == "coinsSet4") {
			id = "com.discoparty.purchase1000";
		}

		if (id == "UnlockChapters") {
			id = "com.discoparty.unlockallchapters";
		}

		GameObject managerObject = GameObject.Find ("inapApi");
		// If the purchase component is not active yet, it is enabled and the id is stored in
		// processBuyAfterInit instead of being bought now.
		if (managerObject.GetComponent<ManagerInapp>().isActiveAndEnabled){
			managerObject.GetComponent<ManagerInapp> ().BuyProduct (id);
		} else {
			managerObject.GetComponent<ManagerInapp> ().enabled = true;
			managerObject.GetComponent<ManagerInapp> ().processBuyAfterInit = id;
		}
	}

	//Closes the in-app error window and leaves the store.
	public void errorinappApiButton()
	{
		GameObject.Find ("inappApiFailed").SetActive (false);
		exitStore ();
	}

	//Android version of Achievement button
	public void ShowAchievements()
	{
		// When the PlayServicesUnaviable key is saved, a login is attempted first and unsaved
		// achievements are checked before the UI opens. The && means authentication is checked
		// only after GPSlogin returns true. Otherwise the UI opens only for a user who is already
		// signed in.
		if (SaveProgressManager._instance.ExistKey ("PlayServicesUnaviable")) {
			if (GameManager._instance.GPSlogin() && Social.localUser.authenticated) {
				GameManager._instance.CheckUnsavedAchievements ();
				Social.ShowAchievementsUI ();
			}
		}
		else if (Social.localUser.authenticated) {
			Social.ShowAchievementsUI ();
		}
	}

	//Android version of leaderboard button
	public void ShowLeaderboards()
	{

		// Same sign-in handling as ShowAchievements.
		if (SaveProgressManager._instance.ExistKey ("PlayServicesUnaviable")) {
			if (GameManager._instance.GPSlogin() && Social.localUser.authenticated) {
				GameManager._instance.CheckUnsavedAchievements ();
				Social.ShowLeaderboardUI ();
			}
		}
		else if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI ();
		}

	}

	//Opens up the private news feed. Ie facebook
	public void FbAccess ()
	{
		Application.OpenURL ("https://www.facebook.com/ExampleGamesStudio/?fref=ts");

	}

	//Opens up twitter
	public void TwiterAccess ()
	{
		Application.OpenURL ("https://twitter.com/examplegamesstudio");

	}

	//Delete all playerpref related information
	public void ResetGame()
	{
		// Removes every PlayerPrefs key, including coins, progress and language, without reloading
		// anything.
		PlayerPrefs.DeleteAll ();
	}

	//Closes icloud sync error message.
	public void closeErrorCloudWindow()
	{
		GameObject.Find ("CloudErrorWindow").SetActive (false);
		GameObject.Find ("PanelErrors").SetActive (false);
	}

	//Saves the setting for icloud sync
	public void saveOnIcloud()
	{
		
		// Toggles the flag and saves it as 1 or 0 under iCloudSave; the label text is set in
		// English, not translated.
		if (GameManager._instance.saveOnCloud) {
			SaveProgressManager._instance.SaveInt ("iCloudSave", 0, false);
			GameManager._instance.saveOnCloud = false;
			GameObject.Find ("OptionsCloud_t").GetComponent<Text> ().text = "ICloud off";
		} else {
			SaveProgressManager._instance.SaveInt ("iCloudSave", 1, false);
			GameObject.Find ("OptionsCloud_t").GetComponent<Text> ().text = "ICloud on";
			GameManager._instance.saveOnCloud = true;
		}
	}

	//Same as above (ok)
	public void iCloudLoadOK()
	{
		// userResponse 1 means accept; iCloudLoadCancel sets 2.
		SaveProgressManager._instance.userResponse = 1;
		GameObject.Find ("IcloudLoadPanel").SetActive (false);
	}

	//Same as above (cancel)
	public void iCloudLoadCancel()
	{
		SaveProgressManager._instance.userResponse = 2;
		GameObject.Find ("IcloudLoadPanel").SetActive (false);
	}

	//Calls the ad when stage is cleared
	public void adStageClearReward()
	{
		AdManager._instance.addReward ("Level_Complete");
	}

	//Calls the ad when entering store.
	public void adStoreReward()
	{
		AdManager._instance.addReward ("IAP_Store");
	}

	//Deeplink to my app for rating
	public void rateUs()
	{
		// The market scheme opens the app's page in the Android store app.
		Application.OpenURL ("market://details?id=com.example.discoparty1");
	}


	//Saves the gamedata online.
	public void saveonCloud()
	{
		SaveProgressManager._instance.SaveOnCould ();
	}

	//Loads the gamedata online.
	public void loadfromCloud()
	{
		SaveProgressManager._instance.loadFromCloud ();
	}

	//Opens up the panel for saving the cloud data.
	public void openCloudPanel()
	{
		if (SaveProgressManager._instance.ExistKey ("PlayServicesUnaviable")) {
			if (GameManager._instance.GPSlogin() && Social.localUser.authenticated) {
				// Same sign-in handling as ShowAchievements, but it opens the cloud panel with an
				// empty status text.
				GameObject.Find ("CanvasStartMenu").transform.FindChild ("cloudDataPanel").gameObject.SetActive (true);
				GameObject.Find ("cloudData_t").GetComponent<Text> ().text = String.Empty;
			}
		}else if (Social.localUser.authenticated) {
				GameObject.Find ("CanvasStartMenu").transform.FindChild ("cloudDataPanel").gameObject.SetActive (true);
				GameObject.Find ("cloudData_t").GetComponent<Text> ().text = String.Empty;
		}
	}

	//Closes it.
	public void closeCloudPanel()
	{
		GameObject.Find ("cloudDataPanel").SetActive (false);
	}

	//Deactivates or activates levelselect screen depending if the user wants it or not directly in app purchases.
	void OnLevelWasLoaded(int level){
		// Unity calls this with the loaded build index; in scene 1, with chapters bought in-app,
		// the start menu canvas is hidden.
		if (level == 1 && GameManager._instance.inapChapters) {
			GameObject.Find ("CanvasStartMenu").SetActive (false);
		}
	}

	//Open Starter gift to inmediately claim reward.
	public void openGiftPanel()
	{
		GameObject.Find ("CanvasStartMenu").transform.FindChild ("GiftPanel").gameObject.SetActive (true);
	}

	//Delete starter gift.
	public void claimGift()
	{
		GameObject.Find ("GiftPanel").SetActive (false);
		GameObject.Find ("StarterGift").SetActive (false);
		// Gifted marks the gift as claimed, and the saved price under Price:RockoDetective is set
		// to 0.
		SaveProgressManager._instance.SaveInt ("Gifted", 1, false);
		SaveProgressManager._instance.SaveInt ("Price:RockoDetective", 0, false);
	}

	//For button signin: connect to google play services.
	public void connectToGPSButton()
	{
		// Login is attempted only while no user is signed in.
		if (!Social.localUser.authenticated) {
			GameManager._instance.GPSlogin ();
		}
	}
}
