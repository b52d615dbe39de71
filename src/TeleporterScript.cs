/*
 * Moves a Player or Enemy that enters one endpoint to its sibling endpoint. It marks the
 * destination so that the arrival trigger is skipped once instead of sending the object straight
 * back.
 */
using UnityEngine;

public class TeleporterScript : MonoBehaviour {

	public bool entro;

	// Use this for initialization
	void Start () {
		entro = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Reset () {

		if (gameObject.GetComponent<MoveObject> () != null) {
			gameObject.GetComponent <MoveObject> ().resetPosition ();
		}
	}
	void OnTriggerEnter (Collider coll) {	
		if (coll.gameObject.name.Equals ("Player") || coll.gameObject.name.Equals ("Enemy")) {
			if (!entro) {
				Transform parent = gameObject.transform.parent;
				// Any name other than PositionA acts as the B end.
				if (gameObject.name.Equals ("PositionA")) {
					coll.transform.position = parent.Find ("PositionB").position;
					parent.Find ("PositionB").GetComponent<TeleporterScript> ().entro = true;
				} else {
					coll.transform.position = parent.Find ("PositionA").position;
					parent.Find ("PositionA").GetComponent<TeleporterScript> ().entro = true;
				}
				if (coll.gameObject.name.Equals ("Enemy")) {
					coll.gameObject.GetComponent<Enemies> ().SetFall ();
				}
			} else {
				// The arrival uses up the mark, so the next real entry teleports again.
				entro = false;
			}
		}
	}
}
