/*
 * Waits for Caching.ready, downloads one bundle from url and keeps it, then loads GameObjects from
 * it by name. GetSpriteFromAssetBundle returns null until that coroutine has succeeded.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// テスト用アセットバンドル管理：urlのバンドルをダウンロードしてアセットを渡す
/// </summary>
public class TestAssetBundleManager : MonoBehaviour {
	public string url;
	private AssetBundle assetBundle;

	public IEnumerator LoadAssetBundleCoroutine () {
		while (!Caching.ready) {
			yield return null;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url, 0);
		yield return www;
		if (www.error != null) {
			Debug.Log("AssetBundle load failed:" + www.error);
			yield break;
		}
		assetBundle = www.assetBundle;
	}

	public GameObject GetSpriteFromAssetBundle (string assetName) {
		if (assetBundle == null) {
			return null;
		}
		return assetBundle.LoadAsset(assetName, typeof(GameObject)) as GameObject;
	}
}
