/*
 * Reads the "quests" tab-separated table and replaces Quests.instance.types with one QuestType per
 * data row. The row whose first cell is "name" fills a map from column name to index, and GetCell
 * uses that map to read each field with a default. That header must come before the data rows:
 * without it every lookup gets an empty string, and bool.Parse on it throws. Icons, pictures and
 * avatars are resolved as asset paths through AssetsPackage, and item lists are parsed by the
 * shared GetPrices.
 */
using System;
using System.Collections;
using UnityEngine;

public class QuestsTable : TableBase {

    // load quests from google table
    public static void Load() {
        Console.Log("Load quests table");
        // A table that is missing, or whose text was empty and so never split into lines, makes
        // the loop below throw.
        Table table = Tables.GetTable("quests");
        Hashtable columns = new Hashtable();
        ArrayList types = new ArrayList();
        foreach (string line in table.lines) {
            string[] row = line.Split('\t');
            string name = row[0];
            // A "//" anywhere in the first cell skips the row, not only at its start.
            if (name == string.Empty || name.Contains("//")) continue;
            if (name == "name") {
                // load column names
                for (int i=0; i<row.Length; i++) columns.Add(row[i], i);
            } else {
                // load rows
                QuestType questType = new QuestType();
                questType.name = name;
                // Starts with empty arrays so these fields are never null when their cells are
                // blank.
                questType.requiredEntities = new QuestEntity[0];
                questType.requiredItems = new ItemPrice[0];
                questType.rewardItems = new ItemPrice[0];

                if (questType != null) {
                    if (questType.name.Contains("MAIL_")) questType.isMail = true;

                    // With no icon cell, the quest name itself is used as the asset path.
                    AssetType asset = AssetsPackage.GetByPath(GetCell(row, columns["icon"], questType.name));
                    if (asset != null) questType.icon = asset.texture;

                    asset = AssetsPackage.GetByPath(GetCell(row, columns["picture"], string.Empty));
                    if (asset != null) {
                        questType.picture = asset.texture;
                    } else {
                        // The icon fallback may itself be null when the icon path found no asset.
                        questType.picture = questType.icon;
                    }
                    
                    asset = AssetsPackage.GetByPath(GetCell(row, columns["avatar"], string.Empty));
                    if (asset != null) questType.avatar = asset.texture;

                    // bool.Parse ignores case, so "TRUE" and "false" work; any other text throws.
                    questType.display = bool.Parse(GetCell(row, columns["display"], "TRUE"));
                    questType.requiredLevel = int.Parse(GetCell(row, columns["required_level"], "0"));
                    questType.requiredQuests = GetCell(row, columns["required_quests"], string.Empty);
                    questType.requiredScenes = GetCell(row, columns["required_scenes"], string.Empty);
                    questType.requiredEntities = GetRequiredEntities(GetCell(row, columns["required_entities"], string.Empty));

                    string requiredItems = GetCell(row, columns["required_items"], string.Empty); 
                    if (requiredItems != string.Empty) {
                        questType.requiredItems = GetPrices(requiredItems);
                    }

                    string rewardItems = GetCell(row, columns["reward_items"], string.Empty);
                    if (rewardItems != string.Empty) {
                        questType.rewardItems = GetPrices(rewardItems);
                    }

                    types.Add(questType);
                }
            }
        }

        // The list is replaced entirely, in table row order.
        Quests.instance.types = new QuestType[types.Count];
        for (int i=0; i<types.Count; i++) Quests.instance.types[i] = types[i] as QuestType;
    }

    /// <summary>
    /// Parses a comma list of name:count:state, e.g. "tree:3:cut, rock" gives {tree, 3, cut} and
    /// {rock, 1, state unset}; a blank cell gives an empty array.
    /// </summary>
    public static QuestEntity[] GetRequiredEntities(string cell) {
        
        if (cell.Trim() == string.Empty) return new QuestEntity[0];

        string[] list = cell.Split(',');
        QuestEntity[] entities = new QuestEntity[list.Length];

        int index = 0;
        foreach(string item in list) {
            // Each item is trimmed before splitting; an empty item, as in "a,,b", yields an entity
            // with an empty name.
            string[] row = item.Trim().Split(':');
            QuestEntity entity = new QuestEntity();
            entity.entityName = row[0];
            entity.count = 1;
            if (row.Length > 1) entity.count = int.Parse(row[1]);
            if (row.Length > 2) entity.stateName = row[2];
            entities[index] = entity;
            index++;
        }
        return entities;
    }

}
