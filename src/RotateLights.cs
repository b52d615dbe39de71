/*
 * Spins the object about its z axis at rot degrees per second.
 */
using UnityEngine;

public class RotateLights : MonoBehaviour {
	public float rot;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		    transform.Rotate(new Vector3(0f,0f,rot* Time.deltaTime));
	}
}
