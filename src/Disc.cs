/*
 * Runs a collectible disc as a delegate state machine: Update calls whatever step executeState
 * holds, and each Begin step runs once before handing off to its looping step. While idle, the
 * disc fades out over timmer seconds, pausing during the game's wait phase, then plays its loss
 * effect and disables its collider. A player touching it raises the Character's disc count and
 * plays sounds, and the taken step reports the new count to the HUD. Reset restores collider,
 * scale, animation and fade so the cycle can start again.
 */
using UnityEngine;

public class Disc : MonoBehaviour {

	private delegate void StateDelegate ();
	
	private Animator anim;
	private int discAux = 0; //1 depending of the player's disc number
	private float fadeTime = 0;
	public float timmer = 50;

	private StateDelegate executeState;
	
	public GameObject takeEffect;
	
	private Transform transDisc;
	private SpriteRenderer spriteRend;

	public GameObject activeParticle;
	private GameObject activeP;
	private bool isTaked = false;


	void Start(){
		anim = gameObject.GetComponent<Animator>();
		executeState = BeginIdle;
		
		spriteRend = gameObject.GetComponentInChildren<SpriteRenderer>(); //store the disc's renderer		
	}
	
	void Update() {
		executeState();
	}
	#region Idle
	void BeginIdle(){
		// With timmer at zero or below, no particle is spawned and Idle never fades or loses the
		// disc.
		if (timmer > 0) {
			activeP = Instantiate (activeParticle, gameObject.transform.position + new Vector3 (0,0,2), gameObject.transform.rotation);
		}
		executeState = Idle;
	}
	
	void Idle(){
		if (!GameManager._instance.waitPhase && timmer > 0) {
			fadeTime += Time.deltaTime;
			// The disc is lost once fadeTime passes timmer, the same moment the alpha reaches
			// zero.
			if (timmer < fadeTime) {
				executeState = BeginLoss;
			}
			lerpAlpha (fadeTime);
		}
	}
	#endregion
	
	#region Taked
	void BeginTaked(){
		gameObject.transform.localScale = new Vector3 (0, 0, 0);
		GameObject effectInstance = Instantiate(takeEffect, gameObject.transform.position, gameObject.transform.rotation);
		Destroy(effectInstance, effectInstance.GetComponent<ParticleSystem>().duration);
		Destroy (activeP);
		executeState = Taked;
	}
	
	void Taked(){
		// Taked runs every frame, so this flag limits the HUD update to once per pickup until
		// Reset clears it.
		if(!isTaked){
			isTaked = true;
			GameObject.Find("HUD").GetComponent<HUD>().changeUIDisc(discAux);
		}
	}
	#endregion

	#region Loss
	void BeginLoss(){
		anim.CrossFade( "DiscTaked" , 0.1f);
		GameObject effectInstance = Instantiate(takeEffect, gameObject.transform.position, gameObject.transform.rotation);
		Destroy(effectInstance, effectInstance.GetComponent<ParticleSystem>().duration);
		Destroy (activeP);
		executeState = Loss;
	}
	
	void Loss(){
		GetComponent<Collider>().enabled = false;
	}
	#endregion

	#region Reset
	public void Reset(){
		Destroy (activeP);
		anim.CrossFade( "DiscRotation" , 0.1f);
		GameObject.Find("HUD").GetComponent<HUD>().resetUIDisc();
		isTaked = false;
		GetComponent<Collider>().enabled = true;
		gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 1);
		executeState = BeginIdle;
		fadeTime = 0;

		// MoveObject is optional, so its position is reset only when present.
		if (gameObject.GetComponent<MoveObject> () != null) {
			gameObject.GetComponent<MoveObject> ().resetPosition ();
		}
	}
	#endregion
	
	void OnTriggerEnter(Collider coll){
		if(coll.gameObject.tag == "Player"){
			if(coll.gameObject.GetComponent<Character>().disc == 0){
				SoundManager.mySM.playTakeDiscSound1();
			}
			if(coll.gameObject.GetComponent<Character>().disc == 1){
				SoundManager.mySM.playTakeDiscSound2();
			}
			if(coll.gameObject.GetComponent<Character>().disc == 2){
				SoundManager.mySM.playTakeDiscSound3();
			}
			// The character voice plays only when the count is 2 before this pickup.
			if(coll.gameObject.GetComponent<Character>().disc == 2){
				switch(GameManager._instance.selectedPlayer){
				case 0: //Rockoh
					SoundManager.mySM.rockoVoice2();
					break;
				case 1: //Cindy
					SoundManager.mySM.cindyVoice2();
					break;
				case 4: //Alvin
					SoundManager.mySM.alvinVoice2();
					break;
				case 5: //Roxy
					SoundManager.mySM.roxyVoice2();
					break;
				}
			}
			
			coll.gameObject.GetComponent<Character>().disc += 1;
			// Holds the count after the increment, e.g. 0 becomes 1, for the HUD call in Taked.
			discAux = coll.gameObject.GetComponent<Character>().disc;
			gameObject.GetComponent<Collider>().enabled = false;
			executeState = BeginTaked;
		}

	}

	void lerpAlpha(float time){
		// Alpha falls linearly: with timmer 50, a time of 25 gives 0.5.
		float transparencia = 1 - time / timmer;
		spriteRend.color = new Color (spriteRend.color.r, spriteRend.color.g, spriteRend.color.b, transparencia);
	}

}
