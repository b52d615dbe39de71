// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain replacement so the game's scripts
// run without the engine or an ad network. Ads are ready while the device reaches the network, and
// every shown ad reports that it was watched to the end (Finished), unless a test sets
// AdsTestControl otherwise. A shown ad is logged with its result.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId)
		{
			return AdsTestControl.Ready && Application.internetReachability != NetworkReachability.NotReachable;
		}

		// The placement is remembered and the callback answered at once with AdsTestControl.Result.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			AdsTestControl.ShownPlacements.Add(placementId);
			Debug.Log("Ad shown: " + placementId + ", " + AdsTestControl.Result);
			if (showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(AdsTestControl.Result);
		}
	}
}
