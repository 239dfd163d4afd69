/*
 * Assets are looked up in the built-in package first and then among downloaded assets, and typed
 * getters pull the text, texture or sprite out of the shared AssetType record. LoadAsset starts a
 * download only when the package lacks the path, so it should finish before the getters are
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Assets : MonoBehaviour {

	public static Assets instance;

	public Assets() {
	}

	/// <summary>
	/// The first instance is kept and later copies leave it unchanged; LoadAsset runs the download
	/// coroutine on it.
	/// </summary>
	void Awake () {
		if(instance == null) {
			instance = this;
		}
	}

	public static IEnumerator LoadAsset(string path) {
		if(AssetsPackage.GetByPath(path) == null && AssetsDownload.IsExists()) {
			yield return (instance.StartCoroutine(AssetsDownload.DownloadAsset(path, true)));
		}
	}

	public static Boolean IsLoaded(string path) {
		if(AssetsPackage.GetByPath(path) != null) return true;
		if(AssetsDownload.GetByPath(path) != null) return true;
		return false;
	}

	public static AssetType GetAsset(string path) {
		AssetType asset = null;
		if(AssetsPackage.IsExists()) {
			asset = AssetsPackage.GetByPath(path);
		}
		if(asset == null) {
			asset = AssetsDownload.GetByPath(path);
		}
		if(asset == null) {
			Console.Error("Asset "+path+" not found", true);
		}
		return asset;
	}

	public static string GetAssetText(string path) {
		AssetType asset = GetAsset(path);
		if(asset != null) {
			// The prefab is instantiated only on the first call and cached in lastInstanste; later
			// calls fall through to the text field.
			if(asset.prefab && asset.lastInstanste == null) {
				asset.lastInstanste = GameObject.Instantiate(asset.prefab);

				TextAsset tex = asset.lastInstanste as TextAsset;
				return tex ? tex.text : null;
			} else if(asset.text != String.Empty) {
				return asset.text;
			}
		}
		return null;
	}

	public static Texture2D GetAssetTexture(string path) {
		AssetType asset = GetAsset(path);
		if(asset != null && asset.texture) {
			return asset.texture;
		}
		return null;
	}

	public static Sprite GetAssetSprite(string path) {
		AssetType asset = GetAsset(path);
		if(asset != null && asset.sprite) {
			return asset.sprite;
		}
		return null;
	}

}
