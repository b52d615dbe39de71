/*
 * Runs a player character as a state machine: FixedUpdate calls whatever method the executeState
 * delegate points to. Each Begin* method sets a state up once, then points the delegate at that
 * state's per-tick method. CheckGround casts rays along the gravity direction to find ground, and
 * while doing so it parents the character to moving or sliding platforms so it rides with them.
 * The public methods changeDirection, jumpPlayer, invertGravity and killPlayer turn the character,
 * request a jump, start a gravity flip or flag a death, and Run, Fall and Inverted poll the
 * resulting flags. Start must run before the first FixedUpdate, because it creates the model and
 * animator and sets the first state.
 */
using UnityEngine;

public class Character : MonoBehaviour
{

	/// <summary>
	/// Signature shared by every Begin* and per-tick state method.
	/// </summary>
	private delegate void StateDelegate();


	/// <summary>
	/// Current per-tick state; assigned in Start, so FixedUpdate depends on Start having run.
	/// </summary>
	private StateDelegate executeState;
	/// <summary>
	/// Cooldown gate for jumpPlayer and invertGravity, which act only when this is exactly 1 and
	/// then set it to 0. FixedUpdate adds the step while it is below 0.1 and then snaps it back to
	/// 1. At a 0.02 s fixed step that is roughly six ticks before either can fire again.
	/// </summary>
	private float tempAcction = 1f;
	public GameObject TouchGroundParticle;

	[HideInInspector]
	public enum states
	{
		Wait,
		Run,
		Fall,
		Dead,
		Jump,
		StageClear,
		Inverted,
		BeginSpawn,
	}

	/// <summary>
	/// Seconds taken to shrink the model in PreDead and to regrow it in Dead.
	/// </summary>
	private float totalTime = 0.2f;
	/// <summary>
	/// Set by the Begin* methods. CheckGround reads it to pick its ray length, and changeDirection
	/// reads it to decide whether to enter Rotating.
	/// </summary>
	public Character.states acutualState;

	/// <summary>
	/// direction and gravityDirection are kept at +1 or -1 and multiply speeds, ray directions and
	/// jump force; gravityDirection -1 means the character stands on ceilings and casts its rays
	/// upward.
	/// </summary>
	public int direction = 1;
	public int gravityDirection = 1;
	public float gravity = 9.8f;
	public float normalSpeed = 3f;
	public float jumpForce = 10f;

	/// <summary>
	/// Shrunken model scale reached at the end of PreDead and restored from in Dead.
	/// </summary>
	private Vector3 tempLocalScale = new Vector3(0.1f, 0.1f, 0.1f);

	/// <summary>
	/// When true, lets changeDirection fire again on the same platform; changeDirection clears it.
	/// </summary>
	public bool _blockedDoor = false;



	/// <summary>
	/// Unsigned run speed; normalSpeed holds the signed value actually used for movement.
	/// </summary>
	private float runspeed;
	public GameObject playerFBX;
	public Texture playerTexture;

	/// <summary>
	/// Spawn values captured in Start and written back by Dead on every respawn.
	/// </summary>
	private Vector3 firstPosition;
	private int firstDirection;
	private int firstGravityDirection;
	private Vector3 firstLocalScale;
	private float firstSpeed;

	private int keys;

	[HideInInspector]
	public LayerMask layerPlataformas;
	[HideInInspector]
	public LayerMask layerSceneLimit;

	private float _elapsedRotateTime;
	private bool isJumping;
	private bool changedGravity;
	private bool isDead;
	private bool isDancing;
	private float distTotal;
	private float distActual;
	private float angleX;
	private float angleZ;
	private float angleY;
	/// <summary>
	/// Half the mesh height (bounds extents); the ground rays extend a margin past half of this.
	/// </summary>
	private float playerheight;
	/// <summary>
	/// Y where a fall or jump began; Fall and Inverted compare it with the current Y to decide when
	/// the camera starts following vertically.
	/// </summary>
	private float startJumpY;
	private float currentTime;
	private CharacterController cc;
	private Vector3 finalVector;
	private Vector3 firstAngles;
	private Vector3 goalPosition;
	private Animator anim;
	private CameraFollow camScript;
	private Renderer myRenderer;

