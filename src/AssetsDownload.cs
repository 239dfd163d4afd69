/*
 * Assets are fetched from a web server into an in-memory list and later looked up by path.
 * DownloadAsset runs as a coroutine: it waits for the request, fills one AssetType according to
 * the path's extension and appends it. A failed request only logs an error, so the asset stays
 * missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetsDownload :  MonoBehaviour {

	public string assetsURL;
	public ArrayList downloadedAssets;

	public static AssetsDownload instance;

	public void Awake () {
		if (downloadedAssets == null)
			downloadedAssets = new ArrayList();
		instance = this;
	}

	public static Boolean IsExists() {
		if (instance != null) {
			return true;
		}
		return false;
	}

	public static IEnumerator DownloadAsset(string path, Boolean critical=true) {
		string url = path.ToLower();
		// For example, "UI/Menu.prefab" becomes assetsURL + "/ui/menu.unity3d", so prefabs are
		// fetched as asset bundles.
		url = url.Replace(".prefab", ".unity3d");

		url = instance.assetsURL+"/"+url;
		Console.Log("Download "+url);
		// вытаскиваем ассет
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			// пихаем в массив загруженных ассетов
			AssetType downloadedAsset = new AssetType();
			if(path.Contains(".bytes")) {
				downloadedAsset.text = www.text;
			} else if (path.Contains(".prefab")) {
				downloadedAsset.prefab = www.assetBundle.mainAsset as GameObject;
			} else if (path.Contains(".png") || path.Contains(".jpg")) {
				downloadedAsset.texture = www.texture;
			}
			// The path is stored lowercased so that GetByPath's lowercased compare matches;
			// downloading a path twice adds a second entry, and the earlier one is still returned.
			downloadedAsset.path = path.ToLower();
			instance.downloadedAssets.Add(downloadedAsset);
		} else {
			// ошибка при скачивании
			Console.Error("Can't download asset "+url+", www error: "+www.error, critical);
		}
	}

	public static AssetType GetByPath(string path) {
		if(!IsExists()) {
			return null;
		}
		path = path.ToLower();
		foreach(AssetType asset in instance.downloadedAssets) {
			if(asset.path == path) {
				return asset;
			}
		}
		return null;
	}
}
