// Stand-in for Unity IAP (UnityEngine.Purchasing): the test-only controls of the billing
// stand-in. Only tests call these; nothing in the game, the example or a setting does.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class BillingTestControl
	{
		static bool payNext;

		// Product ids of every InitiatePurchase, in order, paid or not.
		public static readonly List<string> Purchases = new List<string>();

		// The next InitiatePurchase is paid: listener.ProcessPurchase(args for that product) is called
		// instead of OnPurchaseFailed. Only that one purchase; later ones are unpaid again.
		public static void PayNextPurchase()
		{
			payNext = true;
		}

		// Initialize answers OnInitializeFailed while this is set (set only by tests).
		public static bool StoreUnavailable;

		public static void ResetForTests()
		{
			payNext = false;
			StoreUnavailable = false;
			Purchases.Clear();
		}

		internal static bool TakePaid()
		{
			bool paid = payNext;
			payNext = false;
			return paid;
		}
	}
}
