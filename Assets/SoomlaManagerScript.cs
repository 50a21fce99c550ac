using UnityEngine;

// The store wrapper: every purchase question of the kiosk goes through here to the billing service.
public static class SoomlaManagerScript
{
	public static bool IsOwned ( string itemId ){
		return Store.Billing.IsOwned(itemId);
	}

	public static bool BuyItem ( string itemId ){
		return Store.Billing.Buy(itemId);
	}

	public static void RestoreTransactions ( bool silentFlag ){
		int restored = Store.Billing.RestorePurchases();
		if (!silentFlag)
			Debug.Log("store: " + restored + " purchases restored");
	}
}
