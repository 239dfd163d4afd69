/*
 * The assets embedded in the build are held as an AssetType array and looked up by path, ignoring
 * case because both stored and queried paths are lowercased. GetByPath returns null when no
 * instance exists, which lets Assets fall back to downloaded assets.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AssetsPackageUpdate))]
public class AssetsPackage : MonoBehaviour {

	public UnityEngine.Object resourcesRoot;
	public UnityEngine.Object[] resources;
	public string includeMask = ".prefab, .bytes, .png, .jpg";
	public string excludeMask = "materials, textures, prefabs";

	public AssetType[] embeddedAssets;
	public static AssetsPackage instance;

	public void Awake () {
		if(instance == null) {
			instance = this;
		}
	}

	public static Boolean IsExists() {
		if(instance != null) {
			return true;
		}
		return false;
	}

	public static AssetType GetByPath(string path) {
		if(!IsExists()) {
			return null;
		}
		path = path.ToLower();
		foreach(AssetType asset in instance.embeddedAssets) {
			if(asset.path == path) {
				return asset;
			}
		}
		return null;
	}

	public AssetType CreateAssetType(UnityEngine.Object asset, string path, Sprite sprite=null) {
		AssetType newasset = new AssetType();
		// A type name containing Texture2D makes a texture entry with the given sprite; anything
		// else is cast to GameObject, which leaves prefab null for other types.
		if(asset.GetType().ToString().Contains("Texture2D")) {
			newasset.sprite = sprite;
			newasset.texture = asset as Texture2D;
		} else {
			newasset.prefab = asset as GameObject;
		}
		newasset.path = path.ToLower();
		return newasset;
	}
}
