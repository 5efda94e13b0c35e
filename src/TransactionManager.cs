/*
 * Keeps heart counts in step with a game server. Each request posts uid, gname "puzzle" and a kind
 * to a web service, parses the JSON reply into MYJSON, and stores num both in a static field and
 * through DataManager. On Awake and GetNowHeart, nonzero stored reserves are posted again before
 * both kinds are fetched. A reserve is cleared only when its post succeeds, so a failed request is
 * retried next time. All requests run as coroutines side by side, so whichever reply arrives last
 * sets the count.
 */
using System.Collections;
using System;
using UnityEngine;

public class TransactionManager : MonoBehaviour
{
	/// <summary>
	/// Static, so this kind 1 count is shared by every instance.
	/// </summary>
	public static int heartpoint =0;
	// uid～message
	[Serializable]
	public class MYJSON
	{
		public int sts;
		public string mes;
		public string uid; 
		public int kind;
		public int num;

	}

	public static int heartpoint2;
	public int heartpoint_reserve;
	public int heartpoint2_reserve;
	
	void Awake()
	{
		heartpoint_reserve = DataManager.GetInt("heartpoint_reserve");
		if(heartpoint_reserve != 0)
		{
			Debug.Log("未送信の無料ハートの反映"+heartpoint_reserve);
			TransactionFreeHeart(heartpoint_reserve);
		}
		heartpoint2_reserve = DataManager.GetInt("heartpoint2_reserve");

		if(heartpoint2_reserve != 0)
		{
			Debug.Log("未送信の有料ハートの反映"+heartpoint2_reserve);
			TransactionBuyHeart2(heartpoint2_reserve);
		}
		
		// The string form of StartCoroutine passes one argument, here the kind to fetch.
		StartCoroutine("GetHeart",1);
		StartCoroutine("GetHeart",2);		
		
	}
	

	void Update ()
	{
	}
	
	//ホームページからハートを取ってきて更新
	public void GetNowHeart(){
		heartpoint_reserve = DataManager.GetInt("heartpoint_reserve");
		if(heartpoint_reserve != 0)
		{
			Debug.Log("未送信の無料ハートの反映"+heartpoint_reserve);
			TransactionFreeHeart(heartpoint_reserve);
		}
		heartpoint2_reserve = DataManager.GetInt("heartpoint2_reserve");
		
		if(heartpoint2_reserve != 0)
		{
			Debug.Log("未送信の有料ハートの反映"+heartpoint2_reserve);
			TransactionBuyHeart2(heartpoint2_reserve);
		}
		
		Debug.Log("start getting event text");
		StartCoroutine("GetHeart",1);
		StartCoroutine("GetHeart",2);		
	}

	//得た無料ハートをサーバーに渡す
	public void TransactionFreeHeart(int n){
		Debug.Log("start getting free heart count:"+n);
		StartCoroutine("TransactionHeart",n);		
	}
	//得た有料ハートをサーバーに渡す
	public void TransactionBuyHeart(string receiptid){
		Debug.Log("start getting buy heart count:"+receiptid);
		StartCoroutine("TransactionHeart2",receiptid);		
	}
	public void TransactionBuyHeart2(int n){
		Debug.Log("start getting buy heart2 count:"+n);
		StartCoroutine("TransactionHeartReduce",n);		
	}
	
