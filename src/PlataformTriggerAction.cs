/*
 * Reacts to players and enemies crossing a platform's trigger, choosing an action from the parent
 * Plataform's current color. Blue turns a runner on entry and sets a per-kind flag so the matching
 * exit skips its color action. Every exit by that tag then clears the flag.
 */
using UnityEngine;

public class PlataformTriggerAction : MonoBehaviour {
	private GameObject parentPlataform;
	/// <summary>
	/// Without these flags a blue crossing would call changeDirection on entry and again on exit.
	/// </summary>
	public bool playerPlatafformUsed = false, enemyPlataformUsed = false;
	// Use this for initialization
	void Start () {
		// Needs a parent object with a Plataform component. Its color is read at trigger time, not
		// cached, so color changes apply to the next crossing.
		parentPlataform = gameObject.transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnTriggerExit(Collider coll) {
		if (coll.gameObject.tag == "Player") {
			// Only a running character acts: red jumps, yellow inverts gravity, and blue turns
			// only if entry has not already turned it.
			if (coll.gameObject.GetComponent<Character> ().acutualState == Character.states.Run && !playerPlatafformUsed) {
				if (parentPlataform.GetComponent<Plataform>().GetCurrentColor () == Plataform.PlataformColor.red) {
					coll.gameObject.GetComponent<Character> ().jumpPlayer ();
				} 
				else if (parentPlataform.GetComponent<Plataform>().GetCurrentColor () == Plataform.PlataformColor.yellow) {
					coll.gameObject.GetComponent<Character> ().invertGravity ();
				}
				else if (parentPlataform.GetComponent<Plataform>().GetCurrentColor () == Plataform.PlataformColor.blue) {
					coll.gameObject.GetComponent<Character> ().changeDirection ();
				}
			}
			// Reset after every player exit, acted on or not.
			playerPlatafformUsed = false;
		} else if (coll.gameObject.tag == "Enemy") {
			// Enemies have no blue case on exit, so they only turn on entry.
			if (coll.gameObject.GetComponent<Enemies> ().acutualState == Enemies.states.Run && !enemyPlataformUsed) {
				if (parentPlataform.GetComponent<Plataform>().GetCurrentColor () == Plataform.PlataformColor.red) {
					coll.gameObject.GetComponent<Enemies> ().jumpEnemy ();
				} 
				else if (parentPlataform.GetComponent<Plataform>().GetCurrentColor () == Plataform.PlataformColor.yellow) {
					coll.gameObject.GetComponent<Enemies> ().invertGravity ();
				}
			}
			enemyPlataformUsed = false;
		}
	}

	void OnTriggerEnter(Collider coll) {
		if (coll.gameObject.tag == "Player") {
			if (coll.gameObject.GetComponent <Character> ().acutualState == Character.states.Run && parentPlataform.GetComponent<Plataform> ().GetCurrentColor () ==
				Plataform.PlataformColor.blue) {
				coll.gameObject.GetComponent <Character> ().changeDirection();
				playerPlatafformUsed = true;
			}
		} else if (coll.gameObject.tag == "Enemy") {
			// An enemy ignores the platform stored as its sawPit.
			if (parentPlataform != coll.gameObject.GetComponent<Enemies> ().sawPit && coll.gameObject.GetComponent <Enemies> ().acutualState == Enemies.states.Run && parentPlataform.GetComponent <Plataform> ().GetCurrentColor () ==
				Plataform.PlataformColor.blue) {
				coll.gameObject.GetComponent <Enemies> ().changeDirection();
				enemyPlataformUsed = true;
			}
		}
	}
}
