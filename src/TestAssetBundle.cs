/*
 * StageMove passes StageNum to GameManager.addStageNum and loads a fixed puzzle scene; GetEventFlg
 * downloads event stage text and splits it on commas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TestAssetBundle : MonoBehaviour {
	
	private int StageNum = 0;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void StageMove(){
		GameManager.addStageNum(StageNum);
		Application.LoadLevel("puzzle_test01_16012101");
	}
	
	IEnumerator GetEventFlg()
	{
		//URL of the event stage data
		string url = "http://events.example/unity/eventstagedata.txt";
		
				
		//Warehouse the request in a WWW ( relies on the IEnumerator function for being attached to a Game Object )
		WWW www = new WWW(url);
		//Wait for a response
		yield return www;
		//If there was no error we got a response so deal with it!
		if(www.error == null)
		{
			Debug.Log (www.text);
			
			string tmp = www.text;
			// Turns each two-character backslash-n sequence in the downloaded text into a real
			// newline before splitting.
			tmp = tmp.Replace("\\n", "\n");
			
			string[] list = tmp.Split(new string[]{","},System.StringSplitOptions.None);
		}
		}
		
		
	}
