/*
 * Holds the translated texts read from the language table and looks them up by key, falling back
 * to the key itself when no text is stored.
 */
using System.Collections;
using UnityEngine;

public class Language {
	private static Hashtable texts = new Hashtable();

	// texts from the "language" table: key, text
	public static void Load() {
		Console.Log("Load language table");

		Table table = Tables.GetTable("language");
		if(table == null || table.lines == null) {
			Console.Error("Language table not found");
			return;
		}

		Hashtable columns = new Hashtable();
		texts = new Hashtable();
		foreach(string line in table.lines) {
			string[] row = line.Split('\t');
			string key = row[0];
			if(key == string.Empty || key.Contains("//")) continue;
			// The row whose first cell is "key" is the header; it maps column names to indices so
			// the text column is found by name and not by position.
			if(key == "key") {
				for(int i = 0; i < row.Length; i++) columns[row[i].Trim()] = i;
				continue;
			}
			string text = TableBase.GetCell(row, columns["text"], string.Empty);
			if(text != string.Empty) {
				texts[key] = text;
			}
		}
	}

	public static string GetValue(string key) {
		if(texts.ContainsKey(key)) {
			return (string)texts[key];
		}
		return key;
	}

	public static string GetValue(string key, string value) {
		// Only the {0} placeholder is filled, e.g. a text "Got {0}" with value "3" gives "Got 3".
		return GetValue(key).Replace("{0}", value);
	}

	public static bool ValueExists(string key) {
		return texts.ContainsKey(key);
	}
}
