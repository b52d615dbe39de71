using UnityEngine;

/* Implements pinch zoom to change FOV or ortho size of Camera */
public class PinchZoom : MonoBehaviour
{		
	//min ortho size, the zoom-in limit
	float minOrthoSize;

	
	//sensitivity of perspective zoom
	public float perspectiveZoomSpeed = 0.5f;        
	//sensitivity of orthographic zoom
	public float orthoZoomSpeed = 0.5f;              

	// Use this for initialization
	void Start () {
		// Lower bound of the ortho size, while 10 is the upper one. E.g. a starting size of 8
		// gives a range of 6 to 10. If this value exceeds 10, the Max clamp wins.
		minOrthoSize = Camera.main.orthographicSize - 2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		//check for two touch points
		if (Input.touchCount == 2) {
			//get both touch
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);
			
			//store the position of the touch for each finger in the last frame
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			// deltaPosition is the movement since last frame, so this recovers last frame's
			// position.
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			//get the magnitude
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			// Fingers spreading make deltaMagnitudeDiff negative and zoom in. E.g. a gap growing
			// from 100 to 120 px changes the size by -20 * 0.5 = -10.
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			//find the difference in the magnitudes -> zoom level increment
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			//check the variable "orthographic" in the camera
			if (GetComponent<Camera>().orthographic) {
				//adjust the orthographic size based on the pinch level
				GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
				//limit the zoom out
				GetComponent<Camera>().orthographicSize = Mathf.Min (GetComponent<Camera>().orthographicSize, 10f);
				//limit the zoom-in
				GetComponent<Camera>().orthographicSize = Mathf.Max (GetComponent<Camera>().orthographicSize, minOrthoSize);
			} else { //if not orthographic
				//adjust the fieldOfView based on the pinch level
				GetComponent<Camera>().fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
				//limit the fieldOfView
				GetComponent<Camera>().fieldOfView = Mathf.Clamp (GetComponent<Camera>().fieldOfView, 0.1f, 179.9f);
			}
		}
	}
}
