/*
 * Loads a prefab from an asset bundle and spawns it. Start fetches the manifest and the bundle,
 * then requests the GameObject asynchronously and waits at most 30 seconds. MakeObject reads the
 * asset from that request, so Start must have set it first.
 */
using System.Collections;
using UnityEngine;

public class SimpleCubeAssetLoader2 : AssetLoaderBase
{
	[SerializeField] public string assetName = "enemy10_test";

	private GameObject prefab = null;
	private AssetBundleLoadBase request = null;

	IEnumerator Start()
	{
		// マニフェストファイルをロード
		yield return StartCoroutine(DownloadManifest());

		// アセットバンドルをロード
		yield return StartCoroutine(Load( assetName, assetName));

		// 同アセットバンドルを指定してアンロード
		AssetBundleManager.UnloadAssetBundle( assetName);

		// パフォーマンス計測
		Debug.Log ("load開始 "+assetName+" 経過frame " + Time.frameCount);

        // 非同期でリクエスト
		request = AssetBundleManager.LoadAssetAsync( assetName, assetName, typeof(GameObject));
		if( request == null)
			yield break;
		
		// タイムアウトチェック付きでロード完了待機
		yield return StartCoroutine( TimerUtility.CoroutineTimeOutCheck( this,request, 30f));
	}

	void ShaderFind(GameObject go){

		Renderer[] renderers = go.GetComponentsInChildren<Renderer> (true);

		foreach (var rend in renderers) {	

			var material = rend.material;
			// Reassigns each renderer's shader by looking it up again by its own name, inactive
			// children included.
			material.shader = Shader.Find (material.shader.name);
		}
	}
		

	public void MakeObject(string assetName){
        GameObject assetPrefab = request.GetAsset<GameObject>();

        GameObject assetObject = GameObject.Instantiate(assetPrefab);
        // BgAinmeManager pauses its zoom background while an object with this name exists.
        assetObject.name = "enemy";

		ShaderFind (assetObject);
           
	}
}
