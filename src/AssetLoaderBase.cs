/*
 * Reads the manifest from url into AssetBundleManager, then loads named GameObjects through it as
 * coroutines. DownloadManifest must finish first, because until the manifest is set, Load gets a
 * null request and stops.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// アセットバンドル読み込みの基本：urlのマニフェストとバンドルをAssetBundleManagerに読む
/// </summary>
public class AssetLoaderBase : MonoBehaviour {
	public string url;

	protected IEnumerator DownloadManifest () {
		AssetBundleManager.baseURL = url;
		WWW www = new WWW(url + "AssetBundles");
		yield return www;
		if (www.error != null) {
			Debug.Log("manifest load failed:" + www.error);
			yield break;
		}
		// The manifest has one bundle name per line; lines are trimmed and blanks dropped, so
		// "a\r\n\nb" gives ["a", "b"].
		AssetBundleManager.manifest = www.text.Split('\n').Select(n => n.Trim()).Where(n => n != string.Empty).ToArray();
	}

	protected IEnumerator Load (string bundleName, string assetName) {
		AssetBundleLoadBase request = AssetBundleManager.LoadAssetAsync(bundleName, assetName, typeof(GameObject));
		if (request == null) {
			yield break;
		}
		yield return StartCoroutine(request);
		if (request.GetAsset<GameObject>() != null)
			Debug.Log("loaded " + assetName);
	}
}
