// Stand-in for Unity Ads (UnityEngine.Advertisements): the test-only controls and records of the
// ad stand-in.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class AdsTestControl
	{
		// What IsReady(placement) answers (true by default).
		public static bool Ready = true;

		// What every Show reports to its callback (Finished by default).
		public static ShowResult Result = ShowResult.Finished;

		// The placement of every Show, in order.
		public static readonly List<string> ShownPlacements = new List<string>();

		public static void ResetForTests()
		{
			Ready = true;
			Result = ShowResult.Finished;
			ShownPlacements.Clear();
		}
	}
}
