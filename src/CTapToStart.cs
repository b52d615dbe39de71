using UnityEngine;

public class CTapToStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GameManager._instance.waitPhase = true;
        // The start hint stays visible only on level 0 of chapter 0.
        if (GameManager._instance.currentLvl != 0 || GameManager._instance.currentChapter != 0)
        {
            GameObject.Find("TapToStart").transform.FindChild("tapToStart_t").gameObject.SetActive(false);
        }

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
