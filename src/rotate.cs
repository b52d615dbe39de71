/*
 * Spins the object about its local forward axis at speed degrees per second.
 */
using UnityEngine;

public class rotate : MonoBehaviour {

    public float speed =10.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(Vector3.forward * Time.deltaTime * speed);
	}
}
