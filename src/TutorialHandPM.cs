/*
 * Runs the slide-platform tutorial. Start looks up the target platform, background, goal, player
 * and disco objects by name or tag. WaitForTapToStart ends in the idle Nothing state; the freeze
 * begins only when a child TriggerTutorial calls ChildTriggerEnter. StopForExplain then runs every
 * frame, showing the three hand sprites and playing hand_PM until SlidePlataform reaches its first
 * child's position. It then switches to TutorialEnded, which undoes the freeze.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandPM : MonoBehaviour {

	private delegate void StateDelegate();
	private StateDelegate executeState;
	
	public GameObject TargetPlataform;
	private GameObject handPointing;

	private Vector3 StartPosition;
	private Vector3 EndPosition;

	private GameObject tiggerTutorial;
	private Animator anim;

	private float timeLapsed;
	private float actualTime;
	private float prevTime;
	private float _prevTimeScale;

	//STOP
	private GameObject[] discos;
	private GameObject background;
	private GameObject goal;
	private GameObject player;
	
	private float playerSpeed;
	private int playerDir;
	private float playerFirstSpeed;
	private int PlayerFirstDir;

	private float finalPositionSlide;
	// Use this for initialization
	void Start () {
		// Any inspector value is replaced by the object named SlidePlataform. TriggerTutorial
		// reads that object through GetTargetPlat.
		TargetPlataform = GameObject.Find("SlidePlataform").gameObject;

		discos = GameObject.FindGameObjectsWithTag("Disco");
		background = GameObject.Find("BackgroundLed04(Clone)");
		goal = GameObject.Find("Goal");
		player = GameObject.Find("Player");

		anim = this.gameObject.GetComponent<Animator>();
		anim.Stop();
		anim.enabled = false;


		// Children 0–2 are the hand sprites, hidden until StopForExplain runs. Child 3 is looked
		// up separately below.
		this.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
		this.gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().enabled = false;
		this.gameObject.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().enabled = false;


		this.tiggerTutorial = this.gameObject.transform.GetChild(3).gameObject;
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
				this.executeState = Nothing;
			}
		}
	}

	void Nothing(){ }

    /// <summary>
    /// Freezes play by disabling the components that animate rather than setting timeScale, so
    /// physics keeps running; TutorialEnded re-enables each one disabled here, and Pause is
    /// unlocked once, on the hand-over.
    /// </summary>
    void StopForExplain()
    {
        player.GetComponent<Character>().enabled           = false;
        player.GetComponentInChildren<Animator>().enabled  = false;
        goal.transform.GetChild(0).gameObject.SetActive(false);
        goal.transform.GetChild(1).GetComponent<Animator>().enabled = false;
        background.GetComponent<Animator>().enabled = false;
        // Background children 12–14 must each carry a RotateMirrorBall.
        background.transform.GetChild(12).GetComponent<RotateMirrorBall>().enabled = false;
        background.transform.GetChild(13).GetComponent<RotateMirrorBall>().enabled = false;
        background.transform.GetChild(14).GetComponent<RotateMirrorBall>().enabled = false;

        for (int i = 0; i < discos.Length; i++)
        {
            discos[i].gameObject.GetComponent<Animator>().enabled= false;
        }

        GameObject.Find("Pause").GetComponent<Button>().interactable = false;

        // This uses the same real-time accumulation as the other tutorials; WaitForTapToStart
        // zeroed prevTime, so the first frame adds nothing.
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
        this.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        this.gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        this.gameObject.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().enabled = true;
        this.anim.enabled = true;
        this.anim.Play("hand_PM");


        // The platform counts as in place when it reaches its first child's position.
        if (TargetPlataform.transform.position == TargetPlataform.transform.GetChild(0).transform.position)
        {
            GameObject.Find("Pause").GetComponent<Button>().interactable = true;
            this.executeState = TutorialEnded;
        }

    }

    /// <summary>
    /// executeState is never reassigned here, so TutorialEnded repeats every frame, re-enabling the
    /// same components and hiding the sprites.
    /// </summary>
    void TutorialEnded()
    {
        player.GetComponent<Character>().enabled = true;
        player.GetComponentInChildren<Animator>().enabled = true;
        goal.transform.GetChild(0).gameObject.SetActive(true);
        goal.transform.GetChild(1).GetComponent<Animator>().enabled = true;
        background.GetComponent<Animator>().enabled = true;
        background.transform.GetChild(12).GetComponent<RotateMirrorBall>().enabled = true;
        background.transform.GetChild(13).GetComponent<RotateMirrorBall>().enabled = true;
        background.transform.GetChild(14).GetComponent<RotateMirrorBall>().enabled = true;

        for (int i = 0; i < discos.Length; i++)
        {
            discos[i].gameObject.GetComponent<Animator>().enabled = true;
        }

        this.anim.enabled = false;
        this.gameObject.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(1).gameObject.GetComponent<SpriteRenderer>().enabled = false;
        this.gameObject.transform.GetChild(2).gameObject.GetComponent<SpriteRenderer>().enabled = false;


    }

	void Update () 
	{
		if (Time.timeScale != 0)
		{
			this._prevTimeScale = Time.timeScale;
		}
		
		this.executeState();
	}

	/// <summary>
	/// TriggerTutorial calls this on the player's second entry while its position condition holds.
	/// </summary>
	public void ChildTriggerEnter()
	{
		this.executeState = StopForExplain;
	}

	public GameObject GetTargetPlat()
	{
		return this.TargetPlataform;
	}
}
