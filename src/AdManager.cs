using UnityEngine;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Shows the interstitial and rewarded ads. A finished rewarded ad adds 50 coins and stores the time
/// in "RewardTimmer", which adTimmer parses to lock the reward button for an hour.
/// </summary>
public class AdManager : MonoBehaviour {

	public static AdManager _instance;

	/// <summary>
	/// Lazy lookup that creates a persistent AdManager when none exists in the scene.
	/// </summary>
	public static AdManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (AdManager) FindObjectOfType(typeof(AdManager));

				if (_instance == null)
				{
					GameObject manager = new GameObject( "AdManager" );
					DontDestroyOnLoad(manager);
					_instance = manager.AddComponent<AdManager>();
				}
			}
			return _instance;
		}
	}

	void Awake () {
		seedRewardTimmer ();
	}

	// Checked every frame too, because HUD.ResetGame deletes every key.
	void Update () {
		seedRewardTimmer ();
	}

	// adTimmer parses "RewardTimmer" every frame, so a missing key gets a time two hours old, which
	// leaves the reward button unlocked.
	void seedRewardTimmer () {
		if (!PlayerPrefs.HasKey ("RewardTimmer")) {
			PlayerPrefs.SetString ("RewardTimmer", DateTime.Now.AddHours (-2).ToString ());
		}
	}

	public void showInterstial () {
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video", new ShowOptions ());
		}
	}

	//Placements: "Level_Complete" from the stage clear screen, "IAP_Store" from the store.
	public void addReward (string placement) {
		if (Advertisement.IsReady (placement)) {
			ShowOptions options = new ShowOptions ();
			options.resultCallback = HandleRewardResult;
			Advertisement.Show (placement, options);
		}
	}

	void HandleRewardResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			GameManager._instance.PurchaseCoins (50);
			GameObject hud = GameObject.Find ("HUD");
			if (hud != null) {
				hud.GetComponent<HUD> ().particleCoins (50);
				hud.GetComponent<HUD> ().updateCoinsText ();
			}
			// Saved in the current culture's format, the one DateTime.Parse in adTimmer reads.
			PlayerPrefs.SetString ("RewardTimmer", DateTime.Now.ToString ());
			PlayerPrefs.Save ();
			break;
		case ShowResult.Skipped:
			Debug.Log ("Rewarded ad skipped");
			break;
		case ShowResult.Failed:
			Debug.Log ("Rewarded ad failed");
			break;
		}
	}
}
