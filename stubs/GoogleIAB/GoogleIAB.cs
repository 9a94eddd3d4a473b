// Stand-in for Google Play in-app billing (the GoogleIAB plug-in). There is no store here: every
// purchase answers unpaid. Results reach the game through the events below (a sku on success,
// a reason on failure). Only tests may switch purchases to paid (testPurchasesPaid is internal,
// visible to the Tests assembly alone).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public static class GoogleIAB {
	public static event Action<string> purchaseSucceededEvent, purchaseFailedEvent, consumePurchaseSucceededEvent, consumePurchaseFailedEvent;

	// Set only by tests: purchases then succeed as if paid.
	internal static bool testPurchasesPaid;

	static string publicKey;
	static readonly HashSet<string> owned = new HashSet<string>();

	public static void init (string key) { publicKey = key; }

	public static void purchaseProduct (string sku) {
		if (publicKey == null) purchaseFailedEvent?.Invoke("Billing not initialised");
		else if (!testPurchasesPaid) purchaseFailedEvent?.Invoke("Purchase of " + sku + " not paid: no billing service here");
		else { owned.Add(sku); purchaseSucceededEvent?.Invoke(sku); }
	}

	public static void consumeProduct (string sku) {
		if (owned.Remove(sku)) consumePurchaseSucceededEvent?.Invoke(sku);
		else consumePurchaseFailedEvent?.Invoke("Cannot consume " + sku + ": not owned");
	}
}
