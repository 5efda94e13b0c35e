/*
 * Opens the title scene directly: Title saves an optional username, a playflg and a highscore1 of
 * 500, then loads the scene without Play.Start. Tests drive name entry, data reset, continue, the
 * opening animation and the links through host commands. They read results back from PlayerPrefs,
 * the log and menu positions. The menu in view sits at y -2, and ReviewMenu moves to y 8 when
 * left.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class TitleTests {
		const string Map = "puzzle_test_stageselect_151204";

		static Play Title (string name = "", int playflg = 0) {
			var p = new Play();
			// An empty name leaves username unset, so the title comes up with the name input.
			if (name != "") PlayerPrefs.SetString("username", name);
			PlayerPrefs.SetInt("playflg", playflg);
			PlayerPrefs.SetInt("highscore1", 500);
			p.Do("load 02_title160401", "wait 2.5");
			return p;
		}

		[Fact]
		public void SavedPlayerIsGreetedContinueOnlyWithASavedGameOpensTheMapNewGameAsksToReset () {
			// A name with playflg 0 means no saved game: Continue is absent and only NewGame
			// shows.
			using (var p = Title("kaz")) {
				Assert.Equal("Hello!\nkaz!", Play.Find("NameText").GetComponent<Text>().text);
				Assert.Null(Play.Find("Continue"));
				Assert.NotNull(Play.Find("NewGame"));
				Assert.False(p.Logged("Exception"));
			}
			using (var p = Title("kaz", 1)) {
				Assert.Equal("Hello!\nkaz!", Play.Find("NameText").GetComponent<Text>().text);
				Assert.Equal(-2f, Play.Find("StartMenu").transform.position.y);
				// With a saved game, NewGame brings the review menu to y -2 instead of opening the
				// map.
				p.Do("click NewGame", "wait 1.2");
				Assert.Equal(-2f, Play.Find("ReviewMenu").transform.position.y);
				p.Do("click Continue", "wait 1.2");
				Assert.Equal(Map, Engine.sceneName);
			}
		}

		[Fact]
		public void NewPlayerRegistersANameThenNewGameOpensTheMap () {
			using (var p = Title()) {
				Assert.Null(Play.Find("UserPageView"));
				Assert.Equal(-2f, Play.Find("NameInput").transform.position.y);
				// Sending a typed name registers it. After 4.2 seconds, username and a non-empty
				// userid are saved and the reply with the name is logged.
				p.Do("type NameInput kaz", "click NameInputSend", "wait 4.2");
				Assert.Equal("kaz", PlayerPrefs.GetString("username"));
				Assert.NotEqual("", PlayerPrefs.GetString("userid"));
				Assert.True(p.Logged("\"uname\":\"kaz\""));
				Assert.Null(Play.Find("Continue"));
				Assert.Equal(-2f, Play.Find("StartMenu").transform.position.y);
				p.Do("click NewGame", "wait 1.2");
				Assert.Equal(Map, Engine.sceneName);
			}
		}

		[Fact]
		public void EmptyNameIsRefusedOrUnknownAndFullWidthGetsTheWarning () {
			using (var p = Title()) {
				// NameSet with nothing typed logs Ng Name and saves nothing. NameReset then shows
				// the placeholder prompt.
				p.Do("call UserDataManager NameSet", "call LogoManager NameReset");
				Assert.True(p.Logged("Ng Name"));
				Assert.Equal("", PlayerPrefs.GetString("username"));
				Assert.Equal("Please Input Handle Name.", Play.Find("NamePlaceholder").GetComponent<Text>().text);
				// A full-width name gets the half-width warning and is not saved.
				p.Do("type NameInput かず", "click NameInputSend");
				Assert.Contains("half-width", Play.Find("DialogText").GetComponent<Text>().text);
				Assert.Equal("", PlayerPrefs.GetString("username"));
				// Sending an empty input field through the button saves unknown, unlike the direct
				// NameSet call above.
				p.Do("click DialogClose", "type NameInput", "click NameInputSend");
				Assert.Equal("unknown", PlayerPrefs.GetString("username"));
			}
		}

		[Fact]
		public void ReviewOkClearsOnceThenTheNameInputComesIn () {
			using (var p = Title("kaz", 1)) {
				PlayerPrefs.SetInt("trophy1", 3);
				// The first ReviewOk clears highscore1, trophy1, playflg and username, shows
				// Cleared. and hides ReviewNo.
				p.Do("click NewGame", "wait 1.2", "click ReviewOk");
				Assert.Equal(0, PlayerPrefs.GetInt("highscore1"));
				Assert.Equal(0, PlayerPrefs.GetInt("trophy1"));
				Assert.Equal(0, PlayerPrefs.GetInt("playflg"));
				Assert.Equal("", PlayerPrefs.GetString("username"));
				Assert.Contains("Cleared.", Play.Find("RevText").GetComponent<TextMesh>().text);
				Assert.Null(Play.Find("ReviewNo"));
				// The score of 7 saved before the second ReviewOk survives it, so the clear runs
				// once and the press brings in the name input.
				PlayerPrefs.SetInt("highscore1", 7);
				p.Do("click ReviewOk", "wait 1.2");
				Assert.Equal(7, PlayerPrefs.GetInt("highscore1"));
				Assert.Equal(-2f, Play.Find("NameInput").transform.position.y);
				// NameSet saves the typed name, and NewGameOk then opens the map.
				p.Do("type NameInput ken", "call UserDataManager NameSet", "wait 2", "call UserDataManager NewGameOk", "wait 1.2");
				Assert.Equal(Map, Engine.sceneName);
			}
		}

		[Fact]
		public void ReviewNoGoesBackAndLogoManagerAlsoClears () {
			using (var p = Title("kaz", 1)) {
				// ReviewNo sends the review menu back to y 8 while the start menu stays at -2.
				// LogoManager.DataResetOk clears the same keys and removes Continue.
				p.Do("click NewGame", "wait 1.2", "click ReviewNo", "wait 3");
				Assert.Equal(8f, Play.Find("ReviewMenu").transform.position.y);
				Assert.Equal(-2f, Play.Find("StartMenu").transform.position.y);
				p.Do("call LogoManager DataResetOk");
				Assert.Equal(0, PlayerPrefs.GetInt("highscore1"));
				Assert.Equal("", PlayerPrefs.GetString("username"));
				Assert.Equal(0, PlayerPrefs.GetInt("playflg"));
				Assert.Null(Play.Find("Continue"));
			}
		}

		[Fact]
		public void OldPiecesShowAndClearScoresResetThenGoOn () {
			using (var p = Title()) {
				// The saved 500 shows as Highscore:500 and BackupReset zeroes it. DataResetOk
				// first shows the cleared text and a Start Game button, then on its second call
				// logs finish and opens the map.
				Assert.Equal("Highscore:500", Play.Find("score1").GetComponent<Text>().text);
				p.Do("click BackupReset");
				Assert.Equal(0, PlayerPrefs.GetInt("highscore1"));
				p.Do("call ReviewOk DataResetOk");
				Assert.Equal("Score was Cleared.", Play.Find("RevText").GetComponent<Text>().text);
				Assert.Equal("Start Game", Play.Find("RevOk").GetComponent<Text>().text);
				p.Do("call ReviewOk DataResetOk", "wait 3.2");
				Assert.True(p.Logged("finish"));
				Assert.Equal(Map, Engine.sceneName);
			}
		}

		[Fact]
		public void OldNewGameScriptGoesOnToTheMapAfterAReset () {
			using (var p = Title("kaz", 1)) {
				// After the reset, NewGame's NewGameOk also reaches the map.
				p.Do("click NewGame", "wait 1.2", "click ReviewOk", "call NewGame NewGameOk", "wait 3.2");
				Assert.Equal(Map, Engine.sceneName);
			}
		}

		[Fact]
		public void WalkAndUfoChainAndStarTwinkleRun () {
			using (var p = Title()) {
				// The star's alpha lies between 0.5 and 0.99. After 61 seconds the walker is gone,
				// OpeningAnime shows ufo01 and ufo01_152_17 is no longer at y 6.285.
				Assert.InRange(Play.Find("logo_star").GetComponent<SpriteRenderer>().color.a, 0.5f, 0.99f);
				p.Do("wait 61");
				Assert.Null(Play.Find("granp_walk"));
				Assert.Equal("ufo01", Play.Find("OpeningAnime").GetComponent<SpriteRenderer>().sprite.name);
				Assert.NotEqual(6.285f, Play.Find("ufo01_152_17").transform.position.y);
			}
		}

		[Fact]
		public void LinksOpenThePlayersPageTheNewsAndTheStaffRoll () {
			using (var p = new Play()) {
				// Saving userid 42 puts it into the user page link's query. The three clicks log
				// the user page and news URLs and open the staff roll dialog.
				PlayerPrefs.SetString("userid", "42");
				p.Do("load 02_title160401", "wait 1", "click UserPageViewButton", "click Link", "click StaffRoll");
				Assert.True(p.Logged("OpenURL: http://games.example:5555/userpage/?Userid=42&"));
				Assert.True(p.Logged("OpenURL: http://news.example"));
				Assert.StartsWith("Staff", Play.Find("DialogText").GetComponent<Text>().text);
			}
		}
	}
}
