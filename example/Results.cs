// The host's results and hearts: the stage-clear and game-over prefabs and the heart objects of the puzzle scene.
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// Builds the results prefabs that GameManager is given, and the heart button of the puzzle
	/// scene.
	/// </summary>
	public static class Results {
		/// <summary>GameManager's cleareffect prefab (ClearEffect1, which instantiates the results prefab).</summary>
		public static GameObject ClearEffect () {
			GameObject root = Make.Obj("ClearEffect");
			ClearEffect1 clear = root.AddComponent<ClearEffect1>();
			// ClearEffect1's cleareffect is the tally prefab, registered under
			// Results/ClearEffect. This one is registered as plain ClearEffect.
			clear.Cleartext = Make.Text("Cleartext", root, "Stage Clear!", 0, 1);
			clear.clearimg1 = Make.Art("clearimg1");
			clear.clearimg2 = Make.Art("clearimg2");
			clear.cleareffect = Tally();
			return Make.Prefab("ClearEffect", root);
		}

		/// <summary>The results prefab: the tally (MyScore), the ranking (RankScore), their info panels and the way on.</summary>
		static GameObject Tally () {
			GameObject root = Make.Obj("ClearEffect");
			ClearEffect ce = root.AddComponent<ClearEffect>();
			ClearTrophysButton trophys = root.AddComponent<ClearTrophysButton>();
			// Pressing anywhere on the tally calls AllFix.
			Make.Button(root, ce, "AllFix");
			ce.effect = Effect("Explosion");
			ce.trophy2 = Make.Art("trophy2");
			ce.trophy3 = Make.Art("trophy3");

			// The tally: each row waits off screen (x 10) until ClearEffect moves it in.
			GameObject my = Make.Obj("MyScore", root);
			// Only BrainAge starts on screen at x 0; the rest wait at x 10.
			ce.info = Make.Text("BrainAge", my, "", 0, 3.2f);
			ce.highscore = Make.Text("ClearHighscore", my, "", 10, 2.4f);
			ce.avaragecombo = Make.Text("ClearAverageCombo", my, "", 10, 2f);
			ce.combobonus = Make.Text("ClearComboBonus", my, "", 10, 1.6f);
			ce.totalattack = Make.Text("ClearTotalAttackNum", my, "", 10, 1.2f);
			ce.perfectbonus = Make.Text("ClearPerfectBonus", my, "", 10, 0.8f);
			// The trophy image waits at y 10. Pressing it calls TrophysInfoView.
			Make.Button(Make.Image("trophy1", my, -1.5f, 10).gameObject, trophys, "TrophysInfoView");
			ce.cleartime = Make.Text("ClearTime", my, "", 10, 0f);
			ce.cleartimebonus = Make.Text("ClearTimeBonus", my, "", 10, -0.4f);
			Make.Text("ClearTotalScoreText", my, "Total Score", 10, -1.2f);
			ce.totalscore = Make.Text("ClearTotalScore", my, "", 10, -1.6f);
			Make.Text("HighScoreFlg", my, "High Score!", 0, 10);

			// The ranking: ten rows from the server, then the player's own (row 10).
			GameObject view = Make.Obj("ViewRankButton", root, 10, -3);
			ClearEffectButton views = view.AddComponent<ClearEffectButton>();
			Make.Button(view, views, "ViewRanking");
			GameObject rank = Make.Obj("RankScore", root, 10, 0);
			Make.Button("ViewMyScoreButton", rank, views, "ViewMyScore", null, 1.3f, -3);
			ce.ranking = Make.Text("Ranking", rank, "", 0, 3.2f);
			// Eleven rows, each 0.4 lower: row 0 at y 2.4, row 10 at y -1.6.
			ce.ranks = new Text[11];
			ce.ranknames = new Text[11];
			ce.rankscores = new Text[11];
			for (int i = 0; i < 11; i++) {
				float y = 2.4f - i * 0.4f;
				ce.ranks[i] = Make.Text("RankNo" + i, rank, "", -1.5f, y);
				ce.ranknames[i] = Make.Text("RankName" + i, rank, "", 0, y);
				ce.rankscores[i] = Make.Text("RankHi" + i, rank, "", 1.5f, y);
			}

			// Both info panels wait at y -12, and their close buttons go to ClearTrophysButton.
			GameObject rankinfo = Make.Obj("RankInfoCanvas", root, 0, -12);
			Make.Text("RankInfoText", rankinfo, "Your score joined the world ranking!");
			Make.Button("RankInfoClose", rankinfo, trophys, "RankInfoInfoClose", null, 0, -1);
			GameObject trophyinfo = Make.Obj("TropysCanvas", root, 0, -12);
			ce.trophysinfo = Make.Text("TrophysInfo", trophyinfo);
			Make.Button("TrophysInfoClose", trophyinfo, trophys, "TrophysInfoClose", null, 0, -1);

			ClearButton way = root.AddComponent<ClearButton>();
			// NextStage waits at y -10; the stage-select and retry buttons sit at y -4.8.
			Make.Button("NextStage", root, way, "Clear", null, 0, -10);
			Ways(root, way, -4.8f);
			return Make.Prefab("Results/ClearEffect", root);
		}

		/// <summary>GameManager's gameovereffect prefab (GameOverEffect and the game-over buttons).</summary>
		public static GameObject GameOverEffect () {
			GameObject root = Make.Obj("GameOverEffect");
			// The game-over prefab gets its own Results/Explosion effect object.
			root.AddComponent<GameOverEffect>().effect = Effect("Explosion");
			ClearButton way = root.AddComponent<ClearButton>();
			Make.Text("GameOverText", root, "Game Over", 0, 2);
			Make.Button("ContinueButton", root, way, "Continue", null, 0, -1);
			Make.Button("EarnHeartButton", root, way, "EarnHeart", null, 0, -2);
			Ways(root, way, -3);
			return Make.Prefab("GameOverEffect", root);
		}

		/// <summary>
		/// Adds two buttons on the same ClearButton, left (x -1.3) and right (x 1.3) at height y.
		/// </summary>
		static void Ways (GameObject root, ClearButton way, float y) {
			Make.Button("StageSelectButton", root, way, "StageSelect", null, -1.3f, y);
			Make.Button("RetryButton", root, way, "Retry", null, 1.3f, y);
		}

		/// <summary>A small effect that ends itself.</summary>
		static GameObject Effect (string name) {
			GameObject go = Make.Sprite(name).gameObject;
			// The Explosion script is what ends the effect.
			go.AddComponent<Explosion>();
			return Make.Prefab("Results/" + name, go);
		}

		/// <summary>The puzzle scene's TransactionManager, then LifeupButton.</summary>
		public static void Hearts () {
			// LifeupButton sits at (2, -4.5) and shows LifeNum starting at "0". Pressing it calls
			// Lifeup.
			Make.Obj("TransactionManager").AddComponent<TransactionManager>();
			GameObject button = Make.Image("LifeupButton", null, 2, -4.5f).gameObject;
			LifeupButton life = button.AddComponent<LifeupButton>();
			life.LifeNum = Make.Text("LifeNum", button, "0", 0.4f, 0);
			life.lifeupeffect = Effect("lifeupeffect");
			Make.Button(button, life, "Lifeup");
		}
	}
}
