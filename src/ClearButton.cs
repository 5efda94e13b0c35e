/*
 * Handles the result-screen buttons: going to the next stage or to stage select after a clear,
 * retrying, continuing with a stored heart, and earning a heart by watching an ad. pushflg blocks
 * repeated presses while a handler runs. Hearts come in two kinds, heartpoint and heartpoint2, and
 * each has a reserve count held in a field and saved through DataManager. Spending or earning a
 * heart is also reported to the TransactionManager object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class ClearButton : MonoBehaviour {

	private bool pushflg = false;
	public int heartpoint_reserve;
	public int heartpoint2_reserve;
	/// <summary>
	/// Serializable so that JsonUtility can fill these fields from a server reply with matching
	/// keys.
	/// </summary>
	[System.Serializable]
	public class MYJSON
	{
		public int sts;
		public string mes;
		public string uid;
		public int kind;
		public int num;
	}

	// Use this for initialization
	void Start () {

		// Cached once here; later handlers change the cached value by one and save it back.
		heartpoint_reserve = DataManager.GetInt("heartpoint_reserve");
		heartpoint2_reserve = DataManager.GetInt("heartpoint2_reserve");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Clear(){
		if(!pushflg){
			var stagemax = DataManager.allstagenum; //ステージデータの行数
			int stageNum = GameManager.stageNum;
			int nextstageNum = GameManager.stageNum+1;
			string[] col = StageManager.stagelines[stageNum].Split(',');  //今プレイ中のステージのデータ
			string[] nextcol = StageManager.stagelines[nextstageNum].Split(',');//次にプレイするステージのデータ
			Debug.Log(nextcol[0]+"/"+col[0]);
			// The next stage is played only when its first column matches the current stage's. For
			// example, two rows that both start with 1 go on, while 1 followed by 2 goes to stage
			// select.
			if(stageNum==stagemax || nextcol[0]!=col[0]){
				Debug.Log("to stageselect");
				StageSelect();
			}else{
				Debug.Log("to nextstage");
				pushflg = true;
				SoundManager.Instance.PlaySE("SE14");
				GameManager.stageNum = GameManager.stageNum+1;
				Application.LoadLevel("puzzle_test01_16012101");
				pushflg = false;
			}
		}
	}

	public void StageSelect(){
		if(!pushflg){
			pushflg = true;
			SoundManager.Instance.PlaySE("SE14");
			var mask = GameObject.Find("mask");
			// Sorting order 1000 puts the mask in front. It is made transparent at once, and the
			// zero-time move, whose oncomplete calls EndClear, starts the fade chain.
			mask.GetComponent<Renderer>().sortingOrder = 1000;
			iTween.FadeTo(GameObject.Find("mask"), iTween.Hash("a",0f,"time",0f));
			iTween.MoveTo(GameObject.Find("mask"),
				iTween.Hash("x",0f,"time",0f,"oncomplete","EndClear",
					"oncompletetarget",this.gameObject));
		}
	}
	/// <summary>
	/// Fades the mask in over one second, then EndClear2 loads the stage select scene.
	/// </summary>
	void EndClear(){
		iTween.FadeTo(GameObject.Find("mask"),
			iTween.Hash("a",1f,"time",1f,"oncomplete","EndClear2","oncompletetarget",this.gameObject));
	}
	void EndClear2(){
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}
	public void Retry(){
		if(!pushflg){
			pushflg = true;
			Application.LoadLevel("puzzle_test01_16012101");
			pushflg = false;
		}
	}

	public void EarnHeart(){
		//　広告を見る押した
		//広告を見てくれたら回復する処理
		//広告準備ができているか確認
		if(!pushflg){
			pushflg = true;
			// If no ad is ready, nothing is granted and the flag is simply cleared.
			if (Advertisement.IsReady())
			{
				Advertisement.Show();
				// 広告見たらハートプラス
				int heartpoint = DataManager.GetInt("heartpoint");
				DataManager.SetInt("heartpoint",++heartpoint);
				heartpoint_reserve = heartpoint_reserve+1;
				DataManager.SetInt("heartpoint_reserve",heartpoint_reserve);
				var obj = GameObject.Find("TransactionManager");
				TransactionManager tmCom = obj.GetComponent<TransactionManager>();
				tmCom.TransactionFreeHeart(1);
				GameObject.Find("LifeupButton").SendMessage("LifeUpdate");
				// Removing the button stops it from being pressed again on this screen.
				DestroyObject( GameObject.Find("EarnHeartButton"));
			}
			pushflg = false;
		}
	}

	public void Continue(){
		if(!pushflg){
			pushflg = true;
			var heartpoint = DataManager.GetInt("heartpoint");
			var heartpoint2 = DataManager.GetInt("heartpoint2");
			// The free heartpoint is spent first. heartpoint2 is used only when heartpoint is
			// zero, and that spend is reported through TransactionBuyHeart2 instead.
			if(heartpoint>0 || heartpoint2>0){
				if(heartpoint>0){
					heartpoint--;
					heartpoint_reserve = heartpoint_reserve-1;
					DataManager.SetInt("heartpoint_reserve",heartpoint_reserve);
					DataManager.SetInt("heartpoint",heartpoint);
					var obj = GameObject.Find("TransactionManager");
					TransactionManager tmCom = obj.GetComponent<TransactionManager>();
					tmCom.TransactionFreeHeart(-1);
				}else if(heartpoint2>0){
					heartpoint2--;
					heartpoint2_reserve = heartpoint2_reserve-1;
					DataManager.SetInt("heartpoint2_reserve",heartpoint2_reserve);
					DataManager.SetInt("heartpoint2",heartpoint2);
					var obj = GameObject.Find("TransactionManager");
					TransactionManager tmCom = obj.GetComponent<TransactionManager>();
					tmCom.TransactionBuyHeart2(-1);
				}
				// Stages 1 to 3 play BGM05, 4 to 6 play BGM06, 7 to 11 play BGM07, and any other
				// stage plays BGM05; stage 5, for example, resumes BGM06.
				var stageNum = GameManager.stageNum;
				if (stageNum == 1){
					SoundManager.Instance.PlayBGM("BGM05", 0.3f);
				}else if (stageNum == 2){
					SoundManager.Instance.PlayBGM("BGM05", 0.3f);
				}else if (stageNum == 3){
					SoundManager.Instance.PlayBGM("BGM05", 0.3f);
				}else if (stageNum == 4){
					SoundManager.Instance.PlayBGM("BGM06", 0.3f);
				}else if (stageNum == 5){
					SoundManager.Instance.PlayBGM("BGM06", 0.3f);
				}else if (stageNum == 6){
					SoundManager.Instance.PlayBGM("BGM06", 0.3f);
				}else if (stageNum == 7){
					SoundManager.Instance.PlayBGM("BGM07", 0.3f);
				}else if (stageNum == 8){
					SoundManager.Instance.PlayBGM("BGM07", 0.3f);
				}else if (stageNum == 9){
					SoundManager.Instance.PlayBGM("BGM07", 0.3f);
				}else if (stageNum == 10){
					SoundManager.Instance.PlayBGM("BGM07", 0.3f);
				}else if (stageNum == 11){
					SoundManager.Instance.PlayBGM("BGM07", 0.3f);
				}else{
					SoundManager.Instance.PlayBGM("BGM05", 0.3f);
				}
				GameObject.Find("LifeupButton").SendMessage("LifeUpdate");
				GameObject.Find("GameManager").SendMessage("Continue");
				pushflg = false;
			}else{
				SoundManager.Instance.PlaySE("SE16");
				pushflg = false;
			}
		}
	}

	/// <summary>
	/// Sends the user id and the count n to the game server's ItemPost call. When the request
	/// returns without error, it overwrites heartpoint with the num field of the JSON reply.
	/// </summary>
	private IEnumerator TransactionHeart(int n) {
		//変数
		string user_id = DataManager.GetString("userid");
		string url = "https://www.game-server.example/iphone/games/gamecntl.asmx/ItemPost?uid=" + user_id + "&gname=puzzle&kind=1&num=" + n + "&receipt=";

		Debug.Log (user_id );

		WWW www = new WWW(url);
		yield return www;
		if(www.error==null){
			MYJSON info = JsonUtility.FromJson<MYJSON>(www.text);
			Debug.Log("通信成功："+www.text+"/増加数："+info.num);
			DataManager.SetInt("heartpoint",info.num);
		}
	}
}
