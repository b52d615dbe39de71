using UnityEngine;

public class Door : MonoBehaviour {
	
	private Animator anim;
	public GameObject DoorGO;
	
	void Start () {
		DoorGO = transform.gameObject;
		anim = DoorGO.GetComponent<Animator>();
	}
	
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider coll){
		if(coll.gameObject.tag == "Player"){
			Character _player = coll.gameObject.GetComponent<Character>();
			
			// A key count of 0 blocks the player and turns them around; any other count spends one
			// key and opens the door.
			if(_player.getKeyNumber() == 0){ //If player has the key the door will open
				_player._blockedDoor = true;
				_player.changeDirection();
			} else {
				SoundManager.mySM.playDoorSound();
				_player.useKey();
				anim.CrossFade( "DoorOpening" , 0.02f);
				// The collider is turned off so the open door doesn't spend a second key.
				gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	//Reset the door's animation and collider to its original state
	public void Reset(){
		gameObject.GetComponent<Collider>().enabled = true;
		anim.CrossFade( "DoorClosed" , 0.02f);
	}
}
