/*
 * A singleton MonoBehaviour that persists across scenes and holds the player's character
 * selections and settings. It reads and writes progress through SaveProgressManager under string
 * keys such as "COINS", "Chapter:iStage:j" and "Score:chapter:level". Disc counts seeded by
 * defineSceneDiscMemory feed GetDiscs and GotChapterDiscs, which drive the achievement and
 * leaderboard reports in CheckUnsavedAchievements. Store calls go to a StoreManager that
 * OnLevelWasLoaded fetches only in build index 1 and clears elsewhere, so those methods need that
 * scene loaded. Start loads the translation XML that Translate reads, and Update and ResetScene
 * switch waitPhase, which holds a level until the player taps.
 */
using UnityEngine;
using System.Xml;

using UnityEngine.SocialPlatforms.GameCenter;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class GameManager : MonoBehaviour {

	

	/// <summary>
	/// True while a level waits for the first tap. Update sets it false on a click released away
	/// from UI, and ResetScene and OnLevelWasLoaded (when "TapToStart_t" exists) set it back to
	/// true.
	/// </summary>
	public bool waitPhase = true;

	public int selectedPlayer;
	public int selectedPlayerSkin;
	public int deathCount;



	public int selectedGoal;

	public int selectedGoalSkin;





	public bool loadedSplashScreen;



	public int selectedEnemy;
	public int selectedEnemySkin;



	public int cantCoinsForDisc = 5;

	public bool FXActive = true;



	public bool inapChapters;
	public static bool pause;



	

	public bool MUSICActive  = true;
	 

	/// <summary>
	/// Records whether the latest press happened while "LoadingPanelLeft" was present, so the
	/// release of a press that began on the loading panel does not end waitPhase.
	/// </summary>
	public bool clickedOnLoad = true;


	

	/// <summary>
	/// Animator, model and texture for the player, enemy and goal, filled by
	/// loadSkinsAndModelsForCharacters from StoreManager's character list using the selected
	/// indices.
	/// </summary>
	public RuntimeAnimatorController animatorPlayer; 
	public RuntimeAnimatorController animatorEnemy; 
	public RuntimeAnimatorController animatorGoal; 


	public GameObject playerFBX; 
	public GameObject goalFBX; 
	public GameObject enemyFBX; 


	public Texture playerTexture;
	public Texture goalTexture;
	public Texture enemyTexture;




	public Texture gameManager;


	
	/// <summary>
	/// Only the Instance getter assigns this in this class, so CheckUnsavedAchievements, which
	/// reads it directly, relies on Instance having been called first.
	/// </summary>
	public static GameManager _instance;
	
	public static int  obtainedDiscs;
	
	public static float waitTime = 1f;
	public static int nextStage = 1;
	
	public static bool speedX2;
	public bool saveOnCloud = true;

   
	public bool getRewardedVideoAviability = true;
	
	




	public TextAsset[] sceneList;



	
	
	public int currentLvl;



	public int currentChapter; // Saber en que capitulo estamos'
	/// <summary>
	/// Set in OnLevelWasLoaded only when build index 1 loads and set to null otherwise; every
	/// store-forwarding method below dereferences it.
	/// </summary>
	private StoreManager storeManager;


	public int StartRocolaChapter;

	public int countLvlsCleared;
	
	void Awake ()
	{
		// Keeps this object, and the selections held in its fields, alive across scene loads.
		DontDestroyOnLoad(transform.gameObject);

	}
	//Funcion que checkea si te quedaron achivements pendientes de desbloquear. Se llama si se desactiva playservices o cuando se vuelve.
	public void CheckUnsavedAchievements()
	{
		// The total disc count drives the tiered achievements below, and each tier also reports
		// every lower one: 60 discs reports 50, 25 and 10, so a tier missed earlier still gets
		// unlocked.
		int disc = _instance.GetDiscs ();



		
		if(disc >= 100)
		{
			Social.ReportProgress ("ACHIEVEMENT_DISCS_100", 100.0, (bool success) => {
				
			});	
			Social.ReportProgress ("ACHIEVEMENT_DISCS_50", 100.0, (bool success) => {

			});
			Social.ReportProgress ("ACHIEVEMENT_DISCS_25", 100.0, (bool success) => {
				
			});	
			Social.ReportProgress ("ACHIEVEMENT_DISCS_10", 100.0, (bool success) => {				
			});	
		}else if(disc >= 50)
		{
			Social.ReportProgress ("ACHIEVEMENT_DISCS_50", 100.0, (bool success) => {
				
			});
			Social.ReportProgress ("ACHIEVEMENT_DISCS_25", 100.0, (bool success) => {
				
			});
			Social.ReportProgress ("ACHIEVEMENT_DISCS_10", 100.0, (bool success) => {
				
			});
		}else if(disc >= 25)
		{
			Social.ReportProgress ("ACHIEVEMENT_DISCS_25", 100.0, (bool success) => {
				
			});
			Social.ReportProgress ("ACHIEVEMENT_DISCS_10", 100.0, (bool success) => {
				
			});
		}else if(disc >= 10)
		{
			Social.ReportProgress ("ACHIEVEMENT_DISCS_10", 100.0, (bool success) => {
				
			});
		}
		// All four chapters count only when each has at least 3 discs in every stage, per
		// GotChapterDiscs.
		if(_instance.GotChapterDiscs(1) && _instance.GotChapterDiscs(2) && _instance.GotChapterDiscs(3) && _instance.GotChapterDiscs(4)) //Another Level
		{
			Social.ReportProgress ("ACHIEVEMENT_ALL_CHAPTERS", 100.0, (bool success) => {
				
			});
		}

		


		if(_instance.GotChapterDiscs(1))//Capitulos
		{
			Social.ReportProgress ("ACHIEVEMENT_CHAPTER_1", 100.0, (bool success) => {
				
			});
		}

		if(_instance.GotChapterDiscs(2))//Capitulos
		{
			Social.ReportProgress ("ACHIEVEMENT_CHAPTER_2", 100.0, (bool success) => {
				
			});
		}
		if(_instance.GotChapterDiscs(3))//Capitulos
		{
			Social.ReportProgress ("ACHIEVEMENT_CHAPTER_3", 100.0, (bool success) => {
				
			});
		}
		
		if(_instance.GotChapterDiscs(4))//Capitulos
		{
			Social.ReportProgress ("ACHIEVEMENT_CHAPTER_4", 100.0, (bool success) => {
				
			});
		}


		// These thresholds sit outside the if/else chain and are checked on their own, so 130
		// discs reports 30, 75 and 120 here as well as the 100 tier above.
		if (disc >= 30) {
			Social.ReportProgress ("ACHIEVEMENT_DISCS_30", 100.0, (bool success) => {
				
			});

		}
		if (disc >= 75) {
			Social.ReportProgress ("ACHIEVEMENT_DISCS_75", 100.0, (bool success) => {
				
			});

		}
		if (disc >= 120) {
			Social.ReportProgress ("ACHIEVEMENT_DISCS_120", 100.0, (bool success) => {
				
			});
			
		}



		// The "Failed...A" keys are flags kept in storage for achievements that were not reported
		// earlier. Each key is deleted only inside the callback on success, so a failed report
		// keeps the flag for the next attempt.
		if(SaveProgressManager._instance.ExistKey("FailedCharA"))
		{
			Social.ReportProgress ("ACHIEVEMENT_CHARACTER", 100.0, (bool success) => {
				if(success) //Sino uno puede perde el progreso si no abre la app durante un rato
				{
					SaveProgressManager._instance.DeleteKey("FailedCharA");				
				}
				
			});
		}


		if(SaveProgressManager._instance.ExistKey("FailedAllCharA"))
		{
			Social.ReportProgress ("ACHIEVEMENT_ALL_CHARACTERS", 100.0, (bool success) => {
				if(success) //Sino uno puede perde el progreso si no abre la app durante un rato
				{
					SaveProgressManager._instance.DeleteKey("FailedAllCharA");				
				}
				
			});	
		}


		if(SaveProgressManager._instance.ExistKey("FailedSkinA"))
		{
			Social.ReportProgress ("ACHIEVEMENT_SKIN", 100.0, (bool success) => {
				if(success) //Sino uno puede perde el progreso si no abre la app durante un rato
				{
					SaveProgressManager._instance.DeleteKey("FailedSkinA");				
				}
				
			});
		}


		if(SaveProgressManager._instance.ExistKey("FailedAllSkinA"))
		{
			Social.ReportProgress ("ACHIEVEMENT_ALL_SKINS", 100.0, (bool success) => {
				if(success) //Sino uno puede perde el progreso si no abre la app durante un rato
				{
					SaveProgressManager._instance.DeleteKey("FailedAllSkinA");				
				}
				
			});
		}
		// Each chapter's leaderboard receives the sum of its stored level scores from
		// calculateChapterScore, and the callbacks ignore the result.
		int scoreChapter = 0;
		scoreChapter = calculateChapterScore(1);
		Social.ReportScore( scoreChapter, "LEADERBOARD_CHAPTER_1", (bool success) => {
			
		});
		scoreChapter = calculateChapterScore(2);
		Social.ReportScore( scoreChapter, "LEADERBOARD_CHAPTER_2", (bool success) => {
			
		});
		scoreChapter = calculateChapterScore(3);
		Social.ReportScore( scoreChapter, "LEADERBOARD_CHAPTER_3", (bool success) => {
			
		});
		scoreChapter = calculateChapterScore(4);
		Social.ReportScore( scoreChapter, "LEADERBOARD_CHAPTER_4", (bool success) => {
			
		});

	}
		
	/// <summary>
	/// Sums the stored "Score:chapter:i" values for i from 0 through 15, which is sixteen levels
	/// per chapter. Any value above 4800 is saved back as 0 and counts as 0, so levels scoring
	/// 1000, 5000 and 300 give 1300.
	/// </summary>
	private int calculateChapterScore(int chapter)
	{
		int scoreChapter = 0;
		int scoreLvl = 0;

		for(int i = 0;i<=15;i++)
		{
			scoreLvl = SaveProgressManager._instance.LoadInt("Score:" + chapter + ":" + i);
			if(scoreLvl > 4800) //El problema no era de aca. Estaban mal guardados los scores de la seccion 4 de autos. Se arreglo.
			{			
				SaveProgressManager._instance.SaveInt("Score:" + chapter + ":" + i, 0, false );
				scoreLvl = 0;
			}
			scoreChapter += scoreLvl;
		}
		Debug.Log(scoreChapter);
		return scoreChapter;

	}
	/// <summary>
	/// Configures Play Games with saved games enabled, activates it as the Social platform and
	/// starts authentication. On failure it stores "PlayServicesUnaviable", which makes Start skip
	/// sign-in on later launches. On a success after that flag was set, it removes the flag and
	/// sends the pending achievements again.
	/// </summary>
	public bool GPSlogin() {

		bool res = true;
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames().Build();

		PlayGamesPlatform.InitializeInstance(config);
		
		PlayGamesPlatform.Activate();


		Social.localUser.Authenticate ((bool success) => {
			if(!success)
			{
				res = false;
				SaveProgressManager._instance.SaveInt("PlayServicesUnaviable", 1, false);
			}else if(SaveProgressManager._instance.ExistKey("PlayServicesUnaviable") ) //Si estaban desactivados, se reportan los logros pendientes
			{
				SaveProgressManager._instance.DeleteKey("PlayServicesUnaviable");
				CheckUnsavedAchievements();
			}
			
		});
		// Returned as soon as Authenticate returns; it reads false only if the callback has
		// already run with a failure by then.
		return res;
	}
	/// <summary>
	/// Loads the "translate" XML resource that Translate depends on, then tries Play Games sign-in
	/// unless an earlier failure left the "PlayServicesUnaviable" flag.
	/// </summary>
	void Start () 
	{


		TextAsset textAsset = (TextAsset)Resources.Load ("translate");
		xmlTranslations = new XmlDocument();
		xmlTranslations.LoadXml(textAsset.text);

		if(!SaveProgressManager._instance.ExistKey("PlayServicesUnaviable") )
		{
			GPSlogin();	
		}

	}

	/// <summary>
	/// Seeds any missing "Chapter:iStage:j" disc keys, with both indices starting at 1: stage 1 of
	/// each chapter gets 0 and every other stage gets -1. Existing keys are left alone, so calling
	/// this again does not reset progress.
	/// </summary>
	public void defineSceneDiscMemory(){
		for (int i = 1; i<= ScenesManager.mySM.ChapterScenes.Length; i ++) {


			for(int j = 1;j<= ScenesManager.mySM.ChapterScenes [i-1].sceneList.Length;j++)
			{
				if(!SaveProgressManager._instance.ExistKey ("Chapter:"+i+"Stage:"+j))
				{
					if(j == 1)
					{
						SaveProgressManager._instance.SaveInt("Chapter:"+i+"Stage:"+j, 0, false );
					}else{
						SaveProgressManager._instance.SaveInt("Chapter:"+i+"Stage:"+j, -1, false );
					}
					Debug.Log("Chapter:"+i+"Stage:"+j+":" + SaveProgressManager._instance.LoadInt ("Chapter:"+i+"Stage:"+j));
				}
			}
		}
	}
	/// <summary>
	/// Reads the saved character and skin indices, then takes animators, models and textures from
	/// storeManager. It needs storeManager set (scene 1) and indices within the character list and
	/// within each character's matArray.
	/// </summary>
	public void loadSkinsAndModelsForCharacters()
	{
		selectedPlayer = SaveProgressManager._instance.LoadInt ("SelectedPlayer");
		selectedGoal = SaveProgressManager._instance.LoadInt ("SelectedGoal");
		selectedEnemy = SaveProgressManager._instance.LoadInt ("SelectedEnemy");


		selectedPlayerSkin = SaveProgressManager._instance.LoadInt ("PlayerSkin");
		selectedGoalSkin = SaveProgressManager._instance.LoadInt ("GoalSkin"); 
		selectedEnemySkin = SaveProgressManager._instance.LoadInt ("EnemySkin");




		
		animatorPlayer = storeManager.GetAnimatorChar (selectedPlayer);
		animatorEnemy = storeManager.GetAnimatorChar (selectedEnemy);
		animatorGoal = storeManager.GetAnimatorChar (selectedGoal);

		enemyFBX = storeManager.characterAndTexturesList[selectedEnemy].character; 
		playerFBX = storeManager.characterAndTexturesList[selectedPlayer].character; 
		goalFBX = storeManager.characterAndTexturesList[selectedGoal].character; 
		
		playerTexture = storeManager.characterAndTexturesList[selectedPlayer].matArray[selectedPlayerSkin] ;
		goalTexture = storeManager.characterAndTexturesList[selectedGoal].matArray[selectedGoalSkin] ;
		enemyTexture = storeManager.characterAndTexturesList[selectedEnemy].matArray[selectedEnemySkin] ;
	}
	
	/// <summary>
	/// Disables every BoxCollider on each object tagged "Plataform"; other collider types stay as
	/// they are.
	/// </summary>
	public void deactivatePlataforms(){
		
		GameObject[] plataformsObject = GameObject.FindGameObjectsWithTag ("Plataform");
		foreach ( GameObject plataform in plataformsObject) 
		{		
			BoxCollider[] boxes = plataform.GetComponents<BoxCollider>();
			foreach(BoxCollider box in boxes)
			{
				box.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Flips FXActive and mutes or unmutes the AudioSource on "GameSounds", which must exist in the
	/// scene.
	/// </summary>
	public void setSoundFX()
	{
		if (FXActive) {
			FXActive = false;
			GameObject.Find ("GameSounds").GetComponent<AudioSource>().mute = true;
		}else{
			FXActive = true;
			GameObject.Find ("GameSounds").GetComponent<AudioSource>().mute = false;
		}
	}
	
	/// <summary>
	/// Same toggle as setSoundFX, for MUSICActive and the "BackgroundMusic" AudioSource.
	/// </summary>
	public void setMusic()
	{
		if (MUSICActive) {
			MUSICActive = false;
			GameObject.Find ("BackgroundMusic").GetComponent<AudioSource>().mute = true;
		}else{
			MUSICActive = true;
			GameObject.Find ("BackgroundMusic").GetComponent<AudioSource>().mute = false;
		}
	}

	/// <summary>
	/// Returns the cached manager, or else the first GameManager found in the scene, or else a new
	/// persistent "GameManager" object with this component added.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (GameManager) FindObjectOfType(typeof(GameManager));
				
				if (_instance == null)
				{
					GameObject manager = new GameObject( "GameManager" );
					DontDestroyOnLoad(manager);
					_instance = manager.AddComponent<GameManager>();
				}
			}
			return _instance;
		}
		
	}
	


	/// <summary>
	/// Outside "StartMenu" and "MainMenuNew", ends waitPhase when a click is released away from UI,
	/// provided its press did not happen while "LoadingPanelLeft" existed.
	/// </summary>
	void Update()
	{

		if (SceneManager.GetActiveScene().name != "StartMenu") {
			if (SceneManager.GetActiveScene().name != "MainMenuNew") {
				if (waitPhase) {
					// Both checks run on the same press: clickedOnLoad becomes true if the loading
					// panel is present at press time and false otherwise.
					if (Input.GetMouseButtonDown (0)) {
						//Detects ClickedOnLoad
						if (GameObject.Find ("LoadingPanelLeft") != null) {
							clickedOnLoad = true;
							
						}
					}
					if (Input.GetMouseButtonDown (0)) {
						if (GameObject.Find ("LoadingPanelLeft") == null) {
							clickedOnLoad = false;
							
						}
					}
					if (Input.GetMouseButtonUp (0) && clickedOnLoad == false) {
						// Taps on UI elements such as buttons do not start the level.
						if (!EventSystem.current.IsPointerOverGameObject ()) {
							waitPhase = false;
						}

					}
				}
			}
		}
	}

	/// <summary>
	/// Stores the skin for the "Player", "Goal" or "Enemy" slot in the field and in storage; any
	/// other string does nothing. Cached textures are refreshed only when
	/// loadSkinsAndModelsForCharacters runs.
	/// </summary>
	public 	void changeTexture(string character, int skin)
	{
		if (character == "Player")
		{
			selectedPlayerSkin = skin;
			SaveProgressManager._instance.SaveInt("PlayerSkin", skin,saveOnCloud);

		}
		else if (character == "Goal")
		{
			selectedGoalSkin=skin;
			SaveProgressManager._instance.SaveInt("GoalSkin", skin,saveOnCloud);
		}
		else if (character == "Enemy")
		{
			selectedEnemySkin=skin;
			SaveProgressManager._instance.SaveInt("EnemySkin", skin,saveOnCloud);
		}
		
	}
	/// <summary>
	/// Returns the current level to its starting state without reloading it. It restores normal
	/// time, resets platforms, spikes, tutorial objects, discs, enemies, keys, doors and both ends
	/// of each teleporter, then sets waitPhase back to true.
	/// </summary>
	public void ResetScene()
	{
		Time.timeScale = 1;

		GameObject.Find ("HUD").GetComponent<HUD>().ResetFastForwardButton ();
		GameObject[] plataforms = GameObject.FindGameObjectsWithTag ("Plataform");
		foreach (GameObject plataform in plataforms)
		{
			Plataform p = plataform.GetComponent<Plataform>();
			if(p!=null)
			{
				p.Reset();
			}
			FlipSpikeScriptAux fSSAux = plataform.GetComponentInChildren<FlipSpikeScriptAux>();
			if(fSSAux!=null)
			{
				fSSAux.Reset();
			}
			SpikeScript spike = plataform.GetComponentInChildren<SpikeScript >();
			if(spike!=null)
			{
				spike.Reset();
			}
		}

		GameObject[] tutorialObjects = GameObject.FindGameObjectsWithTag ("TutorialObjects");
		foreach (GameObject go in tutorialObjects)
		{

			if(go.name == "Hand_Tutorial")
			{
				go.GetComponent<TutorialHand>().Reset();
			}
		}
		// The "SpeedX2" object must exist; only its FastForwardTutorial component is optional.
		if (GameObject.Find ("SpeedX2").GetComponent<FastForwardTutorial> () != null) {
			GameObject.Find ("SpeedX2").GetComponent<FastForwardTutorial> ().Reset ();
		}

		GameObject[] discos = GameObject.FindGameObjectsWithTag ("Disco");
		foreach (GameObject disco in discos)
		{
			Disc d = disco.GetComponent<Disc>();
			if(d!=null)
			{
				d.Reset();
			}
			
		}


		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject enemy in enemies)
		{
			Enemies e = enemy.GetComponent<Enemies>();
			if(e!=null)
			{
				e.Reset();
			}
		}
		
		GameObject[] keys = GameObject.FindGameObjectsWithTag ("Key");
		foreach (GameObject key in keys)
		{
			Key k = key.GetComponent<Key>();
			if(k!=null)
			{
				k.Reset();
			}
			
		}


		GameObject[] doors = GameObject.FindGameObjectsWithTag ("Door");
		foreach (GameObject door in doors)
		{
			Door d = door.GetComponent<Door>();
			if(d!=null)
			{
				d.Reset();
			}
			
		}
		GameObject[] teleporters = GameObject.FindGameObjectsWithTag ("Teleporter");
		foreach(GameObject teleporter in teleporters){
			// Each teleporter needs children named "PositionA" and "PositionB"; their
			// TeleporterScript components are optional.
			TeleporterScript tp = teleporter.transform.Find("PositionA").GetComponent<TeleporterScript>();
			if(tp!=null)
			{
				tp.Reset();
			}
			tp = teleporter.transform.Find("PositionB").GetComponent<TeleporterScript>();
			if(tp!=null)
			{
				tp.Reset();
			}

		}
		waitPhase = true;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Returns the saved coin count, creating the "COINS" key with 0 the first time.
	/// </summary>
	public int GetCoinsValue()
	{

		if (SaveProgressManager._instance.ExistKey ("COINS")) 
		{
			return SaveProgressManager._instance.LoadInt ("COINS");
		} 
		else 
		{
			SaveProgressManager._instance.SaveInt ("COINS", 0,false);
			return 0;
		}
	}

	public void SetCoinsValue(int value)
	{
		SaveProgressManager._instance.SaveInt ("COINS", value,saveOnCloud);
	}


	public Sprite GetSelectedCharacterSprite(int chara, int skin)
	{

		return GameObject.Find ("AvatarsAndImagesStore").GetComponent<AvatarAndImagesScript> ().getSprite(chara,skin);

		
	}
	public string GetSelectedCharacterName(int selectedCharacter)
	{
		return storeManager.getName (selectedCharacter);
		
	}
	public int GetSkinsNumber(int chara)
	{
		return storeManager.GetSkinsNumber(chara);
	}
	public string GetNameSkin(int skin, int chara)
	{
		return storeManager.GetNameSkin(skin, chara);
	}
	public int GetPriceSkin(int skin, int chara)
	{
		return storeManager.GetPriceSkin(skin, chara);
	}
	/// <summary>
	/// Deducts skinPrice from the saved coins and sets that skin's store price to 0, which
	/// PurchasedAllSkinsForCharacter treats as owned. It then sets selectedPlayerSkin to the skin.
	/// </summary>
	public void PurchaseSkin(int chara, int skin, int skinPrice)
	{
		int aux = SaveProgressManager._instance.LoadInt ("COINS");
		
		aux -= skinPrice;
		
		SaveProgressManager._instance.SaveInt ("COINS", aux,saveOnCloud);
		
		storeManager.UpdateSkinPrice (chara,skin,0);
		selectedPlayerSkin = skin;


	}
	
	public int ChangeCharacter(int forwardBack, int storeMode, int preSelectedChar)
	{

		return storeManager.ChageCharacter (forwardBack, storeMode, preSelectedChar);
	}
	/// <summary>
	/// modeStore 0 picks the player, 1 the goal and 2 the enemy. Choosing for player or goal the
	/// character the other one holds moves the other to the previous choice: with player 2 and goal
	/// 5, picking 5 as player makes the goal 2. Each changed slot's skin resets to 0 and the assets
	/// are reloaded.
	/// </summary>
	public void ChangeCharacterSelected(int _preSelectedChar, int modeStore)
	{
		if (modeStore == 0) 
		{
			if(_preSelectedChar == selectedGoal)
			{
				selectedGoal = selectedPlayer;
				selectedGoalSkin = 0;
				SaveProgressManager._instance.SaveInt ("SelectedGoal", selectedGoal,saveOnCloud);
				SaveProgressManager._instance.SaveInt ("GoalSkin", 0,saveOnCloud);
			}
			selectedPlayer = _preSelectedChar;
			selectedPlayerSkin = 0;
			SaveProgressManager._instance.SaveInt ("SelectedPlayer", selectedPlayer,saveOnCloud);
			SaveProgressManager._instance.SaveInt ("PlayerSkin", 0,saveOnCloud);
						
		} 
		else if (modeStore==1)
		{
			if(_preSelectedChar == selectedPlayer)
			{
				selectedPlayer = selectedGoal;
				selectedPlayerSkin = 0;
				SaveProgressManager._instance.SaveInt ("SelectedPlayer", selectedPlayer,saveOnCloud);
				SaveProgressManager._instance.SaveInt ("PlayerSkin", 0,saveOnCloud);
			}
			selectedGoal = _preSelectedChar;
			selectedGoalSkin = 0;
			SaveProgressManager._instance.SaveInt ("SelectedGoal", selectedGoal,saveOnCloud);
			SaveProgressManager._instance.SaveInt ("GoalSkin", 0,saveOnCloud);
		}
		else if (modeStore==2)
		{
			selectedEnemy= _preSelectedChar;
			selectedEnemySkin = 0;
			SaveProgressManager._instance.SaveInt ("SelectedEnemy", selectedEnemy,saveOnCloud);
			SaveProgressManager._instance.SaveInt ("EnemySkin", 0,saveOnCloud);
		}
		loadSkinsAndModelsForCharacters();
	}
	public Sprite GetAvatar(int chara)
	{
		return GameObject.Find ("AvatarsAndImagesStore").GetComponent<AvatarAndImagesScript> ().getAvatar(chara);
	}
	/// <summary>
	/// Adds i to the saved coin count.
	/// </summary>
	public void PurchaseCoins(int i)
	{
		int aux = SaveProgressManager._instance.LoadInt ("COINS");
		aux += i;
		SaveProgressManager._instance.SaveInt ("COINS",aux,saveOnCloud);
	}
	
	//parte de Store
	
	public int getCharPrice(int chara)
	{
		return storeManager.getCharPrice (chara);
	}
	
	public void purchaseChar(int chara,int price)
	{
		storeManager.PurchaseChar (chara, price);
	}
	
	/// <summary>
	/// Sums the disc counts of every stage in every chapter listed by ScenesManager, skipping
	/// negative values such as the -1 seeded by defineSceneDiscMemory.
	/// </summary>
	public int GetDiscs()
	{
		int discos = 0;
		for (int i = 1; i<= ScenesManager.mySM.ChapterScenes.Length; i ++) {
			
			
			for(int j = 1;j<= ScenesManager.mySM.ChapterScenes [i-1].sceneList.Length;j++)
			{
				if(SaveProgressManager._instance.LoadInt ("Chapter:" + i + "Stage:" + j) > -1)
				{
					discos += SaveProgressManager._instance.LoadInt ("Chapter:" + i + "Stage:" + j);
				}
			}
		}
		return discos;
	}
	/// <summary>
	/// Returns true only if every stage of the 1-based chapter has at least 3 discs, stopping at
	/// the first stage below 3. A chapter with no stages returns true.
	/// </summary>
	public bool GotChapterDiscs(int chapter)
	{
		bool hasChapterDisc = true;
		for(int j = 1;j<= ScenesManager.mySM.ChapterScenes [chapter-1].sceneList.Length;j++)
		{
			if(SaveProgressManager._instance.LoadInt ("Chapter:" + chapter + "Stage:" + j) < 3)
			{
				hasChapterDisc = false;
				break;
			}
		}
		return hasChapterDisc;
	}
	/// <summary>
	/// A character counts as owned when its price is 0; returns true only when every character's
	/// price is 0.
	/// </summary>
	public bool PurchasedAllCharacters()
	{
		int cantChars = storeManager.characterAndTexturesList.Length;
		bool hasAll = true;
		for (int i = 0; i < cantChars; i++)
		{
			if(storeManager.characterAndTexturesList[i].price !=0 ){hasAll=false; break;}
		} 
		return hasAll;
	}

	/// <summary>
	/// Returns true only when every skin price of the given character is 0.
	/// </summary>
	public bool PurchasedAllSkinsForCharacter(int character)
	{
		int cantSkins = storeManager.characterAndTexturesList [character].texturePrice.Length;
		bool hasAll = true;
		for (int i = 0; i < cantSkins; i++) 
		{
			if(storeManager.characterAndTexturesList[character].texturePrice[i] != 0){hasAll = false; break;}
		}

		return hasAll;
	}


	//Translation logic

	private XmlDocument xmlTranslations;

	/// <summary>
	/// Looks under the saved language's element for the child named after the Text object, or that
	/// name plus translateID for dynamic texts, and copies its text and fontSize. The system
	/// language is saved first if none is stored, and "English" is used when the language has no
	/// element. If no child matches, textObj comes back unchanged, and a later match overwrites an
	/// earlier one.
	/// </summary>
	public Text Translate (Text textObj, int translateID, bool isDinamicText = false)
	{

		if (!SaveProgressManager._instance.ExistKey ("Language")) 
		{
			SaveProgressManager._instance.SaveString("Language", Application.systemLanguage.ToString(),false);


		}
		
		string language = SaveProgressManager._instance.LoadStr ("Language");
		

				
		XmlNode node = xmlTranslations.GetElementsByTagName (language)[0];

		if (node == null) {
			node = xmlTranslations.GetElementsByTagName ("English")[0];

		}

		XmlNodeList nodes = node.ChildNodes;
		
		if (!isDinamicText) {
			foreach (XmlNode n in nodes) {

				if (n.Name == textObj.name) {
					
					textObj.text = n.InnerText;
					// Each matching node needs a numeric fontSize attribute, or int.Parse throws.
					textObj.fontSize = int.Parse (n.Attributes ["fontSize"].Value);
				}

		
			}
		} else {

			foreach (XmlNode n in nodes) {
				if (n.Name == textObj.name + translateID.ToString ()) {
					textObj.text = n.InnerText;
					textObj.fontSize = int.Parse (n.Attributes ["fontSize"].Value);
				}
			}
		}
		
		return textObj;
	}

	/// <summary>
	/// Runs after each scene load. It clears speedX2 and sets waitPhase back to true if
	/// "TapToStart_t" exists. In build index 1 it fetches StoreManager, refreshes its saved store
	/// data and reloads character assets; in any other scene it clears storeManager.
	/// </summary>
	void OnLevelWasLoaded (int level)
	{
		speedX2 = false;
		if (GameObject.Find ("TapToStart_t") != null) {
			waitPhase = true;
		}
		if (level == 1) {
			storeManager = GameObject.Find ("StoreManager").GetComponent<StoreManager>();
			storeManager.updatePlayerPrefsStore ();



			loadSkinsAndModelsForCharacters();
			
		}else{
			storeManager = null;
		}
	}
}
