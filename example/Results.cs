// The host's results and hearts: the stage-clear and game-over prefabs and the heart objects of the puzzle scene.
using UnityEngine;

namespace Example {
	public static class Results {
		/// <summary>GameManager's cleareffect prefab (ClearEffect1, which instantiates the results prefab).</summary>
		public static GameObject ClearEffect () {
			return Make.Prefab("ClearEffect", Make.Obj("ClearEffect"));
		}

		/// <summary>GameManager's gameovereffect prefab (GameOverEffect and the game-over buttons).</summary>
		public static GameObject GameOverEffect () {
			return Make.Prefab("GameOverEffect", Make.Obj("GameOverEffect"));
		}

		/// <summary>The puzzle scene's TransactionManager, then LifeupButton.</summary>
		public static void Hearts () {
		}
	}
}
