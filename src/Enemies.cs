using UnityEngine;
using System.Collections;

/// <summary>
/// Enemy state machine: FixedUpdate runs executeState, Begin methods set things up and then hand
/// over to their steady state.
/// </summary>
public class Enemies : MonoBehaviour {
	private delegate void StateDelegate();
	
	public enum states {Wait, Run, Fall, Dead, Jump, StageClear, Inverted, BeginSpawn}
	[HideInInspector]
	public states acutualState;

	public int direction = 1;
	public float gravity = 9.8f;
	public float jumpForce = 10.0f;
	/// <summary>
	/// 1 means normal gravity and -1 means upside down; raycasts, jump speed and rotations all
	/// multiply by it.
	/// </summary>
	public int gravityDirection = 1;

	public GameObject enemyFBX;
	public Texture enemyTexture;
	private float waitRespawn = 2f;
	private float waitflash = 0.2f;

	private float respawnTimmer;
	private float flashTimmer;
	private bool modelVisible = true;

	public RuntimeAnimatorController controllerAnim;
	
	private Animator anim;
	private float runspeed;
	private Vector3 firstPosition;
	private int firstGravityDirection = 1;
	private int firstDirection = 1;

	public LayerMask layerPlataformas;
	public LayerMask layerSceneLimit;

	private GameObject plataformChangedDirection;
	private GameObject currentPlataform;

	private int startDirection = 1;
	private int startGravityDirection = 1;
	public float normalSpeed = 0.0f;
	public bool jumped = false;
	private bool changedGravity = false;
	private CharacterController cc; 
	public float vSpeed = 0;
    private Vector3 finalVector; 
	private bool isJumping = false;
	/// <summary>
	/// Cooldown for colour reactions: 1 means ready, and after a reaction FixedUpdate counts it up
	/// from 0 until it passes 0.1 seconds, then snaps it back to exactly 1.
	/// </summary>
	private float tempAcction = 1f;	
	
	private float enemyHeight;
	private bool isDead = false;
	private Character playerGrabed;

	private StateDelegate executeState;
	private Vector3 spawnPosition;
	private Character player;

	public GameObject smokeParticle;
	private Vector3 smokeSpawnPosition;

	[HideInInspector]
	public GameObject movingPlattaform;
	[HideInInspector]
	public GameObject sawPit;

	private Vector3 initialScale;
	private GameObject lastPlataform;
	private Quaternion initialRotation;

	private bool playerDetected = false;
	
	private float distTotal = 0;//this variables are used for rotate the enemy when it is moving with the inverted gravity
	private float distActual = 0;
	private float angleX, angleZ, angleY = 0;
	private float rotateTiming = 0;
	public Material _enemyMat;

	Transform skullParticle;

	//--------------------------------------------------
	void Start () {
		runspeed = Mathf.Abs(normalSpeed);

		firstPosition = transform.position;
		firstGravityDirection = gravityDirection;
		firstDirection = direction;

		// Without this branch anim and initialRotation are never assigned.
		if(GameManager._instance.enemyFBX != null){ //if user has selected the darmavader enemy
			enemyFBX = GameManager._instance.enemyFBX;
			enemyTexture = GameManager._instance.enemyTexture;
			enemyFBX = Instantiate(enemyFBX);
			enemyFBX.name = "enemyFBX";
			enemyFBX.transform.SetParent(gameObject.transform);
			enemyFBX.transform.position = gameObject.transform.position;
			enemyFBX.transform.localPosition = new Vector3(0, -1.25f, 1);
			// Faces the model by its start direction and gives it 180 degrees of roll when gravity
			// starts inverted.
			enemyFBX.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, -90*firstDirection, 90-(90*firstGravityDirection));
			Renderer r = enemyFBX.transform.GetComponentInChildren<Renderer>();
			// A per-enemy material copy so setting the texture does not change the shared asset.
			r.material = Instantiate(_enemyMat);
			r.material.mainTexture = enemyTexture;

			anim = enemyFBX.GetComponent<Animator>();
			anim.runtimeAnimatorController = GameManager._instance.animatorEnemy;
			anim.applyRootMotion = false;

			initialRotation = gameObject.transform.rotation;
			// Child 0 must be the skull particle; it is moved onto the model so it follows its
			// rotation.
			skullParticle = gameObject.transform.GetChild(0);
			skullParticle.SetParent(enemyFBX.transform);
			skullParticle.transform.localPosition = new Vector3(0,2.9f,0);
		}

