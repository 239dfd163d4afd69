// Stand-in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): a store that nobody pays.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string developerPayload;

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", developerPayload: " + developerPayload;
		}
	}

	public class GoogleSkuInfo
	{
		public string productId;
		public string title;
		public string price;
	}

	public static class GoogleIAB
	{
		// The stand-in store's price list; skus not in it cost defaultPrice.
		static readonly Dictionary<string, string> prices = new Dictionary<string, string> {
			{ "crystals_50", "$3.99" },
			{ "crystals_150", "$9.99" },
		};
		const string defaultPrice = "$0.99";

		// Purchases delivered through GoogleIABManager.purchaseSucceeded and not consumed yet.
		internal static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

		public static void init(string publicKey)
		{
			P31Answers.Post(GoogleIABManager.billingSupported);
		}

		public static void queryInventory(string[] skus)
		{
			var purchases = new List<GooglePurchase>(owned.Values);
			var infos = new List<GoogleSkuInfo>();
			if (skus != null) {
				foreach (string sku in skus) {
					string price;
					if (!prices.TryGetValue(sku, out price))
						price = defaultPrice;
					infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = price });
				}
			}
			P31Answers.Post(() => GoogleIABManager.queryInventorySucceeded(purchases, infos));
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			P31Answers.Post(() => GoogleIABManager.purchaseFailed("Purchase of " + sku + " was not paid", 1));
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase;
			if (sku != null && owned.TryGetValue(sku, out purchase)) {
				owned.Remove(sku);
				P31Answers.Post(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
			} else {
				P31Answers.Post(() => GoogleIABManager.consumePurchaseFailed("Item " + sku + " is not owned"));
			}
		}
	}

	// The store's answers arrive through these entry points (GoogleIAB posts them to the next frame;
	// a test may call them directly, e.g. purchaseSucceeded to deliver a paid purchase).
	public static class GoogleIABManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		public static void billingSupported()
		{
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		public static void billingNotSupported(string error)
		{
			if (billingNotSupportedEvent != null) billingNotSupportedEvent(error);
		}

		public static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
		}

		public static void queryInventoryFailed(string error)
		{
			if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
		}

		public static void purchaseCompleteAwaitingVerification(string purchaseData, string signature)
		{
			if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
		}

		// A paid purchase: the product becomes owned, so that consumeProduct succeeds for it.
		public static void purchaseSucceeded(GooglePurchase purchase)
		{
			GoogleIAB.owned[purchase.productId] = purchase;
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		public static void purchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null) purchaseFailedEvent(error, response);
		}

		public static void consumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}

		public static void consumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
		}
	}
}
