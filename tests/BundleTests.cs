/*
 * Drives the AssetBundleTest scene through a Play host and checks bundle loading end to end: a
 * bundled enemy is placed and StageMove opens stage one, a down server places nothing, a request
 * waits for its download, and the load time limit ends a load that never finishes. Each test
 * disposes its host through using, and time moves by wait commands, apart from one real sleep past
 * a time limit.
 */
using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests {
	public class BundleTests {
		[Fact]
		public void BundledEnemyIsLoadedAndPlacedAndStageMoveOpensStageOne () {
			using (var p = new Play().Start()) {
				p.Do("load AssetBundleTest", "wait 2");
				Assert.Equal("Enemy10_test", Play.Find("TestAssetBundleController").GetComponent<TestAssetBundleController>().enemy.name);
				string shown = p.Do("click MakeObject", "wait 0.1", "show");
				Assert.Contains("enemy (0.0, 0.0, 0.0): sprite enemy10_test", shown);
				Assert.True(p.Logged(" +++++ enemy +++++ "));
				Assert.False(p.Logged("coroutine Force Break"));
				// Starting from stage 5 with the stage data loaded, StageMove must load the puzzle
				// scene and set the stage number back to 1.
				GameManager.stageNum = 5;
				StageManager.stagelines = ((TextAsset)Resources.Load("stagedata")).text.Split('\n');
				p.Do("click StageMove", "wait 0.1");
				Assert.Equal("puzzle_test01_16012101", Engine.sceneName);
				Assert.Equal(1, GameManager.stageNum);
			}
		}

		[Fact]
		public void ServerDownPlacesNothing () {
			using (var p = new Play(serverUp: false).Start()) {
				// With the manifest cleared and the server down, both the bundle and the manifest
				// failures are expected in the log.
				AssetBundleManager.manifest = null;
				p.Do("load AssetBundleTest", "wait 2", "click MakeObject", "wait 0.1");
				Assert.Null(Play.Find("TestAssetBundleController").GetComponent<TestAssetBundleController>().enemy);
				Assert.True(p.Logged("AssetBundle load failed:") && p.Logged("manifest load failed:"));
				Assert.Null(Play.Find("enemy"));
			}
		}

		[Fact]
		public void RequestWaitsForItsDownloadThenKeepsTheBundleOrLogsTheFailure () {
			using (var p = new Play().Start()) {
				p.Do("load AssetBundleTest", "wait 2");
				AssetBundleManager.UnloadAssetBundle("enemy10_test");
				var www = WWW.LoadFromCacheOrDownload(AssetBundleManager.baseURL + "enemy10_test", 0);
				// Marking the download unfinished keeps the request waiting: MoveNext returns true
				// and the manager has no asset yet, until isDone is set below.
				www.isDone = false;
				var request = new AssetBundleLoadBase("enemy10_test", "enemy10_test", typeof(GameObject), www);
				Assert.True(request.MoveNext());
				Assert.Null(AssetBundleManager.LoadAsset("enemy10_test", "enemy10_test", typeof(GameObject)));
				www.isDone = true;
				Assert.False(request.MoveNext());
				Assert.Equal("enemy10_test", request.GetAsset<GameObject>().name);
				AssetBundleManager.UnloadAssetBundle("enemy10_test");
				request = new AssetBundleLoadBase("enemy10_test", "enemy10_test", typeof(GameObject), new WWW(AssetBundleManager.baseURL + "missing"));
				Assert.False(request.MoveNext());
				Assert.True(p.Logged("bundle load failed:404"));
				Assert.Null(request.GetAsset<GameObject>());
			}
		}

		[Fact]
		public void TimeLimitStepsALoadOnceAFrameAndEndsItWhenItNeverFinishes () {
			int steps = 0;
			IEnumerator Never () {
				for (;;) {
					steps++;
					yield return null;
				}
			}
			using (var p = new Play().Start()) {
				p.Do("load AssetBundleTest", "wait 2");
				var loader = Play.Find("SimpleCubeAssetLoader2").GetComponent<SimpleCubeAssetLoader2>();
				loader.StartCoroutine(loader.CoroutineTimeOutCheck(new AssetBundleLoadBase("enemy10_test", "nothing", typeof(GameObject)), 0.5f));
				loader.StartCoroutine(loader.CoroutineTimeOutCheck(Never(), 0.5f));
				p.Do("wait 0.1");
				// Four steps in the 0.1 s wait show the inner load is resumed once a frame; the
				// 0.6 s sleep then passes the 0.5 s limit in real time.
				Assert.Equal(4, steps);
				Assert.False(p.Logged("coroutine Force Break"));
				Thread.Sleep(600);
				p.Do("wait 0.1");
				Assert.True(p.Logged("coroutine Force Break"));
				// After the break the endless load is no longer resumed, so no step is counted.
				steps = 0;
				p.Do("wait 0.1");
				Assert.Equal(0, steps);
			}
		}
	}
}
