// The host's puzzle scene: built in code from what its scripts look up.
using UnityEngine;

namespace Example {
	public static class PuzzleScene {
		public static void Build () {
			Make.Common();
		}
	}
}