	[HideInInspector]
	public int disc;
	public float vSpeed;
	public GameObject spawnParticle;

	/// <summary>
	/// Platform on which the last direction change happened. While it equals currentPlataform,
	/// changeDirection, jumpPlayer and invertGravity ignore calls, so a platform's effect fires
	/// once. CheckGround clears it when the character stands on a different platform.
	/// </summary>
	private GameObject plataformChangedDirection;
	private GameObject currentPlataform;



	void Start()
	{
		runspeed = Mathf.Abs(normalSpeed);


		camScript = GameObject.Find("Main Camera").GetComponent<CameraFollow>();
		playerFBX = GameManager._instance.playerFBX;
		playerTexture = GameManager._instance.playerTexture;

		firstPosition = this.transform.position;
		firstGravityDirection = gravityDirection;
		firstDirection = direction;

		// Replaces the prefab reference with a new instance, so later code works on the copy that
		// is parented to this object.
		playerFBX = Instantiate(playerFBX);
		playerFBX.name = "playerFBX";
		playerFBX.transform.SetParent(this.gameObject.transform);
		playerFBX.transform.position = this.gameObject.transform.position;
		playerFBX.transform.localPosition = new Vector3(0, -1.07f, 0);
		// Y turns by -90 per direction and Z is 90-90*gravityDirection: gravity 1 gives Z 0,
		// gravity -1 gives Z 180, so an inverted start shows the model upside down.
		playerFBX.transform.eulerAngles = new Vector3(this.gameObject.transform.eulerAngles.x, -90 * firstDirection, 90 - 90 * firstGravityDirection);
		myRenderer = playerFBX.transform.GetComponentInChildren<Renderer>();

		firstLocalScale = new Vector3(playerFBX.transform.localScale.x, playerFBX.transform.localScale.y, playerFBX.transform.localScale.z);

		myRenderer.material.mainTexture = playerTexture;

		firstSpeed = normalSpeed;

		firstAngles = this.transform.eulerAngles;



		// executeState is set only inside this branch, which on a first Start runs because cc is
		// still unassigned.
		if (!cc)
		{
			cc = GetComponent<CharacterController>();
			executeState = BeginWait;
		}

		anim = playerFBX.GetComponent<Animator>();
		anim.runtimeAnimatorController = GameManager._instance.animatorPlayer;


		anim.applyRootMotion = false;
		playerheight = this.gameObject.GetComponent<MeshFilter>().mesh.bounds.extents.y;

		RaycastHit hit;

		// If the spawn point sits on a movable, sliding or SlidingTouch platform, the character is
		// parented to it (the hierarchy root for SlidingTouch) so it moves with the platform
		// before running starts.
		if (Physics.Raycast(new Ray(this.gameObject.transform.position, -Vector3.up * gravityDirection), out hit, playerheight / 2.0f + 0.7f))
		{
			if (hit.collider.gameObject.name == "MoviblePlataform" || hit.collider.gameObject.name == "SlidePlataform" || hit.collider.gameObject.GetComponentInParent<SlidingTouch>())
			{
				this.gameObject.transform.parent = null;
				if (hit.collider.gameObject.GetComponentInParent<SlidingTouch>())
				{
					movingPlattaform = hit.transform.root.gameObject;
					this.gameObject.transform.SetParent(hit.transform.root);
				}

				else
				{
					movingPlattaform = hit.collider.gameObject;
					this.gameObject.transform.SetParent(hit.transform);
				}

			}

		}

	}

	void FixedUpdate()
	{
		if (tempAcction < 0.1f)
		{
			tempAcction = tempAcction + Time.deltaTime;
		}
		else
		{
			tempAcction = 1f;
		}

		executeState();

	}

	void BeginWait()
	{
		acutualState = states.Wait;
		anim.CrossFade("Player_Idle", 0.1f);
		executeState = Wait;
	}


