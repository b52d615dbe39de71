/*
 * Runs the end-of-stage goal. Start clones a goal model (GameManager's, when it holds one) under
 * this object, textures it and plays its greeting animation. When a player in the Run state
 * touches the trigger, OnTriggerStay saves the best disc count and stage score, unlocks the next
 * stage and pays coins per disc. For a signed-in user it also reports leaderboard scores and
 * achievements, then sets stageClear. From then on Update freezes sliding platforms, plays the
 * cheer and opens the stage-clear canvas on a click or after four seconds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class Goal : MonoBehaviour {
	public string nextLevel;
	/// <summary>
	/// Seconds since the stage was cleared; Update compares it with 4.0.
	/// </summary>
	float waitTime = 0;
	/// <summary>
	/// Set by OnTriggerStay; switches Update into its stage-clear branch.
	/// </summary>
	bool stageClear = false;
	AudioSource bgMusic;
	public GameObject goalFBX;
	public Texture goalTexture;
	Animator anim;
	GameObject confeti1;
	GameObject confeti2;
	GameObject confetiLine;
	GameObject timmerObject;
	public bool invertedGravity = false;


	// Use this for initialization
	void Start () {
		timmerObject = GameObject.Find ("TimmerScene");

		confetiLine = GameObject.Find ("FinishParticle3");

		// GameManager's model and texture override the inspector ones when it holds a model.
		if (GameManager._instance.goalFBX != null) {
			goalFBX = GameManager._instance.goalFBX;
			goalTexture = GameManager._instance.goalTexture;
		}

		// The field is replaced by the scene clone, so the rest of Start, including the Animator
		// lookup, works on the instance and not on the asset.
		goalFBX = Instantiate(goalFBX);
		goalFBX.name = "goalFBX";
		goalFBX.transform.SetParent(gameObject.transform);
		float capsuleRadius = gameObject.GetComponent<CapsuleCollider>().radius;
		// Lowers the model by the capsule radius from this object's position, e.g. radius 0.5 at y
		// 3 puts it at y 2.5.
		goalFBX.transform.position = new Vector3(gameObject.transform.position.x,gameObject.transform.position.y - capsuleRadius,gameObject.transform.position.z);
		goalFBX.transform.localScale = new Vector3(1,1,1);

		if (invertedGravity) {
			// The model is parented before this rotation, so it turns with this object and ends
			// upside down for inverted gravity.
			gameObject.transform.Rotate (0, 0, 180);
		}

		Renderer rend = goalFBX.GetComponentInChildren<Renderer>();
		rend.material.mainTexture = goalTexture;

		anim = goalFBX.GetComponent<Animator>();
		anim.runtimeAnimatorController = GameManager._instance.animatorGoal;
		anim.CrossFade("GoalHi", 0.1f);
	}

	
	// Update is called once per frame
	void Update () {
		if (stageClear) {
			// Runs on every frame while cleared, so any platform enabled later is switched off
			// again.
			SlidingTouch[] plataforms = GameObject.FindObjectsOfType<SlidingTouch>();
			foreach (SlidingTouch plataform in plataforms)
			{
				plataform.enabled = false;
			}
			anim.CrossFade("GoalCheer", 0f);
			waitTime += Time.deltaTime;
			// Restores normal time scale and music speed on each frame of the cleared state.
			Time.timeScale = 1;
			SoundManager.mySM.changeSpeedMusic(1.0f);
			// A press of mouse button 0, or four seconds since clearing (about 240 frames at 60
			// fps), opens the canvas; past four seconds the call repeats on every frame.
			if (Input.GetMouseButtonDown (0) || waitTime >= 4.0f) {
				GameObject.Find("HUD").GetComponent<HUD>().ActivateStageClearCanvas();
			}
		}

	}

	/// <summary>
	/// Sums the saved scores under stage keys 0 to 15 of the current chapter, 16 keys in all. Any
	/// saved score above 4800 is overwritten with 0 and counted as 0, e.g. 3000, 5000 and 1200 give
	/// 4200.
	/// </summary>
	int calculateChapterScore()
	{
		int totalChapterScore = 0;
		int stageScore = 0;
		for(int i = 0; i <= 15; ++i)
		{
			stageScore = SaveProgressManager._instance.LoadInt("Score:"+(GameManager._instance.currentChapter + 1)+":"+(i));
			if(stageScore > 4800)
			{
				SaveProgressManager._instance.SaveInt("Score:"+(GameManager._instance.currentChapter + 1)+":"+(i), 0, false);
				stageScore = 0;
			}
			totalChapterScore += stageScore;
		}
		
		Debug.Log(totalChapterScore);
		
		return totalChapterScore;
	}

	/// <summary>
	/// Unity calls this on every physics step while a collider stays inside, so only the Player tag
	/// and the Run state gate the body.
	/// </summary>
	void OnTriggerStay(Collider coll){
		if (coll.gameObject.tag == "Player" && coll.gameObject.GetComponent<Character>().acutualState == Character.states.Run) {
			SoundManager.mySM.getAudioSourceMusic().volume = 0.8f;
			GameObject.Find("HUD").GetComponent<HUD>().DeactivateFastButton();
			Time.timeScale = 1;

			// Best disc count so far for this stage, stored under
			// "Chapter:<chapter+1>Stage:<level+1>".
			int savedDiscs = SaveProgressManager._instance.LoadInt("Chapter:"+(GameManager._instance.currentChapter+1)+"Stage:"+(GameManager._instance.currentLvl+1));
			int obtainedDiscs = coll.gameObject.GetComponent<Character>().disc;
			GameManager.obtainedDiscs = obtainedDiscs;

			// Only player indexes 0, 1, 4 and 5 have a voice line; any other index plays none.
			switch(GameManager._instance.selectedPlayer)
			{
				case 0:
					SoundManager.mySM.rockoVoice1();
					break;
				
				case 1:
					SoundManager.mySM.cindyVoice1();
					break;
				
				case 4:
					SoundManager.mySM.alvinVoice1();
					break;

				case 5:
					SoundManager.mySM.roxyVoice1();
					break;
			}

			// Read before the new best is saved, and again as currentDiscs after it. Each
			// threshold check below fires only when the value moves from under to at-or-over a
			// threshold between the two reads, e.g. 9 then 10 reports the 10-disc achievement.
			int totalDiscs = GameManager._instance.GetDiscs();


			// Only a higher count replaces the saved best.
			if(obtainedDiscs > savedDiscs)
			{
				SaveProgressManager._instance.SaveInt("Chapter:"+(GameManager._instance.currentChapter+1)+"Stage:"+(GameManager._instance.currentLvl+1), 
																		obtainedDiscs, true);
			}
			// Opens the following stage by turning a stored -1 into 0. For example, currentLvl 13
			// writes Stage:15, while currentLvl 14 would need Stage:16 and is skipped.
			if(GameManager._instance.currentLvl + 2 <= 15)
			{
				if(SaveProgressManager._instance.LoadInt("Chapter:"+(GameManager._instance.currentChapter+1)+"Stage:"+(GameManager._instance.currentLvl + 2)) == -1)
				{
					SaveProgressManager._instance.SaveInt("Chapter:"+(GameManager._instance.currentChapter+1)+"Stage:"+(GameManager._instance.currentLvl + 2), 
					                                      0, true);
				}
			}

			int coins = GameManager._instance.GetCoinsValue();
			// Coins are paid for every disc of this run, best or not, e.g. 3 discs at 10 coins
			// each add 30.
			coins += obtainedDiscs * GameManager._instance.cantCoinsForDisc;
			GameManager._instance.SetCoinsValue(coins);

			coll.gameObject.GetComponent<Character>().stageClear();

			// Hands control to Update's stage-clear branch.
			stageClear = true;

			confetiLine.GetComponent<ParticleSystem>().Play();

			//checkear puntaje para el leaderboard

			int currentDiscs = GameManager._instance.GetDiscs();
			int currentTimmerScore = timmerObject.GetComponent<TimmerScene>().score;
			// Stage score is the timer score plus 1000 per disc, e.g. 1800 + 3 × 1000 = 4800, the
			// highest value calculateChapterScore keeps.
			int newScore = currentTimmerScore + (obtainedDiscs * 1000);
			// The score key uses currentLvl + 1, as the disc key does, and
			// calculateChapterScore reads these same keys.
			int previousScore = SaveProgressManager._instance.LoadInt("Score:" + (GameManager._instance.currentChapter + 1) + ":" + (GameManager._instance.currentLvl + 1));
			// The timer's score is replaced by the combined score whether or not it is a best.
			timmerObject.GetComponent<TimmerScene>().score = newScore;
			if(previousScore < newScore)
			{
				timmerObject.GetComponent<TimmerScene>().topScore = true;
				SaveProgressManager._instance.SaveInt ("Score:" + (GameManager._instance.currentChapter + 1) + ":" + (GameManager._instance.currentLvl + 1), 
				                                       newScore, false);

				// Computed after the SaveInt above, so the chapter total includes this new best.
				int totalChapterScore = calculateChapterScore();
				
				// Only chapters 1 to 4 have leaderboards, and the result callbacks ignore success.
				if(Social.localUser.authenticated)
				{
					if(GameManager._instance.currentChapter + 1 == 1)
					{
						Social.ReportScore(totalChapterScore, "LEADERBOARD_CHAPTER_1_ID", (bool success) => {});
					}else if(GameManager._instance.currentChapter + 1 == 2)
					{
						Social.ReportScore(totalChapterScore, "LEADERBOARD_CHAPTER_2_ID", (bool success) => {});
					}else if(GameManager._instance.currentChapter + 1 == 3)
					{
						Social.ReportScore(totalChapterScore, "LEADERBOARD_CHAPTER_3_ID", (bool success) => {});
					}else if(GameManager._instance.currentChapter + 1 == 4)
					{
						Social.ReportScore(totalChapterScore, "LEADERBOARD_CHAPTER_4_ID", (bool success) => {});
					}
				}
			}

			// Achievements are reported only for a signed-in user, each at 100 percent, which
			// completes it.
			if(Social.localUser.authenticated)
			{

			//Reportar Colleccionidadades
			if(totalDiscs < 10 && currentDiscs >= 10){
				Social.ReportProgress("ACHIEVEMENT_DISCS_10_ID", 100.0f, (bool success) => {});
			}
			if(totalDiscs < 25 && currentDiscs >= 25){
				Social.ReportProgress("ACHIEVEMENT_DISCS_25_ID", 100.0f, (bool success) => {});
			}
			if(totalDiscs < 50 && currentDiscs >= 50){
				Social.ReportProgress("ACHIEVEMENT_DISCS_50_ID", 100.0f, (bool success) => {});
			}
			if(totalDiscs < 100 && currentDiscs >= 100){
				Social.ReportProgress("ACHIEVEMENT_DISCS_100_ID", 100.0f, (bool success) => {});
			}

			//Reportar CAPÍTULOS COMPLETADOS
			if(GameManager._instance.GotChapterDiscs(GameManager._instance.currentChapter + 1)){
				// currentChapter is zero-based here, while GotChapterDiscs above was passed it
				// one-based; chapter 0 maps to the chapter 1 achievement.
				if(GameManager._instance.currentChapter == 0){
					Social.ReportProgress("ACHIEVEMENT_CHAPTER_1_ID", 100.0f, (bool success) => {});
				}else if(GameManager._instance.currentChapter == 1){
					Social.ReportProgress("ACHIEVEMENT_CHAPTER_2_ID", 100.0f, (bool success) => {});
				}else if(GameManager._instance.currentChapter == 2){
					Social.ReportProgress("ACHIEVEMENT_CHAPTER_3_ID", 100.0f, (bool success) => {});
				}else if(GameManager._instance.currentChapter == 3){
					Social.ReportProgress("ACHIEVEMENT_CHAPTER_4_ID", 100.0f, (bool success) => {});
				}
			}

			//Reportar COLLECCIONISTA
			if(GameManager._instance.GotChapterDiscs(1) && GameManager._instance.GotChapterDiscs(2) &&
			   GameManager._instance.GotChapterDiscs(3) && GameManager._instance.GotChapterDiscs(4))
			{
				// Requires GotChapterDiscs to hold for chapters 1 through 4.
				Social.ReportProgress("ACHIEVEMENT_COLLECTOR_ID", 100.0f, (bool success) => {});
			}

			//Reportar SPEEDRUNNER
			if(totalDiscs < 30 && currentDiscs >= 30){
				// Speedrunner thresholds reuse the before and after disc counts, so each is
				// reported on the run that crosses it.
				Social.ReportProgress("ACHIEVEMENT_SPEEDRUNNER_30_ID", 100.0f, (bool success) => {});
			}
			if(totalDiscs < 75 && currentDiscs >= 75){
				Social.ReportProgress("ACHIEVEMENT_SPEEDRUNNER_75_ID", 100.0f, (bool success) => {});
			}
			if(totalDiscs < 120 && currentDiscs >= 120){
				Social.ReportProgress("ACHIEVEMENT_SPEEDRUNNER_120_ID", 100.0f, (bool success) => {});
			}

			}

		}
	}
}
