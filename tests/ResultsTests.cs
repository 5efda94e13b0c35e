/*
 * Checks the results after a stage clear. Register logs a name in through the game's login API and
 * saves the name and uid, and Clear attacks the enemy through GameManager until ClearEffect
 * appears. Text, X and Y read labels and positions. The tests follow the tally, trophy, high-score
 * list and ranking panels with the server up or down, plus the Retry and NextStage buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class ResultsTests {
		/// <summary>Registers NAME with the server stand-in and saves it as the game does.</summary>
		internal static string Register (string name) {
			// The login is sent with an empty userid, and the uid from the JSON reply is saved and
			// returned.
			string uid = JsonUtility.FromJson<ClearButton.MYJSON>(new WWW("http://game/games/GameMaster/Login?userid=&username=" + name).text).uid;
			PlayerPrefs.SetString("username", name);
			PlayerPrefs.SetString("userid", uid);
			return uid;
		}

		/// <summary>Breaks each life of each floor with one exact attack (EXTRA attacks of 1 before some) until the stage is cleared.</summary>
		internal static void Clear (Play p, int extra = 0) {
			// The 60-round cap ends the loop even if the clear never comes. Each round waits 1
			// second, so at most 60 seconds of game time pass.
			for (int i = 0; i < 60 && Play.Find("ClearEffect") == null; i++) {
				int hp = GameManager.getEnemyHp();
				// A cut of 1 is spent only while hp is above 1, so it never takes a life by
				// itself. With extra 3, three rounds hit for 1 before exact attacks follow.
				bool cut = extra > 0 && hp > 1;
				if (cut) extra--;
				// Attacks go out only while an enemy exists and the timer runs, so rounds during
				// floor changes just wait.
				if (Play.Find("enemy") != null && GameManager.getTimeflg()) p.Do("call GameManager AttackEnemy " + (cut ? 1 : hp));
				p.Do("wait 1");
			}
		}

		static string Text (string name) {
			return Play.Find(name).GetComponent<Text>().text;
		}

		static float X (string name) {
			return Play.Find(name).transform.position.x;
		}

		static float Y (string name) {
			return Play.Find(name).transform.position.y;
		}

		[Fact]
		public void ClearingAStageShowsPerfectTheTallyAndTheRanking () {
			using (var p = new Play()) {
				Register("kaz");
				p.Start();
				Board.Stage(p, 1);
				// Only exact attacks, 5 here, earn Perfect!, the 3000 bonus, trophy level 3 and a
				// fully opaque trophy icon.
				Clear(p);
				Assert.Equal("Perfect!", Text("Cleartext"));
				// The 18-second wait lets the tally, the save and the ranking request finish
				// before anything is read.
				p.Do("wait 18");
				int total = PlayerPrefs.GetInt("highscore1");
				Assert.Equal("" + total, Text("ClearTotalScore"));
				Assert.Equal("5", Text("ClearTotalAttackNum"));
				Assert.Equal("(+3000)", Text("ClearPerfectBonus"));
				Assert.Equal(1, Play.Find("trophy1").GetComponent<Image>().color.a);
				// HighScoreFlg sits at y -2.5 for a new high score. With no new high score the
				// next test expects it at 10.
				Assert.Equal(-2.5f, Y("HighScoreFlg"));
				Assert.Equal(total + ",", PlayerPrefs.GetString("highscores1"));
				Assert.Equal(3, PlayerPrefs.GetInt("trophy1"));
				// playflg is 2 after a ranked clear. The server-down test expects 1.
				Assert.Equal(2, PlayerPrefs.GetInt("playflg"));
				Assert.Equal(2.2f, Y("RankInfoCanvas"));
				Assert.Contains("kaz's\n best rank is \"1\"!", Text("Ranking"));
				Assert.Equal("kaz", Text("RankName0"));
				Assert.Equal("" + total, Text("RankHi0"));
				// Two ClearEffect clicks and the close move the ranking panel to y -12 and bring
				// RankScore to x 0.
				p.Do("click ClearEffect", "click ClearEffect", "wait 2.5", "click RankInfoClose", "wait 0.1");
				Assert.Equal(-12, Y("RankInfoCanvas"));
				Assert.Equal(0, X("RankScore"));
				p.Do("click ViewMyScoreButton", "wait 2.5", "click trophy1", "wait 0.1");
				Assert.Equal(0, X("MyScore"));
				Assert.Equal(1.5f, Y("TropysCanvas"));
				p.Do("click TrophysInfoClose", "wait 0.1");
				Assert.Equal(-12, Y("TropysCanvas"));
			}
		}

		[Fact]
		public void AfterAClearRetryReplaysAndNextStageGoesOn () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				Clear(p);
				// RetryButton restarts stage 1 at floor 1. The 7.5-second wait covers its start
				// before the second clear.
				p.Do("wait 3.5", "click RetryButton", "wait 0.1");
				Assert.Null(Play.Find("ClearEffect"));
				Assert.Equal(1, GameManager.stageNum);
				Assert.Equal("Floor:1/2", Play.Find("Floor").GetComponent<TextMesh>().text);
				p.Do("wait 7.5");
				Clear(p);
				p.Do("wait 3.5", "click NextStage", "wait 0.1");
				Assert.Equal(2, GameManager.stageNum);
				Assert.Equal("puzzle_test01_16012101", Engine.sceneName);
				Assert.NotNull(Play.Find("stage0102(Clone)"));
			}
		}

		[Fact]
		public void NextStageFromThePlanetsLastStageGoesToTheMap () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 3);
				Clear(p);
				// Stage 3 ends planet 1, so NextStage stays in the puzzle scene for about half a
				// second, then loads the map with stageNum still 3.
				p.Do("wait 3.5", "click NextStage", "wait 0.5");
				Assert.Equal("puzzle_test01_16012101", Engine.sceneName);
				p.Do("wait 1");
				Assert.Equal("puzzle_test_stageselect_151204", Engine.sceneName);
				Assert.Equal(3, GameManager.stageNum);
			}
		}

		/// <summary>
		/// Each row gives the saved trophy, the extra cuts, then the expected sprite, alpha and
		/// saved trophy. Saved 3 with 1 extra shows trophy2 at alpha 1 but keeps 3. Saved 0 with 3
		/// extra saves 1. Saved 2 with 6 extra shows trophy1 at alpha 0 and keeps 2.
		/// </summary>
		[Theory]
		[InlineData(3, 1, "trophy2", 1, 3)]
		[InlineData(0, 3, "trophy3", 1, 1)]
		[InlineData(2, 6, "trophy1", 0, 2)]
		public void MoreAttacksGiveALesserTrophyThatNeverLowersASavedBetterOne (int saved, int extra, string sprite, float alpha, int after) {
			using (var p = new Play()) {
				PlayerPrefs.SetInt("trophy1", saved);
				p.Start();
				Board.Stage(p, 1);
				Clear(p, extra);
				// Any extra cut loses Perfect!, leaving Stage Clear!.
				Assert.Equal("Stage Clear!", Text("Cleartext"));
				p.Do("wait 3.5", "click ClearEffect");
				Image trophy = Play.Find("trophy1").GetComponent<Image>();
				Assert.Equal(sprite, trophy.sprite.name);
				Assert.Equal(alpha, trophy.color.a);
				Assert.Equal(after, PlayerPrefs.GetInt("trophy1"));
			}
		}

		[Fact]
		public void ALowerScoreKeepsTheHighScoreAndTheListKeepsItsOrderAndLength () {
			using (var p = new Play()) {
				PlayerPrefs.SetInt("highscore1", 99999);
				PlayerPrefs.SetString("highscores1", "99999,100,90,80,70,60,50,40,30,20,");
				p.Start();
				Board.Stage(p, 1);
				Clear(p);
				p.Do("wait 3.5", "click ClearEffect");
				string total = Text("ClearTotalScore");
				Assert.Equal(99999, PlayerPrefs.GetInt("highscore1"));
				// The new total sorts in after 99999 and the last entry, 20, drops off, so the
				// list stays ten entries long and descending.
				Assert.Equal("99999," + total + ",100,90,80,70,60,50,40,30,", PlayerPrefs.GetString("highscores1"));
				Assert.Equal(10, Y("HighScoreFlg"));
			}
		}

		[Fact]
		public void WithTheServerDownTheResultsShowWithoutARanking () {
			using (var p = new Play(serverUp: false)) {
				PlayerPrefs.SetString("username", "kaz");
				p.Start();
				Board.Stage(p, 1);
				Clear(p);
				// The log is cleared after the clear, so Connection refused must come from the
				// results' own request.
				Engine.log.Clear();
				p.Do("wait 18");
				Assert.True(p.Logged("Connection refused"));
				Assert.Equal("" + PlayerPrefs.GetInt("highscore1"), Text("ClearTotalScore"));
				Assert.Equal("", Text("Ranking"));
				// With no ranking, the ranking text is empty, ViewRankButton stays at x 10 and
				// playflg is only 1.
				Assert.Equal(10, X("ViewRankButton"));
				Assert.Equal(1, PlayerPrefs.GetInt("playflg"));
			}
		}
	}
}