	/// <summary>
	/// Holds still until the game manager ends its wait phase, then hides the pointer and starts
	/// running or falling depending on the ground; Dead shows the pointer again.
	/// </summary>
	void Wait()
	{

		if (!GameManager._instance.waitPhase)
		{
			this.gameObject.transform.Find("PlayerPointer").gameObject.SetActive(false);
			if (CheckGround())
			{
				executeState = BeginRun;

			}
			else
			{
				executeState = BeginFall;

			}

		}







	}

	void BeginRun()
	{
		acutualState = states.Run;
		executeState = Run;

		// After landing from a gravity flip, BeginRun applies the color effect of the platform
		// underneath. changedGravity is cleared first, so a yellow platform can set it again
		// through invertGravity.
		if (changedGravity)
		{
			changedGravity = false;
			RaycastHit checkRayHit;
			float dist = (playerheight / 2.0f) + 0.7f;

			if (Physics.Raycast(new Ray(this.gameObject.transform.position, -Vector3.up * gravityDirection), out checkRayHit, dist))
			{
				if (checkRayHit.collider.gameObject.tag == "Plataform" && checkRayHit.collider.gameObject.GetComponent<Plataform>())
				{
					Plataform p = checkRayHit.collider.gameObject.GetComponent<Plataform>();

					if (p.currentColor == Plataform.PlataformColor.blue)
					{
						// executeState was set to Run above, so when changeDirection switches to
						// Rotating that choice stands.
						changeDirection();
					}
					else if (p.currentColor == Plataform.PlataformColor.red)
					{
						jumpPlayer();
					}
					else if (p.currentColor == Plataform.PlataformColor.yellow)
					{
						invertGravity();
					}
				}
			}
		}

		// Skipped when invertGravity just re-armed a flip, since BeginInverted zeroes the speed
		// anyway. Otherwise the speed is rebuilt from the direction: runspeed 3 with direction -1
		// gives -3.
		if (!changedGravity)
		{
			normalSpeed = runspeed * direction;
		}



	if (camScript != null)
		{
			camScript.followY = false;
		}

		anim.CrossFade("Player_Walk", 0.2f, -1);


		anim.CrossFade("Player_Walk", 0.5f, 1);


	}

	/// <summary>
	/// Each check below assigns executeState, so when several fire in one tick the last one wins:
	/// death over jump, and jump over fall.
	/// </summary>
	void Run()
	{

		if (camScript != null)
		{
			camScript.fixY();
		}

		finalVector = new Vector3(normalSpeed, 0, 0);
		cc.Move(finalVector * Time.deltaTime);

		if (!CheckGround())
		{
			startJumpY = this.gameObject.transform.position.y;
			executeState = BeginFall;
		}

		if (isJumping)
		{
			startJumpY = this.gameObject.transform.position.y;
			executeState = BeginJump;

		}

		if (isDead)
		{
			vSpeed = 0;
			executeState = BeginPreDead;
		}


	}

	void BeginFall()
	{
		anim.CrossFade("Player_Falling", 0.1f);

		anim.CrossFade("Player_Falling", 1f, 1);

		acutualState = states.Fall;
		executeState = Fall;
	}

	/// <summary>
	/// Integrates gravity into vSpeed: with gravity 9.8 and a 0.02 s step, vSpeed drops by 0.196
	/// per tick, or rises by that much when gravityDirection is -1.
	/// </summary>
	void Fall()
	{


		if (camScript != null)
		{
			if (startJumpY > this.gameObject.transform.position.y && gravityDirection == 1)
			{
				camScript.followY = true;
			}
			if (startJumpY < this.gameObject.transform.position.y && gravityDirection == -1)
			{
				camScript.followY = true;
			}
		}



		isJumping = false;
		vSpeed -= gravity * Time.deltaTime * gravityDirection;

		finalVector = new Vector3(normalSpeed, vSpeed, 0);
		cc.Move(finalVector * Time.deltaTime);
		if (CheckGround())
		{
			// Landing particle is placed at the feet, half the controller height toward gravity,
			// and destroyed after its system duration.
			GameObject p = Instantiate(TouchGroundParticle, this.gameObject.transform.position - (new Vector3(0, cc.height / 2, 0) * gravityDirection), this.gameObject.transform.rotation);
			Destroy(p, p.GetComponent<ParticleSystem>().duration);
			vSpeed = 0;
			anim.SetBool("touchGround", true);
			executeState = BeginRun;
		}


		if (isDead)
		{
			vSpeed = 0;
			executeState = BeginPreDead;
		}
	}


