/*
 * Builds the entity type list from the tab-separated "entities" table and stores it in
 * Entities.instance.types. Load reads rows in order. A row whose first cell is "name" sets the
 * column map, and a normal row starts a new EntityType and fills its assets, flags and recipes. A
 * "-state" row adds one more state to the entity begun most recently. GetEntityState, GetDrop and
 * GetRecipes turn one row or cell into state, drop and recipe objects.
 */
using System;
using System.Collections;
using UnityEngine;

public class EntitiesTable : TableBase {
	public static void Load() {
		Console.Log("Load entities table");

		Table table = Tables.GetTable("entities");

		// Maps each trimmed header title to its column index. The per-row lookups below read from
		// it, so rows read before the header find no columns here.
		Hashtable columnNames = new Hashtable();
		ArrayList entities = new ArrayList();

		// These carry across rows: entity stays pointed at the last normal row's type, so a
		// following "-state" row (update = true) adds to it instead of creating a new one.
		bool update = false;
		string lastName = string.Empty;
		EntityType entity = null;

		foreach(string line in table.lines) {
			string[] cells = line.Split('\t');
			string name = cells[0];

			update = false;

			if(name == string.Empty || name.Contains("//"))
				continue;

			if(name == "-state") {
				name = lastName;
				update = true;
			} else if(name == "name") {
				for(int i = 0; i < cells.Length; i++) {
					string title = cells[i].Trim();

					try {
						if(title != string.Empty) {
							// Hashtable.Add throws on a repeated title, so the first index is kept
							// and the repeat is only logged.
							columnNames.Add(title, i);
						}
					} catch {
						Console.Error("Can't add column " + title);
					}
				}

				continue;
			}

			if(!update) {
				entity = new EntityType();
				entity.name = name;
				entity.price = new ItemPrice[0];
				entity.recipes = new ItemRecipeType[0];
			}

			if(entity != null) {
				if(!update) {
					string prefab = GetCell(cells, columnNames["prefab"], entity.name);
					AssetType asset = AssetsPackage.GetByPath("entities/" + prefab + ".prefab");
					if(asset != null) {
						entity.entityPrefab = asset.prefab;
					} else {
						Console.Error("Entity " + entity.name + " prefab not found");
					}

					string icon = GetCell(cells, columnNames["icon"], entity.name);
					// The icon lookup tries three paths in order: items/<icon>.png, the cell text
					// as a raw path, then items/entities/<icon>.png. If none exists, the icon
					// stays unset and no error is logged.
					asset = AssetsPackage.GetByPath("items/" + icon + ".png");
					if(asset == null)
						asset = AssetsPackage.GetByPath(icon);
					if(asset == null)
						asset = AssetsPackage.GetByPath("items/entities/" + icon + ".png");
					if(asset != null) {
						entity.icon = asset.texture;
					}

					entity.requiredScenes = GetCell(cells, columnNames["required_scenes"], string.Empty);

					// bool.Parse and int.Parse have no try around them here, so a malformed cell
					// throws out of Load and the remaining rows are not read.
					entity.unpackable = bool.Parse(GetCell(cells, columnNames["unpackable"], "FALSE"));

					// -1 works as a sentinel: a parsed -1 leaves spawnChance at its existing
					// value.
					int spawnChance = int.Parse(GetCell(cells, columnNames["spawn_chance"], "-1"));
					if(spawnChance != -1)
						entity.spawnChance = spawnChance;

					string recipesCell = GetCell(cells, columnNames["recipes"], string.Empty);
					if(recipesCell != string.Empty) {
						entity.recipes = GetRecipes(recipesCell);
					}
				}

				string stateName = GetCell(cells, columnNames["state"], string.Empty);
				if(stateName != string.Empty) {
					// Grows the array by one, copying the old states in order, and the new state
					// goes into the last slot. Example: states [idle] plus a "-state" row for grow
					// gives [idle, grow]. A normal row, or an update on an entity with no states
					// yet, starts a fresh one-element array.
					if(update && entity.states != null) {
						EntityStateType[] tempStates = new EntityStateType[entity.states.Length + 1];
						int index = 0;
						foreach(EntityStateType eState in entity.states) {
							tempStates[index] = eState;
							index++;
						}

						entity.states = tempStates;
					} else {
						entity.states = new EntityStateType[1];
					}

					entity.states[entity.states.Length-1] = GetEntityState(entity, cells, columnNames);
				}

				// Only normal rows add to the list. The same reference is stored, so later
				// "-state" rows still modify the listed entity.
				if(!update) {
					entities.Add(entity);
				}
			}

			// For "-state" rows, name was replaced by lastName, so lastName keeps naming the
			// owning entity across consecutive state rows.
			lastName = name;
		}

		// Entity types keep the table's row order.
		Entities.instance.types = new EntityType[entities.Count];
		for(int i = 0; i < entities.Count; i++)
			Entities.instance.types[i] = entities[i] as EntityType;
	}

