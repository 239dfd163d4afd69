/*
 * Platform-neutral purchase front end. Through SendMessage, Init and Purchase reach a component on
 * the same GameObject, such as PaymentsAndroid. That component calls back Inited and Loaded as
 * billing becomes ready, and PurchaseComplete once a purchase is consumed, which grants crystals
 * through GameDrop. Each PaymentType ties a paymentId to a store productId, a crystal count and a
 * price string that the store fills in.
 */
using UnityEngine;


[System.Serializable]
public class PaymentType {
	public int count;
	public string paymentId = string.Empty;
	public string productId = string.Empty;
	public string price = string.Empty;
}

public class Payments: MonoBehaviour {
	public PaymentType[] types;

	public static string error = string.Empty;
	public static bool inited;
	public static bool loaded;
	public static bool wait;
	public static bool noInternet = false;

	public static event CallbackVoid PaymentsInitedEvent;
	public static event CallbackVoid PaymentsLoadedEvent;
	public static event CallbackVoid PaymentCompleteEvent;

	public static Payments instance;

	void Awake() {
		instance = this;
	}

	public static void Init() {
		// With RequireReceiver, Unity logs an error if no component on this GameObject has an Init
		// method.
		instance.SendMessage("Init", SendMessageOptions.RequireReceiver);
	}

	public static void Inited() {
		inited = true;
		if (PaymentsInitedEvent!=null)
			PaymentsInitedEvent();
	}

	public static void Loaded() {
		loaded = true;
		if (PaymentsLoadedEvent!=null)
			PaymentsLoadedEvent();
	}

	/// <summary>
	/// Returns the first entry whose paymentId is exactly equal, or null when none match or types
	/// is unset.
	/// </summary>
	public static PaymentType GetPaymentType(string paymentId) {
		if (instance.types==null)
			return null;

		foreach (PaymentType type in instance.types)
			if (type.paymentId == paymentId)
				return type;

		return null;
	}

	/// <summary>
	/// Matches by substring: the first entry whose productId is contained in the given id wins.
	/// With crystals_10 listed before crystals_100, the id crystals_100 resolves to the crystals_10
	/// entry, and an entry with an empty productId matches any id.
	/// </summary>
	public static PaymentType GetPaymentTypeByProduct(string productId) {
		if (instance.types==null)
			return null;

		foreach (PaymentType type in instance.types)
			if (productId.Contains(type.productId))
				return type;

		return null;
	}

	/// <summary>
	/// An unknown paymentId does nothing. Otherwise the PaymentType is sent to the receiving
	/// component's Purchase method.
	/// </summary>
	public static void Purchase(string paymentId) {
		PaymentType type = GetPaymentType(paymentId);
		if (type != null)
			instance.SendMessage("Purchase", type);
	}

	/// <summary>
	/// In order, it grants the entry's crystals, raises PaymentCompleteEvent, adds count to
	/// Player.payments and logs crystalsPurchase, so listeners of the event still see the old
	/// payments total.
	/// </summary>
	public static void PurchaseComplete(string paymentId) {
		PaymentType type = GetPaymentType(paymentId);
		if (type != null) {
			GameDrop.DropItem(null, Items.GetItemType("crystal"), type.count);
			Console.Log("Payments - add crystals "+type.count);
			if (PaymentCompleteEvent!=null)
				PaymentCompleteEvent();

			Player.instance.payments += type.count;

			FlurryEvents.crystalsPurchase(paymentId, type.count);
		}
	}

	/// <summary>
	/// Grants crystals the same way as PurchaseComplete, but finds the entry by product substring
	/// and sends no analytics event.
	/// </summary>
	public static void PurchaseCompleteByProduct(string productId) {
		PaymentType type = GetPaymentTypeByProduct(productId);
		if (type != null) {
			GameDrop.DropItem(null, Items.GetItemType("crystal"), type.count);
			Console.Log("Payments - add crystals "+type.count);
			if (PaymentCompleteEvent!=null)
				PaymentCompleteEvent();

			Player.instance.payments += type.count;
		}
	}
}