	void BeginJump()
	{
		// Detaching keeps a moving platform from carrying the character during the jump.
		this.gameObject.transform.SetParent(null);
		movingPlattaform = null;
		acutualState = states.Jump;
		anim.CrossFade("Player_Flip2", 0.1f);
		// With jumpForce 10 this starts at +10, or -10 when inverted.
		vSpeed = jumpForce * gravityDirection;
		executeState = Jump;
	}

	void Jump()
	{

		vSpeed -= gravity * Time.deltaTime * gravityDirection;

		finalVector = new Vector3(normalSpeed, vSpeed, 0);
		cc.Move(finalVector * Time.deltaTime);

		// Near the apex the jump hands over to Fall. With jumpForce 10, gravity 9.8 and a 0.02 s
		// step, |vSpeed| drops below 0.8 after about 47 ticks. Jump checks neither ground nor
		// death.
		if (Mathf.Abs(vSpeed) < 0.8f)
		{
			executeState = BeginFall;
		}

	}

	/// <summary>
	/// Flips gravity, stops horizontal motion and measures the distance to the surface on the new
	/// side; Inverted uses that distance to scale the body rotation. Inverted is entered only if
	/// this ray hits.
	/// </summary>
	void BeginInverted()
	{
		anim.CrossFade("Player_Falling", 1f, 1);
		acutualState = states.Inverted;
		normalSpeed = 0;

		gravityDirection = -1 * gravityDirection;


		RaycastHit hit;

		Vector3 forward = transform.TransformDirection(Vector3.up);

		Vector3 origin = new Vector3(0, 0, 0);
		if (gravityDirection == 1)
		{
			origin = new Vector3(this.transform.position.x, this.transform.position.y - 1, this.transform.position.z);
		}
		else if (gravityDirection == -1)
		{
			origin = new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
		}

		// Either platforms or scene limits count as the target surface.
		if (Physics.Raycast(origin, forward, out hit, Mathf.Infinity, layerPlataformas.value | layerSceneLimit.value))
		{
			distTotal = hit.distance;

			executeState = Inverted;
		}

	}

