using UnityEngine;

public class StageLimits : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// Fires only for trigger colliders, and needs a Rigidbody on one side of the contact.
    /// </summary>
    void OnTriggerEnter(Collider coll)
    {
        // Objects tagged neither Player nor Enemy pass through untouched.
        if(coll.gameObject.tag == "Player")
        {
            coll.gameObject.GetComponent<Character>().killPlayer("Fall");
        }
        else if(coll.gameObject.tag == "Enemy")
        {
            coll.gameObject.GetComponent<Enemies>().killEnemy();
        }
    }
}
