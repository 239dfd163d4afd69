/*
 * Reads the "experience" column of the "experience" table into PlayerExperience.instance.types,
 * one entry per data row in table order. The header row, whose first cell is "level", must come
 * first so the column map exists. A row whose value fails to parse is dropped silently, which
 * shifts every later entry down one index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExperienceTable : TableBase {
	public static void Load() {
		Console.Log("Load experience table");

		Table table = Tables.GetTable("experience");

		Hashtable columns = new Hashtable();
		List<int> levels = new List<int>();

		foreach(string line in table.lines) {
			string[] row = line.Split('\t');
			string firstCell = row[0];

			if(firstCell == string.Empty || firstCell.Contains("//"))
				continue;

			if(firstCell == "level") {
				for(int i = 0; i < row.Length; i++) {
					// Titles are not trimmed here, and Hashtable.Add throws on a repeated title
					// with no catch around it.
					columns.Add(row[i], i);
				}
			} else {
				try {
					levels.Add(int.Parse(GetCell(row, columns["experience"], "-1")));
				} catch {
					
				}
			}
		}

		PlayerExperience.instance.types = new ExperienceType[levels.Count];
		for(int i = 0; i < levels.Count; i++) {
			ExperienceType newType = new ExperienceType();
			newType.experience = levels[i];
			PlayerExperience.instance.types[i] = newType;
		}
	}
}
