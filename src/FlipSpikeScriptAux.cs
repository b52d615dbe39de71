/*
 * Kills the player on entering this spike's trigger unless the player is jumping. A jumping entry
 * sets noDetect, which spares every later entry until the player leaves the trigger. When
 * sideSpikeStart is -1, Start mirrors the spike by negating its local position.
 */
using UnityEngine;

public class FlipSpikeScriptAux : MonoBehaviour {

	public int sideSpikeStart = 1;
	public int sideSpike;
	bool noDetect;

	// Use this for initialization
	void Start () {
		if(sideSpikeStart == -1)
		{
			gameObject.transform.localPosition = gameObject.transform.localPosition * -1;
		}
		sideSpike = sideSpikeStart;
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Reset() {
		// Flips back only if sideSpike was changed from its start value.
		if(sideSpike != sideSpikeStart)
		{
			sideSpike = sideSpikeStart;
			gameObject.transform.localPosition = gameObject.transform.localPosition * -1;
		}
	}
	
	void OnTriggerEnter (Collider coll)
	{
		if (coll.gameObject.name == "Player") {
			if(coll.gameObject.GetComponent<Character>().acutualState != Character.states.Jump && !noDetect)
			{
				coll.gameObject.GetComponent<Character>().killPlayer("SpikePlataform");
			}else
			{
				noDetect = true;
			}
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.gameObject.name == "Player") {
			noDetect = false;
		}
	}
}
