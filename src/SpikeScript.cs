/*
 * Spins the parent pivot about Y by vel degrees each frame unless the game is paused or waiting,
 * and kills an object named Player on contact.
 */
using UnityEngine;

public class SpikeScript : MonoBehaviour {

	private GameObject pivot;
	public float vel = 1f;
	// Use this for initialization
	void Start () {
		pivot = gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameManager.pause && !GameManager._instance.waitPhase)
			pivot.transform.Rotate (new Vector3(0,vel,0));
	}

	public void Reset () {
		pivot.transform.rotation = Quaternion.identity;
	}

	void OnTriggerEnter (Collider coll) {
		// This matches the object's name, not its tag.
		if (coll.gameObject.name == "Player"){
			coll.gameObject.GetComponent<Character> ().killPlayer ("RotatingBall");
		}

	}
}