	void Inverted()
	{

		this.gameObject.transform.SetParent(null);
		movingPlattaform = null;


		if (camScript != null)
		{
			if (startJumpY > this.gameObject.transform.position.y && gravityDirection == 1)
			{
				camScript.followY = true;
			}
			if (startJumpY < this.gameObject.transform.position.y && gravityDirection == -1)
			{
				camScript.followY = true;
			}
		}


		isJumping = false;
		vSpeed -= gravity * Time.deltaTime * gravityDirection;

		finalVector = new Vector3(normalSpeed, vSpeed, 0);
		cc.Move(finalVector * Time.deltaTime);
		RaycastHit hit;

		// Casts toward the new gravity side: gravityDirection 1 casts downward, -1 upward.
		Vector3 forward = Vector3.up * -gravityDirection;

		Vector3 origin = new Vector3(0, 0, 0);
		if (gravityDirection == 1)
		{
			origin = new Vector3(this.transform.position.x, this.transform.position.y - 1, this.transform.position.z);
		}
		else if (gravityDirection == -1)
		{
			origin = new Vector3(this.transform.position.x, this.transform.position.y + 1, this.transform.position.z);
		}

		if (Physics.Raycast(origin, forward, out hit, Mathf.Infinity, layerPlataformas.value | layerSceneLimit.value))
		{
			distActual = hit.distance;
		}

		// distActual/distTotal falls from about 1 at the start of the flip toward 0 at landing,
		// and LerpAngle returns its first argument at 0. With gravity -1 and direction 1, Z turns
		// from 0 toward 180, reaching 90 halfway across.
		if (gravityDirection == -1)
		{
			if (direction == 1)
			{
				angleZ = Mathf.LerpAngle(180, 0, distActual / distTotal);
				angleY = Mathf.LerpAngle(180, 0, distActual / distTotal);

			}
			else if (direction == -1)
			{
				angleZ = Mathf.LerpAngle(180, 0, distActual / distTotal);
				angleY = Mathf.LerpAngle(0, 180, distActual / distTotal);

			}
		}
		else
		{
			if (direction == 1)
			{
				angleZ = Mathf.LerpAngle(0, 180, distActual / distTotal);
				angleY = Mathf.LerpAngle(0, 180, distActual / distTotal);
			}
			else if (direction == -1)
			{
				angleY = Mathf.LerpAngle(180, 0, distActual / distTotal);
				angleZ = Mathf.LerpAngle(0, 180, distActual / distTotal);

			}
		}



		this.transform.eulerAngles = new Vector3(0, angleY, angleZ);

		// On landing the angles snap to the exact pose for the gravity and direction combination,
		// the same poses changeDirection sets.
		if (CheckGround())
		{
			if (gravityDirection == 1)
			{
				if (direction == 1)
				{
					this.transform.eulerAngles = new Vector3(0, 0, 0);
				}
				else if (direction == -1)
				{
					this.transform.eulerAngles = new Vector3(0, 180, 0);
				}

			}
			else if (gravityDirection == -1)
			{
				if (direction == 1)
				{
					this.transform.eulerAngles = new Vector3(0, 180, 180);
				}
				else if (direction == -1)
				{
					this.transform.eulerAngles = new Vector3(0, 0, 180);
				}
			}


			GameObject p = Instantiate(TouchGroundParticle, this.gameObject.transform.position - (new Vector3(0, cc.height / 2, 0) * gravityDirection), this.gameObject.transform.rotation);
			Destroy(p, p.GetComponent<ParticleSystem>().duration);
			vSpeed = 0;
			executeState = BeginRun;
		}


		if (isDead)
		{
			vSpeed = 0;
			executeState = BeginPreDead;
		}


	}

	/// <summary>
	/// Resets the timer and the one-shot flag so the voice and spike particles play once per death.
	/// </summary>
	void BeginPreDead()
	{
		currentTime = 0;
		executeState = PreDead;
		sparkePart = false;
	}

	bool sparkePart;
	/// <summary>
	/// A spike death plays its animation and waits for the current layer-0 state length. Any other
	/// reason shrinks the model over totalTime; at 0.1 s of 0.2 s the scale is halfway to
	/// tempLocalScale.
	/// </summary>
	void PreDead()
	{
		if (_deathReason == "SpikePlataform")
		{
			anim.Play("Player_Spike");
			if (!sparkePart)
			{
				// Voice line chosen by selected character index 0 to 5; any other index plays no
				// voice.
				switch (GameManager._instance.selectedPlayer)
				{
					case 0:
						SoundManager.mySM.rockoVoice3();
						break;
					case 1:
						SoundManager.mySM.cindyVoice3();
						break;
					case 2:
						SoundManager.mySM.butchVoice3();
						break;
					case 3:
						SoundManager.mySM.ingridVoice3();
						break;
					case 4:
						SoundManager.mySM.alvinVoice3();
						break;
					case 5:
						SoundManager.mySM.roxyVoice3();
						break;
				}
				this.gameObject.transform.Find("SpikePlataform").GetComponent<ParticleSystem>().Play();
				sparkePart = true;
			}

			float animationDuration = anim.GetCurrentAnimatorStateInfo(0).length;
			currentTime += Time.deltaTime;
			if (currentTime >= animationDuration)
			{
				executeState = BeginDead;
			}
		}
		else
		{
			currentTime += Time.deltaTime;
			if (currentTime >= totalTime)
			{
				// Clamped so the final lerp lands exactly on tempLocalScale.
				currentTime = totalTime;
				executeState = BeginDead;
			}

			playerFBX.transform.localScale = Vector3.Lerp(firstLocalScale, tempLocalScale, currentTime / totalTime);
		}
	}

