// The host's puzzle scene, puzzle_test01_16012101: GameManager with its board, the countdown, the
// character, the pause menu, and the prefabs that the scene and Resources.Load name (drop, enemies,
// stage animations, effects).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
	/// <summary>
	/// Builds the puzzle scene: registers the prefabs first, then the board, GameManager with its
	/// texts, bars and effect prefabs, the pause menu, the hearts, and the countdown.
	/// </summary>
	public static class PuzzleScene {
		/// <summary>
		/// A stage's index sets its animation type (index mod 4), and indexes 6 and up also get
		/// snow.
		/// </summary>
		static readonly string[] Stages = { "stage0101", "stage0102", "stage0103", "stage0201", "stage0202", "stage0203",
			"stage0301", "stage0302", "stage0303", "stage0304", "stage0305" };

		public static void Build () {
			Make.Common();
			Prefabs();
			GameObject board = Make.Obj("MaskDropArea", null, 0, -1.5f);
			// Opaque black strip 8 units above the board.
			Make.Sprite("maskdrop", board, 0, 8).color = new Color(0, 0, 0, 1);
			Make.Sprite("Aui03", null, 0, -4.2f);
			GameObject me = Make.Sprite("mychar", null, -1.5f, -3.2f).gameObject;
			me.AddComponent<Animator>();
			me.AddComponent<MyChar>();
			Make.Obj("AfTime", null, 1.5f, -3.2f).AddComponent<Animator>();
			// AttackDrop starts at y 20, off the screen.
			GameObject drop = Make.Sprite("AttackDrop", null, 0, 20).gameObject;
			drop.AddComponent<AttackDropAnime>();

			GameManager gm = Make.Obj("GameManager").AddComponent<GameManager>();
			gm.ABurl = "http://games.example/AssetBundles/";
			// GameManager gets a single drop prefab.
			gm.dropPrefabs = new[] { Drop() };
			gm.atdroptext = Make.Mesh("AtDropText", drop);
			gm.at = Make.Mesh("At", null, "", 1.8f, -2.4f);
			gm.kill = Make.Mesh("Floor", null, "", -1.8f, 4.6f);
			gm.score = Make.Mesh("Score", null, "Score:0", 1.2f, 4.6f);
			gm.combo = Make.Mesh("Combo", null, "", 0, -0.5f);
			gm.info = Make.Mesh("Info", null, "", 0, 4.2f);
			gm.highscore = Make.Text("HighScore", null, "", 1.2f, 4.3f);
			gm.atflg = Make.Text("AtFlg", null, "", -1.8f, 4.3f);
			gm.tmflg = Make.Text("TmFlg", null, "", -1.8f, 4f);
			// The time bar starts full at 10 of 10, and the HP bar at 1 of 1.
			gm.timebar = Make.Slider("TimeBar", null, 10, 10, 0, -0.8f);
			gm.hpbar = Make.Slider("Hpbar", null, 1, 1, 0, -4.5f);
			gm.attackeffect = Effect("AttackEffect", typeof(Effect02));
			// The plain attack effect carries an Effect03b drop effect in its particl field.
			gm.attackeffect.GetComponent<Effect02>().particl = Effect("DropEffect", typeof(Effect03b));
			gm.attackeffect2 = Effect("AttackEffect2", typeof(Effect04));
			Effect04 perfect = gm.attackeffect2.GetComponent<Effect04>();
			// The perfect-attack effect carries an Effect03 drop effect and the fire effect, with
			// effectnum 8.
			perfect.particles = new[] { Effect("DropEffect", typeof(Effect03)), Fire() };
			perfect.effectnum = 8;
			gm.cleareffect = Results.ClearEffect();
			gm.gameovereffect = Results.GameOverEffect();

			Make.Mesh("EnemyLifeText", null, "", -1.5f, 3.9f);
			GameObject life = Make.Obj("EnemyLifeCanvas", null, 0, 3.9f);
			life.AddComponent<Canvas>();
			Make.Slider("EnemyLifebar", life, 1, 0);
			Make.Text("ExcellentText", null, "", 0, 1);

			// The pause menu waits at y -10.5. The pause button's second listener moves it to the
			// origin.
			GameObject pose = Make.Obj("PoseMenu", null, 0, -10.5f);
			gm.posemenu = pose;
			// The Button lets click reach StopBotton's OnMouseDown.
			StopBotton stop = Make.Sprite("ClosePoseMenu", pose, 0, 1).gameObject.AddComponent<StopBotton>();
			stop.posemenu = pose;
			Make.Button(stop.gameObject, stop, "OnMouseDown");
			// Clicking TitleBack calls BackToMapMenu; the BackToTitle button calls BackToTitle on
			// the same component.
			TitleBack back = Make.Obj("TitleBack", pose, 0, 0).AddComponent<TitleBack>();
			Make.Button(back.gameObject, back, "BackToMapMenu");
			Make.Button("BackToTitle", pose, back, "BackToTitle", null, 0, -1);
			GameObject poseCanvas = Make.Obj("PoseButtonCanvas", null, 1.8f, 4.8f);
			Button pause = Make.Button("PoseButton", poseCanvas, gm, "StartPoseMenu");
			// "set_position" is the property setter, so this listener sets pose.transform.position
			// to Vector3.zero.
			pause.onClick.AddListener(pose.transform, "set_position", Vector3.zero);

			Results.Hearts();
			Make.Obj("MemoryText", null, -1.5f, -4.8f).AddComponent<GUIText>().gameObject.AddComponent<check_memory>();

			CountDown count = Make.Sprite("CountDown").gameObject.AddComponent<CountDown>();
			// Countdown frames are in display order: 3, 2, 1, then start.
			count.num = new[] { "count3", "count2", "count1", "countstart" }.Select(Make.Art).ToArray();
			count.gm = gm.gameObject;
		}

		/// <summary>The drop: numbered skins, a collider, its number and its chain effect.</summary>
		static GameObject Drop () {
			GameObject root = Make.Sprite("drop").gameObject;
			root.AddComponent<CircleCollider2D>();
			DropDestroy drop = root.AddComponent<DropDestroy>();
			// Ten skins: indexes 0 to 8 are drop1 to drop9, and index 9 is drop_heal.
			drop.myskins = Enumerable.Range(1, 9).Select(i => Make.Art("drop" + i)).Concat(new[] { Make.Art("drop_heal") }).ToArray();
			drop.num = Make.Mesh("Mynum", root);
			drop.num.gameObject.AddComponent<Renderer>();
			drop.lifeupeffect = Effect("LifeupEffect", typeof(Effect03));
			// The chain-effect child starts inactive.
			Make.Sprite("drop_effect", root).gameObject.SetActive(false);
			return Make.Prefab("Prefabs/drop", root);
		}

		/// <summary>A prefab carrying one effect script, on a blank sprite.</summary>
		static GameObject Effect (string name, System.Type script) {
			GameObject root = Make.Sprite(name).gameObject;
			root.AddComponent(script);
			// Every effect built here is tagged Effect1 and registered under Effects/ plus its
			// name.
			root.tag = "Effect1";
			return Make.Prefab("Effects/" + name, root);
		}

		static GameObject Fire () {
			GameObject fire = Effect("DropEffect", typeof(Effect10));
			// The fire effect gets an AudioSource and the "fire" clip for Effect10 to play.
			fire.AddComponent<AudioSource>();
			fire.GetComponent<Effect10>().effect = Make.Sound("fire");
			return fire;
		}

		/// <summary>Enemies, stage animations, the warning and the explosion.</summary>
		static void Prefabs () {
			GameObject explosion = Effect("explosion3", typeof(Explosion));
			// explosion3 is registered under Effects/explosion3 and under Prefabs/explosion3.
			Make.Prefab("Prefabs/explosion3", explosion);
			GameObject warning = Make.Obj("WarningCanvas");
			warning.AddComponent<Canvas>();
			Make.Text("WarningText", warning, "WARNING!");
			warning.AddComponent<Explosion>();
			Make.Prefab("Prefabs/WarningCanvas", warning);
			// One death effect (Effect with particles and the "dead" sound) is shared by every
			// enemy.
			GameObject dead = Effect("Effect1", typeof(Effect));
			dead.AddComponent<ParticleSystem>();
			dead.AddComponent<AudioSource>();
			dead.GetComponent<Effect>().effect = Make.Sound("dead");
			GameObject damage = Effect("DamageEffect", typeof(Effect06b));
			damage.GetComponent<Effect06b>().effect = explosion;
			GameObject damage2 = Effect("DamageEffect2", typeof(Effect06));
			damage2.GetComponent<Effect06>().effect = explosion;
			string[] names = { "Enemy01", "Enemy02", "Enemy03", "Enemy04", "Enemy05", "Boss01", "Boss02", "Boss03" };
			for (int i = 0; i < names.Length; i++) {
				// Bosses get life 3, attack 0.2 and speed 12; others get 2, 0.1 and 15. Boss02
				// therefore has life 3, attack 0.2, speed 12 and attacktype 0. Only Enemy03 has
				// attacktype 1.
				bool boss = names[i].StartsWith("Boss");
				GameObject root = Make.Sprite(names[i]).gameObject;
				root.AddComponent<Animator>();
				Enemy_test151202 enemy = root.AddComponent<Enemy_test151202>();
				enemy.enemyHp = Make.Mesh("E_Hp", root, "", 0, -0.8f);
				enemy.EnemyLife = boss ? 3 : 2;
				enemy.EnemyAt = boss ? 0.2f : 0.1f;
				enemy.EnemySpeed = boss ? 12 : 15;
				enemy.EnemyStart = 3.5f;
				enemy.EnemyEnd = 0.5f;
				enemy.attacktype = names[i] == "Enemy03" ? 1 : 0;
				enemy.deadeffect = dead;
				enemy.damageeffect = damage;
				enemy.damageeffect2 = damage2;
				enemy.attackeffect = explosion;
				Make.Prefab("Prefabs/Enemy/" + names[i], root);
			}
			GameObject snow = Effect("snow", typeof(Effect07_snow1));
			for (int i = 0; i < Stages.Length; i++) {
				GameObject root = Make.Sprite(Stages[i], null, 0, 0).gameObject;
				// Sorting order -20 keeps the stage animation behind the board.
				root.GetComponent<SpriteRenderer>().sortingOrder = -20;
				BgAinmeManager bg = root.AddComponent<BgAinmeManager>();
				// stage0101 (index 0) is type 0 with end -3 and restart 3. stage0102 (index 1) is
				// type 1 with end -2 and restart 2.
				bg.type = i % 4;
				bg.start = 1;
				bg.end = bg.type == 1 ? -2 : -3;
				bg.restart = bg.type == 1 ? 2 : 3;
				bg.speed = 20;
				bg.bg = Make.Art(Stages[i] + "_bg");
				// Indexes 6 to 10, stage0301 to stage0305, add snow.
				if (i >= 6) root.AddComponent<Effect07_snow2>().effect = snow;
				Make.Prefab("Prefabs/StageAnime/" + Stages[i], root);
			}
		}
	}
}
