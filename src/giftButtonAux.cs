using UnityEngine;

public class giftButtonAux : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame. Once the object is inactive, Update stops, so the button stays
		// hidden.
		if (SaveProgressManager._instance.ExistKey ("Gifted")) {
			gameObject.SetActive (false);
		}
	}
}
