using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// バンドルのアセット読み込み：アセットが揃うまで回るコルーチン
/// </summary>
public class AssetBundleLoadBase : IEnumerator {
	private string bundleName;
	private string assetName;
	private Type type;
	private UnityEngine.Object asset;

	public AssetBundleLoadBase (string bundleName, string assetName, Type type) {
		this.bundleName = bundleName;
		this.assetName = assetName;
		this.type = type;
	}

	public object Current {
		get { return null; }
	}

	public bool MoveNext () {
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
