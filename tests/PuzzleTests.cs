/*
 * Plays stage puzzles through Play and Board. Life, Hp and EnemyHp read the enemy's life bar, the
 * player's hp bar and the enemy's hp text. A chain chosen by Board.Find for the enemy hp takes one
 * of its lives, a smaller sum lowers its hp, and a larger one hurts the player. Drop values repeat
 * across runs because Play seeds UnityEngine.Random with 7.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
	public class PuzzleTests {
		static float Life () {
			return Play.Find("EnemyLifebar").GetComponent<Slider>().value;
		}

		static float Hp () {
			return Play.Find("Hpbar").GetComponent<Slider>().value;
		}

		static string EnemyHp () {
			return Play.Find("E_Hp").GetComponent<TextMesh>().text;
		}

		[Fact]
		public void PlayingAStageChainsDropsAgainstTheEnemy () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				Assert.Null(Play.Find("CountDown"));
				// The board starts with 10 drops and is back at 10 after each chain.
				Assert.Equal(10, Board.Drops().Count);
				Assert.Equal("Floor:1/2", Play.Find("Floor").GetComponent<TextMesh>().text);
				int hp = GameManager.getEnemyHp();
				Assert.Equal("" + hp, EnemyHp());
				// The life bar drops from 2 to 1 after this chain, and the player's hp stays full.
				Board.Chain(p, Board.Find(hp));
				Assert.Equal(1, Life());
				Assert.Equal(1, Hp());
				Assert.Equal(10, Board.Drops().Count);
				Assert.Equal("" + GameManager.getEnemyHp(), EnemyHp());
			}
		}

		[Fact]
		public void SmallerSumCutsHpAndLargerSumHurtsThePlayer () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				int hp = GameManager.getEnemyHp();
				// One drop valued from 1 to hp − 1 is picked, so it cuts hp without taking a life.
				var small = Board.Drops().First(d => d.GetComponent<DropDestroy>().myNum > 0 && d.GetComponent<DropDestroy>().myNum < hp);
				int cut = small.GetComponent<DropDestroy>().myNum;
				Board.Chain(p, new[] { small }.ToList());
				Assert.Equal(hp - cut, GameManager.getEnemyHp());
				Assert.Equal("" + (hp - cut), EnemyHp());
				Assert.Equal(2, Life());
				// The four largest drops are summed, and the test requires that sum to exceed the
				// remaining hp so the chain overshoots.
				var big = Board.Drops().OrderByDescending(d => d.GetComponent<DropDestroy>().myNum).Take(4).ToList();
				int sum = big.Sum(d => d.GetComponent<DropDestroy>().myNum);
				Assert.True(sum > hp - cut);
				Board.Chain(p, big);
				// Overshooting lowers the player's hp and leaves the enemy's life bar at 2.
				Assert.True(Hp() < 1);
				Assert.Equal(2, Life());
			}
		}

		[Fact]
		public void TimeOutAndTheEnemysAttackHurtThePlayer () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				// At 10.5 seconds the timer has run out once and taken 0.1 from hp. Five seconds
				// later the enemy's attack takes another 0.1, leaving 0.8.
				p.Do("wait 10.5");
				Assert.Equal(0.9f, Hp(), 3);
				p.Do("wait 5");
				Assert.True(p.Logged("enemys attack."));
				Assert.Equal(0.8f, Hp(), 3);
			}
		}

		[Fact]
		public void HealDropHealsAHurtPlayer () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				p.Do("wait 10.5");
				var heal = Board.Drops().First(d => d.GetComponent<DropDestroy>().myNum < GameManager.getEnemyHp());
				// dropskill 1 turns this drop into a heal, which raises hp from 0.9 to 0.95.
				heal.GetComponent<DropDestroy>().dropskill = 1;
				Board.Chain(p, new[] { heal }.ToList());
				Assert.Equal(0.95f, Hp(), 3);
			}
		}

		[Fact]
		public void TheLastFloorsEnemyIsABossWithAWarning () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				// Two chains from Board.Find take both lives on floor 1 and move to floor 2 of 2.
				// There a warning canvas appears, bossflg is set and the Boss01 sprite comes in.
				Board.Chain(p, Board.Find(GameManager.getEnemyHp()));
				Board.Chain(p, Board.Find(GameManager.getEnemyHp()));
				Assert.Equal("Floor:2/2", Play.Find("Floor").GetComponent<TextMesh>().text);
				p.Do("wait 0.5");
				Assert.NotNull(Play.Find("WarningCanvas(Clone)"));
				Assert.True(GameManager.bossflg);
				p.Do("wait 2");
				Assert.Equal("Boss01", Play.Find("enemy").GetComponent<SpriteRenderer>().sprite.name);
			}
		}

		[Fact]
		public void PauseStopsTimeAndTheEnemyUntilResumed () {
			using (var p = new Play().Start()) {
				Board.Stage(p, 1);
				// PoseButton moves the pause menu to y 0. For 3 seconds neither the time bar nor
				// the enemy moves.
				p.Do("click PoseButton");
				Assert.Equal(0, Play.Find("PoseMenu").transform.position.y);
				float timer = Play.Find("TimeBar").GetComponent<Slider>().value;
				Vector3 enemy = Play.Find("enemy").transform.position;
				p.Do("wait 3");
				Assert.Equal(timer, Play.Find("TimeBar").GetComponent<Slider>().value);
				Assert.Equal(enemy, Play.Find("enemy").transform.position);
				// After ClosePoseMenu the timer runs again. TitleBack then goes to the map scene,
				// and BackToTitle goes to the title scene.
				p.Do("click ClosePoseMenu", "wait 1.5");
				Assert.True(GameManager.timeflg);
				Assert.True(Play.Find("TimeBar").GetComponent<Slider>().value < timer);
				p.Do("click PoseButton", "click TitleBack", "wait 1.5");
				Assert.Equal("puzzle_test_stageselect_151204", Engine.sceneName);
				Board.Stage(p, 1);
				p.Do("click PoseButton", "click BackToTitle", "wait 2.5");
				Assert.Equal("02_title160401", Engine.sceneName);
			}
		}

		[Fact]
		public void BackgroundModesMoveAndMemoryIsShown () {
			using (var p = new Play().Start()) {
				// Stage 2's background scrolls left and MemoryText starts with mono:. Stage 4 adds
				// an animebg object.
				Board.Stage(p, 2);
				Vector3 scroll = Play.Find("stage0102(Clone)").transform.position;
				p.Do("wait 1");
				Assert.True(Play.Find("stage0102(Clone)").transform.position.x < scroll.x);
				Assert.StartsWith("mono:", Play.Find("MemoryText").GetComponent<GUIText>().text);
				Board.Stage(p, 4);
				Assert.NotNull(Play.Find("animebg"));
			}
		}
	}
}
