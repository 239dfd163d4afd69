/*
 * Shared cell parsing for the table loaders. GetCell turns a column index from a header map into
 * cell text, falling back to a default. GetPrices splits a comma list and hands each part to
 * GetPrice, which reads the format type:count:minLevel:maxLevel.
 */
using System;
using UnityEngine;

public class TableBase : MonoBehaviour {

    // convert cell item to ItemPrice type
    public static ItemPrice GetPrice(string cell) {
        // "gold:10:3:20" gives type gold, count 10, levels 3 to 20; "wood:5" gives count 5, levels
        // 1 to 100.
        string[] row = cell.Trim().Split(':');

        ItemPrice price = new ItemPrice();
        try {
            price.typeName = row[0];
            price.count = 1;
            if (row.Length > 1) price.count = int.Parse(row[1]);
            price.minLevel = 1;
            if (row.Length > 2) price.minLevel = int.Parse(row[2]);
            price.maxLevel = 100;
            if (row.Length > 3) price.maxLevel = int.Parse(row[3]);
        } catch {
            Console.Error("Get price parse error " + cell);
        }


        return price;
    }

    // convert cell items to ItemPrice array
    public static ItemPrice[] GetPrices(string cell) {
        if (cell.Trim() == string.Empty) return new ItemPrice[0];

        // "a:1, b:2" splits into "a:1" and " b:2", and GetPrice trims each; "a,,b" yields an entry
        // with an empty type name.
        string[] list = cell.Trim().Split(',');
        ItemPrice[] prices = new ItemPrice[list.Length];

        int index = 0;
        foreach(string item in list) {
            ItemPrice price = GetPrice(item);
            prices[index] = price;
            index++;
        }
        return prices;
    }


    public static string GetCell(string[] row, object column, string defaultValue = "") {
        // A missing column gives an empty string, not defaultValue, so callers that parse numbers
        // or booleans throw on it.
        if (column == null) {
            Console.Error("Column not found");
            return string.Empty;
        }

        // The header maps store boxed ints, so unboxing any other type throws.
        int i =  (int)column;
        // Rows shorter than the header get the default, as blank cells do.
        if (row.Length <= i) return defaultValue;
        string text = row[i];
        if (text == string.Empty) {
            return defaultValue;
        }
        return text;
    }

}
