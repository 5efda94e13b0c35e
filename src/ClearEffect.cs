/*
 * Builds the stage-clear result screen. Start copies the round's figures out of the GameManager
 * component and then destroys that component. It also derives the bonuses and a brain-age caption,
 * starts a score POST that fills the ranking table, and begins the first count-up. Each row is an
 * iTween value tween whose onupdate callback writes a Text, while a MoveTo slides the row in; that
 * MoveTo's oncomplete names the next ScoreView method, so the rows appear as a chain ending in an
 * explosion loop. Update reveals the ranking button once the POST has succeeded and the chain has
 * finished.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
/// <summary>
/// クリアエフェクト
/// </summary>
public class ClearEffect : MonoBehaviour {

	//オブジェクトやテキストの取得
	public GameObject effect;

	/// <summary>
	/// Result rows written by the count-up callbacks; info holds the blinking brain-age caption and
	/// trophysinfo the turn-count thresholds.
	/// </summary>
	public Text highscore;
	public Text perfectbonus;
	public Text avaragecombo;
	public Text totalattack;
	public Text combobonus;
	public Text cleartime;
	public Text cleartimebonus;
	public Text totalscore;
	public Text ranking;
	public Text info;
	public Text trophysinfo;
	/// <summary>
	/// Parallel ranking columns: indices 0 to 9 take the server's top ten and index 10 holds the
	/// player's own row, so each array needs at least 11 entries.
	/// </summary>
	public Text[]ranks;
	public Text[]ranknames;
	public Text[]rankscores;

	//ユーザー名とユーザーID
	private string username;
	/// <summary>
	/// Both ids are read from PlayerPrefs in Start; user_id is posted with the score and username
	/// fills the player's ranking row.
	/// </summary>
	private string user_id;

	//ゲームマネージャから値を取得
	private int Score;
	/// <summary>
	/// Copies of the GameManager results, taken in Start before that component is destroyed so the
	/// later callbacks still have them.
	/// </summary>
	private int MaxCombo;
	private int AvarageCombo;
	private int TotalCombo2;
	private int ComboBonus;
	private int TotalAttackNum;
	private int MaxAttackNum;
	private int TotalScore;
	private int stagenum;
	private int trophy;
	private int PerfectBonus;
	private int ClearTimeBonus; 
	private int HighScore;
	private float ClearTime;
	private bool highscoreflg;

	//ランクを見れるかどうか
	private bool viewrankflg= false;//上から見ていって
	/// <summary>
	/// viewrankflg is set when the ranking POST succeeds and viewrankflg2 when the chain reaches
	/// ScoreView7 or AllFix runs; Update acts only when both are true, then clears both.
	/// </summary>
	private bool viewrankflg2= false;
	/// <summary>
	/// Becomes true on the first AllFix call; after that AllFix switches to the ranking panel, and
	/// ScoreViewEnd no longer starts its own explosion loop.
	/// </summary>
	private bool allfix = false;

	//ゲームマネージャから
	private int playflg;//遊んだ順番

	private GameManager gamemanegerscript;
	private float coundown;

	//トロフィー画像
	public Sprite trophy2;
	/// <summary>
	/// Trophy 2 swaps in trophy2 and Trophy 1 swaps in trophy3; any other value keeps the image's
	/// existing sprite.
	/// </summary>
	public Sprite trophy3;

	/// <summary>
	/// Shape of the ranking response for JsonUtility, which needs the Serializable attribute and
	/// matches public fields to JSON keys by name.
	/// </summary>
	[System.Serializable]
	public class MYJSON{
		public int sts;
		public string mes;
		public gamerank[] top10;
		public int myrank;
	}

	/// <summary>
	/// One ranking entry; all three values arrive as strings and go straight into the Text columns.
	/// </summary>
	[System.Serializable]
	public class gamerank{
		public string uname;
		public string hi;
		public string rank;
	}
	
	void Start () {
		playflg = DataManager.GetInt ("playflg");
		// With playflg already 2, NextStage slides in at once; with 1 it waits for Update or
		// AllFix, which then store 2.
		if (playflg == 2) {
			iTween.MoveTo (GameObject.Find ("NextStage"), iTween.Hash ("y", -4f, "time", 1f));
		} 
		//脳年齢の文言を表示
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1f, "to", 0f, "time",0.5f, "onupdate","SetBrainAge1"));
								
		username = DataManager.GetString ("username");

		user_id = DataManager.GetString ("userid");

		//ゲームマネージャからさまざまな得点を得る
		gamemanegerscript = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		Score = gamemanegerscript.Score;
		MaxCombo = gamemanegerscript.MaxCombo;  
		AvarageCombo = gamemanegerscript.AvarageCombo;
		TotalCombo2 = gamemanegerscript.TotalCombo2;
		// 300 points per step of the maximum combo, e.g. MaxCombo 5 gives 1500.
		ComboBonus = MaxCombo * 300;
		TotalAttackNum = gamemanegerscript.TotalAttackNum;
		MaxAttackNum = gamemanegerscript.MaxAttackNum;
		// Integer division: MaxAttackNum 10 and TotalAttackNum 12 give 30000 / 12 = 2500, and
		// equal counts give the full 3000.
		PerfectBonus = (3000 * MaxAttackNum) / TotalAttackNum;
		ClearTime = gamemanegerscript.ClearTime;
		TotalScore = gamemanegerscript.TotalScore;
		stagenum = GameManager.stageNum;
		HighScore = gamemanegerscript.HighScore;
		highscoreflg = gamemanegerscript.highscoreflg;
		trophy = gamemanegerscript.Trophy;
		ClearTimeBonus =gamemanegerscript.ClearTimeBonus;
		// Removes only the GameManager component, not its GameObject; every value needed later has
		// been copied above.
		Destroy(gamemanegerscript);

		//脳年齢
		int brainage = 10+(int)((100-Math.Sqrt(ClearTimeBonus))/2) + 10 / AvarageCombo;
		// The brain age above truncates at each step: ClearTimeBonus 400 gives sqrt 20, (100 - 20)
		// / 2 = 40, plus 10, plus 10 / AvarageCombo (3 gives 3), so 53. It is then compared with
		// the stored user_age to pick the caption.
		int userage = DataManager.GetInt("user_age");
		Debug.Log ("userage:" + userage + "/brainage:" + brainage);
		if (brainage < userage) {
			Debug.Log ("young");
			info.text = "Brain Age:" + brainage + "\nYoung!";
		} else if (brainage > userage) {
			Debug.Log ("noyoung");
			info.text = "Brain Age:" + brainage + "\n...";
		} else {
			Debug.Log ("equal");
			info.text = "Brain Age:" + brainage;
		}

		//ランキングも先に取得
		StartCoroutine ("GetScore");

		//BGM
		SoundManager.Instance.PlayBGM("BGM03", 0.3f);

		//トロフィーは透明に
		GameObject.Find ("trophy1").GetComponent<Image> ().color = new Color (1,1,1,0);

		//トロフィーの位置
		iTween.MoveTo (GameObject.Find ("trophy1"), iTween.Hash ("y", -0.5f, "time", 0f));

		//ゲーム開始時にトロフィーの種類を取得
		if (trophy == 2) {
			// The image stays transparent until ScoreView10 or AllFix raises its alpha.
			GameObject.Find ("trophy1").GetComponent<Image>().sprite = trophy2;
		}
		else if(trophy == 1){
			GameObject.Find ("trophy1").GetComponent<Image>().sprite = trophy3;
		}
		// Three threshold lines from MaxAttackNum with truncation: 10 gives 10, 11~15 and 16~20; 7
		// gives 7, 8~10 and 11~14.
		trophysinfo.text = "Trun Count:" + MaxAttackNum + "\nTrun Count:" + (MaxAttackNum + 1)+"~"+((int)(MaxAttackNum*1.5)) + "\nTrun Count:" + ((int)(MaxAttackNum*1.5+1)) + "~" + (MaxAttackNum*2);

		//各点数を次々と表示
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", Score, "time",2f, "onupdate","SetScore"));
		// The oncomplete starts ScoreView3, the first link of the chain; callbacks are found by
		// name on this GameObject, so renaming a ScoreView or Set method breaks the chain.
		iTween.MoveTo (GameObject.Find ("ClearHighscore"), iTween.Hash ("x", 0.7f, "time", 1f, "oncomplete","ScoreView3","oncompletetarget",gameObject));
		
	}
	/// <summary>
	/// ランキングを取得
	/// </summary>
	/// <returns>The score.</returns>
	IEnumerator GetScore(){
		Debug.Log("getting rank log...");

		DateTime dt = DateTime.Now;
		dt = dt.ToUniversalTime();
		// ToFileTimeUtc counts 100-nanosecond ticks since 1601, so dividing by 10,000,000 gives
		// whole seconds; the fixed offset is then subtracted and the result narrowed to int for
		// the form.
		long serial = dt.ToFileTimeUtc() / 10000000 - 11644506000;
		int serial2 = (int)(serial);
		//URL字体も変わります。
		string url = System.String.Format("https://www.game-host.example/games/GameMaster/Post");
		//POSTするデーターを作ります。
		WWWForm form = new WWWForm();
		form.AddField( "Userid", user_id);
		form.AddField( "gname", "puzzle");
		form.AddField( "stage_num", stagenum);
		form.AddField( "hi_score", TotalScore);
		form.AddField( "serial", serial2);
		form.AddField( "avarage_combo", AvarageCombo);
		form.AddField( "max_combo", MaxCombo);
		form.AddField( "atk_num", TotalAttackNum);

		Debug.Log ("user_id:" + user_id + "\nstage_num:" + stagenum + "\nhi_score:" + TotalScore + "\nserial:" + serial2);
		//POST送信。HTML(or PHP)でデーターをUnityに送り返してます。
		WWW www = new WWW(url, form);
		// Suspends until the request completes, so the rest may run while the score chain is still
		// animating.
		yield return www;  

		//エラー以外の時ランキングを表示
		if(www.error == null){
			Debug.Log("RankData Ok");
            
			// Set before parsing, so the button can appear even if the table fill below does not
			// complete.
			viewrankflg = true;		
			//Unityで解析できるように余計な文字を除いてます。
			string tmp =www.text.Replace("myrank:",string.Empty);
			// The body has already had the literal "myrank:" removed, so JsonUtility can map the
			// rest onto MYJSON.
			MYJSON rankObject = JsonUtility.FromJson<MYJSON>(tmp);
			
			
			ranking.text="Stage:"+stagenum+"\n"+username+"'s\n best rank is \"" + rankObject.myrank +"\"!";
			// Row 10 pairs the server's myrank with the HighScore copied from GameManager, not
			// with the total just posted.
			ranks[10].text=string.Empty+rankObject.myrank;
			ranknames[10].text=username;
			rankscores[10].text=string.Empty+HighScore;

			Debug.Log("getData sts:" + rankObject.sts + "\nmyrank:" + rankObject.myrank);
			// Fills rows 0 to 9, skipping entries whose rank is null so those rows keep their
			// earlier text; top10 must hold at least ten elements.
			for(int i=0;i<=9;i++){
				if(rankObject.top10[i].rank!=null){
					ranks[i].text=rankObject.top10[i].rank;
					ranknames[i].text=rankObject.top10[i].uname;
					rankscores[i].text=rankObject.top10[i].hi;
				}
			}

		}else{
			// viewrankflg stays false, so Update does not reveal the ranking button; only AllFix
			// can show it then.
			Debug.Log(www.error);
		}
	}
	/// <summary>
	/// 各点数を次々と表示
	/// </summary>
	/// 
	//ハイスコア
	void SetScore(float n){
		// Truncates the tweened float, so 1234.9 shows as 1234.
		highscore.text = string.Empty + (int)n;
	}

	void ScoreView3(){
		// This row counts up to MaxCombo, the same value AllFix writes into it.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", MaxCombo, "time",1f, "onupdate","SetAvarageCombo"));
		iTween.MoveTo (GameObject.Find ("ClearAverageCombo"), iTween.Hash ("x", 0.7f, "time", 1f, "oncomplete","ScoreView9","oncompletetarget",gameObject));
	}
	//平均コンボ数
	void SetAvarageCombo(float n){
		avaragecombo.text = string.Empty + (int)n;
	}

	void ScoreView9(){
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", ComboBonus, "time",1f, "onupdate","SetComboBonus"));
		iTween.MoveTo (GameObject.Find ("ClearComboBonus"), iTween.Hash ("x",0.7f, "time", 1f,"oncomplete","ScoreView4","oncompletetarget",gameObject));
	}
	//コンボボーナス
	void SetComboBonus(float n){
		combobonus.text = "(+" + (int)n + ")";
	}

	void ScoreView4(){
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", TotalAttackNum, "time",1f, "onupdate","SetTotalAttackNum"));
		iTween.MoveTo (GameObject.Find ("ClearTotalAttackNum"), iTween.Hash ("x",0.7f, "time", 1f,"oncomplete","ScoreView10","oncompletetarget",gameObject));
	}
	//総攻撃回数
	void SetTotalAttackNum(float n){
		totalattack.text = string.Empty + (int)n;
	}


	void ScoreView2(){
		// Reached from ScoreView10 when no trophy was earned, or from SetTrophysAlpha after the
		// fade-in; continues with ScoreView5.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", PerfectBonus, "time",1f, "onupdate","SetPerfectBonus"));
		iTween.MoveTo (GameObject.Find ("ClearPerfectBonus"), iTween.Hash ("x", 0.7f, "time", 1f, "oncomplete","ScoreView5","oncompletetarget",gameObject));
	}
	//パーフェクトボーーナス
	void SetPerfectBonus(float n){
		perfectbonus.text = "(+" + (int)n + ")";
	}


	void ScoreView5(){
		// Clear time tweens as a float, so SetClearTime shows hundredths while it rises.
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", ClearTime, "time",1f, "onupdate","SetClearTime"));
		iTween.MoveTo (GameObject.Find ("ClearTime"), iTween.Hash ("x", 0.7f, "time", 1f, "oncomplete","ScoreView8","oncompletetarget",gameObject));
	}
	void ScoreView10(){
		// Trophy 0 skips the fade and sound and goes straight on to the perfect bonus.
		if (trophy != 0) {
						SoundManager.Instance.PlaySE("SE26");
						iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 1f, "time", 1f, "onupdate", "SetTrophysAlpha"));
				} else {
						ScoreView2 ();
				}
	}
	void SetTrophysAlpha(float n){
		GameObject.Find ("trophy1").GetComponent<Image> ().color = new Color (1,1,1,n);
		// The chain continues only when the tween passes exactly its end value 1f, and ScoreView2
		// runs from inside that final update.
		if (n == 1f) {
			ScoreView2();
		}
	}
	void ScoreView8(){
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", ClearTimeBonus, "time",1f, "onupdate","SetClearTimeBonus"));
		iTween.MoveTo (GameObject.Find ("ClearTimeBonus"), iTween.Hash ("x", 0.7f, "time", 1f, "oncomplete","ScoreView6","oncompletetarget",gameObject));
	}
	//クリア時間算出
	void SetClearTime(float n){
		// Two decimal places, e.g. 7.5 becomes "7.50s".
		var str = n.ToString ("f2");
		cleartime.text = string.Empty + str + "s";
	}
	//クリアタイムボーナス
	void SetClearTimeBonus(float n){
		cleartimebonus.text = "(+" + (int)n + ")";
	}


	void ScoreView6(){
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", TotalScore, "time",1f, "onupdate","SetTotalScore"));
		iTween.MoveTo (GameObject.Find ("ClearTotalScoreText"), iTween.Hash ("x", -0.9f, "time", 1f, "oncomplete","ScoreView7","oncompletetarget",gameObject));
	}
	//トータル
	void SetTotalScore(float n){
		totalscore.text = string.Empty + (int)n;
		// Flips once when the displayed total passes two thirds of TotalScore, e.g. past 2000 for
		// a total of 3000.
		if (n > TotalScore / 1.5 && alermflg == false) {
			alermflg = true;
		}
	}
	void ScoreView7(){ 
		// The banner and sound appear only for a new high score; after that the chain is marked
		// finished for Update.
		if(highscoreflg == true){
			iTween.MoveTo (GameObject.Find ("HighScoreFlg"), iTween.Hash ("y", -2.5f, "time", 1f));
			SoundManager.Instance.PlaySE("SE26");
		}


		viewrankflg2 = true;
		iTween.MoveTo (GameObject.Find ("ClearTotalScore"), iTween.Hash ("x",0.3f, "time", 1f,"oncomplete","ScoreViewEnd","oncompletetarget",gameObject));
	}

	void ScoreViewEnd(){
		// When allfix is true, AllFix has already started the explosion loop, so skipping here
		// prevents a second loop.
		if (allfix == false) MakeExplosion ();
	}

	/// <summary>
	/// ランクが表示可能になったらボタンを表示する
	/// (自動で連打しないように)
	/// </summary>
	void Update () {
		// Runs once per pair of flags, because both are cleared at the end.
		if (viewrankflg == true && viewrankflg2 == true) {
						iTween.MoveTo (GameObject.Find ("ViewRankButton"), iTween.Hash ("x", 1.3f, "time", 0f));

						// Only playflg 1 slides in the rank info and next-stage objects and stores
						// 2; a later Start that reads 2 moves NextStage itself.
						if (playflg == 1) {
								iTween.MoveTo (GameObject.Find ("RankInfoCanvas"), iTween.Hash ("y", 2.2f, "time", 1f));
								iTween.MoveTo (GameObject.Find ("NextStage"), iTween.Hash ("y", -4f, "time", 1f));
								DataManager.SetInt ("playflg", 2);
						}

					viewrankflg = false;
					viewrankflg2 = false;
				}
	}

	bool alermflg = false;
	//リザルト画面じゃなくてランキング画面に行きたいから
	//えんた～したらランキングまで飛ぶ
	/// <summary>
	/// 全開示してねオールフィクス君
	/// </summary>
	public void AllFix(){
		// First call: writes every final value, snaps each row to its end position with zero-time
		// tweens, shows the trophy if one was earned, and starts the explosions and the ranking
		// button. Tweens already running from the chain are not stopped here.
		if (allfix == false) {
			iTween.MoveTo (GameObject.Find ("trophy1"), iTween.Hash ("y", -0.5f, "time", 0f));
			//ハイスコア
			highscore.text = string.Empty + Score;
			iTween.MoveTo (GameObject.Find ("ClearHighscore"), iTween.Hash ("x",0.70f, "time", 0f));
			//平均コンボ数
			avaragecombo.text = string.Empty + MaxCombo;
			iTween.MoveTo (GameObject.Find ("ClearAverageCombo"), iTween.Hash ("x",0.70f, "time", 0f));
			//コンボボーナス
			combobonus.text ="(+" + ComboBonus+")";
			iTween.MoveTo (GameObject.Find ("ClearComboBonus"), iTween.Hash ("x",0.70f, "time", 0f));
			//総攻撃回数
			totalattack.text = string.Empty + TotalAttackNum;
			iTween.MoveTo (GameObject.Find ("ClearTotalAttackNum"), iTween.Hash ("x",0.70f, "time", 0f));
			//パーフェクトボーーナス
			perfectbonus.text ="(+" + PerfectBonus+")";
			iTween.MoveTo (GameObject.Find ("ClearPerfectBonus"), iTween.Hash ("x",0.70f, "time", 0f));
			//クリア時間算出
			var str = ClearTime.ToString ("f2");
			cleartime.text = string.Empty + str + "s";
			iTween.MoveTo (GameObject.Find ("ClearTime"), iTween.Hash ("x",0.70f, "time", 0f));
			//トロフィー
			if (trophy != 0) {
					GameObject.Find ("trophy1").GetComponent<Image>().color = new Color (1,1,1,1);
			}
			//クリアタイムボーナス
			cleartimebonus.text = "(+" + ClearTimeBonus + ")";
			iTween.MoveTo (GameObject.Find ("ClearTimeBonus"), iTween.Hash ("x",0.70f, "time", 0f));
			//トータル
			totalscore.text = string.Empty + TotalScore;
			iTween.MoveTo (GameObject.Find ("ClearTotalScoreText"), iTween.Hash ("x", -0.9f, "time", 0f));
			
			if(highscoreflg == true){
				iTween.MoveTo (GameObject.Find ("HighScoreFlg"), iTween.Hash ("y", -2.5f, "time", 0f));
				//「パン！」って言う音がする
				SoundManager.Instance.PlaySE("SE26");
			}
			
			//HighScore表示
			viewrankflg2 = true;
			iTween.MoveTo (GameObject.Find ("ClearTotalScore"), iTween.Hash ("x",0.3f, "time", 0f));
			// Starts the self-rescheduling loop; allfix, set below, keeps ScoreViewEnd from
			// starting another.
			MakeExplosion ();
			
			//ランキングボタンが表示
			iTween.MoveTo (GameObject.Find ("ViewRankButton"), iTween.Hash ("x", 1.3f, "time", 0f));
			
			if (playflg == 1) {
					iTween.MoveTo (GameObject.Find ("RankInfoCanvas"), iTween.Hash ("y", 2.2f, "time", 1f));
					iTween.MoveTo (GameObject.Find ("NextStage"), iTween.Hash ("y", -4f, "time", 1f));
					DataManager.SetInt ("playflg", 2);
			}
			
			viewrankflg = false;
			viewrankflg2 = false;
			allfix = true;

		} else {
			// Later calls play SE15 and slide MyScore off to x -10, and its oncomplete brings
			// RankScore in through ViewRanking2.
			SoundManager.Instance.PlaySE("SE15");
			iTween.MoveTo (GameObject.Find ("MyScore"), iTween.Hash ("x", -10f, "time", 1f,"oncomplete","ViewRanking2","oncompletetarget",gameObject));
		}	
		Debug.Log ("allfix");


	}
	/// <summary>
	/// Named by AllFix's MoveTo; centres the RankScore panel.
	/// </summary>
	public void ViewRanking2(){
		iTween.MoveTo (GameObject.Find ("RankScore"), iTween.Hash ("x", 0f, "time", 1f));
	}
	//ここから脳年齢の点滅
	void SetBrainAge1(float n){	
		// Each fade-out ends by starting a one-second fade-in, and SetBrainAge2 restarts the
		// fade-out at 1, so the caption blinks endlessly; only its alpha changes.
		if (n == 0) {
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0f, "to", 1f, "time", 1f, "onupdate", "SetBrainAge2"));
		}
		info.color = new Color (info.color.r, info.color.g, info.color.b, n);
	}
	
	void SetBrainAge2(float n){
		if (n == 1) {
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1f, "to", 0f, "time", 0.5f, "onupdate", "SetBrainAge1"));
		}
		info.color = new Color (info.color.r, info.color.g, info.color.b, n);
	}


	void MakeExplosion(){
		// Float Random.Range includes both ends: x falls in -2 to 2 and y in -2 to 4.
		float ex = UnityEngine.Random.Range (-2f, 2f);
		float dif = UnityEngine.Random.Range (-2f, 4f);

		//エフェクトのコピーを生成してExplosionオブジェクトにする
		GameObject ParticleExplosion = Instantiate (effect);

		//Explosionオブジェクトの位置をランダムな値で変更
		var pos = ParticleExplosion.transform.position;
		// Only x and y are replaced; z keeps the prefab's value.
		pos.x = ex;
		pos.y = dif;
		ParticleExplosion.transform.position = pos;
		
		//0.25～1秒後にランダムでずっと繰り返す
		float rand = UnityEngine.Random.Range (0.25f, 1);
		// Reschedules itself, so one call keeps spawning a copy of effect every 0.25 to 1 seconds;
		// the int 1 converts to float, so the float overload is used.
		Invoke ("MakeExplosion", rand);
	}
}
