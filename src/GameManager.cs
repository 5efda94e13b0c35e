/*
 * Runs one stage of a drop-chaining battle: it reads the stage's settings from a CSV row, spawns
 * numbered drops and one enemy at a time, and turns a mouse drag across drops into an attack whose
 * power is the sum of the drops' numbers. Each drag flows from OnDragStart through OnDragging and
 * PushToList to OnDragEnd, and then through a chain of iTween oncomplete callbacks (AttackEnd,
 * AttackEnd2, AttackEnd3) to AttackEnemy. An attack that exactly matches the enemy's HP removes
 * one of its lives, and an attack that overshoots hurts the player. The static timeflg gates the
 * timer and all input, and is switched off and on by enemy spawning, damage and the pause menu.
 * When every enemy is beaten, StageClear works out the trophy, the score and the saved high-score
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Base address for asset bundles; AssetBundleLoad appends the bundle name to it.
	/// </summary>
	public string ABurl;

	int EnemyNum = 2;

	//敵に与えるダメージにドロップを配列で判定（ダミー３こ）
	public GameObject[] dropPrefabs;//ドロップの種類控え
	/// <summary>
	/// These drop settings are only defaults, because Start overwrites each of them from the
	/// stage's CSV row.
	/// </summary>
	int drop_num_max=6;//職の数を乱数で取るときの最大値。
	int drop_skin_max=5;//ドロップのskin数の最大値、乱数０含まない
	float drop_size=0.5f;//ドロップの大きさ

	//敵の名前(0からのzero base)
	string[] enemys = { "Enemy01", "Enemy02","Enemy03"};

	//テキスト表示
	public TextMesh at;
	public TextMesh atdroptext;//ドロップ上に攻撃力表示
	int atdroptextview;//up10とかで攻撃力を１００まで上げられるから。
	public TextMesh kill;
	public TextMesh score;
	public Text highscore;
	public Text atflg;
	public Text tmflg;
	public TextMesh combo;//ドロップ移動中のコンボ数
	/// <summary>
	/// The slider shows remainingTime in seconds directly, so its range is expected to run up to
	/// dragtime.
	/// </summary>
	public Slider timebar;//___秒になるとHP減る
	public Slider hpbar;//画面下部のヒットポイントスライダー
	public TextMesh info;

	/// <summary>
	/// EnemyHp is the exact amount a single attack must reach, and EnemyLife is how many times the
	/// HP must be brought to zero before the enemy dies.
	/// </summary>
	int EnemyHp10;
	int EnemyHp1;
	int EnemyHp;
	int EnemyLife;

	int EnemyHpMin;
	int EnemyHpMax;

	/// <summary>
	/// The scale a non-boss enemy spawned with, recorded so that Continue can put it back.
	/// </summary>
	public Vector3 orgscale;

	/// <summary>
	/// Counts down from dragtime while the player is not attacking, and is refilled by AddTime
	/// after every attack or hit.
	/// </summary>
	float remainingTime;//残りタイム
	float dragtime=10.0f;//放置時間で減る

	/// <summary>
	/// The drops chained in the current drag, in the order they were touched; element 0 is the drop
	/// that follows the cursor.
	/// </summary>
	List<GameObject> removableDropList = new List<GameObject>();


	public GameObject attackeffect;
	public GameObject attackeffect2;	//パーフェクト攻撃エフェクト
	public GameObject posemenu;

	public GameObject cleareffect;
	public GameObject gameovereffect;

	/// <summary>
	/// Static copies of the current enemy's HP and life, so that other classes can read them
	/// through the static getters; Update refreshes glblEnemyHp every frame.
	/// </summary>
	public static int glblEnemyHp;
	public static int glblEnemyLife;

	/// <summary>
	/// Steps 0 to 3 so that each countdown sound near the end of the timer plays once; AddTime
	/// resets it to 0.
	/// </summary>
	int countflg;

	//battle
	int drop_num_min=0;//最低同色繋がったら１、マジックドロップ世界１は３からせんとね。
	int drop_type=0;
	int drop_nums=0;
	public int Score=0;
	public int TotalScore;

	public int MaxCombo=0;
	public int TotalCombo=0;
	public int TotalCombo2=0;
	public int MissTotalCombo=0;
	public int AvarageCombo=0;

	public int TotalAttackNum=0;
	public int TotalAttackNum2=0;
	public int MaxAttackNum=0;
	public float ClearTime=0;
	public int ClearTimeBonus=0;

	public bool highscoreflg=false;
	public int Trophy;//０：けが，１げん，２ぼちり，３かんぺき
	public int HighScore;


	//singleton
	public static int stageNum;
	public static string stageName;
	/// <summary>
	/// Indexed by stage number; getStageClearFlg reads it.
	/// </summary>
	public static bool[] stageClearflgs;

	GameObject firstDrop;
	GameObject lastDrop;
	int attackpoint;
	/// <summary>
	/// Player health as a fraction, where 1 is full and 0 or less means game over.
	/// </summary>
	public static float userhp=1;
	public static int AllStageNum=11;
	public static float EnemyAt = 0.2f;			//敵の攻撃力	登場時に指定
	public static float EnemySpeed = 0.003f;		//敵のスピード	登場時に指定
	bool attackflg=false;	//攻撃中判定
	bool comboflg=false;
	bool maxcomboflg=false;
	int combonum=1;

	int killnum=0;
	/// <summary>
	/// While false the timer stops and drag input is ignored; it is cleared during enemy spawns,
	/// drop rebuilds and pause.
	/// </summary>
	public static bool timeflg = true;//時限バグ防止
	public static bool bossflg = false;	//ボス判定
	int attacknum=0;
	/// <summary>
	/// Counts attacks made on the current enemy life, so a count of 0 in AttackEnd2 and AttackEnd3
	/// marks the first shot at it.
	/// </summary>
	int turnattacknum=0;	//ターン内攻撃回数

	bool stageclearflg=false;


	//gamestart
	void Start () {
		// Static fields keep their values between scene loads, so the per-stage ones are reset
		// here.
		userhp=1;
		bossflg = false;

		stageclearflg = false;
		if (stageNum == 0) {
			stageNum = 1;
		}
		string[] lines = StageManager.stagelines;
		// The row is chosen by stageNum; columns 8 to 18 hold the stage's name, HP range, drop
		// value range, skin count, drop type, size, drop count, enemy count and a '#'-separated
		// enemy list.
		string[] param = lines [stageNum].Split (',');//csvなんで
		//数値変換。
		stageName = param[8];
		EnemyHpMin = int.Parse (param [9]);
		EnemyHpMax = int.Parse (param [10]);
		drop_num_min = int.Parse (param [11]);
		drop_num_max = int.Parse (param [12]);
		drop_skin_max= int.Parse (param [13]);
		drop_type = int.Parse (param [14]);
		drop_size = float.Parse (param [15]);
		drop_nums = int.Parse (param [16]);
		// The column holds one less than the enemy count, so a value of 2 gives three enemies.
		EnemyNum=int.Parse(param[17])+1;
		enemys = param[18].Split('#');
		// From stage 21 on, the stage animation comes from an asset bundle; lower stages load it
		// from Resources.
		if (stageNum >= 21) {
			//アセットバンドル対象
			StartCoroutine ("AssetBundleLoad",stageName);
		} else {//リソースファイル参照
			Instantiate (Resources.Load ("Prefabs/StageAnime/" + stageName));
		}

		// Turned on here, but Update still does nothing while a "CountDown" object exists.
		timeflg = true;

		attackflg = false;
		stageclearflg = false;

		remainingTime = dragtime;

		countflg = 0;//カウントダウン1回

			// Stages 1 to 3 play BGM05, stages 4 to 6 play BGM06, and stages 7 to 11 play BGM07;
			// every other stage falls back to BGM05.
			if (stageNum == 1) {
				SoundManager.Instance.PlayBGM ("BGM05",0.3f);
			}else if (stageNum == 2) {
				SoundManager.Instance.PlayBGM ("BGM05",0.3f);
			}else if (stageNum == 3) {
				SoundManager.Instance.PlayBGM ("BGM05",0.3f);
			}else if (stageNum == 4) {
				SoundManager.Instance.PlayBGM ("BGM06",0.3f);
			}else if (stageNum == 5) {
				SoundManager.Instance.PlayBGM ("BGM06",0.3f);
			}else if (stageNum == 6) {
				SoundManager.Instance.PlayBGM ("BGM06",0.3f);
			}else if (stageNum == 7) {
				SoundManager.Instance.PlayBGM ("BGM07",0.3f);
			}else if (stageNum == 8) {
				SoundManager.Instance.PlayBGM ("BGM07",0.3f);
			}else if (stageNum == 9) {
				SoundManager.Instance.PlayBGM ("BGM07",0.3f);
			}else if (stageNum == 10) {
				SoundManager.Instance.PlayBGM ("BGM07",0.3f);
			}else if (stageNum == 11) {
				SoundManager.Instance.PlayBGM ("BGM07",0.3f);
			}else {
				SoundManager.Instance.PlayBGM ("BGM05",0.3f);
			}


		//drop生成
		for (int i = 10; i <= drop_nums; i++) {
			float dx = Random.Range (-1.0f, 1.0f);
			float dy = Random.Range (-1.0f, -2.0f);
			// Drops are named "drop10" up to "drop" + drop_nums, so their numbers always have two
			// digits, which MakeDrops relies on when it parses the name.
			string dn = "drop" + i;
			MakeDrops (dn, dx, dy);
		}



		// The high-score label is set only when a score has already been saved for this stage.
		if (PlayerPrefs.HasKey ("highscore" + stageNum)) {
			HighScore = DataManager.GetInt ("highscore" + stageNum);
			highscore.text = "HighScore:" + HighScore;
		}

		kill.text = "Floor:" +  (killnum+1)+"/"+EnemyNum;

	}

	/// <summary>
	/// Each frame, once the countdown object is gone, this method moves the mask, runs the timer,
	/// drives the combo text, handles drag input and spawns the next enemy when none is present.
	/// </summary>
	void Update () {

		//カウントダウン中作動なし
		GameObject countd = GameObject.Find ("CountDown");
		// Unity objects convert to false when missing, so this checks that the countdown object
		// has been removed.
		if (countd == false) {
			// StageClear is deferred until no "ClearEffect" exists; StageClear itself creates that
			// object, which stops it from running again.
			if (stageclearflg == true) {
				GameObject clea = GameObject.Find ("ClearEffect");
				if (clea == false) {
					StageClear ();
				}
			}
			//mask　ドロップだけのところ
			if (attackflg == true || timeflg == false) {
				// The mask is moved onto the drop area during an attack or while time is stopped,
				// and moved off to y 8 otherwise.
				iTween.MoveTo (GameObject.Find ("maskdrop"), iTween.Hash ("y", -2.43f, "time", 0f));
			} else {
				iTween.MoveTo (GameObject.Find ("maskdrop"), iTween.Hash ("y", 8.0f, "time", 0f));
			}		
			//ゲーム中
			float t = Time.deltaTime;//このフレームの固定時間
			// The clear time grows only while play is active and the stage is not cleared, and it
			// feeds ClearTimeBonus.
			if (!stageclearflg && timeflg) {
				ClearTime += t;
			}
			if (remainingTime > 0 && glblEnemyHp > 0 && attackflg == false && timeflg == true) {
				remainingTime -= t;
			} else if (remainingTime < 0 && glblEnemyHp > 0 && timeflg == true) {
				// When time runs out, the player takes 0.1 damage; AddDamage refills the timer and
				// turns timeflg back on.
				timeflg = false;
				AddDamage (0.1f);
			}

			glblEnemyHp = EnemyHp;

			//時限進行バー
			if (timeflg == true) {
				timebar.value = remainingTime;
				GameObject afTime = GameObject.Find ("AfTime");
				Animator afanime = afTime.GetComponent<Animator> ();
				if (afTime != null) {
					// The sound plays once as the timer drops under 2, once under 1 and once under
					// 0.1, because countflg has to be at the previous step.
					if (remainingTime < 0.1f) {
						//とどめ
						if (countflg == 2) {
							countflg = 3;
							SoundManager.Instance.PlaySE ("SE16");
						}
						afanime.Play ("AfterTime01k");
					} else if (remainingTime < 1) {
						if (countflg == 1) {
							countflg = 2;
							SoundManager.Instance.PlaySE ("SE16");
						}
						afanime.Play ("AfterTime01j");
					} else if (remainingTime < 2) {
						if (countflg == 0) {
							countflg = 1;
							SoundManager.Instance.PlaySE ("SE16");
						}
						afanime.Play ("AfterTime01i");
					} else if (remainingTime < 3) {
						afanime.Play ("AfterTime01h");
					} else if (remainingTime < 4) {
						afanime.Play ("AfterTime01g");
					} else if (remainingTime < 5) {
						afanime.Play ("AfterTime01f");
					} else if (remainingTime < 6) {
						afanime.Play ("AfterTime01e");
					} else if (remainingTime < 7) {
						afanime.Play ("AfterTime01d");
					} else if (remainingTime < 8) {
						afanime.Play ("AfterTime01c");
					} else if (remainingTime < 9) {
						afanime.Play ("AfterTime01b");
					} else {
						afanime.Play ("AfterTime01a");
					}
				} else {
				}
			}

			//HPバー進行
			hpbar.value = userhp;




			//Combo
			if (combonum > 1 && comboflg == true) {
				// maxcomboflg is set only when an enemy life is removed, so MaxCombo records only
				// combos that landed exact hits.
				if (MaxCombo <= combonum && maxcomboflg == true) {
					MaxCombo = combonum;
					maxcomboflg = false;
				}
				combo.text = combonum + "Combo!";
				// The punch size grows 0.01 per combo: 5 combos give 0.02 + 0.05 = 0.07, and
				// anything above 10 is fixed at 0.15.
				float comboscale = 0.02f;
				if (combonum > 10) {
					comboscale = 0.15f;
				} else {
					comboscale += 0.01f * combonum;
				}

				iTween.PunchScale (GameObject.Find ("Combo"), iTween.Hash("x",comboscale,"y",comboscale,"time",1.0f,"oncomplete","ComboEnd","oncompletetarget",this.gameObject));
			} else {
				combo.text = "";
			}



			if (timeflg == true) {
				//ドロップ操作
				GameObject dropeff = GameObject.Find ("DropEffect");

				if (attackflg == false && !dropeff) {
					// A drag can start only when no drop is held, and input is ignored while an
					// attack runs or a "DropEffect" object exists.
					if (Input.GetMouseButtonDown (0) && firstDrop == null) {
						OnDragStart ();
					} else if (Input.GetMouseButtonUp (0)) {
						OnDragEnd ();
					} else if (firstDrop != null) {
						OnDragging ();
					}
				}
			}
			// attackpoint is 0 or above in every path shown, so the label normally shows the
			// running total.
			if (attackpoint >= 0) {
				at.text = ""+attackpoint+"";
			} else {
				at.text = "";
			}



			//敵作成
			GameObject ene = GameObject.Find ("enemy");
			GameObject tmp = GameObject.Find ("enemytmp");
			// The "enemytmp" placeholder created by MakeEnemy stops this from starting a second
			// spawn while the first is still waiting.
			if (ene == false && tmp == false) {
				GameObject.Find ("EnemyLifeText").GetComponent<TextMesh> ().text = "";
				GameObject.Find ("EnemyLifeCanvas").GetComponent<Canvas> ().enabled = false;
				if (stageclearflg == false) {
					timeflg = false;
					// killnum indexes the enemy list, so the next enemy in the stage's list is
					// spawned; time stops until EnemyParamSet turns it on again.
					StartCoroutine (MakeEnemy (enemys [killnum], 0f, 4f));
					combonum = 1;
					comboflg = false;
					maxcomboflg = false;
					AddTime (dragtime);
				}
			}else {
				GameObject.Find ("EnemyLifeText").GetComponent<TextMesh> ().text = "Enemy'sLife";
				GameObject.Find ("EnemyLifeCanvas").GetComponent<Canvas> ().enabled = true;
			}

		}
	}

	/// <summary>
	/// Builds one drop from dropPrefabs[0], picks its value and sprite at random, and stacks it by
	/// its number so that later drops draw on top.
	/// </summary>
	public void MakeDrops(string dropno,float dx,float dy){
		// Characters 4 and 5 of the name are the drop number, so "drop12" gives 12.
		int dropid = int.Parse (dropno.Substring (4, 2));
		int z = Random.Range (0, dropPrefabs.Length);
		if (killnum == 0) {
			if (dropno == "drop10" || dropno == "drop11") {
				Debug.Log ("set dropno = 1:" + dropno);
				z = 1;
			}
		}
		// The drop is always built from dropPrefabs[0].
		GameObject dropobj = Instantiate (dropPrefabs [0]);
		int index = Random.Range (0, drop_skin_max);
		int drop_num=0;
		// Integer Random.Range leaves out the maximum, so a roll of 0 happens once in drop_nums
		// rolls and gives a value-0 drop with a random skin; a roll of 1 while the player is hurt
		// gives a skill drop with skin 9.
		int unom=Random.Range(0,drop_nums);
		if (unom == 0) {
			drop_num = 0;
			dropobj.GetComponent <SpriteRenderer> ().sprite = dropobj.GetComponent<DropDestroy> ().myskins [index];
		} else if (unom == 1 && userhp<1) {
			dropobj.GetComponent<DropDestroy> ().dropskill = 1;
			drop_num = Random.Range (drop_num_min, drop_num_max);
			dropobj.GetComponent <SpriteRenderer> ().sprite = dropobj.GetComponent<DropDestroy> ().myskins [9];
		} else {
			// A normal drop's value runs from drop_num_min+1 to drop_num_max-1 and picks its
			// sprite by value: with 0 and 6, values 1 to 5 use skins 0 to 4.
			drop_num = Random.Range (drop_num_min+1, drop_num_max);
			dropobj.GetComponent <SpriteRenderer> ().sprite = dropobj.GetComponent<DropDestroy> ().myskins [(drop_num-0)-1];//0からの乱数
		}

		dropobj.GetComponent <DropDestroy> ().myNum = drop_num;
		// drop12 gets sorting order 120 and its number child gets 121, so the number draws just
		// above its own drop and below drop13.
		dropobj.GetComponent<SpriteRenderer> ().sortingOrder = dropid * 10;
		GameObject cnum = dropobj.transform.FindChild ("Mynum").gameObject;
		cnum.GetComponent <Renderer> ().sortingOrder = dropid * 10 + 1;

		//num2が1増えると１０前が良い
		dropobj.SendMessage ("GetNum", drop_num);
		dropobj.SendMessage ("DropReSize", drop_size);
		dropobj.name=dropno;
		Vector3 pos = dropobj.transform.position;
		pos.x = dx;
		pos.y = dy;
		dropobj.transform.position = pos;
	}

	/// <summary>
	/// Deletes every drop by name and rebuilds the full set at new random positions, with timeflg
	/// off while it works.
	/// </summary>
	public void DropDestroyer(){
		timeflg = false;
		//試験的全消し
		for (int i = 10; i <= drop_nums; i++) {
			string dn = "drop" + i;
			Destroy(GameObject.Find (dn));

		}
		//ここまで

		for (int i = 10; i <= drop_nums; i++) {
			float dx = Random.Range (-1.5f, 1.5f);
			float dy = Random.Range (-1.0f, -3f);
			string dn = "drop" + i;
			MakeDrops (dn, dx, dy);
		}
		timeflg = true;
	}

	/// <summary>
	/// Shows the boss warning for the last enemy, holds the spawn slot with an empty "enemytmp"
	/// object, waits, and then spawns the enemy.
	/// </summary>
	IEnumerator MakeEnemy(string enemyname, float dx, float dy)
	{
		//ラストボスの場合はワーニングでます。
		if (EnemyNum - 1 == killnum) {
			// killnum equals EnemyNum-1 only for the last enemy in the list, which is treated as
			// the boss.
			iTween.ScaleTo (GameObject.Find ("mychar"),iTween.Hash("x",0.8f,"y",0.8f,"time",2.0f));

			Instantiate (Resources.Load("Prefabs/WarningCanvas"));
			SoundManager.Instance.StopBGMFade ();
			bossflg = true;
		}
		GameObject enemy = new GameObject ();
		enemy.name = "enemytmp";
		// The first enemy appears after 1 second and later ones after 2.
		float enemywaittime = 2.0f;
		if (killnum == 0) {
			enemywaittime = 1.0f;
		}
		yield return new WaitForSeconds (enemywaittime);
		SoundManager.Instance.PlaySE ("SE10");
		// For bundle stages, AssetBundleLoad instantiates the enemy, removes the placeholder and
		// calls EnemyParamSet with x 0 and y 4.
		if (stageNum >= 21) {
			StartCoroutine ("AssetBundleLoad",enemyname);
		} else {
			enemy = (GameObject)Instantiate (Resources.Load ("Prefabs/Enemy/" + enemyname));
			enemy.name = "enemy";
			Destroy (GameObject.Find ("enemytmp"));
			EnemyParamSet (enemy, dx, dy);
		}
	}
	/// <summary>
	/// Sets up a freshly spawned enemy: its size, a random HP, and life, attack, speed and start
	/// height read from its component.
	/// </summary>
	void EnemyParamSet(GameObject enemy,float dx,float dy){
		// Every enemy except the last is shown at two thirds of its prefab scale.
		if (EnemyNum - 1 != killnum) {
			//エネミー生成時に、小さめで出して、死ぬときに戻す
			Vector3 ob = enemy.transform.localScale;
			enemy.transform.localScale = new Vector3 (ob.x / 1.5f, ob.y / 1.5f, 1);
			orgscale = enemy.transform.localScale;
		}

		//Hpのランダム化
		EnemyHp10 = Random.Range (1, 2);
		EnemyHp1 = Random.Range (1, 9);
		EnemyHp = EnemyHp10 * 10 + EnemyHp1;
		// Integer Random.Range leaves out the maximum, so a stage range of 10 to 20 gives HP from
		// 10 to 19; only this line sets the final value.
		EnemyHp = Random.Range (EnemyHpMin, EnemyHpMax);

		//Lifeの設定
		enemy.SendMessage ("ChangeHp0", EnemyHp);
		EnemyLife = enemy.GetComponent<Enemy_test151202> ().EnemyLife;
		// Adds one attack for each life, so MaxAttackNum is the fewest attacks the whole stage can
		// take; StageClear compares it with TotalAttackNum.
		MaxAttackNum += EnemyLife;

		glblEnemyHp = EnemyHp;
		glblEnemyLife = EnemyLife;
		EnemyAt = enemy.GetComponent<Enemy_test151202> ().EnemyAt;
		EnemySpeed = enemy.GetComponent<Enemy_test151202>().EnemySpeed;
		Vector3 pos = enemy.transform.position;
		pos.x = dx;
		pos.y = enemy.GetComponent<Enemy_test151202> ().EnemyStart;
		enemy.transform.position = pos;

		timeflg = true;
	}

	void EnemyFadeOn(){
		iTween.FadeTo (GameObject.Find("enemy"),iTween.Hash("a",1f,"time",1f));
	}

	public static void addStageNum(int n){
		stageNum = n;
	}

	//ステージクリア可否
	public static bool getStageClearFlg(int s){
		if (stageClearflgs [s]) {
			return stageClearflgs [s];
		}
		return false;
	}

	//ドラッグ放置タイム
	public void AddTime(float aftertime){
		// Refills the timer and re-arms the countdown sounds.
		remainingTime = aftertime;
		countflg = 0;
	}

	//住人に攻撃
	public void AddDamage(float damage){
		// A hit from the timer running out, which happens when remainingTime is below 0, plays a
		// different sound from an overshooting attack.
		if (remainingTime < 0) {
			SoundManager.Instance.PlaySE ("SE12");
		} else {
			SoundManager.Instance.PlaySE ("SE13b");
		}
		AddTime (dragtime);
		timeflg = false;
		//2/18移動中の攻撃破棄
		firstDrop = null;
		lastDrop = null;

		// Any drops still held get their color and collider back before the list is replaced, so
		// that no drop stays faded or unclickable.
		if (removableDropList.Count > 0) {
			//自動でキャストしてくれてるっぽい。
			if (removableDropList [0] != null) {
				removableDropList [0].GetComponent<CircleCollider2D> ().enabled = true;
			}
			for (int i = 0; i < removableDropList.Count; i++) {
				if (removableDropList [i] != null) {
					ChangeColor (removableDropList [i], 1.0f);
				}
			}
		}
		removableDropList = new List<GameObject>();
		//所持ドロップを放す
		attackflg = false; 
		attacknum = 0;
		attackpoint = 0;

		GameObject me = GameObject.Find ("mychar");

		// userhp is reduced with no lower limit; the bands are above 0.6, above 0.3, 0 or less,
		// and the rest.
		userhp -= damage;
		me.SendMessage ("DamageEffect");
		if (userhp > 0.6) {
			me.SendMessage ("ChangeAnime02");
		} else if (userhp > 0.3) {
			me.SendMessage ("ChangeAnime04");
			GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 0.75f, 0.75f, 1);
		} else if (userhp <= 0) {//dead
			me.SendMessage ("ChangeAnime07");
		} else {
			GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 0.5f, 0.5f, 1);
			me.SendMessage ("ChangeAnime06");
		}

		// The gauge is flashed red on every hit, and AddDamageEnd sets the color for the HP band
		// once the drop-area shake finishes.
		GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 0, 0, 1);
		iTween.ShakePosition (GameObject.Find ("Hpbar"), iTween.Hash ("x", 0.05f, "y", 0.05f, "time", 0.5f));
		iTween.ShakePosition (GameObject.Find ("MaskDropArea"), iTween.Hash ("x", 0.5f, "y", 0.5f, "time", 0.5f,"oncomplete","AddDamageEnd","oncompletetarget",this.gameObject));
		timeflg = true;

		if (userhp <= 0) {
			GameOver ();
		}
	}

	void AddDamageEnd(){
		if (userhp > 0.6) {
			GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
		} else if (userhp > 0.3) {
			GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 0.75f, 0.75f, 1);
		} else {
			GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 0.5f, 0.5f, 1);
		}
	}

	/// <summary>
	/// Heals by n, capped at 1, and tells "LifeupButton" whether the heal was used; at full health
	/// nothing is added.
	/// </summary>
	public static void Lifeup(float n){
		if (userhp < 1) {
			userhp += n;
			if (userhp > 1.0) {
				userhp = 1;
			}
			GameObject.Find ("LifeupButton").SendMessage ("LifeupOk");
		} else {	//回復せずdestroyしないの巻
			GameObject.Find ("LifeupButton").SendMessage ("LifeupNg");
		}
	}

	/// <summary>
	/// Heals in the same way without messaging the button, so 0.8 plus 0.5 is capped at 1.
	/// </summary>
	public static void Lifeupdate(float n){
		if (userhp < 1) {
			userhp += n;
			if (userhp > 1.0) {
				userhp = 1;
			}			
		}
	}

	/// <summary>
	/// Restores full health, removes the game-over effect, resets the enemy to its recorded spawn
	/// scale, knocks it back and restarts the timer.
	/// </summary>
	public void Continue(){
		userhp = 1;
		Destroy (GameObject.Find ("GameOverEffect"));

		GameObject ene = GameObject.Find ("enemy");
		ene.transform.localScale = orgscale;
		ene.SendMessage ("KnockBack");

		GameObject me = GameObject.Find ("mychar");
		me.SendMessage("ChangeAnime01");
		GameObject.Find ("Aui03").GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
		attackflg = false;
		remainingTime = dragtime;
		timeflg = true;
	}

	//今のattacknum数を変更
	public void AddAttackNum(){
		attacknum++;
	}

	/// <summary>
	/// Applies an attack of value at to the current enemy, updates the attack and combo counters,
	/// and handles losing a life, a kill, or stage clear.
	/// </summary>
	public void AttackEnemy(int at){	
		GameObject enemy = GameObject.Find ("enemy");
		bool oti=true;

		// The attack counts only if time has not run out.
		if (remainingTime > 0) {
			if (EnemyHp < at) {
				// Overshooting hurts the player by the excess divided by 100, so an attack of 25
				// on HP 20 takes 0.05 of userhp.
				float damage = ((float)at - EnemyHp) / 100;
				oti=true;
				EnemyHp += at;
				comboflg = false;
				AddDamage (damage);
				MissTotalCombo += combonum;
			} else {
				oti=false;
				// Undershooting lowers the HP by the attack value and keeps the combo going.
				EnemyHp -= at;
				comboflg = true;
				if (combonum > 1) {
					TotalCombo2 += combonum;
				}
			}
			TotalAttackNum++;
			TotalAttackNum2++;
			TotalCombo += combonum;

			turnattacknum++;
		}

		// Equality is the only case shown that reaches this branch, because an undershoot leaves
		// the HP above zero.
		if (EnemyHp <= 0) {
			EnemyLife--;

			Hashtable args = new Hashtable ();
			args.Add ("x", 0.05f);
			args.Add ("y", 0.05f);
			args.Add ("time", 0.5f);
			iTween.ShakePosition (GameObject.Find ("EnemyLifebar"), args);

			enemy.SendMessage ("EnemyLifeUpdate", EnemyLife);
			maxcomboflg = true;

			// The enemy dies here, and the score rises by 100 plus the remaining health times 100,
			// so userhp 0.75 adds 175.
			if (EnemyLife <= 0) {
				timeflg = false;
				Score += 100+(int)(userhp*100);
				score.text = "Score:" + Score;
				TotalAttackNum2 = 0;
				enemy.SendMessage ("EnemyDeath");
				killnum++;
				turnattacknum = 0;
				// Once killnum reaches EnemyNum, stageclearflg makes Update call StageClear after
				// the clear effect is gone.
				if (killnum >= EnemyNum) {
					//clear
					stageclearflg = true;

					AvarageCombo = TotalCombo / TotalAttackNum;
				} else {
					kill.text = "Floor:" +  (killnum+1)+"/"+EnemyNum;
				}
			} else {
				EnemyHp10 = Random.Range (1, 2);
				EnemyHp1 = Random.Range (1, 9);
				EnemyHp = EnemyHp10 * 10 + EnemyHp1;
				// The enemy still has lives, so a new HP is rolled from the stage range.
				EnemyHp = Random.Range (EnemyHpMin, EnemyHpMax);

				//Damage塗りつぶしで
				if (turnattacknum == 1) {//いっぱなし攻撃
					enemy.SendMessage ("ChangeHp3b", EnemyHp);					
				} else {
					enemy.SendMessage ("ChangeHp3", EnemyHp);
				}
				turnattacknum = 0;
				// When the last enemy drops to its final life, a voice line plays and the music
				// changes.
				if (killnum + 1 == EnemyNum && EnemyLife == 1) {
					SoundManager.Instance.PlaySE ("hime02");
					SoundManager.Instance.PlayBGMFadeIn ("BGM05b",0.5f);
				}
				enemy.SendMessage ("AddDamage");
			}


		} else {//敵HP余裕

			// oti is true when the attack overshot or the timer had already run out.
			if (oti) {
				enemy.SendMessage ("ChangeHp2", EnemyHp);
				comboflg = false;
			} else {
				enemy.SendMessage ("ChangeHp1", EnemyHp);
				comboflg = true;
			}

			iTween.ShakePosition (GameObject.Find ("enemy"), iTween.Hash ("x", 1f, "time", 0f));
		}

		//終了後調整
		AddTime(dragtime);
		// The attack state is cleared whatever the outcome, so the next drag starts from zero.
		attackpoint = 0;
		attacknum = 0;
		attackflg=false;
	}

	//HP等を渡す
	public static int getEnemyHp(){
		return glblEnemyHp;
	}
	public static int getEnemyLife(){
		return glblEnemyLife;
	}
	public static float getEnemyAt(){
		return EnemyAt;
	}
	public static float getEnemySpeed(){
		return EnemySpeed;
	}

	//時限甘さを渡す
	public static bool getTimeflg(){
		return timeflg;
	}

	//クリック処理下二つ
	void OnDragStart()
	{
		// A raycast with a zero direction tests only the point under the cursor, and only objects
		// whose names start with "drop" can begin a chain.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		if (hit.collider != null) {
			GameObject obj = hit.collider.gameObject;
			string n = obj.name;
			if (n.StartsWith ("drop")) {
				firstDrop = obj;
				lastDrop = obj;
				removableDropList = new List<GameObject>();
				PushToList (obj);
			}
		}
		// PushToList has already raised combonum once for the first drop; resetting it to 1
		// afterwards means a chain of 3 drops ends at combonum 3.
		combonum = 1;
		comboflg = false;
		maxcomboflg = false;
	}

	/// <summary>
	/// Moves the held drop to the cursor and adds each new drop the cursor passes over; touching
	/// any other collider ends the drag.
	/// </summary>
	void OnDragging(){
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		Vector3 direction = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		direction.z = 0.0f;
		// The held drop's collider is turned off, so the raycast finds the drop underneath it and
		// not the held one.
		if (removableDropList [0] != null) {
			removableDropList [0].GetComponent<CircleCollider2D> ().enabled = false;
		}//ここでnullじゃない奴だけ替えて上で触んない
		removableDropList [0].transform.position = direction;
		if (hit.collider != null) {
			GameObject obj = hit.collider.gameObject;
			string n = obj.name;
			if (n.StartsWith ("drop")) {
				// Comparing with the last drop only stops the same drop from being added again on
				// every frame it stays under the cursor.
				if (hit.collider.name != lastDrop.name) {
					//クズ出ないドロップならOK
					lastDrop = obj;
					PushToList (obj);
				}

			} else {
				OnDragEnd ();
			}
		}
	}

	void OnDragEnd()
	{
		//ドロップ選択が行われている状態
		if (firstDrop != null) {
			int length=removableDropList.Count;
			for (int i = 0; i < length; i++) {
				// Each chained drop still present gets the DropErase message, and attackflg stops
				// the timer and blocks new drags.
				if (removableDropList [i]) {
					GameObject g = GameObject.Find (removableDropList [i].name);
					attackflg=true;
					g.SendMessage ("DropErase");
				}
			}

			//巨大化して動く効果
			if (attackpoint > EnemyHp) {
				SoundManager.Instance.PlaySE ("SE22");
			} else if (removableDropList.Count > 9) {
				SoundManager.Instance.PlaySE ("SE23");
			} else if (removableDropList.Count > 6) {
				SoundManager.Instance.PlaySE ("SE06");
			} else {
				SoundManager.Instance.PlaySE ("SE06b");
			}
			// The attack drop is snapped into place; its oncomplete starts the AttackEnd,
			// AttackEnd2, AttackEnd3 chain that ends in AttackEnemy.
			iTween.ScaleTo (GameObject.Find ("AttackDrop"), iTween.Hash ("x", 1.0f, "y", 0.5f, "time", 0f));
			iTween.MoveTo (GameObject.Find ("AttackDrop"), iTween.Hash ("x",0f, "y", -2.45f,"time", 0f,"oncomplete","AttackEnd","oncompletetarget", this.gameObject));
		}
	}

	void AttackEnd(){//下にきてリザルト表示
		// The label counts up from 0 to the attack value over half a second through SetAt.
		iTween.ValueTo(this.gameObject,iTween.Hash("from",0,"to",attackpoint,"time",0.5f,"onupdate","SetAt"));
		// The attack drop grows 5% per chained drop, so 8 drops give a scale of 1.4.
		float siz = 1.0f+removableDropList.Count * 0.05f;
		iTween.ScaleTo (GameObject.Find ("AttackDrop"), iTween.Hash("x",siz, "y",siz, "time", 0.5f,"oncomplete","AttackEnd2","oncompletetarget", this.gameObject));
	}

	void SetAt(float n){
		atdroptext.text = string.Empty + (int)n;
	}

	void AttackEnd2(){//敵に向かって飛ぶ。
		GameObject ene = GameObject.Find ("enemy");
		float endpointx = ene.transform.position.x;
		float endpointy = ene.transform.position.y;

		// A first attack on this life that matches the HP exactly gets the perfect sound, and
		// other results pick a sound by chain length.
		if (turnattacknum == 0 && attackpoint==EnemyHp) {
			SoundManager.Instance.PlaySE ("SE21");
		} else if (attackpoint > EnemyHp) {//これには存在せんが。
		} else if (removableDropList.Count > 9) {
		} else {
			if (removableDropList.Count > 6) {
				SoundManager.Instance.PlaySE ("SE07");
			} else {
				SoundManager.Instance.PlaySE ("SE07b");
			}
		}

		iTween.MoveTo(GameObject.Find("AttackDrop"),iTween.Hash("x", endpointx ,"y", endpointy, "easetype",iTween.EaseType.easeInBack,"time", 0.5f,"oncomplete","AttackEnd3","oncompletetarget", this.gameObject));
	}

	void AttackEnd3(){//敵を攻撃して,drop,maskを戻す。敵攻撃演出はEnemyHp扱いで
		GameObject effect;
		// Same perfect test as in AttackEnd2; the perfect effect prefab is used in place of the
		// normal one.
		if (turnattacknum == 0 && attackpoint==EnemyHp) {
			// glblEnemyLife keeps the life count from spawn, and TotalAttackNum2 counts attacks
			// since the last kill before this one is added, so "Excellent!" needs every earlier
			// attack on this enemy to have taken a life.
			if (glblEnemyLife - 1 == TotalAttackNum2) {
				GameObject.Find("ExcellentText").GetComponent<Text>().text="Excellent!";
				iTween.PunchScale (GameObject.Find ("ExcellentText"), iTween.Hash("x",0.1f,"y",0.1f,"time",1.0f,"oncomplete","ExcellentEnd","oncompletetarget",this.gameObject));
			}
			SoundManager.Instance.PlaySE ("SE18");
			effect = Instantiate (attackeffect2);
		} else {
			effect = Instantiate (attackeffect);
		}
		effect.transform.position = GameObject.Find ("AttackDrop").transform.position;

		//戻す
		iTween.MoveTo(GameObject.Find("AttackDrop"),iTween.Hash("x", 0 ,"y",20,"time",0f));

		//攻撃終了後処理
		EndPoseMenu();
		// EndPoseMenu turns timeflg back on before the damage is applied.
		AttackEnemy(attackpoint);
		firstDrop = null;
		lastDrop = null;
		atdroptextview = 0;
	}

	void ExcellentEnd(){
		GameObject.Find("ExcellentText").GetComponent<Text>().text="";
		iTween.ScaleTo(GameObject.Find("ExcellentText"),iTween.Hash("x",0.01f,"y",0.01f,"time",0f));// というかここで消してる
	}


	//オブジェクトをクリック対象と選択対象に加えるor外す関数
	void PushToList(GameObject obj){
		// Returning to a drop already in the chain ends the drag instead of adding it twice.
		if (!removableDropList.Contains (obj)) {
			removableDropList.Add (obj);
			SoundManager.Instance.PlaySE ("SE05");
			//PUSHされた色を透過に変えるメソッド
			ChangeColor(obj,0.50f);
			combonum++;
			attackpoint += obj.GetComponent <DropDestroy>().myNum;
		} else {
			// This also happens during OnDragStart if the drop list was not cleared, but
			// OnDragStart always replaces the list first.
			OnDragEnd ();
		}
	}

	//透過を変えるメソッド
	void ChangeColor(GameObject obj,float transparency){
		SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
		GameObject ef = obj.transform.FindChild ("drop_effect").gameObject;
		// Half transparency marks a drop as chained and shows its effect child, and full opacity
		// hides the effect again.
		if (transparency == 0.50) {
			ef.SetActive (true);
		} else if(transparency == 1.00) {
			ef.SetActive (false);
		}
		renderer.color = new Color(renderer.color.r, renderer.color.g, renderer.color.b, transparency);
	}

	/// <summary>
	/// Used by the pause button, this stops the timer and input by clearing the shared static flag.
	/// </summary>
	public static void StartPoseMenu(){//ボタンで止めた場合。
		timeflg=false;
	}
	public static void EndPoseMenu(){//ボタンで戻した場合。
		timeflg=true;
	}

	public static void BossFlgFalse(){
		bossflg = false;
	}

	//スコア増やし
	void AddScore(float num){
		// The cast applies to num before the multiply, so 2.7 adds 20 points.
		Score += (int)num*10;
		score.text = "Score:" + Score;
	}

	void ComboEnd(){
		comboflg = false;
	}

	/// <summary>
	/// Runs only after the last enemy object is gone, then scores the stage, saves the trophy and
	/// high scores, and shows the clear effect.
	/// </summary>
	void StageClear(){
		GameObject enemy2 = GameObject.Find ("enemy");
		if (!enemy2) {
			//Trophy
			Trophy = DataManager.GetInt ("trophy"+stageNum);
			// With MaxAttackNum 10, 10 attacks give trophy 3, 14 give 2, 21 give 0, and 17 give 1.
			if (TotalAttackNum == MaxAttackNum) {
				Trophy = 3;
				DataManager.SetInt ("trophy"+stageNum, 3);
			} else if (TotalAttackNum < MaxAttackNum * 1.5f) {
				if (Trophy<2) {
					DataManager.SetInt ("trophy"+stageNum, 2);
				}
				Trophy = 2;
				//2
			} else if (TotalAttackNum > MaxAttackNum * 2) {
				if (Trophy==0) {
					DataManager.SetInt ("trophy"+stageNum, 0);
				}
				Trophy = 0;
				//0
			} else {
				if (Trophy==0) {
					DataManager.SetInt ("trophy"+stageNum, 1);
				}
				Trophy = 1;
				//1
			}

			// The bonus is the minimum attack count times 10000 divided by the seconds played, so
			// 10 attacks in 50 seconds give 2000.
			ClearTimeBonus = (int)(MaxAttackNum * 10000 / (ClearTime));
			// The last term is integer division, so 10 minimum attacks over 12 real attacks add
			// 30000/12 = 2500.
			TotalScore = Score+ MaxCombo*300 + ClearTimeBonus+3000*MaxAttackNum/TotalAttackNum;
			string temphighscores = DataManager.GetString ("highscores"+stageNum);
			// The saved list ends with a comma, so "500,300," splits into three entries, the last
			// of them empty.
			string[] highscoreArray = temphighscores.Split (','); //値が,で区切られてるからそれを使う
			int hlength = highscoreArray.Length;
			string newhighscores = string.Empty;

			// The new score is added, sorted numerically with unparsable or empty entries counted
			// as 0, and reversed to descending order.
			List<string> array = new List<string>(highscoreArray);
			////配列に値を追加する。
			array.Add((string.Empty + TotalScore));
			////配列をソートする。
			array.Sort((x, y) => {
				int a, b;
				int.TryParse (x, out a);
				int.TryParse (y, out b);
				return a.CompareTo (b);
			});
			array.Reverse();
			//ループ回数調整
			if (hlength > 10) {
				hlength = 10;
			}
			// The loop keeps as many entries as the old split produced, at most 10, and skips
			// empty ones: adding 400 to "500,300," saves "500,400,300,".
			for (int i = 0; i < hlength; i++) {
				if (array [i] != string.Empty) {
					newhighscores = newhighscores + array [i]+",";
				}
			}
			//元々の値とTotalScoreを比較して順列で並べて更新する。
			DataManager.SetString ("highscores"+stageNum, newhighscores);
			//一位だったら祝
			if (array[0]== (string.Empty + TotalScore)) {
				// The new score is the top of the list, so the clear screen can celebrate it.
				highscoreflg = true;
			}
			// The single best score is kept separately under "highscore" + stageNum, which Start
			// reads for the label.
			if (HighScore < TotalScore) {
				DataManager.SetInt ("highscore"+stageNum, TotalScore);
				HighScore = TotalScore;
			}
				int p=DataManager.GetInt("playflg");
	
				// Marks that at least one stage has been cleared.
				if (p == 0) {
					DataManager.SetInt ("playflg", 1);
				}
			SoundManager.Instance.StopBGM();
			// Naming it "ClearEffect" is what stops Update from calling StageClear again.
			GameObject c = Instantiate (cleareffect);
			c.name="ClearEffect";
			//ボタンも全部消えてほしいんだけど、adbodは隠れてしまうのでまあいいか
			Destroy(GameObject.Find ("PoseButtonCanvas"));
		}
	}

	/// <summary>
	/// Plays the defeat animation and stops time, and creates the game-over effect only when no
	/// "Effect1" or "GameOverEffect" object exists.
	/// </summary>
	void GameOver(){
		GameObject me = GameObject.Find ("mychar");
		me.SendMessage ("ChangeAnime07");
		timeflg = false;

		GameObject effe = GameObject.Find ("Effect1");

		if (!effe) {
			SoundManager.Instance.StopBGM();
			if (!GameObject.Find ("GameOverEffect")) {
				GameObject goe = Instantiate (gameovereffect);
				goe.name="GameOverEffect";
			}
		}
	}
	/// <summary>
	/// Downloads or reuses the cached bundle named ABname, loads the GameObject asset with the same
	/// name, and instantiates it.
	/// </summary>
	IEnumerator AssetBundleLoad(string ABname){
		Debug.Log ("ABstart");
		string ABurl2 = ABurl + ABname;

		// LoadFromCacheOrDownload needs the cache system to be ready, so the coroutine waits a
		// frame at a time.
		while (!Caching.ready) {
			yield return null;
		}
		// Version 1 is passed, so a copy already cached under that version is reused.
		WWW www = WWW.LoadFromCacheOrDownload (ABurl2,1);
		Debug.Log (ABurl2); 
		yield return www;
		AssetBundle bundle=www.assetBundle;
		AssetBundleRequest request = bundle.LoadAssetAsync (ABname, typeof(GameObject));
		yield return request;
		GameObject obj = request.asset as GameObject;
		// Assets whose names start with "Enemy" or "enemy" become the current enemy; anything
		// else, such as a stage animation, is only instantiated.
		if (obj.name.StartsWith ("Enemy") || obj.name.StartsWith ("enemy")) {
			Debug.Log ("enemy make success"+obj.name);
			GameObject enemy = Instantiate (obj);

			// Each material's shader is looked up again by name, so the enemy uses the runtime's
			// copy of that shader.
			Renderer[] renderers = enemy.GetComponentsInChildren<Renderer> (true);
			foreach (Renderer renderer in renderers) {
				Material mt = renderer.material;
				mt.shader = Shader.Find (mt.shader.name);
			}
			enemy.name = "enemy";
			Destroy (GameObject.Find ("enemytmp"));
			// This does the same setup as the Resources path in MakeEnemy, at x 0 and the
			// component's start height.
			EnemyParamSet (enemy, 0f, 4f);
		} else {
			Instantiate (obj);
		}

		// Passing false frees the bundle but keeps the objects already instantiated from it.
		bundle.Unload (false);
		www.Dispose ();
	}
}
