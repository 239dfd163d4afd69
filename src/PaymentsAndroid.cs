/*
 * Google Play billing back end for Payments. Awake subscribes to the GoogleIABManager events.
 * Init, reached through the SendMessage in Payments.Init, starts billing with publicKey. Once
 * billing is supported, Payments is marked inited and the skus are queried, and each store price
 * is copied into its matching PaymentType before Payments is marked loaded. A purchase runs
 * purchaseProduct, then consumeProduct on success, then Payments.PurchaseComplete with the
 * developer payload when the consume succeeds. Payments.wait is set while a purchase is pending
 * and cleared by the consume and failure handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class PaymentsAndroid : MonoBehaviour {
	public string publicKey = string.Empty;
	public string[] skus;

	/// <summary>
	/// The billing and inventory counters share this limit. The check is &lt;= before incrementing,
	/// so each path runs up to maxTries + 1 retries, which is nine with 8.
	/// </summary>
	private int maxTries = 8;
	private int billingRetry;
	private int inventoryRetry;

	/// <summary>
	/// Kept so that a purchase failing with an already-owned error can consume the product it was
	/// for.
	/// </summary>
	private string lastProductId = string.Empty;

	public static PaymentsAndroid instance; 

	void Awake() {
		instance = this;

		// Subscribed in Awake so that the handlers are in place before Init can trigger any
		// billing callback.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	public void Init() {
		Console.Log("Payments - init android billing");
		GoogleIAB.init(instance.publicKey);
	}

	/// <summary>
	/// Payments is marked inited before the inventory query, so PaymentsInitedEvent fires before
	/// any prices are loaded.
	/// </summary>
	void billingSupportedEvent() {
		Console.Log("Payments - billing supported");
		Payments.Inited();

		GoogleIAB.queryInventory(skus);
	}

	void billingNotSupportedEvent(string error) {
		Payments.error = error;
		Console.Log("Payments - billing not supported: "+error);

		// A retry queries the inventory again instead of calling init, so its result arrives
		// through the inventory events.
		if (billingRetry <= maxTries) {
			billingRetry++;
			GoogleIAB.queryInventory(skus);
			Console.Log("Payments - billing retry "+billingRetry);
		}
	}

	/// <summary>
	/// Only skus whose productId matches a PaymentType under the substring rule of Payments get a
	/// price. The purchases list is not read here.
	/// </summary>
	void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> googleSkus)
	{
		for (int i=0; i<googleSkus.Count; i++) {
			Console.Log("Payments - skus "+googleSkus[i].productId+" "+googleSkus[i].title+" "+googleSkus[i].price);
			PaymentType type = Payments.GetPaymentTypeByProduct(googleSkus[i].productId);
			if (type!=null)
				type.price = googleSkus[i].price;
		}

		Console.Log("Payments - inventory loaded");
		Payments.Loaded();
		Payments.wait = false;
	}

	void queryInventoryFailedEvent(string error) {
		Payments.error = error;
		Console.Log("Payments - inventory load error: "+error);

		if (inventoryRetry <= maxTries) {
			inventoryRetry++;
			GoogleIAB.queryInventory(skus);
			Console.Log("Payments - retry get inventory "+inventoryRetry);
		}
	}

	/// <summary>
	/// lastProductId and wait are set only when purchaseProduct returns without throwing. An
	/// exception clears wait instead.
	/// </summary>
	public void Purchase(PaymentType paymentType) {
		Console.Log("Payments - purchase "+paymentType.productId);
		try {
			GoogleIAB.purchaseProduct(paymentType.productId, paymentType.paymentId);
			lastProductId = paymentType.productId;
			Payments.wait = true;
		} catch {
			Console.Log("Payments - purchase error");
			Payments.wait = false;
		}
	}

	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Console.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
	}

	/// <summary>
	/// Crystals are not granted here. They are granted only after consumeProduct succeeds.
	/// </summary>
	void purchaseSucceededEvent(GooglePurchase purchase) {
		Console.Log("Payments - succeeded: "+purchase.developerPayload);
		GoogleIAB.consumeProduct(purchase.productId);
	}

	void purchaseFailedEvent(string error, int response) {
		Console.Log("Payments - failed: "+error);
		// An error text containing already leads to consuming lastProductId, and wait then stays
		// set until a consume event arrives. Any other error ends the purchase at once.
		if (error.Contains("already")) {
			try {
				Console.Log("Payments - try to consume "+lastProductId);
				GoogleIAB.consumeProduct(lastProductId);
			} catch {
				Console.Log("Payments - consume "+lastProductId+" error");
				Payments.wait = false;
			}
		} else {
			Payments.wait = false;
		}
	}

	void consumePurchaseSucceededEvent(GooglePurchase purchase) {
		Console.Log("Payments - consume succeeded: "+purchase);
		// The developer payload is the paymentId passed to purchaseProduct, so PurchaseComplete
		// looks up the PaymentType by that value.
		Payments.PurchaseComplete(purchase.developerPayload);
		Payments.wait = false;
	}

	void consumePurchaseFailedEvent(string error) {
		Console.Log("Payments - consume failed: "+error);
		Payments.wait = false;
	}
}
