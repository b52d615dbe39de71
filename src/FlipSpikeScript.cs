using UnityEngine;

public class FlipSpikeScript : MonoBehaviour {

	private GameObject spikes;
	private Animation animSpikes;

	void Start () {
		GameObject parent = gameObject.transform.parent.gameObject;
		spikes = parent.transform.FindChild("Spikes").gameObject;
		animSpikes = spikes.GetComponent<Animation>();
		
	}
	
	void Update (){
		RaycastHit hit;
		
		// Touches are ignored once the stage-clear objects are in the scene.
		if(GameObject.Find ("StageClearObjects") == null)
		{
			for (var i = 0; i < Input.touchCount; i++){
				if(Input.GetTouch(i).phase.Equals(TouchPhase.Began)){
					// Construct a ray from the current touch coordinates
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch(i).position);
					if (Physics.Raycast(ray, out hit)){

						// Every spike block ray-casts every touch, but only the block that was hit
						// reacts.
						if (hit.transform != null && hit.transform.gameObject == gameObject){
							hit.transform.gameObject.GetComponent<FlipSpikeScript>().onTouchDown();
						}
					}
				}
			}
		}
	}
	
	void onTouchDown(){ //If the player click on the spike, the animation must to be applied, but depending of his current position
		SoundManager.mySM.playGSPlataformSound(); 
		// The animation is picked from the spikes' current z side, so each tap flips them to the
		// other side.
		if(spikes.transform.localPosition.z < 0){
			animSpikes.CrossFade("SpikeAnim", 0f);
		}else{
			animSpikes.CrossFade("SpikeAnimInv", 0f);
		}
		//The position of spike must to be switched. SpikeSide is used for preventing animation conflicts, is the equivalent of position but with another name
		spikes.GetComponent<FlipSpikeScriptAux>().sideSpike = spikes.GetComponent<FlipSpikeScriptAux>().sideSpike * (-1);
	}
}
