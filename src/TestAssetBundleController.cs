/*
 * Start runs as a coroutine, so the sprite is requested only after LoadAssetBundleCoroutine has
 * finished. Load waits for the cache, then fetches the bundle from cache or network with version
 * 0, polling each frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// テスト用アセットバンドル.
/// </summary>
public class TestAssetBundleController : MonoBehaviour {
	public TestAssetBundleManager assetBundleManager;
	public GameObject enemy;
	
	public IEnumerator Start(){
		//アセットバンドルからロードしてくる
		yield return StartCoroutine(assetBundleManager.LoadAssetBundleCoroutine());
		enemy = assetBundleManager.GetSpriteFromAssetBundle("Enemy10_test");
	}
	
	
	public static IEnumerator Load(string url,string loadName){
		
        while(!Caching.ready){
            yield return null;
        }
		
        using (WWW www = WWW.LoadFromCacheOrDownload (url, 0)) {
			
			float startiTime = Time.realtimeSinceStartup;
            int LIMIT_TIME = 30; //プログレスバー、読み込みがストップするまでの時間
			
            AssetBundle assetBundle = null;
			
			// ダウンロード
			while (!www.isDone) {
				yield return 0;
						
				// 本番ではこっちのコードを使う
				if (www.progress == 0 && Time.realtimeSinceStartup - startiTime > LIMIT_TIME) {
					break;
				}
				
			}
        }
	}

}
