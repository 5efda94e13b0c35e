// The host's bundle scene: built in code from what its scripts look up.
using UnityEngine;

namespace Example {
	public static class BundleScene {
		/// <summary>The code names no scene for the asset-bundle test pieces; the host calls it this.</summary>
		public const string Name = "AssetBundleTest";

		/// <summary>The bundle test pieces, their buttons, and the prefabs the server's bundles name.</summary>
		public static void Build () {
			Make.Common(0);
			Make.Prefab("Enemy10_test", Make.Sprite("Enemy10_test").gameObject);
			GameObject enemy = Make.Sprite("enemy10_test").gameObject;
			enemy.AddComponent<SimpleTestBundleScript>();
			Make.Prefab("enemy10_test", enemy);
			TestAssetBundleManager manager = Make.Obj("TestAssetBundleManager").AddComponent<TestAssetBundleManager>();
			manager.url = "http://games.example/AssetBundles/enemybundle";
			Make.Obj("TestAssetBundleController").AddComponent<TestAssetBundleController>().assetBundleManager = manager;
			SimpleCubeAssetLoader2 loader = Make.Obj("SimpleCubeAssetLoader2").AddComponent<SimpleCubeAssetLoader2>();
			loader.url = "http://games.example/AssetBundles/";
			Make.Button("MakeObject", null, loader, "MakeObject", "enemy10_test", 0, -3);
			Make.Button("StageMove", null, Make.Obj("TestAssetBundle").AddComponent<TestAssetBundle>(), "StageMove", null, 0, -4);
		}
	}
}