	/// <summary>
	/// Keys and disc count are lost on death.
	/// </summary>
	void BeginDead()
	{
		currentTime = 0;
		keys = 0;
		disc = 0;
		acutualState = states.Dead;
		executeState = Dead;
		anim.CrossFade("Player_Idle", 0.1f);
		anim.CrossFade("Player_Idle", 1f, 1);
		playerFBX.transform.localScale = tempLocalScale;
	}

	/// <summary>
	/// Each tick restores the spawn position, parent, gravity, direction, angles and speed. After
	/// totalTime the scene is reset, the character is reattached to any moving platform under the
	/// spawn point, and control returns to BeginWait.
	/// </summary>
	void Dead()
	{
		normalSpeed = 0;
		isDead = false;
		movingPlattaform = null;

		this.transform.position = firstPosition;

		this.gameObject.transform.SetParent(null);

		gravityDirection = firstGravityDirection;


		direction = firstDirection;


		playerFBX.transform.localScale = firstLocalScale;

		this.transform.eulerAngles = firstAngles;

		normalSpeed = firstSpeed;

		currentTime += Time.deltaTime;
		if (currentTime >= totalTime)
		{

			GameObject p = Instantiate(spawnParticle, this.gameObject.transform.position, this.gameObject.transform.rotation);
			Destroy(p, p.GetComponent<ParticleSystem>().duration);

			this.gameObject.transform.Find("PlayerPointer").gameObject.SetActive(true);

			// Clamped so the regrow lerp below ends exactly at full size.
			currentTime = totalTime;
			GameManager._instance.ResetScene();
			RaycastHit checkRayHit;
			float dist = (playerheight / 2.0f) + 0.7f;
			if (Physics.Raycast(new Ray(this.gameObject.transform.position, -Vector3.up * gravityDirection), out checkRayHit, dist))
			{
				if (checkRayHit.collider.gameObject.name == "MoviblePlataform" || checkRayHit.collider.gameObject.name == "SlidePlataform" || checkRayHit.collider.gameObject.GetComponentInParent<SlidingTouch>())
				{
					this.gameObject.transform.parent = null;

					if (checkRayHit.collider.gameObject.GetComponentInParent<SlidingTouch>())
					{
						movingPlattaform = checkRayHit.transform.root.gameObject;

						this.gameObject.transform.SetParent(checkRayHit.transform.root);

					}

					else
					{
						movingPlattaform = checkRayHit.collider.gameObject;

						this.gameObject.transform.SetParent(checkRayHit.transform);
					}
				}
			}
			// Every fourth death shows an interstitial ad and restarts the count.
			GameManager._instance.deathCount++;
			if (GameManager._instance.deathCount == 4)
			{
				AdManager._instance.showInterstial();
				GameManager._instance.deathCount = 0;
			}

			executeState = BeginWait;
		}

		// Regrows from tempLocalScale to firstLocalScale; this overrides the scale set earlier in
		// the same tick.
		playerFBX.transform.localScale = Vector3.Lerp(tempLocalScale, firstLocalScale, currentTime / totalTime);
	}


	//GoalChecker


	public void stageClear()
	{
		// The state is set before changeDirection, so the turn does not enter Rotating. Collisions
		// are switched off and the goal position is stored for StageClear's distance check.
		acutualState = states.StageClear;
		currentTime = 0;
		this.gameObject.GetComponent<CharacterController>().detectCollisions = false;
		executeState = StageClear;
		changeDirection();
		goalPosition = GameObject.Find("Goal").transform.position;

		GameManager._instance.deactivatePlataforms();
	}

