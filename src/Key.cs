/*
 * Collectible key. On contact with the Player-tagged object it plays a sound, credits the
 * Character with a key and hides itself by disabling its collider, scaling to zero and stopping
 * its StarParticle child. Reset undoes each step, restoring the scale saved in Start and returning
 * any MoveObject to its start.
 */
using UnityEngine;

public class Key : MonoBehaviour {
	Vector3 keyScale;

	// Use this for initialization
	void Start () {
		keyScale = gameObject.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider coll){
		if (coll.gameObject.tag == "Player") {
			SoundManager.mySM.playKeySound();
			coll.gameObject.GetComponent<Character>().addKey();

			gameObject.GetComponent<Collider>().enabled = false;
			transform.localScale = new Vector3(0,0,0);
			gameObject.transform.Find("StarParticle").GetComponent<ParticleSystem>().Stop();
		}
	}
	
	public void Reset ()
	{
		gameObject.transform.Find("StarParticle").GetComponent<ParticleSystem>().Play();
		gameObject.GetComponent<Animation>().Rewind();
		gameObject.GetComponent<Collider>().enabled = true;
		transform.localScale = keyScale;
		if(gameObject.GetComponent<MoveObject>() != null)
		{
			gameObject.GetComponent<MoveObject>().resetPosition();
		}
	}
}
