// Stand-in for the store plug-in (Prime31's IAP). There is no store here: every purchase answers
// unpaid and nothing is restored, unless a test's own call sets answerPaid.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class IAP
	{
		// Only tests set this.
		public static bool answerPaid;
		static List<string> owned = new List<string>();

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			completionHandler(answerPaid, answerPaid ? "" : "not paid");
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			if(answerPaid && !owned.Contains(productId))
				owned.Add(productId);
			purchaseConsumableProduct(productId, completionHandler);
		}

		// Hands on every non-consumable product bought before.
		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			foreach(string productId in owned)
				completionHandler(productId);
		}
	}
}
