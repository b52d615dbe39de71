/*
 * Drives a tap tutorial on the platform flagged plataformForTutorial as a per-frame state machine.
 * It waits for the start screen, lets play run for stopTime seconds, then freezes time and locks
 * Pause, Restart and SpeedX2. While frozen, it slides the hand from the camera's x,y to its placed
 * position as the mask shrinks around the platform, then loops the tap clip chosen by taps. Each
 * timed state checks whether the platform has reached the colour matching taps (blue, red or
 * yellow) and jumps to FinishTutorial. FinishTutorial restores the last non-zero timeScale that
 * Update records and unlocks the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHand : MonoBehaviour
{
	private delegate void StateDelegate();
	private StateDelegate executeState;

	/// <summary>
	/// taps picks both the target colour and the clip. Values outside 1–3 never reach
	/// FinishTutorial through a colour check.
	/// </summary>
	public int taps;
	
	public GameObject TargetPlataform;
	public float stopTime = 1.5f;
	
	private float timeLapsed;
	private float actualTime;
	private float prevTime;

	private GameObject handPointing;
	
	private Animator anim;
	
	private Vector3 StartPosition;
	private Vector3 EndPosition;
	private float _prevTimeScale;
	private AnimationState animstate;
	private GameObject mask;
    private GameObject player;

	
	void Start ()
	{
        this.player = GameObject.FindGameObjectWithTag("Player");
		handPointing = this.gameObject.transform.GetChild (0).gameObject;
		mask = handPointing.transform.GetChild (0).gameObject;
		
		// The first object tagged Plataform, named exactly "Plataform" and flagged for the
		// tutorial wins. If none matches, the inspector value stays.
		GameObject [] plataforms = GameObject.FindGameObjectsWithTag("Plataform");
		foreach (GameObject p in plataforms) 
		{
			if (p.name == "Plataform") 
			{
				if (p.GetComponent<Plataform>().plataformForTutorial)
				{
					this.TargetPlataform = p;
					break;
				}
			}
		}
		
		anim = this.gameObject.GetComponent<Animator>();
		anim.Stop();
		anim.enabled = false;
		
		// The hand's scene position is recorded as the end point of its slide before it is moved.
		EndPosition = this.gameObject.transform.position;
		handPointing.SetActive(false);

		// The mask starts at 500. PreStopForExplain later lerps it from 200 down to 73.
		mask.gameObject.transform.localScale = new Vector3 (500, 500, 500);
		
		this.executeState = WaitForTapToStart;
	}

	void WaitForTapToStart()
	{
		if (GameObject.Find("TapToStart") == null)
		{
			this.timeLapsed = 0;
			this.actualTime = 0;
			this.prevTime = 0;

			if (!GameManager._instance.waitPhase)
			{
				this.executeState = Delay;	
			}

		}
	}
	
	void Delay()
	{
		// Delay counts scaled game time, so at timeScale 2 it ends after half as many real
		// seconds.
		timeLapsed += Time.deltaTime;

		if(taps == 1)
		{
			if (TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "blue")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 2)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "red")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 3)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "yellow")
			{
				this.executeState = FinishTutorial;
			}
		}
		
		
		if (timeLapsed >= stopTime)
		{
			StartPosition = new Vector3 (GameObject.Find("Main Camera").transform.position.x, GameObject.Find("Main Camera").transform.position.y, EndPosition.z);
			
			this.gameObject.transform.position = StartPosition;
			GameObject.Find("Pause").GetComponent<Button>().interactable = false;
			GameObject.Find("Restart").GetComponent<Button>().interactable = false;
			GameObject.Find("SpeedX2").GetComponent<Button>().interactable = false;
			this.executeState = WaitPhase;	
			// With timeScale at 0, deltaTime stays 0, so the later states time themselves with
			// realtimeSinceStartup.
			Time.timeScale = 0;
			timeLapsed = 0;
		}
	}

	void WaitPhase()
	{
		Time.timeScale = 0;
		
		// A prevTime of 0 means the first frame adds no elapsed time; after that, the delta is the
		// real time since the previous frame.
		if (this.prevTime == 0)
		{
			this.prevTime = Time.realtimeSinceStartup;
		}
		else
		{
			this.prevTime = this.actualTime;
		}

		if(taps == 1)
		{
			if (TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "blue")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 2)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "red")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 3)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "yellow")
			{
				this.executeState = FinishTutorial;
			}
		}

		this.actualTime = Time.realtimeSinceStartup;
		this.timeLapsed += (this.actualTime - this.prevTime);

		// The hand is shown once a little over 0.3 real seconds have passed. Zeroing prevTime
		// restarts the clock for the next state.
		if (this.timeLapsed > 0.3f)
		{	
			this.handPointing.SetActive(true);
			this.timeLapsed = 0;
			this.prevTime = 0;
			this.executeState = PreStopForExplain;
		}
	}

	void PreStopForExplain()
	{
		Time.timeScale = 0;
		
		if (this.prevTime == 0)
		{
			this.prevTime = Time.realtimeSinceStartup;
		}
		else
		{
			this.prevTime = this.actualTime;
		}
		this.actualTime = Time.realtimeSinceStartup;
		this.timeLapsed += (this.actualTime - this.prevTime);
		// Lerp clamps t to 1, and the 1.5 factor finishes the slide at about 0.67 s. For example,
		// at 0.4 s t is 0.6. The hand then rests at EndPosition until the state ends at 1 s.
		this.gameObject.transform.position = Vector3.Lerp(StartPosition, EndPosition, timeLapsed* 1.5f);
		this.gameObject.transform.localScale = Vector3.Lerp(new Vector3(2.0f,2.0f,1), new Vector3(1,1,1), timeLapsed*1.5f);
		mask.transform.localScale = Vector3.Lerp(new Vector3(200,200,200), new Vector3(73,73,73), timeLapsed*1.5f);
		mask.transform.position = new Vector3(TargetPlataform.transform.position.x, TargetPlataform.transform.position.y, -3);

		if(taps == 1)
		{
			if (TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "blue")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 2)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "red")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 3)
		{
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "yellow")
			{
				this.executeState = FinishTutorial;
			}
		}

		if (timeLapsed >= 1)
		{	
			this.timeLapsed = 0;
			this.prevTime = 0;
			this.executeState = StopForExplain;	
		}
	}
	
	/// <summary>
	/// There is no timed exit here. The state keeps playing the tap clip until the platform shows
	/// the target colour.
	/// </summary>
	void StopForExplain()
	{
		GameObject.Find("Pause").GetComponent<Button>().interactable = false;
		if (this.prevTime == 0)
		{
			this.prevTime = Time.realtimeSinceStartup;
		}
		else
		{
			this.prevTime = this.actualTime;
		}
		
		
		this.actualTime = Time.realtimeSinceStartup;
		this.timeLapsed += (this.actualTime - this.prevTime);
		
		anim.enabled = true;
		
		if(taps == 1)
		{
			this.anim.Play("hand_tap1");
			if (TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "blue")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 2)
		{
			this.anim.Play("hand_tap2");
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "red")
			{
				this.executeState = FinishTutorial;
			}
		}
		else if(taps == 3)
		{
			this.anim.Play("hand_tap3");
			if(TargetPlataform.GetComponent<Plataform>().GetCurrentColorString() == "yellow")
			{
				this.executeState = FinishTutorial;
			}
		}
	}
	
	void FinishTutorial()
	{
		anim.SetBool("Exit",true);
		GameObject.Find("Pause").GetComponent<Button>().interactable = true;
		GameObject.Find("Restart").GetComponent<Button>().interactable = true;
		GameObject.Find("SpeedX2").GetComponent<Button>().interactable = true;
		// _prevTimeScale holds the last non-zero timeScale, so play resumes at 1 or 2, whichever
		// it was before the freeze.
		Time.timeScale = this._prevTimeScale;
		this.executeState = Nothing;
		this.gameObject.transform.Find ("Hand_Pointing").gameObject.SetActive (false);
	}
	
	void Nothing(){ }

	void Update ()
	{
		// The value is recorded before the state runs, so the frame that sets timeScale to 0 does
		// not overwrite it.
		if (Time.timeScale != 0)
		{
			_prevTimeScale = Time.timeScale;
		}
		
		this.executeState();
	}
	
	/// <summary>
	/// Clears the Exit flag, hides the hand and returns to waiting. It does not touch timeScale or
	/// the three buttons.
	/// </summary>
	public void Reset()
	{
		anim.SetBool("Exit",false);
		this.gameObject.transform.Find ("Hand_Pointing").gameObject.SetActive (false);
		this.executeState = WaitForTapToStart;
		GameManager.speedX2 = false;
	}
}
