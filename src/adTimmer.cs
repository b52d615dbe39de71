/*
 * Each frame, reads the time saved under the "RewardTimmer" PlayerPrefs key. For the first hour
 * after that time, it disables and greys the attached Button and shows a countdown in
 * timmerReward. After an hour has passed, it re-enables the button, restores white and clears the
 * label. The GameObject needs Button and Image components.
 */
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

		// The key must already hold text that DateTime.Parse accepts, both in this frame and in
		// every later one.
		previousTime = DateTime.Parse (PlayerPrefs.GetString ("RewardTimmer"));
		DateTime time = DateTime.Now;
		double difference = (time - previousTime).TotalSeconds;

		if (difference < 3600) {
			gameObject.GetComponent<Button>().interactable = false;
			gameObject.GetComponent<Image>().color = inactive;
			// elapsedHours is always 0 here. At 125 s elapsed the label reads 0:57:54.
			float elapsedSeconds = Mathf.Floor ((float)difference);
			float elapsedMinutes = Mathf.Floor (elapsedSeconds / 60);
			float elapsedHours = Mathf.Floor (elapsedMinutes / 60);

			// Counting down from 59 rather than 60 keeps the label at 0:59:59 when zero seconds
			// have elapsed, instead of showing 60.
			float minutesLeft = 59 - elapsedMinutes;
			float sec = 59 - (elapsedSeconds % 60);
			string minutesLeftStr = string.Empty;
			string secStr = string.Empty;
			// Pads to two digits, so 5 minutes left shows as 05.
			if (minutesLeft < 10) {
				minutesLeftStr = "0" + minutesLeft.ToString ();
			} else {
				minutesLeftStr = minutesLeft.ToString ();

			}
			if (sec < 10) {
				secStr = "0" + sec.ToString ();
			} else {
				secStr = sec.ToString ();
			}
			timmerReward.text = elapsedHours + ":" + minutesLeftStr + ":" + secStr;
		} else {
			gameObject.GetComponent<Button>().interactable = true;
			gameObject.GetComponent<Image>().color = active;
			timmerReward.text = string.Empty;

		}
	}
}
