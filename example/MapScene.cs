// The host's map scene: built in code from what its scripts look up.
using UnityEngine;

namespace Example {
	public static class MapScene {
		public static void Build () {
			Make.Common();
		}
	}
}
