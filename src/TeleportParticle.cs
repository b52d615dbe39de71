/*
 * Plays the teleport particles for a pair of pads. When Player or Enemy enters the trigger under
 * PositionA or PositionB, it plays the enter effect at this pad and the exit effect at the other
 * pad. It also sets the other pad's entro flag, so the arrival there only clears that flag instead
 * of firing the effects a second time.
 */
using UnityEngine;

public class TeleportParticle : MonoBehaviour {
	public bool entro;

	// Use this for initialization
	void Start () {
		entro = false;
	}
	
	// Update is called once per frame
	void Update () {	}
	void OnTriggerEnter(Collider coll) {
		if (coll.gameObject.name.Equals("Player") || coll.gameObject.name.Equals("Enemy")) {
			if (!entro) {
				var par = gameObject.transform.parent;
				// Any parent not named PositionA is treated as the B side.
				if (par.name.Equals("PositionA")) {
					par.Find("TeleportEnterParticle").GetComponent<ParticleSystem>().Play();
					par.parent.Find("PositionB").Find("TeleportExitParticle").gameObject.GetComponent<ParticleSystem>().Play();
					par.parent.Find ("PositionB").Find ("ActivateParticleB").gameObject.GetComponent<TeleportParticle>().entro = true;
				}
				else {
					par.Find("TeleportEnterParticle").GetComponent<ParticleSystem>().Play();
					par.parent.Find("PositionA").Find("TeleportExitParticle").gameObject.GetComponent<ParticleSystem>().Play();
					par.parent.Find ("PositionA").Find ("ActivateParticleA").gameObject.GetComponent<TeleportParticle>().entro = true;
				}
			}
			else {
				entro = false;
			}
		}
	}
}
