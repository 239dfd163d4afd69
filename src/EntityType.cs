/*
 * Settings for one kind of entity; spawnChance is a percentage used by Entities.
 */
using System;
using UnityEngine;

public class EntityType : ItemTypeBase {
	public GameObject entityPrefab;
	public Boolean unpackable;
	public EntityStateType[] states;
	public ItemRecipeType[] recipes;
	public int spawnChance;
}
