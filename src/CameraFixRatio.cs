/*
 * Moves the 4:3 camera's view out by half a unit, then places FinishParticle3 at the top-centre of
 * the camera's viewport.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CameraFixRatio : MonoBehaviour {

    Camera thisCam;

	void Awake () {
	
	}
	
	// Use this for initialization
	void Start () {
        thisCam = gameObject.GetComponent<Camera>();

        float ratio = 1.3333334f;
        if (thisCam.aspect == ratio)
        {
            thisCam.orthographicSize += 0.5f;
        }

        GameObject part4 = GameObject.Find("FinishParticle3");
        // With a full viewport rect (xMax 1, yMax 1) this is the point at half the screen width
        // and the full screen height, 8 units in front of the camera.
        Vector3 refPoint = thisCam.ScreenToWorldPoint(new Vector3(thisCam.rect.xMax * Screen.width / 2, thisCam.rect.yMax * Screen.height, 8));
        part4.transform.position = refPoint;
	}

    void Update () 
    {
    }
}
