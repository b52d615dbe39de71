using UnityEngine;

public class RotateMirrorBall : MonoBehaviour {
	public float rot = 30f;

	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0f,0f,rot* Time.deltaTime));
	}
}
