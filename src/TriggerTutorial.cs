/*
 * Counts the player's entries into this trigger. On exactly the second entry, while the target
 * platform sits at its fifth child's position, it notifies the parent TutorialHandPM. Update
 * resets the count to zero whenever the player reports being dead, so a retry starts counting
 * again.
 */
using UnityEngine;

public class TriggerTutorial : MonoBehaviour {

	private TutorialHandPM parentTutorial;
	private GameObject TargetPlataform;
	private int triggerCounts;
	private GameObject player;

	// Use this for initialization
	void Start () {
		parentTutorial = this.transform.GetComponentInParent<TutorialHandPM>();
		TargetPlataform = parentTutorial.GetTargetPlat();
		player = GameObject.Find("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if (player.GetComponent<Character>().GetisDead() == true)
		{
			triggerCounts = 0;
		}
	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Player")
		{
			triggerCounts++;
		}

		// A third or later entry does not fire, because the count must equal 2.
		if (other.tag == "Player" && triggerCounts == 2 && TargetPlataform.transform.position == TargetPlataform.transform.GetChild(4).transform.position) 
		{
			parentTutorial.ChildTriggerEnter();
		}
	}
}
