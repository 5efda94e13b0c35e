/*
 * An IEnumerator to yield from a coroutine that loads one asset from a bundle. Each MoveNext first
 * waits for the optional WWW download and, on success, stores its bundle in
 * AssetBundleManager.bundles. It then asks AssetBundleManager.LoadAsset for the asset until that
 * returns one. MoveNext returns true while waiting and false once loaded or failed; GetAsset then
 * gives the asset as T, or null.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// バンドルのアセット読み込み：バンドルのダウンロード、続いてアセットが揃うまで回るコルーチン
/// </summary>
public class AssetBundleLoadBase : IEnumerator {
	private string bundleName;
	private string assetName;
	private Type type;
	private UnityEngine.Object asset;
	private WWW www;
	private bool failed;

	public AssetBundleLoadBase (string bundleName, string assetName, Type type, WWW www = null) {
		this.bundleName = bundleName;
		this.assetName = assetName;
		this.type = type;
		this.www = www;
	}

	public object Current {
		get { return null; }
	}

	public bool MoveNext () {
		if (www != null) {
			if (!www.isDone) {
				return true;
			}
			failed = www.error != null;
			if (failed) {
				Debug.Log("bundle load failed:" + www.error);
			} else {
				AssetBundleManager.bundles[bundleName] = www.assetBundle;
			}
			// Clearing www makes the download result handled once; on failure, failed stays set
			// and ends iteration.
			www = null;
		}
		if (failed) {
			return false;
		}
		if (asset == null) {
			asset = AssetBundleManager.LoadAsset(bundleName, assetName, type);
		}
		return asset == null;
	}

	public void Reset () {
	}

	public T GetAsset<T> () where T : UnityEngine.Object {
		return asset as T;
	}
}