	void StageClear()
	{

		if (!isDancing)
		{
			// The player keeps moving only while within 1 unit of the goal; once farther away it
			// turns to face the camera and starts dancing. isDancing makes that happen once.
			if (Mathf.Abs(Vector3.Distance(this.gameObject.transform.position, goalPosition)) < 1)
			{
				finalVector = new Vector3(normalSpeed, 0, 0);
				cc.Move(finalVector * Time.deltaTime);
			}
			else
			{
				// Turns a quarter about Y, with the sign chosen by the gravity and direction
				// combination.
				if (gravityDirection == -1 && direction == -1)
				{
					this.transform.Rotate(0, 90, 0);
				}
				else if (gravityDirection == 1 && direction == 1)
				{
					this.transform.Rotate(0, 90, 0);
				}
				else if (gravityDirection == 1 && direction == -1)
				{
					this.transform.Rotate(0, -90, 0);
				}
				else if (gravityDirection == -1 && direction == 1)
				{
					this.transform.Rotate(0, -90, 0);
				}
				normalSpeed = 0;
				anim.CrossFade("Player_Dance", 0.1f);
				isDancing = true;
			}
		}
	}


	public void addKey()
	{
		keys++;
	}

	public void useKey()
	{
		keys--;
	}


	public int getKeyNumber()
	{
		return keys;
	}

	/// <summary>
	/// Reverses direction and speed and sets the facing pose. While running it enters Rotating,
	/// which holds the character still for the turn animation before BeginRun restores speed.
	/// </summary>
	public void changeDirection()
	{
		if (plataformChangedDirection != currentPlataform || _blockedDoor)
		{
			_blockedDoor = false;
			plataformChangedDirection = currentPlataform;
			anim.CrossFade("Player_Rotate", 0.02f, -1);
			anim.CrossFade("Player_Rotate", 0.02f, 1);

			direction = direction * -1;

			normalSpeed = -1 * normalSpeed;



			if (direction == 1) //Right
			{
				if (gravityDirection == 1)
				{
					this.transform.eulerAngles = new Vector3(0, 0, 0);
				}
				if (gravityDirection == -1)
				{
					this.transform.eulerAngles = new Vector3(0, 180, 180);
				}
			}
			else if (direction == -1) //Left
			{
				if (gravityDirection == 1)
				{
					//Running to Left
					this.transform.eulerAngles = new Vector3(0, 180, 0);
				}
				if (gravityDirection == -1)
				{
					this.transform.eulerAngles = new Vector3(0, 0, 180);
				}
			}

			if (acutualState == states.Run)
			{

				// Counted from zero so Rotating waits the full animation length.
				rotateTiming = 0;

				executeState = Rotating;
			}



		}
	}

	/// <summary>
	/// Starts at 1 until changeDirection resets it. acutualState stays Run while rotating.
	/// </summary>
	float rotateTiming = 1;
	void Rotating()
	{
		float animationDuration = anim.GetCurrentAnimatorStateInfo(0).length;

		normalSpeed = 0;

		rotateTiming += Time.deltaTime;

		if (rotateTiming >= animationDuration)
		{
			executeState = BeginRun;

		}

	}

	/// <summary>
	/// Only raises isJumping, which Run turns into a jump. Fall and Inverted clear the flag, so a
	/// request made while airborne is dropped; while in Jump, the cooldown is used up but no flag
	/// is set.
	/// </summary>
	public void jumpPlayer()
	{
		if (plataformChangedDirection != currentPlataform && tempAcction == 1)
		{
			tempAcction = 0;
			if (executeState != Jump)
			{
				isJumping = true;
			}

		}
	}



	public void invertGravity()
	{
		if (plataformChangedDirection != currentPlataform)
		{
			// Detaches even when the cooldown then blocks the flip.
			this.gameObject.transform.parent = null;

			if (tempAcction == 1)
			{
				tempAcction = 0;
				changedGravity = true;

				if (camScript != null)
				{
					camScript.followY = true;
				}
				executeState = BeginInverted;

			}
		}
	}


	string _deathReason = string.Empty;

