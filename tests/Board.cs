using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Tests {
	/// <summary>Plays the puzzle board through the host: a stage, and chains of drops.</summary>
	public static class Board {
		/// <summary>Opens STAGE with the stage data read as the map reads it, past the countdown and the first enemy's arrival.</summary>
		public static void Stage (Play p, int stage) {
			StageManager.stagelines = ((TextAsset)Resources.Load("stagedata")).text.Split('\n');
			GameManager.stageNum = stage;
			p.Do("load puzzle_test01_16012101", "wait 7.5");
		}

		public static List<GameObject> Drops () {
			return Engine.Objects.Where(g => g.GetComponent<DropDestroy>() != null && g.activeInHierarchy).ToList();
		}

		/// <summary>Drops whose numbers sum to TARGET, fewest first; null when none do.</summary>
		public static List<GameObject> Find (int target) {
			var drops = Drops();
			for (int size = 1; size <= 4; size++) {
				var found = Pick(drops, 0, size, target);
				if (found != null) return found;
			}
			return null;
		}

		static List<GameObject> Pick (List<GameObject> drops, int from, int size, int target) {
			if (size == 0) return target == 0 ? new List<GameObject>() : null;
			for (int i = from; i < drops.Count; i++) {
				var rest = Pick(drops, i + 1, size - 1, target - drops[i].GetComponent<DropDestroy>().myNum);
				if (rest != null) { rest.Insert(0, drops[i]); return rest; }
			}
			return null;
		}

		/// <summary>Drags over the drops, lets go and waits for the attack to land.</summary>
		public static void Chain (Play p, List<GameObject> drops) {
			var moves = drops.Select((d, i) => (i == 0 ? "down " : "move ") + At(d)).ToList();
			moves.Add("up");
			moves.Add("wait 3");
			p.Do(moves.ToArray());
		}

		static string At (GameObject g) {
			Vector3 v = g.transform.position;
			return v.x.ToString(CultureInfo.InvariantCulture) + " " + v.y.ToString(CultureInfo.InvariantCulture);
		}
	}
}
