/*
 * Checks how hearts pay for continues and heals. Server reads or adds a heart count of one kind
 * for a uid over the game's HTTP API, and Hearts reads the on-screen LifeNum text. Each test
 * drives the puzzle through Play commands, then compares those two with PlayerPrefs.
 * ResultsTests.Register runs before Start so the saved user id is there when the game starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class HeartsTests {
		/// <summary>Adds N hearts of KIND on the server stand-in; gives its count.</summary>
		static int Server (string uid, int kind, int n = 0) {
			// n defaults to 0, so a plain Server(uid, kind) call adds nothing and only reads the
			// count back.
			string url = "http://game/iphone/games/gamecntl.asmx/ItemPost?uid=" + uid + "&gname=puzzle&kind=" + kind + "&num=" + n;
			return JsonUtility.FromJson<ClearButton.MYJSON>(new WWW(url).text).num;
		}

		static string Hearts () {
			return Play.Find("LifeNum").GetComponent<Text>().text;
		}

		[Fact]
		public void GameOverContinueSpendsAHeartThatAnAdEarns () {
			using (var p = new Play()) {
				string uid = ResultsTests.Register("kaz");
				p.Start();
				Board.Stage(p, 1);
				p.Do("call GameManager AddDamage 1", "wait 1");
				Assert.NotNull(Play.Find("GameOverEffect"));
				Assert.False(GameManager.timeflg);
				p.Do("click ContinueButton", "wait 1");
				Assert.NotNull(Play.Find("GameOverEffect"));
				p.Do("click EarnHeartButton");
				Assert.True(p.Logged("Advertisement shown"));
				// The ad earns one heart: the screen and the server both count 1, and the earn
				// button goes away.
				Assert.Equal("1", Hearts());
				Assert.Equal(1, Server(uid, 1));
				Assert.Null(Play.Find("EarnHeartButton"));
				// Continuing spends that heart. Hp is back to 1, the timer runs again, both counts
				// drop to 0 and BGM05 plays.
				p.Do("click ContinueButton", "wait 0.5");
				Assert.Null(Play.Find("GameOverEffect"));
				Assert.Equal(1, GameManager.userhp);
				Assert.True(GameManager.timeflg);
				Assert.Equal("0", Hearts());
				Assert.Equal(0, Server(uid, 1));
				Assert.Contains("music BGM05", p.Do("show"));
			}
		}

		[Fact]
		public void LifeupHealsForOneHeartAndIsRefusedAtFullHealthOrWithNone () {
			using (var p = new Play()) {
				string uid = ResultsTests.Register("kaz");
				// The heart is set both on the server and in PlayerPrefs, so the two counts agree
				// at start.
				Server(uid, 1, 1);
				PlayerPrefs.SetInt("heartpoint", 1);
				p.Start();
				Board.Stage(p, 1);
				Assert.Equal("1", Hearts());
				// At full hp of 1, the lifeup is refused and the heart is kept.
				p.Do("click LifeupButton");
				Assert.Equal(1, GameManager.userhp);
				Assert.Equal("1", Hearts());
				p.Do("call GameManager AddDamage 0.3", "wait 1", "click LifeupButton", "wait 0.1");
				// Hp falls from 1 to 0.7 after 0.3 damage, and the heal brings it to 0.8. It costs
				// the only heart on screen, on the server and in PlayerPrefs.
				Assert.Equal(0.8f, GameManager.userhp, 3);
				Assert.Equal("0", Hearts());
				Assert.Equal(0, Server(uid, 1));
				Assert.Equal(0, PlayerPrefs.GetInt("heartpoint"));
				// With no hearts left the button does nothing and hp stays 0.8.
				p.Do("click LifeupButton");
				Assert.Equal(0.8f, GameManager.userhp, 3);
			}
		}

		[Fact]
		public void AFreeHeartIsSpentBeforeAPaidOneAndNoneIsRefused () {
			// With nothing listening on the server port, hearts come only from PlayerPrefs:
			// heartpoint 1 plus heartpoint2 1 gives the 2 shown.
			using (var p = new Play(serverUp: false)) {
				PlayerPrefs.SetInt("heartpoint", 1);
				PlayerPrefs.SetInt("heartpoint2", 1);
				p.Start();
				Board.Stage(p, 1);
				Assert.Equal("2", Hearts());
				// The first continue takes heartpoint before heartpoint2, and its _reserve key is
				// left at -1.
				p.Do("call GameManager AddDamage 1", "wait 1", "click ContinueButton", "wait 0.5");
				Assert.Equal(0, PlayerPrefs.GetInt("heartpoint"));
				Assert.Equal(1, PlayerPrefs.GetInt("heartpoint2"));
				Assert.Equal(-1, PlayerPrefs.GetInt("heartpoint_reserve"));
				p.Do("call GameManager AddDamage 1", "wait 1", "click ContinueButton", "wait 0.5");
				Assert.Equal(0, PlayerPrefs.GetInt("heartpoint2"));
				Assert.Equal(-1, PlayerPrefs.GetInt("heartpoint2_reserve"));
				Assert.Equal(1, GameManager.userhp);
				// A third knockout with no hearts left: the continue is refused, the game-over
				// effect stays and hp remains at or below 0.
				p.Do("call GameManager AddDamage 1", "wait 1", "click ContinueButton", "wait 0.5");
				Assert.NotNull(Play.Find("GameOverEffect"));
				Assert.True(GameManager.userhp <= 0);
			}
		}

		[Fact]
		public void BuyingHeartsIsRefusedAsUnpaid () {
			using (var p = new Play()) {
				string uid = ResultsTests.Register("kaz");
				p.Start();
				Board.Stage(p, 1);
				// A receipt and 3 paid hearts are saved before the buy. The refused receipt clears
				// both and adds nothing to kind 2 on the server.
				PlayerPrefs.SetString("heart50b", "receipt");
				PlayerPrefs.SetInt("heartpoint2", 3);
				p.Do("call TransactionManager TransactionBuyHeart heart50b", "wait 0.1");
				Assert.True(p.Logged("\"mes\":\"receipt refused\""));
				Assert.Equal("", PlayerPrefs.GetString("heart50b"));
				Assert.Equal(0, Server(uid, 2));
				Assert.Equal(0, PlayerPrefs.GetInt("heartpoint2"));
			}
		}
	}
}
