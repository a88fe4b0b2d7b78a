// Stand-in for the Google Play billing plug-in: there is no store, and it answers unpaid.
using System;
using System.Collections.Generic;

// The billing calls. Each answer is raised at once, during the call, on GoogleIABManager's events.
// A purchase fails with "unpaid" unless a test's own code sets testPurchaseSucceeds; a purchase
// that succeeded is owned until it is consumed, and inventory queries list it meanwhile.
public static class GoogleIAB {
	static List<GooglePurchase> owned = new List<GooglePurchase>();
	static int orders;

	// Set only by a test's own code; nothing at start-up sets it.
	public static bool testPurchaseSucceeds;

	public static void init(string publicKey) {
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void unbindService() {
	}

	// Every product asked for is on sale; the purchases listed are those owned and not consumed.
	public static void queryInventory(string[] skus) {
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		if (skus != null) {
			foreach (string sku in skus)
				found.Add(new GoogleSkuInfo(sku));
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(owned), found);
	}

	public static void purchaseProduct(string sku, string developerPayload) {
		if (!testPurchaseSucceeds) {
			GoogleIABManager.RaisePurchaseFailed("unpaid");
			return;
		}
		orders++;
		GooglePurchase purchase = new GooglePurchase(sku, "GPA.0000-0000-0000-" + orders.ToString("D5"), developerPayload);
		owned.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku) {
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null) {
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}
}

// The plug-in's answers, as events for the game's listener to forward.
public static class GoogleIABManager {
	public static event Action billingSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
#pragma warning disable CS0067 // never raised: billing is always supported and queries always succeed
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore CS0067
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void RaiseBillingSupported() {
		if (billingSupportedEvent != null) billingSupportedEvent();
	}

	internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
	}

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}

	internal static void RaisePurchaseFailed(string error) {
		if (purchaseFailedEvent != null) purchaseFailedEvent(error);
	}

	internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase) {
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	internal static void RaiseConsumePurchaseFailed(string error) {
		if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
	}
}

public class GooglePurchase {
	public string productId;
	public string orderId;
	public string originalJson;
	public string signature;

	public GooglePurchase(string productId, string orderId, string developerPayload) {
		this.productId = productId;
		this.orderId = orderId;
		originalJson = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + productId + "\",\"purchaseState\":0,\"developerPayload\":\"" + developerPayload + "\"}";
		signature = "unsigned";
	}
}

// The stand-in knows no titles or prices: the description is the product id, the price "0".
public class GoogleSkuInfo {
	public string productId;
	public string description;
	public string formattedPrice;

	public GoogleSkuInfo(string productId) {
		this.productId = productId;
		description = productId;
		formattedPrice = "0";
	}
}
