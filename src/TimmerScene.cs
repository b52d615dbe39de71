/*
 * Computes a level score that falls from 1800 toward 0 as play time passes. A state delegate that
 * Update switches between waiting, counting and ending drives it. Start has to run first to find
 * the Character and set the wait state. Each frame after that, Update picks the state from
 * GameManager's wait flag and the character's stage-clear state, then runs it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class TimmerScene : MonoBehaviour
{
	private float timmer;
	public float levelMaxTime = 180f;
	private int timeScore  = 10;
	public bool topScore;
	public int score;

	delegate void StateDelegate();
	StateDelegate executeState;
	private Character character;
	private bool ended;
	


	void WaitPhase ()
	{
		timmer = 0;
		if (!GameManager._instance.waitPhase) {
			executeState = RunTimmer;
		}
	}

	void RunTimmer ()
	{
		// At 180 s or more the score stays at 0. Otherwise, 30.2 s elapsed gives round((180 -
		// 30.2) * 10) = 1498.
		if (timmer >= 180) {
			score = 0;
		} else {
			// Time.deltaTime is scaled, so at timeScale 2 half of it is added to track real time.
			// At any other scale, such as 0 while paused, the timer does not advance.
			if (Time.timeScale == 1) {
				timmer += Time.deltaTime;
			} else if (Time.timeScale == 2) {
				timmer += (Time.deltaTime / 2);
			}
		

			float difference = 180 - timmer;
			difference = difference * 10;
			difference = Mathf.Round (difference);
			score = (int)difference;
		}
	}

	void End()
	{
	}

	// Use this for initialization
	void Start ()
	{	
		character = FindObjectOfType (typeof(Character)) as Character;
		this.executeState = WaitPhase;
	}
	
	// Update is called once per frame
	void Update ()
	{	
		// The wait phase takes priority unless the stage is cleared, and WaitPhase resets the
		// timer to 0 each frame.
		if (GameManager._instance.waitPhase && character.acutualState !=Character.states.StageClear) {
			executeState=WaitPhase;
		}
		if(character.acutualState == Character.states.StageClear){
			if (!ended) {
				executeState = End;
			}
		}


		executeState ();
	}
}
