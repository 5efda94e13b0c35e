// The scenes the host builds, by the names the code loads them with, and the first scene.
using UnityEngine;

namespace Example {
	public static class Scenes {
		public static void Register () {
			Engine.scenes[Host.FirstScene] = First;
			Engine.scenes["02_title160401"] = TitleScene.Build;
			Engine.scenes["puzzle_test_stageselect_151204"] = MapScene.Build;
			Engine.scenes["puzzle_test01_16012101"] = PuzzleScene.Build;
			Engine.scenes[BundleScene.Name] = BundleScene.Build;
			Engine.Register("UnityAdsSettings", ScriptableObject.CreateInstance<UnityAdsSettings>());
		}

		/// <summary>The start screen: StartMenuManager and the ads.</summary>
		static void First () {
			Make.Common();
			StartMenuManager manager = Make.Obj("StartMenuManager").AddComponent<StartMenuManager>();
			Make.Button("StartButton", null, manager, "OnPushButton", null, 0, -3);
			Make.Obj("UnityAdsExample").AddComponent<UnityAdsExample>();
			Make.Sprite("logo", null, 0, 2);
		}
	}
}
