// The host's bundle scene: built in code from what its scripts look up.
using UnityEngine;

namespace Example {
	public static class BundleScene {
		/// <summary>The code names no scene for the asset-bundle test pieces; the host calls it this.</summary>
		public const string Name = "AssetBundleTest";

		public static void Build () {
			Make.Common();
		}
	}
}
