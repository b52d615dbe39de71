using UnityEngine;
using UnityEngine.UI;
using System;

public class adTimmer : MonoBehaviour
{
	public Text timmerReward;
	DateTime previousTime;
	Color inactive = new Color (0.8f, 0.8f, 0.8f);
	Color active = new Color (1f,1f,1f);


	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		previousTime = DateTime.Parse (PlayerPrefs.GetString ("RewardTimmer"));
		DateTime time = DateTime.Now;
		double difference = (time - previousTime).TotalSeconds;

		// For one hour after the stored time, the button is locked and greyed out and shows the
		// time left.
		if (difference < 3600) {
			gameObject.GetComponent<Button>().interactable = false;
			gameObject.GetComponent<Image>().color = inactive;
			// Here seconds holds elapsed minutes and minutes holds elapsed hours, which is 0 here.
			// At 125 s elapsed the label reads 0:57:54.
			float temp = Mathf.Floor ((float)difference);
			float seconds = Mathf.Floor (temp / 60);
			float minutes = Mathf.Floor (seconds / 60);

			float s = 59 - seconds;
			float sec = 59 - (temp % 60);
			string sStr = string.Empty;
			string secStr = string.Empty;
			if (s < 10) {
				sStr = "0" + s.ToString ();
			} else {
				sStr = s.ToString ();

			}
			if (sec < 10) {
				secStr = "0" + sec.ToString ();
			} else {
				secStr = sec.ToString ();
			}
			timmerReward.text = minutes + ":" + sStr + ":" + secStr;
		} else {
			gameObject.GetComponent<Button>().interactable = true;
			gameObject.GetComponent<Image>().color = active;
			timmerReward.text = string.Empty;

		}
	}
}
