/*
 * Checks the stage-select map. Map saves high scores and trophies per stage and clears two
 * statics, then starts the game and loads the map scene. Open reads whether a stage or planet
 * button is enabled, and Sprite reads a renderer's sprite name. The tests assert which stages and
 * planets unlock, how trophies and planet flags show, when dialogs appear and how the menus slide.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class MapTests {
		const string MapScene = "puzzle_test_stageselect_151204";

		/// <summary>Saves the high scores of stages 1, 2 ... and the trophies, then opens the map.</summary>
		static Play Map (int[] highscores, int[] trophies = null, bool serverUp = true) {
			var p = new Play(serverUp);
			// Index i is saved as stage i + 1, so { 120, 90, 80 } gives highscore1 120, highscore2
			// 90 and highscore3 80.
			for (int i = 0; i < highscores.Length; i++) PlayerPrefs.SetInt("highscore" + (i + 1), highscores[i]);
			// The null check sits in the loop condition, so a null trophies array leaves every
			// trophy key unset.
			for (int i = 0; trophies != null && i < trophies.Length; i++) PlayerPrefs.SetInt("trophy" + (i + 1), trophies[i]);
			// Both statics are cleared so the map starts from what it loads itself, not from
			// values an earlier test left.
			EventManager.eventflg = 0;
			StageManager.stagelines = null;
			p.Start().Do("load " + MapScene, "wait 1.5");
			return p;
		}

		static bool Open (string button) {
			return Play.Find(button).GetComponent<Button>().enabled;
		}

		static string Sprite (string name) {
			return Play.Find(name).GetComponent<SpriteRenderer>().sprite.name;
		}

		[Fact]
		public void HighScoresOnStagesOneToThreeOpenStageFourAndPlanetTwo () {
			// Scores on stages 1 to 3 open stage 4 and planet 2. Stage 5 stays disabled with a red
			// channel of 0.5, and planet 3 stays closed.
			using (var p = Map(new[] { 120, 90, 80 })) {
				Assert.Equal(13, StageManager.stagelines.Length);
				Assert.Null(Play.Find("MapNode4"));
				Assert.Equal("MapSelectMenuContent", Play.Find("CloseMapNode(Clone)").transform.parent.name);
				Assert.True(Open("Stage4_button"));
				Assert.False(Open("Stage5_button"));
				Assert.Equal(0.5f, Play.Find("Stage5").GetComponent<SpriteRenderer>().color.r);
				Assert.True(Open("Map02_mask"));
				Assert.False(Open("Map03_mask"));
				Assert.Equal("Score:90", Play.Find("score2").GetComponent<Text>().text);
				Assert.Equal("", Play.Find("score4").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void AStageOpensOnlyAfterAHighScoreOnTheOneBeforeAndALockedOneCannotBePressed () {
			// Stage 1 is open and stage 3 opens from stage 2's 50. A 0 on stage 1 leaves stage 2
			// locked and planet 2 shut.
			using (var p = Map(new[] { 0, 50 })) {
				Assert.True(Open("Stage1_button"));
				Assert.False(Open("Stage2_button"));
				Assert.True(Open("Stage3_button"));
				Assert.False(Open("Map02_mask"));
				Assert.Null(Play.Find("MapFlg2"));
				// stageNum is set to 0 first, so a 0 afterwards, with the scene unchanged, shows
				// the locked press did nothing.
				GameManager.stageNum = 0;
				p.Do("click Stage2_button", "wait 3");
				Assert.Equal(MapScene, Engine.sceneName);
				Assert.Equal(0, GameManager.stageNum);
			}
		}

		[Fact]
		public void TrophiesShowByKindAndAllPerfectFlagsThePlanet () {
			// Trophy levels 3, 2 and 1 show sprites trophy1, trophy2 and trophy3, while 0 or no
			// saved trophy shows none. Stages 1 to 3 all hold 3, so MapFlg1 uses planetclerflg2,
			// while the mixed MapFlg2 uses planetclerflg1.
			using (var p = Map(new[] { 10, 10, 10, 10, 10, 10 }, new[] { 3, 3, 3, 2, 1, 0 })) {
				Assert.Equal("trophy1", Sprite("trophy1"));
				Assert.Equal("trophy2", Sprite("trophy4"));
				Assert.Equal("trophy3", Sprite("trophy5"));
				Assert.Null(Play.Find("trophy6"));
				Assert.Null(Play.Find("trophy7"));
				Assert.Equal("planetclerflg2", Sprite("MapFlg1"));
				Assert.Equal("planetclerflg1", Sprite("MapFlg2"));
			}
		}

		[Fact]
		public void NewPlanetDialogOnlyWhileStageFourHasNoScoreAndTheMapOpensWithTheServerDown () {
			// Scores on stages 1 to 3 with none on stage 4 bring up the new-planet dialog.
			// eventflg stays 0, and stage 1 still opens with nothing listening on the server port.
			using (var p = Map(new[] { 1, 1, 1 }, serverUp: false)) {
				Assert.Contains("New planet open!", Play.Find("DialogText").GetComponent<Text>().text);
				Assert.Equal(0, EventManager.eventflg);
				Assert.True(Open("Stage1_button"));
			}
			// Once stage 4 has a score, the dialog no longer shows and stage 5 opens.
			using (var p = Map(new[] { 1, 1, 1, 1 }, serverUp: false)) {
				Assert.Null(Play.Find("Dialog01"));
				Assert.True(Open("Stage5_button"));
			}
		}

		[Fact]
		public void PlanetOneSlidesToItsStagesBackReturnsAndTheClosedPlanetSaysYet () {
			using (var p = Map(new int[0])) {
				p.Do("click Map01_mask", "wait 1.5");
				// Clicking planet 1 slides the stage menu from x 6 to 0 and the map menu from 0 to
				// -6. Back reverses both and leaves the timer flag on.
				Assert.Equal(0f, Play.Find("StageSelectMenu1").transform.position.x);
				Assert.Equal(-6f, Play.Find("MapSelectMenu1").transform.position.x);
				p.Do("click back1", "wait 1.5");
				Assert.Equal(6f, Play.Find("StageSelectMenu1").transform.position.x);
				Assert.Equal(0f, Play.Find("MapSelectMenu1").transform.position.x);
				Assert.True(GameManager.timeflg);
				// The node clone made for a closed planet answers with the yet. dialog.
				p.Do("click CloseMapNode(Clone)", "wait 0.1");
				Assert.Equal("yet.", Play.Find("DialogText").GetComponent<Text>().text);
			}
		}

		[Fact]
		public void PressingAnOpenStageMovesTheOthersAwayAndOpensThePuzzleAtIt () {
			using (var p = Map(new[] { 30 })) {
				// Pressing stage 2 slides the other stage sprites to x 6 and the mask to 0. One
				// second later the puzzle scene opens with stageNum 2.
				p.Do("click Map01_mask", "wait 1.5", "click Stage2_button", "wait 1.2");
				Assert.Equal(6f, Play.Find("Stage1").transform.position.x);
				Assert.Equal(6f, Play.Find("Stage11").transform.position.x);
				Assert.Equal(0f, Play.Find("mask").transform.position.x);
				p.Do("wait 1");
				Assert.Equal("puzzle_test01_16012101", Engine.sceneName);
				Assert.Equal(2, GameManager.stageNum);
			}
		}

		[Fact]
		public void ASetEventFlagShowsItsTextOnTheNextVisitAndStageManagerFetchesItToo () {
			using (var p = Map(new int[0])) {
				// The first visit shows no dialog. Loading the map again shows the event text.
				// After eventtext is blanked, StageManager.GetEventText fetches the same text
				// again.
				Assert.Null(Play.Find("Dialog01"));
				p.Do("load " + MapScene, "wait 0.5");
				Assert.Equal("Spring event: clear stages for hearts!", Play.Find("DialogText").GetComponent<Text>().text);
				EventManager.eventtext = "";
				p.Do("call StageManager GetEventText", "wait 0.1");
				Assert.Equal("Spring event: clear stages for hearts!", EventManager.eventtext);
			}
		}
	}
}