		initialScale = gameObject.transform.localScale;
		startGravityDirection = gravityDirection;
		startDirection = direction;
		spawnPosition = gameObject.transform.position;
		player = GameObject.Find("Player").GetComponent<Character>();

		// The Wait state and enemyHeight are only set when cc is first fetched, so a
		// CharacterController is required.
		if(!cc){
			cc = GetComponent<CharacterController>();
			executeState = BeginWait;
			enemyHeight = cc.height;
		}
		
	}

	void FixedUpdate(){
		// Once the player clears the stage, every enemy is parked in the empty Idle state every
		// step.
		if(player.acutualState == Character.states.StageClear){
			executeState = Idle;
		}
		
		if(tempAcction < 0.1f){
			tempAcction += Time.deltaTime;
		}else{
			tempAcction = 1f;
		}

		executeState();
	}
	void Idle(){
	}

	#region WAIT

	void BeginWait ()
	{
		playerDetected = false;
		isDead = false;
		acutualState = states.Wait;
		executeState = Wait;
		anim.CrossFade("EnemyIdle2", 0.5f);
	}
	
	void Wait ()
	{
		if(!GameManager._instance.waitPhase){
			if(CheckGround()){
				executeState = BeginRun;
			}else {
				executeState = BeginFall;
			}
		}
	}
	#endregion
	
	
	#region RUN

	void BeginRun (){
		acutualState = states.Run;
		executeState = Run;
		
		//Checks if an enemie arrived to a plataform that changed his gravity, in that case the enemy must to move again with his gravity restored
		if(changedGravity){
			changedGravity = false;
			RaycastHit hitDown;
			// Looks half the height plus 0.2 below, along the current gravity, to react to the
			// landing platform's colour.
			float distToGround = enemyHeight/2 + 0.2f; 
			if (Physics.Raycast(new Ray(transform.position, - Vector3.up* gravityDirection), out hitDown, distToGround, layerPlataformas.value)){
				if(hitDown.collider.gameObject.tag == "Plataform" && hitDown.collider.gameObject.GetComponent<Plataform>()){ //if the collider hit with a plataform
					Plataform pla = hitDown.collider.gameObject.GetComponent<Plataform>();
					if( pla.currentColor == Plataform.PlataformColor.blue){ //if the platform has blue color the enemy should change his direction
						changeDirection();
					} else if(pla.currentColor == Plataform.PlataformColor.red){ // if the platform has red color the enemy should jump
						jumpEnemy();
					} else if(pla.currentColor == Plataform.PlataformColor.yellow){ //if the platform has yellow color the enemy should change his gravity
						invertGravity();
					}
				}
			}
		}
		anim.CrossFade("Enemy_Walk", 0.02f);
		// After landing from a jump only blue takes effect, so a red platform can't start an
		// endless jump loop.
		if(jumped){
			jumped = false;
			RaycastHit hitDown;
			float distToGround = enemyHeight/2 + 0.2f; 
			if (Physics.Raycast(new Ray(transform.position, - Vector3.up* gravityDirection), out hitDown, distToGround, layerPlataformas.value)){
				if(hitDown.collider.gameObject.tag == "Plataform" && hitDown.collider.gameObject.GetComponent<Plataform>()){ //if the collider hit with a plataform
					Plataform pla = hitDown.collider.gameObject.GetComponent<Plataform>();
					if( pla.currentColor == Plataform.PlataformColor.blue){ //if the platform has blue color the enemy should change his direction
						changeDirection();
					}  
				}
			}
		}
		// Speed is reset only when no gravity flip was requested above, so a flip keeps
		// normalSpeed at 0.
		if(!changedGravity){
			normalSpeed = runspeed * direction;
		}
	}
	public void SetFall(){ //the function changes the state of the enemy to fall
		executeState = BeginFall;
	}

	void Run () {
		finalVector = new Vector3(normalSpeed, 0, 0); //if it is running is because it is staning in a plataform, must to move with normal speed
		cc.Move(finalVector * Time.deltaTime);
		// Running off an edge turns the enemy around instead of letting it fall.
		if(!CheckGround()){
			changeDirection();
		}
		if(isJumping){
			executeState = BeginJump; 
		}
	}
	#endregion
	
	#region FALL
	
	void BeginFall(){
		acutualState = states.Fall;
		anim.CrossFade("Enemy_Jump", 0.01f);
		executeState = Fall;
	}
	
	void Fall(){
		isJumping = false;
		// Velocity is built up along the gravity sign, so with gravity -1 the enemy speeds upward.
		vSpeed -= gravity * Time.deltaTime*gravityDirection; //if fall, the enemy is accelerated with its gravity direction
		finalVector = new Vector3 (normalSpeed, vSpeed, 0); // it moves straight down
		cc.Move(finalVector * Time.deltaTime);
		if(CheckGround()){
			vSpeed = 0;
			executeState = BeginRun;
		} 
		if(isDead){
			vSpeed = 0;
			executeState = BeginDead;
		}
	}
	#endregion

	#region Invert Gravity
	void BeginInverted(){ 
		acutualState = states.Inverted;
		normalSpeed = 0; //it stop moving horizontally

		// Must flip before the rays below, which depend on the new sign.
		gravityDirection = -1 * gravityDirection; //inverts gravity direction

		RaycastHit hit;

		Vector3 fwd = transform.TransformDirection(Vector3.up);
		Vector3 origin = new Vector3(0,0,0);
		// The ray starts 1.3 units beyond the body on the side of the new gravity so it misses the
		// enemy's own collider.
		if(gravityDirection == 1){
			 origin = new Vector3(transform.position.x, transform.position.y-1.3f, transform.position.z);
		}else if(gravityDirection == -1){
			 origin = new Vector3(transform.position.x, transform.position.y+1.3f, transform.position.z);
		}
		
		//Draw a ray from the enemy directed to his upper part, this will indicate the place where it should stop looking
		if (Physics.Raycast(origin, fwd, out hit, Mathf.Infinity, layerPlataformas.value | layerSceneLimit.value)){
			// Full travel distance, used later as the denominator for rotation progress; if
			// nothing is hit the state stays BeginInverted and tries again next step.
			distTotal = hit.distance;
			executeState = Inverted;
        }
		


	}

	void Inverted(){
		//Change parent otherwise the enemy it is going to follow the plataform in his original direction
		gameObject.transform.SetParent(null); 
		movingPlattaform = null;

		isJumping = false; //the enemy stop doing the jumping animation
		vSpeed -= gravity * Time.deltaTime*gravityDirection; //if fall, the enemy is accelerated with its gravity direction
		finalVector = new Vector3 (normalSpeed, vSpeed, 0); // it moves straight down
		cc.Move(finalVector * Time.deltaTime);

		RaycastHit hit;
		
		Vector3 downvector = Vector3.up*(-gravityDirection); //crate down vector depending on the gravity direction
		Vector3 origin = new Vector3(0,0,0);
		if(gravityDirection == 1){
			origin = new Vector3(transform.position.x, transform.position.y-1.3f, transform.position.z);
		}else if(gravityDirection == -1){
			origin = new Vector3(transform.position.x, transform.position.y+1.3f, transform.position.z);
		}
		
	//Traces a ray beteween the current point of the enemy and the point before defined, with the defined downvector
		if (Physics.Raycast(origin, downvector, out hit, Mathf.Infinity, layerPlataformas.value | layerSceneLimit.value)){
			distActual = hit.distance;
		}
		//Rotation must to be different for the two directions 
		if(gravityDirection == -1){
			if(direction == 1){
				// distActual/distTotal drops from about 1 to 0 on the way, so the lerp goes from
				// the start angle to the end one; halfway through it is 90 degrees.
				angleZ = Mathf.LerpAngle (180, 0, distActual/distTotal);
				angleY = Mathf.LerpAngle (180, 0, distActual/distTotal);
			}else if(direction ==-1){
				angleZ = Mathf.LerpAngle (180, 0, distActual/distTotal);
				angleY = Mathf.LerpAngle (0, 180, distActual/distTotal);
			}
		}else{
			if(direction == 1){
				angleZ = Mathf.LerpAngle (0, 180, distActual/distTotal);
				angleY = Mathf.LerpAngle (0, 180, distActual/distTotal);
			}else if(direction ==-1){
				angleY = Mathf.LerpAngle (180, 0, distActual/distTotal);
				angleZ = Mathf.LerpAngle (0, 180, distActual/distTotal);
			}
		}
		//At the final, a rotation like this is applied to the enemy
		transform.eulerAngles = new Vector3(0, angleY, angleZ);
		
	
		// Landing snaps to the exact resting angles so rounding in the lerp does not tilt the
		// running enemy.
		if(CheckGround()){ //if the enemy arrive to the point it is supposed should be, it restarts its rotation depending on the direction andd gravity
			if(gravityDirection == 1){
				if(direction == 1){
					transform.eulerAngles = new Vector3(0,0,0);
				}else if(direction == -1){
					transform.eulerAngles = new Vector3(0,180,0);
				}
			}else if(gravityDirection == -1){
				if(direction == 1){
					transform.eulerAngles = new Vector3(0,180,180);
				}else if(direction == -1){
					transform.eulerAngles = new Vector3(0,0,180);
				}
			}
			vSpeed = 0; // it stop moving vertically also
			executeState = BeginRun; //the enemy is ready to move horizontally now
		}  
		
		if(isDead){
			vSpeed = 0;
			executeState = BeginDead;
		}
	}
	#endregion

	#region DEAD
	void BeginDead(){
		acutualState = states.Dead;
		executeState = Dead;
	}
	
	void Dead(){
		// Only enemies 2 and 3 have a death voice; the others die silently.
		switch(GameManager._instance.selectedEnemy){
		case 2: //Butch
			SoundManager.mySM.butchVoice3();
			break;

		case 3: //Ingrid
			SoundManager.mySM.ingridVoice3();
			break;
		}
		Reset();
	}
	
	public void Reset(){
		vSpeed = 0;
		gameObject.transform.position = spawnPosition; //reset pos
		gameObject.transform.SetParent(null); //reset parent
		gameObject.transform.localScale = initialScale;
		direction = startDirection;
		gravityDirection = startGravityDirection;
		gameObject.transform.rotation = initialRotation;

		// A killed enemy ignores player collisions until it has finished respawning; a plain reset
		// goes straight back to Wait.
		if(isDead){
			anim.CrossFade("EnemyIdle2", 0.5f);
			Physics.IgnoreCollision(gameObject.GetComponent<CharacterController>(), GameObject.Find ("Player").GetComponent<CharacterController>(), true);
			executeState = Respawn;
		}else {
			executeState = BeginWait;
		}

		isDead = false;
		
	}

	void Respawn(){
		playerDetected = true;
		respawnTimmer += Time.deltaTime;

		flashTimmer += Time.deltaTime;

		// The model blinks every 0.2 seconds for 2 seconds, then stays shown and can collide
		// again.
		if(respawnTimmer < waitRespawn){ //flash effect
			if(flashTimmer >= waitflash){
				modelVisible = !modelVisible;
				enemyFBX.transform.GetComponentInChildren<Renderer>().enabled = modelVisible;
				flashTimmer = 0f;
			}
		}else{
			flashTimmer = 0f;
			respawnTimmer = 0f;
			enemyFBX.transform.GetComponentInChildren<Renderer>().enabled = true;
			Physics.IgnoreCollision(gameObject.GetComponent<CharacterController>(), GameObject.Find ("Player").GetComponent<CharacterController>(), false);
			executeState = BeginWait;
		}
	}
	#endregion

	#region Jump
	void BeginJump(){
		gameObject.transform.SetParent( null );
		acutualState = states.Jump;
		anim.CrossFade( "Enemy_Jump" , 0.01f);
		// Jump speed follows gravity so an inverted enemy jumps downward on screen.
		vSpeed = jumpForce * gravityDirection;
		executeState = Jump;
	}
	
	void Jump(){
		vSpeed -= gravity*Time.deltaTime*gravityDirection;

		// When vertical speed turns back toward gravity, the jump becomes a fall.
		if((vSpeed < 0  && gravityDirection == 1) || (vSpeed > 0  && gravityDirection == -1)) {
			executeState = BeginFall; 
		}else{
			finalVector = new Vector3(normalSpeed, vSpeed, 0);
			cc.Move( finalVector * Time.deltaTime);
		}

	}
	#endregion

	
	public void changeDirection(){ //if the enemy changes his direction
		
		// The same platform can turn the enemy only once, unless it is the edge it just saw a pit
		// from.
		if(plataformChangedDirection != currentPlataform || sawPit == plataformChangedDirection ){ //If the enemy sent the order to change his direction
			sawPit = null;
			plataformChangedDirection = currentPlataform;

			anim.CrossFade("Enemy_Flip", 0.01f, -1, 0f);

			direction = direction*(-1);//invert the direction int
			
			normalSpeed = -1.0f * normalSpeed; //invert the normal speed
			
			//the direction depends of the grav
			if(direction ==  1){
				if(gravityDirection == 1){
					transform.eulerAngles = new Vector3(0,0,0);
				}
				if(gravityDirection == -1){
					transform.eulerAngles = new Vector3(0,180,180);
				}
			}else if(direction ==  -1){
				if(gravityDirection == 1){
					transform.eulerAngles = new Vector3(0,180,0);
				}
				if(gravityDirection == -1){
					transform.eulerAngles = new Vector3(0,0,180);
				}
			}
			// During stage clear the enemy turns without stopping to play the flip.
			if(acutualState != states.StageClear){
				rotateTiming = 0;
				executeState = Rotating;
			}
		}
	}

	private void Rotating(){
		// The enemy stands still for the length of the flip animation before running again.
		float timeToWait = anim.GetCurrentAnimatorStateInfo (0).length;
		normalSpeed = 0;
		rotateTiming += Time.deltaTime;
		if(rotateTiming >= timeToWait){
			executeState = BeginRun;
		}
	}

	//The enemy is jumping and continue moving backwards and forwards
	public void jumpEnemy(){ //If enemy is jumping, it should change his direction if he touch a jump platform
		// The cooldown blocks more jump or flip requests for about 0.1 seconds after one is
		// accepted.
		if(tempAcction == 1f){
			tempAcction = 0f;
			if(executeState != Jump){ //The enemy can't be jumping when he touch a jump plataform
				isJumping = true;
				jumped = true;
			}
		}
	}

	public void invertGravity(){
		gameObject.transform.parent = null;
		if(tempAcction == 1f){
			tempAcction = 0f;
			changedGravity = true;
			executeState = BeginInverted;
		}
	}

	public void killEnemy(){ //The enemy has stepped on an spikes
		isDead = true;
	}

	
	bool CheckGround(){ //Function that calculates if there is a plataform or not to know about falling
		
		float distToGround;
		if(acutualState  == states.Run){
			// While running, the probe reaches 1 unit past half height so small steps don't count
			// as edges; other states use 0.1.
			distToGround = enemyHeight/2 + 1f;
		}else{
			distToGround = enemyHeight/2 + 0.1f; //Calculamos la distancia hasta el suelo
		}
		bool isGrounded = false; //boolean de optimizacion
		RaycastHit hitDown;
		
		if (Physics.Raycast(new Ray(gameObject.transform.position, - Vector3.up * gravityDirection), out hitDown, distToGround, layerPlataformas.value)){
			
			// While falling onto something that isn't a platform or spikes, the enemy only counts
			// as grounded if it is already running.
			if( hitDown.collider.gameObject.tag != "Plataform" && hitDown.collider.gameObject.tag != "Spikes" && acutualState == states.Fall){ //If the enemy arrived in jumping state to an empty hole, the plataform status must to be changed to fall
				if(executeState == Run){
					isGrounded = true;
				}
			}else{ //If the enemy is in a normal plataform
				if( hitDown.collider.gameObject.tag == "Plataform" || hitDown.collider.gameObject.tag == "Spikes"){ //if the enemy is above the plataform
					currentPlataform = hitDown.collider.gameObject;
					if(plataformChangedDirection != currentPlataform){
						plataformChangedDirection = null; //If enemy is in a new plataform, the same plataform cant change his direction again until he arrives to the middle of the platform
					}
					lastPlataform = hitDown.collider.gameObject; //This variable has the last plataform that the enemy walked, this is useful for know the plataform where he has felt
					if(lastPlataform != sawPit){//if the enemy arrived to a hole, he is saved in ninguna plataforma, for this reason he can't saw pit in ninguna partr  
						sawPit = null;
					}	
					float extra = 0.1f*gravityDirection; //Extra distance of the enemy to the ground
					// Snaps the enemy to sit exactly half its height plus 0.1 off the surface, on
					// the gravity side.
					gameObject.transform.position = new Vector3(gameObject.transform.position.x, hitDown.point.y+(enemyHeight/2*gravityDirection)+extra, gameObject.transform.position.z);
				}

				if(hitDown.collider.gameObject.name == "MoviblePlataform" || hitDown.collider.gameObject.name == "SlidePlataform" || hitDown.collider.gameObject.GetComponentInParent<SlidingTouch>()){ //if the collider is a movible plataform
					if(hitDown.collider.gameObject.GetComponentInParent<SlidingTouch>()){ //if the collider has a sliding script
						// Platforms with a SlidingTouch parent become the parent through their
						// root, so the enemy rides along with the whole moving group.
						movingPlattaform = hitDown.transform.root.gameObject;
						if(gameObject.transform.parent != movingPlattaform){
							gameObject.transform.SetParent(hitDown.transform.root);
						}
					}else{
						movingPlattaform = hitDown.collider.gameObject;
						if(gameObject.transform.parent != movingPlattaform){
							gameObject.transform.SetParent(hitDown.transform);
						}
					}
				}else{ //if the enemy is not above the movible plataform, it is possible to change the parent again
					gameObject.transform.SetParent(null);
					movingPlattaform = null;
				}	
				// Surfaces on layers 11, 14 and 16 are hit by the ray but never count as ground.
				if(hitDown.collider.gameObject.layer != 11 && hitDown.collider.gameObject.layer != 14 && hitDown.collider.gameObject.layer != 16){
					isGrounded = true;
				}
			};
			if(!isGrounded){ //if he is not in a floor
				sawPit = lastPlataform; //the enemy can't change direction here
			}
		} else {// if there is nothing below the enemy
			sawPit = lastPlataform; //if the enemy is jumping or he arrived to the middle in a plataform and he had fell, the last plataform must to be saved for preventing that it can change direction consecutively
		}
		return isGrounded;
	}
	
	void OnTriggerStay (Collider coll) {
		// Once the player is caught, or during respawn, the enemy can't catch them again.
		if(playerDetected)
			return;
		
		if(coll.gameObject.tag == "Player"){
			if(executeState == Run){ //The enemy is catching the player
				playerDetected = true;
				normalSpeed = 0f;

				SoundManager.mySM.playEnemyCatchSound(); 
				switch(GameManager._instance.selectedEnemy){
				case 2: //Butch
					SoundManager.mySM.butchVoice2();
					break;
				
				case 3: //Ingrid
					SoundManager.mySM.ingridVoice1();
					break;
				}

				anim.CrossFade("Enemy_Grab", 0.1f); 
				StartCoroutine(WaitThenDoThings(0.6f));
				// The player is put one unit in front of the enemy along its facing.
				coll.gameObject.transform.position = gameObject.transform.position + new Vector3(1,0,0)*direction;
				
				playerGrabed = coll.gameObject.GetComponent<Character>(); //Stop the player
				playerGrabed.normalSpeed = 0;
				playerGrabed.vSpeed = 0;
				playerGrabed.StopAnim();
				
				//Instantiate the smoke particle and destroy it at the end
				smokeSpawnPosition = new Vector3(playerGrabed.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 2);
				GameObject smokeInstance = Instantiate(smokeParticle, smokeSpawnPosition, gameObject.transform.rotation);
				Destroy(smokeInstance, smokeInstance.GetComponent<ParticleSystem>().duration);
				
			}
		}
	}

	IEnumerator WaitThenDoThings(float time){
		
		yield return new WaitForSeconds(time);
		// Runs 0.6 seconds after the grab so the grab animation plays before the player dies.
		playerGrabed.killPlayer("Enemy");
	}
}