	public void killPlayer(string why)
	{
		// The reason is compared with "SpikePlataform" in PreDead. isDead is polled only by Run,
		// Fall and Inverted, so a kill during Jump takes effect once Fall is reached, and Dead
		// clears the flag.
		_deathReason = why;
		isDead = true;

	}

	public void StopAnim()
	{
	}

	public bool GetisDead()
	{
		return isDead;
	}

	[HideInInspector]
	public GameObject movingPlattaform;

	/// <summary>
	/// The centre ray reaches 1 past half of playerheight while running and 0.8 otherwise. A hit on
	/// a Plataform-tagged collider records the platform, handles parenting and snaps the height.
	/// The side rays at plus and minus the controller radius run only if the centre did not ground,
	/// and they neither snap nor reparent.
	/// </summary>
	bool CheckGround()
	{
		float dist;

		if (acutualState == states.Run)
		{
			dist = (playerheight / 2.0f) + 1;
		}
		else
		{
			dist = (playerheight / 2.0f) + 0.8f;
		}

		bool isGrounded = false;

		RaycastHit checkRayHit;

		if (Physics.Raycast(new Ray(this.gameObject.transform.position, -Vector3.up * gravityDirection), out checkRayHit, dist))
		{

			// A centre hit on an untagged collider leaves the parent unchanged and falls through
			// to the side rays.
			if (checkRayHit.collider.gameObject.tag == "Plataform")
			{
				currentPlataform = checkRayHit.collider.gameObject;

				if (plataformChangedDirection != currentPlataform)
				{
					plataformChangedDirection = null;
				}


				if (checkRayHit.collider.gameObject.name == "MoviblePlataform" || checkRayHit.collider.gameObject.name == "SlidePlataform" || checkRayHit.collider.gameObject.GetComponentInParent<SlidingTouch>())
				{
					this.gameObject.transform.parent = null;
					if (checkRayHit.collider.gameObject.GetComponentInParent<SlidingTouch>())
					{
						movingPlattaform = checkRayHit.transform.root.gameObject;

						this.gameObject.transform.SetParent(checkRayHit.transform.root);

					}

					else
					{

						movingPlattaform = checkRayHit.collider.gameObject;

						this.gameObject.transform.SetParent(checkRayHit.transform);

					}

				}
				else
				{
					this.gameObject.transform.SetParent(null);
					movingPlattaform = null;
				}

				// Snaps to 1.1 above the hit point toward the character's side: a hit at y 2 gives
				// 3.1 with gravity 1 and 0.9 with gravity -1.
				this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x,
															checkRayHit.point.y + 1.1f * gravityDirection,
															this.gameObject.transform.position.z);
				isGrounded = true;
			}



		}
		else
		{
			this.gameObject.transform.SetParent(null);
			movingPlattaform = null;
		}

		RaycastHit checkRayHitRight;
		if (!isGrounded)
		{
			if (Physics.Raycast(new Ray(this.gameObject.transform.position + new Vector3(cc.radius, 0, 0), -Vector3.up * gravityDirection), out checkRayHitRight, dist))
			{
				if (checkRayHitRight.collider.gameObject.tag == "Plataform")
				{
					currentPlataform = checkRayHitRight.collider.gameObject;

					if (plataformChangedDirection != currentPlataform)
					{
						plataformChangedDirection = null;
					}

					isGrounded = true;
				}


			}
		}
		RaycastHit checkRayHitLeft;
		if (!isGrounded)
		{
			if (Physics.Raycast(new Ray(this.gameObject.transform.position - new Vector3(cc.radius, 0, 0), -Vector3.up * gravityDirection), out checkRayHitLeft, dist))
			{
				if (checkRayHitLeft.collider.gameObject.tag == "Plataform")
				{
					currentPlataform = checkRayHitLeft.collider.gameObject;

					if (plataformChangedDirection != currentPlataform)
					{
						plataformChangedDirection = null;
					}

					isGrounded = true;
				}


			}
		}

		return isGrounded;

	}

}
