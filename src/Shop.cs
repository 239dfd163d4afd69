/*
 * ShopType is one row of the shop table, and the item type and payment type it names are looked up
 * on first request and cached. Shop holds the array that ShopTable.Load fills and finds a row by
 * name with a linear search.
 */
using UnityEngine;

public class ShopType {
    public string name;
    public bool priority;
    public string category;
    public int count;
    public int requiredLevel;
    public string requiredQuest;
    public int maxCount;
    public ItemPrice[] price;
    public string priceValue;
    public PaymentType paymentType;
    public int currentCount;
    
    private ItemType itemType;

    public ItemType GetItemType() {
        // A null result isn't cached, so an unknown name is looked up again on every call.
        if (itemType == null) itemType = Items.GetItemType(name);
        return itemType;
    }


    public PaymentType GetPaymentType() {
        // Resolved from the raw price text, not from the parsed price array.
        if (paymentType == null) paymentType = Payments.GetPaymentType(priceValue);
        return paymentType;
    }
}


public class Shop : MonoBehaviour {

    /// <summary>
    /// Not serialized by Unity, so it is null until ShopTable.Load runs, and GetShopType throws
    /// before then.
    /// </summary>
    [System.NonSerialized] public ShopType[] types;

    // singleton
    public static Shop instance;

    void Awake() {
        instance = this;
    }
	
    public static ShopType GetShopType(string typeName) {
        foreach (ShopType type in instance.types) {
            if (type.name == typeName) return type;
        }
        return null;
    }

}
