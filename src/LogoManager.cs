/*
 * Runs the title screen: it chooses between new game and continue from the saved play flag, asks
 * before clearing saved scores, collects a handle name and age, registers them with a server to
 * get a user id, and fades to the stage-select scene. Menus slide in and out with iTween, and
 * several steps chain through oncomplete callbacks: the name input's exit tween calls LogoMove1,
 * and TouchView and TouchView2 call each other in an endless fade loop. The button handlers and
 * the network coroutines share gamestartflg, playflg and username.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

using UnityEngine.UI;

public class LogoManager : MonoBehaviour
{
	/// <summary>
	/// Becomes true once the touch prompt has finished its first fade in.
	/// </summary>
	private bool loadok;
	/// <summary>
	/// Stays false until the first press of DataResetOk, so that press clears data and later
	/// presses move on to name input.
	/// </summary>
	private bool gamestartflg;
	// プレイしたかどうかのフラグ
	private int playflg;
	private string username;
	private string user_id;
	private string user_birthdy;
	private string user_birthdm;
	private string user_birthdd;
	private string user_sex;
	public InputField usernameinput;
	public Dropdown dropdownage;
	private int userage;
	public ToggleGroup togglegroupsex;
	private int stage_max = 11;
	public string geturl;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// A player who has played before gets Continue shown and NewGame pushed off to x = 10.
	/// Otherwise Continue is hidden if present and NewGame is centred at x = 0. Either way
	/// StartMenu then slides to y = -2 over 3 seconds.
	/// </summary>
	void LogoMove1()
	{
		playflg = DataManager.GetInt("playflg");
		if (playflg != 0)
		{
			Debug.Log("played");
			GameObject.Find("Continue").SetActive(true);
			GameObject.Find("NewGame").transform.position = new Vector3(10f, GameObject.Find("NewGame").transform.position.y, GameObject.Find("NewGame").transform.position.z);
		}
		else
		{
			Debug.Log("newgame");
			if (GameObject.Find("Continue"))
			{
				GameObject.Find("Continue").SetActive(false);
			}
			if (GameObject.Find("NewGame"))
			{
				GameObject.Find("NewGame").transform.position = new Vector3(0f, GameObject.Find("NewGame").transform.position.y, GameObject.Find("NewGame").transform.position.z);
			}
		}
		iTween.MoveTo(GameObject.Find("StartMenu"), iTween.Hash("y", -2f, "time", 3f));
	}
	
	void TouchView()
	{
		iTween.FadeTo(GameObject.Find("touchstart"), iTween.Hash("a", 1, "time", 0.2f,"oncomplete","TouchView2","oncompletetarget",this.gameObject));
	}
	void TouchView2()
	{
		// Fading back out and then restarting TouchView makes the prompt blink forever, and loadok
		// is set after the first full fade in.
		iTween.FadeTo(GameObject.Find("touchstart"), iTween.Hash("a", 0, "time", 1f, "oncomplete", "TouchView", "oncompletetarget", this.gameObject));
		loadok = true;
	}

	/// <summary>
	/// The first press clears the score ints and score strings for stages 1 through stage_max, the
	/// play flag and the name, then hides ReviewNo and Continue and relabels the text. The second
	/// press slides the review menu away and brings in the name input.
	/// </summary>
	public void DataResetOk()
	{
		SoundManager.Instance.PlaySE("SE14");
		//ゲームスタートが初めて押された時はデータをクリア
		if (gamestartflg == false)
		{
			gamestartflg = true;
			Debug.Log("BackupReset");
			for (int i = 1; i <= stage_max; i++)
			{
				PlayerPrefs.SetInt("highscore" + i, 0);
				PlayerPrefs.SetString("highscores" + i, string.Empty);
			}
			PlayerPrefs.SetInt("playflg", 0);
			PlayerPrefs.SetString("username", string.Empty);
			TextMesh t = GameObject.Find("RevText").GetComponent<TextMesh>();
			t.text = "Score was\n Cleared.";
			GameObject.Find("ReviewNo").SetActive(false);
			GameObject.Find("Continue").SetActive(false);
		}
		else
		{
			iTween.MoveTo(GameObject.Find("ReviewMenu"), iTween.Hash("y", 8f, "time", 3f));
			iTween.MoveTo(GameObject.Find("UserNameCanvas"), iTween.Hash("y", -10f, "time", 1f));
			iTween.MoveTo(GameObject.Find("NameInput"), iTween.Hash("y", -2f, "time", 1f));
		}
	}
	
	public void DataResetNo()
	{
		SoundManager.Instance.PlaySE("SE15");
		iTween.MoveTo(GameObject.Find("StartMenu"), iTween.Hash("y", -2f, "time", 3f));
		iTween.MoveTo(GameObject.Find("ReviewMenu"), iTween.Hash("y", 8f, "time", 3f));
	}
	
	/// <summary>
	/// A saved play flag means data exists, so StartMenu drops out and ReviewMenu drops in to ask
	/// for a reset. Otherwise the buttons are disabled, NewGame shrinks to nothing and the mask
	/// fade loads the next scene.
	/// </summary>
	public void NewGameOk()
	{
		SoundManager.Instance.PlaySE("SE14");
		playflg = PlayerPrefs.GetInt("playflg");
		if (playflg != 0)
		{
			Debug.Log("DataReset?");
			iTween.MoveTo(GameObject.Find("StartMenu"), iTween.Hash("y", -8f, "time", 1f));
			iTween.MoveTo(GameObject.Find("ReviewMenu"), iTween.Hash("y", -2f, "time", 1f));
		}
		else
		{
			Debug.Log("NewGame.");
			AllButtonFalse();
			iTween.ScaleTo(GameObject.Find("NewGame"), iTween.Hash("x", 0, "y", 0, "time", 1f));
			iTween.FadeTo(GameObject.Find("mask"), iTween.Hash("a", 1, "time", 1f, "oncomplete", "NextScene", "oncompletetarget", this.gameObject));
		}
	}
	public void NewGameOk2()
	{
		iTween.MoveTo(GameObject.Find("StartMenu"), iTween.Hash("y", -8f, "time", 1f));
		iTween.MoveTo(GameObject.Find("ReviewMenu"), iTween.Hash("y", -2f, "time", 1f));
	}
	
	public void ContinueOk()
	{
		SoundManager.Instance.PlaySE("SE14");
		AllButtonFalse();
		iTween.PunchScale(GameObject.Find("Continue"), iTween.Hash("x", 0, "y", 0, "time", 1f));
		iTween.FadeTo(GameObject.Find("mask"), iTween.Hash("a", 1, "time", 1f, "oncomplete", "NextScene", "oncompletetarget", this.gameObject));
	}
	
	/// <summary>
	/// Age index 0 is stored as 0 and any other index as the index plus 6, so index 1 becomes age
	/// 7. An empty name becomes unknown before it is checked.
	/// </summary>
	public void NameSet()
	{
		if (dropdownage.value != 0)
		{
			userage = dropdownage.value + 6;
		}
		else
		{
			userage = 0;
		}
		// This log line needs one active sex toggle with a child Text named Label, because First
		// throws on an empty sequence.
		Debug.Log ("age:" + userage + "/sex:" + togglegroupsex.ActiveToggles().First().GetComponentsInChildren<Text>().First(t => t.name == "Label").text);
		Debug.Log("nowtime:" + System.DateTime.Now.ToString("yyyyMMddHHmmssffff"));
		username = usernameinput.text;
		if (username == string.Empty)
		{
			username = "unknown";
		}
		//半角チェック
		if (Regex.IsMatch(username, @"^[a-zA-Z0-9!-/:-@¥[-`{-~]+$"))
		{
			// Reached only when every character is an ASCII letter, digit, printable ASCII symbol
			// or ¥, so a name with spaces or full-width characters goes to the dialog branch.
			SoundManager.Instance.PlaySE("SE14");
			//メールアドレスは入力機能なし
			StartCoroutine("GetId");
			//セーブデータに代入
			DataManager.SetString("username",username);
			DataManager.SetInt("user_age",userage);
			DataManager.SetString("user_regtime",System.DateTime.Now.ToString("yyyyMMddHHmmssffff"));
			// When NameInput finishes sliding away, LogoMove1 brings up the start menu.
			iTween.MoveTo(GameObject.Find("NameInput"), iTween.Hash("y", -16f, "time", 1f,"oncomplete","LogoMove1","oncompletetarget",this.gameObject));
		}
		else
		{
			Debug.Log("半角以外の入力");
			SoundManager.Instance.PlaySE("SE16");
			// The shared event text is replaced, so later callers of EventManager.ReturnEventText
			// get this message until it is changed or fetched again.
			EventManager.ChangeEventText("Please type using half-width characters.\n半角英数字で入力ください。");
			GameObject dialogcanvas = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject;
			dialogcanvas.name="Dialog01";
		}
	}

	/// <summary>
	/// Works like NameSet, except that an empty name is refused with a placeholder prompt instead
	/// of becoming unknown, and the name input slides away without calling LogoMove1.
	/// </summary>
	public void NameReset()
	{
		if (dropdownage.value != 0)
		{
			userage = dropdownage.value + 6;
		}
		else
		{
			userage = 0;
		}
		Debug.Log ("age:" + userage + "/sex:" + togglegroupsex.ActiveToggles().First().GetComponentsInChildren<Text>().First(t => t.name == "Label").text);
		Debug.Log("nowtime:" + System.DateTime.Now.ToString("yyyyMMddHHmmssffff"));
		username = usernameinput.text;
		if (username == string.Empty)
		{
			Debug.Log("Ng Name");
			SoundManager.Instance.PlaySE("SE16");
			GameObject.Find("NamePlaceholder").GetComponent<Text>().text = "Please Input Handle Name.";
		}
		else if (Regex.IsMatch(username, @"^[a-zA-Z0-9!-/:-@¥[-`{-~]+$"))
		{
			SoundManager.Instance.PlaySE("SE14");
			//メールアドレスは入力機能なし
			StartCoroutine("GetId");
			//セーブデータに代入
			DataManager.SetString("username",username);
			DataManager.SetInt("user_age",userage);
			DataManager.SetString("user_regtime",System.DateTime.Now.ToString("yyyyMMddHHmmssffff"));
			iTween.MoveTo(GameObject.Find("NameInput"), iTween.Hash("y", -16f, "time", 1f));
		}
		else
		{
			Debug.Log("半角以外の入力");
			SoundManager.Instance.PlaySE("SE16");
			EventManager.ChangeEventText("Please type using half-width characters.\n半角英数字で入力ください。");
			GameObject dialogcanvas = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject;
			dialogcanvas.name="Dialog01";
		}
	}
	
	/// <summary>
	/// A stored user id is sent along with the name, and without one the userid parameter is left
	/// empty. The reply is read by stripping quotes and braces, splitting on commas and taking the
	/// part after the colon in the third field, so a:x,b:y,uid:42 yields 42, which is saved as
	/// userid. On a request error nothing is stored.
	/// </summary>
	IEnumerator GetId()
	{
		user_id = PlayerPrefs.GetString("userid");
		string url;
		//test new user join
		if (user_id == string.Empty)
		{
			url = geturl+"?userid=&username=" + WWW.EscapeURL(username) + "&email=";
		}
		else
		{
			url = geturl+"?userid=" + user_id + "&username=" + WWW.EscapeURL(username) + "&email=";
		}
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			Debug.Log(www.text);
			string tmp = www.text;
			tmp = tmp.Replace("\"",string.Empty);
			tmp = tmp.Replace("{",string.Empty);
			tmp = tmp.Replace("}",string.Empty);
			string[] list = tmp.Split(new string[]{","},System.StringSplitOptions.None);
			string[] uid_list = list[2].Split(new string[]{":"},System.StringSplitOptions.None);
			string uid = uid_list[1];
			PlayerPrefs.SetString("userid",uid);
		}
	}
	
	/// <summary>
	/// Reads the same reply format as GetId but takes the fourth field and saves its value as
	/// username.
	/// </summary>
	IEnumerator GetName()
	{
		string url = "http://www.scoreserver.example/games/GameMaster/Login?userid=" + user_id + "&username=" + WWW.EscapeURL(username) + "&email=";
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			Debug.Log(www.text);
			string tmp = www.text;
			tmp = tmp.Replace("\"",string.Empty);
			tmp = tmp.Replace("{",string.Empty);
			tmp = tmp.Replace("}",string.Empty);
			string[] list = tmp.Split(new string[]{","},System.StringSplitOptions.None);
			string[] uid_list = list[2].Split(new string[]{":"},System.StringSplitOptions.None);
			string[] uname_list = list[3].Split(new string[]{":"},System.StringSplitOptions.None);
			string uid = uid_list[1];
			string uname = uname_list[1];
			PlayerPrefs.SetString("username",uname);
		}
	}

	/// <summary>
	/// Holds the same fields that GetScore posts in its form.
	/// </summary>
	[System.Serializable]
	public class MyObject
	{
		public string userid;
		public string gname;
		public int stage_num;
		public int hi_score;
		public int serial;
		public int avarage_combo;
		public int max_combo;
		public int atk_num;
	}
	
	//test send score 
	IEnumerator GetScore()
	{
		System.DateTime dt = System.DateTime.Now;
		dt = dt.ToUniversalTime();
		// ToFileTimeUtc counts 100-nanosecond ticks, so dividing by 10,000,000 gives whole
		// seconds. A fixed constant is then subtracted, and the result is truncated to int below.
		long serial2 = dt.ToFileTimeUtc() / 10000000 - 11644506000;
		int serial = (int)serial2;
		string url = "http://www.scoreserver.example/games/GameMaster/Post";
		// This second assignment replaces the first, so the form is posted to the ranking address.
		url = "http://www.scoreserver.example/games/GameMaster/getRanking";
		WWWForm form = new WWWForm();
		form.AddField("Userid", user_id);
		form.AddField("gname", "puzzle");
		form.AddField("stage_num", "1");
		form.AddField("hi_score", "1030");
		form.AddField("serial", serial);
		form.AddField("avarage_combo", "1");
		form.AddField("max_combo", "2");
		form.AddField("atk_num", "10");
		WWW www = new WWW(url, form);
		yield return www;
		if (www.error == null)
		{
			Debug.Log("get score:"+www.text);
		}
		else
		{
			Debug.Log("get failed:"+www.text);
		}
	}
	
	private void NextScene()
	{
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}

	/// <summary>
	/// Removing the Button components instead of deactivating the objects keeps the buttons visible
	/// during the fade but stops further clicks. Each lookup is guarded, so missing objects are
	/// skipped.
	/// </summary>
	private void AllButtonFalse()
	{
		if (GameObject.Find ("Link")) {
			Destroy(GameObject.Find("Link").GetComponent< Button >());
		}
		if (GameObject.Find ("UserPageViewButton")) {
			Destroy(GameObject.Find("UserPageViewButton").GetComponent< Button >());
		}
		if (GameObject.Find ("NewGame")) {
			Destroy(GameObject.Find("NewGame").GetComponent< Button >());
		}
		if (GameObject.Find ("Continue")) {
			Destroy(GameObject.Find("Continue").GetComponent< Button >());
		}
		if (GameObject.Find ("ReviewOk")) {
			Destroy(GameObject.Find("ReviewOk").GetComponent< Button >());
		}
		if (GameObject.Find ("ReviewNo")) {
			Destroy(GameObject.Find("ReviewNo").GetComponent< Button >());
		}
		if (GameObject.Find ("NameInputSend")) {
			Destroy(GameObject.Find("NameInputSend").GetComponent< Button >());
		}
	}
}