	/// <summary>
	/// Reads one state from the row's state columns. The action_delay cell must hold a whole number
	/// because it goes through int.Parse, even though the field is a float. The recipes read here
	/// belong to the state, separate from the entity's own recipes.
	/// </summary>
	public static EntityStateType GetEntityState(EntityType entityType, string[] row, Hashtable columns) {
		EntityStateType state = new EntityStateType();

		state.name = GetCell(row, columns["state"], string.Empty);
		state.nextState = GetCell(row, columns["next_state"], string.Empty);
		state.timer = int.Parse(GetCell(row, columns["timer"], "0"));
		state.timerItems = GetPrices(GetCell(row, columns["timer_items"], string.Empty));
		state.requiredItems = GetPrices(GetCell(row, columns["required_items"], string.Empty));
		state.dropItems = GetDrop(GetCell(row, columns["drop_items"], string.Empty));
		state.maxDrops = int.Parse(GetCell(row, columns["max_drops"], "0"));
		state.action = GetCell(row, columns["action"], string.Empty);
		state.actionDelay = int.Parse(GetCell(row, columns["action_delay"], "0"));
		string actionIcon = GetCell(row, columns["action_icon"], string.Empty);
		if(actionIcon != string.Empty) {
			// The action icon is looked up by raw path only, unlike the entity icon's three-path
			// search.
			AssetType asset = AssetsPackage.GetByPath(actionIcon);

			if(asset != null) {
				state.actionIcon = asset.texture;
			}
		}

		string recipesCell = GetCell(row, columns["recipes"], string.Empty);
		if(recipesCell != string.Empty) {
			state.recipes = GetRecipes(recipesCell);
		} else {
			state.recipes = new ItemRecipeType[0];
		}

		state.fxName = GetCell(row, columns["fx"], string.Empty);

		return state;
	}

	/// <summary>
	/// Parses a comma-separated list of itemType:min:max:chance entries. Example: "wood:2:5:50"
	/// gives min 2, max 5, chance 50, and "stone:3" gives min 3, max 3, chance 100. A bare "stone"
	/// keeps the class default min 1, so max is also 1.
	/// </summary>
	public static EntityDropItem[] GetDrop(string cell) {
		if(cell.Trim() == string.Empty)
			return new EntityDropItem[0];

		string[] drops = cell.Split(',');
		EntityDropItem[] newItems = new EntityDropItem[drops.Length];

		int index = 0;
		foreach(string drop in drops) {
			string[] args = drop.Trim().Split(':');

			try {
				EntityDropItem item = new EntityDropItem();
				item.itemType = args[0];

				if(args.Length > 1)
					item.minCount = int.Parse(args[1]);
				if(args.Length > 2)
					item.maxCount = int.Parse(args[2]);
				else
					item.maxCount = item.minCount;
				if(args.Length > 3)
					item.chance = int.Parse(args[3]);
				else
					item.chance = 100;

				newItems[index] = item;
			} catch {
				Console.Error("Get drop error at cell " + cell);
			}

			index++;
		}

		return newItems;
	}

	/// <summary>
	/// Parses comma-separated item:requiredLevel:count entries. Example: "axe:2:3" requires level 2
	/// and yields 3 axes, while "axe" leaves requiredLevel 0 and count 1. There is no try here, so
	/// a bad number throws to the caller.
	/// </summary>
	public static ItemRecipeType[] GetRecipes(string cell) {
		if(cell.Trim() == string.Empty) {
			return new ItemRecipeType[0];
		}

		string[] recipes = cell.Split(',');
		ItemRecipeType[] newItems = new ItemRecipeType[recipes.Length];

		int itemIndex = 0;
		foreach(string recipe in recipes) {
			string[] args = recipe.Trim().Split(':');
			ItemRecipeType newItem = new ItemRecipeType();
			newItem.item = new ItemPrice();
			newItem.item.typeName = args[0];

			if(args.Length > 1)
				newItem.requiredLevel = int.Parse(args[1]);
			if(args.Length > 2)
				newItem.item.count = int.Parse(args[2]);
			else
				newItem.item.count = 1;

			newItems[itemIndex] = newItem;
			itemIndex++;
		}

		return newItems;
	}
}
