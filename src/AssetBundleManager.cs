/*
 * Checks bundle names against a manifest list that is set from outside, and keeps loaded bundles
 * by name. A load downloads only bundles that are not yet held, and unloading drops a bundle so
 * that the next load downloads it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アセットバンドル管理：マニフェストにあるバンドルをダウンロードして持つ
/// </summary>
public static class AssetBundleManager {
	public static string baseURL;
	public static string[] manifest;
	public static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	//アンロードされていたらもう一度ダウンロード（ダウンロードはリクエストが待つ）
	public static AssetBundleLoadBase LoadAssetAsync (string bundleName, string assetName, Type type) {
		// A null manifest (before one is read) or a name not in it gives null instead of a
		// request, so callers must check.
		if (manifest == null || Array.IndexOf(manifest, bundleName) < 0) {
			Debug.Log("not in manifest:" + bundleName);
			return null;
		}
		WWW www = bundles.ContainsKey(bundleName) ? null : WWW.LoadFromCacheOrDownload(baseURL + bundleName, 0);
		return new AssetBundleLoadBase(bundleName, assetName, type, www);
	}

	public static void UnloadAssetBundle (string bundleName) {
		AssetBundle bundle;
		if (bundles.TryGetValue(bundleName, out bundle)) {
			// Passing false keeps assets already loaded from the bundle alive.
			bundle.Unload(false);
			bundles.Remove(bundleName);
		}
	}

	public static UnityEngine.Object LoadAsset (string bundleName, string assetName, Type type) {
		AssetBundle bundle;
		if (bundles.TryGetValue(bundleName, out bundle)) {
			return bundle.LoadAsset(assetName, type);
		}
		return null;
	}
}
