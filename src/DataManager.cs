/*
 * Wraps PlayerPrefs in static getters and setters that other scripts call by key, logging each
 * write. Awake copies the stored heart counts into the static heartpoint fields and sets
 * allstagenum to 11. None of this class's methods read or write the instance fields. GetHeart
 * fetches an item count from the server and stores it through SetInt.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// データマネージャ：データセーブ用
/// </summary>
public class DataManager : SingletonMonoBehaviour<DataManager> {

	public string username = null;
	public string user_id = null;
	public string user_birthdy = null;
	public string user_birthdm = null;
	public string user_birthdd = null;
	public int user_age = 0;
	public string user_sex = null;
	public string user_regtime = null;

	public static int allstagenum;

	public int highscore1;
	public int highscore2;
 	public int highscore3;//HIghScoreはゲームマネージャで通信してる
	public int highscore4;
	public int highscore5;
	public int highscore6;
	public int highscore7;
	public int highscore8;
	public int highscore9;
	public int highscore10;
	public int highscore11;

	public string highscores1;
	public string highscores2;
	public string highscores3;
	public string highscores4;
	public string highscores5;
	public string highscores6;
	public string highscores7;
	public string highscores8;
	public string highscores9;
	public string highscores10;
	public string highscores11;

	public int playflg = 0;

	public int trophy1;
	public int trophy2;
	public int trophy3;
	public int trophy4;
	public int trophy5;
	public int trophy6;
	public int trophy7;
	public int trophy8;
	public int trophy9;
	public int trophy10;
	public int trophy11;

	//ゲーム内でのハート
	public static int heartpoint;
	/// <summary>
	/// Static copies loaded in Awake; SetInt and GetHeart write PlayerPrefs but do not refresh
	/// them.
	/// </summary>
	public static int heartpoint2;

	//ハート再開のための値
	public int heartpoint_reserve;
	public int heartpoint2_reserve;

	// Use this for initialization
	void Awake () {
		//私用で使ってない
		heartpoint = GetInt ("heartpoint");
		heartpoint2 = GetInt ("heartpoint2");
		allstagenum = 11; //所持ステージ数（ねんな）
	}

	/// <summary>
	/// int型を取得する時はここを使えば良いの
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="intname">Intname.</param>
	public static int GetInt (string intname){
		// PlayerPrefs.GetInt returns 0 for a key never stored, so an unset playflg or user_age
		// reads as 0.
		return PlayerPrefs.GetInt(intname);
	}

	/// <summary>
	/// string型を取得する時はここを使えば良いの
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="stringname">Stringname.</param>
	public static string GetString (string stringname){
		return PlayerPrefs.GetString(stringname);
	}

	/// <summary>
	/// intをセーブする時はここを使えば良いの
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="stringname">Stringname.</param>
	/// <param name="n">N.</param>
	public static bool SetInt (string stringname,int n){
		// Always returns true after writing and logging.
		PlayerPrefs.SetInt (stringname,n);
		Debug.Log ("setint:" + stringname + ":" + n);
		return true;
	}

	/// <summary>
	/// stingをセーブする時はここを使えば良いの
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="stringname">Stringname.</param>
	/// <param name="text">Text.</param>
	public static bool SetString (string stringname,string text){
		PlayerPrefs.SetString (stringname,text);
		Debug.Log ("setstring:" + stringname + ":" + text);
		return true;
	}

	/// <summary>
	/// boolをセーブする時はここを使えば良いの
	/// </summary>
	/// <returns>The bool.</returns>
	/// <param name="stringname">Stringname.</param>
	/// <param name="n">N.</param>
	public static bool SetBool (string stringname,int n){
		// Stores the flag as a plain int under the key, just as SetInt does, so any int value is
		// accepted.
		PlayerPrefs.SetInt (stringname,n);
		Debug.Log ("setstring:" + stringname + ":" + n);
		return true;
	}

	/// <summary>
	/// ハートを減らす時に一応使われていた
	/// </summary>
	/// <returns><c>true</c>, if heart was bought, <c>false</c> otherwise.</returns>
	public static bool BuyHeart(int i){
				// Returns true whatever i is and changes nothing.
				return true;
	}

	// サーバから所持アイテムの値を取得します。
	private IEnumerator GetHeart(int n){
		
		string user_id = GetString ("userid");

		Debug.Log (user_id);
		
		// The query carries the stored user id, the game name and kind n.
		string url = "https://www.game-host.example/iphone/games/gamecntl.asmx/getItem?uid=" + user_id + "&gname=puzzle&kind=" + n ;
		WWW www = new WWW(url);
		yield return www;  
		// On a request error nothing is stored.
		if( www.error == null ) {
			// Kind 1 updates heartpoint and every other kind updates heartpoint2; int.Parse throws
			// when the body is not a plain integer, which ends the coroutine before the log.
			if(n == 1){
				SetInt ("heartpoint",int.Parse(www.text));
			}else{
				SetInt ("heartpoint2",int.Parse(www.text));
			}
		}
		// Logs the static fields, which still hold what Awake loaded rather than the values just
		// stored.
		Debug.Log ("無料ハート:" + heartpoint + "\n有料ハート:" + heartpoint2);
	}
	
}
