using UnityEngine;

/// <summary>
/// Touch-dragged platform run as a small state machine: Idle, then PreMoveState after a touch on
/// it, then MoveState while dragging.
/// </summary>
public class SlidingTouch : MonoBehaviour {
	
	public GameObject StartSprite; //start of the path sprite object
	public GameObject EndSprite; //end of the path sprite object
	private LineRenderer linePath; //The path line
	private LineRenderer glow; //The glow line
	private GameObject platGlow;
	private Vector3 startPosition; //Path's start position
	private Vector3 endPosition; //Path's end position
	private Vector3 direction; //First direction to move
	
	private Vector3 mousePosition;
	private Vector3 mousePrevPosition;
	
	private float mouseMovement;
	private float waitTime;
	private Vector3 normal;

	delegate void StateDelegate();
	StateDelegate executeState;
	
	[HideInInspector]
	public bool moving;
	
	
	public float divisions = 2;
	
	private float waitToMove = 0.2f;
	private float maxCrossedDistance = 20;
	public bool parent = true;

	private Vector3 initPosTouch;
	private Vector3 finalPosTouch;
	public bool cancelChangeColor = false;

	private int actualTouch = -1;

	private Vector3 touchPosition;

	private Animation anim;
	private GameObject platSprite;
	// Use this for initialization
	void Start () {
		platGlow = gameObject.transform.GetChild (2).gameObject;
		anim = gameObject.transform.GetChild (2).gameObject.GetComponentInChildren<Animation> ();
		platSprite = gameObject.transform.GetChild (1).gameObject;
		//Inicialize positions
		startPosition = gameObject.transform.position;
		endPosition = gameObject.transform.FindChild ("End").position;
		
		//Calculate direction
		direction = endPosition - startPosition;
		// A zero vector if the End child sits on the start point.
		direction.Normalize ();
		
		//Assign objects
		linePath = gameObject.transform.GetChild (5).GetChild (0).GetComponent<LineRenderer> ();
		glow = gameObject.transform.GetChild (5).GetChild (1).GetComponent<LineRenderer> ();

		//Init line path and glow line
		//Setup the line path
		linePath.SetVertexCount (2);
		// The path is drawn at z 8 and the glow at z 7, so the two lines sit at distinct depths.
		linePath.SetPosition (0, new Vector3 (startPosition.x, startPosition.y, 8));
		linePath.SetPosition (1, new Vector3 (endPosition.x, endPosition.y, 8));
		linePath.SetWidth (0.3f, 0.3f);
		//Update material texture to be repetitive
		float lenght = Vector3.Distance (startPosition, endPosition);
		// Repeats the texture lenght * divisions times along the path, e.g. a length of 5 with
		// divisions 2 tiles it 10 times.
		linePath.material.SetTextureScale ("_MainTex", new Vector2 (lenght * divisions, 1f));

		//Setup the glow line
		glow.SetVertexCount (2);
		glow.SetPosition (0, new Vector3 (startPosition.x, startPosition.y, 7));
		glow.SetPosition (1, new Vector3 (endPosition.x, endPosition.y, 7));
		glow.SetWidth (0.4f, 0.4f);
		//Update material texture to be repetitive
		glow.material.SetTextureScale ("_MainTex", new Vector2 (lenght * divisions, 1f));
	
		//Execute first state
		executeState = new StateDelegate (Idle);
	}

	/************/
	/*FSM LOGIC*/
	/***********/

	/*Idle State.
	 * If the player touches the object, the object goes to premove state.
	 * 
	 * */

	void Idle () {
		moving = false;
		glow.enabled = false;
		platGlow.SetActive (false);

		// Idle uses z 0.4 and 0.5; dragging moves glow and sprite to 0.6 and 0.7.
		platGlow.transform.localPosition = new Vector3 (0, 0, 0.4f);
		platSprite.transform.localPosition = new Vector3 (0, 0, 0.5f);

		waitTime = 0;
	}
	
