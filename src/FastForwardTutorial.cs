/*
 * Runs a tutorial for the double-speed button as a per-frame state machine. Update calls whatever
 * method executeState points to, and each state reassigns it to move on. Start leaves only the
 * copy on the object named "SpeedX2" active. When "Player" enters the trigger,
 * ActivatePreStopForExplain on that copy freezes time and starts the advice clip. Because
 * Time.timeScale is 0, the states move the clips forward by hand using realtimeSinceStartup. Once
 * timeScale reads 2, the tutorial waits for the player's StageClear state, then sets timeScale
 * back to 1 and unlocks Pause.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastForwardTutorial : MonoBehaviour 
{

    private delegate void StateDelegate();
    private StateDelegate executeState;

    private float timeLapsed;
    private float actualTime;
    private float prevTime;

    private Animation anim;
    
    void Start()
    {
        // An instance on any other object adds a fresh copy to SpeedX2 and disables itself; that
        // instance never gets an executeState.
        if (this.gameObject.name != "SpeedX2")
        {
            GameObject.Find("SpeedX2").AddComponent<FastForwardTutorial>();
            this.gameObject.GetComponent<FastForwardTutorial>().enabled = false;
            
        }
        else
        {
            this.executeState = WaitForTapToStart;
            anim = this.gameObject.GetComponent<Animation>();
        }
    }

    void WaitForTapToStart()
    {
        this.gameObject.transform.localScale = new Vector3(0, 1, 1);

        if (GameObject.Find("TapToStart") == null)
        {
            this.timeLapsed = 0;
            this.actualTime = 0;
            this.prevTime = 0;

            if (!GameManager._instance.waitPhase)
            {
                this.executeState = Nothing;
            }
        }
    }
    void Nothing() { }

    void PreStopForExplain()
    {
        Time.timeScale = 0;
        this.gameObject.GetComponent<Button>().enabled = false;

        // A prevTime of 0 marks the first frame after ActivatePreStopForExplain, so that frame
        // adds zero elapsed time. Later frames take the previous frame's actualTime, which gives
        // the real seconds between frames.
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
        this.gameObject.transform.localScale = new Vector3(1, 1, 1);
        // The clip time is driven by hand because timeScale is 0. For example, frames at 10.00 s
        // and 10.02 s advance the clip 0.02 × 1.5 = 0.03 s.
        this.anim["FastForwardAnimAdvice"].time += (this.actualTime - this.prevTime) * 1.5f;

        // The tutorial moves on once the advice clip is no longer reported as playing.
        if (!anim.IsPlaying ("FastForwardAnimAdvice")) 
        {
            this.executeState = StopForExplain;	
        }
    }

    void StopForExplain()
    {
        this.gameObject.GetComponent<Button>().enabled = true;


        if (!anim.IsPlaying("FastForwardAnim"))
        {
            this.anim.Play("FastForwardAnim");
        }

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
        this.anim["FastForwardAnim"].time += (this.actualTime - this.prevTime);


        // The state advances only when Time.timeScale is exactly 2, set from outside this class.
        // The button enabled above is re-enabled every frame until then.
        if (Time.timeScale == 2)
        {
            this.anim.Stop();
            this.executeState = DisabledTutorial;
        }
    }

    void DisabledTutorial()
    {
        if (GameObject.Find("Player").GetComponent<Character>().acutualState == Character.states.StageClear)
        {
            this.executeState = FinishTutorial;
        }
    }

    void FinishTutorial()
    {
        GameObject.Find("Pause").GetComponent<Button>().interactable = true;
        Time.timeScale = 1;
        this.executeState = Nothing;
    }

    void Update()
    {
        this.executeState();
    }

    /// <summary>
    /// Returns to waiting for the start screen and clears the shared GameManager.speedX2 flag.
    /// </summary>
    public void Reset()
    {
        this.executeState = WaitForTapToStart;
        GameManager.speedX2 = false;
    }

    public void ActivatePreStopForExplain()
    {
        Time.timeScale = 0;
        GameObject.Find("Pause").GetComponent<Button>().interactable = false;
        this.executeState = PreStopForExplain;
        timeLapsed = 0;
        // Zeroing prevTime makes the first PreStopForExplain frame count from now instead of from
        // an old timestamp.
        prevTime = 0;
        anim.Play("FastForwardAnimAdvice");
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.name == "Player")
        {
            GameObject.Find("SpeedX2").GetComponent<FastForwardTutorial>().ActivatePreStopForExplain();
        }
    }
}
