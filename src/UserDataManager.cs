/*
 * Runs the title screen: Start loads the saved name, id and play flag from DataManager, parses the
 * bundled json resource and fades the mask out, and Datacheck runs when that fade ends. Datacheck
 * greets a known player and raises the start menu, showing Continue only when playflg is nonzero,
 * or slides in the name input. NameSet saves the typed name and starts GetId, which logs in to the
 * server and stores the returned id. Leaving the screen always goes through a mask fade-in that
 * ends in NextScene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UserDataManager : MonoBehaviour {
	
	/// <summary>
	/// JsonUtility fills these public fields by matching JSON keys to field names, so renaming a
	/// field stops it from loading.
	/// </summary>
	[System.Serializable]
	public class MYJSON
	{
		public int sts;
		public string mes;
		public gamerank[] top10;
		public int myrank;
	}
	
	[System.Serializable]
	public class gamerank
	{ 
		public string uname;
		public string hi; 
		public string rank;
	}
		
		private bool loadok = false;
		/// <summary>
		/// Lets DataResetOk clear saved data only on its first call; every later call just moves
		/// the review menu off and the name input in.
		/// </summary>
		private bool gamestartflg = false;
		
		/// <summary>
		/// Nonzero means a saved game exists: Datacheck then shows Continue, and NewGameOk asks to
		/// reset data instead of starting.
		/// </summary>
		public int playflg = 0;
		public string username = "";
		public string user_id = "";
		public string user_birthdy = "";
		public string user_birthdm = "";
		public string user_birthdd = "";
		public int user_age = 0;
		public string user_sex = "";
		
		public InputField usernameinput;
		public Text UserNameField;
		
		/// <summary>
		/// Count of numbered stage keys DataResetOk clears; with 11 it touches highscore1 through
		/// highscore11 and the matching keys.
		/// </summary>
		private int stage_max = 11;
	
	
	// Use this for initialization
	void Start () {
			
		//BGM Play
		SoundManager.Instance.PlayBGM("BGM01",0.3f);
		SoundManager.Instance.PlaySE("hime02");
		
		username = DataManager.GetString("username");
		user_id = DataManager.GetString("userid");
		user_age = DataManager.GetInt("user_age");
		user_sex = DataManager.GetString("user_sex");
		
		username = DataManager.GetString("username");
		
		if(username != string.Empty){
			GameObject.Find("NameText").GetComponent<Text>().text = username;
		}
		
		playflg = DataManager.GetInt("playflg");
		
		TextAsset textasset = Resources.Load("json") as TextAsset;
		
		string text = textasset.text.Replace("myrank:","");
		
		MYJSON expt = JsonUtility.FromJson<MYJSON>(text);
		// Assumes the resource holds at least one top10 entry; an empty array makes this indexing
		// throw.
		Debug.Log("myrank:" + expt.top10[0].hi);
		
		// Datacheck runs only after the mask has faded to transparent over one second, so menus
		// move in once the screen shows.
		iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("a" , 0 , "time" , 1.0f , "oncomplete" , "Datacheck" , "oncompletetarget" , gameObject));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Datacheck(){
		if(username != string.Empty){
			UserNameField.text = "Hello!\n" + username + "!";
			Debug.Log("/" + username + "/");
			LogoMove1();
			if(playflg != 0){
				Debug.Log("played");
				GameObject.Find("Continue").SetActive(true);
				GameObject.Find("NewGame").transform.position = new Vector3(10,GameObject.Find("NewGame").transform.position.y,GameObject.Find("NewGame").transform.position.z);
			}else{
				Debug.Log("newgame");
				if(GameObject.Find("Continue")){
					GameObject.Find("Continue").SetActive(false);
				}
			}
		}else{
			Debug.Log("noname and noid");
			iTween.MoveTo(GameObject.Find("NameInput"),iTween.Hash("y" ,-2.0f, "time" , 1.0f));
		}
	}
	
	void LogoMove1(){
		iTween.MoveTo(GameObject.Find("StartMenu"),iTween.Hash("y" ,-2.0f, "time" , 1.0f));
	}
	
	/// <summary>
	/// TouchView and TouchView2 call each other through oncomplete, blinking touchstart with a 0.2
	/// second fade in and 1 second fade out, with no stop condition here.
	/// </summary>
	void TouchView(){
		iTween.FadeTo(GameObject.Find("touchstart"),iTween.Hash("a" , 1 , "time" , 0.2f , "oncomplete" , "TouchView2" , "oncompletetarget" , gameObject));
	}
	
	void TouchView2(){
		iTween.FadeTo(GameObject.Find("touchstart"),iTween.Hash("a" , 0 , "time" , 1.0f , "oncomplete" , "TouchView" , "oncompletetarget" , gameObject));
		loadok = true;
	}
	
	/// <summary>
	/// Confirms a reset: it zeroes or blanks every stage score and trophy, clears playflg and the
	/// saved name, and hides ReviewNo and Continue; the saved userid and this object's other fields keep
	/// their values.
	/// </summary>
	public void DataResetOk(){
		if(gamestartflg == false){
			gamestartflg = true;
			Debug.Log("BackupReset");
					
			for (int loop = 1; loop <= stage_max; loop ++) {
				DataManager.SetInt("highscore" + loop , 0);
				DataManager.SetString("highscores" + loop , "");
			
				DataManager.SetString("trophy" + loop , "");
			}
				
			DataManager.SetInt("playflg" , 0);
			playflg = 0;
			DataManager.SetString("username" , "");
			
			TextMesh textmess = GameObject.Find("RevText").GetComponent<TextMesh>();
			textmess.text = "Score was Cleared.";
			
			GameObject.Find("ReviewNo").SetActive(false);
			GameObject.Find("Continue").SetActive(false);
		}else{
			iTween.MoveTo(GameObject.Find("ReviewMenu"),iTween.Hash("y" ,8.0f, "time" , 3.0f));
			iTween.MoveTo(GameObject.Find("NameInput"),iTween.Hash("y" ,-2.0f, "time" , 1.0f));
		}
	}
	
	public void DataResetNo(){
		iTween.MoveTo(GameObject.Find("StartMenu"),iTween.Hash("y" ,-2.0f, "time" , 1.0f));
		iTween.MoveTo(GameObject.Find("ReviewMenu"),iTween.Hash("y" ,8.0f, "time" , 1.0f));
	}
	
	public void NewGameOk(){
		// With saved progress the start menu drops to y -8 and the review menu rises to y -2 for
		// confirmation, instead of leaving the scene.
		if(playflg != 0){
			Debug.Log("DataReset?");
			iTween.MoveTo(GameObject.Find("StartMenu"),iTween.Hash("y" ,-8.0f, "time" , 1.0f));
			iTween.MoveTo(GameObject.Find("ReviewMenu"),iTween.Hash("y" ,-2.0f, "time" , 1.0f));
		}else{
			Debug.Log("NewGame.");
			iTween.PunchScale(GameObject.Find("NewGame"),iTween.Hash("x" ,0, "y" ,0, "time" , 1.0f));
			iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("a" , 1 , "time" , 1.0f , "oncomplete" , "NextScene" , "oncompletetarget" , gameObject));
		}
	}
	
	public void ContinueOk(){
		iTween.PunchScale(GameObject.Find("Continue"),iTween.Hash("x" ,0, "y" ,0, "time" , 1.0f));
		iTween.FadeTo(GameObject.Find("mask"),iTween.Hash("a" , 1 , "time" , 1.0f , "oncomplete" , "NextScene" , "oncompletetarget" , gameObject));
	}
	
	public void NameSet () {
		username = usernameinput.text;
		
		if(username == string.Empty){
			Debug.Log("Ng Name");
		}else{
			// Both branches start GetId, which itself picks the Login URL from whether user_id is
			// empty.
			if(user_id == string.Empty)
			{
				StartCoroutine( "GetId" );
				Debug.Log("get id");
			}else{
				StartCoroutine( "GetId" );
				Debug.Log("userid:"+user_id);
			}
			DataManager.SetString("username",username);
			iTween.MoveTo(GameObject.Find("NameInput"),iTween.Hash("y" ,-16.0f, "time" , 1.0f, "oncomplete" , "LogoMove1" , "oncompletetarget" , gameObject));
		}
	}
	
	
	IEnumerator GetId()
	{
		
		Debug.Log(user_id);
		Debug.Log(username);
		
		//Create a URL with its parameters
		string url;
		// Without a saved id the userid parameter carries the literal text {uid}; EscapeDataString
		// keeps characters such as & or spaces in the name from breaking the query.
		if(user_id == string.Empty){
			url = "http://games.example/games/GameMaster/Login?userid={uid}&username="+ System.Uri.EscapeDataString(username) +"&email=";
		}else{
			url = "http://games.example/games/GameMaster/Login?userid="+ System.Uri.EscapeDataString(user_id) +"&username="+ System.Uri.EscapeDataString(username) +"&email=";
		}
				
		//Warehouse the request in a WWW ( relies on the IEnumerator function for being attached to a Game Object )
		WWW www = new WWW(url);
		//Wait for a response
		yield return www;
		//If there was no error we got a response so deal with it!
		if(www.error == null)
		{
			Debug.Log (www.text);
			
			// Quotes and braces are stripped and the rest split on commas, so the third field's
			// value after its colon becomes the id: {"a":1,"b":2,"c":"42"} turns into
			// a:1,b:2,c:42, list[2] is c:42 and uid is 42; a comma or colon inside an earlier
			// value shifts the fields.
			string tmp = www.text;
			tmp = tmp.Replace("\"","");
			tmp = tmp.Replace("{","");
			tmp = tmp.Replace("}","");
			
			string[] list = tmp.Split(new string[]{","},System.StringSplitOptions.None);
			if(list.Length < 3) yield break;
			string[] list2 = list[2].Split(new string[]{":"},System.StringSplitOptions.None);
			if(list2.Length < 2) yield break;
			string uid = list2[1];
			
			// Only the stored value changes; the user_id field here keeps its old value.
			DataManager.SetString("userid",uid);
		}
	}
	
	/// <summary>
	/// Sends user_id as both userid and username, and on a reply with at least four fields stores
	/// the fourth field's value as the saved name.
	/// </summary>
	IEnumerator GetName()
	{
		
		byte[] byteMessage = System.Text.Encoding.UTF8.GetBytes (user_id);
		string send_id = System.Text.Encoding.UTF8.GetString(byteMessage);
		Debug.Log(send_id);
		
		byteMessage = System.Text.Encoding.UTF8.GetBytes(user_id);
		string send_name = System.Text.Encoding.UTF8.GetString(byteMessage);
		Debug.Log(send_name);
		
		//Create a URL with its parameters
		string url = "http://games.example/games/GameMaster/Login?userid="+ System.Uri.EscapeDataString(send_id) +"&username="+ System.Uri.EscapeDataString(send_name) +"&email=";
				
		//Warehouse the request in a WWW ( relies on the IEnumerator function for being attached to a Game Object )
		WWW www = new WWW(url);
		//Wait for a response
		yield return www;
		//If there was no error we got a response so deal with it!
		if(www.error == null)
		{
			Debug.Log (www.text);
			
			string tmp = www.text;
			tmp = tmp.Replace("\"","");
			tmp = tmp.Replace("{","");
			tmp = tmp.Replace("}","");
			
			string[] list = tmp.Split(new string[]{","},System.StringSplitOptions.None);
			if(list.Length < 4) yield break;
			string[] list2 = list[2].Split(new string[]{":"},System.StringSplitOptions.None);
			string[] list3 = list[3].Split(new string[]{":"},System.StringSplitOptions.None);
			if(list2.Length < 2 || list3.Length < 2) yield break;
			string uid = list2[1];
			string uname = list3[1];
			
			DataManager.SetString("username",uname);
		}
	}
	
	/// <summary>
	/// Posts the saved id, fixed stage and score values and a time-based serial to the getRanking
	/// endpoint, then logs the reply or the failure.
	/// </summary>
	IEnumerator GetScore()
	{
		
		byte[] byteMessage = System.Text.Encoding.UTF8.GetBytes (user_id);
		string send_id = System.Text.Encoding.UTF8.GetString(byteMessage);
		Debug.Log(send_id);
		
		byteMessage = System.Text.Encoding.UTF8.GetBytes(user_id);
		string send_name = System.Text.Encoding.UTF8.GetString(byteMessage);
		Debug.Log(send_name);
		
		System.DateTime dt = System.DateTime.Now;
		dt = dt.ToUniversalTime();
		
		// ToFileTimeUtc counts 100-nanosecond ticks from the Windows file-time epoch, so dividing
		// by 10,000,000 yields whole seconds before the fixed constant is subtracted; the int cast
		// holds while the result stays below 2,147,483,647.
		long serial2 = (dt.ToFileTimeUtc()/10000000)-11644506000;
		int serial = (int)(serial2);
		
		//Create a URL with its parameters
		string url = "http://games.example/games/GameMaster/Post";
		url = "http://games.example/games/GameMaster/getRanking";
		
		WWWForm form = new WWWForm();
		form.AddField("Userid", send_id);
		form.AddField("gname","puzzle");
		form.AddField("stage_num","1");
		form.AddField("hi_score","1030");
		form.AddField("serial",serial);
		form.AddField("avarage_combo","1");
		form.AddField("max_combo","2");
		form.AddField("atk_num","10");
		
		//Warehouse the request in a WWW ( relies on the IEnumerator function for being attached to a Game Object )
		WWW www = new WWW(url, form);
		//Wait for a response
		yield return www;
		//If there was no error we got a response so deal with it!
		if(www.error == null)
		{
			Debug.Log ("get score:" + www.text);
		}else{
			Debug.Log("get failed:" + www.text);
		}
	}
		
	/// <summary>
	/// Unity sends these mouse events only when this object has a collider; it is enlarged to 1.2
	/// while hovered.
	/// </summary>
	void OnMouseOver() {
		this.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
	}
	void OnMouseExit() {
		this.transform.localScale = new Vector3(1f, 1f, 1f);
	} 
		
	void NextScene () {
		Debug.Log("finish");
		Application.LoadLevel("puzzle_test_stageselect_151204");
	}
	
	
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
}
