/*
 * Holds one loaded asset, keyed by its lowercased path; only the field for its kind is filled.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetType {
	public GameObject prefab;
	public Texture2D texture;
	public Sprite sprite;
	public String text;
	public String path;
	[NonSerialized] public UnityEngine.Object lastInstanste;
}
