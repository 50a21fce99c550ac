// Stands in for the app store's billing service under the store wrapper (SoomlaManagerScript).
// Billing is not rebuilt: every purchase answers unpaid and a restore finds nothing; only a test's
// own call marks an item owned.
using System.Collections.Generic;
using UnityEngine;

namespace Store {
	public static class Billing {
		static readonly HashSet<string> sOwned = new HashSet<string>();

		public static bool IsOwned(string itemId) { return sOwned.Contains(itemId); }

		public static bool Buy(string itemId) {
			Debug.Log("Billing: purchase of " + itemId + " not paid");
			return false;
		}

		public static int RestorePurchases() {
			Debug.Log("Billing: restored 0 purchases");
			return 0;
		}

		public static void MarkOwnedForTest(string itemId) { sOwned.Add(itemId); }
		public static void ClearOwnedForTest() { sOwned.Clear(); }
	}
}