	IEnumerator GetHeart(int n)
	{
		string user_id = DataManager.GetString("userid");
		
		string url 
			= "https://games.example/iphone/games/gamecntl.asmx/getItem";

		
		WWWForm form = new WWWForm();
		form.AddField("uid",user_id);
		form.AddField("gname","puzzle");
		form.AddField("kind",n);
		
		WWW www = new WWW(url,form);
		yield return www;// ここで受取りを待つ
		
		// On a network error nothing is updated, and the old counts are logged.
		if(www.error == null)
		{
			Debug.Log("通信成功："+n+"\nwww:"+www.text);
			MYJSON tmp = JsonUtility.FromJson<MYJSON>(www.text);
			if(n==1){
				// With sts -1 the count is stored as 0 rather than the reply's num.
				if(tmp.sts == -1){
					tmp.num=0;
				}

				heartpoint = tmp.num;
				DataManager.SetInt("heartpoint", tmp.num);
			}else {
				if(tmp.sts == -1){
					tmp.num=0;
				}
				heartpoint2 = tmp.num;
				DataManager.SetInt("heartpoint2", tmp.num);
			}
		}
		Debug.Log("無料ハート:"+heartpoint+"\n有料ハート:"+heartpoint2);
	}
	
	
	IEnumerator TransactionHeart(int n)
	{
		string user_id = DataManager.GetString("userid");
		
		Debug.Log(user_id);
		
		string url 
			= "https://games.example/iphone/games/gamecntl.asmx/ItemPost";
		
		WWWForm form = new WWWForm();
		form.AddField("uid",user_id);
		form.AddField("gname","puzzle");
		form.AddField("kind","1");
		form.AddField("num",n);
		form.AddField("receipt","");
		
		WWW www = new WWW(url,form);
		yield return www;// ここで受取りを待つ
		
		if(www.error == null)
		{
			MYJSON tmp = JsonUtility.FromJson<MYJSON>(www.text);
			if(tmp.sts == -1){
				tmp.num=0;
			}
			
			Debug.Log("通信成功："+www.text+"/現在地："+tmp.num);
			heartpoint = tmp.num;
			DataManager.SetInt("heartpoint", tmp.num);
			// Clearing the reserve only after success leaves it for the next Awake or GetNowHeart
			// to resend. For example, a stored reserve of 3 is posted as num 3 until a reply comes
			// back.
			DataManager.SetInt("heartpoint_reserve", 0);
		}
	}
	IEnumerator TransactionHeart2(string receiptid)
	{
		// The receipt string is read from DataManager under the key receiptid, and n is 50 for any
		// receiptid.
		string checkreceipt = DataManager.GetString(receiptid);
		int n;//付与するハートの数
		if (receiptid == "heart50b") {
			n = 50;
		} else {
			n = 50;
		}

		//送信用ユーザーデータ
		string user_id = DataManager.GetString("userid");


		string url 
			= "https://games.example/iphone/games/gamecntl.asmx/ItemPost";
		Debug.Log(url);
		
		WWWForm form = new WWWForm();
		form.AddField("uid",user_id);
		form.AddField("gname","puzzle");
		form.AddField("kind","2");
		form.AddField("num",n);
		form.AddField("receipt",checkreceipt);
		
		WWW www = new WWW(url,form);
		yield return www;// ここで受取りを待つ
		
		if(www.error == null)
		{
			MYJSON tmp = new MYJSON();
			tmp = JsonUtility.FromJson<MYJSON>(www.text);
			if(tmp.sts == -1){
				tmp.num=0;
			}
			Debug.Log(www.text);
			
			// The stored receipt is blanked only on success, so a failed post keeps it.
			DataManager.SetString(receiptid,"");
			heartpoint2 = tmp.num;
			DataManager.SetInt("heartpoint2", tmp.num);

			EventManager.ChangeEventText("Add 50hearts."+receiptid+"\n");
			// Renamed so code that looks up "Dialog01" by name finds this dialog.
			GameObject dialog = Instantiate(Resources.Load("Prefabs/Dialog01")) as GameObject;
			dialog.name = "Dialog01";
		}
	}
	
	IEnumerator TransactionHeartReduce(int n)
	{
		string user_id = DataManager.GetString("userid");
		
		Debug.Log(user_id);
		
		string url 
		= "https://games.example/iphone/games/gamecntl.asmx/ItemPost";
		
		WWWForm form = new WWWForm();
		form.AddField("uid",user_id);
		form.AddField("gname","puzzle");
		form.AddField("kind","2");
		form.AddField("num",n);
		form.AddField("receipt","");
		
		WWW www = new WWW(url,form);
		yield return www;// ここで受取りを待つ
		
		if(www.error == null)
		{
			MYJSON tmp = JsonUtility.FromJson<MYJSON>(www.text);
			if(tmp.sts == -1){
				tmp.num=0;
			}
			
			Debug.Log("通信成功："+www.text+"/現在地："+tmp.num);
			
			heartpoint2 = tmp.num;
			DataManager.SetInt("heartpoint2", tmp.num);
			// Same rule as the kind 1 reserve: it is cleared only after a successful post of kind
			// 2 with an empty receipt.
			DataManager.SetInt("heartpoint2_reserve", 0);
		}
	}
}
