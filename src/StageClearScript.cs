/*
 * Builds and runs the stage-clear screen. Start hides the gameplay canvas and cameras and shows
 * the stage-clear canvas. It clones the player and goal models onto the UI layer and starts their
 * StageClear animation, lowers the shown coin total by the disc coins and sets up the ad-reward
 * button, then starts AnimatingStageClear. That coroutine reveals each obtained disc in turn,
 * adding its score and coins back. It then counts the score up to the time score, shows a
 * top-score badge if one was earned and launches fireworks sized by the disc count. Update only
 * disables the ad button while the network is unreachable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class StageClearScript : MonoBehaviour {
	private GameObject ImageDisc1;
	private GameObject ImageDisc2;
	private GameObject ImageDisc3;
	private GameObject coins;
	private bool partDisc1;
	private bool partDisc2;
	private bool partDisc3;
	private int discs;
	private float timer = 0;
	private float timeScore;
	private bool fireworksActivated;
	private Animator goalAnim;
	private Animator playerAnim;
	private GameObject adReward;
	private GameObject scoreText;
	private int startScore;
	private GameObject scoreplus;
	private Animator scorePlusAnim;
	private GameObject topscore;
	private Color active = new Color(1f,1f,1f);
	private Color inactive = new Color(0.3f,0.3f,0.3f);
	private float duration = 3f;

	// Use this for initialization
	void Start () {
		coins = GameObject.Find ("Coins");
		// The shown coins start below the saved total by the disc reward, so each disc reveal
		// below can add cantCoinsForDisc back; with 2 discs, 10 coins per disc and 150 saved, the
		// label shows 130 and ends at 150.
		GameObject.Find ("CoinsText").GetComponent<Text> ().text = (SaveProgressManager._instance.LoadInt("COINS") - GameManager.obtainedDiscs * GameManager._instance.cantCoinsForDisc).ToString();
		discs = GameManager.obtainedDiscs;
		scoreText = GameObject.Find ("SceneScore");
		timeScore = GameObject.Find ("TimmerScene").GetComponent<TimmerScene> ().score;
		GameObject.Find ("SceneCanvas").SetActive (false);
		GameObject.Find ("Main Camera").SetActive (false);
		GameObject.Find ("BackgroundCamera").SetActive (false);
		gameObject.transform.FindChild ("StageClearCanvas").gameObject.SetActive (true);
		scoreplus = GameObject.Find ("objectScore");
		scorePlusAnim = scoreplus.GetComponent<Animator> ();

		GameObject player = Object.Instantiate (GameObject.Find ("playerFBX"));
		GameObject goal = Object.Instantiate (GameObject.Find ("goalFBX"));
		// Layer 5 is Unity's built-in UI layer, so the copies render with the stage-clear canvas
		// after the scene cameras are turned off.
		player.layer = 5;
		goal.layer = 5;
		player.transform.SetParent (GameObject.Find ("PlayerStageClear").transform);
		goal.transform.SetParent (GameObject.Find ("GoalStageClear").transform);
		player.transform.localPosition = new Vector3(0,0,0);
		player.transform.Rotate(new Vector3(0,95,0));
		goal.transform.localPosition = new Vector3(0,0,0);
		goal.transform.localRotation = new Quaternion(0,0,0,1);
		player.transform.localScale = new Vector3(1,1,1);
		goal.transform.localScale = new Vector3(1,1,1);

		playerAnim = player.GetComponent<Animator> ();
		goalAnim = goal.GetComponent<Animator> ();
		// Root motion is off so the clips cannot move the models from their anchors, and a
		// zero-length CrossFade switches both animators straight to the StageClear state.
		goalAnim.applyRootMotion = false;
		playerAnim.applyRootMotion = false;
		playerAnim.CrossFade ("StageClear", 0f);
		goalAnim.CrossFade ("StageClear", 0f);

		ImageDisc1 = GameObject.Find ("ImageDisc1");
		ImageDisc2 = GameObject.Find ("ImageDisc2");
		ImageDisc3 = GameObject.Find ("ImageDisc3");

		// startScore is still 0 here, so the text reads Score: 0 until the first disc is revealed.
		scoreText.GetComponent<Text> ().text = "Score: " + startScore.ToString ();
		adReward = GameObject.Find ("adReward");
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			adReward.GetComponent<Button> ().interactable = true;
			adReward.GetComponent<Image> ().color = active;
		} else {
			adReward.GetComponent<Button> ().interactable = false;
			adReward.GetComponent<Image> ().color = inactive;
		}
		// The button is hidden entirely when no rewarded video is available, whatever the
		// connectivity.
		if (!GameManager._instance.getRewardedVideoAviability) {
			adReward.SetActive (false);
		}
		StartCoroutine(AnimatingStageClear(timeScore));
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds (1f);
	}

	// Update is called once per frame
	void Update () {
		// Only loss of connection is acted on each frame; regaining it does not re-enable the
		// button here.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			adReward.GetComponent<Button> ().interactable = false;
			adReward.GetComponent<Image> ().color = inactive;
		}
	}


	/// <summary>
	/// Each disc step waits on the one before, so discs appear in order with 0.3 s gaps and 0.5 s
	/// per reveal; disc scores are fixed steps of 1000, 2000 and 3000 rather than additions to
	/// totalScore.
	/// </summary>
	IEnumerator AnimatingStageClear(float totalScore){
		
		SoundManager.mySM.getAudioSourceMusic().volume = 1f;

		if (ImageDisc1 != null && discs >= 1) {
			ImageDisc1.GetComponent<Animation> ().Play ("StageClearDisc");
			yield return new WaitForSeconds (0.5f);
			// The part flags ensure each disc's score, particles, sound and coin increment happen
			// once.
			if (partDisc1 == false) {
				scorePlusAnim.Play ("Disc");
				startScore = 1000;
				scoreText.GetComponent<Text> ().text = "Score: " + startScore.ToString ();
				ImageDisc1.GetComponentInChildren<ParticleSystem> ().Play ();
				partDisc1 = true;
				SoundManager.mySM.playStageClearDiscSound1 ();
				coins.GetComponentInChildren<Animation> ().Play("CoinsStageClearAnim");
				coins.GetComponentInChildren<ParticleSystem> ().Play ();
				// The coin count is read back from the label and incremented, so the label text
				// serves as the running total.
				int coinsValue = int.Parse (GameObject.Find ("CoinsText").GetComponent<Text> ().text);
				coinsValue += GameManager._instance.cantCoinsForDisc;
				GameObject.Find ("CoinsText").GetComponent<Text> ().text = coinsValue.ToString();
			}
		}

		if (ImageDisc2 != null && discs >= 2) {
			yield return new WaitForSeconds (.3f);
			ImageDisc2.GetComponent<Animation> ().Play ("StageClearDisc");
			yield return new WaitForSeconds (0.5f);
			if (partDisc2 == false) {
				scorePlusAnim.Play ("Disc");
				startScore = 2000;
				scoreText.GetComponent<Text> ().text = "Score: " + startScore.ToString ();
				ImageDisc2.GetComponentInChildren<ParticleSystem> ().Play ();
				partDisc2 = true;
				SoundManager.mySM.playStageClearDiscSound2 ();
				coins.GetComponentInChildren<Animation> ().Play("CoinsStageClearAnim");
				coins.GetComponentInChildren<ParticleSystem> ().Play ();
				int coinsValue = int.Parse(GameObject.Find ("CoinsText").GetComponent<Text> ().text);
				coinsValue += GameManager._instance.cantCoinsForDisc;
				GameObject.Find ("CoinsText").GetComponent<Text> ().text = coinsValue.ToString();
			}
		}

		// The third disc requires exactly three discs, while the first two use at-least checks.
		if (ImageDisc3 != null && discs == 3) {
			yield return new WaitForSeconds (.3f);
			ImageDisc3.GetComponent<Animation> ().Play ("StageClearDisc");
			yield return new WaitForSeconds (0.5f);
			if (partDisc3 == false) {
				scorePlusAnim.Play ("Disc");
				startScore = 3000; 
				scoreText.GetComponent<Text> ().text = "Score: " + startScore.ToString ();
				ImageDisc3.GetComponentInChildren<ParticleSystem> ().Play ();
				partDisc3 = true;
				SoundManager.mySM.playStageClearDiscSound3 ();
				coins.GetComponentInChildren<Animation> ().Play("CoinsStageClearAnim");
				coins.GetComponentInChildren<ParticleSystem> ().Play ();

				int coinsValue = int.Parse(GameObject.Find ("CoinsText").GetComponent<Text> ().text);
				coinsValue += GameManager._instance.cantCoinsForDisc;
				GameObject.Find ("CoinsText").GetComponent<Text> ().text = coinsValue.ToString();
			}
		}
		yield return new WaitForSeconds (1f);
		// With 3 discs and a totalScore of 4500, start is 3000 and after 1.5 s the label shows
		// 3750.
		int start = startScore;
		// timer gains deltaTime/3 a frame, so the score counts up from start to totalScore in 3 s.
		// Lerp clamps at 1, so the last step gives totalScore.
		while (timer <= 1) {
			scoreplus.GetComponent<Text> ().text = "Time Score";
			timer += Time.deltaTime / 3;
			startScore = (int)Mathf.Lerp (start, totalScore, timer);
			scoreText.GetComponent<Text>().text = "Score: " + startScore.ToString ();
			yield return null;
		}
		yield return new WaitForSeconds (1f);
		// After the loop startScore is set to the total cast to int, while the label shows the
		// float totalScore itself.
		startScore = (int)totalScore;
		yield return new WaitForSeconds (1f);
		scoreplus.SetActive (false);
		scoreText.GetComponent<Text>().text = "Score: " + totalScore.ToString ();
		// The badge image is enabled only when TimmerScene reports a new top score.
		if (GameObject.Find ("TimmerScene").GetComponent<TimmerScene> ().topScore) {

			topscore = GameObject.Find ("topScore");
			topscore.GetComponent<Image> ().enabled = true;
			topscore.GetComponent<Animation>().Play("NewTopScore");

		}
		yield return new WaitForSeconds (0.3f);
		// The fireworks are launched once.
		if (!fireworksActivated) {
			fireworksActivated = true;
			yield return new WaitForSeconds (1f);
			// Firework size follows the disc count: three discs play BigFireworks, two play
			// MediumFireworks and one plays SmallFireworks, while none skips both the fireworks
			// and the explosion sounds.
			if (discs == 3) {
				SoundManager.mySM.playFireworkLaunchSound ();
				ParticleSystem[] pList = GameObject.Find ("BigFireworks").GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem p in pList) {
					p.Play ();
				}
			}
			if (discs == 2) {
				SoundManager.mySM.playFireworkLaunchSound ();
				ParticleSystem[] pList = GameObject.Find ("MediumFireworks").GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem p in pList) {
					p.Play ();
				}
			}
			if (discs == 1) {
				SoundManager.mySM.playFireworkLaunchSound ();
				ParticleSystem[] pList = GameObject.Find ("SmallFireworks").GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem p in pList) {
					p.Play ();
				}
			}
			// Four explosion sounds follow the launch 1 s later, spaced 0.3 s apart.
			if (discs > 0) {
				yield return new WaitForSeconds (1f);
				SoundManager.mySM.playFireworkExplosionSound ();
				yield return new WaitForSeconds (0.3f);
				SoundManager.mySM.playFireworkExplosionSound ();
				yield return new WaitForSeconds (0.3f);
				SoundManager.mySM.playFireworkExplosionSound ();
				yield return new WaitForSeconds (0.3f);
				SoundManager.mySM.playFireworkExplosionSound ();

				if (discs == 3) {
					// With three discs the launch-and-explosion sound pair repeats every 3 s with
					// no exit for as long as the coroutine runs.
					while (true) {
						yield return new WaitForSeconds (2f);
						SoundManager.mySM.playFireworkLaunchSound ();
						yield return new WaitForSeconds (1f);
						SoundManager.mySM.playFireworkExplosionSound ();
					}
				}
			}
		}
	}
}
