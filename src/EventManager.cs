/*
 * Fetches an event flag and message text from a remote file and stores them in static fields that
 * any script can read through the static accessors. When a DialogText object exists, it also
 * pushes the text into it. Start fetches once, and GetEventText fetches again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EventManager : MonoBehaviour {
	public static int eventflg;
	//itunesに付与
	public static string newstext;
	public static string eventtext = string.Empty;
	
	// Use this for initialization
	void Start () {
		StartCoroutine ("GetEventFlg");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void GetEventText()
	{
		Debug.Log("start getting event text");
		StartCoroutine ("GetEventFlg");
	}
	
	//イベントフラグ返却
	public static int ReturnEventFlg()
	{
		return eventflg;
	}
	
	//通常イベントテキストを返却
	public static string ReturnEventText()
	{
		return eventtext;
	}
	
	//itunes公開時におしらせで利用する予定
	public static string ReturnNewsText()
	{
		return newstext;
	}

	//通常イベントテキスト修正
	//endless達成時に利用
	public static void ChangeEventText(string tmptext)
	{
		eventtext = tmptext;
	}
	
	IEnumerator GetEventFlg()
	{
		Debug.Log("start getting event text2");
		string url = "http://www.eventhost.example/unity/eventflg.txt";
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			Debug.Log(www.text);
			string tmp = www.text;
			tmp = tmp.Replace("\\n","\n");
			// Splitting into at most two parts keeps later commas inside the message. For a body
			// flg=2,msg=a=b the id part is flg=2 and the text part is msg=a=b, and the limited
			// split below turns that into the text a=b.
			string[] list = tmp.Split(new string[]{","},2,System.StringSplitOptions.None);
			string[] eventid = list[0].Split(new string[]{"="},System.StringSplitOptions.None);
			string[] eventtexts = list[1].Split(new string[]{"="},2,System.StringSplitOptions.None);
			eventflg = int.Parse(eventid[1]);
			eventtext = eventtexts[1];
			newstext = eventtexts[1];
			Debug.Log("eventtext ok");
			if (GameObject.Find ("DialogText")) {
				Debug.Log("eventtext ok2");
				GameObject.Find ("DialogText").GetComponent< Text >().text = eventtext;
			}
		}
		else
		{
			Debug.Log(www.error);
		}
	}
}
