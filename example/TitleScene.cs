// The host's title scene: built in code from what its scripts look up.
using UnityEngine;

namespace Example {
	public static class TitleScene {
		public static void Build () {
			Make.Common();
		}
	}
}
