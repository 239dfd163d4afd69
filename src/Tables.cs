/*
 * Holds named tables whose tab-separated text is stored in the inspector or, when online is set,
 * downloaded from url plus postfix. LoadTables fetches text first where enabled, then splits it
 * into lines for the table loaders. GetTable finds a table by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Table {
    public string name;
    public string url;
    public string text;
    [NonSerialized] public string[] lines;
}

public class Tables : MonoBehaviour {

    public bool online = false;
    public Table[] tables;
    /// <summary>
    /// Appended directly to each table url, so the url must end where this query begins.
    /// </summary>
    public string postfix = "export?gid=0&format=tsv";

    // singleton
    public static Tables instance;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// The static entry point never forces a download; only the online field decides.
    /// </summary>
    public static IEnumerator Load() {
        yield return instance.StartCoroutine(instance.LoadTables());
    }

    public IEnumerator LoadTables(bool forceOnline = false) {
        foreach(Table table in tables) {
            if (online || forceOnline) yield return StartCoroutine(DownloadTable(table));
            if (table.text != string.Empty) {
                // Splitting on \r and \n separately leaves an empty entry between each \r\n pair,
                // and the loaders skip those as blank rows.
                table.lines = table.text.Split('\r', '\n');
            }
        }
    }

    public static IEnumerator DownloadTable(Table table) {
        if (table.url != string.Empty)  {
            WWW www = new WWW(table.url + instance.postfix);
            yield return www;
            
            // A failed or empty download keeps the text already stored.
            if (www.isDone && www.text != string.Empty) {
                table.text = www.text;
            }
        }
    }

    public static Table GetTable(string name) {
        foreach(Table table in instance.tables) {
            if (table.name == name) return table;
        }
        return null;
    }

}