	/*PreMove State
	 * Player has not drag the object enough, wait a bit to.*/
	void PreMoveState () {

		/*Finally check if the player has waited enough time and move accordingly
		 * Or return to idle*/
		if (waitTime >= waitToMove) {
			//Check the distance between initial position and final position
			finalPosTouch = new Vector3(Input.GetTouch(actualTouch).position.x, Input.GetTouch(actualTouch).position.y, 0);
			finalPosTouch = Camera.main.ScreenToWorldPoint (finalPosTouch);
			// Dragging starts only if, after waitToMove, the finger is still within
			// maxCrossedDistance of where it touched down. Otherwise cancelChangeColor is set and
			// the platform goes back to Idle.
			if (Vector3.Distance(initPosTouch, finalPosTouch) < maxCrossedDistance) {
				glow.enabled = true;
				platGlow.SetActive (true);
				platGlow.transform.localPosition = new Vector3 (0, 0, 0.6f);
				platSprite.transform.localPosition = new Vector3 (0, 0, 0.7f);
				moving = true;
				executeState = new StateDelegate (MoveState);
			} else {
				cancelChangeColor = true;
				executeState = new StateDelegate (Idle);
			}


		} else 
			if (Time.timeScale == 2) waitTime += (Time.deltaTime/2);
			else waitTime += Time.deltaTime;
	}

	private float CosBetweenVectors(Vector3 vectorA, Vector3 vectorB){
		float num = vectorA.x * vectorB.x + vectorA.y * vectorB.y; 
		float den = (vectorA.x * vectorA.x + vectorA.y * vectorA.y) * (vectorB.x * vectorB.x + vectorB.y * vectorB.y); 
		return num / den;

	}
	
	void MoveState () {
		anim.Play ("ActivatedSlidePlat");
		if (actualTouch != -1) {
			touchPosition = new Vector3 (Input.GetTouch (actualTouch).position.x, Input.GetTouch (actualTouch).position.y, 0);		
			touchPosition = Camera.main.ScreenToWorldPoint (touchPosition);

			// Projects the touch onto the track line. A point farther from start than the track
			// length is past the end and snaps to end, e.g. track 10 and projection 12 give
			// endPosition. One farther from end than the track length snaps to start.
			Vector3 projectedPosition = Vector3.Project ((touchPosition - startPosition), (endPosition - startPosition));
			projectedPosition = projectedPosition + startPosition;

			float distBoth = Vector3.Distance (startPosition, endPosition);
			float distOrigin = Vector3.Distance (startPosition, projectedPosition);
			float distSide = Vector3.Distance (endPosition, projectedPosition);

			if (distBoth < distOrigin) {
				gameObject.transform.position = endPosition;
								} else if (distBoth < distSide) {
											gameObject.transform.position = startPosition;	
				} else 
					gameObject.transform.position = projectedPosition;	
		}
	}
	
	// Update is called once per frame
	void Update () {

		// The state runs before touches are polled, so a new touch acts from the next frame.
		executeState ();
		
		//update start and end positions sprites
		StartSprite.transform.position = startPosition;
		EndSprite.transform.position = endPosition;
		// Touch input is ignored once StageClearObjects exists.
		if (GameObject.Find ("StageClearObjects") == null) {	
			RaycastHit hit;
			hit = new RaycastHit ();


			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).phase.Equals (TouchPhase.Began)) {
					Ray r = Camera.main.ScreenPointToRay (Input.GetTouch(i).position);
					// Only a touch that begins on this object's own collider, outside waitPhase,
					// arms it.
					if (Physics.Raycast (r, out hit) && hit.transform != null && hit.transform.gameObject == gameObject && !GameManager._instance.waitPhase) {
						// PreMoveState counts waitTime up, adding half of deltaTime when timeScale
						// is 2.
						waitTime = 0;
						executeState = new StateDelegate (PreMoveState);
						actualTouch = i;
						initPosTouch = new Vector3 (Input.GetTouch (actualTouch).position.x, Input.GetTouch (actualTouch).position.y, 0);
						initPosTouch = Camera.main.ScreenToWorldPoint (initPosTouch);
					}
				}
				// Any ending touch, not only actualTouch, returns to Idle.
				if (Input.GetTouch (i).phase.Equals (TouchPhase.Ended)) {
					actualTouch = -1;
					executeState = new StateDelegate (Idle);
					waitTime = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the platform only; the state is left as it is.
	/// </summary>
	public void resetPosition () {
		gameObject.transform.position = startPosition;
	}
}
