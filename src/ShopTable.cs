/*
 * Reads the "shop" tab-separated table, whose header row starts with "entity_name", into ShopType
 * objects that replace Shop.instance.types. LoadPrices must run after Load and after entity and
 * item types exist. It links each row to the EntityType and ItemType of the same name. Both can
 * match one row, and then both get the same price array.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShopTable : TableBase {

    // load shop from google table
    public static void Load() {
        Console.Log("Load shop table");
        Table table = Tables.GetTable("shop");
        Hashtable columns = new Hashtable();
        ArrayList types = new ArrayList();
        foreach (string line in table.lines) {
            string[] row = line.Split('\t');
            string name = row[0];
            if (name == string.Empty || name.Contains("//")) continue;
            if (name == "entity_name") {
                // load column names
                for (int i=0; i<row.Length; i++) columns.Add(row[i], i);
            } else {
                // load rows
                ShopType shopType = new ShopType();
                shopType.name = name;
                if (shopType != null) {
                    // load and update shop prices
                    shopType.count = int.Parse(GetCell(row, columns["count"], "1"));
                    shopType.requiredLevel = int.Parse(GetCell(row, columns["required_level"],"0"));
                    shopType.requiredQuest = GetCell(row, columns["required_quest"],string.Empty);
                    shopType.category = GetCell(row, columns["category"], string.Empty);
                    shopType.maxCount = int.Parse(GetCell(row, columns["max_count"],"0"));
                    // The raw text is kept for GetPaymentType; a blank price parses to an empty
                    // array.
                    shopType.priceValue = GetCell(row, columns["price"], string.Empty);
                    shopType.price = GetPrices(shopType.priceValue);
                    types.Add(shopType);
                }
            }
        }

        // set shop types
        Shop.instance.types = new ShopType[types.Count];
        for (int i=0; i<types.Count; i++) Shop.instance.types[i] = types[i] as ShopType;
    }
    
    public static void LoadPrices() {
        foreach(ShopType shop in Shop.instance.types) {
            EntityType entityType = Entities.GetEntityType(shop.name);
            if (entityType != null) {
                // The array reference is shared, so the entity, item and shop row all see the same
                // ItemPrice objects.
                entityType.price = shop.price;
                entityType.shopType = shop;
            }
            ItemType itemType = Items.GetItemType(shop.name);
            if (itemType != null) {
                itemType.price = shop.price;
                itemType.shopType = shop;
            }
        }
    }
}
