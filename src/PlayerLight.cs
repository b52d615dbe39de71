/*
 * Each frame, sets this object's LineRenderer end points to its own position and target's, drawing
 * a line between them; target must be assigned.
 */
using UnityEngine;

public class PlayerLight : MonoBehaviour {

	private Transform goTransform;
	public Transform target;
	LineRenderer lineRenderer;
	

	void Awake()
	{
		goTransform = GetComponent<Transform>();
		lineRenderer = GetComponent< LineRenderer>();
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		lineRenderer.SetPosition(0, goTransform.position);
		lineRenderer.SetPosition(1,target.position);

	}
}
